/*
 * Starts the program and drives every frame. Main creates the graphics context, the scene
 * director, the random source and all lookup tables, then the sound driver, the save data, the
 * fonts, three background worker threads and a resume handler, and enters an endless update-render
 * loop. Each frame, frame_update first reports a failed autosave, runs the loading, message and
 * option overlays, and runs the current mainjob unless an overlay holds it back. It then advances
 * the fade, petal, digit and achievement effects. init_tables fills the shared layout, texture
 * list, scoring tables and text that the rest of AppMain reads; for scoring, def_pzl_point_block
 * gives the points for the number of blocks erased at once (3 give 90, 10 give 900), and
 * def_pzl_point_chain the multiplier for the chain count.
 */
using System;
using System.Threading;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using SaveData=SaveDataRWSystem.SaveDataRW;		//!< セーブデータ
using SndDriv=SoundDriverSystem.SoundDriver;		//!< サウンドドライバ

namespace proj_torlazo
{
	/// <summary>
	/// メインクラス：起動とフレームループ
	/// </summary>
	public partial class AppMain
	{
		/// <summary>
		/// One FontMap for each entry of fontfile, picked by nowlang whenever a Label is built.
		/// </summary>
		private static FontMap[]		fontmap;	//! Label用フォントマップ

		//--------------------------------------
		/// <summary>
		/// 起動
		/// </summary>
		public static void Main(string[] args)
		{
			Console.WriteLine("Main : Start " + project_name + " Ver." + project_ver_maj + "." + project_ver_min + "." + project_ver_rel);
			graphics = new GraphicsContext();
			// The director has to be initialized with the graphics context before a scene can run.
			Director.Initialize(context: graphics);
			scene = new Scene();
			// With true, the director expects a manual loop, which the while loop below provides
			// by calling Update, Render and SwapBuffers itself.
			Director.Instance.RunWithScene(scene, true);
			// This one Random serves both the block values and the petal effect.
			rnd = new Random();

			// fontfile, fontsize, fontstyle, the sprite arrays and the text all come from
			// init_tables, so it must run before the font loop and before any job.
			init_tables();

			// The sound driver and the save object exist before the threads start; the save file
			// itself is read later by file request 0.
			th_snd = new SndDriv(dir_snd, def_sound_player_max);
			savedata = new SaveData(dir_save + project_syssave_fname, project_syssave_fsize);

			// フォント
			fontdat = new Font[fontfile.Length];
			fontmap = new FontMap[fontfile.Length];
			for (int i = 0; i < fontfile.Length; i++)
			{
				// Each FontMap is built from its Font at the same size, so index 0 and index 1
				// line up with the two nowlang columns of res_text.
				fontdat[i] = new Font(dir_font + fontfile[i], fontsize[i], fontstyle[i]);
				fontmap[i] = new FontMap(fontdat[i], fontsize[i]);
			}

			// スレッド（ファイル読み込み・セーブ・購入）
			th_fileread = new Thread(th_fileread_main);
			// Background threads do not keep the process alive; all three poll static request
			// fields that the main loop sets.
			th_fileread.IsBackground = true;
			th_fileread.Start();
			new Thread(th_savesys_main) { IsBackground = true }.Start();
			new Thread(th_purchase_main) { IsBackground = true }.Start();

			// 復帰イベント
			onrestored_handler = (sender, e) => { flag_onrestored = true; };
			// The handler only raises flag_onrestored, leaving the reaction to code that runs on
			// the main thread.
			SystemEvents.OnRestored += onrestored_handler;

			// The first job is the system init; set_mainjob also clears subjob and the job
			// counters.
			set_mainjob(def_mainjob_id_sysinit);
			while (true)
			{
				// Events and pad state are read before the game logic, and the engine updates and
				// renders after it, so the logic always sees this frame's input.
				SystemEvents.CheckEvents();
				gpad_update();
				frame_update();
				Director.Instance.Update();
				Director.Instance.Render();
				graphics.SwapBuffers();
			}
		}

