/*
 * Loads the startup textures, applies saved settings and builds the persistent scene sprites, as a
 * state machine keyed on subjob where each call performs one step and returns. Every file read
 * goes through case 1: the step sets th_fileread_num, and for texture reads th_fileread_fn, raises
 * th_fileread_req, stores its resume state in jobcnt3 and jumps to 1. Case 1 returns until the
 * request leaves values 1 and 2. After the reads come waits on the sound thread, the purchase
 * check and the texture merge; then case 22 builds the sprites once nowloading_sw is back to 0 and
 * switches the main job.
 */
using System;
using System.Threading;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace proj_torlazo
{
	/// <summary>
	/// アプリ：メイン
	/// </summary>
	public partial class AppMain
	{
		//--------------------------------------
		/// <summary>
		/// メインジョブ：INIT：ファイル読み込み
		/// </summary>
		private static void mainjob_iniread()
		{
			// Loop counter shared by the collections loop and every sprite loop below.
			int i;
			switch( subjob )
			{
				case 0:
					// Holds the start time in ticks here; case 5 overwrites it with the elapsed
					// ticks (100 ns units) for the log line.
					jobcnt0l = System.DateTime.Now.Ticks;
					System.Console.WriteLine( "Init file read Start = 0" );

					nowloading_mode = 0;
					nowloading_val = 0;
					nowloading_cnt = 0;
					// Case 21 later sets this switch to 9, and the sprite build at the end runs
					// only after it reads 0 again.
					nowloading_sw = 1;

					// Read number 0 is issued with no file name set, and case 1 resumes at case 2
					// once it completes.
					th_fileread_num = 0;
					th_fileread_req = 1;
					jobcnt3 = 2;
					subjob = 1;
					return;
				case 1:
					// Values 1 and 2 of th_fileread_req count as busy; any other value ends the
					// wait and jumps to the state saved in jobcnt3.
					if( th_fileread_req == 1 || th_fileread_req == 2 ) return;

					subjob = jobcnt3;
					return;
				case 2:
					Sce.PlayStation.Core.Input.GamePadData sce_pad;
					sce_pad = Sce.PlayStation.Core.Input.GamePad.GetData( 0 );
					// Holding Up and Square together at this point flips language, pad layout and
					// yes/no placement with XOR 1, so each stays within 0 and 1; nowloading_mode =
					// 1 records that the swap happened.
					if( ( sce_pad.Buttons & Sce.PlayStation.Core.Input.GamePadButtons.Up ) != 0 &&
						( sce_pad.Buttons & Sce.PlayStation.Core.Input.GamePadButtons.Square ) != 0 )
					{
						nowlang ^= 1;
						gpadlang ^= 1;
						yesnopos ^= 1;
						nowloading_mode = 1;
					}

					// jobcnt0 indexes sprf_readlist_1, and jobcnt4 is the state entered after the
					// last entry (90, the sound wait).
					jobcnt0 = 0;
					jobcnt1 = sprf_readlist_1.Length;
					jobcnt4 = 90;
					subjob = 3;
					return;
				case 3:
					// Read number 1 loads one texture file, picked by the list entry, into
					// th_fileread_buf, and case 4 then consumes it.
					th_fileread_num = 1;
					th_fileread_fn = sprf_readlist_1[jobcnt0];
					th_fileread_req = 1;
					jobcnt3 = 4;
					subjob = 1;
					return;
				case 4:
					// The file's id is the index for both ti and sprf_filelist, and the texture is
					// cut into an xcnt by ycnt tile grid; for example xcnt 4 and ycnt 2 give eight
					// tiles addressed by TileIndex2D.
					ti[ sprf_readlist_1[jobcnt0] ] = new TextureInfo( new Texture2D( th_fileread_buf, false ), new Vector2i( sprf_filelist[ sprf_readlist_1[jobcnt0] ].xcnt, sprf_filelist[ sprf_readlist_1[jobcnt0] ].ycnt ) );
	
					// A read number 2 request is made after the texture has been built from the
					// buffer, and case 5 advances once it completes.
					th_fileread_num = 2;
					th_fileread_req = 1;
					jobcnt3 = 5;
					subjob = 1;
					return;
				case 5:
					jobcnt0++;
					// Loops back to case 3 for the next entry until all of sprf_readlist_1 has
					// been read.
					if( jobcnt0 < sprf_readlist_1.Length )
					{
						subjob = 3;
					}
					else
					{
						jobcnt0l = System.DateTime.Now.Ticks - jobcnt0l;
						System.Console.WriteLine( "Init file read End = " + jobcnt0l );
	
						gc_exec( false );
						
						// jobcnt4 was set to 90 in case 2, so the machine moves on to the
						// sound-thread wait.
						subjob = jobcnt4;

						System.Console.WriteLine( "Wait th_snd init." );
					}
					return;
				case 90:
					System.Threading.Thread.Sleep(1);
					// Sleeps 1 ms per call and stays here until the sound thread reports status 2.
					if( th_snd.get_thread_sts() != 2 ) return;

					System.Console.WriteLine( "Wait th_snd init - Ok" );

					// When the save data was read at start-up, its four volume bytes go to the
					// sound thread with false as the second argument; otherwise
					// init_soundvolume(false) sets the volumes instead.
					if( savedata_initread == 1 )
					{
						System.Console.WriteLine( "Init Volumes - Read ok." );
						System.Console.WriteLine( "Init Volumes - MASTER = " + savedata.get_byte( def_savedata_ofs_vol_master ) );
						System.Console.WriteLine( "Init Volumes - BGM = " + savedata.get_byte( def_savedata_ofs_vol_bgm ) );
						System.Console.WriteLine( "Init Volumes - SE = " + savedata.get_byte( def_savedata_ofs_vol_se ) );
						System.Console.WriteLine( "Init Volumes - VOICE = " + savedata.get_byte( def_savedata_ofs_vol_voice ) );
						th_snd.set_vol_master( savedata.get_byte( def_savedata_ofs_vol_master ), false );
						th_snd.set_vol_bgm( savedata.get_byte( def_savedata_ofs_vol_bgm ), false );
						th_snd.set_vol_se( savedata.get_byte( def_savedata_ofs_vol_se ), false );
						th_snd.set_vol_voice( savedata.get_byte( def_savedata_ofs_vol_voice ), false );

						//Save->Collectionsフラグ設定
						for( i = 0; i < def_collections_max; i++ )
						{
							// A saved byte of 1 marks the collection with flag 2; any other byte
							// leaves the existing flag untouched.
							if( savedata.get_byte( def_savedata_ofs_collections + i ) == 1 )
							{
								work_collections_flag[i] = 2;
							}
						}
					}
					else
					{
						init_soundvolume( false );
					}

					//Collectionがらみ画像のマージ実行（SVドメイン共有メモリ経由で行うので、開始時間がかかる。あらかじめ実行しておく）
					if( th_mergetex == null )
					{
						// Created only while th_mergetex is null, so a second pass reuses the
						// existing merger, built from the title chara image, its mask and the
						// sakura texture under dir_img.
						th_mergetex = new MergeTextureSystem.MergeTexture( dir_img + sprf_filelist[def_tin_title_chara1].fname_us, dir_img + sprf_filelist[def_tin_title_chara1_mask].fname_us, dir_img + sprf_filelist[def_tin_sakura_tex].fname_us, 1, -1, -3, 0.5f, thread_alive_check_interval );
					}

					subjob = 6;
					return;
				case 6:
					// Raising purchase_work_sw starts the purchase query, and case 7 polls until
					// it drops back to 0.
					purchase_work_sw = 1;
					subjob++;
					return;
				case 7:
					if( purchase_work_sw != 0 ) return;

					// purchase_sts 1 maps to purchase_ok 1, 0 maps to 0, and any other status to
					// -1; every outcome continues at case 20.
					if( purchase_sts == 1 )
					{
						purchase_ok = 1;
						subjob = 20;
					}
					else if( purchase_sts == 0 )
					{
						purchase_ok = 0;
						subjob = 20;
					}
					else
					{
						purchase_ok = -1;
						subjob = 20;
					}
					return;

				case 20:
					// Merging cannot start until the merger reports InitCheck() == 1.
					if( th_mergetex.InitCheck() != 1 ) return;

					//実行中に１度だけやればいい（メモリ食うので定数にはできない）
					res_text[ 16, 0 ] = res_text[ 16, 0 ].Replace( "##PRICE##", purchase_price );
					// Replace returns a new string, so both language variants of text row 16 are
					// reassigned; a second pass would find no placeholder and change nothing.
					res_text[ 16, 1 ] = res_text[ 16, 1 ].Replace( "##PRICE##", purchase_price );

					// Go starts the merge, and case 21 waits until IsWorking() returns 0.
					th_mergetex.Go();
					subjob++;
					return;
				case 21:
					if( th_mergetex.IsWorking() != 0 ) return;

					// Setting 9 ends this method's loading phase, and case 22 then waits for the
					// switch to be 0.
					nowloading_sw = 9;
					subjob++;
					return;

				case 22:

					// Case 22 is the only state that leaves the switch without returning; unknown
					// states return and do nothing.
					break;
				default:
					return;
			}

			// Runs the sprite setup on the first call in state 22 that sees nowloading_sw at 0,
			// and set_mainjob at the end moves control to the next job.
			if( nowloading_sw == 0 )
			{
				float spur, spur2;
				//上部幕ブラインド
				spur = ( base_w + 100 ) / sprf_filelist[ def_tin_color_bar ].w;
				spur2 = ( base_h + 100 ) / sprf_filelist[ def_tin_color_bar ].h;
				spr[ def_spr_blind_top ] = new Sce.PlayStation.HighLevel.GameEngine2D.SpriteTile();
				spr[ def_spr_blind_top ].TextureInfo = ti[ def_tin_color_bar ];
				spr[ def_spr_blind_top ].TileIndex2D = new Vector2i( def_colorbar_white, 0 );
				spr[ def_spr_blind_top ].CenterSprite( Sce.PlayStation.HighLevel.GameEngine2D.Base.TRS.Local.TopLeft );
	            spr[def_spr_blind_top].Scale = spr[ def_spr_blind_top ].CalcSizeInPixels();
	            // Scale is first set to the tile's pixel size, then multiplied by the cover
	            // factors.
	            spr[def_spr_blind_top].Scale = new Sce.PlayStation.Core.Vector2( spr[ def_spr_blind_top ].Scale.X * spur, spr[ def_spr_blind_top ].Scale.Y * spur2 );
				spr[def_spr_blind_top].Rotate( Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.Deg2Rad( 0.0f ) );
				// Positions use base_h - y to turn top-down coordinates into the engine's
				// bottom-up ones; here y becomes base_h + 50, so the 50 px margin extends past
				// every edge.
				spr[def_spr_blind_top].Position = new Sce.PlayStation.Core.Vector2( ( 0 - 50 ), base_h - ( 0 - 50 ) );
				spr[ def_spr_blind_top ].BlendMode = Sce.PlayStation.HighLevel.GameEngine2D.Base.BlendMode.Normal;
				spr[def_spr_blind_top].Visible = false;
				// Starts hidden and fully transparent, and blind_sw, blind_val and blind_spd hold
				// the fade state for the blind with a step of 0.02.
				spr[def_spr_blind_top].Color.A = 0.0f;
				scene.AddChild( spr[def_spr_blind_top], def_zid_blind );
				blind_sw = 0;
				blind_val = 0.0f;
				blind_spd = 0.02f;

				//壁紙
				spr[ def_spr_wallpaper_top ] = new Sce.PlayStation.HighLevel.GameEngine2D.SpriteTile();
				spr[ def_spr_wallpaper_top ].TextureInfo = ti[ def_tin_wallpaper ];
				spr[ def_spr_wallpaper_top ].TileIndex2D = new Vector2i( 0, 0 );
				spr[ def_spr_wallpaper_top ].CenterSprite( Sce.PlayStation.HighLevel.GameEngine2D.Base.TRS.Local.TopLeft );
	            spr[def_spr_wallpaper_top].Scale = spr[ def_spr_wallpaper_top ].CalcSizeInPixels();
				spr[def_spr_wallpaper_top].Rotate( Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.Deg2Rad( 0.0f ) );
				spr[def_spr_wallpaper_top].Position = new Sce.PlayStation.Core.Vector2( ( 0 ), base_h - ( 0 ) );
				spr[ def_spr_wallpaper_top ].BlendMode = Sce.PlayStation.HighLevel.GameEngine2D.Base.BlendMode.Normal;
				spr[def_spr_wallpaper_top].Visible = false;
				scene.AddChild( spr[def_spr_wallpaper_top], def_zid_wallpaper );

				//背景ウェーブ
				spr[ def_spr_bg_wave_top ] = new Sce.PlayStation.HighLevel.GameEngine2D.SpriteTile();
				spr[ def_spr_bg_wave_top ].TextureInfo = ti[ def_tin_bg_wave ];
				spr[ def_spr_bg_wave_top ].TileIndex2D = new Vector2i( 0, 0 );
				spr[ def_spr_bg_wave_top ].CenterSprite( Sce.PlayStation.HighLevel.GameEngine2D.Base.TRS.Local.TopLeft );
	            spr[def_spr_bg_wave_top].Scale = spr[ def_spr_bg_wave_top ].CalcSizeInPixels();
				spr[def_spr_bg_wave_top].Rotate( Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.Deg2Rad( 0.0f ) );
				spr[def_spr_bg_wave_top].Position = new Sce.PlayStation.Core.Vector2( ( 0 ), base_h - ( 0 ) );
				spr[ def_spr_bg_wave_top ].BlendMode = Sce.PlayStation.HighLevel.GameEngine2D.Base.BlendMode.Normal;
				// The wave layer is drawn at 70 % opacity.
				spr[ def_spr_bg_wave_top ].Color.A = 0.7f;
				spr[def_spr_bg_wave_top].Visible = false;
				scene.AddChild( spr[def_spr_bg_wave_top], def_zid_bg_wave );

				//オプション枠
				spr[ def_spr_option_waku_top ] = new Sce.PlayStation.HighLevel.GameEngine2D.SpriteTile();
				spr[ def_spr_option_waku_top ].TextureInfo = ti[ def_tin_volume_waku ];
				spr[ def_spr_option_waku_top ].TileIndex2D = new Vector2i( 0, 0 );
				spr[ def_spr_option_waku_top ].CenterSprite( Sce.PlayStation.HighLevel.GameEngine2D.Base.TRS.Local.TopLeft );
	            spr[def_spr_option_waku_top].Scale = spr[ def_spr_option_waku_top ].CalcSizeInPixels();
				spr[def_spr_option_waku_top].Rotate( Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.Deg2Rad( 0.0f ) );
				// The option frame, option bars and icons and the achievement sprite are created
				// hidden but are not added to the scene in this method.
				spr[def_spr_option_waku_top].Position = new Sce.PlayStation.Core.Vector2( def_pos_option_waku[ 0 ], base_h - def_pos_option_waku[ 1 ] );
				spr[ def_spr_option_waku_top ].BlendMode = Sce.PlayStation.HighLevel.GameEngine2D.Base.BlendMode.Normal;
				spr[ def_spr_option_waku_top ].Color.A = 1.0f;
				spr[def_spr_option_waku_top].Visible = false;

				//オプションバー背景
				for( i = 0; i < def_spr_option_bar_num; i++ )
				{
					spr[ def_spr_option_bar_top + i ] = new Sce.PlayStation.HighLevel.GameEngine2D.SpriteTile();
					spr[ def_spr_option_bar_top + i ].TextureInfo = ti[ def_tin_volume_bar ];
					spr[ def_spr_option_bar_top + i ].TileIndex2D = new Vector2i( 0, 0 );
					spr[ def_spr_option_bar_top + i ].CenterSprite( Sce.PlayStation.HighLevel.GameEngine2D.Base.TRS.Local.TopLeft );
		            spr[def_spr_option_bar_top + i].Scale = spr[ def_spr_option_bar_top + i ].CalcSizeInPixels();
					spr[def_spr_option_bar_top + i].Rotate( Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.Deg2Rad( 0.0f ) );
					// Each bar and its icon shift right by def_pos_option_x_ofs per index, so
					// index 2 sits two offsets right of the base position.
					spr[def_spr_option_bar_top + i].Position = new Sce.PlayStation.Core.Vector2( def_pos_option_bar[ 0 ] + i * def_pos_option_x_ofs, base_h - def_pos_option_bar[ 1 ] );
					spr[ def_spr_option_bar_top + i ].BlendMode = Sce.PlayStation.HighLevel.GameEngine2D.Base.BlendMode.Normal;
					spr[ def_spr_option_bar_top + i ].Color.A = 1.0f;
					spr[def_spr_option_bar_top + i].Visible = false;
				
					spr[ def_spr_option_icon_top + i ] = new Sce.PlayStation.HighLevel.GameEngine2D.SpriteTile();
					spr[ def_spr_option_icon_top + i ].TextureInfo = ti[ def_tin_volume_icon ];
					spr[ def_spr_option_icon_top + i ].TileIndex2D = new Vector2i( 0, 0 );
					spr[ def_spr_option_icon_top + i ].CenterSprite( Sce.PlayStation.HighLevel.GameEngine2D.Base.TRS.Local.TopLeft );
		            spr[def_spr_option_icon_top + i].Scale = spr[ def_spr_option_icon_top + i ].CalcSizeInPixels();
					spr[def_spr_option_icon_top + i].Rotate( Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.Deg2Rad( 0.0f ) );
					spr[def_spr_option_icon_top + i].Position = new Sce.PlayStation.Core.Vector2( def_pos_option_icon[ 0 ] + i * def_pos_option_x_ofs, base_h - def_pos_option_icon[ 1 ] );
					spr[ def_spr_option_icon_top + i ].BlendMode = Sce.PlayStation.HighLevel.GameEngine2D.Base.BlendMode.Normal;
					spr[ def_spr_option_icon_top + i ].Color.A = 1.0f;
					spr[def_spr_option_icon_top + i].Visible = false;
				}

				//パチンコ風背景
				float[] bg_ex_tgt_tbl = {
					0.50f, 0.50f, 0.50f, 0.50f, 0.50f,
					0.60f, 0.60f, 0.60f, 0.60f, 0.60f,
					0.70f, 0.70f, 0.70f, def_gmpzl_work_now_mulmin, def_gmpzl_work_now_mulmin,
					def_gmpzl_work_now_mulmax, 1.00f, 1.30f, 1.60f, 2.00f
				};

				//スプライトリスト初期化
				sprlist2 = new Sce.PlayStation.HighLevel.GameEngine2D.SpriteList(ti[ def_tin_sakura ] );
				sprlist2.Color.A = 0.3f;	//背景パチンコ透明度

				for( i = 0; i < bg_efx_max; i++ )
				{
					// Next(1, 200) yields 1 to 199, giving each effect a random starting value.
					bg_efx_flg[ i ] = rnd.Next( 1, 200 );
					bg_efx_mul[ i ] = def_fadespeed_slow;
					bg_efx_tgt[ i ] = bg_ex_tgt_tbl[ i ];
					bg_efx_rot[ i ] = 5;
					bg_efx_spd[ i ] = 0.0f;

					spr2[ i ] = new Sce.PlayStation.HighLevel.GameEngine2D.SpriteTile();
					spr2[ i ].TextureInfo = ti[ def_tin_sakura ] ;
					spr2[ i ].TileIndex2D = new Vector2i( 0, 0 );
					spr2[ i ].CenterSprite( Sce.PlayStation.HighLevel.GameEngine2D.Base.TRS.Local.Center );
		            spr2[i].Scale = spr2[ i ].CalcSizeInPixels();
					// Each sakura tile starts at its pixel size times def_fadespeed_slow.
					spr2[i].Scale = new Sce.PlayStation.Core.Vector2( spr2[ i ].Scale.X * bg_efx_mul[ i ], spr2[ i ].Scale.Y * bg_efx_mul[ i ] );

					spr2[i].Rotate( Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.Deg2Rad( 0.0f ) );
					// x = -1000 parks the sprite off screen until it is placed.
					spr2[i].Position = new Sce.PlayStation.Core.Vector2( ( - 1000 ), base_h - ( 0 ) );
					spr2[ i ].BlendMode = Sce.PlayStation.HighLevel.GameEngine2D.Base.BlendMode.Normal;
					// Children get distinct z orders def_zid_sakura + i inside the sprite list.
					sprlist2.AddChild( spr2[ i ], def_zid_sakura + i );
				}
				scene.AddChild( sprlist2, def_zid_sakura );
				bg_efx_sw = 0;

				//文字ガシャ用スプライト
				sprlist3 = new Sce.PlayStation.HighLevel.GameEngine2D.SpriteList( ti[ def_tin_number ] );
				sprlist3.Color.A = 1.0f;

				for( i = 0; i < numspr_max; i++ )
				{
					spr3[ i ] = new Sce.PlayStation.HighLevel.GameEngine2D.SpriteTile();
					spr3[ i ].TextureInfo = ti[ def_tin_number ] ;
					// Number sprites start on tile column 10 at an off-screen position, and
					// numsprset_clear then resets each of the numspr_pearmax sets.
					spr3[ i ].TileIndex2D = new Vector2i( 10, 0 );
					spr3[ i ].CenterSprite( Sce.PlayStation.HighLevel.GameEngine2D.Base.TRS.Local.Center );
		            spr3[i].Scale = spr3[ i ].CalcSizeInPixels();
					spr3[i].Rotate( Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.Deg2Rad( 0.0f ) );
					spr3[i].Position = new Sce.PlayStation.Core.Vector2( ( - 1000 ), base_h - ( 0 ) );
					spr3[ i ].BlendMode = Sce.PlayStation.HighLevel.GameEngine2D.Base.BlendMode.Normal;
				}
				scene.AddChild( sprlist3, def_zid_number );

				for( i = 0; i < numspr_pearmax; i++ )
				{
					numsprset_clear( i );
				}

				//枠
				spr[ def_spr_info_waku_top ] = new Sce.PlayStation.HighLevel.GameEngine2D.SpriteTile();
				spr[ def_spr_info_waku_top ].TextureInfo = ti[ def_tin_info_waku ];
				spr[ def_spr_info_waku_top ].TileIndex2D = new Vector2i( 0, 0 );
				spr[ def_spr_info_waku_top ].CenterSprite( Sce.PlayStation.HighLevel.GameEngine2D.Base.TRS.Local.TopLeft );
	            spr[def_spr_info_waku_top].Scale = spr[ def_spr_info_waku_top ].CalcSizeInPixels();
				spr[def_spr_info_waku_top].Rotate( Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.Deg2Rad( 0.0f ) );
				spr[def_spr_info_waku_top].Position = new Sce.PlayStation.Core.Vector2( def_pos_info_waku[ 0 ], base_h - def_pos_info_waku[ 1 ] );
				spr[ def_spr_info_waku_top ].BlendMode = Sce.PlayStation.HighLevel.GameEngine2D.Base.BlendMode.Normal;
				spr[def_spr_info_waku_top].Visible = true;
				scene.AddChild( spr[def_spr_info_waku_top], def_zid_info_waku );

				//情報：OK/Yes
				spr[ def_spr_info_ok_top ] = new Sce.PlayStation.HighLevel.GameEngine2D.SpriteTile();
				spr[ def_spr_info_ok_top ].TextureInfo = ti[ def_tin_button ];
				// The tile is chosen by the gpadlang row, so a swap made in case 2 takes effect
				// here.
				spr[ def_spr_info_ok_top ].TileIndex2D = new Vector2i( gpadlang_tex_yes[ gpadlang, 0 ], gpadlang_tex_yes[ gpadlang, 1 ] );
				spr[ def_spr_info_ok_top ].CenterSprite( Sce.PlayStation.HighLevel.GameEngine2D.Base.TRS.Local.TopLeft );
	            spr[def_spr_info_ok_top].Scale = spr[ def_spr_info_ok_top ].CalcSizeInPixels();
				spr[def_spr_info_ok_top].Rotate( Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.Deg2Rad( 0.0f ) );
				spr[def_spr_info_ok_top].Position = new Sce.PlayStation.Core.Vector2( def_pos_gpad_ok[ gpadlang, 0 ], base_h - def_pos_gpad_ok[ gpadlang, 1 ] );
				spr[ def_spr_info_ok_top ].BlendMode = Sce.PlayStation.HighLevel.GameEngine2D.Base.BlendMode.Normal;
				spr[def_spr_info_ok_top].Visible = false;
				// The OK and cancel buttons use fixed z orders 942 and 952.
				scene.AddChild( spr[def_spr_info_ok_top], 942 );

				//情報：CANCEL/No
				spr[ def_spr_info_cancel_top ] = new Sce.PlayStation.HighLevel.GameEngine2D.SpriteTile();
				spr[ def_spr_info_cancel_top ].TextureInfo = ti[ def_tin_button ];
				spr[ def_spr_info_cancel_top ].TileIndex2D = new Vector2i( gpadlang_tex_no[ gpadlang, 0 ], gpadlang_tex_no[ gpadlang, 1 ] );
				spr[ def_spr_info_cancel_top ].CenterSprite( Sce.PlayStation.HighLevel.GameEngine2D.Base.TRS.Local.TopLeft );
	            spr[def_spr_info_cancel_top].Scale = spr[ def_spr_info_cancel_top ].CalcSizeInPixels();
				spr[def_spr_info_cancel_top].Rotate( Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.Deg2Rad( 0.0f ) );
				// The position row is yesnopos * 2 + gpadlang, so yesnopos 1 with gpadlang 0
				// selects row 2 of four.
				spr[def_spr_info_cancel_top].Position = new Sce.PlayStation.Core.Vector2( def_pos_gpad_cancel_yn[ yesnopos * 2 + gpadlang, 0 ], base_h - def_pos_gpad_cancel_yn[ yesnopos * 2 + gpadlang, 1 ] );
				spr[ def_spr_info_cancel_top ].BlendMode = Sce.PlayStation.HighLevel.GameEngine2D.Base.BlendMode.Normal;
				spr[def_spr_info_cancel_top].Visible = false;
				scene.AddChild( spr[def_spr_info_cancel_top], 952 );

				//実績
				spr[ def_spr_achieve_top ] = new Sce.PlayStation.HighLevel.GameEngine2D.SpriteTile();
				spr[ def_spr_achieve_top ].TextureInfo = ti[ def_tin_menu ];
				spr[ def_spr_achieve_top ].TileIndex2D = new Vector2i( 0, 0 );
				spr[ def_spr_achieve_top ].CenterSprite( Sce.PlayStation.HighLevel.GameEngine2D.Base.TRS.Local.TopLeft );
	            spr[def_spr_achieve_top].Scale = spr[ def_spr_achieve_top ].CalcSizeInPixels();
				spr[def_spr_achieve_top].Rotate( Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.Deg2Rad( 0.0f ) );
				spr[def_spr_achieve_top].Position = new Sce.PlayStation.Core.Vector2( def_pos_achieve_unlock[ 0 ], base_h - def_pos_achieve_unlock[ 1 ] );
				spr[ def_spr_achieve_top ].BlendMode = Sce.PlayStation.HighLevel.GameEngine2D.Base.BlendMode.Normal;
				spr[def_spr_achieve_top].Visible = false;

				//ロードシステム初期化
				loadsys_init();

				// Setup is complete, and the main job switches to the autosave warning.
				set_mainjob( def_mainjob_id_autosave_warning );
			}
		}


    }
}
