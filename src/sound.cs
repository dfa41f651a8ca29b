/*
 * Keeps the game's DxLib sound handles in arrays indexed by the effect ids and track numbers
 * inherited from finalSound. After set and init, se_play flags an effect and loads it on first use
 * through se_load, and se_wait can hold it back. run, called once per frame, then plays each
 * flagged effect once its wait runs out, scaled by the user's volume settings. Music uses four
 * slots: bgm_load2 loads an intro/loop pair into a slot, bgm_play2 loops it, bgm_wait_play2 delays
 * its start, and bgm_chvol starts a fade that run steps by one unit per call.
 */
using System;
using System.Windows.Forms;
using System.Web;
using DxLibDLL;

public class Sound : finalSound
{
    /// <summary>
    /// STAGE_MAX2 sizes the story track tables, and sse_max sizes every per-effect array, so valid
    /// effect ids run from 0 to 299.
    /// </summary>
    private static int STAGE_MAX2 = 200;
    private static int sbgm_max = STAGE_MAX2;
    private static int sse_max = 300;

    //sound数
    public int STAGE_MAX = STAGE_MAX2;
    public int bgm_max = sbgm_max;
    public int se_max = sse_max;

    //se
    String[] se_name = new string[sse_max];
    /// <summary>
    /// Handle per effect id, -1 while nothing is loaded; the arrays below share the same index.
    /// </summary>
    public int[] se_box = new int[sse_max];
    /// <summary>
    /// Set to 1 when an effect is queued; run clears it when it plays the sound.
    /// </summary>
    int[] se_box_flag = new int[sse_max];
    /// <summary>
    /// Frames left before a queued effect may play; -1 means no delay is pending.
    /// </summary>
    int[] se_box_wait = new int[sse_max];
    /// <summary>
    /// 1 once se_load has handled the id, whether or not a file name matched.
    /// </summary>
    public int[] sound_load_ok = new int[sse_max];
    /// <summary>
    /// Base volume percent chosen by se_load before the user's volume scaling.
    /// </summary>
    int[] vol = new int[sse_max];

    /// <summary>
    /// Read by story_bgm_num_r: even stage numbers use the first table and odd ones the second.
    /// </summary>
    int[] story_bgm_num = new int[STAGE_MAX2];
    int[] story_bgm_p_num = new int[STAGE_MAX2];

    //bgm
    public int[] bgm_box = new int[4];
    /// <summary>
    /// bgm_wait_play_tm of -1 means no delayed start is pending; otherwise run counts it down and
    /// plays bgm_wait_play_slot at 0.
    /// </summary>
    public int bgm_wait_play_slot = 0;
    public int bgm_wait_play_tm = -1;
    /// <summary>
    /// Fade state: bgm_ch_vol is 1 for a fade in, -1 for a fade out and 0 for none, and
    /// bgm_ch_vol_per steps between 0 and bgm_ch_vol_per_max on bgm_ch_vol_slot.
    /// </summary>
    public int bgm_ch_vol_per_max = 100;
    public int bgm_ch_vol_per = 100;
    public int bgm_ch_vol = 0;
    public int bgm_ch_vol_slot = 0;

    //bgmの環境
    public int[] envir_flag = new int[4];

    //フィールド
    Misc m;
    /// <summary>
    /// These references are null until set runs; init, se_load and the music methods read s and m.
    /// </summary>
    MainCanvas g;
    ImageSave im;
    Summary s;
    Input input;

    //**************************************
    //クラスをセット
    //**************************************
    public void set(Misc _m, MainCanvas _g, ImageSave _im, Input _input, Summary _s)
    {
        // Must run before init, because init reads s.bgm_play and s.se_play.
        m = _m;
        g = _g;
        im = _im;
        s = _s;
        input = _input;
    }

