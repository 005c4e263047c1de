/*
 * Keeps one fixed-size save buffer in memory, which the game reads and writes field by field and
 * which is loaded from or stored to a single file as a whole. Every method takes lk, so a save
 * thread and game code can use the same instance.
 */
using System;
using System.IO;
using System.Buffers.Binary;

namespace SaveDataRWSystem
{
	/// <summary>
	/// セーブデータ読み書き（固定長バッファ、リトルエンディアン、スレッドセーフ）
	/// </summary>
	public class SaveDataRW
	{
		private readonly object	lk = new object();	//! セーブスレッドとゲーム側の排他
		private readonly string	path;			//! ファイル名
		private readonly byte[]	buf;			//! データバッファ

		public SaveDataRW( string path, int size )
		{
			this.path = path;
			buf = new byte[ size ];
		}

		//! 読み込み : ファイルが無い・短い時は false（バッファは0クリア）
		public bool read()
		{
			lock( lk )
			{
				// The buffer is cleared first, so a failed or short read leaves all zeros rather
				// than stale data.
				Array.Clear( buf );
				try
				{
					byte[] d = File.ReadAllBytes( path );
					if( d.Length < buf.Length )
					{
						Console.WriteLine( "Save : " + path + " too short (" + d.Length + " bytes)" );
						return false;
					}
					// Only the first buf.Length bytes of a longer file are used.
					Array.Copy( d, buf, buf.Length );
				}
				catch( Exception e ) when( e is IOException || e is UnauthorizedAccessException )
				{
					Console.WriteLine( "Save : read failed - " + e.Message );
					return false;
				}
				Console.WriteLine( "Save : read " + path );
				return true;
			}
		}

		//! 書き込み : IOエラー時は false
		public bool write()
		{
			lock( lk )
			{
				try
				{
					File.WriteAllBytes( path, buf );
				}
				catch( Exception e ) when( e is IOException || e is UnauthorizedAccessException )
				{
					Console.WriteLine( "Save : write failed - " + e.Message );
					return false;
				}
				Console.WriteLine( "Save : write " + path );
				return true;
			}
		}

		public byte get_byte( int ofs )				{ lock( lk ) return buf[ ofs ]; }
		public void set_byte( int ofs, int val )	{ lock( lk ) buf[ ofs ] = (byte)val; }
		/// <summary>
		/// The four bytes from ofs are read as little-endian. An ofs within 3 bytes of the end
		/// throws.
		/// </summary>
		public uint get_dword( int ofs )			{ lock( lk ) return BinaryPrimitives.ReadUInt32LittleEndian( buf.AsSpan( ofs ) ); }
		/// <summary>
		/// A negative value stored here reads back from get_dword as a large uint, unless the
		/// caller casts it back to int.
		/// </summary>
		public void set_dword( int ofs, int val )	{ lock( lk ) BinaryPrimitives.WriteInt32LittleEndian( buf.AsSpan( ofs ), val ); }
	}
}
