/*
 * Runs a gallery screen as a per-frame state machine stepped through mainjob4_sub. It loads the
 * list texture through the th_fileread_* request fields, then builds the title, caption, sample
 * and list sprites. It moves the selection with the pad and, for an unlocked entry, asks before
 * exporting its image to an album on a worker thread. Shared static fields link the steps:
 * savedata bytes mark which entries are unlocked, infomsg_wait_* drive the message dialogs, and
 * mainjob_4_80_work_thread_* carry the job to the worker and its result back. Each step either
 * finishes in one call or returns and is retried on the next frame.
 */
using System;
using System.Threading;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Math = Sce.PlayStation.HighLevel.GameEngine2D.Base.Math;

namespace proj_torlazo
{
  public partial class AppMain
  {
    /// <summary>
    /// Called once per frame. Setup runs through steps 0, 100, 101 and 102, browsing happens in 1
    /// and 2, the save sequence runs 3 to 7 before going back to 2, and step 90 tears the screen
    /// down.
    /// </summary>
    private static void mainjob_4_80()
    {
      switch (mainjob4_sub)
      {
        // Requests the list texture. The read is finished once th_fileread_req leaves 1, and step
        // 100 waits for that.
        case 0:
          th_fileread_num = 1;
          th_fileread_fn = def_tin_title_achievecg_list;
          th_fileread_req = 1;
          mainjob4_sub = 100;
          break;
        // Teardown. It removes the sprites, frees the list texture and drops the per-entry arrays.
        // Every pad field is set to -1 so a press still pending is not seen by the next screen,
        // which subjob 16 selects.
        case 90:
          reset_sprite(def_spr_achieve_listtop, def_spr_achieve_title, false, false, false);
          dispose_ti(def_tin_title_achievecg_list);
          mainjob_4_80_work_mul = null;
          mainjob_4_80_work_mulspd = null;
          gpad_down.ar = -1;
          gpad_right.ar = -1;
          gpad_up.ar = -1;
          gpad_left.ar = -1;
          gpad_yes.os = -1;
          gpad_no.os = -1;
          gpad_sankaku.os = -1;
          subjob = 16;
          break;
        // A value of 1 or 2 ends this call without advancing, so the check repeats on the next
        // frame. Any other value means the buffer is ready.
        case 100:
          if (th_fileread_req == 1)
            return;
          if (th_fileread_req == 2)
            break;
          // Builds the texture from the loaded bytes, using the tile grid counts from
          // sprf_filelist so that TileIndex2D can address single cells. It then issues a second
          // read with th_fileread_num = 2 before moving on to 101.
          ti[def_tin_title_achievecg_list] = new TextureInfo(new Texture2D(th_fileread_buf, false), new Vector2i(sprf_filelist[def_tin_title_achievecg_list].xcnt, sprf_filelist[def_tin_title_achievecg_list].ycnt));
          th_fileread_num = 2;
          th_fileread_req = 1;
          ++mainjob4_sub;
          break;
        case 101:
          if (th_fileread_req == 1)
            return;
          if (th_fileread_req == 2)
            break;
          mainjob4_sub = 102;
          break;
        // One-time setup. It clears the thread handshake (sel -1 means no save in progress) and
        // starts the selection at entry 0.
        case 102:
          mainjob_4_80_work_thread = null;
          mainjob_4_80_work_thread_rtnsts = 0;
          mainjob_4_80_work_thread_sel = -1;
          mainjob_4_80_work_nowsel = 0;
          mainjob_4_80_work_title_rot = 0;
          mainjob_4_80_work_mul = new float[def_collections_max];
          mainjob_4_80_work_mulspd = new float[def_collections_max];
          spr[def_spr_achieve_title] = new SpriteTile();
          spr[def_spr_achieve_title].TextureInfo = ti[def_tin_menu];
          // The title tile row comes from the shared menu table, indexed by jobcnt2 and the
          // achieve column.
          spr[def_spr_achieve_title].TileIndex2D = new Vector2i(0, mainjob_title_work_menulist[jobcnt2, mainjob_title_work_menulist_achieve]);
          spr[def_spr_achieve_title].CenterSprite(TRS.Local.TopLeft);
          spr[def_spr_achieve_title].Scale = spr[def_spr_achieve_title].CalcSizeInPixels();
          spr[def_spr_achieve_title].Rotate(Math.Deg2Rad(0.0f));
          // Positions are given from the top of the screen, so y is flipped with base_h because
          // the scene's y axis grows upward. The title starts at alpha 0 and mainjob_4_80_sub1
          // fades it in.
          spr[def_spr_achieve_title].Position = new Vector2(def_pos_achieve_title[0], base_h - def_pos_achieve_title[1]);
          spr[def_spr_achieve_title].BlendMode = BlendMode.Normal;
          spr[def_spr_achieve_title].Color.A = 0.0f;
          spr[def_spr_achieve_title].Visible = true;
          scene.AddChild(spr[def_spr_achieve_title], def_zid_achieve_title);
          spr[def_spr_achieve_cgtext] = new SpriteTile();
          spr[def_spr_achieve_cgtext].TextureInfo = ti[def_tin_title_achievecg_list];
          // Column nowlang picks the language variant. Row 0 holds the caption and row 1 the
          // sample shown for a locked entry.
          spr[def_spr_achieve_cgtext].TileIndex2D = new Vector2i(nowlang, 0);
          spr[def_spr_achieve_cgtext].CenterSprite(TRS.Local.TopLeft);
          spr[def_spr_achieve_cgtext].Scale = spr[def_spr_achieve_cgtext].CalcSizeInPixels();
          spr[def_spr_achieve_cgtext].Rotate(Math.Deg2Rad(0.0f));
          spr[def_spr_achieve_cgtext].Position = new Vector2(def_pos_achieve_cgtext[0], base_h - def_pos_achieve_cgtext[1]);
          spr[def_spr_achieve_cgtext].BlendMode = BlendMode.Normal;
          spr[def_spr_achieve_cgtext].Color.A = 0.0f;
          // The caption stays hidden unless the selected entry is unlocked.
          spr[def_spr_achieve_cgtext].Visible = false;
          scene.AddChild(spr[def_spr_achieve_cgtext], def_zid_achieve_cgtext);
          spr[def_spr_achieve_cgsample] = new SpriteTile();
          spr[def_spr_achieve_cgsample].TextureInfo = ti[def_tin_title_achievecg_list];
          spr[def_spr_achieve_cgsample].TileIndex2D = new Vector2i(nowlang, 1);
          spr[def_spr_achieve_cgsample].CenterSprite(TRS.Local.TopLeft);
          spr[def_spr_achieve_cgsample].Scale = spr[def_spr_achieve_cgsample].CalcSizeInPixels();
          spr[def_spr_achieve_cgsample].Rotate(Math.Deg2Rad(0.0f));
          spr[def_spr_achieve_cgsample].Position = new Vector2(def_pos_achieve_cgsample[0], base_h - def_pos_achieve_cgsample[1]);
          spr[def_spr_achieve_cgsample].BlendMode = BlendMode.Normal;
          spr[def_spr_achieve_cgsample].Color.A = 0.0f;
          spr[def_spr_achieve_cgsample].Visible = true;
          scene.AddChild(spr[def_spr_achieve_cgsample], def_zid_achieve_cgsample);
          // A savedata byte of exactly 1 means the entry is unlocked. In that case the sample
          // shows that entry's own tile from def_mainjob_4_80_work_cgsample_tile.
          if (savedata.get_byte(def_savedata_ofs_collections + mainjob_4_80_work_nowsel) == 1)
          {
            spr[def_spr_achieve_cgsample].TileIndex2D = new Vector2i(def_mainjob_4_80_work_cgsample_tile[mainjob_4_80_work_nowsel, 0], def_mainjob_4_80_work_cgsample_tile[mainjob_4_80_work_nowsel, 1]);
            spr[def_spr_achieve_cgtext].Visible = true;
          }
          // Creates one list sprite per collection entry. Each starts with mul 1 and speed 0.
          for (int i = 0; i < def_collections_max; ++i)
          {
            mainjob_4_80_work_mul[i] = 1f;
            mainjob_4_80_work_mulspd[i] = 0.0f;
            spr[def_spr_achieve_listtop + i] = new SpriteTile();
            spr[def_spr_achieve_listtop + i].TextureInfo = ti[def_tin_menu];
            // Unlocked entries use tile row 20 - i and locked ones sit 10 rows lower. For i = 0
            // that is row 20 when unlocked and row 10 when locked. For i = 3 it is 17 or 7.
            if (savedata.get_byte(def_savedata_ofs_collections + i) == 1)
              spr[def_spr_achieve_listtop + i].TileIndex2D = new Vector2i(0, 20 - i);
            else
              spr[def_spr_achieve_listtop + i].TileIndex2D = new Vector2i(0, 20 - i - 10);
            spr[def_spr_achieve_listtop + i].CenterSprite(TRS.Local.TopLeft);
            spr[def_spr_achieve_listtop + i].Scale = spr[def_spr_achieve_listtop + i].CalcSizeInPixels();
            spr[def_spr_achieve_listtop + i].Rotate(Math.Deg2Rad(0.0f));
            // Entries start past the scene's right edge, each 100 px further right than the one
            // before. Entry 2 starts at scene_w + 210. Rows step down by
            // def_pos_achieve_list_h_ofs per index.
            spr[def_spr_achieve_listtop + i].Position = new Vector2(scene_w + 10f + i * 100f, base_h - (def_pos_achieve_list[1] + def_pos_achieve_list_h_ofs * i));
            spr[def_spr_achieve_listtop + i].BlendMode = BlendMode.Normal;
            spr[def_spr_achieve_listtop + i].Visible = true;
            scene.AddChild(spr[def_spr_achieve_listtop + i], 210);
          }
          mainjob4_sub = 1;
          break;
        // Stays here until mainjob_4_80_sub2 returns at least def_collections_max. Then it gives
        // the current entry a mul of 1 and speed 0.01 and goes to browsing.
        case 1:
          mainjob_4_80_sub1();
          if (mainjob_4_80_sub2() < def_collections_max)
            break;
          mainjob_4_80_work_mul[mainjob_4_80_work_nowsel] = 1f;
          mainjob_4_80_work_mulspd[mainjob_4_80_work_nowsel] = 0.01f;
          ++mainjob4_sub;
          break;
        case 2:
          // Fades the sample and caption in together by 0.05 per frame, capped at 1. From 0 this
          // takes 20 frames.
          if (spr[def_spr_achieve_cgsample].Color.A < 1f)
          {
            float alp = spr[def_spr_achieve_cgsample].Color.A + 0.05f;
            if (alp > 1f)
              alp = 1f;
            spr[def_spr_achieve_cgsample].Color.A = alp;
            spr[def_spr_achieve_cgtext].Color.A = alp;
          }
          mainjob_4_80_sub2();
          mainjob_4_80_sub1();
          // Next entry. All pad fields are cleared so one press moves the selection only once.
          if (gpad_down.ar >= 0 || gpad_right.ar >= 0)
          {
            th_snd.play_req(0, 2, 100, 0, 100);
            gpad_down.ar = -1;
            gpad_right.ar = -1;
            gpad_up.ar = -1;
            gpad_left.ar = -1;
            gpad_yes.os = -1;
            gpad_no.os = -1;
            gpad_sankaku.os = -1;
            // loop_minmax computes the new index from nowsel + 1 over the range 0 to
            // def_collections_max.
            mainjob_4_80_work_nowsel = loop_minmax(mainjob_4_80_work_nowsel + 1, 0, def_collections_max);
            mainjob_4_80_work_mul[mainjob_4_80_work_nowsel] = 1f;
            mainjob_4_80_work_mulspd[mainjob_4_80_work_nowsel] = 0.01f;
            if (savedata.get_byte(def_savedata_ofs_collections + mainjob_4_80_work_nowsel) == 1)
            {
              spr[def_spr_achieve_cgsample].TileIndex2D = new Vector2i(def_mainjob_4_80_work_cgsample_tile[mainjob_4_80_work_nowsel, 0], def_mainjob_4_80_work_cgsample_tile[mainjob_4_80_work_nowsel, 1]);
              spr[def_spr_achieve_cgtext].Visible = true;
            }
            else
            {
              spr[def_spr_achieve_cgsample].TileIndex2D = new Vector2i(nowlang, 1);
              spr[def_spr_achieve_cgtext].Visible = false;
            }
            // Both alphas drop to 0 so the new sample fades in again through the block above.
            spr[def_spr_achieve_cgsample].Color.A = 0.0f;
            spr[def_spr_achieve_cgtext].Color.A = 0.0f;
            break;
          }
          if (gpad_up.ar >= 0 || gpad_left.ar >= 0)
          {
            th_snd.play_req(0, 2, 100, 0, 100);
            gpad_down.ar = -1;
            gpad_right.ar = -1;
            gpad_up.ar = -1;
            gpad_left.ar = -1;
            gpad_yes.os = -1;
            gpad_no.os = -1;
            gpad_sankaku.os = -1;
            mainjob_4_80_work_nowsel = loop_minmax(mainjob_4_80_work_nowsel - 1, 0, def_collections_max);
            mainjob_4_80_work_mul[mainjob_4_80_work_nowsel] = 1f;
            mainjob_4_80_work_mulspd[mainjob_4_80_work_nowsel] = 0.01f;
            if (savedata.get_byte(def_savedata_ofs_collections + mainjob_4_80_work_nowsel) == 1)
            {
              spr[def_spr_achieve_cgsample].TileIndex2D = new Vector2i(def_mainjob_4_80_work_cgsample_tile[mainjob_4_80_work_nowsel, 0], def_mainjob_4_80_work_cgsample_tile[mainjob_4_80_work_nowsel, 1]);
              spr[def_spr_achieve_cgtext].Visible = true;
            }
            else
            {
              spr[def_spr_achieve_cgsample].TileIndex2D = new Vector2i(nowlang, 1);
              spr[def_spr_achieve_cgtext].Visible = false;
            }
            spr[def_spr_achieve_cgsample].Color.A = 0.0f;
            spr[def_spr_achieve_cgtext].Color.A = 0.0f;
            break;
          }
          // Triangle starts a save only for an unlocked entry. A locked entry gets only sound 3.
          if (gpad_sankaku.os >= 0)
          {
            gpad_down.ar = -1;
            gpad_right.ar = -1;
            gpad_up.ar = -1;
            gpad_left.ar = -1;
            gpad_yes.os = -1;
            gpad_no.os = -1;
            gpad_sankaku.os = -1;
            if (savedata.get_byte(def_savedata_ofs_collections + mainjob_4_80_work_nowsel) == 1)
            {
              infomsg_replace_str_albumname = "ECL001_WP";
              // The photo name uses the 1-based entry number. Entry 0 gives "ECL001_WP_1.jpg".
              infomsg_replace_str_photoname = "ECL001_WP_#.jpg".Replace("#", (mainjob_4_80_work_nowsel + 1).ToString());
              // The -1 return targets keep the dialog from switching jobs itself. Step 3 reads its
              // answer from infomsg_wait_rtnsts.
              infomsg_wait_rtnmj_y = -1;
              infomsg_wait_rtnsj_y = -1;
              infomsg_wait_rtnmj_n = -1;
              infomsg_wait_rtnsj_n = -1;
              infomsg_wait_msgidx = def_infomsg_list_save_wallpaper;
              infomsg_wait_enable_mainjob = 1;
              infomsg_wait_sw = 1;
              ++mainjob4_sub;
              break;
            }
            th_snd.play_req(0, 3, 100, 0, 100);
            break;
          }
          // Either confirm or cancel leaves the screen through step 90.
          if (gpad_yes.os >= 0 || gpad_no.os >= 0)
          {
            th_snd.play_req(0, 0, 100, 0, 100);
            mainjob4_sub = 90;
            break;
          }
          break;
        case 3:
          if (spr[def_spr_achieve_cgsample].Color.A < 1f)
          {
            float alp = spr[def_spr_achieve_cgsample].Color.A + 0.05f;
            if (alp > 1f)
              alp = 1f;
            spr[def_spr_achieve_cgsample].Color.A = alp;
            spr[def_spr_achieve_cgtext].Color.A = alp;
          }
          mainjob_4_80_sub2();
          mainjob_4_80_sub1();
          // Waits for the confirmation dialog to close. A result of 0 goes back to browsing and
          // any other value goes ahead with the save.
          if (infomsg_wait_sw != 0)
            break;
          infomsg_wait_enable_mainjob = 0;
          if (infomsg_wait_rtnsts == 0)
          {
            --mainjob4_sub;
            break;
          }
          infomsg_wait_rtnmj_y = -1;
          infomsg_wait_rtnsj_y = -1;
          infomsg_wait_rtnmj_n = -1;
          infomsg_wait_rtnsj_n = -1;
          // Shows the wait message and turns on the loading indicator while the export runs.
          infomsg_wait_msgidx = def_infomsg_list_save_wallpaper_wait;
          infomsg_wait_enable_mainjob = 1;
          infomsg_wait_sw = 1;
          nowloading_mode = 1;
          nowloading_val = 0;
          nowloading_cnt = 0;
          nowloading_sw = 1;
          mainjob_4_80_work_waitcnt = 0;
          mainjob_4_80_work_thread_rtnsts = 0;
          // The job's parameters are copied into the thread fields before Start, so the worker
          // reads fixed values even if the selection fields change later. A thread_sel of 0 or
          // more marks the save as running until the worker sets it back to -1.
          mainjob_4_80_work_thread_sel = mainjob_4_80_work_nowsel;
          mainjob_4_80_work_thread_album = infomsg_replace_str_albumname;
          mainjob_4_80_work_thread_photo = infomsg_replace_str_photoname;
          // The source is the full-size file from wallpaper_filelist under dir_img, not the sprite
          // tile.
          mainjob_4_80_work_thread_base = dir_img + wallpaper_filelist[mainjob_4_80_work_nowsel];
          mainjob_4_80_work_thread = new Thread(mainjob_4_80_sub_thread);
          mainjob_4_80_work_thread.Name = "Wallpaper Save Thread";
          mainjob_4_80_work_thread.Priority = ThreadPriority.BelowNormal;
          mainjob_4_80_work_thread.Start();
          ++mainjob4_sub;
          break;
        case 4:
          if (spr[def_spr_achieve_cgsample].Color.A < 1f)
          {
            float alp = spr[def_spr_achieve_cgsample].Color.A + 0.05f;
            if (alp > 1f)
              alp = 1f;
            spr[def_spr_achieve_cgsample].Color.A = alp;
            spr[def_spr_achieve_cgtext].Color.A = alp;
          }
          mainjob_4_80_sub2();
          mainjob_4_80_sub1();
          // Counts frames so the wait message stays up for at least 60 of them.
          ++mainjob_4_80_work_waitcnt;
          // Moves on only once the worker has cleared thread_sel and 60 frames have passed. It
          // then asks the dialog to close.
          if (mainjob_4_80_work_thread_sel >= 0 || mainjob_4_80_work_waitcnt < 60)
            break;
          infomsg_wait_exit_req = 1;
          ++mainjob4_sub;
          break;
        case 5:
          if (spr[def_spr_achieve_cgsample].Color.A < 1f)
          {
            float alp = spr[def_spr_achieve_cgsample].Color.A + 0.05f;
            if (alp > 1f)
              alp = 1f;
            spr[def_spr_achieve_cgsample].Color.A = alp;
            spr[def_spr_achieve_cgtext].Color.A = alp;
          }
          mainjob_4_80_sub2();
          mainjob_4_80_sub1();
          // After the wait dialog closes, the worker's result picks the message: 1 gives the
          // success message and any other value the error message.
          if (infomsg_wait_sw != 0)
            break;
          if (mainjob_4_80_work_thread_rtnsts == 1)
          {
            infomsg_wait_rtnmj_y = -1;
            infomsg_wait_rtnsj_y = -1;
            infomsg_wait_rtnmj_n = -1;
            infomsg_wait_rtnsj_n = -1;
            infomsg_wait_msgidx = def_infomsg_list_save_wallpaper_ok;
            infomsg_wait_enable_mainjob = 1;
            infomsg_wait_sw = 1;
          }
          else
          {
            infomsg_wait_rtnmj_y = -1;
            infomsg_wait_rtnsj_y = -1;
            infomsg_wait_rtnmj_n = -1;
            infomsg_wait_rtnsj_n = -1;
            infomsg_wait_msgidx = def_infomsg_list_save_wallpaper_error;
            infomsg_wait_enable_mainjob = 1;
            infomsg_wait_sw = 1;
          }
          nowloading_sw = 9;
          ++mainjob4_sub;
          break;
        case 6:
          if (spr[def_spr_achieve_cgsample].Color.A < 1f)
          {
            float alp = spr[def_spr_achieve_cgsample].Color.A + 0.05f;
            if (alp > 1f)
              alp = 1f;
            spr[def_spr_achieve_cgsample].Color.A = alp;
            spr[def_spr_achieve_cgtext].Color.A = alp;
          }
          mainjob_4_80_sub2();
          mainjob_4_80_sub1();
          // Waits for the result message to be dismissed before handing the dialog back to the
          // main job.
          if (infomsg_wait_sw != 0)
            break;
          infomsg_wait_enable_mainjob = 0;
          ++mainjob4_sub;
          break;
        case 7:
          if (spr[def_spr_achieve_cgsample].Color.A < 1f)
          {
            float alp = spr[def_spr_achieve_cgsample].Color.A + 0.05f;
            if (alp > 1f)
              alp = 1f;
            spr[def_spr_achieve_cgsample].Color.A = alp;
            spr[def_spr_achieve_cgtext].Color.A = alp;
          }
          mainjob_4_80_sub2();
          mainjob_4_80_sub1();
          // Waits until the worker thread is no longer running before dropping its reference and
          // going back to browsing. A second save can start only after this.
          if (mainjob_4_80_work_thread.ThreadState == ThreadState.Running)
            break;
          mainjob_4_80_work_thread = null;
          mainjob4_sub = 2;
          break;
      }
    }