    //**************************************
    //初期化
    //**************************************
    public void init()
    {
        //bgmサウンド
        if (s.bgm_play == 1)
        {
            // Music slots are reset only while music is enabled.
            for (int i = 0; i < 4; i++)
            {
                bgm_box[i] = -1;
                envir_flag[i] = 0;
            }
        }

        // Cleared regardless of settings, so every effect is loaded again on its next se_play.
        for (int i = 0; i < se_max; i++)
        {
            sound_load_ok[i] = 0;
        }

        if (s.se_play == 1)
        {
            // Names, handles and wait counters are reset only while effects are enabled.
            for (int i = 0; i < se_max; i++)
            {
                se_name[i] = "";
                se_box[i] = -1;
                se_box_wait[i] = -1;
            }
        }

        // Drops any pending delayed start and any fade in progress.
        bgm_wait_play_slot = 0;
        bgm_wait_play_tm = -1;
        bgm_ch_vol_per = 100;
        bgm_ch_vol_per_max = 100;
        bgm_ch_vol = 0;
        bgm_ch_vol_slot = 0;

        for (int i = 0; i < 4; i++)
        {
            // Marks all four music slots as holding no track.
            load_num[i] = -1;
        }
    }

    //**************************************
    //ステージごとのbgm番号をセット
    //**************************************
    public int story_bgm_num_r(int num)
    {
        int r = 0;
        // Two stages share each table index. For example, num 4 reads story_bgm_num[2], and num 5
        // reads story_bgm_p_num[2].
        if (num % 2 == 0) r = story_bgm_num[num / 2];
        if (num % 2 != 0) r = story_bgm_p_num[num / 2];

        return r;
    }

