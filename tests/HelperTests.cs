/*
 * Tests the helper libraries in-process rather than through the game. Dev's static constructor
 * runs once, so each test that touches device paths reads Dev.tmp first to make sure the mapping
 * exists. MergeTexture is fed tiny PNGs built by Dev.png, and Dev.until polls asynchronous loaders
 * and threads.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading;
using Sce.PlayStation.Core.Graphics;
using MergeTextureSystem;
using SaveDataRWSystem;
using SoundDriverSystem;
using Xunit;

namespace tests
{
	//! device once: /Documents -> a temp folder, /Application -> the test bin folder
	internal static class Dev
	{
		/// <summary>
		/// Reading this field runs the static constructor below.
		/// </summary>
		internal static readonly string tmp = Directory.CreateTempSubdirectory( "torlazo_" ).FullName;
		static Dev()
		{
			// The variable is set before the GraphicsContext is created, both before any test's
			// first device path.
			Environment.SetEnvironmentVariable( "PSM_DOCUMENTS", tmp );
			new GraphicsContext();
		}
		internal static bool until( Func<bool> f )
		{
			var sw = Stopwatch.StartNew();
			// Polls every 5 ms and returns false after 5 seconds instead of throwing, so callers
			// assert on the result.
			while( !f() ) { if( sw.ElapsedMilliseconds > 5000 ) return false; Thread.Sleep( 5 ); }
			return true;
		}
		//! RGBA PNG, filter 0 rows
		internal static string png( string name, int w, int h, byte[] rgba )
		{
			var raw = new MemoryStream();
			// Each scanline gets a leading filter byte 0 (none), then w*4 RGBA bytes.
			for( int y = 0; y < h; y++ ) { raw.WriteByte( 0 ); raw.Write( rgba, y * w * 4, w * 4 ); }
			var z = new MemoryStream();
			// leaveOpen keeps z usable after disposing the zlib stream, which flushes the
			// compressed data.
			using( var zs = new ZLibStream( z, CompressionLevel.Optimal, true ) ) raw.WriteTo( zs );
			var ihdr = new byte[ 13 ];
			// Width and height are big-endian, then bit depth 8 and colour type 6 (RGBA);
			// compression, filter and interlace bytes stay 0.
			be( ihdr, 0, (uint)w ); be( ihdr, 4, (uint)h ); ihdr[ 8 ] = 8; ihdr[ 9 ] = 6;
			var o = new MemoryStream();
			o.Write( new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 } );
			chunk( o, "IHDR", ihdr ); chunk( o, "IDAT", z.ToArray() ); chunk( o, "IEND", new byte[ 0 ] );
			string fn = Path.Combine( tmp, name );
			File.WriteAllBytes( fn, o.ToArray() );
			return fn;
		}
		/// <summary>
		/// Big-endian store: v = 0x00000102 gives bytes 0, 0, 1, 2.
		/// </summary>
		static void be( byte[] b, int i, uint v ) { b[ i ] = (byte)( v >> 24 ); b[ i + 1 ] = (byte)( v >> 16 ); b[ i + 2 ] = (byte)( v >> 8 ); b[ i + 3 ] = (byte)v; }
		static void chunk( Stream o, string type, byte[] d )
		{
			// Length, type and CRC take 4 bytes each around the data, hence the extra 12.
			var b = new byte[ d.Length + 12 ];
			be( b, 0, (uint)d.Length );
			for( int i = 0; i < 4; i++ ) b[ 4 + i ] = (byte)type[ i ];
			d.CopyTo( b, 8 );
			uint c = ~0u;
			// Bitwise CRC-32 over type and data only, as PNG requires; -(c & 1) is all ones when
			// the low bit is set, selecting the polynomial XOR.
			for( int i = 4; i < b.Length - 4; i++ ) { c ^= b[ i ]; for( int k = 0; k < 8; k++ ) c = ( c >> 1 ) ^ ( 0xEDB88320u & (uint)-(int)( c & 1 ) ); }
			be( b, b.Length - 4, ~c );
			o.Write( b );
		}
	}

	public class SaveDataRWTests
	{
		[Fact]
		public void bytes_and_dwords_round_trip_little_endian()
		{
			// Forces Dev's static constructor before SaveDataRW touches /Documents.
			_ = Dev.tmp;
			var sd = new SaveDataRW( "/Documents/t_rw", 16 );
			sd.set_byte( 0, 7 ); sd.set_byte( 3, 255 ); sd.set_dword( 4, 0x12345678 ); sd.set_dword( 12, -2 );
			Assert.True( sd.write() );
			var rd = new SaveDataRW( "/Documents/t_rw", 16 );
			Assert.True( rd.read() );
			// Dwords are little-endian: 0x12345678 becomes 78 56 34 12 and -2 becomes FE FF FF FF;
			// unset bytes stay 0.
			byte[] exp = { 7, 0, 0, 255, 0x78, 0x56, 0x34, 0x12, 0, 0, 0, 0, 0xFE, 0xFF, 0xFF, 0xFF };
			for( int i = 0; i < 16; i++ ) Assert.Equal( exp[ i ], rd.get_byte( i ) );
			Assert.Equal( 0x12345678u, rd.get_dword( 4 ) );
			Assert.Equal( 0xFFFFFFFEu, rd.get_dword( 12 ) );
			Assert.Equal( exp, File.ReadAllBytes( "/Documents/t_rw" ) );
		}

		[Theory]
		[InlineData( -1 )]
		[InlineData( 15 )]
		public void missing_or_short_file_is_not_read_and_zeroed( int len )
		{
			_ = Dev.tmp;
			string fn = "/Documents/t_short" + len;
			// -1 leaves the file absent; 15 is one byte short of the 16 requested.
			if( len >= 0 ) File.WriteAllBytes( fn, new byte[ len ] );
			var sd = new SaveDataRW( fn, 16 );
			// Values set before a failed read must be cleared by it.
			sd.set_byte( 1, 9 ); sd.set_dword( 12, 5 );
			Assert.False( sd.read() );
			for( int i = 0; i < 16; i++ ) Assert.Equal( 0, sd.get_byte( i ) );
		}
	}

	public class MergeTextureTests
	{
		[Fact]
		public void mask_blends_moving_sakura_and_keeps_chara_elsewhere()
		{
			byte[] chara = new byte[ 4 * 2 * 4 ], mask = new byte[ 4 * 2 * 4 ], sak = new byte[ 4 * 4 * 4 ];
			for( int i = 0; i < chara.Length; i++ ) chara[ i ] = (byte)( 200 - i );
			for( int i = 0; i < sak.Length; i++ ) sak[ i ] = (byte)( i * 4 );
			// Alpha 255 on columns 2 and 3 of both rows.
			for( int p = 0; p < 8; p++ ) mask[ p * 4 + 3 ] = (byte)( p % 4 >= 2 ? 255 : 0 );	// right half masked
			var m = new MergeTexture( Dev.png( "c.png", 4, 2, chara ), Dev.png( "m.png", 4, 2, mask ), Dev.png( "s.png", 4, 4, sak ), 1, -1, -3, 0.5f, 100 );
			// Before any Go the texture is the chara image unchanged.
			Assert.True( Dev.until( () => m.InitCheck() == 1 ) );
			Assert.Equal( chara, m.GetTexture().Texture.Pixels );
			byte[][] f = new byte[ 2 ][];
			for( int n = 0; n < 2; n++ )
			{
				m.Go();
				Assert.True( Dev.until( () => m.IsWorking() == 0 ) );
				f[ n ] = m.GetTexture().Texture.Pixels;
			}
			for( int i = 0; i < chara.Length; i++ )
			{
				// i | 3 is the alpha byte of byte i's pixel; byte 8 is pixel (2,0), masked by
				// mask[11] = 255, so its colour changes between frames.
				if( mask[ i | 3 ] == 0 || i % 4 == 3 ) { Assert.Equal( chara[ i ], f[ 0 ][ i ] ); Assert.Equal( chara[ i ], f[ 1 ][ i ] ); }
				else Assert.NotEqual( f[ 0 ][ i ], f[ 1 ][ i ] );
			}
			// first frame: offset (-1,-3) wraps to (3,1); pixel (2,0) takes sakura (1,1), k = 0.5
			Assert.InRange( f[ 0 ][ 8 ], ( chara[ 8 ] + sak[ 20 ] ) / 2, ( chara[ 8 ] + sak[ 20 ] ) / 2 + 1 );
		}
	}

	public class SoundDriverTests
	{
		[Fact]
		public void new_bgm_replaces_group()
		{
			_ = Dev.tmp;
			var s = new SoundDriver( "/Application/data/snd/", 8 );
			// Requests are sent only after the driver thread reports status 2.
			Assert.True( Dev.until( () => s.get_thread_sts() == 2 ) );
			s.play_req( 1, 0, 100, 0, 100 );
			Assert.True( Dev.until( () => s.get_playsts_grp( SoundDriver.def_wvb_grp_title ) == 1 ) );
			// After this request group 1 plays and group 0 must report 0.
			s.play_req( 1, 2, 100, 0, 100 );
			Assert.True( Dev.until( () => s.get_playsts_grp( 1 ) == 1 ) );
			Assert.Equal( 0, s.get_playsts_grp( 0 ) );
		}
	}
}
