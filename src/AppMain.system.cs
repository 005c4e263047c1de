/*
 * Shared services for every screen: three polling worker threads for file loading, save writing
 * and store purchases, which talk to the main thread only through static request and status
 * fields. It also tracks pad presses and auto-repeat, runs the modal message box and the volume
 * window, and animates the loading sign, fade, petals, digit sets and achievement banner. Each
 * loopsub_* routine is a per-frame state machine called from frame_update, started by setting its
 * _sw field and then advanced by the routine itself. Sprites live in the static spr arrays, are
 * created by set_spr and released by reset_sprite, and their positions are given from the top and
 * flipped against base_h.
 */
using System;
using System.Threading;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Services;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Math = Sce.PlayStation.HighLevel.GameEngine2D.Base.Math;

namespace proj_torlazo
{
	/// <summary>
	/// 全画面共通の処理（スレッド、パッド、メッセージ、演出、数字、実績、小道具）
	/// </summary>
	public partial class AppMain
	{
		//==============================================================================
		// スレッド

		//! ファイル読み込みスレッド（0:起動時読み込み、1:テクスチャファイル読み込み、2:バッファ解放）
		private static void th_fileread_main()
		{
			// Handshake with the main thread: the caller sets th_fileread_num, and th_fileread_fn
			// for a texture, then sets th_fileread_req to 1. The loop marks 2 while it works and 0
			// when it is done, so the caller waits for 0 before using the results.
			while (true)
			{
				if (th_fileread_req == 1)
				{
					th_fileread_req = 2;
					switch (th_fileread_num)
					{
						case 0:
							// Request 0 runs at start-up: it reads the save file, records 1 or 0
							// in savedata_initread, which later gates every save write, and builds
							// the loading sign's texture.
							savedata_initread = savedata.read() ? 1 : 0;
							Console.WriteLine("File read : Save data = " + (savedata_initread == 1 ? "Read ok." : "Not read."));
							nowloading_ti = new TextureInfo(new Texture2D(System.IO.File.ReadAllBytes(dir_img + nowloading_sprf.fname_us), false), new Vector2i(nowloading_sprf.xcnt, nowloading_sprf.ycnt));
							break;
						case 1:
							// The Japanese file name is used only when nowlang is the Japanese id;
							// otherwise the English name is used.
							string fname = (nowlang == def_txtval_lang_jp) ? sprf_filelist[th_fileread_fn].fname_jp : sprf_filelist[th_fileread_fn].fname_us;
							Console.WriteLine("File read : " + th_fileread_fn + " = " + fname);
							// The buffer is allocated once at th_fileread_bufsize and reused; each
							// read overwrites only the first Length bytes.
							if (th_fileread_buf == null)
							{
								th_fileread_buf = new byte[th_fileread_bufsize];
							}
							th_fileread_fs = new System.IO.FileStream(dir_img + fname, System.IO.FileMode.Open, System.IO.FileAccess.Read);
							th_fileread_fs.ReadExactly(th_fileread_buf, 0, (int)th_fileread_fs.Length);
							th_fileread_fs.Dispose();
							th_fileread_fs = null;
							break;
						case 2:
							// Request 2 drops the buffer so the garbage collector can reclaim it.
							th_fileread_buf = null;
							break;
					}
					th_fileread_req = 0;
				}
				// All three worker threads use this same polling interval.
				Thread.Sleep(th_fileread_interval);
			}
		}

		//! セーブスレッド（savesys_sw 2:書き込み、savesys_sub1 1:成功 -1:失敗）
		private static void th_savesys_main()
		{
			while (true)
			{
				if (savesys_sw == 2)
				{
					// The result goes into savesys_sub1 before savesys_sw returns to 0, which is
					// the order frame_update relies on when it reports a -1.
					savesys_sub1 = savedata.write() ? 1 : -1;
					Console.WriteLine("Save : Write " + (savesys_sub1 == 1 ? "ok." : "error."));
					savesys_sw = 0;
				}
				Thread.Sleep(th_fileread_interval);
			}
		}

		//! セーブ依頼（セーブデータを作らなかった時は書かない）
		private static void savedata_rw_req(int req)
		{
			// Nothing is written when no save data was read or created at start-up; otherwise sub1
			// is cleared so an older failure is not reported for this request.
			if (savedata_initread != 1) return;
			savesys_sub1 = 0;
			savesys_sw = req;
		}

