/*
 * Runs four non-battle screens as a frame-driven state machine: circle logo, title, main menu and
 * result. `type` selects the screen, and `tm` counts frames since that screen began. `run` must be
 * called once per frame: it advances timelines, reads input, starts effects, BGM and screen
 * changes, then increments `tm`. `draw` renders the same screen from `tm`, `freef` and the global
 * `s.tm`. `init` resets `tm` and the scratch arrays but leaves `type` as it is.
 */
using DxLibDLL;

public class Another : FinalAnother
{

    /// <summary>
    /// Screen selector compared against CIRCLE_LOGO, TITLE, MAIN_MENU and RESULT in both run and
    /// draw; run itself only moves it from the logo to the title.
    /// </summary>
    public int type;
    /// <summary>
    /// Frames spent in the current screen; run increments it last, so the first run after init sees
    /// 0.
    /// </summary>
    public int tm;

    private int init_flag;

    /// <summary>
    /// Picked with m.rand(1) when the title starts and passed to chara_voice_play at title frame 5.
    /// </summary>
    public int chara_type;

    /// <summary>
    /// Zeroes tm and all nine entries of free and freef, so the next run replays the current
    /// screen's frame-0 setup.
    /// </summary>
    public void init()
    {
        tm = 0;

        if (init_flag == 0)
        {
            init_flag = 1;
        }


        for (int q = 0; q < 9; q++)
        {
            free[q] = 0;
            freef[q] = 0;
        }

    }



