/*
 * Holds AppMain's constant tables and static state. The code here declares values and fields only;
 * it has no logic. It covers screen job IDs, sprite-sheet slot ranges, draw-order values, texture
 * indices, system-save byte offsets, virtual gamepad indices and per-screen work variables. Every
 * field is static, so one copy serves the whole program, and a value written by one screen stays
 * until something overwrites it. Many fields are volatile, including the state around the
 * th_fileread thread; volatile makes each read see the latest write, but it does not make a
 * read-modify-write or a group of related fields atomic.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Services;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using PzlMerge=MergeTextureSystem.MergeTexture;		//!< スプライト
using SaveData=SaveDataRWSystem.SaveDataRW;		//!< セーブデータ
using SndDriv=SoundDriverSystem.SoundDriver;		//!< サウンドドライバ

namespace proj_torlazo
{
	/// <summary>
	/// メインクラス
	/// </summary>
	public partial class AppMain
	{
		//==============================================================================
		// 定数定義

		// メインジョブ関連
		private const int	def_mainjob_id_sysinit =		0;	//! メインジョブID - システム初期化
		/// <summary>
		/// Job IDs run from 0 to 5 with no gaps, one per screen, from system init to the normal
		/// game mode. A new screen needs a new unused number here.
		/// </summary>
		private const int	def_mainjob_id_autosave_warning =	1;	//! メインジョブID - WARNING画面
		private const int	def_mainjob_id_fonts_notice =		2;	//! メインジョブID - フォント必要性を伝える画面
		private const int	def_mainjob_id_dordavia_logo =		3;	//! メインジョブID - DORDAVIA LOGO画面
		private const int	def_mainjob_id_title =			4;	//! メインジョブID - Title
		private const int	def_mainjob_id_game_normal =		5;	//! メインジョブID - ゲームノーマルモード


		// スプライト関連
		private const int	numspr_max =		60;	//! スプライト最大
		/// <summary>
		/// The pear cap (10) and the kick cap (6) add up to 16, well under numspr_max of 60.
		/// </summary>
		private const int	numspr_pearmax =	10;	//! スプライト洋梨最大数
		private const int	numspr_ketamax =	 6;	//! スプライト蹴たぐり最大数
		/// <summary>
		/// At 0.05 per frame, a scale change of 1.0 takes 20 frames, one third of a second at frhz
		/// = 60.
		/// </summary>
		private const float	spr3pear_mulspd =	0.05f;	//! スプライト洋梨拡大処理速度


		// スプライト数字関連
		private const int	def_spr_smallnumber_width  = 13;
		/// <summary>
		/// Digit cells are 13 x 20 pixels when small and 23 x 26 when large. Five small digits
		/// placed side by side span 5 x 13 = 65 px, and five large ones span 115 px.
		/// </summary>
		private const int	def_spr_smallnumber_height = 20;
		private const int	def_spr_largenumber_width  = 23;
		private const int	def_spr_largenumber_height = 26;


		// スプライトシート
		private const int	def_spr_max				= 300;	//! スプライト - スプライト全最大数
		/// <summary>
		/// The reset range 0 to 199 is exactly def_spr_top + def_spr_num - 1 = 0 + 200 - 1, so the
		/// general slots and the reset slots are the same 200 entries. Slots 200 to 279 are not
		/// named by any constant here.
		/// </summary>
		private const int	def_spr_reset_top		=   0;	//! スプライト - 0～199はリセット時に初期化
		private const int	def_spr_reset_btm		= 199;	//! スプライト - 0～199はリセット時に初期化
		private const int	def_spr_top				=   0;	//! スプライト - スプライト先頭番号
		private const int	def_spr_num				= 200;	//! スプライト - スプライト数
		/// <summary>
		/// The option blocks are contiguous: the frame is 280, the gauges are 281 to 283 and the
		/// icons are 284 to 286. Each block's top plus its count gives the next block's top, for
		/// example 281 + 3 = 284.
		/// </summary>
		private const int	def_spr_option_waku_top	= 280;	//! スプライト - オプ：枠先頭
		private const int	def_spr_option_waku_num	=   1;	//! スプライト - オプ：枠数
		private const int	def_spr_option_bar_top	= 281;	//! スプライト - オプ：サウンドレベルゲージ先頭
		private const int	def_spr_option_bar_num	=   3;	//! スプライト - オプ：サウンドレベルゲージ数
		private const int	def_spr_option_icon_top	= 284;	//! スプライト - オプ：サウンド種別アイコン先頭
		private const int	def_spr_option_icon_num	=   3;	//! スプライト - オプ：サウンド種別アイコン数
		/// <summary>
		/// From 290 upward, each overlay has a single slot. 287 to 289 and 291 to 292 are unnamed.
		/// Fade at 299 is the last index below def_spr_max of 300, so no further single slot fits
		/// above it.
		/// </summary>
		private const int	def_spr_wallpaper_top	= 290;	//! スプライト - 背景壁紙
		private const int	def_spr_wallpaper_num	=   1;	//! スプライト - 背景壁紙
		private const int	def_spr_nld_top			= 293;	//! スプライト - NOW LOADING
		private const int	def_spr_nld_num			=   1;	//! スプライト - NOW LOADING
		private const int	def_spr_info_waku_top	= 294;	//! スプライト - メッセージ枠
		private const int	def_spr_info_waku_num	=   1;	//! スプライト - メッセージ枠
		private const int	def_spr_info_cancel_top	= 295;	//! スプライト - メッセージ文言TEXTURE キャンセル
		private const int	def_spr_info_cancel_num	=   1;	//! スプライト - メッセージ文言TEXTURE キャンセル
		private const int	def_spr_info_ok_top		= 296;	//! スプライト - メッセージ文言TEXTURE OK
		private const int	def_spr_info_ok_num		=   1;	//! スプライト - メッセージ文言TEXTURE OK
		private const int	def_spr_bg_wave_top		= 297;	//! スプライト - 背景エフェクト波
		private const int	def_spr_bg_wave_num		=   1;	//! スプライト - 背景エフェクト波
		private const int	def_spr_achieve_top		= 298;	//! スプライト - 実績解除表示
		private const int	def_spr_achieve_num		=   1;	//! スプライト - 実績解除表示
		private const int	def_spr_blind_top		= 299;	//! スプライト - フェード
		private const int	def_spr_blind_num		=   1;	//! スプライト - フェード
		/// <summary>
		/// 40 block slots, against the 6 x 6 = 36 visible cells given by def_pzl_field_width and
		/// def_pzl_field_height.
		/// </summary>
		private const int	def_spr_pzl_blocks_max	=  40;	//! スプライト - PZLで使用するブロックの最大数

		// スプライト Z値
		//-------------------------------------
		// NOW LOADING
		//-------------------------------------
		private const int	def_zid_nld				= 990;	//! NOW LOADING

		// 実績 表示
		private const int	def_zid_achieve			= 970;

		// バージョン情報欄のキャンセルボタン
		private const int	def_zid_infotext_cancel	= 950;

		// バージョン情報欄の複数行可能なメッセージウィンドウ
		private const int	def_zid_infotext_ok		= 940;
		/// <summary>
		/// The info window values ascend: frame 900 &lt; text 910 &lt; OK 940 &lt; cancel 950. All
		/// of them lie above fade (800) and below the achievement pop-up (970) and NOW LOADING
		/// (990), the largest value here.
		/// </summary>
		private const int	def_zid_infotext		= 910;
		private const int	def_zid_info_waku		= 900;

		// SE 区分
		private const int	def_zid_option_icon		= 812;	//! SEアイコン
		/// <summary>
		/// The option window band, 810 to 812, starts just past fade at 800 and sits below the info
		/// window band that begins at 900.
		/// </summary>
		private const int	def_zid_option_bar		= 811;	//! SEゲージ
		private const int	def_zid_option_waku		= 810;	//! オプション枠
		private const int	def_zid_blind			= 800;	//! フェード

		// テキスト
		private const int	def_zid_text			= 750;	//! テキスト
		/// <summary>
		/// Numbers (700) and text (750) sit below fade at 800 and above the free band that starts
		/// at 100.
		/// </summary>
		private const int	def_zid_number			= 700;	//! 数字

		// 自動配置
		private const int	def_zid_freeidx			= 100;	//! 自動配置 開始位置

		// SAKURA
		private const int	def_zid_bg_wave			=  90;	//! 背景エフェクト波
		/// <summary>
		/// The background band holds wallpaper 20, sakura 30 and wave 90. All three are below
		/// def_zid_freeidx of 100, where screen-specific values begin.
		/// </summary>
		private const int	def_zid_sakura			=  30;	//! 桜

		// BACKGROUND
		private const int	def_zid_wallpaper		=  20;	//! 壁紙


		// DORDAVIA Logo
		private const int	def_zid_dordavia_logo		= 100;	//! ECLロゴ


		// フォントNOTICE
		private const int	def_zid_fonts_notice	= 100;

		// ゲームパッドチェック
		private const int	def_zid_input_check		= 110;	//! 入力チェック枠他
		/// <summary>
		/// The input-check values (120) are one step of 10 above their frame (110).
		/// </summary>
		private const int	def_zid_input_check_vals= 120;	//! 入力チェック数値

		// TITLE画面
		private const int	def_zid_title_logo		= 100;	//! タイトルロゴ
		/// <summary>
		/// Title values run from 100 to 135. The value 100 is shared by the title logo, the
		/// DORDAVIA logo and the fonts notice.
		/// </summary>
		private const int	def_zid_title_chara1	= 110;	//! タイトル小人１
		private const int	def_zid_title_verinfo	= 115;	//! タイトルバージョンNumber
		private const int	def_zid_title_menu		= 122;
		// TITLE画面 - メニュー内HISCORE用
		private const int	def_zid_menu_hiscore	= 130;
		/// <summary>
		/// The chain value sits directly above the hiscore value (130 and 131).
		/// </summary>
		private const int	def_zid_menu_chain		= 131;

		// HOWTOPLAY表示
		private const int	def_zid_howtoplay		= 200;

		// 実績 表示
		private const int	def_zid_achieve_title	= 200;
		/// <summary>
		/// The achievement screen values step by 10, from 200 to 230. 200 is also the value of
		/// def_zid_howtoplay.
		/// </summary>
		private const int	def_zid_achieve_cgsample= 210;
		private const int	def_zid_achieve_cgtext	= 220;
		private const int	def_zid_achieve_listtop	= 230;

		// PZLゲーム画面
		private const int	def_zid_pzl_waku		= 110;	//! 枠フィールド（固定）
		private const int	def_zid_pzl_field		= 140;	//! 次回ブロック置き場
		private const int	def_zid_pzl_nextblk		= 151;	//! 次回ブロック
		private const int	def_zid_pzl_blk_normal	= 300;	//! 通常ブロック
		private const int	def_zid_pzl_nowblk		= 311;	//! 操作ブロック
		private const int	def_zid_pzl_blk_erased	= 399;	//! 消去されるブロック
		private const int	def_zid_pzl_pts			= 500;	//! ポイント
		private const int	def_zid_pzl_chain		= 510;	//! 連鎖
		private const int	def_zid_pzl_msg			= 520;	//! 汎用メッセージ


		// 位置情報
		private const int	def_pos_inputcheck_base_x =241;	//! ゲームパッドチェック枠４位置
		private const int	def_pos_inputcheck_base_y =121;	//! ゲームパッドチェック枠４位置
		private const int	def_pos_inputcheck_base_w = 60;	//! ゲームパッドチェック枠４位置
		private const int	def_pos_inputcheck_base_h = 30;	//! ゲームパッドチェック枠４位置
		/// <summary>
		/// Each later option is shifted by 74 px, so the third option starts 2 x 74 = 148 px from
		/// the first.
		/// </summary>
		private const int	def_pos_option_x_ofs    = 74;	//! オプション二つ目以降の位置ズレ
		/// <summary>
		/// The row for list entry n lies n x 40 px below the first row.
		/// </summary>
		private const int	def_pos_achieve_list_h_ofs = 40;//! 実績 - リスト文字の高さ


		//--------------------------------------
		// テクスチャ情報
		//--------------------------------------
		private const int	ti_max						=  30;
		/// <summary>
		/// Every texture index must stay below ti_max (30). The values in use are 0 to 14, 16 to 22
		/// and 25 to 27, which leaves 15, 23, 24, 28 and 29 free.
		/// </summary>
		private const int	def_tin_wallpaper			=   0;
		private const int	def_tin_sakura				=   1;
		private const int	def_tin_title_logo			=   2;
		private const int	def_tin_field_normal		=   3;
		private const int	def_tin_field_endless		=   4;
		private const int	def_tin_waku				=   5;
		private const int	def_tin_blocks				=   6;
		private const int	def_tin_dordavia_logo			=   7;
		private const int	def_tin_button				=   8;
		private const int	def_tin_info_waku			=   9;
		private const int	def_tin_input_check			=  10;
		private const int	def_tin_color_bar			=  11;
		private const int	def_tin_number				=  12;
		private const int	def_tin_menu				=  13;
		private const int	def_tin_fonts_notice		=  14;	//! かべっちフォント説明テクスチャ
// @@@ このあたりから新規よ（暫定位置付け）
		private const int	def_tin_bg_wave				=  16;	//! 背景エフェクト全部乗せ
		private const int	def_tin_title_chara1		=  17;	//! タイトル画面に出てくる小人１組
		private const int	def_tin_sakura_tex			=  18;	//! 桜
		private const int	def_tin_title_chara1_mask	=  19;	//! タイトル小人マスク
		private const int	def_tin_title_achievecg_list=  20; //! タイトル小人実績CG一覧
		private const int	def_tin_howtoplay			=  21;	//! ハウトゥプレイ
		private const int	def_tin_version_info		=  22; //! バージョン情報

		private const int	def_tin_volume_bar			=  25; //! オプション音量ゲージ左横
		private const int	def_tin_volume_icon			=  26; //! オプション音量アイコン
		private const int	def_tin_volume_waku			=  27; //! オプション音量枠

		//-------------------------
		// バーチャルゲームパッド
		//-------------------------
		private const int	gpad_int_val				=  15; //! 入力間隔フレーム数

		/// <summary>
		/// Indices 0 to 9 are the physical buttons, 10 and 11 are the YES and NO overlays, and 12
		/// is the stick. There are 13 in all, matching the gpad_ fields from gpad_up to gpad_lever
		/// in the same order. def_gpad_max_idx (9) is the last physical button.
		/// </summary>
		private const int	def_gpad_idx_up				=   0;
		private const int	def_gpad_idx_down			=   1;
		private const int	def_gpad_idx_left			=   2;
		private const int	def_gpad_idx_right			=   3;
		private const int	def_gpad_idx_maru			=   4;
		private const int	def_gpad_idx_batsu			=   5;
		private const int	def_gpad_idx_sankaku		=   6;
		private const int	def_gpad_idx_shikaku		=   7;
		private const int	def_gpad_idx_start			=   8;
		private const int	def_gpad_idx_select			=   9;
		private const int	def_gpad_idx_yes			=  10; //! YES貼りつけ用。
		private const int	def_gpad_idx_no				=  11; //! NO貼りつけ用。
		private const int	def_gpad_idx_lever			=  12; //! アナログスティック
		/// <summary>
		/// Ten characters, one for each index from 0 to def_gpad_max_idx, so character i of the
		/// string corresponds to index i.
		/// </summary>
		private const string	def_gpad_idx_str		= "UDLRBAYXTE";

		private const int	def_gpad_max_idx			=   9;
		private const int	def_gpad_max_vals			=   3;
		/// <summary>
		/// Capacity of gpad_keycode_buf, which has separate read and write positions
		/// gpad_keycode_buf_r and gpad_keycode_buf_w.
		/// </summary>
		private const int	gpad_keycode_buf_max		=  32;
		
		//-------------------------
		// プロジェクト定数
		//-------------------------
		private const string	project_name			= "DORDAVIA_PSM_201212A"; //! プロジェクト名
		/// <summary>
		/// The three parts together read 1.1.1.
		/// </summary>
		private const int		project_ver_maj			= 1; //! Version-Major
		private const int		project_ver_min			= 1; //! Version-Minor
		private const int		project_ver_rel			= 1; //! Version-Release

		private const string	project_fullver_label	 = "DORDAVIA001";//! スプラッシュ画面で見えるバージョン番号

		/// <summary>
		/// The system save is one file of 224 bytes, so every offset below, plus the size of the
		/// value stored there, must stay inside 224.
		/// </summary>
		private const string	project_syssave_fname	= "SYSTEMSAVE";
		private const int		project_syssave_fsize	= 224;
		/// <summary>
		/// The four volumes sit at consecutive offsets 0 to 3. Because the purchase flag starts at
		/// 4, each volume can use at most one byte.
		/// </summary>
		private const int		def_savedata_ofs_vol_master		=   0;
		private const int		def_savedata_ofs_vol_bgm		=   1;
		private const int		def_savedata_ofs_vol_se			=   2;
		private const int		def_savedata_ofs_vol_voice		=   3;
		/// <summary>
		/// From offset 4 onward, fields are spaced four bytes apart, room for one 32-bit int each:
		/// the purchase flag at 4, the endless bests at 8 to 16 and the total bests at 20 to 28.
		/// </summary>
		private const int		def_savedata_ofs_purchase_ok	=   4;
		private const int		def_savedata_ofs_maxscore_endless=  8;
		private const int		def_savedata_ofs_maxchain_endless= 12;
		private const int		def_savedata_ofs_maxblock_endless= 16;
		private const int		def_savedata_ofs_maxscore_total	=  20;
		private const int		def_savedata_ofs_maxchain_total	=  24;
		private const int		def_savedata_ofs_maxblock_total	=  28;
		/// <summary>
		/// The per-stage blocks use 72 - 32 = 40 bytes, which is def_pzl_max_stage (10) x 4, and
		/// 112 - 72 = 40 likewise. The block array starts at 112 and has 48 bytes before the
		/// collections at 160.
		/// </summary>
		private const int		def_savedata_ofs_maxscore_stage	=  32;
		private const int		def_savedata_ofs_maxchain_stage	=  72;
		private const int		def_savedata_ofs_maxblock_stage	= 112;
		/// <summary>
		/// The collections run from 160 to the end of the file at 224, which is 64 bytes for
		/// def_collections_max (10) entries.
		/// </summary>
		private const int		def_savedata_ofs_collections	= 160;
		private const int		def_normalmode_demo_stage_max	=   3;
		private const int		def_collections_max				=  10;
		/// <summary>
		/// 150 frames is 2.5 s at frhz = 60.
		/// </summary>
		private const int		def_collections_viewwait_time	= 150;
		/// <summary>
		/// Achievement IDs 0 to 9 make ten entries, the same count as def_collections_max.
		/// </summary>
		private const int		def_achievelist_firstplay			= 0;
		private const int		def_achievelist_stage3clr			= 1;
		private const int		def_achievelist_stage10clr			= 2;
		private const int		def_achievelist_1chains				= 3;
		private const int		def_achievelist_3chains				= 4;
		private const int		def_achievelist_1to6sequence		= 5;
		private const int		def_achievelist_erase10				= 6;
		private const int		def_achievelist_endless10000		= 7;
		private const int		def_achievelist_foundinputcheck		= 8;
		private const int		def_achievelist_onpurchase			= 9;
		/// <summary>
		/// This equals the last achievement ID, 9. loopsub_achievement_def_achieve_unlock_tiletop
		/// adds 2 to it, giving 11.
		/// </summary>
		private const int		def_achieve_top						= def_achievelist_onpurchase;

		//------------------------
		// ディレクトリ関連
		//------------------------
		private const int		frhz					=  60; //! フレームレート(Hz)
		/// <summary>
		/// 1000 / 60 = 16.666..., rounded to 16.67 ms per frame at frhz.
		/// </summary>
		private const float		frms					= 16.67f; //! フレームレート(ms)
		private const long		thread_alive_check_interval	= 10000L;
		/// <summary>
		/// Each directory ends in a slash, so appending a bare file name yields a full path.
		/// </summary>
		private const string	dir_img					= "/Application/data/img/"; //! 参照先ディレクトリ
		private const string	dir_font				= "/Application/data/font/"; //! 参照先ディレクトリ
		private const string	dir_snd					= "/Application/data/snd/"; //! 参照先ディレクトリ
		private const string	dir_save				= "/Documents/"; //! 保存先ディレクトリ
		private const string	dir_tmp					= "/Temp/"; //! 保存先ディレクトリ

		private const string	def_wallpaper_album		= "DORDAVIA001_WP";
		private const string	def_wallpaper_photo		= "DORDAVIA001_WP_#.jpg";
	
		//-------------------------
		// 背景エフェクト定数
		//-------------------------
		private const int		bg_efx_max		= 20; //! 背景エフェクト数

		//--------------------------
		// スレッド定数
		//--------------------------
		private const int		th_fileread_interval	= 50; //! 待ち間隔(ミリ秒)
		/// <summary>
		/// 20971520 bytes = 20 x 1024 x 1024, that is 20 MiB.
		/// </summary>
		private const int		th_fileread_bufsize		= 20971520;
		private const int		def_sound_player_max	= 8; //! サウンド用プレイヤーMAX

		//--------------------------
		// その他の定数
		//--------------------------
		private const int		def_infomsg_wait		= 45; //! INFO文表示時間の初期値
		/// <summary>
		/// At the slow step of 0.01 per frame, a change of 1.0 takes 100 frames, about 1.67 s. At
		/// the fast step of 0.2, it takes 5 frames.
		/// </summary>
		private const float		def_fadespeed_slow		= 0.01f;
		private const float		def_fadespeed_fast		= 0.2f;

		private const int		def_fid_cherrybomb		= 0;
		private const int		def_fid_huiji_p			= 1;

		//--------------------------
		// 座標定数
		//--------------------------
		private const int		def_pos_gpad_button_xofs= 25; //! 画面横合わせの時のオフセット値

		//--------------------------
		// info_msg 用テキストリスト
		//--------------------------
		private const int	def_infomsg_list_autosave_warning	=  0; //! オートセーブ用WARNING文
		/// <summary>
		/// The message-list IDs run from 0 to 13 without gaps, fourteen entries in all.
		/// </summary>
		private const int	def_infomsg_list_autosave_read_error=  1; //! オートセーブ初期化エラー時
		private const int	def_infomsg_list_autosave_initcancel=  2; //! オートセーブデータ初期化キャンセル時
		private const int	def_infomsg_list_autosave_initok	=  3; //! オートセーブデータ初期化成功時
		private const int	def_infomsg_list_autosave_initerror	=  4; //! オートセーブファイル作成失敗
		private const int	def_infomsg_list_autosave_write_error=  5; //! オートセーブ書き込みエラー
		private const int	def_infomsg_list_purchase			=  6; //! 機能解除確認文
		private const int	def_infomsg_list_savedata_clear		=  7; //! セーブデータリセット確認文
		private const int	def_infomsg_list_purchase_error		=  8; //! 機能解除失敗
		private const int	def_infomsg_list_purchase_ok		=  9; //! 機能解除成功
		private const int	def_infomsg_list_save_wallpaper		= 10; //! 壁紙保存確認文
		private const int	def_infomsg_list_save_wallpaper_error=11; //! 壁紙保存失敗
		private const int	def_infomsg_list_save_wallpaper_ok	= 12; //! 壁紙保存成功
		private const int	def_infomsg_list_save_wallpaper_wait= 13; //! 壁紙保存成功案内

		//--------------------------
		// 汎用テキスト定数
		//--------------------------
		private const int	def_txtval_lang_en				=  0; //! 言語定数 - 英語
		/// <summary>
		/// Text IDs run from 0 to 25 without gaps. The warning texts are split: warnings 1 to 7 are
		/// 8 to 14, and warnings 8 and 9 are 17 and 18, with the two purchase texts in between.
		/// </summary>
		private const int	def_txtval_lang_jp				=  1; //! 言語定数 - 日本語
		private const int	def_txtval_ok					=  2; //! 汎用テキスト定数 - OK
		private const int	def_txtval_cancel				=  3; //! 汎用テキスト定数 - CANCEL
		private const int	def_txtval_yes					=  4; //! 汎用テキスト定数 - YES
		private const int	def_txtval_no					=  5; //! 汎用テキスト定数 - NO
		private const int	def_txtval_notice1				=  6; //! リストの区切り用
		private const int	def_txtval_notice2				=  7; //! リストの区切り用
		private const int	def_txtval_warning1				=  8;
		private const int	def_txtval_warning2				=  9;
		private const int	def_txtval_warning3				= 10;
		private const int	def_txtval_warning4				= 11;
		private const int	def_txtval_warning5				= 12;
		private const int	def_txtval_warning6				= 13;
		private const int	def_txtval_warning7				= 14;
		private const int	def_txtval_purchase_title		= 15;
		private const int	def_txtval_purchase_text		= 16;
		private const int	def_txtval_warning8				= 17;
		private const int	def_txtval_warning9				= 18;
		private const int	def_txtval_purchase_ok			= 19;
		private const int	def_txtval_no_title				= 20;
		private const int	def_txtval_save_wallpaper		= 21;
		private const int	def_txtval_save_wallpaper_title	= 22;
		private const int	def_txtval_save_wallpaper_error	= 23;
		private const int	def_txtval_save_wallpaper_ok	= 24;
		private const int	def_txtval_save_wallpaper_wait	= 25;

		private const int infotext_lines = 64; //! infotextの行数。

		//-------------------------
		// スプライト数字関連
		//-------------------------
		private const int	def_spr_text_max	     = 64;
		/// <summary>
		/// The text slots fill 0 to 63 exactly, each top being the previous top plus its count:
		/// text 0 to 39, info text 40 to 59, cancel 60 and 61, OK 62 and 63. 62 + 2 reaches
		/// def_spr_text_max of 64.
		/// </summary>
		private const int	def_spr_text_top     = 0;
		private const int	def_spr_text_num     = 40;
		
		// INFOテキスト系文字列表示用
		private const int	def_spr_infotext_top	=40;
		private const int	def_spr_infotext_num	=20;
		
		// INFOテキストキャンセルボタン表示用
		private const int	def_spr_infotext_cancel_top	=60;	
		private const int	def_spr_infotext_cancel_num	=2;
		// INFOテキストOKボタン表示用
		private const int	def_spr_infotext_ok_top		=62;	
		private const int	def_spr_infotext_ok_num		=2;


		//-------------------------
		// ロード関数用
		//-------------------------
		private const int	loopsub_achievement_def_achieve_unlock_tiletop	= def_achieve_top + 2;

		//-------------------------
		// メインジョブ用
		//-------------------------
		private const int	mainjob_title_work_menulist_base	= 31;
		/// <summary>
		/// There are six menu entries, indexed 0 to 5 from normal mode to purchase.
		/// </summary>
		private const int	mainjob_title_work_menulist_max		=  6;
		private const int	mainjob_title_work_menulist_normalmode	=0;
		private const int	mainjob_title_work_menulist_endlessmode	=1;
		private const int	mainjob_title_work_menulist_achieve	= 2;
		private const int	mainjob_title_work_menulist_howtoplay	= 3;
		private const int	mainjob_title_work_menulist_option	=4;
		private const int	mainjob_title_work_menulist_purchase	=5;

		/// <summary>
		/// At 0.005 per frame, a scale change of 0.1 takes 20 frames.
		/// </summary>
		private const float	mainjob_title_work_menumulstep		= 0.005f;

		//========================================
		private const int	mainjob_title_work_menulist_hiscore_text	= 0;
		private const int	mainjob_title_work_menulist_chain_text		= 28;

//@@@ 学習元絵用

		private const int	def_mainjob_4_80_work_cgsample_text		= 0;
		private const int	def_mainjob_4_80_work_cgsample_none		=  1;

		/// <summary>
		/// Seven steps of 16 px give a full gauge 7 x 16 = 112 px wide. A level of 3 gives 48 px.
		/// </summary>
		private const int	def_loopsub_option_work_vol_max = 7; //! オプション用 - 最大音量の最大値
		private const float	def_loopsub_option_work_vol_ofs = 16f; //! オプション用 - 音量グラフの一単位あたりのピクセルサイズ


		//-------------------------
		// ゲームノーマルモード
		//-------------------------
		private const int	def_gmpzl_menus_trialend	= 21;
		private const int	def_gmpzl_menus_gameover	= 22;
		private const int	def_gmpzl_menus_stageclear	= 23;
		private const int	def_gmpzl_menus_pts			= 24;
		private const int	def_gmpzl_menus_chain		= 25;
		private const int	def_gmpzl_menus_newrecord	= 26;
		private const int	def_gmpzl_menus_start		= 27;
		private const int	def_gmpzl_menus_ready		= 30;
		private const int	def_gmpzl_menus_allclear	= 29;

		/// <summary>
		/// The three block kinds are 0 (none), 2 (dark) and 3 (normal). No name is given to 1.
		/// </summary>
		private const int	def_gmpzl_blocks_none		=0;
		private const int	def_gmpzl_blocks_normal		=3;
		private const int	def_gmpzl_blocks_dark		=2;

		// ゲーム内ブロック定数
		private const int	gmpzl_work_waku_anime_spd	= 10;

		// ゲーム内メッセージ定数
		private const float	def_gmpzl_work_msg_mulspd	=  0.05f;
		/// <summary>
		/// The message scale moves between 0.5 and 1.2 at 0.05 per frame, so a full sweep takes
		/// (1.2 - 0.5) / 0.05 = 14 frames, about 0.23 s at frhz.
		/// </summary>
		private const float	def_gmpzl_work_msg_mulmax	=	1.2f;
		private const float	def_gmpzl_work_msg_mulmin	=	0.5f;
		private const float	def_gmpzl_work_msg_alpmul1  =   2.0f;
		private const float	def_gmpzl_work_msg_alpmul2  =   5.0f;

		// BONUS用の値
		private const int		gmpzl_work_time_cntspd	=	75;
		/// <summary>
		/// 10000 x 10 = 100000 blocks.
		/// </summary>
		private const int		gmpzl_work_usedblk_max	=	10000*10;

		/// <summary>
		/// The active block scale moves between 0.8 and 0.9 at 0.005 per frame, so going end to end
		/// takes 20 frames.
		/// </summary>
		private const float		def_gmpzl_work_now_mulspd	=  0.005f;
		private const float		def_gmpzl_work_now_mulmax	=	0.9f;
		private const float		def_gmpzl_work_now_mulmin	=	0.8f;
		private const float		def_gmpzl_work_now_muloya	=	0.4f;
		private const int		def_gmpzl_work_now_drop_addpts		=  1;
		private const int		def_gmpzl_work_now_drop_mincnt		=  6;

		// 20121227 数字相対配置方式で作り直したのよ。
		private const int	def_gmpzl_work_numspr_hiscore	=0;
		private const int	def_gmpzl_work_numspr_level		=1;
		private const int	def_gmpzl_work_numspr_total		=2;
		private const int	def_gmpzl_work_numspr_maxchain	=3;
		private const int	def_gmpzl_work_numspr_time		=4;
		private const int	def_gmpzl_work_numspr_stgscr	=5;
		private const int	def_gmpzl_work_numspr_tgtscr	=6;
		private const int	def_gmpzl_work_numspr_nowpts	=7;
		private const int	def_gmpzl_work_numspr_nowchain	=8;
		private const int	def_pzl_field_width	= 6; //! 横方向ブロック数
		private const int	def_pzl_field_height= 6; //! 縦方向ブロック数
		/// <summary>
		/// The buffer adds 2 columns and 3 rows to the field: 6 + 2 = 8 wide and 6 + 3 = 9 high.
		/// Its indices run 0 to 7 across and 0 to 8 down, while the visible field stays 6 x 6.
		/// </summary>
		private const int	def_pzl_field_buf_w	= def_pzl_field_width  + 2; //! フィールドバッファ：横方向 //!&1
		private const int	def_pzl_field_buf_h	= def_pzl_field_height + 3; //! フィールドバッファ：縦方向 //!&1

		private const int	def_pzl_startpos_x	= 3; //!&1 ２より３にした方がsetnext実施と足音が早く済む
		/// <summary>
		/// The start point x 3, y 1 lies inside the 8 x 9 buffer.
		/// </summary>
		private const int	def_pzl_startpos_y	= 1; //! 親の開始ブロック位置Y //!&1
		private const int	def_pzl_start_rot	= 2; //! 親の開始ブロック回転

		/// <summary>
		/// 10 stages x 4 bytes exactly fill each 40-byte per-stage save block that starts at offset
		/// 32 or 72.
		/// </summary>
		private const int	def_pzl_max_stage	= 10; //! ステージ数。呼び元と合わせてるの。ページ数なのパッケージ初。変えるとセーブデータが壊れるの。
		private const int	def_pzl_max_level	= 20; //! レベル数。


		//-------------------------
		// ゲームPZLモード用
		//-------------------------

		// 外部参照されてます(result/autoplay)
		public static volatile bool flag_onrestored;


		//==============================================================================
		// 変数定義

		// プロジェクト関連
		private static volatile GraphicsContext			graphics; //! グラフィックスコンテキスト
		private static volatile Scene					scene; //! M2Dシーン

		/// <summary>
		/// These screen-size values are volatile floats. Each read sees the latest write, but a
		/// group of them updated together can be seen half changed.
		/// </summary>
		private static volatile float	scene_w; //! スプライト画面サイズ幅
		private static volatile float	scene_h; //! スプライト画面サイズ高
		private static volatile float	scene_s; //! スプライト画面サイズ比率
		private static volatile float	scene_ox;//! スプライト画面サイズ補正X
		private static volatile float	scene_oy;//! スプライト画面サイズ補正Y
		private static volatile float	base_w; //! スプライト仮サイズ幅
		private static volatile float	base_h; //! スプライト仮サイズ高
		private static volatile float	base_cx; //! スプライト仮サイズ中央
		private static volatile float	base_cy; //! スプライト仮サイズ中央

		/// <summary>
		/// spr and ti are not volatile, unlike most of the fields shared with threads here.
		/// </summary>
		private static SpriteTile[]		spr; //! スプライト
		private static TextureInfo[]	ti;		// @@@ 20121217 private

		private static SpriteTile[]		spr2; //! スプライト
		private static SpriteList		sprlist2; // @@@ 容量をケチるのです

		/// <summary>
		/// The spr3pear_ values are stored as separate arrays, some one-dimensional and some
		/// two-dimensional. A pear's data is spread across all of them.
		/// </summary>
		private static SpriteTile[]		spr3; //! GRT用スプライト
		private static SpriteList		sprlist3; // @@@ 容量をケチるのです
		private static bool[]			spr3pear_sw; //! GRT-洋ナシON OFF
		private static bool[]			spr3pear_lg; //! GRT-洋ナシ大小フラグ
		private static bool[]			spr3pear_zs; //! GRT-洋ナシ増減制御フラグ
		private static int[]			spr3pear_kt; //! GRT-蹴たぐり発動SW
		private static int[]			spr3pear_px; //! GRT-洋ナシX座標
		private static int[]			spr3pear_py; //! GRT-洋ナシY座標
		private static int[]			spr3pear_w;  //! GRT-サイズ幅
		private static int[]			spr3pear_h;  //! GRT-サイズ高
		private static int[]			spr3pear_col;//! GRT-カラー
		private static int[]			spr3pear_num;//! GRT-洋ナシ番号
		private static int[,]			spr3pear_val;//! GRT-洋ナシ制御値
		private static float[,]			spr3pear_mul;//! GRT-拡大率
		private static float[,]			spr3pear_mulofs;//! GRT-拡大率
		private static int[,]			spr3pear_dly;//! GRT-洋ナシ待機時間

		// スプライトシート
		private static volatile int		def_spr_input_check;	//! ゲームパッドチェック枠４用
		private static volatile int		def_spr_input_check_vals;		 // @@@ 20121221
		private static volatile int		def_spr_dordavia_logo;		//! ECLロゴ
		private static volatile int		def_spr_fonts_notice;	//! フォント説明
		private static volatile int		def_spr_title_logo;		//! タイトルロゴ
		private static volatile int		def_spr_title_chara1;	//! タイトル小人1組
		private static volatile int		def_spr_title_verinfo;	//! バージョン番号
		private static volatile int		def_spr_title_menu;		//! メニュー関連
		private static volatile int		def_spr_menu_hiscore;	//! メニュー内HISCORE用
		private static volatile int		def_spr_menu_chain;
		private static volatile int		def_spr_howtoplay;			//! HOWTOPLAY用	
		private static volatile int		def_spr_achieve_listtop;	//! 実績一覧用
		private static volatile int		def_spr_achieve_cgsample;	//! サンプルCG（実績）
		private static volatile int		def_spr_achieve_cgtext;		//! サンプルCG説明文（実績）
		private static volatile int		def_spr_achieve_title;		//! 実績枠
		
		// Pzl側スプライト
		private static volatile int		def_spr_pzl_field;
		private static volatile int		def_spr_pzl_waku;
		private static volatile int		def_spr_pzl_nextblk;
		private static volatile int		def_spr_pzl_nowblk;
		private static volatile int		def_spr_pzl_msg;
		private static volatile int		def_spr_pzl_pts;
		private static volatile int		def_spr_pzl_chain;
		private static volatile int		def_spr_pzl_blocks;
		
		// スプライトパラメータ
		private static volatile int[]	def_pos_info_waku;//! INFOテキスト背景枠

		private static int[]			def_pos_achieve_unlock;	//! 実績 - 出現時の表示

		/// <summary>
		/// The option position arrays stay null until they are created.
		/// </summary>
		private static int[]			def_pos_option_waku;	//! オプション枠
		private static int[]			def_pos_option_bar;		//! オプション枠
		private static int[]			def_pos_option_icon;	//! オプション枠

		private static int[]			def_pos_title_logo	;//! タイトルロゴ
		private static int[]			def_pos_title_chara1;//! タイトル小人1組
		private static int[]			def_pos_title_verinfo;//! バージョン番号
		private static int[]			def_pos_menu		;//! スタートボタンの位置。
		private static int[]			def_pos_menu_hiscore1;
		private static int[]			def_pos_menu_hiscore2;
		private static int[]			def_pos_menu_chain1;
		private static int[]			def_pos_menu_chain2;
		private static int[]			def_pos_howtoplay;	//! HOWTOPLAYのいちってことで。
		private static int[]			def_pos_achieve_list;
		private static int[]			def_pos_achieve_cgsample;
		private static int[]			def_pos_achieve_cgtext;
		private static int[]			def_pos_achieve_title;

		// Pzl側スプライトパラメータ
		private static int[]			def_pos_pzl_waku;	//! 枠フィールドのちんまり位置
		private static int[]			def_pos_pzl_field_bg;	//! フィールド地面のちんまり位置
		private static int[]			def_pos_pzl_field;	//! フィールドのちんまり位置
		private static int[]			def_pos_pzl_nextblk;//! 次ブロックのちんまり位置
		private static int[]			def_pos_pzl_num_hiscore;
		private static int[]			def_pos_pzl_num_total;
		private static int[]			def_pos_pzl_num_maxchain;
		private static int[]			def_pos_pzl_num_level;
		private static int[]			def_pos_pzl_num_time;
		private static int[]			def_pos_pzl_num_stgscr;
		private static int[]			def_pos_pzl_num_tgtscr;

		/// <summary>
		/// The message positions come in pairs: one array for the position and one with the _wh
		/// suffix for each message.
		/// </summary>
		private static int[]			def_pos_pzl_msg_ready;
		private static int[]			def_pos_pzl_msg_ready_wh;
		private static int[]			def_pos_pzl_msg_start;
		private static int[]			def_pos_pzl_msg_start_wh;
		private static int[]			def_pos_pzl_msg_gameover;
		private static int[]			def_pos_pzl_msg_gameover_wh;
		private static int[]			def_pos_pzl_msg_stageclear;
		private static int[]			def_pos_pzl_msg_stageclear_wh;
		private static int[]			def_pos_pzl_msg_trialend;
		private static int[]			def_pos_pzl_msg_trialend_wh;
		private static int[]			def_pos_pzl_msg_allclear;
		private static int[]			def_pos_pzl_msg_allclear_wh;

		private static int[]			def_pos_pzl_msg_pts;
		private static int[]			def_pos_pzl_num_pts;
		private static int[]			def_pos_pzl_msg_chain;
		private static int[]			def_pos_pzl_num_chain;
		
		// @@@ このまま置いてしまうのです
		private static spr_files		nowloading_sprf;
		private static string[]			wallpaper_filelist;

		// @@@ こいつをスレッドが読むの
		private static volatile spr_files[]		sprf_filelist;	// @@@ spr_files p[] を置く時間帯は健全であることが保証されるの
		private static volatile int[]			sprf_readlist_1;

		//----------------------
		// カラー
		//----------------------
		private static Vector4			def_colors_black;
		private static Vector4			def_colors_white;
		private static Vector4			def_colors_pink;
		private static Vector4			def_colors_red;
		private static Vector4			def_colors_lightblue;

		//-------------------------
		// カラーバー
		//-------------------------
		private static volatile int	def_colorbar_black;
		private static volatile int	def_colorbar_blue;
		private static volatile int	def_colorbar_red;
		private static volatile int	def_colorbar_magenta;
		private static volatile int	def_colorbar_green;
		private static volatile int	def_colorbar_cyan;
		private static volatile int	def_colorbar_yellow;
		private static volatile int	def_colorbar_white;

		//-------------------------
		// バーチャルゲームパッド
		//-------------------------
		private static gpad_set	gpad_up;
		private static gpad_set	gpad_down;
		private static gpad_set	gpad_left;
		private static gpad_set	gpad_right;
		private static gpad_set	gpad_maru;
		private static gpad_set	gpad_batsu;
		private static gpad_set	gpad_sankaku;
		private static gpad_set	gpad_shikaku;
		private static gpad_set	gpad_start;
		private static gpad_set	gpad_select;
		private static gpad_set	gpad_yes;
		private static gpad_set	gpad_no;
		private static gpad_set	gpad_lever;						//! アナログスティック格納用

		private static volatile int	gpad_lev_old;

		/// <summary>
		/// Only the reference to this two-dimensional array is volatile, not its cells.
		/// </summary>
		private static volatile int[,] inputcheck_work;
		private static int[]		gpad_keycode_buf;
		/// <summary>
		/// Both positions start at 0.
		/// </summary>
		private static int			gpad_keycode_buf_r;
		private static int			gpad_keycode_buf_w;

		//----------------------
		// セーブデータ
		//----------------------
		private static volatile SaveData		savedata;				//! セーブデータ
		/// <summary>
		/// savesys_sw and its three sub fields are separate volatile ints. A reader can see some of
		/// them updated and others not yet.
		/// </summary>
		private static volatile int		savesys_sw;		// @@@ スレッドから読めるってのはこれでよかったかしらん
		private static volatile int		savesys_sub1;
		private static volatile int		savesys_sub2;
		private static volatile int		savesys_sub3;
		private static volatile int		savedata_initread;		//! セーブデータ読み込みフラグ
		
		/// <summary>
		/// The purchase fields are each volatile on their own, so nothing groups purchase_sts,
		/// purchase_ok and purchase_price into one consistent update.
		/// </summary>
		private static volatile string[]	def_purchase_label;				//! 製品情報 セーブデータ内呼び名
		private static volatile InAppPurchaseDialog	purchaseDialog;				//! 購入ダイアログ
		private static volatile int			purchase_work_sw;	// @@@ 20121211 スレッドで矛盾生じると困ります
		private static volatile int			purchase_work_job;	// @@@ 20121211 スレッドで矛盾生じると困ります
		private static volatile int			purchase_sts;		//! 購入状況
		private static volatile int			purchase_ok;		//! 購入OK
		private static volatile int			purchase_ok_dbg;	// @@@ 購入情報取得できない時、0のままもまずいかと
		private static volatile string		purchase_price;		// @@@ 20121211 スレッドで矛盾生じると困ります
		

		//----------------------
		// collections
		//----------------------
		private static int[]	work_collections_flag;
		private static int	work_collections_viewwait;
		private static float	work_collections_viewctl1;
		private static float	work_collections_viewctl2;
		private static int		work_collections_viewsw;

		//----------------------
		// カウント関連
		//----------------------
		private static int		mainjob;				//メインジョブ番号。
		private static int		subjob;					//サブジョブ番号。

		/// <summary>
		/// The int counters and the float counters are independent sets, and all of them start at
		/// 0.
		/// </summary>
		private static int		jobcnt0;				//ジョブ0カウンタ。
		private static int		jobcnt1;				//ジョブ1カウンタ。
		private static int		jobcnt2;				//ジョブ2カウンタ。
		private static int		jobcnt3;				//ジョブ3カウンタ。
		private static int		jobcnt4;				//ジョブ4カウンタ。

		/// <summary>
		/// Float counterparts of jobcnt0 to jobcnt4. They are not tied to the int values.
		/// </summary>
		private static float	jobcnt0f;				//ジョブ0カウンタ。
		private static float	jobcnt1f;				//ジョブ1カウンタ。
		private static float	jobcnt2f;				//ジョブ2カウンタ。
		private static float	jobcnt3f;				//ジョブ3カウンタ。
		private static float	jobcnt4f;				//ジョブ4カウンタ。

		private static Random	rnd;					//!< 乱数

		private static long		jobcnt0l;		// @@@

		private static int		nmicnt; // 病気予防

		/// <summary>
		/// The explicit false is the same as the default value of a static bool.
		/// </summary>
		private static bool		on_game_playing = false; // @@@ 20121226 小ネタチェック用


		//-------------------------
		// 背景エフェクト
		//-------------------------
		private static int		bg_efx_sw; //! 背景エフェクト文字用フラグ
		private static int[]	bg_efx_flg; //! 背景エフェクト文字用表示フラグ（0：解除、1:登録、2：解除）
		private static float[]	bg_efx_mul; //! 背景エフェクト文字拡大率
		private static float[]	bg_efx_tgt; //! 背景エフェクト文字拡大率ターゲット
		private static int[]	bg_efx_rot; //! 背景エフェクト文字回転
		private static float[]	bg_efx_spd; //! 背景エフェクト文字表示速度

		//---------------------------
		// ファイル読み込みスレッド
		//---------------------------
		private static volatile System.Threading.Thread	th_fileread; //! ファイル読み込みスレッド
		/// <summary>
		/// The thread's request flag, file count and file number are separate volatile ints. Each
		/// can change between two reads of another.
		/// </summary>
		private static volatile int						th_fileread_req;//! ファイル読み込みスレッド：依頼フラグ
		private static volatile int						th_fileread_num;//! ファイル読み込みスレッド：連続して読み込むファイル数
		private static volatile int						th_fileread_fn;//! ファイル読み込みスレッド：ファイル番号（かわいこちゃん）
		private static volatile System.IO.FileStream	th_fileread_fs;//! ファイル読み込みスレッド：読み込みストリームハンドル
		private static volatile byte[]					th_fileread_buf;//! ファイル読み込みスレッド：読み込みバッファ
		/// <summary>
		/// The loadsys_jc0 to loadsys_jc4 fields have the same count as jobcnt0 to jobcnt4.
		/// </summary>
		private static volatile int						loadsys_sw;
		private static volatile int						loadsys_endreq;
		private static volatile int						loadsys_num;
		private static volatile int						loadsys_idx;
		private static volatile int						loadsys_mjob;
		private static volatile int						loadsys_sjob;
		private static volatile int						loadsys_jc0;
		private static volatile int						loadsys_jc1;
		private static volatile int						loadsys_jc2;
		private static volatile int						loadsys_jc3;
		private static volatile int						loadsys_jc4;

		//-----------------------------
		// サウンドスレッド
		//-----------------------------
		private static volatile SndDriv					th_snd;		//! サウンド用プレイヤー

		//-----------------------------
		// info_msg処理
		//-----------------------------
		private static volatile int						infomsg_wait_cnt; //! メッセージ用カウンタ
		private static volatile int						infomsg_wait_nlmode; //! NowLoading表示フラグ
		private static volatile int						infomsg_wait_nlsw; //! NowLoading表示時間フラグ
		private static volatile int						infomsg_wait_rtnmj_y; //! YESで戻るメインジョブ番号
		private static volatile int						infomsg_wait_rtnsj_y; //! YESで戻るサブジョブ番号
		private static volatile int						infomsg_wait_rtnmj_n; //! NOで戻るメインジョブ番号
		private static volatile int						infomsg_wait_rtnsj_n; //! NOで戻るサブジョブ番号
		private static volatile int						infomsg_wait_rtnsts; //! 終了後状態戻し
		private static volatile int						infomsg_wait_msgidx; //! INFOメッセージ
		private static volatile int						infomsg_wait_sw; //! INFO表示フラグ
		private static volatile int						infomsg_wait_enable_mainjob; //! 表示許可メインジョブ番号
		private static volatile int						infomsg_wait_exit_req; //! info_msg終了依頼




		//-----------------------
		// オプションウィンドウ
		//-----------------------
		// お掃除する時は必ずinfomsgで連動しているか確認してね。
		// @@@ このまま置いてしまうのです。片方が立って、片方がスレッド走っている時に
		// @@@ 止まるなんてことはありえないって
		//----------------------
		private static volatile int						optionwindow_sw; //! infomsg連動
		private static volatile int						optionwindow_enable_mainjob; //! infomsgと連動。
		private static volatile int						optionwindow_sel; //! 　選択中のオプション


		//----------------------
		// マージドテクスチャ
		//----------------------
		private static PzlMerge				th_mergetex; //! マージテクスチャ


		//-----------------------------
		// NowLoading
		//-----------------------------
		private static int[,]				nowloading_pos;
		private static TextureInfo			nowloading_ti;			//!<ロード用テクスチャ情報
		private static int					nowloading_mode; //! 1でNowLoadingすんの。2でinfomsgと連動だから同じじゃないのよ。
		private static int					nowloading_sw; //!NowLoading SW  (@@@ 20121214 オヤー？)
		private static int					nowloading_val; //! action counter
		private static int					nowloading_cnt; //! control counter
		private static int					nowloading_delaysw; // @@@
		
		// ブラインド＝暗転ちゃん。
		private static int					blind_sw;
		private static float				blind_val;
		private static float				blind_spd;
		
		// @@@ VER.1.01 追加 選択言語の中身が HOWTOPLAY読み込み判定より後ろにいたため復元
		//----------------------
		// テキストスプライト用
		//----------------------
		// 言語情報
		private static int				nowlang;

		// yesno描画用 
		private static int				yesnopos;
	
		// ゲームパッドチェック文字列）
		private static int				gpadlang;
		/// <summary>
		/// The gamepad-check strings form a two-dimensional table. gpadlang holds its own language
		/// value, separate from nowlang.
		/// </summary>
		private static string[,]		gpadlang_str;
		/// <summary>
		/// Only the array references are volatile, not the Font objects in them.
		/// </summary>
		private static volatile Font[]	fontdat;
		private static volatile string[] fontfile;			//! フォント
		private static string[]			fontfile_url;

		// フォント
		private static FontStyle[]		fontstyle;
		/// <summary>
		/// Font size, offsets and height are kept in separate arrays next to fontstyle.
		/// </summary>
		private static int[]			fontsize;
		private static int[]			fontofsx;
		private static int[]			fontofsy;
		private static int[]			fontheight;		
		
		
		// YESNO用
		private static int[,]			gpadlang_tex_yes;
		private static int[,]			gpadlang_tex_no;
		private static int[,]			def_pos_gpad_ok;
		private static int[,]			def_pos_gpad_ok_yn;
		private static int[,]			def_pos_gpad_cancel_yn;
		
		
		//-----------------------
		// infomsg定義
		//-----------------------
		private static string			infomsg_replace_str_albumname;		// @@@
		private static string			infomsg_replace_str_photoname;		// @@@

		//-----------------------
		// info用テキスト
		//-----------------------
		private static string[,]		res_text;
		private static int[,]			infomsg_list;
		private static int				infomsg_list_max;
		private static int[,]			def_pos_text;

		// テキストウィンドウ
		private static volatile Label[]			infotext;

		//--------------------------
		// メインジョブループ関数内処理
		//--------------------------
		private static int				loopsub_achievement_def_achieve_unlock_idx;	//! ゲーム実績解除スプライト番号

		//--------------------------
		// タイトルで使用する分
		//--------------------------
		private static int[,]			mainjob_title_work_menulist;
		/// <summary>
		/// Menu scale values, one float per menu entry, stepped by mainjob_title_work_menumulstep.
		/// </summary>
		private static float[]			mainjob_title_work_menumul;
		private static TextureInfo		mainjob_title_work_tex;	//!<文字列描画用テクスチャ
		private static int				mainjob_title_work_menuidx;

		//---------------------------
		// GG以降の画面
		//---------------------------
		private static int				mainjob4_sub;

		//---------------------------
		// ファイル読み込みサブジョブ
		//---------------------------
		private static int[,]			def_mainjob_4_80_work_cgsample_tile;

//@@@ 学習元絵用

		private static float[]			mainjob_4_80_work_mul;
		private static float[]			mainjob_4_80_work_mulspd;
		private static int				mainjob_4_80_work_title_rot;
		private static int				mainjob_4_80_work_nowsel;
		private static int				mainjob_4_80_work_waitcnt;

		/// <summary>
		/// A second worker thread with its own volatile status, selection and album, photo and base
		/// strings.
		/// </summary>
		private static volatile System.Threading.Thread	mainjob_4_80_work_thread;
		private static volatile int		mainjob_4_80_work_thread_rtnsts;
		private static volatile int		mainjob_4_80_work_thread_sel;
		private static volatile string	mainjob_4_80_work_thread_album;
		private static volatile string	mainjob_4_80_work_thread_photo;
		private static volatile string	mainjob_4_80_work_thread_base;

		//----------------------------
		// Option-Menu-Window用
		//----------------------------
		private static int[]			def_loopsub_option_work_vol; //! オプション用 - 音量段階テーブル
		private static int				loopsub_option_work_vol_changes; //! オプション用 - 変更可
		private static int[]			loopsub_option_work_vol_num; //! オプション用 - 音量番号



		//--------------------------
		// ゲームノーマルモードPzl
		//--------------------------
		private static int[]			def_gmnpzl_sprf_readlist;
		private static int				gmpzl_work_waku_anime;
		private static int				gmpzl_work_waku_anime_cnt;
		private static bool				gmpzl_work_blk_anime_sw;

		/// <summary>
		/// Message animation state: a scale factor, a position, and a current and original size.
		/// </summary>
		private static int				gmpzl_work_msg_mode;
		private static float			gmpzl_work_msg_mul;
		private static float			gmpzl_work_msg_mulspd;
		private static int				gmpzl_work_msg_px;
		private static int				gmpzl_work_msg_py;
		private static int				gmpzl_work_msg_w;
		private static int				gmpzl_work_msg_h;
		private static int				gmpzl_work_msg_w_org;
		private static int				gmpzl_work_msg_h_org;

		// ブロック定数
		private static float			gmpzl_work_blk_w;
		private static float			gmpzl_work_blk_h;

		// ゲーム内変数
		private static int				gmpzl_work_hiscore;// ※gmpszl_stgdata_mk2まで嬲らない系数値だから、newrecordでブロック合計には入れない
		private static int				gmpzl_work_nowlevel;// ※発動時点
		private static int				gmpzl_work_total;// ※newrecordでブロック合計に入れない
		private static int				gmpzl_work_maxchain;// ※newrecordで合算するからね
		private static int				gmpzl_work_blk_nowchain; // この行の通り
		private static int				gmpzl_work_blk_nowerase; // この行の通り
		private static int				gmpzl_work_blk_nowerase_animcnt;
		private static int				gmpzl_work_blk_nowerase_animtone;
		private static int				gmpzl_work_blk_nowerase_pricnt; // @@@ 消えブロック表示カウンタ

		/// <summary>
		/// Points scored, points passed and target points are held separately.
		/// </summary>
		private static int				gmpzl_work_nowpts;	// この時間作ったスコアでStgチェックに使う
		private static int				gmpzl_work_stgscr; // 達成点数。画面で見える通過点数。ロードで出すから初期値放棄・トータルと一緒。
		private static int				gmpzl_work_tgtscr; // 目標点数。
		private static int				gmpzl_work_time;
		private static int				gmpzl_work_time_cnt;
		/// <summary>
		/// Counts blocks used. gmpzl_work_usedblk_max caps it at 100000.
		/// </summary>
		private static int				gmpzl_work_usedblk;// ブロック使用数。空決定ブロック不能＝ゲームオーバー条件。
		private static int				gmpzl_work_old_oya;// ※前回の配置
		private static int				gmpzl_work_old_ko;// ※前回の配置
		private static int				gmpzl_work_next_oya;// ※次回の配置。読み込みバッファから持ってきて置くのよ。もしくはNextマーク。
		private static int				gmpzl_work_next_ko;// ※次回の配置
		private static bool				gmpzl_work_next_oyakochg;// ※多段階演出用
		private static bool				gmpzl_work_setnow_skip;// 3点阻止などで登場中止の時の抜け用

		// 現在の動的変数
		private static int				gmpzl_work_now_oya;// ※今回の配置位置取得用
		private static int				gmpzl_work_now_ko;// ※今回の配置位置取得用
		private static int				gmpzl_work_now_dropcnt;// 落下枚数カウンタ。１．３後加えなくちゃ。
		private static float			gmpzl_work_now_drop_yofs;
		private static int				gmpzl_work_now_x;
		private static int				gmpzl_work_now_y;
		private static int				gmpzl_work_now_rot;
		private static float			gmpzl_work_now_mul;
		private static float			gmpzl_work_now_mulspd;
		
		// ゲーム内時間計測ストップウォッチ
		private static System.Diagnostics.Stopwatch	gmpzl_sw1; // ホチキス制御用
		private static System.Diagnostics.Stopwatch	gmpzl_sw2; // @@@ 念のためね。ゲームノーマルの概算で済む所（遊んだ時間取る時はsw1をね）

		// 現在のゲームモード（0:不明、1:ゲームノーマルモード、2：ゲームエンドレスモード、3：ゲームデマンドモード
		private static int				gmpzl_now_game_mode;

		// PZLゲーム終了時の待ち状況
		private static int				gmpzl_now_endwait;

		// ブロック組み合わせ関数からごっそり持ってきました。
		// ブロック組み合わせ作成用の配置作成テーブル
		private static int				def_gmpzl_rnd_table_max;
		private static int[]			gmpzl_rnd_table;
		private static int[]			gmpzl_rnd_table_cnt;

		// ゲーム内達成フラグ
		private static bool				gmpzl_chkflg_1chain;
		private static bool				gmpzl_chkflg_3chain;
		private static bool				gmpzl_chkflg_10erase;
		private static bool				gmpzl_chkflg_1to6;
		private static bool				gmpzl_chkflg_100k;

		//--------------------------------
		// ゲームスコアブロック消去対象数
		private static int[]			def_pzl_point_block;
		//--------------------------------
		// ゲームスコア連鎖不問全消し
		private static int[]			def_pzl_point_chain;
		//--------------------------------
		// 音声演出用連鎖
		private static int[]			def_pzl_point_chainvoice;
		//--------------------------------
		// ブロック落下速さ一覧
		private static float[]			def_pzl_drop_speed;
		//--------------------------------
		// 通過スコア
		private static int[]			def_pzl_stage_target;
		//--------------------------------
		// ブロック落下数の指定
		private static int[]			def_pzl_lup_blocks;
		//--------------------------------
		// ブロック回転定義
		private static int[,]			def_pzl_block_rot;

		//===========================
		// メインフィールド
		// ※スレッドで見るから平の配列で作らなくっちゃ。
		//===========================
		private static AppMain.st_pzl_buffer[][]	pzl_buf;	// @@@ とどまる予定
		private static AppMain.st_pzl_buffer[][]	pzl_initbuf;

		/// <summary>
		/// Keeping the handler in a field keeps that delegate reachable, so the same instance can
		/// be passed again later, for example to remove it from the event.
		/// </summary>
		private static SystemEvents.RestoredEventHandler	onrestored_handler; //! デリゲート変数として見えないといけないのです
	}
}