		//! 購入スレッド（purchase_work_sw 1:所有確認、2:購入）
		private static void th_purchase_main()
		{
			while (true)
			{
				// The request is read once into sw, so the branches below stay consistent for the
				// whole dialog.
				int sw = purchase_work_sw;
				if (sw != 0)
				{
					purchaseDialog = new InAppPurchaseDialog();
					purchaseDialog.Open(sw == 1 ? InAppPurchaseCommand.GetProductInfo : InAppPurchaseCommand.Purchase, def_purchase_label);
					// The wait blocks this worker thread, not the frame loop, until the store
					// dialog closes.
					while (purchaseDialog.State != CommonDialogState.Finished)
					{
						Thread.Sleep(th_fileread_interval);
					}
					if (purchaseDialog.Result == CommonDialogResult.OK)
					{
						// A finished purchase counts as owned; a product check replaces that with
						// the ticket's validity and stores the price.
						purchase_sts = 1;
						if (sw == 1)
						{
							InAppPurchaseProduct p = purchaseDialog.ProductInfoList[def_purchase_label[0]];
							purchase_price = p.Price;
							purchase_sts = p.TicketIsValid ? 1 : 0;
						}
					}
					else
					{
						// Cancel gives 0 (not owned) and any other failure gives -1.
						purchase_sts = (purchaseDialog.Result == CommonDialogResult.Canceled) ? 0 : -1;
					}
					Console.WriteLine("Purchase: Store " + (sw == 1 ? "check" : "buy") + " = " + purchaseDialog.Result + " / sts = " + purchase_sts);
					purchaseDialog.Dispose();
					// The switch is cleared last, which tells the main thread that purchase_sts
					// and purchase_price are ready.
					purchase_work_sw = 0;
				}
				Thread.Sleep(th_fileread_interval);
			}
		}

		//==============================================================================
		// バーチャルゲームパッド

		private static void gpad_update()
		{
			// Only pad 0 is read, and each button is sampled once per frame before the job runs.
			GamePadButtons b = GamePad.GetData(0).Buttons;
			gpad_chk(ref gpad_up, b, GamePadButtons.Up, def_gpad_idx_up);
			gpad_chk(ref gpad_down, b, GamePadButtons.Down, def_gpad_idx_down);
			gpad_chk(ref gpad_left, b, GamePadButtons.Left, def_gpad_idx_left);
			gpad_chk(ref gpad_right, b, GamePadButtons.Right, def_gpad_idx_right);
			gpad_chk(ref gpad_maru, b, GamePadButtons.Circle, def_gpad_idx_maru);
			gpad_chk(ref gpad_batsu, b, GamePadButtons.Cross, def_gpad_idx_batsu);
			gpad_chk(ref gpad_sankaku, b, GamePadButtons.Triangle, def_gpad_idx_sankaku);
			gpad_chk(ref gpad_shikaku, b, GamePadButtons.Square, def_gpad_idx_shikaku);
			gpad_chk(ref gpad_start, b, GamePadButtons.Start, def_gpad_idx_start);
			gpad_chk(ref gpad_select, b, GamePadButtons.Select, def_gpad_idx_select);
			// 決定・キャンセル（gpadlang 0:○決定 1:×決定）
			gpad_chk(ref gpad_yes, b, gpadlang == 0 ? GamePadButtons.Circle : GamePadButtons.Cross, def_gpad_idx_yes);
			gpad_chk(ref gpad_no, b, gpadlang == 0 ? GamePadButtons.Cross : GamePadButtons.Circle, def_gpad_idx_no);
		}

		//! 押した瞬間 os、押し続けで gpad_int_val フレーム毎に ar
		private static void gpad_chk(ref gpad_set g, GamePadButtons b, GamePadButtons mask, int idx)
		{
			// The edge test compares the button with os_chk, its state in the previous frame.
			int on = ((b & mask) != 0) ? 1 : 0;
			if (on == 1 && g.os_chk == 0)
			{
				// On a new press os and ar become 0 and the repeat count restarts; consumers set
				// os and ar back to -1 once they have acted.
				g.os = 0;
				g.ar = 0;
				g.ar_cnt = 0;
				// Physical buttons are pushed into a ring buffer whose write index wraps to 0 at
				// gpad_keycode_buf_max; yes and no are left out because they repeat Circle and
				// Cross.
				if (idx < def_gpad_idx_yes)
				{
					gpad_keycode_buf[gpad_keycode_buf_w] = idx;
					gpad_keycode_buf_w = (gpad_keycode_buf_w + 1) % gpad_keycode_buf_max;
				}
			}
			else if (on == 1 && ++g.ar_cnt >= g.ar_int)
			{
				// While the button is held, ar fires again every ar_int frames: with ar_int 10, at
				// frames 10, 20 and so on after the press.
				g.ar_cnt = 0;
				g.ar = 0;
			}
			g.os_chk = on;
			// dn is the plain held state, used by continuous actions such as the fast drop.
			g.dn = on;
		}

		private static void gpad_reset_os()
		{
			// Setting -1 marks every edge as used, so a press that closed one window does not act
			// again in the next.
			gpad_up.os = gpad_down.os = gpad_left.os = gpad_right.os = gpad_maru.os = gpad_batsu.os = -1;
			gpad_sankaku.os = gpad_shikaku.os = gpad_start.os = gpad_select.os = gpad_yes.os = gpad_no.os = -1;
		}