    /// <summary>
    /// Worker thread body. It reads the file at thread_base, decodes it and exports it to the album
    /// under the photo name. On success it sets thread_rtnsts to 1. A SystemException sets it to -1
    /// instead and disposes any image already created. The stopwatch times the whole run for the
    /// log.
    /// </summary>
    private static void mainjob_4_80_sub_thread()
    {
      System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
      stopwatch.Start();
      Console.WriteLine("Wallpaper save thread - Start");
      Console.WriteLine("Wallpaper save - BASE : " + mainjob_4_80_work_thread_base);
      Console.WriteLine("Wallpaper save - ALBUM : " + mainjob_4_80_work_thread_album);
      Console.WriteLine("Wallpaper save - PHOTO : " + mainjob_4_80_work_thread_photo);
      Image image = null;
      try
      {
        Console.WriteLine("Wallpaper save - Read JPG");
        image = new Image(mainjob_4_80_work_thread_base);
        Console.WriteLine("Wallpaper save - Decord");
        image.Decode();
        Console.WriteLine("Wallpaper save - Export");
        image.Export(mainjob_4_80_work_thread_album, mainjob_4_80_work_thread_photo);
        Console.WriteLine("Wallpaper save - Dispose");
        image.Dispose();
        image = null;
        mainjob_4_80_work_thread_rtnsts = 1;
        Console.WriteLine("Wallpaper save - Ok");
      }
      catch (SystemException ex)
      {
        Console.WriteLine("Wallpaper save - Error : Mesage = " + ex.Message);
        Console.WriteLine("Wallpaper save - Error : Source = " + ex.Source);
        mainjob_4_80_work_thread_rtnsts = -1;
        if (image != null)
        {
          Console.WriteLine("Wallpaper save - Dispose");
          image.Dispose();
          image = null;
        }
      }
      Console.WriteLine("Wallpaper save thread - End = " + stopwatch.ElapsedMilliseconds.ToString() + "ms");
      // Clearing thread_sel to -1 is the last step of both the success and the SystemException
      // paths. It tells step 4 that thread_rtnsts is final.
      mainjob_4_80_work_thread_sel = -1;
    }

