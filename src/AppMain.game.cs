/*
 * Builds and runs the falling-pair puzzle board for the normal and endless modes. init1 clears the
 * previous screen, creates the field, frame, next and current pair sprites, message sprites and
 * score digits, resets the counters and rebuilds pzl_buf. Each pair gets two random values from 1
 * to 6 and is shown as the next pair, then copied into the live pair. move1 moves and rotates it
 * against the cells of pzl_buf, and gmsub_setblk writes it into the board using block sprites from
 * a pool starting at def_spr_pzl_blocks. Runs of consecutive values are marked, lifted to a front
 * layer and made to blink while subjob is 320, and points flow through addpoints into the total,
 * stage and hiscore digits.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace proj_torlazo
{
	/// <summary>
	/// ゲームノーマル／エンドレス：mainjob_game_normal（AppMain.game_normal.cs）のサブ処理
	/// </summary>
	public partial class AppMain
	{
		//! ブロックスプライト数：盤面 6x7 マス全部（def_spr_pzl_blocks_max の 40 では 1 段目まで埋まると足りない）
		private const int	def_gmpzl_blkspr_max	= def_pzl_field_width * (def_pzl_field_buf_h - 2);
		//! ログ用メッセージ名（menu.png の段 def_gmpzl_menus_trialend から）
		private static readonly string[] gmpzl_msgname = { "TRIAL END", "GAME OVER", "STAGE CLEAR", "PTS", "CHAIN", "NEW RECORD", "START", "-", "ALL CLEAR", "READY" };
		//! 消去判定の方向（0:右 1:下 2:右下 3:左下）
		private static readonly int[,] gmpzl_erase_dir = { { 1, 0 }, { 0, 1 }, { 1, 1 }, { -1, 1 } };

		//==============================================================================
		// 初期化

		//! ゲーム画面の作成（スプライト、数字、フィールド、得点、レベル、最高点）
		private static void mainjob_game_normal_sub_init1()
		{
			int i;
			// The mode is read once here, so the hiscore slot, the number layout and the endless
			// cutoff below all use the same value.
			int mode = gmpzl_now_game_mode;

			// タイトルのスプライトを消し、壁紙・波・背景エフェクトを止める
			reset_sprite(0, def_spr_reset_btm, true, true, true);

			// The cell size used by gmsub_setblk_pos for every board position comes from the block
			// texture's tile size, so init1 has to run before any block is placed.
			gmpzl_work_blk_w = sprf_filelist[def_tin_blocks].w;
			gmpzl_work_blk_h = sprf_filelist[def_tin_blocks].h;

			// フィールド、枠
			set_spr(def_spr_pzl_field, def_gmnpzl_sprf_readlist[0], 0, 0, def_pos_pzl_field_bg[0], def_pos_pzl_field_bg[1], def_zid_pzl_field);
			set_spr(def_spr_pzl_waku, def_tin_waku, 0, 0, def_pos_pzl_waku[0], def_pos_pzl_waku[1], def_zid_pzl_waku);
			gmpzl_work_waku_anime = 0;
			gmpzl_work_waku_anime_cnt = gmpzl_work_waku_anime_spd;

			// 次ブロック（親の下に子）、操作ブロック
			for (i = 0; i < 2; i++)
			{
				// Index 0 is the parent and index 1 the child, drawn one cell height below it;
				// both start hidden on tile column 0 until gmsub_set_nextspr and gmsub_set_nowblk
				// pick the real tiles.
				set_spr(def_spr_pzl_nextblk + i, def_tin_blocks, 0, def_gmpzl_blocks_normal, def_pos_pzl_nextblk[0], def_pos_pzl_nextblk[1] + i * gmpzl_work_blk_h, def_zid_pzl_nextblk).Visible = false;
				set_spr(def_spr_pzl_nowblk + i, def_tin_blocks, 0, def_gmpzl_blocks_normal, 0, 0, def_zid_pzl_nowblk).Visible = false;
			}

			// メッセージ、ポイント、連鎖
			set_spr(def_spr_pzl_msg, def_tin_menu, 0, def_gmpzl_menus_ready, 0, 0, def_zid_pzl_msg).Visible = false;
			set_spr(def_spr_pzl_pts, def_tin_menu, 0, def_gmpzl_menus_pts, def_pos_pzl_msg_pts[0], def_pos_pzl_msg_pts[1], def_zid_pzl_pts).Visible = false;
			set_spr(def_spr_pzl_chain, def_tin_menu, 0, def_gmpzl_menus_chain, def_pos_pzl_msg_chain[0], def_pos_pzl_msg_chain[1], def_zid_pzl_chain).Visible = false;

			// ゲーム内変数
			gmpzl_work_nowlevel = 0;
			// Level 0 is the first entry of the speed and target tables and is shown as 1 by the
			// level digits below.
			gmpzl_work_total = 0;
			gmpzl_work_maxchain = 1;	// 表示は maxchain-1
			gmpzl_work_usedblk = 0;
			gmpzl_work_stgscr = 0;
			// The first stage target is entry 0 of def_pzl_stage_target, which is 900 points.
			gmpzl_work_tgtscr = def_pzl_stage_target[0];
			// The time starts at 99, which fits the two digits given to the time set below.
			gmpzl_work_time = 99;
			gmpzl_work_now_mul = def_gmpzl_work_now_mulmin;
			gmpzl_work_now_mulspd = def_gmpzl_work_now_mulspd;
			gmpzl_chkflg_1chain = gmpzl_chkflg_3chain = gmpzl_chkflg_10erase = gmpzl_chkflg_1to6 = gmpzl_chkflg_100k = false;
			// Normal and endless keep separate best scores in the save data; the stored dword is
			// cast to int for display and for the comparison in addpoints.
			gmpzl_work_hiscore = (int)savedata.get_dword(mode == def_pzl_game_mode.normal ? def_savedata_ofs_maxscore_total : def_savedata_ofs_maxscore_endless);
			// Rebuilding the board also releases every block sprite left over from a previous
			// game.
			gmsub_pzlbuf_init_stgbuf();

			// 数字 0～6（最高点、レベル、合計、最大連鎖、時間、ステージ得点、目標：エンドレスは時間から先なし）
			int[][] pos = { def_pos_pzl_num_hiscore, def_pos_pzl_num_level, def_pos_pzl_num_total, def_pos_pzl_num_maxchain, def_pos_pzl_num_time, def_pos_pzl_num_stgscr, def_pos_pzl_num_tgtscr };
			// The three arrays match by position: set i shows val[i] with keta[i] digits at
			// pos[i]. addpoints updates the hiscore, total and stage sets through the
			// def_gmpzl_work_numspr_* constants, so this order has to stay in line with those
			// constants.
			int[] val = { gmpzl_work_hiscore, 1, 0, 0, gmpzl_work_time, 0, gmpzl_work_tgtscr };
			int[] keta = { 6, 2, 6, 3, 2, 6, 6 };
			// Endless mode stops before set index def_gmpzl_work_numspr_time, so the sets from
			// that index on are never created there.
			for (i = 0; i < ((mode == def_pzl_game_mode.normal) ? pos.Length : def_gmpzl_work_numspr_time); i++)
				numsprset_init_large(i, val[i], keta[i], pos[i][0], pos[i][1], false, 0);

			Console.WriteLine("Game : Init - mode = " + mode + " / hiscore = " + gmpzl_work_hiscore);
			// achievement_unlock returns at once when the flag is already set, so repeat games
			// only pay for the check.
			achievement_unlock(def_achievelist_firstplay);	// 初プレイ
			gmpzl_work_blk_anime_sw = true;
		}

		//==============================================================================
		// ブロック操作

		//! 次のブロックを作る（と、盤面をログへ）
		private static void mainjob_game_normal_sub_setnextblk()
		{
			// Random.Next(1, 7) returns 1 to 6, and each value is drawn as tile column value - 1
			// in the six-column block texture.
			gmpzl_work_next_oya = rnd.Next(1, 7);
			gmpzl_work_next_ko = rnd.Next(1, 7);
			gmsub_set_nextspr();
			Console.WriteLine("Game : Next = " + gmpzl_work_next_oya + "," + gmpzl_work_next_ko);
			// The board is logged as it stands at the moment the new pair is drawn.
			gmsub_pzlbuf_dump();
		}

		//! 次ブロックの絵
		private static void gmsub_set_nextspr()
		{
			// Tile row def_gmpzl_blocks_normal is the plain look; other rows are used for blinking
			// and mode changes.
			spr[def_spr_pzl_nextblk].TileIndex2D = new Vector2i(gmpzl_work_next_oya - 1, def_gmpzl_blocks_normal);
			spr[def_spr_pzl_nextblk + 1].TileIndex2D = new Vector2i(gmpzl_work_next_ko - 1, def_gmpzl_blocks_normal);
		}

		//! 次のブロックを操作ブロックへ（開始位置）
		private static void gmsub_set_nowblk()
		{
			// The preview values are copied into the live pair, and the pair restarts at the fixed
			// start cell and rotation.
			gmpzl_work_now_oya = gmpzl_work_next_oya;
			gmpzl_work_now_ko = gmpzl_work_next_ko;
			gmpzl_work_now_x = def_pzl_startpos_x;
			gmpzl_work_now_y = def_pzl_startpos_y;
			gmpzl_work_now_rot = def_pzl_start_rot;
			spr[def_spr_pzl_nowblk].TileIndex2D = new Vector2i(gmpzl_work_now_oya - 1, def_gmpzl_blocks_normal);
			spr[def_spr_pzl_nowblk + 1].TileIndex2D = new Vector2i(gmpzl_work_now_ko - 1, def_gmpzl_blocks_normal);
			Console.WriteLine("Game : Now = " + gmpzl_work_now_oya + "," + gmpzl_work_now_ko);
		}

		//! 移動入力（左右、回転、下で早く落とす）
		private static void mainjob_game_normal_sub_move1()
		{
			// Movement works on copies of x and the rotation and commits them only when
			// gmsub_chk_setblk accepts the new cells, so a blocked move leaves the pair as it was.
			int x = gmpzl_work_now_x;
			int r = gmpzl_work_now_rot;

			// 左右
			if (gpad_left.ar >= 0 || gpad_right.ar >= 0)
			{
				// Left wins when both are active. Clearing both ar values consumes this repeat
				// tick, so a held direction moves again only at the next repeat interval set in
				// gpad_chk.
				x += (gpad_left.ar >= 0) ? -1 : 1;
				gpad_left.ar = gpad_right.ar = -1;
				if (gmsub_chk_setblk(x, gmpzl_work_now_y, r))
				{
					gmpzl_work_now_x = x;
					th_snd.play_req(0, 7, 100, 0, 100);
					Console.WriteLine("Game : Move x = " + x);
				}
			}

			// 回転（YES:右回り NO:左回り、壁際は横にずらす）
			if (gpad_yes.os >= 0 || gpad_no.os >= 0)
			{
				// Adding 3 modulo 4 is one step the other way: from rotation 0 (child above), YES
				// gives 1 (child right) and NO gives 3 (child left).
				r = (r + ((gpad_yes.os >= 0) ? 1 : 3)) % 4;
				gpad_yes.os = gpad_no.os = -1;
				x = gmpzl_work_now_x;
				// When the turned pair does not fit, the parent is shifted against the child's
				// column offset, e.g. rotation 1 (+1) moves x one left; for rotations 0 and 2 the
				// offset is 0, so the second test repeats the first and the turn is refused.
				if (!gmsub_chk_setblk(x, gmpzl_work_now_y, r))
					x -= def_pzl_block_rot[r, 0];
				if (gmsub_chk_setblk(x, gmpzl_work_now_y, r))
				{
					gmpzl_work_now_x = x;
					gmpzl_work_now_rot = r;
					th_snd.play_req(0, 7, 100, 0, 100);
					Console.WriteLine("Game : Rotate = " + r + " x = " + x);
				}
			}

			// 下：早く落とす（１段毎に加点）
			if (gpad_down.dn != 0 && gmpzl_work_now_dropcnt > def_gmpzl_work_now_drop_mincnt)
			{
				// Holding down clamps the drop counter to its minimum and adds points; while the
				// counter stays at or below the minimum the test fails, so points come only after
				// the counter has been raised above it again.
				gmpzl_work_now_dropcnt = def_gmpzl_work_now_drop_mincnt;
				mainjob_game_normal_sub_addpoints(def_gmpzl_work_now_drop_addpts);
			}

			// The preview swap is checked every frame after the movement input.
			mainjob_game_normal_sub_move1_nextblkswap();
		}

		//! 次ブロックの親子入れ替え（△）
		private static void mainjob_game_normal_sub_move1_nextblkswap()
		{
			// A negative os means no fresh press; resetting it to -1 after use stops one press
			// from swapping twice.
			if (gpad_sankaku.os < 0)
				return;
			gpad_sankaku.os = -1;
			int wk = gmpzl_work_next_oya;
			gmpzl_work_next_oya = gmpzl_work_next_ko;
			gmpzl_work_next_ko = wk;
			gmsub_set_nextspr();
			th_snd.play_req(0, 2, 100, 0, 100);
			Console.WriteLine("Game : Next swap = " + gmpzl_work_next_oya + "," + gmpzl_work_next_ko);
		}

		//! 置けるか（親と子の両方が空き）
		private static bool gmsub_chk_setblk(int x, int y, int rot)
		{
			// Border cells hold def_pzl_block_sts.wall instead of none, so a pair pushed into the
			// border fails here, and the one-cell ring keeps every neighbour index inside the
			// arrays.
			return pzl_buf[y][x].num == def_pzl_block_sts.none &&
				pzl_buf[y + def_pzl_block_rot[rot, 1]][x + def_pzl_block_rot[rot, 0]].num == def_pzl_block_sts.none;
		}

		//! １段落ちるまでのフレーム数
		private static int gmsub_set_dropspd()
		{
			// The level indexes the 20-entry speed table: level 0 waits 48 frames per row and
			// level 19 waits 6; the float is truncated to int.
			return (int)def_pzl_drop_speed[gmpzl_work_nowlevel];
		}

		/// <summary>
		/// Child column: parent x plus the column offset of the current rotation.
		/// </summary>
		private static int gmsub_nowblk_ko_px()
		{
			return gmpzl_work_now_x + def_pzl_block_rot[gmpzl_work_now_rot, 0];
		}

		/// <summary>
		/// Child row: for rotation 0 this is one row above the parent and for rotation 2 one row
		/// below.
		/// </summary>
		private static int gmsub_nowblk_ko_py()
		{
			return gmpzl_work_now_y + def_pzl_block_rot[gmpzl_work_now_rot, 1];
		}

		//! 親子を盤面に置く（互いに連結）
		private static void gmsub_setblk(int x, int y, int rot, int oya, int ko, int spr0, int spr1)
		{
			// The child cell comes from the same rotation table that movement and rotation use.
			int kx = x + def_pzl_block_rot[rot, 0];
			int ky = y + def_pzl_block_rot[rot, 1];
			// The four flags are filled in mirrored pairs, the parent taking rot 0, 2, 3, 1 and
			// the child rot 2, 0, 1, 3, so the flag set on one block is paired with the swapped
			// flag on its partner.
			pzl_buf[y][x] = new st_pzl_buffer(oya, true, rot == 0, rot == 2, rot == 3, rot == 1);
			pzl_buf[ky][kx] = new st_pzl_buffer(ko, false, rot == 2, rot == 0, rot == 1, rot == 3);
			// spr0 and spr1 are pool slots relative to def_spr_pzl_blocks; storing them in the
			// cells lets tile changes and erase effects find each block's sprite later.
			pzl_buf[y][x].spr = spr0;
			pzl_buf[ky][kx].spr = spr1;
			spr[def_spr_pzl_blocks + spr0].TileIndex2D = new Vector2i(oya - 1, def_gmpzl_blocks_normal);
			spr[def_spr_pzl_blocks + spr1].TileIndex2D = new Vector2i(ko - 1, def_gmpzl_blocks_normal);
			// Both blocks start at full size and opacity, with no vertical offset.
			gmsub_setblk_pos(def_spr_pzl_blocks + spr0, x, y, 1, 1, 0);
			gmsub_setblk_pos(def_spr_pzl_blocks + spr1, kx, ky, 1, 1, 0);
			Console.WriteLine("Game : Set block (" + x + "," + y + ")=" + oya + " (" + kx + "," + ky + ")=" + ko);
		}

		//! ブロックの表示位置（盤面x,y、拡大率は中心軸、yofsは上へのずれ）
		private static void gmsub_setblk_pos(int n, int x, int y, float mul, float alp, int yofs)
		{
			// Cell (1,1) maps to def_pos_pzl_field, and calc_sprpos keeps a scaled tile centred on
			// its cell; with 48-pixel tiles cell (3,2) lands at 432,152. The y value is flipped
			// against base_h because the scene's y axis points up.
			float[] p = calc_sprpos(def_tin_blocks, mul, def_pos_pzl_field[0] + (int)((x - 1) * gmpzl_work_blk_w), def_pos_pzl_field[1] + (int)((y - 1) * gmpzl_work_blk_h) + yofs);
			// Scale is a size in pixels, so the tile size is multiplied by mul instead of being
			// passed as a factor.
			spr[n].Scale = new Vector2(gmpzl_work_blk_w * mul, gmpzl_work_blk_h * mul);
			spr[n].Position = new Vector2(p[0], base_h - p[1]);
			spr[n].Color.A = alp;
		}

		//! 空きブロックスプライトを from から探して作る（番号は def_spr_pzl_blocks から）
		private static int gmsub_find_freespr(int z, int from)
		{
			// The first null slot at or after from receives a fresh block sprite on layer z, and
			// its pool index is returned for storing in the cell.
			int i;
			for (i = from; i < def_gmpzl_blkspr_max - 1; i++)
			{
				if (spr[def_spr_pzl_blocks + i] == null)
					break;
			}
			set_spr(def_spr_pzl_blocks + i, def_tin_blocks, 0, def_gmpzl_blocks_normal, 0, 0, z);
			return i;
		}

		private static void gmsub_release_blkspr(int n)
		{
			// Negative slot numbers stand for cells without a sprite and are ignored.
			if (n >= 0)
				reset_sprite(def_spr_pzl_blocks + n, def_spr_pzl_blocks + n, false, false, false);
		}

		//==============================================================================
		// 消去・得点

		//! (x,y)から dir 方向（0:右 1:下 2:右下 3:左下）に１ずつ増える／減る３個以上の並びを消去に。1～6なら1を返す
		private static int mainjob_game_normal_sub_blk_erase_chk(int x, int y, int dir)
		{
			// The walk continues while the next cell holds 1 or more and differs from the previous
			// one by the step set by the first pair, +1 or -1. For 2-3-4-2 to the right, steps +1,
			// +1, then -2 stop it with n = 3. Since values are 1 to 6, only a full 1..6 or 6..1
			// run reaches n = 6 and returns 1.
			int dx = gmpzl_erase_dir[dir, 0], dy = gmpzl_erase_dir[dir, 1];
			int n = 1, step = 0, i, cnt = 0;
			// s only feeds the log line.
			string s = pzl_buf[y][x].num.ToString();
			while (pzl_buf[y + n * dy][x + n * dx].num >= 1)
			{
				i = pzl_buf[y + n * dy][x + n * dx].num - pzl_buf[y + (n - 1) * dy][x + (n - 1) * dx].num;
				if ((i != 1 && i != -1) || (step != 0 && i != step))
					break;
				step = i;
				s += "-" + pzl_buf[y + n * dy][x + n * dx].num;
				n++;
			}
			// Fewer than three in a row marks nothing.
			if (n < 3)
				return 0;
			for (i = 0; i < n; i++)
			{
				// Cells already marked are skipped, so crossing lines and overlapping scans count
				// each block once in gmpzl_work_blk_nowerase.
				if (pzl_buf[y + i * dy][x + i * dx].erased)
					continue;
				pzl_buf[y + i * dy][x + i * dx].erased = true;
				cnt++;
			}
			gmpzl_work_blk_nowerase += cnt;
			if (cnt > 0)
				Console.WriteLine("Game : Erase line (" + x + "," + y + ") dir " + dir + " = " + s);
			return (n == 6) ? 1 : 0;
		}

		//! 得点加算（合計、ステージ得点、最高点、エンドレス10000点の実績）
		private static void mainjob_game_normal_sub_addpoints(int pts)
		{
			// The total always grows; the stage score exists only in normal mode, and the true
			// flag makes the changed digits pop.
			gmpzl_work_total += pts;
			numsprset_update(def_gmpzl_work_numspr_total, gmpzl_work_total, true);
			if (gmpzl_now_game_mode == def_pzl_game_mode.normal)
			{
				gmpzl_work_stgscr += pts;
				numsprset_update(def_gmpzl_work_numspr_stgscr, gmpzl_work_stgscr, true);
			}
			// The hiscore digits follow the running total as soon as it passes the stored best; no
			// save is written here.
			if (gmpzl_work_hiscore < gmpzl_work_total)
			{
				gmpzl_work_hiscore = gmpzl_work_total;
				numsprset_update(def_gmpzl_work_numspr_hiscore, gmpzl_work_hiscore, true);
			}
			// This fires once per game: e.g. 9950 + 90 = 10040 unlocks it and sets the flag, so
			// later points skip the call.
			if (gmpzl_now_game_mode == def_pzl_game_mode.endless && gmpzl_work_total >= 10000 && gmpzl_chkflg_100k == false)
			{
				achievement_unlock(def_achievelist_endless10000);
				gmpzl_chkflg_100k = true;
			}
			Console.WriteLine("Game : Points + " + pts + " = " + gmpzl_work_total + (gmpzl_now_game_mode == def_pzl_game_mode.normal ? " / stage = " + gmpzl_work_stgscr : ""));
		}

		//==============================================================================
		// 見た目

		//! 盤面のブロックの見た目を全部変える（def_gmpzl_blocks_*）
		private static void gmsub_chg_blkspr_mode(int mode)
		{
			// Rows 1 to def_pzl_field_buf_h - 2 are the playable interior; the first and last rows
			// are wall.
			for (int y = 1; y < def_pzl_field_buf_h - 1; y++)
				gmsub_chg_blkspr_mode_line(mode, y);
		}

		//! １段分
		private static void gmsub_chg_blkspr_mode_line(int mode, int y)
		{
			for (int x = 1; x <= def_pzl_field_width; x++)
			{
				// Empty cells and cells without a pool sprite are skipped; the tile row becomes
				// mode while the column still follows the value.
				if (pzl_buf[y][x].num >= 1 && pzl_buf[y][x].spr >= 0)
					spr[def_spr_pzl_blocks + pzl_buf[y][x].spr].TileIndex2D = new Vector2i(pzl_buf[y][x].num - 1, mode);
			}
		}

		//! 消えるブロックを明るく前に出し、順番に消える準備（待ち、拡大、減衰）
		private static void gmsub_chg_eraseblkspr()
		{
			// The scan goes bottom-up and left to right, so lower blocks get shorter waits: with
			// pricnt at 0 on entry, the first marked block waits 1 frame, the second 5 and the
			// third 9.
			for (int y = def_pzl_field_buf_h - 2; y > 0; y--)
			{
				for (int x = 1; x <= def_pzl_field_width; x++)
				{
					if (pzl_buf[y][x].num < 1 || !pzl_buf[y][x].erased)
						continue;
					SpriteTile s = spr[def_spr_pzl_blocks + pzl_buf[y][x].spr];
					s.TileIndex2D = new Vector2i(pzl_buf[y][x].num - 1, def_gmpzl_blocks_normal);
					// Removing the sprite and adding it back to the scene is how it moves to the
					// def_zid_pzl_blk_erased layer in front of the rest of the board.
					s.Parent.RemoveChild(s, true);
					scene.AddChild(s, def_zid_pzl_blk_erased);
					pzl_buf[y][x].waitcnt = 1 + gmpzl_work_blk_nowerase_pricnt * 4;
					// These are the start values for the grow-and-fade: scale and alpha both start
					// at 1, with steps of 0.02 and 0.05 per frame.
					pzl_buf[y][x].mul = 1f;
					pzl_buf[y][x].mulspd = 0.02f;
					pzl_buf[y][x].alp = 1f;
					pzl_buf[y][x].alpspd = 0.05f;
					gmpzl_work_blk_nowerase_pricnt++;
				}
			}
		}

		//! 毎フレーム：メッセージの拡大縮小、操作ブロックの脈動、消えるブロックの点滅
		private static void mainjob_game_normal_sub_anime1()
		{
			SpriteTile s = spr[def_spr_pzl_msg];

			// メッセージ（1:拡大して出る 2:縮小して消える）
			if (gmpzl_work_msg_mode != 0)
			{
				// Mode 1 grows and mode 2 shrinks by the same step; reaching 1 ends the growth and
				// logs the message, and dropping to def_gmpzl_work_msg_mulmin hides the sprite.
				gmpzl_work_msg_mul += (gmpzl_work_msg_mode == 1) ? gmpzl_work_msg_mulspd : -gmpzl_work_msg_mulspd;
				s.Visible = true;
				if (gmpzl_work_msg_mul >= 1f)
				{
					gmpzl_work_msg_mul = 1f;
					gmpzl_work_msg_mode = 0;
					// The tile row minus def_gmpzl_menus_trialend indexes gmpzl_msgname, so the
					// message rows in the menu texture have to follow that array's order.
					Console.WriteLine("Game : Message = " + gmpzl_msgname[s.TileIndex2D.Y - def_gmpzl_menus_trialend]);
				}
				else if (gmpzl_work_msg_mul <= def_gmpzl_work_msg_mulmin)
				{
					gmpzl_work_msg_mode = 0;
					s.Visible = false;
				}
				float w = gmpzl_work_msg_w * gmpzl_work_msg_mul;
				float h = gmpzl_work_msg_h * gmpzl_work_msg_mul;
				s.Scale = new Vector2(w, h);
				// The centre stays at msg_px, msg_py while the size changes; alpha grows with the
				// scale above the minimum and is capped at 1.
				s.Position = new Vector2(gmpzl_work_msg_px - w / 2, base_h - (gmpzl_work_msg_py - h / 2));
				s.Color.A = System.Math.Min(1f, (gmpzl_work_msg_mul - def_gmpzl_work_msg_mulmin) * def_gmpzl_work_msg_alpmul1);
			}

			// 操作ブロックの脈動
			gmpzl_work_now_mul += gmpzl_work_now_mulspd;
			// The sign flips only after a bound is crossed, so the value overshoots by at most one
			// step before turning back.
			if (gmpzl_work_now_mul > def_gmpzl_work_now_mulmax || gmpzl_work_now_mul < def_gmpzl_work_now_mulmin)
				gmpzl_work_now_mulspd = -gmpzl_work_now_mulspd;

			// 消えるブロックの点滅（消去待ちの間）
			if (subjob != 320)
				return;
			// In any other subjob only the message and the pulse are animated.
			gmpzl_work_blk_nowerase_animcnt++;
			for (int y = 1; y < def_pzl_field_buf_h - 1; y++)
			{
				for (int x = 1; x <= def_pzl_field_width; x++)
				{
					// Bit 3 of the counter changes every 8 frames: counts 8 to 15 show tile row 1
					// and 16 to 23 the normal row, which gives the blink.
					if (pzl_buf[y][x].num >= 1 && pzl_buf[y][x].erased)
						spr[def_spr_pzl_blocks + pzl_buf[y][x].spr].TileIndex2D = new Vector2i(pzl_buf[y][x].num - 1, (gmpzl_work_blk_nowerase_animcnt & 8) != 0 ? 1 : def_gmpzl_blocks_normal);
				}
			}
		}

		//==============================================================================
		// 盤面

		//! 盤面を空に（壁で囲む）、ブロックスプライトを解放
		private static void gmsub_pzlbuf_init_stgbuf()
		{
			int x, y;
			// The wall-bordered template is built once and reused by every later reset.
			if (pzl_initbuf == null)
			{
				pzl_initbuf = new st_pzl_buffer[def_pzl_field_buf_h][];
				for (y = 0; y < def_pzl_field_buf_h; y++)
				{
					pzl_initbuf[y] = new st_pzl_buffer[def_pzl_field_buf_w];
					for (x = 0; x < def_pzl_field_buf_w; x++)
						pzl_initbuf[y][x] = new st_pzl_buffer((y == 0 || y == def_pzl_field_buf_h - 1 || x == 0 || x == def_pzl_field_buf_w - 1) ? def_pzl_block_sts.wall : def_pzl_block_sts.none);
				}
			}
			// The whole pool is freed whether in use or not, because the new empty board no longer
			// refers to any sprite.
			reset_sprite(def_spr_pzl_blocks, def_spr_pzl_blocks + def_gmpzl_blkspr_max - 1, false, false, false);
			pzl_buf = new st_pzl_buffer[def_pzl_field_buf_h][];
			// Each row is a new array cloned from the template, so writing cells into pzl_buf
			// never replaces the template's rows.
			for (y = 0; y < def_pzl_field_buf_h; y++)
				pzl_buf[y] = (st_pzl_buffer[])pzl_initbuf[y].Clone();
			Console.WriteLine("Game : Field clear - level = " + (gmpzl_work_nowlevel + 1) + " / total = " + gmpzl_work_total);
		}

		//! 盤面をログへ（１行、段を / で区切る。. は空き）
		private static void gmsub_pzlbuf_dump()
		{
			// A 6-wide board logs as e.g. "....../..31../245612", with one slash between rows.
			string s = "";
			for (int y = 1; y < def_pzl_field_buf_h - 1; y++)
			{
				for (int x = 1; x <= def_pzl_field_width; x++)
					s += (pzl_buf[y][x].num >= 1) ? pzl_buf[y][x].num.ToString() : ".";
				s += (y < def_pzl_field_buf_h - 2) ? "/" : "";
			}
			Console.WriteLine("Game : Field = " + s);
		}
	}
}