		private static void gpad_reset_ar()
		{
			gpad_up.ar = gpad_down.ar = gpad_left.ar = gpad_right.ar = gpad_maru.ar = gpad_batsu.ar = -1;
			gpad_sankaku.ar = gpad_shikaku.ar = gpad_start.ar = gpad_select.ar = gpad_yes.ar = gpad_no.ar = -1;
		}

		private static void gpad_reset_os_list()
		{
			// Empties the key ring buffer by resetting both indices.
			gpad_keycode_buf_r = 0;
			gpad_keycode_buf_w = 0;
		}

		//==============================================================================
		// メッセージ（infomsg）

		//! メッセージ表示依頼（戻り先なし）
		private static void infomsg_req(int idx)
		{
			// With no return jobs, closing this message leaves mainjob and subjob unchanged.
			infomsg_wait_rtnmj_y = -1;
			infomsg_wait_rtnsj_y = -1;
			infomsg_wait_rtnmj_n = -1;
			infomsg_wait_rtnsj_n = -1;
			infomsg_wait_msgidx = idx;
			infomsg_wait_sw = 1;
		}

		private static void loopsub_infomsg()
		{
			int i;
			// The button type comes from column 2: 0 for OK only, 1 for yes/no, 2 for no buttons.
			int type = (infomsg_wait_sw != 0) ? infomsg_list[infomsg_wait_msgidx, 2] : 0;
			if (infomsg_wait_sw == 1)
			{
				// Title and body are joined with a newline and split again into one label per
				// line; lines past def_spr_infotext_num are dropped.
				string txt = res_text[infomsg_list[infomsg_wait_msgidx, 0], nowlang] + "\n" + res_text[infomsg_list[infomsg_wait_msgidx, 1], nowlang];
				txt = txt.Replace("##ALBUM##", infomsg_replace_str_albumname).Replace("##PHOTO##", infomsg_replace_str_photoname);
				Console.WriteLine("Info : Message " + infomsg_wait_msgidx + " = " + txt.Replace("\n", " / "));
				string[] lines = txt.Split('\n');
				for (i = 0; i < lines.Length && i < def_spr_infotext_num; i++)
				{
					// Each line sits fontheight lower than the one before, shifted by the
					// language's font offsets.
					infotext_set(def_spr_infotext_top + i, lines[i], def_pos_text[nowlang, 0] + fontofsx[nowlang], def_pos_text[nowlang, 1] + fontofsy[nowlang] + i * fontheight[nowlang], def_zid_infotext);
				}
				spr[def_spr_info_waku_top].Visible = true;
				if (type == 0)
				{
					// The OK icon position depends on gpadlang; its label goes 56 pixels right of
					// and 8 pixels below the icon.
					spr[def_spr_info_ok_top].Position = new Vector2(def_pos_gpad_ok[gpadlang, 0], base_h - def_pos_gpad_ok[gpadlang, 1]);
					infotext_set(def_spr_infotext_ok_top, res_text[def_txtval_ok, nowlang], def_pos_gpad_ok[gpadlang, 0] + 56, def_pos_gpad_ok[gpadlang, 1] + 8, def_zid_infotext_ok);
				}
				else if (type == 1)
				{
					// yesnopos picks one of two layouts and gpadlang adds the button swap, e.g.
					// yesnopos 1 with gpadlang 0 uses row 2.
					int p = yesnopos * 2 + gpadlang;
					spr[def_spr_info_ok_top].Position = new Vector2(def_pos_gpad_ok_yn[p, 0], base_h - def_pos_gpad_ok_yn[p, 1]);
					infotext_set(def_spr_infotext_ok_top, res_text[def_txtval_yes, nowlang], def_pos_gpad_ok_yn[p, 0] + 56, def_pos_gpad_ok_yn[p, 1] + 8, def_zid_infotext_ok);
					infotext_set(def_spr_infotext_cancel_top, res_text[def_txtval_no, nowlang], def_pos_gpad_cancel_yn[p, 0] + 56, def_pos_gpad_cancel_yn[p, 1] + 8, def_zid_infotext_cancel);
				}
				spr[def_spr_info_ok_top].TileIndex2D = new Vector2i(gpadlang_tex_yes[gpadlang, 0], gpadlang_tex_yes[gpadlang, 1]);
				spr[def_spr_info_ok_top].Visible = (type != 2);
				spr[def_spr_info_cancel_top].Visible = (type == 1);
				infomsg_wait_cnt = 0;
				infomsg_wait_rtnsts = 0;
				// The edges are cleared so the press that opened the message cannot answer it.
				gpad_reset_os();
				infomsg_wait_sw = 2;
				return;
			}
			if (infomsg_wait_sw != 2) return;

			// 表示直後は少し待ってから入力を受け付ける
			if (infomsg_wait_cnt < def_infomsg_wait)
			{
				// Input is ignored for def_infomsg_wait frames after the box opens.
				infomsg_wait_cnt++;
				return;
			}
			// Setting infomsg_wait_exit_req closes the box without input and without applying the
			// return jobs.
			if (infomsg_wait_exit_req == 0)
			{
				// YES closes any box that has buttons. NO answers 0 on a yes/no box but closes an
				// OK box with 1, and a type 2 box waits for an exit request.
				if (type != 2 && gpad_yes.os >= 0)
				{
					infomsg_wait_rtnsts = 1;
				}
				else if (type == 1 && gpad_no.os >= 0)
				{
					infomsg_wait_rtnsts = 0;
				}
				else if (type == 0 && gpad_no.os >= 0)
				{
					infomsg_wait_rtnsts = 1;
				}
				else
				{
					return;
				}
				// Sound 0 plays for a positive answer and sound 1 for NO.
				th_snd.play_req(0, infomsg_wait_rtnsts == 1 ? 0 : 1, 100, 0, 100);
			}

			// 閉じる
			for (i = def_spr_infotext_top; i < def_spr_infotext_ok_top + def_spr_infotext_ok_num; i++)
			{
				// Every label from the first text line through the OK and cancel labels is
				// detached, and its slot is set to null.
				if (infotext[i] != null && infotext[i].Parent != null)
				{
					infotext[i].Parent.RemoveChild(infotext[i], true);
				}
				infotext[i] = null;
			}
			spr[def_spr_info_waku_top].Visible = false;
			spr[def_spr_info_ok_top].Visible = false;
			spr[def_spr_info_cancel_top].Visible = false;
			Console.WriteLine("Info : Message " + infomsg_wait_msgidx + " closed = " + (infomsg_wait_exit_req != 0 ? "EXIT" : (infomsg_wait_rtnsts == 1 ? "YES" : "NO")));
			// The return jobs follow the answer; a -1 target leaves that job unchanged, and an
			// exit request skips both.
			int mj = (infomsg_wait_rtnsts == 1) ? infomsg_wait_rtnmj_y : infomsg_wait_rtnmj_n;
			int sj = (infomsg_wait_rtnsts == 1) ? infomsg_wait_rtnsj_y : infomsg_wait_rtnsj_n;
			if (infomsg_wait_exit_req == 0 && mj >= 0)
			{
				set_mainjob(mj);
			}
			if (infomsg_wait_exit_req == 0 && sj >= 0)
			{
				subjob = sj;
			}
			infomsg_wait_exit_req = 0;
			gpad_reset_os();
			infomsg_wait_sw = 0;
		}

