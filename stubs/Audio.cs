// Stand-in for the PlayStation Mobile SDK (PSM): sound and music players that keep state; nothing sounds.
using System;
using System.IO;

namespace Sce.PlayStation.Core.Audio
{
	public enum SoundStatus { Stopped, Playing }
	public enum BgmStatus { Stopped, Playing }

	public class Sound : IDisposable
	{
		public Sound(string filename) { using (File.OpenRead(filename)) { } }
		public SoundPlayer CreatePlayer() => new SoundPlayer();
		public void Dispose() { }
	}

	public class SoundPlayer : IDisposable
	{
		internal SoundPlayer() { }
		public float Volume { get; set; } = 1f;
		public float PlaybackRate { get; set; } = 1f;
		public SoundStatus Status { get; private set; }
		/// <summary>
		/// In this stub, Play only sets Status and no sound is produced, unlike PSM, which plays
		/// the audio.
		/// </summary>
		public void Play() { Status = SoundStatus.Playing; }
		public void Stop() { Status = SoundStatus.Stopped; }
		public void Dispose() { Stop(); }
	}

	public class Bgm : IDisposable
	{
		public Bgm(string filename) { using (File.OpenRead(filename)) { } }
		public BgmPlayer CreatePlayer() => new BgmPlayer();
		public void Dispose() { }
	}

	public class BgmPlayer : IDisposable
	{
		internal BgmPlayer() { }
		public float Volume { get; set; } = 1f;
		public bool Loop { get; set; }
		public BgmStatus Status { get; private set; }
		public void Play() { Status = BgmStatus.Playing; }
		public void Stop() { Status = BgmStatus.Stopped; }
		public void Dispose() { Stop(); }
	}
}