    //**************************************
    //sound load
    //**************************************
    public int[] load_num = new int[4];
    /// <summary>
    /// Track number last loaded while music was enabled; bgm_stop sets it back to -1.
    /// </summary>
    public int now_play = -1;
    public void se_load(int num)
    {
        // Folder for system effects; ids of 100 and up switch to the character folder further
        // down.
        String dir = s.gamedata_directry() + "sound/se/";

        int i = num;
        if (s.se_play == 1)
        {
            // The load-ok flag is set before loading, so an id is tried only once until init
            // clears the flags.
            if (sound_load_ok[i] == 0)
            {
                vol[i] = 100;

                // Base percent that most branches scale. For example, PANEL_PUT gets 20 / 5 = 4,
                // OZYAMA_DELETE 20 * 4 = 80, LASER_MAKE 20 / 4 = 5 and the damage sounds 20 * sv =
                // 80.
                int kihon_vol = 20;

                //system*/
                if (i == CIRCLE_LOGO)
                {
                    se_name[i] = "circle_logo.wav";
                    vol[i] = 50;
                }
                int sv = 4;
                if (i == GAME_START)
                {
                    se_name[i] = "se01 gamestart.wav";
                    vol[i] = kihon_vol;
                }
                if (i == CURSOR_DECIDE)
                {
                    se_name[i] = "se02 OK.wav";
                    vol[i] = kihon_vol;
                }
                if (i == CURSOR_CANCEL)
                {
                    se_name[i] = "se03 Cancel.wav";
                    vol[i] = kihon_vol;
                }
                if (i == CURSOR_MOVE)
                {
                    se_name[i] = "se04 move.wav";
                    vol[i] = kihon_vol;
                }
                if (i == TALK_SE)
                {
                    se_name[i] = "se05 message.wav";
                    vol[i] = kihon_vol;
                }
                if (i == PANEL_PUT)
                {
                    se_name[i] = "se06A panel put.wav";
                    vol[i] = kihon_vol / 5;
                }
                // Variant ids 7 to 12 each load their own letter of the panel-put sound.
                if (i == PANEL_PUT + 1)
                {
                    se_name[i] = "se06B panel put.wav";
                    vol[i] = kihon_vol / 5;
                }
                if (i == PANEL_PUT + 2)
                {
                    se_name[i] = "se06C panel put.wav";
                    vol[i] = kihon_vol / 5;
                }
                if (i == PANEL_PUT + 3)
                {
                    se_name[i] = "se06D panel put.wav";
                    vol[i] = kihon_vol / 5;
                }
                if (i == PANEL_PUT + 4)
                {
                    se_name[i] = "se06E panel put.wav";
                    vol[i] = kihon_vol / 5;
                }
                if (i == PANEL_PUT + 5)
                {
                    se_name[i] = "se06F panel put.wav";
                    vol[i] = kihon_vol / 5;
                }
                if (i == PANEL_PUT + 6)
                {
                    se_name[i] = "se06G panel put.wav";
                    vol[i] = kihon_vol / 5;
                }
                if (i == OZYAMA_DELETE)
                {
                    se_name[i] = "se07 obstruct block delete.wav";
                    vol[i] = kihon_vol * 4;
                }
                // h is 1, so every panel-delete variant, ids 14 to 20, keeps the base volume 20.
                int h = 1;
                if (i == PANEL_DELETE)
                {
                    se_name[i] = "se08 panel deleteA.wav";
                    vol[i] = kihon_vol / h;
                }
                if (i == PANEL_DELETE + 1)
                {
                    se_name[i] = "se08 panel deleteB.wav";
                    vol[i] = kihon_vol / h;
                }
                if (i == PANEL_DELETE + 2)
                {
                    se_name[i] = "se08 panel deleteC.wav";
                    vol[i] = kihon_vol / h;
                }
                if (i == PANEL_DELETE + 3)
                {
                    se_name[i] = "se08 panel deleteD.wav";
                    vol[i] = kihon_vol / h;
                }
                if (i == PANEL_DELETE + 4)
                {
                    se_name[i] = "se08 panel deleteE.wav";
                    vol[i] = kihon_vol / h;
                }
                if (i == PANEL_DELETE + 5)
                {
                    se_name[i] = "se08 panel deleteF.wav";
                    vol[i] = kihon_vol / h;
                }
                if (i == PANEL_DELETE + 6)
                {
                    se_name[i] = "se08 panel deleteG.wav";
                    vol[i] = kihon_vol / h;
                }
                if (i == JWEL_DELETE)
                {
                    se_name[i] = "se09A diamond delete.wav";
                    vol[i] = kihon_vol;
                }
                if (i == JWEL_DELETE + 1)
                {
                    se_name[i] = "se09B diamond delete.wav";
                    vol[i] = kihon_vol;
                }
                if (i == JWEL_DELETE + 2)
                {
                    se_name[i] = "se09C diamond delete.wav";
                    vol[i] = kihon_vol;
                }
                if (i == FALL_PANEL_MOVE)
                {
                    se_name[i] = "se10 panel move.wav";
                    vol[i] = kihon_vol;
                }
                if (i == FALL_PANEL_ROLE)
                {
                    se_name[i] = "se11 panel roll.wav";
                    vol[i] = kihon_vol;
                }
                if (i == FALL_PANEL_SET)
                {
                    se_name[i] = "se12 panel ignition.wav";
                    vol[i] = kihon_vol * 3;
                }
                if (i == LASER_MAKE)
                {
                    se_name[i] = "se13A laser attack.wav";
                    vol[i] = kihon_vol / 4;
                }
                // Laser variants cover ids 27 to 33, and the laser-hit variants below cover 34 to
                // 40.
                if (i == LASER_MAKE + 1)
                {
                    se_name[i] = "se13B laser attack.wav";
                    vol[i] = kihon_vol / 4;
                }
                if (i == LASER_MAKE + 2)
                {
                    se_name[i] = "se13C laser attack.wav";
                    vol[i] = kihon_vol / 4;
                }
                if (i == LASER_MAKE + 3)
                {
                    se_name[i] = "se13D laser attack.wav";
                    vol[i] = kihon_vol / 4;
                }
                if (i == LASER_MAKE + 4)
                {
                    se_name[i] = "se13E laser attack.wav";
                    vol[i] = kihon_vol / 4;
                }
                if (i == LASER_MAKE + 5)
                {
                    se_name[i] = "se13F laser attack.wav";
                    vol[i] = kihon_vol / 4;
                }
                if (i == LASER_MAKE + 6)
                {
                    se_name[i] = "se13G laser attack.wav";
                    vol[i] = kihon_vol / 4;
                }
                if (i == LASER_HIT)
                {
                    se_name[i] = "se14A laser hit.wav";
                    vol[i] = kihon_vol / 2;
                }
                if (i == LASER_HIT + 1)
                {
                    se_name[i] = "se14B laser hit.wav";
                    vol[i] = kihon_vol / 2;
                }
                if (i == LASER_HIT + 2)
                {
                    se_name[i] = "se14C laser hit.wav";
                    vol[i] = kihon_vol / 2;
                }
                if (i == LASER_HIT + 3)
                {
                    se_name[i] = "se14D laser hit.wav";
                    vol[i] = kihon_vol / 2;
                }
                if (i == LASER_HIT + 4)
                {
                    se_name[i] = "se14E laser hit.wav";
                    vol[i] = kihon_vol / 2;
                }
                if (i == LASER_HIT + 5)
                {
                    se_name[i] = "se14F laser hit.wav";
                    vol[i] = kihon_vol / 2;
                }
                if (i == LASER_HIT + 6)
                {
                    se_name[i] = "se14G laser hit.wav";
                    vol[i] = kihon_vol / 2;
                }
                if (i == JWEL_STAR_HIT)
                {
                    se_name[i] = "se15 diamond star hit.wav";
                    vol[i] = kihon_vol;
                }
                if (i == DAMAGE_1)
                {
                    se_name[i] = "se17 damage little.wav";
                    vol[i] = kihon_vol * sv;
                }
                // DAMAGE_3 (44) gets the huge file and DAMAGE_2 (45) the middle one.
                if (i == DAMAGE_3)
                {
                    se_name[i] = "se18 damage huge.wav";
                    vol[i] = kihon_vol * sv;
                }
                if (i == DAMAGE_2)
                {
                    se_name[i] = "se18 damage middle.wav";
                    vol[i] = kihon_vol * sv;
                }
                if (i == LOSE_FALL_PANEL)
                {
                    se_name[i] = "se19 You lose.wav";
                    vol[i] = kihon_vol;
                }
                if (i == WIN_LOGO)
                {
                    se_name[i] = "se20 You win.wav";
                    vol[i] = kihon_vol;
                }
                if (i == ALL_CLEAR_BONUS)
                {
                    se_name[i] = "se21 Bonus.wav";
                    vol[i] = kihon_vol;
                }
                //3種
                if (i == JWEL_STAR_HIT2)
                {
                    se_name[i] = "se15 diamond star hitB.wav";
                    vol[i] = kihon_vol;
                }
                if (i == JWEL_STAR_HIT3)
                {
                    se_name[i] = "se15 diamond star hitC.wav";
                    vol[i] = kihon_vol;
                }
                if (i == LIFT_BREAK)
                {
                    se_name[i] = "matti/liftbreak.wav";
                    vol[i] = kihon_vol / 2;
                }
                // Voice ids 101 to 132 map to voice files numbered from st_num through
                // m.add_space_str2. For example, i = 105 gives st_num 5. Ids 133 to 150 fail the
                // st_num check and get no name.
                for (int a = 101; a <= 150; a++)
                {
                    int st_num = a - 100;
                    if (st_num <= 32)
                    {
                        if (i == a)
                        {
                            se_name[i] = "eryi/voice/" + m.add_space_str2(st_num.ToString(), 2, 1, "0") + ".wav";
                            vol[i] = 100;
                        }
                    }
                }
                // The same mapping for the second voice set: ids 151 to 182 give st_num 1 to 32.
                for (int a = 151; a <= 200; a++)
                {
                    int st_num = a - 150;
                    if (st_num <= 32)
                    {
                        if (i == a)
                        {
                            se_name[i] = "farta/voice/" + m.add_space_str2(st_num.ToString(), 2, 1, "0") + ".wav";
                            vol[i] = 100;
                        }
                    }
                }
                // Every id of 100 or more, not only the named voices, loads from the character
                // folder.
                if (i >= 100)
                {
                    dir = s.gamedata_directry() + "character/";
                }

                sound_load_ok[i] = 1;

                // An id with no matching branch keeps an empty name and is not loaded. Its handle
                // then keeps the -1 set by init, and play skips -1.
                if (m.strlength(se_name[i]) >= 1)
                {
                    se_box[i] = load_sound(dir + se_name[i]);
                    // Sets an initial volume only; run applies the user-scaled volume again before
                    // each play.
                    change_vol_so(se_box[i], vol[i]);
                }
            }
        }
    }
    //**************************************
    //bgm音量変更
    //**************************************
    public void bgm_chvol(int type, int slot, int tm)
    {
        // tm is the fade length in run calls and the divisor of the fade volume formula, so it
        // must be at least 1. A fade out (type -1) starts at tm and counts down, while a fade in
        // starts at 0 and counts up to tm.
        bgm_ch_vol = type;
        bgm_ch_vol_per_max = tm;
        bgm_ch_vol_per = bgm_ch_vol_per_max;
        bgm_ch_vol_slot = slot;

        if (type == 1)//+方向
        {
            bgm_ch_vol_per = 0;
        }
    }