		//! テキスト１行（Label）
		private static void infotext_set(int n, string txt, float x, float y, int z)
		{
			// A label already in slot n is not detached here; the close step removes the whole
			// range.
			infotext[n] = new Label();
			infotext[n].Text = txt;
			infotext[n].FontMap = fontmap[nowlang];
			infotext[n].Color = def_colors_white;
			infotext[n].Position = new Vector2(x, base_h - y);
			scene.AddChild(infotext[n], z);
		}

		//==============================================================================
		// オプションウィンドウ（BGM/SE/VOICE 音量）

		private static void loopsub_option()
		{
			int i;
			if (optionwindow_sw == 0) return;
			if (optionwindow_sw == 1)
			{
				for (i = 0; i < def_spr_option_bar_num; i++)
				{
					// The volumes load from consecutive save bytes starting at the BGM offset, one
					// byte per bar.
					loopsub_option_work_vol_num[i] = savedata.get_byte(def_savedata_ofs_vol_bgm + i);
				}
				optionwindow_sel = 0;
				loopsub_option_work_vol_changes = 0;
				option_show(true);
				gpad_reset_os();
				gpad_reset_ar();
				Console.WriteLine("Option : Open");
				optionwindow_sw = 2;
			}

			// 選択・音量変更
			if (gpad_left.ar >= 0 || gpad_right.ar >= 0)
			{
				// The selection wraps: left from 0 goes to def_spr_option_bar_num - 1.
				optionwindow_sel = loop_minmax(optionwindow_sel + (gpad_left.ar >= 0 ? -1 : 1), 0, def_spr_option_bar_num);
				th_snd.play_req(0, 2, 100, 0, 100);
			}
			else if (gpad_up.ar >= 0 || gpad_down.ar >= 0)
			{
				i = loopsub_option_work_vol_num[optionwindow_sel] + (gpad_up.ar >= 0 ? 1 : -1);
				// Values outside 0 to def_loopsub_option_work_vol_max are refused while the click
				// still sounds; accepted values reach the driver at once and are marked for
				// saving.
				if (i >= 0 && i <= def_loopsub_option_work_vol_max)
				{
					loopsub_option_work_vol_num[optionwindow_sel] = i;
					loopsub_option_work_vol_changes = 1;
					if (optionwindow_sel == 0) th_snd.set_vol_bgm(i, true);
					if (optionwindow_sel == 1) th_snd.set_vol_se(i, true);
					if (optionwindow_sel == 2) th_snd.set_vol_voice(i, true);
					Console.WriteLine("Option : Volume " + optionwindow_sel + " = " + i);
				}
				// The voice bar plays sound 12 as a sample; the other bars play sound 2.
				th_snd.play_req(0, optionwindow_sel == 2 ? 12 : 2, 100, 0, 100);
			}
			else if (gpad_yes.os >= 0 || gpad_no.os >= 0 || gpad_start.os >= 0)
			{
				// 閉じる時に保存
				for (i = 0; i < def_spr_option_bar_num; i++)
				{
					// The bytes are always copied back, but a file write is requested only when
					// something changed.
					savedata.set_byte(def_savedata_ofs_vol_bgm + i, loopsub_option_work_vol_num[i]);
				}
				if (loopsub_option_work_vol_changes != 0)
				{
					savedata_rw_req(2);
				}
				Console.WriteLine("Option : Close - BGM = " + loopsub_option_work_vol_num[0] + " / SE = " + loopsub_option_work_vol_num[1] + " / VOICE = " + loopsub_option_work_vol_num[2]);
				th_snd.play_req(0, 0, 100, 0, 100);
				option_show(false);
				gpad_reset_os();
				gpad_reset_ar();
				optionwindow_sw = 0;
				return;
			}
			// ar is cleared every frame, so held directions act only at the repeat interval set in
			// gpad_chk.
			gpad_reset_ar();

			for (i = 0; i < def_spr_option_bar_num; i++)
			{
				// Each bar grows upward from its bottom at def_pos_option_bar[1]: its height is
				// the value times def_loopsub_option_work_vol_ofs, and its top sits at 320 - h.
				float h = loopsub_option_work_vol_num[i] * def_loopsub_option_work_vol_ofs;
				spr[def_spr_option_bar_top + i].Scale = new Vector2(sprf_filelist[def_tin_volume_bar].w, h);
				spr[def_spr_option_bar_top + i].Position = new Vector2(def_pos_option_bar[0] + i * def_pos_option_x_ofs, base_h - (def_pos_option_bar[1] - h));
				spr[def_spr_option_icon_top + i].TileIndex2D = new Vector2i(i, 0);
				// Unselected icons are dimmed to 40% alpha.
				spr[def_spr_option_icon_top + i].Color.A = (i == optionwindow_sel) ? 1f : 0.4f;
			}
		}