		//--------------------------------------
		/// <summary>
		/// １フレーム分の処理
		/// </summary>
		private static void frame_update()
		{
			// セーブ失敗
			if (savesys_sw == 0 && savesys_sub1 < 0 && mainjob != def_mainjob_id_autosave_warning && infomsg_wait_sw == 0)
			{
				// This check waits until the save thread has finished (savesys_sw 0) with a
				// failure (-1), and it holds while another message is open or the autosave warning
				// job runs. Resetting savesys_sub1 to 0 means the error is shown only once.
				savesys_sub1 = 0;
				infomsg_req(def_infomsg_list_autosave_write_error);
			}

			// The overlays run before the job, so a message or option window opened this frame
			// takes the input first.
			loopsub_nowloading();
			loopsub_infomsg();
			loopsub_option();

			// The job runs only when no message or option window is open, or when the open one
			// lets it through with its enable flag.
			if ((infomsg_wait_sw == 0 || infomsg_wait_enable_mainjob == 1) && (optionwindow_sw == 0 || optionwindow_enable_mainjob == 1))
			{
				// A job id with no case does nothing.
				switch (mainjob)
				{
					case def_mainjob_id_sysinit:			mainjob_iniread(); break;
					case def_mainjob_id_autosave_warning:	mainjob_autosave_warning(); break;
					case def_mainjob_id_fonts_notice:		mainjob_fonts_notice(); break;
					case def_mainjob_id_dordavia_logo:		mainjob_dordavia_logo(); break;
					case def_mainjob_id_title:				mainjob_title(); break;
					case def_mainjob_id_game_normal:		mainjob_game_normal(); break;
				}
			}

			// These effects advance every frame whatever the overlays do, so fades and banners
			// keep moving while the job is held.
			loopsub_blind();
			loopsub_bg_efx();
			loopsub_numspr();
			loopsub_achievement();
		}

