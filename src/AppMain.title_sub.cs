/*
 * Runs the title screen's main-menu steps and the purchase flow as static methods that share the
 * sprite slots in spr and the jobcnt counters. mainjob_title_sub3 builds the title sprites, picks
 * the menu row from purchase_ok and advances subjob. mainjob_title_sub1 fills the two focus
 * sprites with the items beside the cursor. mainjob_title_sub2 swaps each finished th_mergetex
 * texture onto the lyrics sprite. mainjob_title_sub5 is called repeatedly to enlarge and fade the
 * title out, then resets it and jumps to the subjob held in jobcnt0, while mainjob_4_20 steps a
 * purchase through mainjob4_sub and returns to subjob 16.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Math = Sce.PlayStation.HighLevel.GameEngine2D.Base.Math;

namespace proj_torlazo
{
	/// <summary>
	/// ゲーム本体部で使用する主クラスです。
	/// </summary>
	public partial class AppMain
	{
		//
		// （14）メインメニュー/オプション選択肢位置チェック
		//

		//サブ処理/メインメニュー項目
		#region mainjob_title_sub1
		private static void mainjob_title_sub1()
		{
			//フォーカス判定
			//（メインメニュー）

			//少なくともどちら一方に選択肢が必ずあるため
			//ここでは両方をチェックしない

			int chk1 = jobcnt3 - 1;
			// jobcnt2 selects the menu-list row and jobcnt3 the current item; the previous item
			// wraps to the last slot, e.g. with a max of 4 and jobcnt3 at 0, chk1 becomes 3.
			if (chk1 < 0)
			{
				chk1 = mainjob_title_work_menulist_max - 1;
			}
			// A negative entry marks an empty slot and only one slot is stepped over, so with max
			// 4, jobcnt3 0 and slot 3 negative, chk1 ends at 2.
			if (mainjob_title_work_menulist[jobcnt2, chk1] < 0)
			{
				chk1 -= 1;
			}

			// The next item wraps forward the same way: jobcnt3 3 with max 4 gives chk2 0.
			int chk2 = jobcnt3 + 1;
			if (chk2 >= mainjob_title_work_menulist_max)
			{
				chk2 = 0;
			}
			if (mainjob_title_work_menulist[jobcnt2, chk2] < 0)
			{
				chk2 += 1;
			}
			// Stepping past an empty slot can run off the end again, e.g. jobcnt3 2, max 4 and
			// slot 3 negative gives 4, so it wraps a second time to 0.
			if (chk2 >= mainjob_title_work_menulist_max)
			{
				chk2 = 0;
			}

			//フォーカス変化
			spr[def_spr_title_menu + 1].TileIndex2D = new Vector2i(0, mainjob_title_work_menulist[jobcnt2, chk1]);
			// Sprite menu+1 shows the previous item and menu+2 the next, so both must already
			// exist before this is called.
			spr[def_spr_title_menu + 2].TileIndex2D = new Vector2i(0, mainjob_title_work_menulist[jobcnt2, chk2]);
		}
		#endregion

		//サブ処理/メインメニュー項目移動
		#region mainjob_title_sub5
		private static void mainjob_title_sub5()
		{
			//項目1・2の消失
			//消失：文字位置/文字列項目

			jobcnt4f += 0.05f;
			// Each call adds 0.05, so the fade-out lasts about twenty calls; while the counter t
			// is under 1 it sets scale to 1 + t × 0.5 (up to 1.5 times) and alpha to 1 − t.
			if (jobcnt4f < 1)
			{
				//メインメニュー - バージョン情報
				float spd1;
				// The version text fades by its own 0.05 step from the 0.8 alpha set in
				// mainjob_title_sub3 and is clamped at zero instead of following 1 − t.
				if (spr[def_spr_title_verinfo].Color.A > 0)
				{
					spd1 = spr[def_spr_title_verinfo].Color.A - 0.05f;
					if (spd1 < 0)
					{
						spd1 = 0;
					}
					spr[def_spr_title_verinfo].Color.A = spd1;
				}

				//文字位置/文字列項目

				float bmsp2 = 1 + (jobcnt4f * 0.5f);
				// calc_sprpos gives an x,y pair for the enlarged tile, and the y is flipped with
				// base_h like every other position here; Scale is the pixel size times bmsp2
				// because Scale equal to CalcSizeInPixels is the normal size throughout this code.
				float[] pos2 = calc_sprpos(def_tin_menu, bmsp2, def_pos_menu[0], def_pos_menu[1]);
				spr[def_spr_title_menu].Scale = new Vector2(spr[def_spr_title_menu].CalcSizeInPixels().X * bmsp2, spr[def_spr_title_menu].CalcSizeInPixels().Y * bmsp2);
				spr[def_spr_title_menu].Position = new Vector2(pos2[0], base_h - pos2[1]);
				spr[def_spr_title_menu].Color.A = 1 - jobcnt4f;

				//フォーカス位置
				spr[def_spr_title_menu + 1].Color.A -= def_fadespeed_slow;
				// The focus sprites fade at def_fadespeed_slow rather than with 1 − t and are
				// hidden once alpha drops below zero.
				if (spr[def_spr_title_menu + 1].Color.A < 0)
				{
					spr[def_spr_title_menu + 1].Color.A = 0;
					spr[def_spr_title_menu + 1].Visible = false;
				}

				spr[def_spr_title_menu + 2].Color.A -= def_fadespeed_slow;
				if (spr[def_spr_title_menu + 2].Color.A < 0)
				{
					spr[def_spr_title_menu + 2].Color.A = 0;
					spr[def_spr_title_menu + 2].Visible = false;
				}

				//画面テキスト
				pos2 = calc_sprpos(def_tin_title_logo, bmsp2, def_pos_title_logo[0], def_pos_title_logo[1]);
				spr[def_spr_title_logo].Scale = new Vector2(spr[def_spr_title_logo].CalcSizeInPixels().X * bmsp2, spr[def_spr_title_logo].CalcSizeInPixels().Y * bmsp2);
				spr[def_spr_title_logo].Position = new Vector2(pos2[0], base_h - pos2[1]);
				spr[def_spr_title_logo].Color.A = 1 - jobcnt4f;

				//キャラテキスト(歌詞)
				pos2 = calc_sprpos(def_tin_title_chara1, bmsp2, def_pos_title_chara1[0], def_pos_title_chara1[1]);
				spr[def_spr_title_chara1].Scale = new Vector2(spr[def_spr_title_chara1].CalcSizeInPixels().X * bmsp2, spr[def_spr_title_chara1].CalcSizeInPixels().Y * bmsp2);
				spr[def_spr_title_chara1].Position = new Vector2(pos2[0], base_h - pos2[1]);
				spr[def_spr_title_chara1].Color.A = 1 - jobcnt4f;

				// The lyrics texture keeps being refreshed from th_mergetex while the title fades.
				mainjob_title_sub2();
			}
			else
			{
				//項目1から説明文/文字列配置項目の消失
				//完全マスク値：文字列

				//メインメニュー - バージョン情報
				//メインメニュー項目「SPELL START」/カーソル表示を消失
				spr[def_spr_title_verinfo].Visible = false;
				// Once the counter reaches 1, every title sprite is hidden before its scale,
				// position and alpha are put back to the normal layout with zero alpha.
				spr[def_spr_title_menu].Visible = false;
				spr[def_spr_title_menu + 1].Visible = false;
				spr[def_spr_title_menu + 2].Visible = false;

				//画面テキスト/キャラテキスト(歌詞)
				spr[def_spr_title_logo].Visible = false;
				spr[def_spr_title_chara1].Visible = false;

				//次の項目へ移行前
				#region 値の初期化
				//歌詞/メインメニュー項目SPELL START
				spr[def_spr_title_menu].Scale = spr[def_spr_title_menu].CalcSizeInPixels();
				spr[def_spr_title_menu].Position = new Vector2(def_pos_menu[0], base_h - def_pos_menu[1]);
				spr[def_spr_title_menu].Color.A = 0;

				//選択肢1
				spr[def_spr_title_menu + 1].Scale = spr[def_spr_title_menu + 1].CalcSizeInPixels();
				// The focus sprites return to the same −50/+15 and +50/−15 offsets around the menu
				// item that mainjob_title_sub3 gave them.
				spr[def_spr_title_menu + 1].Position = new Vector2(def_pos_menu[0] - 50, base_h - def_pos_menu[1] + 15);
				spr[def_spr_title_menu + 1].Color.A = 0;

				//選択肢2
				spr[def_spr_title_menu + 2].Scale = spr[def_spr_title_menu + 2].CalcSizeInPixels();
				spr[def_spr_title_menu + 2].Position = new Vector2(def_pos_menu[0] + 50, base_h - def_pos_menu[1] - 15);
				spr[def_spr_title_menu + 2].Color.A = 0;

				//画面テキスト/キャラテキスト(歌詞)
				spr[def_spr_title_logo].Scale = spr[def_spr_title_logo].CalcSizeInPixels();
				spr[def_spr_title_logo].Position = new Vector2(def_pos_title_logo[0], base_h - def_pos_title_logo[1]);
				spr[def_spr_title_logo].Color.A = 0;
				spr[def_spr_title_chara1].Scale = spr[def_spr_title_chara1].CalcSizeInPixels();
				spr[def_spr_title_chara1].Position = new Vector2(def_pos_title_chara1[0], base_h - def_pos_title_chara1[1]);
				spr[def_spr_title_chara1].Color.A = 0;
				#endregion

				// jobcnt0 holds the subjob to move to after this fade, so it has to be read before
				// the counters are cleared.
				subjob = jobcnt0;			//サブ処理番号
				jobcnt0 = 0;				//カウンタ
				jobcnt1 = 0;				//カウンタ
				jobcnt2 = 0;				//カウンタ
				jobcnt3 = 0;				//カウンタ
				jobcnt4 = 0;				//カウンタ

				jobcnt0f = 0;				//カウンタ
				jobcnt1f = 0;				//カウンタ
				jobcnt2f = 0;				//カウンタ
				jobcnt3f = 0;				//カウンタ
				jobcnt4f = 0;				//カウンタ

				gpad_reset_os();
			}
		}
		#endregion

		//サブ処理/メインメニュー再生
		#region mainjob_title_sub2
		private static void mainjob_title_sub2()
		{
			//サブ/メインメニュー再生

			///統合メモリ解放待ちと
			///メインメニュー再生部
			if (th_mergetex.IsWorking() == 0)
			{
				///前回の統合メモリ解放
				if (mainjob_title_work_tex != null)
				{
					// This runs only when th_mergetex is not working; the previous texture is
					// disposed unless already disposed, and the field is cleared, so only the
					// newest texture is kept.
					if (mainjob_title_work_tex.Disposed == false)
					{
						mainjob_title_work_tex.Dispose();
					}
					mainjob_title_work_tex = null;
				}

				///メインメニュー再生
				mainjob_title_work_tex = th_mergetex.GetTexture();
				spr[def_spr_title_chara1].TextureInfo = mainjob_title_work_tex;

				// Go starts the next texture; until it finishes, calls here change nothing and the
				// sprite keeps its current texture.
				th_mergetex.Go();
			}
		}
		#endregion

		#region mainjob_title_sub3
		/// <summary>
		/// Builds the title screen: starts the title BGM, resets sprites, creates the version,
		/// logo, lyrics and menu sprites, then sets the blink switch and advances subjob by one.
		/// </summary>
		private static void mainjob_title_sub3()
		{
			//BGM再生
			if (th_snd.get_playsts_grp(SoundDriverSystem.SoundDriver.def_wvb_grp_title) == 0)
			{
				// The request is only issued when get_playsts_grp returns 0 for the title group.
				th_snd.play_req(1, 0, 100, 0, 100);
			}

			//壁紙/波
			reset_sprite(0, def_spr_reset_btm, true, true, true);

			spr[def_spr_wallpaper_top].Visible = true;
			spr[def_spr_bg_wave_top].Visible = true;
			bg_efx_sw = 1;

			//--------

			//バージョン情報
			spr[def_spr_title_verinfo] = new SpriteTile();
			spr[def_spr_title_verinfo].TextureInfo = ti[def_tin_version_info];
			spr[def_spr_title_verinfo].TileIndex2D = new Vector2i(0, 0);
			spr[def_spr_title_verinfo].CenterSprite(TRS.Local.TopLeft);
			spr[def_spr_title_verinfo].Scale = spr[def_spr_title_verinfo].CalcSizeInPixels();
			spr[def_spr_title_verinfo].Rotate(Math.Deg2Rad(0));
			// def_pos arrays count y downward; subtracting from base_h turns that into
			// GameEngine2D's upward y.
			spr[def_spr_title_verinfo].Position = new Vector2(def_pos_title_verinfo[0], base_h - def_pos_title_verinfo[1]);
			spr[def_spr_title_verinfo].BlendMode = BlendMode.Normal;
			spr[def_spr_title_verinfo].Color.A = 0.8f;

			spr[def_spr_title_verinfo].Visible = true;
			scene.AddChild(spr[def_spr_title_verinfo], def_zid_title_verinfo);

			//----------

			//画面テキスト
			spr[def_spr_title_logo] = new SpriteTile();
			spr[def_spr_title_logo].TextureInfo = ti[def_tin_title_logo];
			spr[def_spr_title_logo].TileIndex2D = new Vector2i(0, 0);
			spr[def_spr_title_logo].CenterSprite(TRS.Local.TopLeft);
			spr[def_spr_title_logo].Scale = spr[def_spr_title_logo].CalcSizeInPixels();
			spr[def_spr_title_logo].Rotate(Math.Deg2Rad(0));
			spr[def_spr_title_logo].Position = new Vector2(def_pos_title_logo[0], base_h - def_pos_title_logo[1]);
			spr[def_spr_title_logo].BlendMode = BlendMode.Normal;
			spr[def_spr_title_logo].Visible = true;
			scene.AddChild(spr[def_spr_title_logo], def_zid_title_logo);

			//歌詞

			mainjob_title_work_tex = th_mergetex.GetTexture();
			// The lyrics sprite takes its first texture directly from th_mergetex; later ones
			// arrive through mainjob_title_sub2.
			spr[def_spr_title_chara1] = new SpriteTile();
			spr[def_spr_title_chara1].TextureInfo = mainjob_title_work_tex;
			spr[def_spr_title_chara1].TileIndex2D = new Vector2i(0, 0);
			spr[def_spr_title_chara1].CenterSprite(TRS.Local.TopLeft);
			spr[def_spr_title_chara1].Scale = spr[def_spr_title_chara1].CalcSizeInPixels();
			spr[def_spr_title_chara1].Rotate(Math.Deg2Rad(0));
			spr[def_spr_title_chara1].Position = new Vector2(def_pos_title_chara1[0], base_h - def_pos_title_chara1[1]);
			spr[def_spr_title_chara1].BlendMode = BlendMode.Normal;
			spr[def_spr_title_chara1].Color.A = 1f;
			spr[def_spr_title_chara1].Visible = true;
			scene.AddChild(spr[def_spr_title_chara1], def_zid_title_chara1);

			//---------

			//メインメニューの項目数を設定
			jobcnt2 = 0;
			// Row 1 of the menu list is used when purchase_ok is 1, otherwise row 0; the cursor
			// starts on item 0.
			if (purchase_ok == 1)
			{
				jobcnt2 = 1;
			}
			jobcnt3 = 0;
			jobcnt4 = 0;

			//メインメニュー項目「SPELL START」
			spr[def_spr_title_menu] = new SpriteTile();
			spr[def_spr_title_menu].TextureInfo = ti[def_tin_menu];
			// Tile row 39 of the menu texture is the item shown first; the sprite stays hidden
			// until a later step shows it.
			spr[def_spr_title_menu].TileIndex2D = new Vector2i(0, 39);
			spr[def_spr_title_menu].CenterSprite(TRS.Local.TopLeft);
			spr[def_spr_title_menu].Scale = spr[def_spr_title_menu].CalcSizeInPixels();
			spr[def_spr_title_menu].Rotate(Math.Deg2Rad(0));
			spr[def_spr_title_menu].Position = new Vector2(def_pos_menu[0], base_h - def_pos_menu[1]);
			spr[def_spr_title_menu].BlendMode = BlendMode.Normal;
			spr[def_spr_title_menu].Visible = false;
			scene.AddChild(spr[def_spr_title_menu], def_zid_title_menu);

			//フォーカス位置
			spr[def_spr_title_menu + 1] = new SpriteTile();
			spr[def_spr_title_menu + 1].TextureInfo = ti[def_tin_menu];
			spr[def_spr_title_menu + 1].TileIndex2D = new Vector2i(0, 0);
			spr[def_spr_title_menu + 1].CenterSprite(TRS.Local.TopLeft);
			spr[def_spr_title_menu + 1].Scale = spr[def_spr_title_menu + 1].CalcSizeInPixels();
			spr[def_spr_title_menu + 1].Rotate(Math.Deg2Rad(0));
			spr[def_spr_title_menu + 1].Position = new Vector2(def_pos_menu[0] - 50, base_h - def_pos_menu[1] + 15);
			spr[def_spr_title_menu + 1].BlendMode = BlendMode.Normal;
			spr[def_spr_title_menu + 1].Color.A = def_fadespeed_fast;
			spr[def_spr_title_menu + 1].Visible = false;
			// The focus sprites sit one and two z-levels below the menu item, start at
			// def_fadespeed_fast alpha and are hidden.
			scene.AddChild(spr[def_spr_title_menu + 1], def_zid_title_menu - 1);

			spr[def_spr_title_menu + 2] = new SpriteTile();
			spr[def_spr_title_menu + 2].TextureInfo = ti[def_tin_menu];
			spr[def_spr_title_menu + 2].TileIndex2D = new Vector2i(0, 0);
			spr[def_spr_title_menu + 2].CenterSprite(TRS.Local.TopLeft);
			spr[def_spr_title_menu + 2].Scale = spr[def_spr_title_menu + 2].CalcSizeInPixels();
			spr[def_spr_title_menu + 2].Rotate(Math.Deg2Rad(0));
			spr[def_spr_title_menu + 2].Position = new Vector2(def_pos_menu[0] + 50, base_h - def_pos_menu[1] - 15);
			spr[def_spr_title_menu + 2].BlendMode = BlendMode.Normal;
			spr[def_spr_title_menu + 2].Color.A = def_fadespeed_fast;
			spr[def_spr_title_menu + 2].Visible = false;
			scene.AddChild(spr[def_spr_title_menu + 2], def_zid_title_menu - 2);

			//メインメニュー +ver1.1
			//ランキング

			//メインメニュー項目「ランキング」
			spr[def_spr_menu_hiscore] = new SpriteTile();
			spr[def_spr_menu_hiscore].TextureInfo = ti[def_tin_menu];
			spr[def_spr_menu_hiscore].TileIndex2D = new Vector2i(0, mainjob_title_work_menulist_hiscore_text);
			spr[def_spr_menu_hiscore].CenterSprite(TRS.Local.TopLeft);
			spr[def_spr_menu_hiscore].Scale = spr[def_spr_menu_hiscore].CalcSizeInPixels();
			spr[def_spr_menu_hiscore].Rotate(Math.Deg2Rad(0));
			spr[def_spr_menu_hiscore].Position = new Vector2(def_pos_menu_hiscore1[0], base_h - def_pos_menu_hiscore1[1]);
			spr[def_spr_menu_hiscore].BlendMode = BlendMode.Normal;
			spr[def_spr_menu_hiscore].Visible = false;
			scene.AddChild(spr[def_spr_menu_hiscore], def_zid_menu_hiscore);

			//メインメニュー +ver1.1
			//連鎖一覧

			//メインメニュー項目「連鎖一覧」
			spr[def_spr_menu_chain] = new SpriteTile();
			spr[def_spr_menu_chain].TextureInfo = ti[def_tin_menu];
			spr[def_spr_menu_chain].TileIndex2D = new Vector2i(0, mainjob_title_work_menulist_chain_text);
			spr[def_spr_menu_chain].CenterSprite(TRS.Local.TopLeft);
			spr[def_spr_menu_chain].Scale = spr[def_spr_menu_chain].CalcSizeInPixels();
			spr[def_spr_menu_chain].Rotate(Math.Deg2Rad(0));
			spr[def_spr_menu_chain].Position = new Vector2(def_pos_menu_chain1[0], base_h - def_pos_menu_chain1[1]);
			spr[def_spr_menu_chain].BlendMode = BlendMode.Normal;
			spr[def_spr_menu_chain].Visible = false;
			scene.AddChild(spr[def_spr_menu_chain], def_zid_menu_chain);

			//選択項目位置連携
			mainjob_title_sub1();

			//----------

			//点滅エフェクトスイッチ
			blind_sw = 2;

			//次段処理へ
			jobcnt1 = 1;
			// subjob moves on by one so the next frame runs the following step instead of
			// repeating this setup.
			subjob++;

			//統合メモリ 次の読み込みデータ再生
			th_mergetex.Go();

			//--------------------

		}

		#endregion

		//
		//４項目 ショップ結果解析
		//

		#region mainjob_4_20
		private static void mainjob_4_20()
		{
			//クエスト購入
			switch (mainjob4_sub)
			{
				//----------

				//リストアをリクエスト
				#region mainjob4_sub0
				case 0:
					{
						Console.WriteLine("Purchase: Start.");

						// Step 0 sets purchase_work_sw to 2 and advances at once; step 1 then
						// waits for it to become 0.
						purchase_work_sw = 2;

						mainjob4_sub++;
					}
					break;
				#endregion

				//----------

				//リストアステータスチェック
				#region mainjob4_sub1
				case 1:
					{
						// Until purchase_work_sw reads 0 this step changes nothing and is tried
						// again on the next call.
						if (purchase_work_sw == 0)
						{
							Console.WriteLine("Purchase: Result check.");

							//結果判定
							if (purchase_sts == 1)
							{
								Console.WriteLine("Purchase: Result - Buy");
								purchase_ok = 1;
								// purchase_sts 1 counts as bought: purchase_ok is set and written
								// to save byte 4.
								savedata.set_byte(4, purchase_ok);

								//A41該当する場合はここで解除
								if (achievement_unlock(9) == 0)
								{
									// A save request is issued only when achievement_unlock(9)
									// returns 0.
									savedata_rw_req(2);
								}

								// The menu switches to row 1 with the cursor on the first item,
								// and the neighbours and centre tile are refreshed at once.
								jobcnt2 = 1;
								jobcnt3 = 0;
								mainjob_title_sub1();
								spr[def_spr_title_menu].TileIndex2D = new Vector2i(0, mainjob_title_work_menulist[jobcnt2, jobcnt3]);
								infomsg_wait_rtnmj_y = -1;
								infomsg_wait_rtnsj_y = -1;
								infomsg_wait_rtnmj_n = -1;
								infomsg_wait_rtnsj_n = -1;
								// All four return fields are set to -1 before infomsg_wait_sw
								// turns message 9 on.
								infomsg_wait_msgidx = 9;	//アイテム購入完了
								infomsg_wait_sw = 1;
								mainjob4_sub = 9;
							}
							else if (purchase_sts == 0)
							{
								Console.WriteLine("Purchase: Result - Cancel");
								// Status 0 goes straight to the end step with no message; any
								// other status shows message 8.
								mainjob4_sub = 9;
							}
							else
							{
								Console.WriteLine("Purchase: Result - Error");
								infomsg_wait_rtnmj_y = -1;
								infomsg_wait_rtnsj_y = -1;
								infomsg_wait_rtnmj_n = -1;
								infomsg_wait_rtnsj_n = -1;
								infomsg_wait_msgidx = 8;
								infomsg_wait_sw = 1;
								mainjob4_sub = 9;
							}
						}
					}
					break;
				#endregion

				//----------

				//終了待ち
				//タイトル画面へ帰還
				#region mainjob4_sub9
				case 9:
					{
						// Step 9 runs on the call after any result, clearing every pad state
						// before returning to subjob 16.
						Console.WriteLine("Purchase: End.");

						//安全策
						gpad_reset_os_list();
						gpad_reset_os();
						gpad_reset_ar();

						//メインジョブ番号
						subjob = 16;
					}
					break;
				#endregion
			}
		}
		#endregion
	}
}