		private static void option_show(bool sw)
		{
			option_show_spr(def_spr_option_waku_top, def_zid_option_waku, sw);
			for (int i = 0; i < def_spr_option_bar_num; i++)
			{
				option_show_spr(def_spr_option_bar_top + i, def_zid_option_bar, sw);
				option_show_spr(def_spr_option_icon_top + i, def_zid_option_icon, sw);
			}
		}

		private static void option_show_spr(int n, int z, bool sw)
		{
			// The sprite is attached or detached only when needed, so repeated calls never add it
			// twice.
			if (sw && spr[n].Parent == null) scene.AddChild(spr[n], z);
			if (!sw && spr[n].Parent != null) spr[n].Parent.RemoveChild(spr[n], true);
			spr[n].Visible = sw;
		}

		//==============================================================================
		// NOW LOADING（1:表示、2:即消去、9:フェードアウト）

		private static void loopsub_nowloading()
		{
			// Nothing happens until the loading texture from file request 0 exists.
			if (nowloading_sw == 0 || nowloading_ti == null) return;
			SpriteTile s = spr[def_spr_nld_top];
			if (s == null)
			{
				// The sprite is created on first use and kept in its slot for later shows.
				s = spr[def_spr_nld_top] = new SpriteTile();
				s.TextureInfo = nowloading_ti;
				s.CenterSprite(TRS.Local.TopLeft);
				s.Scale = s.CalcSizeInPixels();
				s.BlendMode = BlendMode.Normal;
				s.Color.A = 0;
			}
			if (nowloading_sw == 1)
			{
				// The first frame of mode 1 attaches the sprite and restarts the pulse.
				if (s.Parent == null)
				{
					s.TileIndex2D = new Vector2i(0, nowloading_mode);
					s.Position = new Vector2(nowloading_pos[nowloading_mode, 0], base_h - nowloading_pos[nowloading_mode, 1]);
					s.Visible = true;
					scene.AddChild(s, def_zid_nld);
					nowloading_val = 0;
					nowloading_cnt = 0;
				}
				// 点滅
				nowloading_cnt++;
				// Alpha follows 0.6 ± 0.4 along a sine; at 4 degrees per frame one cycle takes 90
				// frames.
				nowloading_val = (nowloading_val + 4) % 360;
				s.Color.A = 0.6f + 0.4f * (float)System.Math.Sin(Math.Deg2Rad(nowloading_val));
				return;
			}
			// Mode 9 fades by a quarter of def_fadespeed_fast per frame; once alpha reaches 0, or
			// at once for mode 2, the sprite is detached and the switch cleared.
			if (nowloading_sw == 9 && s.Color.A > 0)
			{
				s.Color.A -= def_fadespeed_fast / 4;
				return;
			}
			s.Color.A = 0;
			if (s.Parent != null) s.Parent.RemoveChild(s, true);
			nowloading_sw = 0;
		}

