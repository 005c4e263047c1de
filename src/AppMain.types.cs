using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace proj_torlazo
{
	public partial class AppMain
	{
		// sprite images
		private struct spr_files
		{
			// filename, horizontal/vertical splits and pivot point
			public string fname_us;
			public string fname_jp;
			public int xcnt;
			public int ycnt;
			public int w;
			public int h;
			public int cx;
			public int cy;

			public spr_files(
				string f0,
				string f1,
				int x,
				int y,
				int ww,
				int hh,
				int ccx,
				int ccy
			)
			{
				fname_us = f0;
				// An empty f1 gives the JP file the US name. f1 must not be null, because Equals
				// is called on it.
				if (f1.Equals(""))
				{
					fname_jp = f0;
				}
				else
				{
					fname_jp = f1;
				}
				xcnt = x;
				ycnt = y;
				w = ww;
				h = hh;
				cx = ccx;
				cy = ccy;
			}
		}
		
		// game pad button state
		private struct gpad_set
		{
			// held down now (1) or not (0)
			public int dn;
			// new press (0) until taken (-1)
			public int os;
			public int os_chk;
			// auto-repeat (0 every ar_int frames held) until taken (-1)
			public int ar;
			public int ar_int;
			public int ar_cnt;

			public gpad_set(
				int zdn,
				int zos,
				int zos_chk,
				int zar,
				int zar_int,
				int zar_cnt
			)
			{
				dn = zdn;
				os = zos;
				os_chk = zos_chk;
				ar = zar;
				ar_int = zar_int;
				ar_cnt = zar_cnt;
			}
		}
		//---------------------------------

		/*
		 * puzzle board definition class
		*/

		// puzzle game mode
		public class def_pzl_game_mode
		{
			/// <summary>
			/// These are the values the game logs as "Game : Init - mode = N".
			/// </summary>
			public const int normal = 0;
			public const int endless = 1;
		}

		// puzzle square block status
		public class def_pzl_block_sts
		{
			/// <summary>
			/// Only values above zero are blocks, so num &gt; 0 tells a block from a wall or an
			/// empty cell.
			/// </summary>
			public const int wall	= -1;
			public const int none	= 0;
			
			// blocks
			public const int b1		= 1;
			public const int b2		= 2;
			public const int b3		= 3;
			public const int b4		= 4;
			public const int b5		= 5;
			public const int b6		= 6;
		}

		// puzzle buffer struct
		public struct st_pzl_buffer
		{
			// common
			public int      num;        // block kind number
			public bool     is_parent;  // parent block is 1 in 3x3
			public bool     link_u;     // linked to the block above
			public bool     link_d;     // linked to the block below
			public bool     link_l;     // linked to the block on the left
			public bool     link_r;     // linked to the block on the right
			public bool     erased;     // erase condition check

			// animation
			public bool     anime;      // animation
			public int      waitcnt;    // animation wait timer

			// sprite
			public float    mul;        // zoom value
			public float    mulspd;     // zoom up-speed
			public float    alp;        // alpha value
			public float    alpspd;     // alpha up-speed
			public int      spr;        // sprite num

			// constructor
			public st_pzl_buffer(
				int     n,
				bool    p = false,
				bool    lu = false,
				bool    ld = false,
				bool    ll = false,
				bool    lr = false
			)
			{
				num         = n;
				is_parent   = p;
				link_u      = lu;
				link_d      = ld;
				link_l      = ll;
				link_r      = lr;
				erased      = false;

				anime       = false;
				waitcnt     = 0;

				// A new block starts at full size and opaque, with both speeds zero, so nothing
				// changes until they are set.
				mul         = 1f;
				mulspd      = 0;
				alp         = 1f;
				alpspd      = 0;
				// -1 means no sprite is held yet.
				spr         = -1;
			}
		}
	}
}
