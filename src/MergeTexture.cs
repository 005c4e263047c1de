/*
 * Blends a scrolling cherry-blossom texture over a character image wherever a same-sized mask is
 * opaque. A background thread loads the three images and then renders one frame per Go() call.
 * Each frame moves the blossom texture a further (mx, my) and wraps it. The caller polls InitCheck
 * for 1 or −1 and calls Go, then reads the latest frame with GetTexture. The frame and req fields
 * are shared under lk, and Monitor.Pulse wakes the worker.
 */
using System;
using System.IO;
using System.Threading;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace MergeTextureSystem
{
	/// <summary>
	/// タイトル絵の合成 : キャラ絵のマスク部分に流れる桜テクスチャを重ねる（ワーカースレッドで描く）
	/// </summary>
	public class MergeTexture
	{
		private readonly object		lk = new object();
		private readonly string[]	fname;			//! キャラ、マスク、桜
		private readonly int		mx, my;			//! 1フレームの桜の移動量
		private readonly float		alpha;			//! 桜の最大濃度
		private readonly long		interval;		//! 待機の最大時間(ms)
		private readonly Thread		owner;			//! 作成元スレッド（終わったらワーカーも終わる）
		private volatile int		sts;			//! 0:読み込み中 1:完了 -1:失敗
		private volatile int		working;		//! Go() から描き終わるまで 1
		private bool			req;
		private byte[]			chara, mask, sakura, frame;	//! RGBA
		private int			cw, ch, sw, sh, ox, oy;

		public MergeTexture( string chara, string mask, string sakura, int step, int dx, int dy, float alpha, long interval )
		{
			fname = new string[] { chara, mask, sakura };
			// step scales the per-frame direction. For example, step 2 with dx = −1 gives mx = −2.
			mx = dx * step;
			my = dy * step;
			this.alpha = alpha;
			this.interval = interval;
			owner = Thread.CurrentThread;
			Thread th = new Thread( thread_main );
			th.Name = "Merge Thread";
			th.IsBackground = true;
			th.Start();
		}

		public int InitCheck()	{ return sts; }
		public int IsWorking()	{ return working; }

		//! 次のフレームを描く要求
		public void Go()
		{
			lock( lk )
			{
				working = 1;
				req = true;
				Monitor.Pulse( lk );
			}
		}

		//! 最後に描いたフレーム（Go 前はキャラ絵そのまま）
		public TextureInfo GetTexture()
		{
			byte[] f;
			// draw always returns a new array, so the snapshot taken here is not written to later.
			lock( lk ) f = frame;
			if( f == null ) return null;
			Texture2D t = new Texture2D( cw, ch, false, PixelFormat.Rgba );
			t.SetPixels( 0, f );
			return new TextureInfo( t );
		}

		private static byte[] load( string fn, out int w, out int h )
		{
			using( Image img = new Image( fn ) )
			{
				img.Decode();
				w = img.Size.Width;
				h = img.Size.Height;
				return img.ToBuffer();
			}
		}

		private void thread_main()
		{
			try
			{
				chara = load( fname[ 0 ], out cw, out ch );
				mask = load( fname[ 1 ], out int w, out int h );
				if( w != cw || h != ch ) throw new InvalidDataException( "mask " + w + "x" + h + " != chara " + cw + "x" + ch );
				sakura = load( fname[ 2 ], out sw, out sh );
			}
			catch( Exception e )
			{
				Console.WriteLine( "Merge : load failed - " + e.Message );
				sts = -1;
				return;
			}
			lock( lk ) frame = chara;
			sts = 1;
			Console.WriteLine( "Merge : loaded " + cw + "x" + ch );

			// The worker runs only while the creating thread is alive. The Wait timeout of
			// interval ms makes it recheck that condition even when no Go arrives.
			while( owner.IsAlive )
			{
				lock( lk )
				{
					if( !req ) Monitor.Wait( lk, TimeSpan.FromMilliseconds( interval ) );
					if( !req ) continue;
					req = false;
				}
				byte[] f = draw();
				lock( lk )
				{
					frame = f;
					// If another Go arrived during draw, working stays at 1 until that frame is
					// also done.
					if( !req ) working = 0;
				}
			}
		}

		//! 桜をずらして合成 : rgb = chara*(1-k) + sakura*k、k = alpha*mask.A/255、a = chara.a
		private byte[] draw()
		{
			// The double modulo keeps the offset in 0..sw−1 even for negative steps. For example,
			// with sw = 256, ox = 0 and mx = −3, the result is (−3 % 256 + 256) % 256 = 253.
			ox = ( ( ox + mx ) % sw + sw ) % sw;
			oy = ( ( oy + my ) % sh + sh ) % sh;
			byte[] o = new byte[ chara.Length ];
			for( int y = 0; y < ch; y++ )
			{
				int srow = ( y + oy ) % sh * sw;
				for( int x = 0; x < cw; x++ )
				{
					int i = ( y * cw + x ) * 4, s = ( srow + ( x + ox ) % sw ) * 4;
					// Only the mask's alpha byte is used. With alpha 0.5 and mask A of 255, k is
					// 0.5, which gives an even mix.
					float k = alpha * mask[ i + 3 ] / 255f;
					// Adding 0.5 rounds to the nearest value instead of truncating. The
					// character's own alpha is kept.
					for( int c = 0; c < 3; c++ ) o[ i + c ] = (byte)( chara[ i + c ] * ( 1f - k ) + sakura[ s + c ] * k + 0.5f );
					o[ i + 3 ] = chara[ i + 3 ];
				}
			}
			return o;
		}
	}
}