    public void run()
    {
        #region 処理分岐
        // Logo timeline: fade in at frame 0, logo sound at 45, fade out at 180, switch to the
        // title at 240.
        if (type == CIRCLE_LOGO)
        {

            if (tm == 0)
            {
                s.efg.create(0, 0, s.efg.FADE_IN);
            }
            if (tm == 180)
            {
                s.efg.create(0, 0, s.efg.FADE_OUT);
            }

            if (tm == 45)
            {
                s.so.se_play(s.so.CIRCLE_LOGO);
            }

            // Any input from frame 45 to 178 sets tm to 179; the closing increment makes it 180,
            // so the next run starts the fade out. For example, a press at frame 100 skips
            // straight to the fade.
            if (tm >= 45 && tm <= 178)
            {
                if (all_input_read() == 1)
                {
                    tm = 179;
                }
            }



            // Setting -1 makes the closing increment give 0, so the title's frame-0 setup runs
            // next call. The title block still runs in this same call with tm at -1, where none of
            // its frame checks match.
            if (tm >= 240)
            {
                type = TITLE;
                tm = -1;
            }

        }

        if (type == TITLE)
        {
            // Title setup resets the message and effect managers, clears demoplay, and places the
            // logo 320 px above its resting spot with zero speed.
            if (tm == 0)
            {
                s.meg.init();
                s.efg.init();
                s.efg.create(0, 0, s.efg.FADE_IN);
                s.demoplay = 0;
                chara_type = m.rand(1);
                freef[0] = -320;
                freef[1] = 0;
            }


            //文字が暴れる移動するアクション
            freef[0] += freef[1];
            // freef[0] is the logo's vertical offset and freef[1] its speed, with gravity 0.16 per
            // frame added below. On reaching 0 the logo stops and bounces back at half speed. The
            // sound plays only while the rebound speed, truncated to int, is at least 1: landing
            // at 4.0 gives -2.0 and plays it, landing at 1.5 gives -0.75 and stays silent.
            if (freef[0] >= 0)
            {
                freef[0] = 0;
                freef[1] = -freef[1] / 2;

                if (m.abs((int)freef[1]) >= 1)
                {
                    s.so.se_play(s.so.PANEL_PUT + 3);
                }

            }

            freef[1] += 0.16f;







            // Starts the title BGM only when the check on slot 0 returns 0 or less, so a result
            // above zero leaves the current track playing.
            if (tm == 1)
            {
                s.meg.create(0, 0, s.meg.TITLE_START, 0);
                input.wait(30);
                if (s.so.checkSoundMem(s.so.bgm_box[0]) <= 0)
                {
                    s.so.bgm_stop();
                    int bgm_wait = 30;
                    s.so.bgm_load2_streaming(s.so.TITLE_1, 0);
                    s.so.bgm_wait_play2(0, bgm_wait);
                }



                // Builds the static pile of fake blocks across 18 columns, x = 0 to 612 in 36 px
                // steps, thinning around column fakenum.
                int fakenum = 7 + m.rand(3);
                int wide = 36;
                for (int x = 0; x <= wide * (12 + 5); x += wide)
                {

                    // Columns near fakenum get fewer blocks. With fakenum 8, column 2 gives |2-8|-3 = 3,
                    // and the loop below then makes blocks at y = 0, 36, 72.
                    int keisu = m.abs(x / wide - fakenum) - 3;
                    keisu = m.iover(keisu, 0, 8);
                    keisu += m.rand2(2);
                    keisu = m.iover(keisu, 0, 8);


                    // Columns 6 to 11 stay empty whatever the random count.
                    if (x >= 6 * wide && x <= 11 * wide) { keisu = 0; }

                    // y steps by 36 against a limit of keisu*32, so keisu 8 gives a limit of 256
                    // and eight blocks at y = 0 to 252, stacked upward from 364.
                    for (int y = 0; y < keisu * 32; y += wide)
                    {
                        int color = s.gm.block_rand_make();
                        s.efg.create(x - 6, 364 - y, s.efg.TITLE_FAKE_BLOCK2, color);
                    }
                }


            }


            // Spawns a falling block every 12 frames, first at frame 12 because the tm >= 2 check
            // excludes frame 0.
            if (tm >= 2 && (tm % 12) == 0)
            {
                int color = s.gm.block_rand_make();
                s.efg.create(0, -500, s.efg.TITLE_FAKE_BLOCK, color);
            }



            if (tm == 5)
            {
                s.gm.chara_voice_play(0, chara_type, 1);
            }





            // Input is ignored before frame 60; after that each press resets tm to 60, so the demo
            // at 2160 needs about 2100 frames without input. Setup at frames 0, 1 and 5 does not
            // repeat.
            if (tm >= 60)
            {
                if (all_input_read() == 1)
                {
                    tm = 60;
                }
            }


            // Fades out, lowers BGM volume to 0 over change_wait_tm(0)-2, and schedules DEMO_PLAY
            // after change_wait_tm(0) frames.
            if (tm == 2160)
            {
                s.efg.create(0, 0, s.efg.FADE_OUT);
                input.wait(s.change_wait_tm(0) + 1);
                s.so.bgm_chvol(-1, 0, s.change_wait_tm(0) - 2);
                s.wa.waitactset2(s.wa.DEMO_PLAY, s.change_wait_tm(0));
            }





        }



        // Main menu: effects reset and fade in at frame 0; menu message and menu BGM at frame 1,
        // guarded by the same slot-0 check as the title.
        if (type == MAIN_MENU)
        {
            if (tm == 0)
            {
                s.efg.init();
                s.efg.create(0, 0, s.efg.FADE_IN_6);
            }

            if (tm == 1)
            {
                s.meg.create(0, 0, s.meg.MAIN_MENU, 0);
                input.wait(30);
                if (s.so.checkSoundMem(s.so.bgm_box[0]) <= 0)
                {
                    s.so.bgm_stop();
                    int bgm_wait = 30;
                    s.so.bgm_load2_streaming(s.so.MENU_1, 0);
                    s.so.bgm_wait_play2(0, bgm_wait);
                }
            }


            if (s.debug_on == 1)
            {
                int cs = input.rinput(1, input.SUPPORT);
            }
        }



        // Result screen: fade in at frame 0 and menu BGM at frame 1. From frame 2 on, cancel fades
        // out and schedules a return to the logo.
        if (type == RESULT)
        {
            if (tm == 0)
            {
                s.efg.init();
                s.efg.create(0, 0, s.efg.FADE_IN);
            }



            if (tm == 1)
            {
                input.wait(40);
                if (s.so.checkSoundMem(s.so.bgm_box[0]) <= 0)
                {
                    s.so.bgm_stop();
                    int bgm_wait = 30;
                    s.so.bgm_load2_streaming(s.so.MENU_1, 0);
                    s.so.bgm_wait_play2(0, bgm_wait);
                }
            }


            if (tm >= 2)
            {
                if (input.rinput(1, input.CANCEL) != 0)
                {
                    input.wait(48);
                    s.efg.create(0, 0, s.efg.FADE_OUT);
                    input.wait(s.change_wait_tm(0) + 1);
                    s.so.bgm_chvol(-1, 0, s.change_wait_tm(0) - 2);
                    s.wa.waitactset2(s.wa.CIRCLE_LOGO, s.change_wait_tm(0));
                }
            }
        }




        #endregion


        tm++;
    }




