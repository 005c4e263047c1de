/*
 * Loads every BGM and SE file on a background thread, then serves a queue of play requests that
 * game code pushes from any thread. BGM requests replace the single looping BGM player. SE and
 * VOICE requests take the next of player_max players in rotation, stopping whatever that player
 * was doing. A playback volume is the request's percentage times the channel level (0..7) scaled
 * by the master level, and set_vol can reapply it to players still playing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Sce.PlayStation.Core.Audio;

namespace SoundDriverSystem
{
	/// <summary>
	/// サウンドドライバ : 読み込みと再生は専用スレッド、ゲーム側は要求を積むだけ
	/// </summary>
	public class SoundDriver
	{
		public const int	def_wvb_grp_title =	0;	//! BGMグループ - タイトル

		// BGM : 番号別ファイル（null = 欠番）とグループ
		private static readonly string[]	bgm_file =	{ "bgm_0.mp3", null, "bgm_2.mp3", null, "bgm_4.mp3", "bgm_5.mp3" };
		/// <summary>
		/// Group −1 belongs to the empty slots.
		/// </summary>
		private static readonly int[]		bgm_grp =	{ 0, -1, 1, -1, 1, 1 };
		// SE/VOICE : 番号別ファイルとチャンネル（vol_lv の添字 2 = SE, 3 = VOICE）
		private static readonly string[]	se_file =	{
			"se_00.wav", "se_01.wav", "se_02.wav", "se_03.wav", "se_04.wav", "se_05.wav", "se_06.wav",
			"se_07.wav", "se_08.wav", "se_09.wav", "se_10.wav", "se_11.wav", "se_12.wav", "se_13.wav",
			"se_14.wav", "se_15.wav", "se_16.wav", "se_17.wav", "se_18.wav", "se_19.wav", "se_20.wav" };
		/// <summary>
		/// Each SE number's channel index into vol_lv. Numbers 12–18 use the VOICE level.
		/// </summary>
		private static readonly int[]		se_ch =		{ 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 3, 3, 3, 3, 3, 3, 3, 2, 2 };

		private readonly object		lk = new object();	//! 要求キューとプレイヤーの排他
		private readonly string		dir;
		private readonly Queue<(int kind, int no, int vol, float rate)>	req = new Queue<(int, int, int, float)>();
		private readonly int[]		vol_lv = { 7, 7, 7, 7 };	//! 音量レベル 0..7 : MASTER, BGM, SE, VOICE
		private volatile int		sts;				//! 0:開始前 1:読み込み中 2:稼働中 -1:読み込み失敗
		private Bgm[]			bgm;
		private Sound[]			se;
		private BgmPlayer		bgm_pl;				//! 再生中のBGM
		private int			bgm_no, bgm_vol;
		private readonly SoundPlayer[]	se_pl;				//! SEプレイヤー（順番に使う）
		private readonly int[]		se_pl_ch, se_pl_vol;
		private int			se_pl_next;

		public SoundDriver( string dir, int player_max )
		{
			this.dir = dir;
			se_pl = new SoundPlayer[ player_max ];
			se_pl_ch = new int[ player_max ];
			se_pl_vol = new int[ player_max ];
			Thread th = new Thread( thread_main );
			th.Name = "Sound Thread";
			th.IsBackground = true;
			th.Start();
		}

		public int get_thread_sts()	{ return sts; }

		//! 再生要求 kind 1:BGM 0:SE/VOICE、vol/spd は %、pan は未使用
		public void play_req( int kind, int no, int vol, int pan, int spd )	{ push( kind, no, vol, spd / 100f ); }

		//! 音程付きSE : tone は半音単位、24 = 原音
		public void play_req_tone( int kind, int no, int tone )	{ push( kind, no, 100, MathF.Pow( 2f, ( tone - 24 ) / 12f ) ); }

		//! グループ grp のBGMが再生中なら 1
		public int get_playsts_grp( int grp )
		{
			// bgm_no is only read when bgm_pl exists, by which point it holds a valid slot.
			lock( lk ) return ( bgm_pl != null && bgm_pl.Status == BgmStatus.Playing && bgm_grp[ bgm_no ] == grp ) ? 1 : 0;
		}

		public void set_vol_master( int level, bool upd )	{ set_vol( 0, level, upd ); }
		public void set_vol_bgm( int level, bool upd )		{ set_vol( 1, level, upd ); }
		public void set_vol_se( int level, bool upd )		{ set_vol( 2, level, upd ); }
		public void set_vol_voice( int level, bool upd )	{ set_vol( 3, level, upd ); }

		private void push( int kind, int no, int vol, float rate )
		{
			// Requests are dropped after a load failure. Requests made while loading is still
			// underway are queued.
			if( sts < 0 ) return;
			lock( lk )
			{
				req.Enqueue( ( kind, no, vol, rate ) );
				Monitor.Pulse( lk );
			}
		}

		//! チャンネル音量（MASTER 以外は MASTER を掛ける）
		private float ch_vol( int ch )	{ return vol_lv[ ch ] / 7f * ( ch == 0 ? 1f : vol_lv[ 0 ] / 7f ); }

		private void set_vol( int ch, int level, bool upd )
		{
			lock( lk )
			{
				vol_lv[ ch ] = Math.Clamp( level, 0, 7 );
				// Without upd, the new level only affects sounds started later.
				if( !upd ) return;
				if( bgm_pl != null && bgm_pl.Status == BgmStatus.Playing ) bgm_pl.Volume = ch_vol( 1 ) * bgm_vol / 100f;
				for( int i = 0; i < se_pl.Length; i++ )
					if( se_pl[ i ] != null && se_pl[ i ].Status == SoundStatus.Playing ) se_pl[ i ].Volume = ch_vol( se_pl_ch[ i ] ) * se_pl_vol[ i ] / 100f;
			}
		}

		private void thread_main()
		{
			sts = 1;
			string fn = null;
			try
			{
				bgm = new Bgm[ bgm_file.Length ];
				for( int i = 0; i < bgm_file.Length; i++ )
					if( bgm_file[ i ] != null ) bgm[ i ] = new Bgm( fn = dir + bgm_file[ i ] );
				se = new Sound[ se_file.Length ];
				for( int i = 0; i < se_file.Length; i++ ) se[ i ] = new Sound( fn = dir + se_file[ i ] );
			}
			catch( Exception e )
			{
				Console.WriteLine( "Sound : load failed " + fn + " - " + e.Message );
				sts = -1;
				return;
			}
			Console.WriteLine( "Sound : loaded " + ( bgm_file.Length + se_file.Length ) + " entries from " + dir );
			sts = 2;

			// The worker holds lk for the whole loop and releases it only inside Monitor.Wait. A
			// push or set_vol therefore waits while a request is being handled.
			lock( lk )
			{
				for( ; ; )
				{
					while( req.Count == 0 ) Monitor.Wait( lk );
					var r = req.Dequeue();
					if( r.kind == 1 )
					{
						// The uint cast also rejects negative numbers.
						if( (uint)r.no >= bgm.Length || bgm[ r.no ] == null ) { Console.WriteLine( "Sound : no BGM " + r.no ); continue; }
						if( bgm_pl != null ) { bgm_pl.Stop(); bgm_pl.Dispose(); }
						bgm_pl = bgm[ r.no ].CreatePlayer();
						bgm_no = r.no;
						bgm_vol = r.vol;
						bgm_pl.Loop = true;
						bgm_pl.Volume = ch_vol( 1 ) * r.vol / 100f;
						bgm_pl.Play();
						Console.WriteLine( "Sound : BGM " + r.no );
					}
					else
					{
						if( (uint)r.no >= se.Length ) { Console.WriteLine( "Sound : no SE " + r.no ); continue; }
						int p = se_pl_next;
						// With player_max 4, a fifth SE request stops and replaces the first
						// player.
						se_pl_next = ( p + 1 ) % se_pl.Length;
						if( se_pl[ p ] != null ) { se_pl[ p ].Stop(); se_pl[ p ].Dispose(); }
						se_pl[ p ] = se[ r.no ].CreatePlayer();
						se_pl_ch[ p ] = se_ch[ r.no ];
						// The request's volume is stored per player so that set_vol can recompute
						// it later.
						se_pl_vol[ p ] = r.vol;
						se_pl[ p ].Volume = ch_vol( se_ch[ r.no ] ) * r.vol / 100f;
						se_pl[ p ].PlaybackRate = r.rate;
						se_pl[ p ].Play();
					}
				}
			}
		}
	}
}
