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
    private static void mainjob_4_80()
    {
      int index = mainjob4_sub;
      switch (index)
      {
        case 0:
          th_fileread_num = 1;
          th_fileread_fn = 20;
          th_fileread_req = 1;
          mainjob4_sub = 100;
          break;
        case 90:
          reset_sprite(def_spr_achieve_listtop, def_spr_achieve_title, false, false, false);
          dispose_ti(20);
          mainjob_4_80_work_mul = (float[]) null;
          mainjob_4_80_work_mulspd = (float[]) null;
          gpad_down.ar = -1;
          gpad_right.ar = -1;
          gpad_up.ar = -1;
          gpad_left.ar = -1;
          gpad_yes.os = -1;
          gpad_no.os = -1;
          gpad_sankaku.os = -1;
          subjob = 16;
          break;
        case 100:
          if (th_fileread_req == 1)
            return;
          if (th_fileread_req == 2)
            break;
          ti[20] = new TextureInfo(new Texture2D(th_fileread_buf, false), new Vector2i(sprf_filelist[20].xcnt, sprf_filelist[20].ycnt));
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
        case 102:
          mainjob_4_80_work_thread = (Thread) null;
          mainjob_4_80_work_thread_rtnsts = 0;
          mainjob_4_80_work_thread_sel = -1;
          mainjob_4_80_work_nowsel = 0;
          mainjob_4_80_work_title_rot = 0;
          mainjob_4_80_work_mul = new float[10];
          mainjob_4_80_work_mulspd = new float[10];
          spr[def_spr_achieve_title] = new SpriteTile();
          spr[def_spr_achieve_title].TextureInfo = ti[13];
          spr[def_spr_achieve_title].TileIndex2D = new Vector2i(0, mainjob_title_work_menulist[jobcnt2, 2]);
          spr[def_spr_achieve_title].CenterSprite(TRS.Local.TopLeft);
          spr[def_spr_achieve_title].Scale = spr[def_spr_achieve_title].CalcSizeInPixels();
          spr[def_spr_achieve_title].Rotate(Math.Deg2Rad(0.0f));
          spr[def_spr_achieve_title].Position = new Vector2((float) def_pos_achieve_title[0], base_h - (float) def_pos_achieve_title[1]);
          spr[def_spr_achieve_title].BlendMode = BlendMode.Normal;
          spr[def_spr_achieve_title].Color.A = 0.0f;
          spr[def_spr_achieve_title].Visible = true;
          scene.AddChild((Node) spr[def_spr_achieve_title], 200);
          spr[def_spr_achieve_cgtext] = new SpriteTile();
          spr[def_spr_achieve_cgtext].TextureInfo = ti[20];
          spr[def_spr_achieve_cgtext].TileIndex2D = new Vector2i(nowlang, 0);
          spr[def_spr_achieve_cgtext].CenterSprite(TRS.Local.TopLeft);
          spr[def_spr_achieve_cgtext].Scale = spr[def_spr_achieve_cgtext].CalcSizeInPixels();
          spr[def_spr_achieve_cgtext].Rotate(Math.Deg2Rad(0.0f));
          spr[def_spr_achieve_cgtext].Position = new Vector2((float) def_pos_achieve_cgtext[0], base_h - (float) def_pos_achieve_cgtext[1]);
          spr[def_spr_achieve_cgtext].BlendMode = BlendMode.Normal;
          spr[def_spr_achieve_cgtext].Color.A = 0.0f;
          spr[def_spr_achieve_cgtext].Visible = false;
          scene.AddChild((Node) spr[def_spr_achieve_cgtext], 220);
          spr[def_spr_achieve_cgsample] = new SpriteTile();
          spr[def_spr_achieve_cgsample].TextureInfo = ti[20];
          spr[def_spr_achieve_cgsample].TileIndex2D = new Vector2i(nowlang, 1);
          spr[def_spr_achieve_cgsample].CenterSprite(TRS.Local.TopLeft);
          spr[def_spr_achieve_cgsample].Scale = spr[def_spr_achieve_cgsample].CalcSizeInPixels();
          spr[def_spr_achieve_cgsample].Rotate(Math.Deg2Rad(0.0f));
          spr[def_spr_achieve_cgsample].Position = new Vector2((float) def_pos_achieve_cgsample[0], base_h - (float) def_pos_achieve_cgsample[1]);
          spr[def_spr_achieve_cgsample].BlendMode = BlendMode.Normal;
          spr[def_spr_achieve_cgsample].Color.A = 0.0f;
          spr[def_spr_achieve_cgsample].Visible = true;
          scene.AddChild((Node) spr[def_spr_achieve_cgsample], 210);
          if ((int) savedata.get_byte(160 + mainjob_4_80_work_nowsel) == 1)
          {
            spr[def_spr_achieve_cgsample].TileIndex2D = new Vector2i(def_mainjob_4_80_work_cgsample_tile[mainjob_4_80_work_nowsel, 0], def_mainjob_4_80_work_cgsample_tile[mainjob_4_80_work_nowsel, 1]);
            spr[def_spr_achieve_cgtext].Visible = true;
          }
          for (int index1 = 0; index1 < 10; ++index1)
          {
            mainjob_4_80_work_mul[index1] = 1f;
            mainjob_4_80_work_mulspd[index1] = 0.0f;
            spr[def_spr_achieve_listtop + index1] = new SpriteTile();
            spr[def_spr_achieve_listtop + index1].TextureInfo = ti[13];
            if ((int) savedata.get_byte(160 + index1) == 1)
              spr[def_spr_achieve_listtop + index1].TileIndex2D = new Vector2i(0, 20 - index1);
            else
              spr[def_spr_achieve_listtop + index1].TileIndex2D = new Vector2i(0, 20 - index1 - 10);
            spr[def_spr_achieve_listtop + index1].CenterSprite(TRS.Local.TopLeft);
            spr[def_spr_achieve_listtop + index1].Scale = spr[def_spr_achieve_listtop + index1].CalcSizeInPixels();
            spr[def_spr_achieve_listtop + index1].Rotate(Math.Deg2Rad(0.0f));
            spr[def_spr_achieve_listtop + index1].Position = new Vector2(scene_w + 10f + (float) index1 * 100f, base_h - ((float) def_pos_achieve_list[1] + (float) (40 * index1)));
            spr[def_spr_achieve_listtop + index1].BlendMode = BlendMode.Normal;
            spr[def_spr_achieve_listtop + index1].Visible = true;
            scene.AddChild((Node) spr[def_spr_achieve_listtop + index1], 210);
          }
          mainjob4_sub = 1;
          break;
        case 1:
          mainjob_4_80_sub1();
          if (mainjob_4_80_sub2() < 10)
            break;
          mainjob_4_80_work_mul[mainjob_4_80_work_nowsel] = 1f;
          mainjob_4_80_work_mulspd[mainjob_4_80_work_nowsel] = 0.01f;
          ++mainjob4_sub;
          break;
        case 2:
          if ((double) spr[def_spr_achieve_cgsample].Color.A < 1.0)
          {
            float num = (float) ((double) spr[def_spr_achieve_cgsample].Color.A + 0.0500000007450581);
            if ((double) num > 1.0)
              num = 1f;
            spr[def_spr_achieve_cgsample].Color.A = num;
            spr[def_spr_achieve_cgtext].Color.A = num;
          }
          mainjob_4_80_sub2();
          mainjob_4_80_sub1();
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
            mainjob_4_80_work_nowsel = loop_minmax(mainjob_4_80_work_nowsel + 1, 0, 10);
            mainjob_4_80_work_mul[mainjob_4_80_work_nowsel] = 1f;
            mainjob_4_80_work_mulspd[mainjob_4_80_work_nowsel] = 0.01f;
            if ((int) savedata.get_byte(160 + mainjob_4_80_work_nowsel) == 1)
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
            mainjob_4_80_work_nowsel = loop_minmax(mainjob_4_80_work_nowsel - 1, 0, 10);
            mainjob_4_80_work_mul[mainjob_4_80_work_nowsel] = 1f;
            mainjob_4_80_work_mulspd[mainjob_4_80_work_nowsel] = 0.01f;
            if ((int) savedata.get_byte(160 + mainjob_4_80_work_nowsel) == 1)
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
          if (gpad_sankaku.os >= 0)
          {
            gpad_down.ar = -1;
            gpad_right.ar = -1;
            gpad_up.ar = -1;
            gpad_left.ar = -1;
            gpad_yes.os = -1;
            gpad_no.os = -1;
            gpad_sankaku.os = -1;
            if ((int) savedata.get_byte(160 + mainjob_4_80_work_nowsel) == 1)
            {
              infomsg_replace_str_albumname = "ECL001_WP";
              infomsg_replace_str_photoname = "ECL001_WP_#.jpg".Replace("#", (mainjob_4_80_work_nowsel + 1).ToString());
              infomsg_wait_rtnmj_y = -1;
              infomsg_wait_rtnsj_y = -1;
              infomsg_wait_rtnmj_n = -1;
              infomsg_wait_rtnsj_n = -1;
              infomsg_wait_msgidx = 10;
              infomsg_wait_enable_mainjob = 1;
              infomsg_wait_sw = 1;
              ++mainjob4_sub;
              break;
            }
            th_snd.play_req(0, 3, 100, 0, 100);
            break;
          }
          if (gpad_yes.os >= 0 || gpad_no.os >= 0)
          {
            th_snd.play_req(0, 0, 100, 0, 100);
            mainjob4_sub = 90;
            break;
          }
          break;
        case 3:
          if ((double) spr[def_spr_achieve_cgsample].Color.A < 1.0)
          {
            float num = (float) ((double) spr[def_spr_achieve_cgsample].Color.A + 0.0500000007450581);
            if ((double) num > 1.0)
              num = 1f;
            spr[def_spr_achieve_cgsample].Color.A = num;
            spr[def_spr_achieve_cgtext].Color.A = num;
          }
          mainjob_4_80_sub2();
          mainjob_4_80_sub1();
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
          infomsg_wait_msgidx = 13;
          infomsg_wait_enable_mainjob = 1;
          infomsg_wait_sw = 1;
          nowloading_mode = 1;
          nowloading_val = 0;
          nowloading_cnt = 0;
          nowloading_sw = 1;
          mainjob_4_80_work_waitcnt = 0;
          mainjob_4_80_work_thread_rtnsts = 0;
          mainjob_4_80_work_thread_sel = mainjob_4_80_work_nowsel;
          mainjob_4_80_work_thread_album = infomsg_replace_str_albumname;
          mainjob_4_80_work_thread_photo = infomsg_replace_str_photoname;
          mainjob_4_80_work_thread_base = "/Application/data/img/" + wallpaper_filelist[mainjob_4_80_work_nowsel];
          mainjob_4_80_work_thread = new Thread(new ThreadStart(mainjob_4_80_sub_thread));
          mainjob_4_80_work_thread.Name = "Wallpaper Save Thread";
          mainjob_4_80_work_thread.Priority = ThreadPriority.BelowNormal;
          mainjob_4_80_work_thread.Start();
          ++mainjob4_sub;
          break;
        case 4:
          if ((double) spr[def_spr_achieve_cgsample].Color.A < 1.0)
          {
            float num = (float) ((double) spr[def_spr_achieve_cgsample].Color.A + 0.0500000007450581);
            if ((double) num > 1.0)
              num = 1f;
            spr[def_spr_achieve_cgsample].Color.A = num;
            spr[def_spr_achieve_cgtext].Color.A = num;
          }
          mainjob_4_80_sub2();
          mainjob_4_80_sub1();
          ++mainjob_4_80_work_waitcnt;
          if (mainjob_4_80_work_thread_sel >= 0 || mainjob_4_80_work_waitcnt < 60)
            break;
          infomsg_wait_exit_req = 1;
          ++mainjob4_sub;
          break;
        case 5:
          if ((double) spr[def_spr_achieve_cgsample].Color.A < 1.0)
          {
            float num = (float) ((double) spr[def_spr_achieve_cgsample].Color.A + 0.0500000007450581);
            if ((double) num > 1.0)
              num = 1f;
            spr[def_spr_achieve_cgsample].Color.A = num;
            spr[def_spr_achieve_cgtext].Color.A = num;
          }
          mainjob_4_80_sub2();
          mainjob_4_80_sub1();
          if (infomsg_wait_sw != 0)
            break;
          if (mainjob_4_80_work_thread_rtnsts == 1)
          {
            infomsg_wait_rtnmj_y = -1;
            infomsg_wait_rtnsj_y = -1;
            infomsg_wait_rtnmj_n = -1;
            infomsg_wait_rtnsj_n = -1;
            infomsg_wait_msgidx = 12;
            infomsg_wait_enable_mainjob = 1;
            infomsg_wait_sw = 1;
          }
          else
          {
            infomsg_wait_rtnmj_y = -1;
            infomsg_wait_rtnsj_y = -1;
            infomsg_wait_rtnmj_n = -1;
            infomsg_wait_rtnsj_n = -1;
            infomsg_wait_msgidx = 11;
            infomsg_wait_enable_mainjob = 1;
            infomsg_wait_sw = 1;
          }
          nowloading_sw = 9;
          ++mainjob4_sub;
          break;
        case 6:
          if ((double) spr[def_spr_achieve_cgsample].Color.A < 1.0)
          {
            float num = (float) ((double) spr[def_spr_achieve_cgsample].Color.A + 0.0500000007450581);
            if ((double) num > 1.0)
              num = 1f;
            spr[def_spr_achieve_cgsample].Color.A = num;
            spr[def_spr_achieve_cgtext].Color.A = num;
          }
          mainjob_4_80_sub2();
          mainjob_4_80_sub1();
          if (infomsg_wait_sw != 0)
            break;
          infomsg_wait_enable_mainjob = 0;
          ++mainjob4_sub;
          break;
        case 7:
          if ((double) spr[def_spr_achieve_cgsample].Color.A < 1.0)
          {
            float num = (float) ((double) spr[def_spr_achieve_cgsample].Color.A + 0.0500000007450581);
            if ((double) num > 1.0)
              num = 1f;
            spr[def_spr_achieve_cgsample].Color.A = num;
            spr[def_spr_achieve_cgtext].Color.A = num;
          }
          mainjob_4_80_sub2();
          mainjob_4_80_sub1();
          if (mainjob_4_80_work_thread.ThreadState == ThreadState.Running)
            break;
          mainjob_4_80_work_thread = (Thread) null;
          mainjob4_sub = 2;
          break;
      }
    }

    private static void mainjob_4_80_sub_thread()
    {
      System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
      stopwatch.Start();
      Console.WriteLine("Wallpaper save thread - Start");
      Console.WriteLine("Wallpaper save - BASE : " + mainjob_4_80_work_thread_base);
      Console.WriteLine("Wallpaper save - ALBUM : " + mainjob_4_80_work_thread_album);
      Console.WriteLine("Wallpaper save - PHOTO : " + mainjob_4_80_work_thread_photo);
      Image image = (Image) null;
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
        image = (Image) null;
        mainjob_4_80_work_thread_rtnsts = 1;
        Console.WriteLine("Wallpaper save - Ok");
      }
      catch (SystemException ex)
      {
        SystemException systemException = ex;
        Console.WriteLine("Wallpaper save - Error : Mesage = " + systemException.Message);
        Console.WriteLine("Wallpaper save - Error : Source = " + systemException.Source);
        mainjob_4_80_work_thread_rtnsts = -1;
        if (image != null)
        {
          Console.WriteLine("Wallpaper save - Dispose");
          image.Dispose();
          image = (Image) null;
        }
      }
      Console.WriteLine("Wallpaper save thread - End = " + stopwatch.ElapsedMilliseconds.ToString() + "ms");
      mainjob_4_80_work_thread_sel = -1;
    }

    private static void mainjob_4_80_sub1()
    {
      if ((double) spr[def_spr_achieve_title].Color.A < 0.400000005960464)
      {
        spr[def_spr_achieve_title].Color.A += 5f / 1000f;
        if ((double) spr[def_spr_achieve_title].Color.A > 0.400000005960464)
          spr[def_spr_achieve_title].Color.A = 0.4f;
      }
      float val = (float) 6;
      if (nowlang != 0)
        val = (float) 9;
      float[] numArray = calc_sprpos(13, val, def_pos_achieve_title[0], def_pos_achieve_title[1]);
      spr[def_spr_achieve_title].Scale = new Vector2(spr[def_spr_achieve_title].CalcSizeInPixels().X * val, spr[def_spr_achieve_title].CalcSizeInPixels().Y * val);
      spr[def_spr_achieve_title].Position = new Vector2(numArray[0], base_h - numArray[1]);
      mainjob_4_80_work_title_rot = loop_minmax(mainjob_4_80_work_title_rot - 1, 0, 360);
      spr[def_spr_achieve_title].Angle = Math.Deg2Rad((float) mainjob_4_80_work_title_rot);
      float[] numArray1 = calc_rotpos_wh((int) ((double) spr[def_spr_achieve_title].CalcSizeInPixels().X * (double) val), (int) ((double) spr[def_spr_achieve_title].CalcSizeInPixels().Y * (double) val), mainjob_4_80_work_title_rot, (int) numArray[0], (int) numArray[1]);
      spr[def_spr_achieve_title].Position = new Vector2(numArray1[0], base_h - numArray1[1]);
    }
  }
}
