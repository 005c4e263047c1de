// Stand-in for the PlayStation Mobile SDK (PSM): images (decoded by StbImageSharp), photo album export, fonts.
using System;
using System.IO;
using StbImageSharp;

namespace Sce.PlayStation.Core
{
	// Width and height from a PNG (IHDR) or JPEG (SOF marker) header; bytes past the image are ignored.
	internal static class ImageHeader
	{
		internal static (int, int) Read(byte[] b)
		{
			byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (b.Length >= 24 && b.AsSpan(0, 8).SequenceEqual(png) && b[12] == 'I' && b[13] == 'H' && b[14] == 'D' && b[15] == 'R')
				return (Be(b, 16, 4), Be(b, 20, 4));
			if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
			{
				int i = 2;
				while (i + 3 < b.Length)
				{
					if (b[i] != 0xFF) break;
					int m = b[i + 1];
					if (m == 0xFF) { i++; continue; }
					if (m == 0x01 || (m >= 0xD0 && m <= 0xD7)) { i += 2; continue; }
					if (m == 0xD9 || m == 0xDA) break;
					int len = Be(b, i + 2, 2);
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC && i + 8 < b.Length)
						return (Be(b, i + 7, 2), Be(b, i + 5, 2));
					i += 2 + len;
				}
			}
			throw new NotSupportedException("image: not a PNG or JPEG file");
		}

		static int Be(byte[] b, int at, int n)
		{
			int v = 0;
			for (int k = 0; k < n; k++) v = (v << 8) | b[at + k];
			return v;
		}
	}
}

namespace Sce.PlayStation.Core.Imaging
{
	public struct ImageSize { public int Width, Height; }

	public class Image : IDisposable
	{
		readonly byte[] file;
		byte[] rgba;
		ImageSize size;

		public Image(string filename)
		{
			file = File.ReadAllBytes(filename);
			try { (size.Width, size.Height) = ImageHeader.Read(file); } catch (NotSupportedException) { }
		}

		public void Decode()
		{
			var r = ImageResult.FromMemory(file, ColorComponents.RedGreenBlueAlpha);
			rgba = r.Data;
			size = new ImageSize { Width = r.Width, Height = r.Height };
		}

		public ImageSize Size => size;
		public byte[] ToBuffer() => rgba;

		// Album/<album>/<photo> beside the real folder that /Documents links to; the original file bytes.
		public void Export(string albumName, string photoName)
		{
			var docs = new DirectoryInfo("/Documents");
			if (!docs.Exists) throw new DirectoryNotFoundException("/Documents does not exist");
			string target = (docs.ResolveLinkTarget(true)?.FullName ?? docs.FullName).TrimEnd('/');
			string dir = Path.Combine(Path.GetDirectoryName(target) ?? "/", "Album", albumName);
			Directory.CreateDirectory(dir);
			File.WriteAllBytes(Path.Combine(dir, photoName), file);
		}

		public void Dispose() { rgba = null; }
	}

	public enum FontStyle { Regular }

	public class Font : IDisposable
	{
		public int Size { get; }
		/// <summary>
		/// The file is only opened to check it exists, and style is ignored, unlike PSM, which
		/// loads the font's glyphs for drawing text.
		/// </summary>
		public Font(string filename, int size, FontStyle style)
		{
			using (File.OpenRead(filename)) { }
			Size = size;
		}
		public void Dispose() { }
	}
}