    public string bgm_name(int num, int intr0_or_loop1)
    {
        // An unknown track or an intr0_or_loop1 value other than 0 or 1 gives an empty name.
        string name = "";

        if (num == TITLE_1 && intr0_or_loop1 == 0) name = "tr01intro.ogg";
        if (num == TITLE_1 && intr0_or_loop1 == 1) name = "tr01loop.ogg";
        if (num == MENU_1 && intr0_or_loop1 == 0) name = "tr02intro.ogg";
        if (num == MENU_1 && intr0_or_loop1 == 1) name = "tr02loop.ogg";
        if (num == ENDLESS_1 && intr0_or_loop1 == 0) name = "tr03intro.ogg";
        if (num == ENDLESS_1 && intr0_or_loop1 == 1) name = "tr03loop.ogg";
        if (num == BATTLE_1 && intr0_or_loop1 == 0) name = "tr04intro.ogg";
        if (num == BATTLE_1 && intr0_or_loop1 == 1) name = "tr04loop.ogg";

        return name;
    }

    public void bgm_load2(int num, int slot)//introとmainを読み込む
    {
        // The slot's old handle is stopped and freed before the slot is reused.
        if (checkSoundMem(bgm_box[slot]) == 1) DxLibDLL.DX.StopSoundMem(bgm_box[slot]);
        DxLibDLL.DX.DeleteSoundMem(bgm_box[slot]);
        if (s.bgm_play == 1)
        {
            String dir = s.gamedata_directry() + "sound/bgm/";

            string name = dir + bgm_name(num, 0);
            string name2 = dir + bgm_name(num, 1);

            if (m.strlength(name) >= 1 && m.strlength(name2) >= 1)
            {
                // DxLib plays the intro file first, then the loop file.
                bgm_box[slot] = load_sound2(name, name2);

                // Music volume is the user's bgm_vol clamped to 0..100, and any fade is cancelled.
                int kihon_vol = (100 * s.bgm_vol / 100);
                if (kihon_vol < 0) kihon_vol = 0;
                if (kihon_vol > 100) kihon_vol = 100;

                change_vol_so(bgm_box[slot], kihon_vol);
                bgm_ch_vol = 0;
                bgm_ch_vol_per = 100;
            }
            // now_play changes only while music is enabled, but load_num records the slot's track
            // either way.
            now_play = num;
        }
        load_num[slot] = num;
    }