		//==============================================================================
		// ブラインド（1:暗転、2:明転）

		private static void loopsub_blind()
		{
			if (blind_sw == 0 || spr[def_spr_blind_top] == null) return;
			// Switch 1 fades to black and 2 back to clear; at the end the value is clamped and the
			// switch reset, so the fade stops.
			blind_val += (blind_sw == 1) ? blind_spd : -blind_spd;
			if (blind_val >= 1f || blind_val <= 0f)
			{
				blind_val = (blind_sw == 1) ? 1f : 0f;
				blind_sw = 0;
			}
			spr[def_spr_blind_top].Color.A = blind_val;
			// The sprite is hidden while the blind is fully clear.
			spr[def_spr_blind_top].Visible = (blind_val > 0f);
		}

		//==============================================================================
		// 背景エフェクト（桜の花びら）

		private static void loopsub_bg_efx()
		{
			if (sprlist2 == null) return;
			// The petal layer is hidden whenever the effect is off; the petals keep their
			// positions.
			sprlist2.Visible = (bg_efx_sw == 1);
			if (bg_efx_sw != 1) return;
			for (int i = 0; i < bg_efx_max; i++)
			{
				if (bg_efx_flg[i] > 0)
				{
					// 出現待ち
					if (--bg_efx_flg[i] > 0) continue;
					// When a petal's countdown reaches 0 it respawns just above the top edge at a
					// random x, with a speed from 1 to 3 and a small starting scale.
					bg_efx_mul[i] = def_fadespeed_slow;
					bg_efx_spd[i] = 1f + (float)rnd.NextDouble() * 2f;
					spr2[i].Position = new Vector2(rnd.Next(0, (int)base_w), base_h + 40);
				}
				// The scale closes 5% of the gap to its target each frame.
				bg_efx_mul[i] += (bg_efx_tgt[i] - bg_efx_mul[i]) * 0.05f;
				spr2[i].Scale = new Vector2(spr2[i].CalcSizeInPixels().X * bg_efx_mul[i], spr2[i].CalcSizeInPixels().Y * bg_efx_mul[i]);
				spr2[i].Rotate(Math.Deg2Rad(bg_efx_rot[i] * bg_efx_spd[i] * 0.2f));
				// Each frame the petal drifts left by 0.3 times its speed and down by its speed.
				spr2[i].Position = new Vector2(spr2[i].Position.X - bg_efx_spd[i] * 0.3f, spr2[i].Position.Y - bg_efx_spd[i]);
				// Below the bottom edge the petal is parked off-screen and waits 1 to 199 frames
				// before it respawns.
				if (spr2[i].Position.Y < -40)
				{
					spr2[i].Position = new Vector2(-1000, base_h);
					bg_efx_flg[i] = rnd.Next(1, 200);
				}
			}
		}

		//==============================================================================
		// 数字スプライト（洋梨＝数字１組、蹴たぐり＝桁）

		//! 数字１組の初期化（組、値、桁数、左上X、左上Y、ゼロサプレス、色）
		private static void numsprset_init_large(int set, int val, int keta, int x, int y, bool zs, int col)
		{
			// Set state is held in parallel arrays indexed by set; the set's digits are spr3[set *
			// numspr_ketamax + k], with k = 0 the leftmost.
			spr3pear_sw[set] = true;
			spr3pear_lg[set] = true;
			spr3pear_zs[set] = zs;
			spr3pear_kt[set] = keta;
			spr3pear_px[set] = x;
			spr3pear_py[set] = y;
			spr3pear_w[set] = def_spr_largenumber_width;
			spr3pear_h[set] = def_spr_largenumber_height;
			spr3pear_col[set] = col;
			for (int k = 0; k < numspr_ketamax; k++)
			{
				SpriteTile s = spr3[set * numspr_ketamax + k];
				if (s.Parent == null) sprlist3.AddChild(s, k);
				// Digits beyond keta are hidden but stay attached.
				s.Visible = (k < keta);
				// Each digit is centred in its own cell, at x + k·width + width / 2.
				s.Position = new Vector2(x + k * def_spr_largenumber_width + def_spr_largenumber_width / 2, base_h - (y + def_spr_largenumber_height / 2));
				spr3pear_mul[set, k] = 1f;
				spr3pear_dly[set, k] = 0;
			}
			numsprset_update(set, val, false);
		}