    /// <summary>
    /// Animates the title each frame: fades it in, scales it up and spins it.
    /// </summary>
    private static void mainjob_4_80_sub1()
    {
      // Fades the title by 0.005 per frame and stops at alpha 0.4. From 0 that takes 80 frames.
      if (spr[def_spr_achieve_title].Color.A < 0.4f)
      {
        spr[def_spr_achieve_title].Color.A += 0.005f;
        if (spr[def_spr_achieve_title].Color.A > 0.4f)
          spr[def_spr_achieve_title].Color.A = 0.4f;
      }
      // The title is drawn 6x its pixel size, or 9x when nowlang is not 0.
      float mul = 6f;
      if (nowlang != 0)
        mul = 9f;
      float[] pos = calc_sprpos(def_tin_menu, mul, def_pos_achieve_title[0], def_pos_achieve_title[1]);
      spr[def_spr_achieve_title].Scale = new Vector2(spr[def_spr_achieve_title].CalcSizeInPixels().X * mul, spr[def_spr_achieve_title].CalcSizeInPixels().Y * mul);
      // This position from calc_sprpos is replaced below. Only the rotation-adjusted position from
      // calc_rotpos_wh is left on the sprite when the method returns.
      spr[def_spr_achieve_title].Position = new Vector2(pos[0], base_h - pos[1]);
      // Turns the title one degree per frame, stepping the angle down through loop_minmax over 0
      // to 360.
      mainjob_4_80_work_title_rot = loop_minmax(mainjob_4_80_work_title_rot - 1, 0, 360);
      spr[def_spr_achieve_title].Angle = Math.Deg2Rad(mainjob_4_80_work_title_rot);
      // Passes the scaled pixel size, the current angle and the unrotated position, cast to int,
      // to calc_rotpos_wh. Its result becomes the final position, with y flipped by base_h.
      float[] rpos = calc_rotpos_wh((int) (spr[def_spr_achieve_title].CalcSizeInPixels().X * mul), (int) (spr[def_spr_achieve_title].CalcSizeInPixels().Y * mul), mainjob_4_80_work_title_rot, (int) pos[0], (int) pos[1]);
      spr[def_spr_achieve_title].Position = new Vector2(rpos[0], base_h - rpos[1]);
    }
  }
}
