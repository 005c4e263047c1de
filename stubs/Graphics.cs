// Stand-in for the PlayStation Mobile SDK (PSM): graphics context and textures (sizes and pixels only, no drawing).
using System;

namespace Sce.PlayStation.Core.Graphics
{
	public class GraphicsContext : IDisposable
	{
		static bool made;
		public GraphicsContext()
		{
			if (made) throw new InvalidOperationException("only one GraphicsContext can be made");
			made = true;
			Device.Start();
		}
		public void SwapBuffers() { Device.EndFrame(); }
		public void Dispose() { }
	}

	public enum PixelFormat { Rgba }

	public class Texture2D : IDisposable
	{
		public int Width { get; }
		public int Height { get; }
		internal byte[] Pixels { get; private set; }

		/// <summary>
		/// This stub reads only the header size and decodes no pixels, unlike PSM, which loads the
		/// image.
		/// </summary>
		public Texture2D(byte[] fileImage, bool mipmap)
		{
			(Width, Height) = ImageHeader.Read(fileImage ?? throw new ArgumentNullException(nameof(fileImage)));
		}

		public Texture2D(int width, int height, bool mipmap, PixelFormat format)
		{
			if (width <= 0 || height <= 0) throw new ArgumentOutOfRangeException(nameof(width));
			Width = width; Height = height;
		}

		public void SetPixels(int level, byte[] pixels) { Pixels = (byte[])pixels?.Clone(); }
		public void Dispose() { }
	}
}
