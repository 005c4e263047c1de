/*
 * Runs the startup chain as job states: the autosave warning and save-data creation, a fonts
 * notice, a logo, and then the title menu with its how-to-play pages and the path into a game.
 * Each mainjob_ method does one step per call, branching on subjob and either advancing it or
 * calling set_mainjob to hand control to the next job. Fades move sprite alpha by 0.05 per call.
 * Setting blind_sw to 1 starts a screen transition, and the job then waits until blind_sw is back
 * at 0. The chosen menu index is kept in mainjob_title_work_menuidx, so the title screen comes
 * back with the same item focused.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace proj_torlazo
{
	/// <summary>
	/// 起動画面（WARNING、フォント案内、ロゴ）とタイトル
	/// </summary>
	public partial class AppMain
	{
		//--------------------------------------
		/// <summary>
		/// メインジョブ：オートセーブ WARNING とセーブデータ作成
		/// </summary>
		private static void mainjob_autosave_warning()
		{
			switch (subjob)
			{
				case 0:
					infomsg_req(def_infomsg_list_autosave_warning);
					subjob++;
					break;
				case 1:
					// savedata_initread of 1 means the save data is usable, so no creation prompt
					// is needed: case 2 sets it before writing, and case 3 clears it when the
					// write fails.
					if (savedata_initread == 1)
					{
						set_mainjob(def_mainjob_id_fonts_notice);
						break;
					}
					infomsg_req(def_infomsg_list_autosave_read_error);	// 作成しますか？
					subjob++;
					break;
				case 2:
					// Any answer other than 1 counts as declining; the cancel message is shown and
					// control skips to case 4.
					if (infomsg_wait_rtnsts != 1)
					{
						infomsg_req(def_infomsg_list_autosave_initcancel);
						subjob = 4;
						break;
					}
					// savedata_rw_req starts the save, and case 3 polls for its result.
					savedata_initread = 1;
					savedata_rw_req(2);
					subjob++;
					break;
				case 3:
					// A nonzero savesys_sw means the save system is still busy, so this case
					// repeats until it is done.
					if (savesys_sw != 0) break;
					if (savesys_sub1 == 1)
					{
						Console.WriteLine("Save : New save data created.");
						infomsg_req(def_infomsg_list_autosave_initok);
					}
					else
					{
						savedata_initread = 0;
						infomsg_req(def_infomsg_list_autosave_initerror);
					}
					// Clearing the result keeps a later request from reading this outcome.
					savesys_sub1 = 0;
					subjob++;
					break;
				case 4:
					set_mainjob(def_mainjob_id_fonts_notice);
					break;
			}
		}

		//--------------------------------------
		/// <summary>
		/// メインジョブ：フォント案内（ボタンか時間で次へ）
		/// </summary>
		private static void mainjob_fonts_notice()
		{
			SpriteTile s = spr[def_spr_fonts_notice];
			switch (subjob)
			{
				case 0:
					// The sprite starts fully transparent so that case 1 can fade it in.
					set_spr(def_spr_fonts_notice, def_tin_fonts_notice, 0, 0, 0, 0, def_zid_fonts_notice).Color.A = 0;
					gpad_reset_os();
					subjob++;
					break;
				case 1:
					// Alpha rises by 0.05 per call and reaches 1 after 20 calls.
					s.Color.A = System.Math.Min(1f, s.Color.A + 0.05f);
					jobcnt0++;
					// A gpad .os value below 0 is treated as not pressed. The notice stays until
					// 300 calls have passed or YES or NO is pressed.
					if (jobcnt0 < 300 && gpad_yes.os < 0 && gpad_no.os < 0) break;
					subjob++;
					break;
				case 2:
					// Fading out starts from whatever alpha was reached, so a notice skipped early
					// fades out faster.
					s.Color.A -= 0.05f;
					if (s.Color.A > 0) break;
					reset_sprite(def_spr_fonts_notice, def_spr_fonts_notice, false, false, false);
					set_mainjob(def_mainjob_id_dordavia_logo);
					break;
			}
		}

		//--------------------------------------
		/// <summary>
		/// メインジョブ：ロゴ（フェードイン・アウト）
		/// </summary>
		private static void mainjob_dordavia_logo()
		{
			switch (subjob)
			{
				case 0:
					// The logo is placed at the screen base point, offset by the tile's cx/cy.
					set_spr(def_spr_dordavia_logo, def_tin_dordavia_logo, 0, 0, base_cx - sprf_filelist[def_tin_dordavia_logo].cx, base_cy - sprf_filelist[def_tin_dordavia_logo].cy, def_zid_dordavia_logo).Color.A = 0;
					subjob++;
					break;
				case 1:
					jobcnt0++;
					// With t = jobcnt0, alpha is min(t, 180 − t) / 60, capped at 1. It ramps up
					// over calls 0–60, holds at 1 until 120, and falls to 0 at 180. For example, t
					// = 30 and t = 150 both give 0.5.
					spr[def_spr_dordavia_logo].Color.A = System.Math.Min(1f, System.Math.Min(jobcnt0, 180 - jobcnt0) / 60f);
					if (jobcnt0 < 180) break;
					blind_sw = 1;
					subjob++;
					break;
				case 2:
					if (blind_sw != 0) break;
					reset_sprite(def_spr_dordavia_logo, def_spr_dordavia_logo, false, false, false);
					set_mainjob(def_mainjob_id_title);
					break;
			}
		}

		//--------------------------------------
		/// <summary>
		/// メインジョブ：タイトル
		/// </summary>
		private static void mainjob_title()
		{
			switch (subjob)
			{
				case 0:
					mainjob_title_sub3();		// タイトル作成 → 1
					break;
				case 1:
					if (blind_sw != 0) break;
					// 16 is the entry point for showing the title again, and how-to-play also
					// returns here.
					subjob = 16;
					break;

				// タイトル再表示
				case 16:
					// Menu row 1 is used when purchase_ok is 1, otherwise row 0. A negative entry
					// marks an item missing from that row.
					jobcnt2 = (purchase_ok == 1) ? 1 : 0;
					jobcnt3 = mainjob_title_work_menuidx;
					// If the remembered item is missing from the current row, the focus falls back
					// to index 0.
					if (mainjob_title_work_menulist[jobcnt2, jobcnt3] < 0) jobcnt3 = 0;
					// This relies on the sprite ids from the title logo up to menu + 2 being
					// consecutive.
					for (int i = def_spr_title_logo; i <= def_spr_title_menu + 2; i++)
					{
						spr[i].Visible = true;
					}
					spr[def_spr_title_menu].TileIndex2D = new Vector2i(0, mainjob_title_work_menulist[jobcnt2, jobcnt3]);
					mainjob_title_sub1();
					mainjob_title_score();
					// Resetting the pad latches stops a press held over from the previous screen
					// from acting on the menu.
					gpad_reset_os();
					gpad_reset_ar();
					Console.WriteLine("Title : Menu = " + jobcnt3);
					subjob++;
					break;

				// メニュー
				case 17:
					// The version info only fades up to alpha 0.8. The other sprites fade to 1.
					title_fadein(def_spr_title_verinfo, 0.8f);
					title_fadein(def_spr_title_logo, 1f);
					title_fadein(def_spr_title_chara1, 1f);
					title_fadein(def_spr_title_menu, 1f);
					title_fadein(def_spr_title_menu + 1, def_fadespeed_fast);
					title_fadein(def_spr_title_menu + 2, def_fadespeed_fast);
					mainjob_title_sub2();
					if (gpad_left.ar >= 0 || gpad_right.ar >= 0)
					{
						// Left wins if both directions are latched in the same call.
						int add = (gpad_left.ar >= 0) ? -1 : 1;
						// The loop steps past items that are negative in the current row, so the
						// row needs at least one non-negative entry.
						do
						{
							jobcnt3 = loop_minmax(jobcnt3 + add, 0, mainjob_title_work_menulist_max);
						} while (mainjob_title_work_menulist[jobcnt2, jobcnt3] < 0);
						th_snd.play_req(0, 2, 100, 0, 100);
						spr[def_spr_title_menu].TileIndex2D = new Vector2i(0, mainjob_title_work_menulist[jobcnt2, jobcnt3]);
						mainjob_title_sub1();
						mainjob_title_score();
						Console.WriteLine("Title : Menu = " + jobcnt3);
					}
					gpad_reset_ar();
					if (gpad_yes.os < 0) break;
					gpad_reset_os();
					th_snd.play_req(0, 0, 100, 0, 100);
					mainjob_title_work_menuidx = jobcnt3;
					Console.WriteLine("Title : Select = " + jobcnt3);
					// jobcnt0 holds the subjob to enter once the menu has faded: 30 starts a game,
					// 80 opens achievements and 40 opens how-to-play. Option and purchase return
					// early, leaving subjob at 17 so the menu runs again after their window.
					switch (jobcnt3)
					{
						case mainjob_title_work_menulist_normalmode:
						case mainjob_title_work_menulist_endlessmode:
							// The normal and endless menu indices double as game-mode values.
							gmpzl_now_game_mode = jobcnt3;
							jobcnt0 = 30;
							break;
						case mainjob_title_work_menulist_achieve:
							mainjob4_sub = 0;
							jobcnt0 = 80;
							break;
						case mainjob_title_work_menulist_howtoplay:
							jobcnt0 = 40;
							break;
						case mainjob_title_work_menulist_option:
							optionwindow_sw = 1;
							return;
						case mainjob_title_work_menulist_purchase:
							mainjob4_sub = 0;
							infomsg_req(def_infomsg_list_purchase);
							infomsg_wait_rtnsj_y = 20;
							return;
					}
					// The score display is hidden before the menu fades, so it does not linger
					// over the next screen.
					spr[def_spr_menu_hiscore].Visible = false;
					spr[def_spr_menu_chain].Visible = false;
					numsprset_clear(0);
					numsprset_clear(1);
					jobcnt4f = 0;
					subjob = 19;
					break;

				// メニュー項目の消失 → jobcnt0 のサブジョブへ
				case 19:
					mainjob_title_sub5();
					break;

				// 購入
				case 20:
					mainjob_4_20();
					break;

				// 実績一覧
				case 80:
					mainjob_4_80();
					break;

				// ゲーム開始
				case 30:
					// Starts the transition. Case 31 enters the game only after blind_sw drops
					// back to 0.
					blind_sw = 1;
					subjob++;
					break;
				case 31:
					if (blind_sw != 0) break;
					set_mainjob(def_mainjob_id_game_normal);
					break;

				// HOWTOPLAY（左右でページ、YES/NOで戻る）
				case 40:
					set_spr(def_spr_howtoplay, def_tin_howtoplay, 0, 0, def_pos_howtoplay[0], def_pos_howtoplay[1], def_zid_howtoplay).Color.A = 0;
					jobcnt1 = 0;
					gpad_reset_os();
					gpad_reset_ar();
					Console.WriteLine("Title : How to play page = 0");
					subjob++;
					break;
				case 41:
					title_fadein(def_spr_howtoplay, 1f);
					if (gpad_left.ar >= 0 || gpad_right.ar >= 0)
					{
						// Each page is one tile row, so the page count comes from the how-to-play
						// file's ycnt.
						jobcnt1 = loop_minmax(jobcnt1 + ((gpad_left.ar >= 0) ? -1 : 1), 0, sprf_filelist[def_tin_howtoplay].ycnt);
						spr[def_spr_howtoplay].TileIndex2D = new Vector2i(0, jobcnt1);
						th_snd.play_req(0, 2, 100, 0, 100);
						Console.WriteLine("Title : How to play page = " + jobcnt1);
					}
					gpad_reset_ar();
					// Either YES or NO leaves the pages, and case 16 then restores the title with
					// the remembered item focused.
					if (gpad_yes.os < 0 && gpad_no.os < 0) break;
					th_snd.play_req(0, 1, 100, 0, 100);
					reset_sprite(def_spr_howtoplay, def_spr_howtoplay, false, false, false);
					subjob = 16;
					break;
			}
		}

		//! 実績一覧：リストのスライドインと選択中項目の拡大（戻り値：位置に着いた項目数）
		private static int mainjob_4_80_sub2()
		{
			// Returns how many items have reached their final x, so a caller can treat cnt ==
			// def_collections_max as the list being fully in place.
			int cnt = 0;
			jobcnt1++;
			for (int i = 0; i < def_collections_max; i++)
			{
				// Item i starts at scene_w + 10 + i·100 and moves 24 px left per call until it is
				// clamped at def_pos_achieve_list[0]. Since 100/24 ≈ 4, each item arrives about 4
				// calls after the one above it.
				int x = System.Math.Max(def_pos_achieve_list[0], (int)scene_w + 10 + i * 100 - jobcnt1 * 24);
				if (x == def_pos_achieve_list[0]) cnt++;
				float m = 1f;
				if (i == mainjob_4_80_work_nowsel)
				{
					mainjob_4_80_work_mul[i] += mainjob_4_80_work_mulspd[i];
					// The selected item's scale moves by mulspd each call, and the speed flips
					// sign once the scale leaves 1..1.2. The scale can overshoot that range by one
					// step before it turns back.
					if (mainjob_4_80_work_mul[i] > 1.2f || mainjob_4_80_work_mul[i] < 1f) mainjob_4_80_work_mulspd[i] = -mainjob_4_80_work_mulspd[i];
					m = mainjob_4_80_work_mul[i];
				}
				SpriteTile s = spr[def_spr_achieve_listtop + i];
				float[] p = calc_sprpos(def_tin_menu, m, x, def_pos_achieve_list[1] + i * def_pos_achieve_list_h_ofs);
				s.Scale = new Vector2(s.CalcSizeInPixels().X * m, s.CalcSizeInPixels().Y * m);
				// The y value is flipped as base_h − p[1], so list rows counted downward appear
				// top to bottom.
				s.Position = new Vector2(p[0], base_h - p[1]);
			}
			return cnt;
		}

		//! アルファをtgtまで上げる
		private static void title_fadein(int n, float tgt)
		{
			// Alpha is only ever raised, never lowered. A sprite already at or above tgt stays as
			// it is.
			if (spr[n].Color.A < tgt) spr[n].Color.A = System.Math.Min(tgt, spr[n].Color.A + 0.05f);
		}

		//! フォーカス中のモードの最高点と最大連鎖（セーブデータから）
		private static void mainjob_title_score()
		{
			bool sw = (jobcnt3 == mainjob_title_work_menulist_normalmode || jobcnt3 == mainjob_title_work_menulist_endlessmode);
			spr[def_spr_menu_hiscore].Visible = sw;
			spr[def_spr_menu_chain].Visible = sw;
			if (!sw)
			{
				numsprset_clear(0);
				numsprset_clear(1);
				return;
			}
			// The best score is read from the dword at ofs and the best chain from the one at ofs
			// + 4. They are shown with 6 and 4 digits.
			int ofs = (jobcnt3 == mainjob_title_work_menulist_normalmode) ? def_savedata_ofs_maxscore_total : def_savedata_ofs_maxscore_endless;
			numsprset_init_large(0, (int)savedata.get_dword(ofs), 6, def_pos_menu_hiscore2[0], def_pos_menu_hiscore2[1], false, 0);
			numsprset_init_large(1, (int)savedata.get_dword(ofs + 4), 4, def_pos_menu_chain2[0], def_pos_menu_chain2[1], false, 0);
		}
	}
}
