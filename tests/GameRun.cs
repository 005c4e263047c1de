using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;

// Test helpers: the built game as a child process fed its pad script step by step, and AppMain's private members.
sealed class Game : IDisposable
{
	readonly Process p;
	readonly StringBuilder sb = new StringBuilder();
	int pos;
	public readonly string docs;

	//! Starts the game with its own Documents folder (a new empty one when null)
	public Game(string docs = null)
	{
		this.docs = docs ?? NewDocs();
		var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "proj_torlazo.dll"))
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false, WorkingDirectory = this.docs,
		};
		// The game takes /Documents from PSM_DOCUMENTS, so each Game has its own save.
		psi.Environment["PSM_DOCUMENTS"] = this.docs;
		p = Process.Start(psi);
		// Output lines arrive on a pool thread, so sb is locked both here and in Log.
		p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (sb) sb.AppendLine(e.Data); };
		p.BeginOutputReadLine();
	}

	//! A new empty Documents folder (the stand-in's photo album goes beside it)
	public static string NewDocs() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "torlazo_" + Guid.NewGuid().ToString("N"), "Documents")).FullName;

	public string Log { get { lock (sb) return sb.ToString(); } }
	public byte[] Save => File.ReadAllBytes(Path.Combine(docs, "SYSTEMSAVE"));

	//! Idle frames until the log holds text after the last match
	public Game Until(string text, int timeout_sec = 90)
	{
		var sw = Stopwatch.StartNew();
		int i;
		// The search starts past the last match, so a repeated text must appear again before Until
		// returns.
		while ((i = Log.IndexOf(text, pos, StringComparison.Ordinal)) < 0)
		{
			if (sw.Elapsed.TotalSeconds > timeout_sec) throw new TimeoutException("no \"" + text + "\" in:\n" + Log);
			// Feeds one idle frame per poll so that the game keeps advancing while the log is
			// searched.
			Send("1");
			Thread.Sleep(16);
		}
		pos = i + text.Length;
		return this;
	}

	//! Pad script lines
	public Game Send(string steps)
	{
		p.StandardInput.Write(steps + "\n");
		p.StandardInput.Flush();
		return this;
	}

	//! Presses a button once the log holds text
	public Game Press(string text, string button) => Until(text).Send("1 " + button);

	//! From the start to the title menu, creating the save data (YES) or with the save that is there
	public Game Boot(bool saved = false)
	{
		Press("Info : Message 0 =", "Circle");
		if (!saved) Press("Info : Message 1 =", "Circle").Press("Info : Message 3 =", "Circle");
		return Press("Main : mainjob = 2", "Circle").Until("Title : Menu = 0");
	}

	//! Ends the pad script and waits for the game to close; returns the log
	public string End()
	{
		// Closing stdin ends the pad script, which lets the game close.
		p.StandardInput.Close();
		if (!p.WaitForExit(60000)) throw new TimeoutException(Log);
		// The wait without a timeout also lets the redirected output finish, so Log is complete.
		p.WaitForExit();
		return Log;
	}

	public void Dispose()
	{
		// Kills a game that is still running when a test fails before End.
		if (!p.HasExited) p.Kill();
	}

	/// <summary>
	/// Only static members of AppMain, public or not, are reached. Instance members are not found.
	/// </summary>
	static readonly Type app = Type.GetType("proj_torlazo.AppMain, proj_torlazo");
	const BindingFlags any = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

	public static object Call(string name, params object[] args) => app.GetMethod(name, any).Invoke(null, args);
	public static object Get(string name) => app.GetField(name, any).GetValue(null);
	public static void Set(string name, object v) => app.GetField(name, any).SetValue(null, v);
}