    public void bgm_load2_streaming(int num, int slot)//introとmainを読み込む
    {
        // The data type is switched to file streaming for this one load and then set back to
        // in-memory data, so later loads are not streamed.
        streaming_play();
        bgm_load2(num, slot);
        streaming_play_re();//ストリーミング解除し、メモリ音に戻す
    }

    public void bgm_play2(int slot)//ループ
    {
        // Resets fade state so that run does not change this track's volume, then restarts the
        // slot from the top in loop mode.
        bgm_ch_vol_per = 100;
        bgm_ch_vol_per_max = 100;
        bgm_ch_vol = 0;
        loop(bgm_box[slot]);
    }

    public void bgm_play3(int slot)//一回
    {
        // Same reset as bgm_play2, but the track is played a single time in the background.
        bgm_ch_vol_per = 100;
        bgm_ch_vol_per_max = 100;
        bgm_ch_vol = 0;
        play(bgm_box[slot]);
    }

    public void bgm_wait_play2(int slot, int wait)
    {
        // A request is ignored while another is pending. With wait 2, run counts the timer 2→1,
        // 1→0, then plays on its third call.
        if (bgm_wait_play_tm < 0)
        {
            bgm_wait_play_slot = slot;
            bgm_wait_play_tm = wait;
        }
    }


