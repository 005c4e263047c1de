// Stand-in for the PlayStation Mobile SDK (PSM): the device (folders, 60 fps pacing, pad script, system events).
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;

namespace Sce.PlayStation.Core
{
	internal static class Device
	{
		static bool loaded, ended, restore;
		static int left, frame;
		static GamePadButtons buttons;
		static readonly Stopwatch clock = new Stopwatch();
		static double due;

		// The PSM folders as symbolic links: /Application, /Documents, /Temp.
		internal static void Start()
		{
			Link("/Application", AppContext.BaseDirectory);
			Link("/Documents", System.Environment.GetEnvironmentVariable("PSM_DOCUMENTS") ?? "Documents");
			Link("/Temp", System.Environment.GetEnvironmentVariable("PSM_TEMP") ?? "Temp");
		}

		static void Link(string path, string target)
		{
			target = Path.GetFullPath(target).TrimEnd('/');
			Directory.CreateDirectory(target);
			var fi = new FileInfo(path);
			if (fi.LinkTarget != null) fi.Delete();
			else if (fi.Exists || Directory.Exists(path)) throw new IOException(path + " exists and is not a symbolic link");
			File.CreateSymbolicLink(path, target);
		}

		internal static GamePadButtons Buttons { get { Load(); return ended ? 0 : buttons; } }

		static void Load() { if (!loaded) { loaded = true; Next(); } }

		// Reads script lines up to the next step of frames (or the end of standard input).
		static void Next()
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				string s = line.Trim();
				if (s.Length == 0 || s[0] == '#') continue;
				if (s == "?") { PrintScreen(); continue; }
				if (s == "restore") { restore = true; continue; }
				var w = s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (!int.TryParse(w[0], NumberStyles.None, CultureInfo.InvariantCulture, out int n))
					throw new FormatException("pad script: bad line: " + line);
				GamePadButtons b = 0;
				for (int i = 1; i < w.Length; i++)
				{
					if (!Enum.TryParse(w[i], false, out GamePadButtons one) || !Enum.IsDefined(one) || char.IsDigit(w[i][0]))
						throw new FormatException("pad script: bad line: " + line);
					b |= one;
				}
				if (n == 0) continue;
				left = n; buttons = b;
				return;
			}
			ended = true; buttons = 0;
		}

		// SwapBuffers: waits for the frame's 1/60 s, then moves the script on by one frame.
		internal static void EndFrame()
		{
			Load();
			if (!clock.IsRunning) { clock.Start(); due = 0; }
			due += 1000.0 / 60.0;
			double wait = due - clock.Elapsed.TotalMilliseconds;
			if (wait > 0) Thread.Sleep(TimeSpan.FromMilliseconds(wait));
			else if (wait < -100) due = clock.Elapsed.TotalMilliseconds;
			frame++;
			if (!ended && --left <= 0) Next();
		}

		// CheckEvents: a pending `restore` first; then, once the script has ended, exit 0.
		internal static bool TakeRestore()
		{
			Load();
			if (!restore) return false;
			restore = false;
			return true;
		}

		internal static void ExitIfEnded()
		{
			if (!ended) return;
			Console.Out.Flush();
			System.Environment.Exit(0);
		}

		static void PrintScreen()
		{
			var sb = new StringBuilder();
			sb.Append("-- screen (frame ").Append(frame).Append(')').AppendLine();
			var scene = Director.Instance?.CurrentScene;
			if (scene != null && scene.Visible) foreach (var c in scene.Children) Walk(c, 0, sb);
			Console.Write(sb.ToString());
			Console.Out.Flush();
		}

		static string F(float v) => v.ToString("0.###", CultureInfo.InvariantCulture);

		static void Walk(Node n, int depth, StringBuilder sb)
		{
			if (!n.Visible) return;
			sb.Append(' ', 2 * depth).Append(n.GetType().Name).Append(" z=").Append(n.Order);
			Vector4? color = null;
			switch (n)
			{
				case SpriteTile t:
					var tex = t.TextureInfo?.Texture;
					sb.Append(" tex=").Append(tex == null ? "-" : tex.Width + "x" + tex.Height);
					sb.Append(" tile=").Append(t.TileIndex2D.X).Append(',').Append(t.TileIndex2D.Y);
					color = t.Color;
					break;
				case SpriteList l:
					var lt = l.TextureInfo?.Texture;
					sb.Append(" tex=").Append(lt == null ? "-" : lt.Width + "x" + lt.Height).Append(" tile=-");
					color = l.Color;
					break;
				case Label lb:
					color = lb.Color;
					break;
			}
			sb.Append(" pos=").Append(F(n.Position.X)).Append(',').Append(F(n.Position.Y));
			if (color.HasValue) sb.Append(" a=").Append(F(color.Value.W));
			if (n is Label lab) sb.Append(" text=\"").Append(lab.Text).Append('"');
			sb.AppendLine();
			foreach (var c in n.Children) Walk(c, depth + 1, sb);
		}
	}
}

namespace Sce.PlayStation.Core.Input
{
	[Flags]
	public enum GamePadButtons
	{
		Left = 1 << 0, Up = 1 << 1, Right = 1 << 2, Down = 1 << 3,
		Square = 1 << 4, Cross = 1 << 5, Circle = 1 << 6, Triangle = 1 << 7,
		L = 1 << 8, R = 1 << 9, Start = 1 << 10, Select = 1 << 11,
	}

	public struct GamePadData { public GamePadButtons Buttons; }

	public static class GamePad
	{
		/// <summary>
		/// deviceIndex is ignored here, and the buttons come from the pad script on standard input
		/// (none once it ends), unlike PSM, which reads the physical pad.
		/// </summary>
		public static GamePadData GetData(int deviceIndex) => new GamePadData { Buttons = Device.Buttons };
	}
}

namespace Sce.PlayStation.Core.Environment
{
	public class RestoredEventArgs : EventArgs { }

	public static class SystemEvents
	{
		public delegate void RestoredEventHandler(object sender, RestoredEventArgs e);
		public static event RestoredEventHandler OnRestored;

		/// <summary>
		/// In this stub, OnRestored is raised only for a script "restore" line, and the process
		/// exits with code 0 once the script has ended. PSM's CheckEvents handles real system
		/// events and does not end the process.
		/// </summary>
		public static void CheckEvents()
		{
			if (Device.TakeRestore()) { OnRestored?.Invoke(null, new RestoredEventArgs()); return; }
			Device.ExitIfEnded();
		}
	}
}