		//--------------------------------------
		/// <summary>
		/// テーブル・配列の初期化
		/// </summary>
		private static void init_tables()
		{
			int i;
			// The logical screen is 960x544. Stored positions are measured from the top-left and
			// are flipped against base_h when applied.
			base_w = 960;
			base_h = 544;
			// The screen centre is 480, 272.
			base_cx = base_w / 2;
			base_cy = base_h / 2;
			scene_w = base_w;

			// The arrays are allocated once here; the screens later fill them with sprites,
			// textures and per-set digit state.
			spr = new SpriteTile[def_spr_max];
			ti = new TextureInfo[ti_max];
			spr2 = new SpriteTile[bg_efx_max];
			spr3 = new SpriteTile[numspr_max];
			spr3pear_sw = new bool[numspr_pearmax];
			spr3pear_lg = new bool[numspr_pearmax];
			spr3pear_zs = new bool[numspr_pearmax];
			spr3pear_kt = new int[numspr_pearmax];
			spr3pear_px = new int[numspr_pearmax];
			spr3pear_py = new int[numspr_pearmax];
			spr3pear_w = new int[numspr_pearmax];
			spr3pear_h = new int[numspr_pearmax];
			spr3pear_col = new int[numspr_pearmax];
			spr3pear_num = new int[numspr_pearmax];
			spr3pear_val = new int[numspr_pearmax, numspr_ketamax];
			spr3pear_mul = new float[numspr_pearmax, numspr_ketamax];
			spr3pear_mulofs = new float[numspr_pearmax, numspr_ketamax];
			spr3pear_dly = new int[numspr_pearmax, numspr_ketamax];
			bg_efx_flg = new int[bg_efx_max];
			bg_efx_mul = new float[bg_efx_max];
			bg_efx_tgt = new float[bg_efx_max];
			bg_efx_rot = new int[bg_efx_max];
			bg_efx_spd = new float[bg_efx_max];
			work_collections_flag = new int[def_collections_max];
			infotext = new Label[infotext_lines];
			gpad_keycode_buf = new int[gpad_keycode_buf_max];
			loopsub_option_work_vol_num = new int[def_spr_option_bar_num];

			// Every pad record starts with os and ar at -1 (no press) and the repeat interval
			// gpad_int_val.
			gpad_up = gpad_down = gpad_left = gpad_right = gpad_maru = gpad_batsu = gpad_sankaku = gpad_shikaku =
				gpad_start = gpad_select = gpad_yes = gpad_no = gpad_lever = new gpad_set(0, -1, 0, -1, gpad_int_val, 0);

			// スプライト番号
			def_spr_dordavia_logo = 0;
			// Sprite numbers overlap between screens; a screen clears its range with reset_sprite
			// before making its own, as game init does for 0 to def_spr_reset_btm.
			def_spr_fonts_notice = 0;
			def_spr_title_logo = 0;
			def_spr_title_chara1 = 1;
			def_spr_title_verinfo = 2;
			def_spr_title_menu = 3;		// 3～5
			def_spr_menu_hiscore = 6;
			def_spr_menu_chain = 7;
			def_spr_howtoplay = 10;
			def_spr_achieve_listtop = 20;	// 20～29
			def_spr_achieve_cgsample = 30;
			def_spr_achieve_cgtext = 31;
			def_spr_achieve_title = 32;
			def_spr_pzl_field = 0;
			def_spr_pzl_waku = 1;
			def_spr_pzl_nextblk = 2;	// 2～3
			def_spr_pzl_nowblk = 4;		// 4～5
			def_spr_pzl_msg = 6;
			def_spr_pzl_pts = 7;
			def_spr_pzl_chain = 8;
			def_spr_pzl_blocks = 100;	// 100～141（メッセージ文字 40～63 と重ねない）

			// テクスチャファイル（英語名、日本語名、横分割、縦分割、幅、高さ、中心X、中心Y）
			sprf_filelist = new spr_files[] {
				new spr_files("wallpaper.png", "", 1, 1, 960, 544, 480, 272),		// 0
				new spr_files("sakura.png", "", 1, 1, 64, 64, 32, 32),				// 1
				new spr_files("title_logo.png", "", 1, 1, 480, 160, 240, 80),		// 2
				new spr_files("field_normal.png", "field_normal_jp.png", 1, 1, 960, 544, 480, 272),	// 3
				new spr_files("field_endless.png", "field_endless_jp.png", 1, 1, 960, 544, 480, 272),	// 4
				new spr_files("waku.png", "", 4, 1, 312, 360, 156, 180),			// 5
				new spr_files("blocks.png", "", 6, 4, 48, 48, 24, 24),				// 6
				new spr_files("dordavia_logo.png", "", 1, 1, 400, 200, 200, 100),	// 7
				new spr_files("button.png", "", 2, 1, 48, 48, 24, 24),				// 8
				new spr_files("info_waku.png", "", 1, 1, 640, 320, 320, 160),		// 9
				new spr_files(),													// 10
				new spr_files("color_bar.png", "", 8, 1, 8, 8, 4, 4),				// 11
				new spr_files("number.png", "", 11, 8, 23, 26, 11, 13),			// 12
				new spr_files("menu.png", "menu_jp.png", 1, 40, 320, 40, 160, 20),	// 13
				new spr_files("fonts_notice.png", "fonts_notice_jp.png", 1, 1, 960, 544, 480, 272),	// 14
				new spr_files(),													// 15
				new spr_files("bg_wave.png", "", 1, 1, 960, 544, 480, 272),			// 16
				new spr_files("title_chara1.png", "", 1, 1, 400, 400, 200, 200),	// 17
				new spr_files("sakura_tex.png", "", 1, 1, 256, 256, 128, 128),		// 18
				new spr_files("title_chara1_mask.png", "", 1, 1, 400, 400, 200, 200),	// 19
				new spr_files("achieve_cg.png", "", 2, 7, 320, 180, 160, 90),		// 20
				new spr_files("howtoplay.png", "howtoplay_jp.png", 1, 3, 800, 448, 400, 224),	// 21
				new spr_files("version_info.png", "", 1, 1, 160, 24, 80, 12),		// 22
				new spr_files(),													// 23
				new spr_files(),													// 24
				new spr_files("volume_bar.png", "", 1, 1, 24, 16, 12, 8),			// 25
				new spr_files("volume_icon.png", "", 3, 1, 48, 48, 24, 24),			// 26
				new spr_files("volume_waku.png", "", 1, 1, 280, 240, 140, 120),		// 27
			};
			// The read lists hold positions in sprf_filelist, whose columns follow the header
			// above; the tile size and centre in each entry are what set_spr and calc_sprpos use.
			sprf_readlist_1 = new int[] { 0, 1, 2, 7, 8, 9, 11, 12, 13, 14, 16, 21, 22, 25, 26, 27 };
			// The game screen's textures are the field, the frame and the blocks; init1 uses entry
			// 0 of this list for the field sprite.
			def_gmnpzl_sprf_readlist = new int[] { 3, 5, 6 };
			nowloading_sprf = new spr_files("nowloading.png", "", 1, 2, 240, 48, 120, 24);
			// One row per nowloading_mode.
			nowloading_pos = new int[,] { { 700, 476 }, { 700, 476 } };
			wallpaper_filelist = new string[def_collections_max];
			for (i = 0; i < def_collections_max; i++)
			{
				// The '#' in the photo name template becomes a 1-based number: index 0 gets 1 and
				// index 9 gets 10.
				wallpaper_filelist[i] = def_wallpaper_photo.Replace("#", (i + 1).ToString());
			}

			// 座標（左上、画面上から）
			def_pos_info_waku = new int[] { 160, 112 };
			// These are top-left positions measured from the top of the screen.
			def_pos_achieve_unlock = new int[] { 320, 16 };
			def_pos_option_waku = new int[] { 340, 152 };
			def_pos_option_bar = new int[] { 394, 320 };	// ゲージ下端
			def_pos_option_icon = new int[] { 382, 328 };
			def_pos_title_logo = new int[] { 40, 40 };
			def_pos_title_chara1 = new int[] { 520, 100 };
			def_pos_title_verinfo = new int[] { 790, 512 };
			def_pos_menu = new int[] { 100, 420 };
			def_pos_menu_hiscore1 = new int[] { 40, 220 };
			def_pos_menu_hiscore2 = new int[] { 200, 266 };
			def_pos_menu_chain1 = new int[] { 40, 300 };
			def_pos_menu_chain2 = new int[] { 200, 346 };
			def_pos_howtoplay = new int[] { 80, 48 };
			def_pos_achieve_list = new int[] { 600, 60 };
			def_pos_achieve_cgsample = new int[] { 60, 120 };
			def_pos_achieve_cgtext = new int[] { 60, 320 };
			def_pos_achieve_title = new int[] { 320, 252 };
			// Two-row tables are indexed by nowlang; the yes/no tables are indexed by yesnopos * 2
			// + gpadlang, and the cancel table mirrors the OK table so the two buttons trade
			// sides.
			def_pos_text = new int[,] { { 190, 136 }, { 190, 136 } };
			def_pos_gpad_ok = new int[,] { { 456, 370 }, { 456, 370 } };
			def_pos_gpad_ok_yn = new int[,] { { 336, 370 }, { 336, 370 }, { 576, 370 }, { 576, 370 } };
			def_pos_gpad_cancel_yn = new int[,] { { 576, 370 }, { 576, 370 }, { 336, 370 }, { 336, 370 } };
			gpadlang_tex_yes = new int[,] { { 0, 0 }, { 1, 0 } };	// 0:○ 1:×
			gpadlang_tex_no = new int[,] { { 1, 0 }, { 0, 0 } };

			// Pzl座標
			def_pos_pzl_field_bg = new int[] { 0, 0 };
			def_pos_pzl_field = new int[] { 336, 104 };		// ブロック(1,1)の左上
			def_pos_pzl_waku = new int[] { 324, 92 };
			def_pos_pzl_nextblk = new int[] { 700, 120 };
			def_pos_pzl_num_hiscore = new int[] { 60, 70 };
			def_pos_pzl_num_total = new int[] { 60, 140 };
			def_pos_pzl_num_maxchain = new int[] { 60, 210 };
			def_pos_pzl_num_level = new int[] { 60, 280 };
			def_pos_pzl_num_time = new int[] { 60, 350 };
			def_pos_pzl_num_stgscr = new int[] { 60, 420 };
			def_pos_pzl_num_tgtscr = new int[] { 60, 490 };
			// All large messages share one centre and one size, around which anime1 scales them.
			def_pos_pzl_msg_ready = def_pos_pzl_msg_start = def_pos_pzl_msg_gameover = def_pos_pzl_msg_stageclear =
				def_pos_pzl_msg_trialend = def_pos_pzl_msg_allclear = new int[] { 480, 272 };	// 中心
			// The width and height here are those of one message row of the menu texture.
			def_pos_pzl_msg_ready_wh = def_pos_pzl_msg_start_wh = def_pos_pzl_msg_gameover_wh = def_pos_pzl_msg_stageclear_wh =
				def_pos_pzl_msg_trialend_wh = def_pos_pzl_msg_allclear_wh = new int[] { 320, 40 };
			def_pos_pzl_msg_pts = new int[] { 680, 280 };
			def_pos_pzl_num_pts = new int[] { 720, 320 };
			def_pos_pzl_msg_chain = new int[] { 680, 380 };
			def_pos_pzl_num_chain = new int[] { 720, 420 };

			// カラー
			def_colors_black = new Vector4(0f, 0f, 0f, 1f);
			def_colors_white = new Vector4(1f, 1f, 1f, 1f);
			def_colors_pink = new Vector4(1f, 0.6f, 0.8f, 1f);
			def_colors_red = new Vector4(1f, 0f, 0f, 1f);
			def_colors_lightblue = new Vector4(0.6f, 0.8f, 1f, 1f);
			def_colorbar_black = 0;
			def_colorbar_blue = 1;
			def_colorbar_red = 2;
			def_colorbar_magenta = 3;
			def_colorbar_green = 4;
			def_colorbar_cyan = 5;
			def_colorbar_yellow = 6;
			def_colorbar_white = 7;

			// フォント（英語、日本語）
			fontfile = new string[] { "cherrybomb.ttf", "huiji_p.ttf" };
			// Index 0 is the English font and 1 the Japanese one; fontofsy moves Japanese lines
			// down 2 pixels, and fontheight is the line step used when message lines are stacked.
			fontstyle = new FontStyle[] { FontStyle.Regular, FontStyle.Regular };
			fontsize = new int[] { 24, 24 };
			fontofsx = new int[] { 0, 0 };
			fontofsy = new int[] { 0, 2 };
			fontheight = new int[] { 30, 32 };

			// メインメニュー（0:体験版、1:購入済み）
			int b = mainjob_title_work_menulist_base;
			// Row 0 is the trial menu with six items; in row 1, the purchased menu, -1 takes the
			// sixth slot.
			mainjob_title_work_menulist = new int[,] {
				{ b, b + 1, b + 2, b + 3, b + 4, b + 5 },
				{ b, b + 1, b + 2, b + 3, b + 4, -1 }
			};
			// (column, row) tile pairs, one for each sample picture in the achievement list.
			def_mainjob_4_80_work_cgsample_tile = new int[,] {
				{ 0, 2 }, { 1, 2 }, { 0, 3 }, { 1, 3 }, { 0, 4 }, { 1, 4 }, { 0, 5 }, { 1, 5 }, { 0, 6 }, { 1, 6 }
			};
			def_loopsub_option_work_vol = new int[] { 7, 5, 6, 6 };	// 初期音量 MASTER/BGM/SE/VOICE
			def_purchase_label = new string[] { "DORDAVIA001_FULL" };

			// PZL 消去ブロック数毎の点数（0～42個）
			def_pzl_point_block = new int[] {
				0, 0, 0, 90, 150, 240, 360, 480, 600, 750, 900,
				1080, 1260, 1440, 1650, 1860, 2100, 2340, 2580, 2850, 3120,
				3420, 3720, 4020, 4350, 4680, 5040, 5400, 5760, 6150, 6540,
				6960, 7380, 7800, 8250, 8700, 9180, 9660, 10140, 10650, 11160,
				11700, 12240
			};
			// 連鎖倍率（0～21連鎖）
			def_pzl_point_chain = new int[] { 1, 1, 2, 4, 6, 8, 10, 12, 14, 16, 18, 20, 22, 24, 26, 28, 30, 32, 34, 36, 38, 40 };
			// 連鎖音声
			def_pzl_point_chainvoice = new int[] { 12, 12, 13, 14, 15, 16, 17, 18, 18, 18, 18, 18, 18, 18, 18, 18, 18, 18, 18, 18, 18, 18 };
			// 落下速さ（１段落ちるまでのフレーム数）
			def_pzl_drop_speed = new float[] { 48f, 44f, 40f, 36f, 33f, 30f, 27f, 24f, 22f, 20f, 18f, 16f, 14f, 12f, 11f, 10f, 9f, 8f, 7f, 6f };
			// ステージ通過点数
			def_pzl_stage_target = new int[] { 900, 1500, 2400, 3300, 4500, 6000, 7500, 9000, 10800, 12600, 14400, 16500, 18600, 21000, 23400, 25800, 28500, 31500, 34500, 37500 };
			// エンドレス レベルアップ ブロック数
			def_pzl_lup_blocks = new int[] { 20, 40, 60, 80, 100, 120, 140, 160, 180, 200, 220, 240, 260, 280, 300, 320, 340, 360, 380, 400 };
			// 子ブロックの位置（0:上、1:右、2:下、3:左）
			def_pzl_block_rot = new int[,] { { 0, -1 }, { 1, 0 }, { 0, 1 }, { -1, 0 } };

			// メッセージ（タイトル文、本文、0:OK 1:YES/NO 2:ボタンなし）
			infomsg_list = new int[,] {
				{ def_txtval_warning1, def_txtval_warning2, 0 },		// 0
				{ def_txtval_warning1, def_txtval_warning3, 1 },		// 1
				{ def_txtval_warning1, def_txtval_warning4, 0 },		// 2
				{ def_txtval_notice1, def_txtval_warning5, 0 },			// 3
				{ def_txtval_warning1, def_txtval_warning6, 0 },		// 4
				{ def_txtval_warning1, def_txtval_warning7, 0 },		// 5
				{ def_txtval_purchase_title, def_txtval_purchase_text, 1 },	// 6
				{ def_txtval_warning1, def_txtval_warning8, 1 },		// 7
				{ def_txtval_purchase_title, def_txtval_warning9, 0 },	// 8
				{ def_txtval_purchase_title, def_txtval_purchase_ok, 0 },	// 9
				{ def_txtval_save_wallpaper_title, def_txtval_save_wallpaper, 1 },	// 10
				{ def_txtval_save_wallpaper_title, def_txtval_save_wallpaper_error, 0 },	// 11
				{ def_txtval_save_wallpaper_title, def_txtval_save_wallpaper_ok, 0 },	// 12
				{ def_txtval_save_wallpaper_title, def_txtval_save_wallpaper_wait, 2 },	// 13
			};
			// The row count of infomsg_list; each row is title text, body text and button type,
			// and the row number is the index passed to infomsg_req.
			infomsg_list_max = infomsg_list.GetLength(0);

			// テキスト（英語、日本語）
			res_text = new string[,] {
				{ "ENGLISH", "英語" },
				{ "JAPANESE", "日本語" },
				{ "OK", "OK" },
				{ "CANCEL", "キャンセル" },
				{ "YES", "はい" },
				{ "NO", "いいえ" },
				{ "NOTICE", "お知らせ" },
				{ "", "" },
				{ "WARNING", "注意" },
				{ "This game saves automatically.\nDo not turn off the power\nwhile it is saving.", "このゲームはオートセーブです。\nセーブ中は電源を切らないでください。" },
				{ "No save data was found.\nCreate new save data?", "セーブデータがありません。\n新しく作成しますか？" },
				{ "No save data was created.\nYour progress will not be saved.", "セーブデータを作成しませんでした。\n進行状況は保存されません。" },
				{ "New save data was created.", "セーブデータを作成しました。" },
				{ "The save data could not be created.", "セーブデータを作成できませんでした。" },
				{ "The save data could not be written.", "セーブデータを書き込めませんでした。" },
				{ "FULL VERSION", "製品版" },
				{ "Unlock all stages for ##PRICE##?", "##PRICE## で全ステージを解除しますか？" },
				{ "Clear all save data?", "セーブデータを消去しますか？" },
				{ "The purchase could not be completed.", "購入できませんでした。" },
				{ "Thank you!\nAll stages are unlocked.", "ありがとうございます！\n全ステージが解除されました。" },
				{ "", "" },
				{ "Save ##PHOTO##\ninto the album ##ALBUM##?", "##PHOTO## を\nアルバム ##ALBUM## に保存しますか？" },
				{ "WALLPAPER", "壁紙" },
				{ "The wallpaper could not be saved.", "壁紙を保存できませんでした。" },
				{ "The wallpaper was saved.", "壁紙を保存しました。" },
				{ "Saving the wallpaper...", "壁紙を保存しています…" },
			};
		}
	}
}