		//! 値の更新（efx:拡大演出）
		private static void numsprset_update(int set, int val, bool efx)
		{
			spr3pear_num[set] = val;
			// Digits are filled from the right: 42 with 6 digits shows 000042, or with zero
			// suppression four blanks (tile 10) and then 42. Digits above keta are cut off, and a
			// suppressed 0 still shows its last digit.
			int n = val;
			for (int k = spr3pear_kt[set] - 1; k >= 0; k--)
			{
				spr3pear_val[set, k] = n % 10;
				int tile = (spr3pear_zs[set] && n == 0 && k < spr3pear_kt[set] - 1) ? 10 : n % 10;
				spr3[set * numspr_ketamax + k].TileIndex2D = new Vector2i(tile, spr3pear_col[set]);
				n /= 10;
			}
			if (efx) numsprset_setefx(set);
		}

		//! 拡大演出（上の桁から順に）
		private static void numsprset_setefx(int set)
		{
			for (int k = 0; k < spr3pear_kt[set]; k++)
			{
				// Every digit pops to 1.5 times its size with delays of 0, 3, 6 … frames, so the
				// pop runs from the leftmost digit to the right.
				spr3pear_mul[set, k] = 1.5f;
				spr3pear_dly[set, k] = k * 3;
			}
		}

		private static void numsprset_clear(int set)
		{
			spr3pear_sw[set] = false;
			for (int k = 0; k < numspr_ketamax; k++)
			{
				spr3[set * numspr_ketamax + k].Visible = false;
			}
		}

		private static void loopsub_numspr()
		{
			if (sprlist3 == null) return;
			for (int set = 0; set < numspr_pearmax; set++)
			{
				if (!spr3pear_sw[set]) continue;
				// After its delay, a digit shrinks by spr3pear_mulspd per frame until it is back
				// at 1.
				for (int k = 0; k < spr3pear_kt[set]; k++)
				{
					if (spr3pear_dly[set, k] > 0)
					{
						spr3pear_dly[set, k]--;
					}
					else if (spr3pear_mul[set, k] > 1f)
					{
						spr3pear_mul[set, k] = System.Math.Max(1f, spr3pear_mul[set, k] - spr3pear_mulspd);
					}
					spr3[set * numspr_ketamax + k].Scale = new Vector2(spr3pear_w[set] * spr3pear_mul[set, k], spr3pear_h[set] * spr3pear_mul[set, k]);
				}
			}
		}

		//==============================================================================
		// 実績

		//! 実績解除（解除済みなら0）
		private static int achievement_unlock(int n)
		{
			// Flag values: 0 locked, 1 unlocked but not yet shown, 2 shown. Only the first unlock
			// writes the save byte and requests a save; repeat calls return 0.
			if (work_collections_flag[n] != 0) return 0;
			work_collections_flag[n] = 1;
			savedata.set_byte(def_savedata_ofs_collections + n, 1);
			savedata_rw_req(2);
			Console.WriteLine("Achievement : Unlock = " + n);
			return 1;
		}

		//! 実績解除の表示
		private static void loopsub_achievement()
		{
			SpriteTile s = spr[def_spr_achieve_top];
			if (s == null) return;
			if (work_collections_viewsw == 0)
			{
				// Only one banner shows at a time: the lowest-numbered achievement still at 1 is
				// picked and moved to 2.
				int n = Array.IndexOf(work_collections_flag, 1);
				if (n < 0) return;
				work_collections_flag[n] = 2;
				loopsub_achievement_def_achieve_unlock_idx = n;
				s.TileIndex2D = new Vector2i(0, loopsub_achievement_def_achieve_unlock_tiletop + def_achieve_top - n);
				if (s.Parent == null) scene.AddChild(s, def_zid_achieve);
				s.Visible = true;
				work_collections_viewwait = def_collections_viewwait_time;
				work_collections_viewsw = 1;
				Console.WriteLine("Achievement : View = " + n);
			}
			work_collections_viewwait--;
			// Alpha rises over the first 15 frames and falls over the last 15: with a 120-frame
			// show, frame 5 has alpha 5/15 and the middle frames stay at 1.
			work_collections_viewctl1 = System.Math.Min(1f, System.Math.Min(def_collections_viewwait_time - work_collections_viewwait, work_collections_viewwait) / 15f);
			s.Color.A = work_collections_viewctl1;
			if (work_collections_viewwait > 0) return;
			s.Visible = false;
			work_collections_viewsw = 0;
		}

		//==============================================================================
		// 小道具