    public void bgm_stop()
    {
        // Stops all four slots and cancels a pending delayed start; loaded handles are kept.
        now_play = -1;
        bgm_ch_vol_per = 100;
        bgm_ch_vol_per_max = 100;
        for (int i = 0; i <= 3; i++) stop(bgm_box[i]);
        if (bgm_wait_play_tm >= 0) bgm_wait_play_tm = -1;
    }

    public void bgm_delete(int slot)
    {
        if (bgm_box[slot] >= 0)
        {
            DxLibDLL.DX.DeleteSoundMem(bgm_box[slot]);
            // Clears the slot record through s.so rather than through this object's field
            // directly.
            s.so.load_num[slot] = -1;
        }
    }

    //se
    public int se_play(int num)
    {
        int r = 0;

        // An out-of-range num skips everything, so r stays 0 and the result is -3.
        if (num >= 0 && num <= se_max - 1)
        {
            // While a delay is pending, the effect is not flagged again, so an existing queued
            // play is not duplicated.
            if (se_box_wait[num] < 0)
            {
                se_box_flag[num] = 1;
                if (sound_load_ok[num] == 0)
                {
                    se_load(num);
                }
            }
            r = GetSoundTime(se_box[num]);
        }

        // Converts the length in milliseconds to roughly frames at about 17 ms each, minus 3. For
        // example, 1000 ms gives 58 - 3 = 55.
        return r / 17 - 3;
    }

    public void se_cancel(int num)
    {
        // Clearing both the flag and the wait keeps run from playing the queued effect.
        se_box_wait[num] = -1;
        se_box_flag[num] = 0;
    }
    public void se_wait(int num, int tm)
    {
        // se_play sets the flag only when no wait is pending, so call se_play before se_wait to
        // delay that play.
        se_box_wait[num] = tm;
    }

