/*
 * Runs one game session as a step machine keyed on subjob: it loads the field textures through a
 * request handshake with a reader thread, initialises, and plays a READY/START intro. It then
 * loops through spawning a two-part falling block, moving and dropping it, locking it into
 * pzl_buf, erasing matches with chain scoring, and letting the remaining blocks fall. The session
 * ends on a blocked spawn, a time-out, a stage clear, a trial limit or an all-clear; the end steps
 * show a message, wait for a yes/no press, fade out, save records and return to the title. Steps
 * that show a message wait until gmpzl_work_msg_mode reads 0 again before moving on.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace proj_torlazo
{
	public partial class AppMain
		{
		/// <summary>
		/// Each call does the work of the current subjob step, so countdowns such as jobcnt4 count
		/// calls, not seconds. Most steps either wait by breaking or change subjob for the next
		/// call.
		/// </summary>
		static void mainjob_game_normal()
		{
			// gmpzl_now_endwait is set in step 4 and cleared in step 906, so the frame animation
			// and pause handling below only run while a session is live.
			if(gmpzl_now_endwait != 0)
			{
				if((spr[def_spr_pzl_waku]!=null)&&( spr[def_spr_pzl_waku].Parent != null))
				{
					gmpzl_work_waku_anime_cnt -=1;
					if(gmpzl_work_waku_anime_cnt <= 0)
					{
						gmpzl_work_waku_anime_cnt = gmpzl_work_waku_anime_spd;
						// The frame tile cycles through columns 0 to 3 and wraps, one advance
						// every gmpzl_work_waku_anime_spd calls; for example, 3 becomes 0.
						gmpzl_work_waku_anime = (gmpzl_work_waku_anime+1) % 4;
						spr[def_spr_pzl_waku].TileIndex2D = new Vector2i(gmpzl_work_waku_anime,0);
					}
				}
				
				// A non-negative os is taken as a press, and setting it to -1 consumes it. Start
				// opens the option window only in steps 100 to 899, after loading and before the
				// end sequence begins.
				if( (gpad_start.os >= 0)&&(subjob >= 100)&&(subjob < 900))
				{
					gpad_start.os = -1;
					optionwindow_sw = 1;
				}
				else if(flag_onrestored == true)
				{
					// A restore after suspend also opens the option window, but only when the
					// Start branch did not fire; clearing the flag makes it act once.
					gpad_start.os = -1;
					optionwindow_sw = 1;
					flag_onrestored = false;
				}
			}
			
			bool success;
			int cnt;
			int wk0;
			int wk1;
			bool chkflg;
			
			int x;
			int y;
			
			switch(subjob)
			{
			//島画像読み込み初期化
			case 0:
				
				// The stopwatches are created on first use and reused by later sessions; they only
				// time the log output.
				if(gmpzl_sw1 == null)
					gmpzl_sw1 = new System.Diagnostics.Stopwatch();
				if(gmpzl_sw2 == null)
					gmpzl_sw2 = new System.Diagnostics.Stopwatch();
				
				Console.WriteLine("Game : Texture read.");
				gmpzl_sw1.Reset();
				gmpzl_sw1.Start();
				
				gmpzl_work_blk_anime_sw = false;
				gmpzl_work_msg_mode = 0;
				gmpzl_work_msg_mul = 1.0f;
				gmpzl_work_msg_mulspd = 0.0f;
				gmpzl_work_msg_px = 0;
				gmpzl_work_msg_py = 0;
				gmpzl_work_msg_w = 2;
				gmpzl_work_msg_h = 2;
				// The original message size comes from the menu tile sheet entry, while the
				// working width and height start at 2.
				gmpzl_work_msg_w_org = sprf_filelist[def_tin_menu].w;
				gmpzl_work_msg_h_org = sprf_filelist[def_tin_menu].h;
				
				// Only slot 0 of the read list changes, so the field texture matches the mode; the
				// other entries load the same way in either mode.
				if(gmpzl_now_game_mode == def_pzl_game_mode.normal)
					def_gmnpzl_sprf_readlist[0] = def_tin_field_normal;
				else if(gmpzl_now_game_mode == def_pzl_game_mode.endless)
					def_gmnpzl_sprf_readlist[0] = def_tin_field_endless;
				
				// Turns the loading indicator on; step 3 later sets nowloading_sw to 2 once every
				// file is read.
				nowloading_mode = 1;
				nowloading_val = 0;
				nowloading_cnt = 0;
				nowloading_sw = 1;
				jobcnt0 = 0;
				
				subjob++;
				break;

			//Texture読み込み開始
			case 1:
				
				th_fileread_num = 1;//スレッドnum生成
				// jobcnt0 indexes def_gmnpzl_sprf_readlist, so each pass through steps 1 to 3
				// handles one file.
				th_fileread_fn =def_gmnpzl_sprf_readlist[jobcnt0];//ファイル設定
				th_fileread_req = 1;//読み込みスレッド要請
				
				subjob++;
				break;

			//Texture読み込み完了待ち
			case 2:
				
				// A request value of 1 or 2 is treated as still busy, so this step repeats until
				// the reader thread has moved the value on.
				if((th_fileread_req == 1)||(th_fileread_req == 2))
					break;
				
				// The bytes in th_fileread_buf become a texture split into a grid of xcnt by ycnt
				// tiles, taken from the file's sprf_filelist entry. This happens before the num 2
				// request is issued.
				ti[def_gmnpzl_sprf_readlist[jobcnt0]] = new TextureInfo(new Texture2D(th_fileread_buf, false), 
					new Vector2i(sprf_filelist[def_gmnpzl_sprf_readlist[jobcnt0]].xcnt , sprf_filelist[def_gmnpzl_sprf_readlist[jobcnt0]].ycnt));

				th_fileread_num = 2;//スタックNo.設定
				th_fileread_req = 1;//スタック送り
				
				subjob++;
				break;

			//スレッド処理待ち
			case 3:
				
				if((th_fileread_req == 1)||(th_fileread_req == 2))
					break;
				
				// With a three-entry list, steps 1 to 3 run with jobcnt0 at 0, 1 and 2, and then
				// fall through to step 4.
				jobcnt0++;
				if(jobcnt0 >= def_gmnpzl_sprf_readlist.Length)
				{
					Console.WriteLine("Game : Texture read ok = "+gmpzl_sw1.ElapsedMilliseconds.ToString()+"ms");
					nowloading_sw = 2;
					subjob++;
				}
				else
					subjob = 1;

				break;

			//PreInit
			case 4:
				
				Console.WriteLine("Game : PreInit Start.");
				gmpzl_sw1.Reset();
				gmpzl_sw1.Start();
				// The sub-initialisation runs before gmpzl_now_endwait is raised, so the pause
				// handling above cannot fire mid-setup.
				mainjob_game_normal_sub_init1();//初期化
				gmpzl_now_endwait = 1;//終了待ち解除
				Console.WriteLine("Game : PreInit ok = "+gmpzl_sw1.ElapsedMilliseconds.ToString()+"ms");
				
				// blind_sw = 2 starts the blind; step 5 holds until it reads 0.
				blind_sw = 2;
				subjob++;
				break;
				
			//ブラインド解除待ち
			case 5:
				
				if(blind_sw != 0)
					break;
				
				subjob = 100;
				break;
				
			//ゲーム開始イベント
			case 100:
				
				// Step 100 is entered both at session start and again after each stage clear, from
				// step 413, so per-stage values are reset here.
				Console.WriteLine("Game : Start Event.");
				th_snd.play_req(1,2,100,0,100);
				
				on_game_playing = true;
				flag_onrestored = false;
				
				gmsub_pzlbuf_dump();//デバッグ用
				
				if(gmpzl_now_game_mode == def_pzl_game_mode.normal)
				{
					// Normal mode restarts the stage score and the 99-second timer each stage. The
					// target comes from the per-level table, and the level display shows
					// nowlevel+1 because nowlevel starts at 0.
					gmpzl_work_stgscr = 0;
					gmpzl_work_tgtscr = def_pzl_stage_target[gmpzl_work_nowlevel];
					gmpzl_work_time = 99;
					gmpzl_work_time_cnt = gmpzl_work_time_cntspd;
					numsprset_update(def_gmpzl_work_numspr_time,gmpzl_work_time,false);
					numsprset_update(def_gmpzl_work_numspr_stgscr,gmpzl_work_stgscr,false);
					numsprset_update(def_gmpzl_work_numspr_tgtscr,gmpzl_work_tgtscr,false);
				}
				numsprset_update(def_gmpzl_work_numspr_level,gmpzl_work_nowlevel+1,false);
				
				// Next(1, 7) excludes its upper bound, so both halves get a value from 1 to 6.
				gmpzl_work_next_oya = rnd.Next(1, 7);
				gmpzl_work_next_ko  = rnd.Next(1, 7);
				gmsub_set_nowblk( );
				
				spr[def_spr_pzl_nextblk].Visible = true;
				spr[def_spr_pzl_nextblk+1].Visible = true;
				
				// gmsub_set_nowblk has already run here, so the skip flag stops step 200 from
				// calling it again for the first block.
				gmpzl_work_setnow_skip = true;
				
				gmsub_chg_blkspr_mode(def_gmpzl_blocks_normal);
				
				// This is a 90-call pause that step 101 counts down before READY appears.
				jobcnt4 = 90;//開始演出用
				
				subjob++;
				break;

			//開始待機
			case 101:
				
				jobcnt4 --;
				if(jobcnt4 > 0)
					break;
				
				subjob++;
				break;
				
			//READY
			case 102:
				th_snd.play_req(0,8,100,0,100);
				spr[def_spr_pzl_msg].TileIndex2D = new Vector2i(0,def_gmpzl_menus_ready);//READY
				// Starts the message animation from scale 0.5 with step 0.05, at the READY
				// position and size; step 103 waits for the mode to return to 0.
				gmpzl_work_msg_mode = 1;
				gmpzl_work_msg_mul = 0.5f;
				gmpzl_work_msg_mulspd = 0.05f;
				gmpzl_work_msg_px = def_pos_pzl_msg_ready[0];
				gmpzl_work_msg_py = def_pos_pzl_msg_ready[1];
				gmpzl_work_msg_w = def_pos_pzl_msg_ready_wh[0];
				gmpzl_work_msg_h = def_pos_pzl_msg_ready_wh[1];
				
				jobcnt4 = 90;
				subjob++;
				break;
				
			//待機
			case 103:
				
				if(gmpzl_work_msg_mode != 0)
					break;

				jobcnt4--;
				// When 40 calls have passed after the message settles, the counters get their
				// effect. Time, stage score and target are only shown in normal mode, so they only
				// get the effect there.
				if(jobcnt4 == 50)
				{
					numsprset_setefx(def_gmpzl_work_numspr_hiscore);
					numsprset_setefx(def_gmpzl_work_numspr_total);
					numsprset_setefx(def_gmpzl_work_numspr_maxchain);
					numsprset_setefx(def_gmpzl_work_numspr_level);
					
					if(gmpzl_now_game_mode == def_pzl_game_mode.normal)
					{
						numsprset_setefx(def_gmpzl_work_numspr_time);
						numsprset_setefx(def_gmpzl_work_numspr_stgscr);
						numsprset_setefx(def_gmpzl_work_numspr_tgtscr);
					}
				}
				
				if(jobcnt4 > 0)
					break;
				
				// Mode 2 with a new step speed starts the message's exit; step 104 waits for it to
				// finish before showing START.
				gmpzl_work_msg_mode = 2;
				gmpzl_work_msg_mulspd = 0.05f;
				subjob++;
				break;
				
			//START
			case 104:
				
				if(gmpzl_work_msg_mode != 0)
					break;
				
				th_snd.play_req(0,9,100,0,100);
				spr[def_spr_pzl_msg].TileIndex2D = new Vector2i(0,def_gmpzl_menus_start);//START
				gmpzl_work_msg_mode = 1;
				gmpzl_work_msg_mul = 0.5f;
				gmpzl_work_msg_mulspd = 0.05f;
				gmpzl_work_msg_px = def_pos_pzl_msg_start[0];
				gmpzl_work_msg_py = def_pos_pzl_msg_start[1];
				gmpzl_work_msg_w = def_pos_pzl_msg_start_wh[0];
				gmpzl_work_msg_h = def_pos_pzl_msg_start_wh[1];
				// START is held for 60 calls once it has settled, and then it is closed like
				// READY.
				jobcnt4 = 60;//演出用
				
				subjob++;
				break;
			
			//待機
			case 105:
				
				if(gmpzl_work_msg_mode != 0)
					break;
				
				jobcnt4 --;
				if(jobcnt4 > 0)
					break;
				
				gmpzl_work_msg_mode = 2;
				gmpzl_work_msg_mulspd = 0.05f;
				subjob++;
				break;	
			
			//開始待ち
			case 106:
				
				if(gmpzl_work_msg_mode != 0)
					break;
				
				Console.WriteLine("Game : Start Event ok.");
				// The intro is over, so play begins at step 200.
				subjob = 200;
				
				break;

			//ゲーム通常　新規ブロック
			case 200:
				
				// If the new block cannot be placed at the start position, the game is over.
				// jobcnt3 carries the end reason: 1 means blocked, 2 time-out, 3 trial end and 4
				// all clear, and steps 900 and 902 branch on it.
				if(!gmsub_chk_setblk(def_pzl_startpos_x,def_pzl_startpos_y,def_pzl_start_rot))
				{
					Console.WriteLine("Game : GameOver.");
					jobcnt3 = 1;
					subjob=900;
					break;
				}
				
				Console.WriteLine("Game : New block.");
				spr[def_spr_pzl_nowblk].Visible = true;
				spr[def_spr_pzl_nowblk+1].Visible = true;
				
				if(gmpzl_work_setnow_skip == false)
					gmsub_set_nowblk( );
				
				// The next-block preview is refreshed after the current block is taken from it;
				// the skip flag is cleared so later blocks call gmsub_set_nowblk.
				mainjob_game_normal_sub_setnextblk( );
				
				gmpzl_work_setnow_skip = false;

				//落下速度設定
				gmpzl_work_now_dropcnt = gmsub_set_dropspd();
				// The per-count pixel offset spreads one block height over the count, and the
				// first row gets only a third of the count. For example, if set_dropspd returns 29
				// and the height is 60, the offset is 2 and the first countdown is (int)(29/3.0f)
				// = 9.
				gmpzl_work_now_drop_yofs = gmpzl_work_blk_h / (gmpzl_work_now_dropcnt+1);
				gmpzl_work_now_dropcnt = (int)(gmpzl_work_now_dropcnt / 3.0f);
				
				// gmpzl_work_usedblk is capped at its maximum; endless mode compares it with
				// def_pzl_lup_blocks in step 302 to level up.
				gmpzl_work_usedblk += 1;
				if(gmpzl_work_usedblk > gmpzl_work_usedblk_max)
					gmpzl_work_usedblk = gmpzl_work_usedblk_max;
				
				subjob++;
				break;
				
			//ゲーム通常　入力待ち
			case 201:
				
				success = true;
				if(gmpzl_now_game_mode == def_pzl_game_mode.normal)
				{
					// The timer loses one second every gmpzl_work_time_cntspd calls. A warning
					// sound plays for each second at 10 or below, and reaching 0 sends the game to
					// step 900 with reason 2.
					gmpzl_work_time_cnt--;
					if(gmpzl_work_time_cnt <= 0)
					{
						gmpzl_work_time_cnt = gmpzl_work_time_cntspd;
						gmpzl_work_time--;
						if(gmpzl_work_time <= 10)//残り時間10秒以下
							th_snd.play_req(0,19,100,0,100);
						numsprset_update(def_gmpzl_work_numspr_time,gmpzl_work_time,true);
						
						if(gmpzl_work_time <= 0)
						{
							success = false;
							Console.WriteLine("Game : TimeOver.");
							jobcnt3 = 2;
							subjob=900;
						}
					}
				}
				
				// After a time-out, the rest of this step is skipped so the block neither moves
				// nor locks on the same call.
				if(!success)
				{
					break;
				}
				
				cnt=0;

				//ドロップカウントダウン
				gmpzl_work_now_dropcnt--;
				// cnt = 1 marks a call on which the block must try to go down one row; movement
				// input is only read on the other calls.
				if(gmpzl_work_now_dropcnt <= 0)
				{
					gmpzl_work_now_dropcnt = 0;
					cnt = 1;
				}

				//移動入力
				if(cnt == 0)
					mainjob_game_normal_sub_move1();
				
				//drop　座標
				wk0 = 0;
				// The sprite is drawn above its cell by the remaining count times the offset, so
				// it slides toward the next row; for example, a count of 5 with an offset of 2
				// gives -10. Row 1 is drawn with no offset.
				if(gmpzl_work_now_y != 1)
					wk0 = (int)(-(gmpzl_work_now_drop_yofs*gmpzl_work_now_dropcnt));
				
				// The first half gets the extra scale def_gmpzl_work_now_muloya added, and the
				// second half is drawn at the cell given by the ko position helpers.
				gmsub_setblk_pos(def_spr_pzl_nowblk,gmpzl_work_now_x,gmpzl_work_now_y,gmpzl_work_now_mul + def_gmpzl_work_now_muloya,1,wk0);
				gmsub_setblk_pos(def_spr_pzl_nowblk+1,gmsub_nowblk_ko_px(),gmsub_nowblk_ko_py(),gmpzl_work_now_mul,1,wk0);

				if(cnt!=1)
					break;

				//次のブロックへ移すか判定
				//IF 次のブロックを配置できる
				if(gmsub_chk_setblk(gmpzl_work_now_x,gmpzl_work_now_y+1,gmpzl_work_now_rot))
				{
					gmpzl_work_now_y += 1;
					gmpzl_work_now_dropcnt = gmsub_set_dropspd( );
				}
				else//次のブロックへ移す
				{
					th_snd.play_req(0,4,100,0,100);
					// Two free block sprites are taken, and the second search starts from the
					// first result so the halves get different sprites. gmsub_setblk then writes
					// the pair into pzl_buf.
					wk0 = gmsub_find_freespr(def_zid_pzl_blk_normal,0);
					wk1 = gmsub_find_freespr(def_zid_pzl_blk_normal,wk0);
					
					gmsub_setblk(gmpzl_work_now_x,gmpzl_work_now_y,gmpzl_work_now_rot,gmpzl_work_now_oya,gmpzl_work_now_ko,wk0,wk1);
					
					spr[def_spr_pzl_nowblk].Visible = false;
					spr[def_spr_pzl_nowblk+1].Visible = false;
					
					// The chain count restarts at 0 for each locked block, and step 300 raises it
					// on every erase pass.
					gmpzl_work_blk_nowchain = 0;
					subjob = 300;
				}
				

				break;

			//揃いチェック
			case 300:
				
				Console.WriteLine("Game : Erase check Start - Chain = "+gmpzl_work_blk_nowchain.ToString());
				gmpzl_sw1.Reset();
				gmpzl_sw1.Start();
				
				cnt = 0;
				gmpzl_work_blk_nowerase = 0;
				gmpzl_work_blk_nowerase_animcnt = 0;
				gmpzl_work_blk_nowerase_pricnt = 0;
				
				// The scan covers rows 7 down to 1 and columns 1 to 6, so row 0 and columns 0 and
				// 7 are never checked. gmpzl_work_blk_nowerase is zeroed just above and read just
				// below, so the direction checks are what raise it.
				for(y=7;y>0;y--)
				{
					for(x=1;x<7;x++)
					{
						if(pzl_buf[y][x].num >= 1)
						{
							//横
							cnt += mainjob_game_normal_sub_blk_erase_chk(x,y,0);
							
							//縦
							cnt += mainjob_game_normal_sub_blk_erase_chk(x,y,1);
							
							//右下がり
							cnt += mainjob_game_normal_sub_blk_erase_chk(x,y,2);
							
							//左下がり
							cnt += mainjob_game_normal_sub_blk_erase_chk(x,y,3);
						}
					}
				}
				
				//実績データ判定
				if(cnt > 0 && gmpzl_chkflg_1to6 == false)
				{
					achievement_unlock(def_achievelist_1to6sequence);
					gmpzl_chkflg_1to6 = true;
				}
				if(gmpzl_work_blk_nowerase >= 10 && gmpzl_chkflg_10erase == false)
				{	
					achievement_unlock(def_achievelist_erase10);
					gmpzl_chkflg_10erase = true;
				}
				
				Console.WriteLine("Game : Erase check End - EraseBlock = "+gmpzl_work_blk_nowerase.ToString()+" / CheckTime = "+gmpzl_sw1.ElapsedMilliseconds.ToString()+"ms");

				// If nothing was erased, step 301 waits 30 calls while still allowing the
				// next-block swap, and then step 302 decides what comes next.
				if(gmpzl_work_blk_nowerase <= 0)
				{
					jobcnt4 = 30;
					subjob++;
					break;
				}

				gmsub_pzlbuf_dump();//デバッグ用
				
				gmsub_chg_blkspr_mode(def_gmpzl_blocks_dark);
				
				gmsub_chg_eraseblkspr();
				
				// The chain is capped at 100. Chain counts are shown minus one, so the first erase
				// after a lock is chain 1 and shows nothing, while the third pass shows 2.
				gmpzl_work_blk_nowchain +=1;
				if(gmpzl_work_blk_nowchain > 100)
					gmpzl_work_blk_nowchain = 100;
				
				if( gmpzl_work_blk_nowchain >= 2 && gmpzl_work_maxchain < gmpzl_work_blk_nowchain )
				{
					gmpzl_work_maxchain = gmpzl_work_blk_nowchain;
					numsprset_update(def_gmpzl_work_numspr_maxchain,gmpzl_work_maxchain-1,true);
				}
				
				// The chain index into the point tables is capped at 21. The erased-block count is
				// used directly as an index, so def_pzl_point_block needs an entry for every
				// possible count.
				wk0 = gmpzl_work_blk_nowchain;
				if(wk0 > 21)
					wk0 = 21;
				gmpzl_work_nowpts = def_pzl_point_block[gmpzl_work_blk_nowerase] * def_pzl_point_chain[wk0];
				Console.WriteLine("Game : Erase points = "+def_pzl_point_block[gmpzl_work_blk_nowerase].ToString());
				Console.WriteLine("Game : Chain mul = "+def_pzl_point_chain[wk0].ToString());
				Console.WriteLine("Game : Add points = "+gmpzl_work_nowpts.ToString());
				
				spr[def_spr_pzl_pts].Visible = true;
				numsprset_init_large(def_gmpzl_work_numspr_nowpts,gmpzl_work_nowpts,4,def_pos_pzl_num_pts[0],def_pos_pzl_num_pts[1],false,6);
				if( gmpzl_work_blk_nowchain >= 2 )
				{
					spr[def_spr_pzl_chain].Visible = true;
					numsprset_init_large(def_gmpzl_work_numspr_nowchain,gmpzl_work_blk_nowchain-1,4,def_pos_pzl_num_chain[0],def_pos_pzl_num_chain[1],false,6);
				}
				//実績データ判定
				if(gmpzl_work_blk_nowchain == 2 && gmpzl_chkflg_1chain == false)
				{
					achievement_unlock(def_achievelist_1chains);
					gmpzl_chkflg_1chain = true;
				}
				if(gmpzl_work_blk_nowchain == 4 && gmpzl_chkflg_3chain == false)
				{
					achievement_unlock(def_achievelist_3chains);
					gmpzl_chkflg_3chain = true;
				}
				
				// After 60 calls in step 320 the erase animation starts; the board stays dark in
				// the meantime.
				jobcnt4 = 60;
				subjob=320;
				break;

				
			//pzl移動　待機
			case 301:

				mainjob_game_normal_sub_move1_nextblkswap();
				
				jobcnt4 -=1;
				if(jobcnt4 > 0)
					break;
				
				subjob+=1;
				
				break;

			
			//ステージクリア・レベルアップ判定
			case 302:
				
				// The default is to spawn the next block. Normal mode goes to stage clear once the
				// stage score reaches the target, and otherwise restores normal block sprites.
				subjob = 200;//ブロック落下へ
				
				if(gmpzl_now_game_mode == def_pzl_game_mode.normal)
				{
					if(gmpzl_work_stgscr >= gmpzl_work_tgtscr)
					{
						subjob = 400;//ステージクリアイベントへ
						
						break;
					}
					
					gmsub_chg_blkspr_mode(def_gmpzl_blocks_normal);
					
					break;
				}
				if(gmpzl_now_game_mode == def_pzl_game_mode.endless)
				{
					gmsub_chg_blkspr_mode(def_gmpzl_blocks_normal);
					
					// In endless mode the level rises once the used-block count reaches the table
					// value for the current level. Level index 19 is the cap, shown as 20.
					if(gmpzl_work_usedblk < def_pzl_lup_blocks[gmpzl_work_nowlevel])
						break;
					
					th_snd.play_req(0,19,100,0,100);
					
					gmpzl_work_nowlevel+=1;
					if(gmpzl_work_nowlevel > 19)
						gmpzl_work_nowlevel = 19;
					numsprset_update(def_gmpzl_work_numspr_level,gmpzl_work_nowlevel+1,true);
					Console.WriteLine("Game : Level Up = "+(gmpzl_work_nowlevel+1).ToString());
				}
				
				break;
			
			//erase Animation

			//pzl移動　erase Animation
			case 320:
				
				mainjob_game_normal_sub_move1_nextblkswap();
				
				jobcnt4 -=1;
				if(jobcnt4 > 0)
					break;
				
				Console.WriteLine("Game : Erase Anim Start.");
				gmpzl_sw1.Reset();
				gmpzl_sw1.Start();
				
				wk0 = gmpzl_work_blk_nowchain;
				if(wk0 > 21)
					wk0 = 21;
				th_snd.play_req(0,5,100,0,100);
				// The chain voice is picked by the same capped index as the score. The erase tone
				// starts at 24 and rises in step 321.
				th_snd.play_req(0,def_pzl_point_chainvoice[wk0],100,0,100);
				numsprset_setefx(def_gmpzl_work_numspr_nowpts);
				if(gmpzl_work_blk_nowchain >= 2)
					numsprset_setefx(def_gmpzl_work_numspr_nowchain);
				gmpzl_work_blk_nowerase_animtone = 24;
				subjob++;
				break;
			
			//pzl移動　
			case 321:
				
				mainjob_game_normal_sub_move1_nextblkswap();
				
				chkflg = false;
				for(y=7;y>0;y--)
				{
					for(x=1;x<7;x++)
					{
						if(pzl_buf[y][x].num >= 1)
						{
							//erased
							if(pzl_buf[y][x].erased == true)
							{
								chkflg = true;
								
								//待機中の場合
								if(pzl_buf[y][x].waitcnt > 0)
								{
									pzl_buf[y][x].waitcnt-=1;
									if(pzl_buf[y][x].waitcnt <= 0)
									{
										//削除音段階処理待ち解除
										th_snd.play_req_tone(0,6,gmpzl_work_blk_nowerase_animtone);
										gmpzl_work_blk_nowerase_animtone += 2;
										if(gmpzl_work_blk_nowerase_animtone > 40)
											gmpzl_work_blk_nowerase_animtone = 40;
									}
								}
								else
								{
									//通常演出
									
									//拡大
									pzl_buf[y][x].mul += pzl_buf[y][x].mulspd;
									
									//減衰
									pzl_buf[y][x].alp -= pzl_buf[y][x].alpspd;
									// After the wait, each erased cell grows and fades; it is
									// redrawn while its alpha is above 0 and removed otherwise.
									if(pzl_buf[y][x].alp > 0)
									{
										gmsub_setblk_pos(def_spr_pzl_blocks+pzl_buf[y][x].spr,x,y,pzl_buf[y][x].mul,pzl_buf[y][x].alp,0);
									}
									else
									{
										//実データ破棄
										if(pzl_buf[y][x].link_u == true)
										{
											pzl_buf[y][x].link_u = false;
											pzl_buf[y-1][x].link_d = false;
										}
										if(pzl_buf[y][x].link_d == true)
										{
											pzl_buf[y][x].link_d = false;
											pzl_buf[y+1][x].link_u = false;
										}
										if(pzl_buf[y][x].link_l == true)
										{
											pzl_buf[y][x].link_l = false;
											pzl_buf[y][x-1].link_r = false;
										}
										if(pzl_buf[y][x].link_r == true)
										{
											pzl_buf[y][x].link_r = false;
											pzl_buf[y][x+1].link_l = false;
										}
										
										//描画オブジェクト破棄
										gmsub_release_blkspr(pzl_buf[y][x].spr);
										
										pzl_buf[y][x].erased = false;
										pzl_buf[y][x].num = 0;
									}
								}
							}
						}
					}
				}

				// The step repeats until no erased cells remain; points are only added once the
				// whole animation has finished.
				if(chkflg == true)
					break;
				
				mainjob_game_normal_sub_addpoints(gmpzl_work_nowpts);
				
				spr[def_spr_pzl_pts].Visible = false;
				numsprset_clear(def_gmpzl_work_numspr_nowpts);
				if(gmpzl_work_blk_nowchain >= 2)
					numsprset_clear(def_gmpzl_work_numspr_nowchain);
				if( gmpzl_work_blk_nowchain >= 2 )
					spr[def_spr_pzl_chain].Visible = false;

				Console.WriteLine("Game : Erase Anim End - "+gmpzl_sw1.ElapsedMilliseconds.ToString()+"ms");
				
				
				subjob = 330;
				break;
			
			//pzl移動　空きスペース補填
			case 330:
				
				mainjob_game_normal_sub_move1_nextblkswap();
				
				Console.WriteLine("Game : Drop free space Start.");
				gmpzl_sw1.Reset();
				gmpzl_sw1.Start();
				
				chkflg = true;
				for(y=7;y>0;y--)
				{
					for(x=1;x<7;x++)
					{
						// A single block drops one row. A pair linked vertically moves down
						// together, and a pair linked to the right moves only when the cell below
						// its right half is also empty.
						if(pzl_buf[y][x].num == 0 && pzl_buf[y-1][x].num >= 1)
						{
							//単独ブロック
							if(pzl_buf[y-1][x].link_u == false && pzl_buf[y-1][x].link_d == false && pzl_buf[y-1][x].link_l == false && pzl_buf[y-1][x].link_r == false)
							{
								pzl_buf[y][x] = pzl_buf[y-1][x];
								pzl_buf[y-1][x].num = 0;
								chkflg = false;
								gmsub_setblk_pos(def_spr_pzl_blocks+pzl_buf[y][x].spr,x,y,1,1,0);
							}
							//縦連結
							else if(pzl_buf[y-1][x].link_u == true)
							{
								pzl_buf[y][x] = pzl_buf[y-1][x];
								pzl_buf[y-1][x] = pzl_buf[y-2][x];
								pzl_buf[y-2][x].num = 0;
								chkflg = false;
								gmsub_setblk_pos(def_spr_pzl_blocks+pzl_buf[y][x].spr,x,y,1,1,0);
								gmsub_setblk_pos(def_spr_pzl_blocks+pzl_buf[y-1][x].spr,x,y-1,1,1,0);
							}
							//横連結
							else if(pzl_buf[y-1][x].link_r == true && pzl_buf[y][x+1].num == 0)
							{
								pzl_buf[y][x] = pzl_buf[y-1][x];
								pzl_buf[y-1][x].num = 0;
								pzl_buf[y][x+1] = pzl_buf[y-1][x+1];
								pzl_buf[y-1][x+1].num = 0;
								chkflg = false;
								gmsub_setblk_pos(def_spr_pzl_blocks+pzl_buf[y][x].spr,x,y,1,1,0);
								gmsub_setblk_pos(def_spr_pzl_blocks+pzl_buf[y][x+1].spr,x+1,y,1,1,0);
							}
						}
					}
				}
				
				gmsub_chg_blkspr_mode(def_gmpzl_blocks_dark);
				
				Console.WriteLine("Game : Drop free space End - "+gmpzl_sw1.ElapsedMilliseconds.ToString()+"ms");
				
				// Anything that moved keeps this step active, so blocks fall one row per call.
				// When a pass moves nothing, the board returns to step 300 to look for chain
				// erases.
				if(chkflg == false)
					break;
				
				subjob = 300;
				break;

			//ステージクリア　演出
			case 400:
				
				Console.WriteLine("Game : StageClear Start.");
				
				// on_game_playing goes false, and the current and next block sprites are hidden
				// while the stage-clear sequence runs.
				on_game_playing = false;
				th_snd.play_req(1,5,100,0,100);
				
				gmsub_chg_blkspr_mode(def_gmpzl_blocks_dark);
				
				spr[def_spr_pzl_nowblk].Visible = false;
				spr[def_spr_pzl_nowblk+1].Visible = false;
				spr[def_spr_pzl_nextblk].Visible = false;
				spr[def_spr_pzl_nextblk+1].Visible = false;
				
				jobcnt4 = 60;
				subjob++;
				break;
				
			//STAGE CLEAR
			case 401:
				
				jobcnt4--;
				if(jobcnt4 > 0)
					break;
				
				spr[def_spr_pzl_msg].TileIndex2D = new Vector2i(0,def_gmpzl_menus_stageclear);//STAGE CLEAR
				gmpzl_work_msg_mode = 1;
				gmpzl_work_msg_mul = 0.5f;
				gmpzl_work_msg_mulspd = 0.05f;
				gmpzl_work_msg_px = def_pos_pzl_msg_stageclear[0];
				gmpzl_work_msg_py = def_pos_pzl_msg_stageclear[1];
				gmpzl_work_msg_w = def_pos_pzl_msg_stageclear_wh[0];
				gmpzl_work_msg_h = def_pos_pzl_msg_stageclear_wh[1];
				
				subjob++;
				break;
				
			//残り時間ボーナス加算
			case 402:
				
				if(gmpzl_work_time > 0)
				{
					th_snd.play_req(0,19,100,0,100);
					gmpzl_work_time--;
					numsprset_update(def_gmpzl_work_numspr_time,gmpzl_work_time,true);
					
					// Each remaining second gives (level+1)*5 points to both the stage score and
					// the total, one second every 3 calls. For example, at level index 2 with 20
					// seconds left, that is 15 points each time, 300 in all.
					gmpzl_work_nowpts = (gmpzl_work_nowlevel+1) * 5;
					gmpzl_work_stgscr += gmpzl_work_nowpts;
					gmpzl_work_total += gmpzl_work_nowpts;
					numsprset_update(def_gmpzl_work_numspr_stgscr,gmpzl_work_stgscr,true);
					numsprset_update(def_gmpzl_work_numspr_total,gmpzl_work_total,true);
					
					// The high score follows the total as soon as it is exceeded, so the saved
					// value in step 906 already includes the bonus.
					if(gmpzl_work_hiscore < gmpzl_work_total)
					{
						gmpzl_work_hiscore = gmpzl_work_total;
						numsprset_update(def_gmpzl_work_numspr_hiscore,gmpzl_work_hiscore,true);
					}
					
					jobcnt4 = 3;
					subjob++;
					break;
				}
				
				subjob = 410;
				break;
				
			//加算間隔待機
			case 403:
				
				jobcnt4--;
				if(jobcnt4 > 0)
					break;
				
				subjob = 402;
				break;
				
			//演出待機解除待ち
			case 410:
				
				if(gmpzl_work_msg_mode != 0)
					break;
				
				th_snd.play_req(0,10,100,0,100);
				
				// The level rises here, so the checks for 3 and 10 fire after clearing the third
				// and tenth stage.
				gmpzl_work_nowlevel++;
				
				//実績データ判定
				if(gmpzl_work_nowlevel == 3)
					achievement_unlock(def_achievelist_stage3clr);
				else if(gmpzl_work_nowlevel == 10)
					achievement_unlock(def_achievelist_stage10clr);
				
				// The pad states are reset once the message settles, so a press made earlier does
				// not skip the prompt in step 411.
				gpad_yes.os = -1;
				gpad_no.os = -1;
				gpad_start.os = -1;
				
				subjob++;
				break;
				
			//意向待ち
			case 411:
				
				// Yes and No are handled the same way; either one closes the message.
				if(gpad_yes.os < 0 && gpad_no.os < 0)
					break;
				
				th_snd.play_req(0,0,100,0,100);
				gmpzl_work_msg_mode = 2;
				gmpzl_work_msg_mulspd = 0.05f;
				
				subjob++;
				break;
				
			//演出終了待機
			case 412:
				
				if(gmpzl_work_msg_mode != 0)
					break;
				
				jobcnt4 = 60;
				subjob++;
				break;
				
			//次ステージ判定
			case 413:
				
				jobcnt4--;
				if(jobcnt4 > 0)
					break;
				
				// Without a purchase, play stops once two stages are cleared, with reason 3.
				if(purchase_ok == 0 && gmpzl_work_nowlevel >= 2)
				{
					Console.WriteLine("Game : StageClear End - Trial End");
					jobcnt3 = 3;
					subjob = def_zid_info_waku;
					break;
				}
				
				if(gmpzl_work_nowlevel >= def_pzl_max_stage)
				{
					Console.WriteLine("Game : StageClear End - All clear");
					jobcnt3 = 4;
					subjob = 900;
					break;
				}
				
				Console.WriteLine("Game : StageClear End - Next stage");
				// The next stage only resets the stage buffer and goes back to step 100; textures
				// are not loaded again.
				gmsub_pzlbuf_init_stgbuf();
				subjob = 100;
				break;
				
			//ゲームオーバー　演出
			case 900:
				
				Console.WriteLine("Game : GameOver Start.");
				
				on_game_playing = false;
				flag_onrestored = false;//オートサスペンド復帰判定フラグ消去

				// This music request is played only for reasons 1 and 2; trial end and all-clear
				// go straight on to their own message sound.
				if(jobcnt3 < 3)
					th_snd.play_req(1,4,100,0,100);

				spr[def_spr_pzl_nowblk].Visible = false;
				spr[def_spr_pzl_nowblk+1].Visible = false;
				jobcnt2 = 1;
				jobcnt4=5;
				subjob++;
				break;
				
			//消去演出
			case 901:
				
				jobcnt4--;
				if(jobcnt4>0)
					break;
				
				jobcnt4=5;
				gmsub_chg_blkspr_mode_line(def_gmpzl_blocks_dark,jobcnt2);
				jobcnt2++;
				if(jobcnt2 < 8)
					break;
				
				subjob++;
				break;

			//演出待機
			case 902:
				jobcnt4--;
				
				if(jobcnt4 > 0)
					break;

				
				// jobcnt3 picks the closing message: 3 shows trial end, 4 shows all clear, and 1
				// or 2 show game over.
				if(jobcnt3 == 3)//体験版終了表示
				{
					th_snd.play_req(0,20,100,0,100);
					spr[def_spr_pzl_msg].TileIndex2D = new Vector2i(0,def_gmpzl_menus_trialend);//体験版
					gmpzl_work_msg_mode = 1;
					gmpzl_work_msg_mul = 0.5f;
					gmpzl_work_msg_mulspd = 0.05f;
					gmpzl_work_msg_px = def_pos_pzl_msg_trialend[0];
					gmpzl_work_msg_py = def_pos_pzl_msg_trialend[1];
					gmpzl_work_msg_w = def_pos_pzl_msg_trialend_wh[0];
					gmpzl_work_msg_h = def_pos_pzl_msg_trialend_wh[1];
				}
				else if(jobcnt3 == 4)//All Clear!!
				{
					th_snd.play_req(0,20,100,0,100);
					spr[def_spr_pzl_msg].TileIndex2D = new Vector2i(0,def_gmpzl_menus_allclear);//All Clear
					gmpzl_work_msg_mode = 1;
					gmpzl_work_msg_mul = 0.5f;
					gmpzl_work_msg_mulspd = 0.05f;
					gmpzl_work_msg_px = def_pos_pzl_msg_allclear[0];
					gmpzl_work_msg_py = def_pos_pzl_msg_allclear[1];
					gmpzl_work_msg_w = def_pos_pzl_msg_allclear_wh[0];
					gmpzl_work_msg_h = def_pos_pzl_msg_allclear_wh[1];
				}
				else
				{
					th_snd.play_req(0,11,100,0,100);
					spr[def_spr_pzl_msg].TileIndex2D = new Vector2i(0,def_gmpzl_menus_gameover);//GameOver
					gmpzl_work_msg_mode = 1;
					gmpzl_work_msg_mul = 0.5f;
					gmpzl_work_msg_mulspd = 0.05f;
					gmpzl_work_msg_px = def_pos_pzl_msg_gameover[0];
					gmpzl_work_msg_py = def_pos_pzl_msg_gameover[1];
					gmpzl_work_msg_w = def_pos_pzl_msg_gameover_wh[0];
					gmpzl_work_msg_h = def_pos_pzl_msg_gameover_wh[1];
					
				}
				
				subjob++;
				break;
			//演出待機解除待ち
			case 903:
				
				if(gmpzl_work_msg_mode != 0)
					break;
				
				// The pad states are cleared before the prompt so that only a new Yes or No press
				// ends the message.
				gpad_yes.os = -1;
				gpad_no.os = -1;
				gpad_start.os = -1;
				
				subjob++;
				break;
				
			//意向待ち
			case 904:
				
				if(gpad_yes.os < 0 && gpad_no.os < 0)
					break;
				
				th_snd.play_req(0,0,100,0,100);
				gmpzl_work_msg_mode = 2;
				gmpzl_work_msg_mulspd = 0.05f;
				
				subjob++;
				break;

			//演出終了待機
			case 905:
				if(gmpzl_work_msg_mode != 0)
					break;
				
				// blind_sw = 1 starts the closing blind; step 906 waits for it to read 0.
				blind_sw = 1;
				
				subjob++;
				break;
				
			//演出終了待機
			case 906:
				if(blind_sw != 0)
					break;
				
				th_snd.play_req(1,0,100,0,100);//音楽停止
				
				//Bottom付け替え
				reset_sprite(0,def_spr_reset_btm,true,true,true);
				//背景演出消し
				spr[def_spr_wallpaper_top].Visible = true;
				// The top wallpaper and wave background are shown again, and bg_efx_sw is turned
				// on for the screens that follow.
				spr[def_spr_bg_wave_top].Visible = true;
				bg_efx_sw = 1;
				
				//Base操作不可解除
				gmpzl_now_endwait = 0;
				
				
				//終わり
				gmpzl_work_blk_anime_sw = false;

				// Every number sprite set, from 0 to numspr_pearmax-1, is cleared, including the
				// counters shown during play.
				for(x=0;x<numspr_pearmax;x++)
					numsprset_clear(x);
				
				Console.WriteLine("Game : GameOver End.");
				
				//セーブ
				Console.WriteLine("Game : DataSave Start.");
				
				// The maximum chain is stored raw, so it is reduced by one to match the displayed
				// count before saving. The high score is written to the mode's slot every time,
				// while the chain record is written only when it is higher.
				gmpzl_work_maxchain -=1;
				if(gmpzl_now_game_mode == def_pzl_game_mode.normal)
				{
					savedata.set_dword(def_savedata_ofs_maxscore_total,gmpzl_work_hiscore);
					if(gmpzl_work_maxchain > (int)savedata.get_dword(def_savedata_ofs_maxchain_total))
						savedata.set_dword(def_savedata_ofs_maxchain_total,gmpzl_work_maxchain);
				}
				else if(gmpzl_now_game_mode == def_pzl_game_mode.endless)
				{
					savedata.set_dword(def_savedata_ofs_maxscore_endless,gmpzl_work_hiscore);
					if(gmpzl_work_maxchain > (int)savedata.get_dword(def_savedata_ofs_maxchain_endless))
						savedata.set_dword(def_savedata_ofs_maxchain_endless,gmpzl_work_maxchain);
				}
				
				// Request 2 starts the save; step 907 polls savesys_sw and moves to the title once
				// it reads 0.
				savedata_rw_req(2);
				subjob++;
				
				break;
			case 907:
				
				if(savesys_sw == 0)
				{
					Console.WriteLine("Game : DataSave End.");
			
					set_mainjob(def_mainjob_id_title);//タイトルへ
				}
				
				break;
			}
			
			// This runs after every step on each call whenever the flag is set; steps 0 and 906
			// clear it.
			if(gmpzl_work_blk_anime_sw == true)
				mainjob_game_normal_sub_anime1();//アニメーション描画

		}
		
	}
}