		private static void set_mainjob(int n)
		{
			Console.WriteLine("Main : mainjob = " + n);
			// Switching jobs always restarts at subjob 0 with all job counters zeroed.
			mainjob = n;
			subjob = 0;
			jobcnt0 = jobcnt1 = jobcnt2 = jobcnt3 = jobcnt4 = 0;
			jobcnt0f = jobcnt1f = jobcnt2f = jobcnt3f = jobcnt4f = 0;
		}

		//! スプライト生成（番号、テクスチャ、タイル、左上座標（画面上から）、Z値（負なら登録しない））
		private static SpriteTile set_spr(int n, int tin, int tx, int ty, float x, float y, int z)
		{
			spr[n] = new SpriteTile();
			spr[n].TextureInfo = ti[tin];
			spr[n].TileIndex2D = new Vector2i(tx, ty);
			// The tile's top-left is the anchor and its pixel size is the scale, so a top-left
			// screen position maps straight across once y is flipped against base_h.
			spr[n].CenterSprite(TRS.Local.TopLeft);
			spr[n].Scale = spr[n].CalcSizeInPixels();
			spr[n].Position = new Vector2(x, base_h - y);
			spr[n].BlendMode = BlendMode.Normal;
			// A negative z leaves the sprite detached, for callers that add it to a list
			// themselves.
			if (z >= 0) scene.AddChild(spr[n], z);
			return spr[n];
		}

		//! スプライト破棄（壁紙非表示、波非表示、背景エフェクト停止）
		private static void reset_sprite(int top, int btm, bool wallpaper, bool wave, bool efx)
		{
			// The range is inclusive; empty slots are skipped and every slot ends up null.
			for (int i = top; i <= btm; i++)
			{
				if (spr[i] == null) continue;
				if (spr[i].Parent != null) spr[i].Parent.RemoveChild(spr[i], true);
				spr[i] = null;
			}
			if (wallpaper) spr[def_spr_wallpaper_top].Visible = false;
			if (wave) spr[def_spr_bg_wave_top].Visible = false;
			if (efx) bg_efx_sw = 0;
		}

		//! 拡大時の左上座標（タイルの中心点を軸に拡大）
		private static float[] calc_sprpos(int tin, float mul, int x, int y)
		{
			// The top-left is shifted so scaling happens about the tile centre: with cx 24 and mul
			// 1.5, x moves 12 to the left.
			return new float[] { x + sprf_filelist[tin].cx * (1f - mul), y + sprf_filelist[tin].cy * (1f - mul) };
		}

		//! 回転時の左上座標（中心を軸に回転）
		private static float[] calc_rotpos_wh(int w, int h, int deg, int x, int y)
		{
			// Returns where the top-left corner of a w×h box at x, y lands after turning deg
			// degrees about its centre; deg 0 returns x, y unchanged.
			float r = Math.Deg2Rad(deg);
			float c = (float)System.Math.Cos(r), s = (float)System.Math.Sin(r);
			float dx = -w / 2f, dy = -h / 2f;
			return new float[] { x + w / 2f + dx * c + dy * s, y + h / 2f - dx * s + dy * c };
		}

		//! min～max-1 の範囲で循環
		private static int loop_minmax(int val, int min, int max)
		{
			// Adding n before the second modulo handles negatives: val -1 with min 0 and max 3
			// gives 2.
			int n = max - min;
			return ((val - min) % n + n) % n + min;
		}

		private static void dispose_ti(int n)
		{
			// A repeated call finds null and returns without disposing twice.
			if (ti[n] == null) return;
			ti[n].Dispose();
			ti[n] = null;
		}

		private static void gc_exec(bool wait)
		{
			// With wait set, the call also blocks until the pending finalizers have run.
			GC.Collect();
			if (wait) GC.WaitForPendingFinalizers();
		}

		//! 音量初期値（セーブデータなし、または新規作成時）
		private static void init_soundvolume(bool upd)
		{
			// The four defaults (master, BGM, SE, voice) are written to consecutive bytes from the
			// master offset and then applied to the driver.
			for (int i = 0; i < def_loopsub_option_work_vol.Length; i++)
			{
				savedata.set_byte(def_savedata_ofs_vol_master + i, def_loopsub_option_work_vol[i]);
			}
			th_snd.set_vol_master(def_loopsub_option_work_vol[0], upd);
			th_snd.set_vol_bgm(def_loopsub_option_work_vol[1], upd);
			th_snd.set_vol_se(def_loopsub_option_work_vol[2], upd);
			th_snd.set_vol_voice(def_loopsub_option_work_vol[3], upd);
		}

		private static void loadsys_init()
		{
			loadsys_sw = loadsys_endreq = loadsys_num = loadsys_idx = 0;
			loadsys_mjob = loadsys_sjob = 0;
			loadsys_jc0 = loadsys_jc1 = loadsys_jc2 = loadsys_jc3 = loadsys_jc4 = 0;
		}
	}
}