    /// <summary>
    /// Returns 1 if any input code 0 through 12 reads nonzero, else 0; all 13 are polled every
    /// call.
    /// </summary>
    public int all_input_read()
    {
        int re = 0;

        for (int d = 0; d <= 12; d++)
        {
            if (input.rinput(1, d) != 0)
            {
                re = 1;
            }
        }

        return re;
    }










    public void draw()
    {
        #region 処理分岐
        if (type == CIRCLE_LOGO)
        {
            g.sc(0);
            g.drawRect(0, 0, 640, 480);

            // The logo image appears from frame 1, one frame after the black fill starts.
            if (tm >= 1)
            {
                g.drawImage(im.loadcheck(6, 0, 0), 320, 230);
            }
        }




        if (type == TITLE)
        {
            g.sc(0);
            g.drawRect(0, 0, 640, 480);


            g.drawImage2(im.loadcheck(6, 4, 0), 0, 0);



            // Effect layer 1 is clipped to the top 400 px; layer 2 draws after the full area is
            // restored.
            g.setdrawarea(0, 0, 640, 400);
            s.efg.draw(1);
            g.setdrawareare();
            s.efg.draw(2);











            // The logo rests at y 140; the negative bounce offset lifts it while it falls.
            g.drawImage(im.loadcheck(6, 5, 0), 320, 140 + (int)freef[0]);

            // Character sprites use the global s.tm, so their animation continues across screen
            // changes; each cycles through 6 frames, advancing every 10 or 8 frames.
            g.drawImage(im.loadcheck(6, 6, (s.tm / 10) % 6), 120, 360, 1, 0);
            g.drawImage(im.loadcheck(6, 7, (s.tm / 8) % 6), 520, 340 - (int)m.sin_r(10, s.tm), 1, 0);


            g.sc(255);
            g.setfont(g.F_SCORE_STR_MINI);
            g.str2("2013 Example Studio", 432, 456);
            g.setfont(0);





        }



        if (type == MAIN_MENU)
        {
            g.sc(0);
            g.drawRect(0, 0, 640, 480);



            int wide = 316;
            int wide2 = 316;



            if (tm >= 1)
            {
                // A 5 by 4 grid of 316 px tiles scrolls left and down by 1 px every two global
                // frames. Wrapping the offset modulo 316 keeps the 640x480 screen covered.
                for (int x = -1; x <= 3; x++)
                {
                    for (int y = -1; y <= 2; y++)
                    {
                        int x2 = x * wide - (s.tm / 2) % wide;
                        int y2 = y * wide2 + (s.tm / 2) % wide2;
                        g.drawImage2(im.loadcheck(6, 1, 0), x2, y2);
                    }
                }


                g.drawImage2(im.loadcheck(4, 0, 0), 360, 160);


                // Draws the image at 60,300 with setClear(180), then restores the default with
                // setClearre.
                g.setClear(180);
                g.drawImage2(im.loadcheck(4, 4, 0), 60, 300, 1);
                g.setClearre();
            }

        }



        if (type == RESULT)
        {
            g.sc(0);
            g.drawRect(0, 0, 640, 480);



            int wide = 316;
            int wide2 = 316;



            if (tm >= 1)
            {
                for (int x = -1; x <= 3; x++)
                {
                    for (int y = -1; y <= 2; y++)
                    {
                        int x2 = x * wide - (s.tm / 2) % wide;
                        int y2 = y * wide2 + (s.tm / 2) % wide2;
                        g.drawImage2(im.loadcheck(6, 2, 0), x2, y2);
                    }
                }
            }


            if (tm >= 1)
            {
                g.setfont(g.F_MENU_STR);

                // Total matches, floored at 1 so the score average never divides by zero.
                int npval = s.win_1p_num + s.win_2p_num;
                if (npval < 1) { npval = 1; }

                for (int stat = 0; stat <= 3; stat++)
                {
                    string name = "";


                    if (stat == 0) { name = "勝った数"; }
                    if (stat == 1) { name = "攻撃数"; }
                    if (stat == 2) { name = "ダメージ数"; }
                    if (stat == 3) { name = "スコア平均"; }





                    for (int pno = 0; pno <= 1; pno++)
                    {
                        //キャラ名
                        if (stat == 0)
                        {
                            string chara = "";
                            if (pno == 0) { chara = "エリィ"; }
                            if (pno == 1) { chara = "ファータ"; }
                            g.sc(255);
                            g.str2(chara, 160 + pno * 106, 40);
                        }



                        string sno = "";
                        sno = "40000";


                        //値を出して足す
                        if (pno == 0 && stat == 0) { sno = "" + s.win_1p_num; }
                        if (pno == 1 && stat == 0) { sno = "" + s.win_2p_num; }

                        if (stat == 1) { sno = "" + s.pf[pno].all_atk_num; }
                        if (stat == 2) { sno = "" + s.pf[pno].all_damage_num; }

                        // Integer average: a total of 9000 over 3 matches gives 9000/30 = 300,
                        // then 300/3 = 100.
                        if (stat == 3) { sno = "" + s.pf[pno].all_score_num / 30 / npval; }





                        sno = m.add_space_str2(sno, 5, 1);
                        // Each player's values go in its own column, 120 px apart, and each stat
                        // in its own row, 60 px apart.
                        g.str2(sno, 170 + pno * 120, 100 + stat * 60);
                    }


                    g.sc(255);
                    g.str2(name, 20, 100 + stat * 60);
                }



                //時間
                {
                    // Treats 60 frames as one second: 230400 frames shows hours 230400/216000 = 1,
                    // minutes (230400/3600)%60 = 4 and seconds (230400/60)%60 = 0.
                    int frame = s.pc.battle_all_frame;
                    string backsecstr = "総合対戦時間 " + frame / 60 / 60 / 60 + "" + ":" + m.add_space_str2("" + (frame / 60 / 60 % 60), 2, 1, "0") + ":" + m.add_space_str2("" + (frame / 60 % 60), 2, 1, "0");
                    string str2 = "キャンセルボタンで終了します";
                    g.sc(255);
                    // The x position is 290 minus strbyte times 22 divided by 4, so longer strings
                    // start further left.
                    g.str2(backsecstr, 290 - m.strbyte(backsecstr) * 22 / 2 / 2, 360);
                    g.str2(str2, 290 - m.strbyte(str2) * 22 / 2 / 2, 400);
                }


                g.setfont(0);

            }


        }

        #endregion
    }



    /// <summary>
    /// Scratch values cleared by init; the title uses freef[0] as the logo offset and freef[1] as
    /// its speed.
    /// </summary>
    public int[] free = new int[9];
    public float[] freef = new float[9];

}