    public void run()
    {
        for (int i = 0; i < se_max; i++)
        {
            // The counter is decremented before it is tested. se_wait(n, 0) therefore plays on the
            // next run call, and se_wait(n, 3) plays on the fourth.
            if (se_box_wait[i] >= 0) se_box_wait[i]--;
            if (se_box[i] != -1)
            {
                if (se_box_flag[i] != 0 && se_box_wait[i] < 0)
                {
                    se_box_flag[i] = 0;

                    // Example: PANEL_PUT has vol 4, and with se_vol 100 it plays at 4 percent,
                    // which change_vol_so turns into 255 * 4 / 100 = 10.
                    int kihon_vol = vol[i] * s.se_vol / 100;
                    if (i >= 100)
                    {
                        // Ids of 100 and up are voices and follow voice_vol instead of se_vol.
                        kihon_vol = vol[i] * s.voice_vol / 100;
                    }

                    if (kihon_vol < 0) kihon_vol = 0;
                    if (kihon_vol > 100) kihon_vol = 100;

                    change_vol_so(se_box[i], kihon_vol);
                    play(se_box[i]);
                }
            }
        }


        //bgm
        if (bgm_wait_play_tm >= 0)
        {
            // The timer is checked at 0 before the decrement, so it plays once and then settles at
            // -1.
            if (bgm_wait_play_tm == 0) bgm_play2(bgm_wait_play_slot);
            bgm_wait_play_tm--;
        }
        if (bgm_ch_vol != 0)
        {
            if (bgm_ch_vol == 1)
            {
                bgm_ch_vol_per++;
            }
            if (bgm_ch_vol == -1)
            {
                bgm_ch_vol_per--;
            }

            // A fade in ends at full volume and the music plays on; a fade out that passes 0
            // stops all music.
            if (bgm_ch_vol_per > bgm_ch_vol_per_max)
            {
                bgm_ch_vol_per = bgm_ch_vol_per_max;
                bgm_ch_vol = 0;
            }
            if (bgm_ch_vol_per < 0)
            {
                bgm_ch_vol_per = 0;
                bgm_ch_vol = 0;
                bgm_stop();
            }

            // Integer math keeps the multiplications ahead of the divisions. For example, per 30
            // of max 60 with bgm_vol 80 gives 100 * 30 * 80 / 100 / 60 = 40 percent.
            change_vol_so(bgm_box[bgm_ch_vol_slot], 100 * bgm_ch_vol_per * s.bgm_vol / 100 / bgm_ch_vol_per_max);
        }
    }

    public void draw()
    {
    }



    //dxlibのラップメソッドwwwww
    public int load_sound(string name)
    {
        // Returns a DxLib handle, or -1 when the file cannot be loaded.
        return DxLibDLL.DX.LoadSoundMem(name);
    }
    public int load_sound2(string intro, string loop)
    {
        return DxLibDLL.DX.LoadSoundMem2(intro, loop);
    }

    public void play(int sound)
    {
        if (sound != -1)
        {
            // Background play returns at once, so run is not blocked while the effect sounds.
            DxLibDLL.DX.PlaySoundMem(sound, DX.DX_PLAYTYPE_BACK);
        }
    }

    public int checkSoundMem(int bgm)
    {
        // Returns 1 while the handle is playing, which bgm_load2 uses to decide whether to stop it
        // first.
        return DxLibDLL.DX.CheckSoundMem(bgm);
    }

    public void loop(int bgm)
    {
        if (bgm != -1)
        {
            // The last argument 1 restarts from the top; loop2 passes 0 to resume from the current
            // position.
            DxLibDLL.DX.PlaySoundMem(bgm, 3, 1);
        }
    }

    public void loop2(int bgm)
    {
        if (bgm != -1)
        {
            DxLibDLL.DX.PlaySoundMem(bgm, 3, 0);
        }
    }

    public void stop(int bgm)
    {
        if (bgm != -1)
        {
            DxLibDLL.DX.StopSoundMem(bgm);
        }
    }

    public void change_vol_so(int sound, int per)
    {
        // Maps a 0..100 percent to DxLib's 0..255 range. For example, 50 becomes 127.5, which the
        // cast truncates to 127.
        DxLibDLL.DX.ChangeVolumeSoundMem((int)(255f * per / 100f), sound);
    }

    public int time_check(int slot)
    {
        // Current playback position of the slot, in whole seconds.
        return DxLibDLL.DX.GetSoundCurrentTime(bgm_box[slot]) / 1000;
    }

    public void streaming_play()//ストリーミング再生
    {
        DxLibDLL.DX.SetCreateSoundDataType(DX.DX_SOUNDDATATYPE_FILE);
    }

    public void streaming_play_re()//ストリーミング解除
    {
        DxLibDLL.DX.SetCreateSoundDataType(DX.DX_SOUNDDATATYPE_MEMNOPRESS);
    }

    public int GetSoundTime(int sound)
    {
        // Total length of the sound in milliseconds, used by se_play for its frame estimate.
        return DxLibDLL.DX.GetSoundTotalTime(sound);
    }

}
