/*
 * Runs a stage editor for one field. While the editor is on, run reads ten keys each call to move
 * a cursor over rows 13 to 23 of s.pf[0], to place or clear a block, and to step one of ten
 * values. Those values pick the block type, the 8 falling pairs kept in tumo and the 8 garbage
 * entries kept in ozyama. Edits to pairs and garbage are written both into these arrays and
 * straight into s.pf[0]. save_edit_data and load_edit_data move the arrays and the stage rows to
 * and from editdata.txt in a tagged text format, and the load also runs by itself on the second
 * counted call of run. Leaving edit mode copies the stage to s.pf[1] and hands pairs and garbage
 * over, and panel_copy_return can later restore the stage from that copy.
 */
using System;

public class Editor : SetVoid
{
    /// <summary>
    /// Eight pairs of four slots each. Pair n uses tumo[n*4] to tumo[n*4+3], with the left color in
    /// slots 0 and 2, the right color in slots 1 and 3, and one slot set to 0 to mark the
    /// direction, as run writes them.
    /// </summary>
    public int[] tumo = new int[32];
    /// <summary>
    /// Eight garbage entries of two ints each: ozyama[n*2] is the count and ozyama[n*2+1] is the
    /// time step.
    /// </summary>
    public int[] ozyama = new int[16];
    public int[] stage_box = new int[200];
    public int on = 0;//編集モードのオンオフ
    /// <summary>
    /// Which of the ten rows listed by draw is selected, 0 to 9; the row decides which value L1 and
    /// R1 step and what gets written back.
    /// </summary>
    public int select_cur = 0;
    public int cur_px = 0;//カーソル場所0~5
    public int cur_py;//カーソル場所13~23
    /// <summary>
    /// Frames per garbage time step. damage_endress_fall_y gets (time step + 1) * 50, so time 0
    /// gives 50 and time 9 gives 500.
    /// </summary>
    public int ozyama_wait_f = 50;
    /// <summary>
    /// Counts run calls that pass the first check in run; the automatic load of editdata.txt
    /// happens when it reaches 2.
    /// </summary>
    public int tm = 0;//カウンタ
    /// <summary>
    /// Type that cursor_decide writes. It is set from normal_panel, special_panel and ice_panel
    /// only when L1 or R1 steps rows 0 to 2.
    /// </summary>
    public int put_panel_type = 1;//置くパネルの種類
    public int normal_panel = 1;//通常ブロック
    public int special_panel = 0;//特殊ブロック
    public int ice_panel = 0;//左からデフォ０、１００の位１、10の位２
    /// <summary>
    /// Pair picked for editing: 1 to 8 selects tumo pair 0 to 7, and 0 selects none, so rows 3 to 6
    /// then write nothing.
    /// </summary>
    public int tumo_num = 0;
    public int tumo_l_color = 1;
    public int tumo_r_color = 1;
    /// <summary>
    /// Direction 0 to 3 is the index of the slot in the pair that is set to 0.
    /// </summary>
    public int tumo_l_direct = 0;
    /// <summary>
    /// Garbage entry picked, 0 to 7; ozyama_num2 and ozyama_tm hold its count and time step.
    /// </summary>
    public int ozyama_num = 0;
    public int ozyama_num2 = 0;
    public int ozyama_tm = 0;
    /// <summary>
    /// Turns editing on only when s.editor_on is 1 and never sets on back to 0. The cursor starts
    /// at column 0, row 23, which is inside the range cursor_move_ud keeps.
    /// </summary>
    public void init()
    {
        if (s.editor_on == 1)
        
        {
            on = 1;//起動
        }

        cur_px = 0;
        cur_py = 23;
    }
    /// <summary>
    /// Runs init on every cell in columns 0 to 5 and rows 12 to 23 of s.pf[0], one row more than
    /// the cursor reaches, and zeroes both arrays. Pairs and garbage already written into s.pf[0]
    /// are left as they are.
    /// </summary>
    public void panel_init()
    {
        //パネル初期化
        for (int px = 0; px <= 6 - 1; px++)
        {
            for (int py = 12; py <= 24 - 1; py++)
            {
                s.pf[0].pb[px][py].init();
            }
        }

                for (int i = 0; i <= 32 - 1; i++)
        {
            tumo[i] = 0;
        }
        for (int i = 0; i <= 16 - 1; i++)
        {
            ozyama[i] = 0;
        }

    }
    /// <summary>
    /// Called once per frame. It does nothing unless on is set and the search for PUZZLE_STAGE
    /// gives a negative number. Key handling also needs s.editor_on to be 1, but tm counts up
    /// either way.
    /// </summary>
    public void run()
    {
        int meg_no = s.meg.search(s.meg.PUZZLE_STAGE);
        
        if (meg_no <= -1 && on != 0)
        {
            int pl = 0;
            if (s.editor_on == 1)
            {


                // bt only fixes the order in which the ten keys are checked. Every key that fires
                // runs its action in the same call, so two keys pressed together both act.
                for (int bt = 0; bt <= 10 - 1; bt++)
                {
                    // repeat is the hold reading at which a held key starts firing. Each time it
                    // fires, sai is taken off input.key_push_tm for that key and player, so the
                    // reading has to climb back to repeat before the next fire.
                    int repeat = 10;
                    int sai = 4;
                    int f = 0;

                    int btn = 0;
                    if (bt == 0) btn = input.LEFT;
                    if (bt == 1) btn = input.RIGHT;
                    if (bt == 2) btn = input.UP;
                    if (bt == 3) btn = input.DOWN;
                    if (bt == 4) btn = input.DECIDE;
                    if (bt == 5) btn = input.CANCEL;
                    if (bt == 6) btn = input.INPUT_R2;
                    if (bt == 7) btn = input.INPUT_L2;
                    if (bt == 8) btn = input.INPUT_L1;
                    if (bt == 9) btn = input.INPUT_R1;

                    if (input.rinput(1, btn, pl) != 0)
                    {
                        f = 1;
                    }
                    if (input.rinput(2, btn, pl) >= repeat)
                    {
                        f = 1;
                        input.key_push_tm[btn][pl] -= sai;
                    }

                    if (f == 1)
                    {
                        if (btn == input.LEFT) cursor_move_lr(-1);
                        if (btn == input.RIGHT) cursor_move_lr(1);
                        if (btn == input.UP) cursor_move_ud(-1);
                        if (btn == input.DOWN) cursor_move_ud(1);
                        if (btn == input.DECIDE) cursor_decide();
                        // CANCEL clears the cell under the cursor to type 0 and leaves
                        // put_panel_type unchanged.
                        if (btn == input.CANCEL) s.pf[0].pb[cur_px][cur_py].panel_type = 0;
                        // R2 moves up a row and L2 moves down; the wrap below turns -1 into 9 and
                        // 10 into 0.
                        if (btn == input.INPUT_R2) select_cur -= 1;
                        if (btn == input.INPUT_L2) select_cur += 1;
                        int step = 0;
                        // L1 and R1 step the selected value. Each value wraps at its own range
                        // below, and only these two keys set step, which is what writes the value
                        // back into the stage data.
                        if (btn == input.INPUT_L1)
                        {
                            int up = -1;
                            if (select_cur == 0) normal_panel += up;
                            if (select_cur == 1) special_panel += up;
                            if (select_cur == 2) ice_panel += up;
                            if (select_cur == 3) tumo_num += up;
                            if (select_cur == 4) tumo_l_color += up;
                            if (select_cur == 5) tumo_r_color += up;
                            if (select_cur == 6) tumo_l_direct += up;

                            if (select_cur == 7) ozyama_num += up;
                            if (select_cur == 8) ozyama_num2 += up;
                            if (select_cur == 9) ozyama_tm += up;

                            step = -1;
                        }
                        if (btn == input.INPUT_R1)
                        {
                            int up = 1;
                            if (select_cur == 0) normal_panel += up;
                            if (select_cur == 1) special_panel += up;
                            if (select_cur == 2) ice_panel += up;
                            if (select_cur == 3) tumo_num += up;
                            if (select_cur == 4) tumo_l_color += up;
                            if (select_cur == 5) tumo_r_color += up;
                            if (select_cur == 6) tumo_l_direct += up;

                            if (select_cur == 7) ozyama_num += up;
                            if (select_cur == 8) ozyama_num2 += up;
                            if (select_cur == 9) ozyama_tm += up;

                            step = 1;
                        }


                        // The wrap ranges match what the draw code lists: 10 rows, block types
                        // 0..9, special 0..8, ice 0..2, pair number 0..8, colors 0..7, direction
                        // 0..3, garbage index 0..7, count 0..9 and time 0..9.
                        int sc_max_pos = 9;
                        // The wraps run for every key that fires, so a value brought out of range
                        // some other way is also pulled back on the next key. Example:
                        // special_panel at 8 stepped by R1 becomes 9 and wraps to 0; at 0 stepped
                        // by L1 it becomes -1 and wraps to 8.
                        if (select_cur < 0) select_cur = sc_max_pos;
                        if (select_cur > sc_max_pos) select_cur = 0;

                        sc_max_pos = 9;
                        if (normal_panel < 0) normal_panel = sc_max_pos;
                        if (normal_panel > sc_max_pos) normal_panel = 0;
                        sc_max_pos=8;
                        if (special_panel < 0) special_panel = sc_max_pos;
                        if (special_panel > sc_max_pos) special_panel = 0;
                        sc_max_pos = 2;
                        if (ice_panel < 0) ice_panel = sc_max_pos;
                        if (ice_panel > sc_max_pos) ice_panel = 0;
                        sc_max_pos = 8;
                        if (tumo_num < 0) tumo_num = sc_max_pos;
                        if (tumo_num > sc_max_pos) tumo_num = 0;
                        sc_max_pos = 7;
                        if (tumo_l_color < 0) tumo_l_color = sc_max_pos;
                        if (tumo_l_color > sc_max_pos) tumo_l_color = 0;
                        sc_max_pos = 7;
                        if (tumo_r_color < 0) tumo_r_color = sc_max_pos;
                        if (tumo_r_color > sc_max_pos) tumo_r_color = 0;
                        sc_max_pos = 3;
                        if (tumo_l_direct < 0) tumo_l_direct = sc_max_pos;
                        if (tumo_l_direct > sc_max_pos) tumo_l_direct = 0;
                        sc_max_pos = 7;
                        if (ozyama_num < 0) ozyama_num = sc_max_pos;
                        if (ozyama_num > sc_max_pos) ozyama_num = 0;
                        sc_max_pos = 9;
                        if (ozyama_num2 < 0) ozyama_num2 = sc_max_pos;
                        if (ozyama_num2 > sc_max_pos) ozyama_num2 = 0;
                        sc_max_pos = 9;
                        if (ozyama_tm < 0) ozyama_tm = sc_max_pos;
                        if (ozyama_tm > sc_max_pos) ozyama_tm = 0;
                        
                        // step is nonzero only for L1 or R1, so moving the cursor or the row never
                        // changes the block type and never writes pairs or garbage.
                        if (step != 0)
                        {
                            // Row 0 uses normal_panel as it is. Row 1 adds 10 to special_panel, so
                            // special types run from 10 to 18.
                            if (select_cur == 0)
                            {
                                put_panel_type = normal_panel;
                            }
                            if (select_cur == 1)
                            {
                                put_panel_type = special_panel + 10;
                            }
                            // Row 2 adds 100 for ice. With ice 1 the normal type is used, so
                            // normal 3 gives 103. With ice 2 the special type is used, so special
                            // 4 gives 4 + 10 + 100 = 114. Ice 0 goes back to plain normal_panel,
                            // and rows 0 and 1 never add ice.
                            if (select_cur == 2)
                            {
                                if (ice_panel == 0) put_panel_type = normal_panel;
                                if (ice_panel == 1)
                                {
                                    put_panel_type = normal_panel + ice_panel * 100;
                                }
                                if (ice_panel == 2)
                                {
                                    put_panel_type = special_panel + 10 + (ice_panel - 1) * 100;
                                }
                            }


                            // Picking a pair reads its colors and direction back from tumo. Each
                            // color is read from its first slot, or from its second if the first
                            // is the zeroed one. The direction is the last zero slot found in
                            // order 0 to 3, so a pair with no zero keeps the previous direction
                            // and an all-zero pair ends on 3.
                            if (select_cur == 3)
                            {
                                int now = tumo_num - 1;
                                if (tumo_num >= 1)
                                {
                                    tumo_l_color = tumo[now * 4];
                                    if (tumo_l_color == 0)
                                    {
                                        tumo_l_color = tumo[now * 4 + 2];
                                    }
                                    tumo_r_color = tumo[now * 4 + 1];
                                    if (tumo_r_color == 0)
                                    {
                                        tumo_r_color = tumo[now * 4 + 3];
                                    }
                                    if (tumo[now * 4 + 0] == 0)
                                    {
                                        tumo_l_direct = 0;
                                    }
                                    if (tumo[now * 4 + 1] == 0)
                                    {
                                        tumo_l_direct = 1;
                                    }
                                    if (tumo[now * 4 + 2] == 0)
                                    {
                                        tumo_l_direct = 2;
                                    }
                                    if (tumo[now * 4 + 3] == 0)
                                    {
                                        tumo_l_direct = 3;
                                    }
                                }
                            }
                            // Rows 3 to 6 write the pair back to tumo and to s.pf[0].next_panel.
                            // Example: pair 2 (now 1) with left 3, right 5 and direction 1 gives
                            // tumo[4..7] = 3,0,3,5. Row 3 writes no color and only zeroes the
                            // direction slot again.
                            if (select_cur >= 3 && select_cur <= 6)
                            {
                                int now = tumo_num - 1;
                                if (now >= 0)
                                {
                                    // Row 6 writes both colors because a new direction can move
                                    // the zero away from a slot whose color must come back.
                                    if (select_cur == 4 || select_cur == 6)
                                    {
                                        if (tumo_num >= 1)
                                        {
                                            tumo[now * 4 + 0] = tumo_l_color;
                                            tumo[now * 4 + 2] = tumo_l_color;
                                            s.pf[0].next_panel[now][0] = tumo_l_color;
                                            s.pf[0].next_panel[now][2] = tumo_l_color;
                                        }
                                    }
                                    if (select_cur == 5 || select_cur == 6)
                                    {
                                        if (tumo_num >= 1)
                                        {
                                            tumo[now * 4 + 1] = tumo_r_color;
                                            tumo[now * 4 + 3] = tumo_r_color;
                                            s.pf[0].next_panel[now][1] = tumo_r_color;
                                            s.pf[0].next_panel[now][3] = tumo_r_color;
                                        }
                                    }
                                    // The zero is written last so that it overrides the color just
                                    // written into that slot.
                                    for (int dit = 0; dit <= 3; dit++)
                                    {
                                        if (tumo_l_direct == dit)
                                        {
                                            tumo[now * 4 + dit] = 0;
                                            s.pf[0].next_panel[now][dit] = 0;
                                        }
                                    }
                                }
        }
        // Choosing a garbage entry only loads its count and time into rows 8 and 9 and writes
        // nothing.
        if (select_cur == 7)
        {
            ozyama_num2 = ozyama[ozyama_num * 2 + 0];
            ozyama_tm = ozyama[ozyama_num * 2 + 1];
        }
        // Rows 8 and 9 push the entry to s.pf[0] only when its count is 1 or more, with
        // damage_wait_tm at -1000000 and fall_y at (time + 1) * ozyama_wait_f; for example, time 2
        // gives 150. ozyama stores the pair whatever the count is.
        if (select_cur >= 8 && select_cur <= 9)
        {
           
            if (ozyama_num2 >= 1)
            {
                s.pf[0].damage_fall_num[ozyama_num] = ozyama_num2;
                s.pf[0].damage_wait_tm[ozyama_num] = -1000000;
                s.pf[0].damage_endress_fall_y[ozyama_num] = ((ozyama_tm + 1) * ozyama_wait_f);
            }
            ozyama[ozyama_num * 2 + 0] = ozyama_num2;
            ozyama[ozyama_num * 2 + 1] = ozyama_tm;
        }
                        }
                    }

                }
                // MENU saves and START loads, each only after a yes answer from m.dialog_yesno;
                // the load reads editdata.txt, the same name the save writes.
                if (input.rinput(1, input.MENU, pl) != 0)
                {
                    int winmer = m.dialog_yesno("保存するん？");
                    if (winmer == 1)
                    {
                        save_edit_data();
                    }
                }
                if (input.rinput(1, input.START, pl) != 0)
                {
                    int winmer = m.dialog_yesno("ロードするん？");
                    if (winmer == 1)
                    {
                        string str = "editdata.txt";
                        load_edit_data(str);
                    }
                }
                // LSHIFT starts a blank stage. panel_init clears the cells and arrays, and the
                // loops after it clear what earlier edits wrote straight into s.pf[0], which
                // panel_init leaves alone: 8 pairs of 4 slots and all 16 garbage entries.
                if (input.rinput(1, input.INPUT_LSHIFT) != 0)
                {
                    int winmer = m.dialog_yesno("新規作成するん？");
                    if (winmer == 1)
                    {
                        panel_init();
                        //ぱねるとおじゃまを初期化とツモの初期化
                        for (int i = 0; i <= 32 - 1; i++)
                        {
                            tumo[i] = 0;
                        }
                        for (int i = 0; i <= 16 - 1; i++)
                        {
                            ozyama[i] = 0;
                        }

                        //ゲームに反映



                        for (int i = 0; i <= 8 - 1; i++)
                        {
                            for (int j = 0; j <= 4 - 1; j++)
                            {
                                s.pf[0].next_panel[i][j] = 0;
                            }
                        }
                        for (int i = 0; i <= 16 - 1; i++)
                        {
                            s.pf[0].damage_fall_num[i] = 0;
                            s.pf[0].damage_wait_tm[i] = -1000000;
                            s.pf[0].damage_endress_fall_y[i] = 1600;
                        }
                    }
                }
                // SUPPORT leaves edit mode and starts play from the edited stage. Its key state is
                // zeroed, and s.editor_on goes to 0, so this key block and draw stop. start_tm and
                // ready_tm are set to -2, the stage is copied to s.pf[1] for panel_copy_return,
                // and the pairs and garbage are handed over.
                if (input.rinput(1, input.SUPPORT) != 0)
                {
                    input.key_on_box[input.SUPPORT][0] = 0;
                    s.editor_on = 0;
                    //ぶっこんだブロックをゲームに反映
                    s.pf[0].start_tm = -2;
                    s.pf[0].ready_tm = -2;
                    panel_copy_2p();
                    // The edited pairs go to the field, and the first falls first.
                    tumo_and_ozyama_create();
                    // This loop runs after tumo_and_ozyama_create and resets all 16 garbage
                    // entries, including the damage_fall_num_memo2 values that call set, using
                    // damage_wait_tm -1 instead of -1000000. The next loop then sets again only
                    // the entries with a count of 1 or more.
                    for (int i = 0; i <= 16 - 1; i++)
                    {
                        s.pf[0].damage_wait_tm[i] = -1;
                        s.pf[0].damage_fall_num[i] = 0;
                        s.pf[0].damage_fall_num_memo[i] = 0;
                        s.pf[0].damage_fall_no_memo[i] = -1;
                        s.pf[0].damage_fall_num_memo2[i] = 0;
                        s.pf[0].damage_endress_fall_y[i] = 1600.0f;
                    }
                    for (int i = 0; i <= 8 - 1; i++)
                    {
                        int fall_num = ozyama[i * 2 + 0];
                        if (fall_num >= 1)
                        {
                            s.pf[0].damage_fall_num[i] = fall_num;
                            s.pf[0].damage_wait_tm[i] = -1000000;
                            s.pf[0].damage_endress_fall_y[i] = ((ozyama[i * 2 + 1] + 1) * ozyama_wait_f);
                        }
                    }
                }
                // PAUSE creates a PUZZLE_STAGE entry through s.meg.create, the same kind that run
                // searches for before doing anything.
                if (input.rinput(1, input.PAUSE) != 0)
                {
                    s.meg.create(0, 0, s.meg.PUZZLE_STAGE, 0);
                }

                // ESC asks first, then sets s.gametype to the title and s.an.tm to -2; on and the
                // stage are left as they are.
                if (input.rinput(1, input.INPUT_ESC) != 0)
                {
                    int winmer = m.dialog_yesno("メニューに戻る？");
                    if (winmer == 1)
                    {
                        s.gametype = s.GAMETYPE_TITLE;
                        s.an.tm = -2;
                    }
                }

            }


            // tm starts at 0, so the automatic load runs on the second call that gets here, after
            // that call's key handling. It also runs when s.editor_on is 0.
            tm += 1;
            if (tm == 2)
            {
                string str = "editdata.txt";
                load_edit_data(str);
            }
        }
    }
    /// <summary>
    /// Hands pairs and garbage to s.pf[0]. tumo[i] goes to next_panel[i / 4][i % 4], so tumo[13]
    /// becomes pair 3, slot 1. Garbage entries 0 to 7 are all set, count 0 included, each with
    /// damage_wait_tm -1000000 and fall_y (time + 1) * ozyama_wait_f. fall_panel then takes the
    /// four slots of pair 0.
    /// </summary>
    public void tumo_and_ozyama_create()
    {
        for (int i = 0; i <= 32 - 1; i++)
        {
            s.pf[0].next_panel[i / 4][i % 4] = tumo[i];
        }
        for (int i = 0; i <= 8 - 1; i++)
        {
            int time_step = ozyama[i * 2 + 1];
            int fall_num = ozyama[i * 2 + 0];

            s.pf[0].damage_fall_num[i] = fall_num;
            s.pf[0].damage_fall_num_memo2[i] = fall_num;
            s.pf[0].damage_wait_tm[i] = -1000000;
            s.pf[0].damage_endress_fall_y[i] = (time_step + 1) * ozyama_wait_f;
        }
        s.pf[0].fall_panel[0] = s.pf[0].next_panel[0][0];
        s.pf[0].fall_panel[1] = s.pf[0].next_panel[0][1];
        s.pf[0].fall_panel[2] = s.pf[0].next_panel[0][2];
        s.pf[0].fall_panel[3] = s.pf[0].next_panel[0][3];
    }
    /// <summary>
    /// Copies only panel_type, for rows 13 to 23 and columns 0 to 5, from s.pf[0] to s.pf[1]; row
    /// 12 and any other cell state are not copied.
    /// </summary>
    public void panel_copy_2p()
    {
        for (int py = 13; py <= 23; py++)
        {
            for (int px = 0; px < 6; px++)
            {
                s.pf[1].pb[px][py].panel_type = s.pf[0].pb[px][py].panel_type;
            }
        }
    }

    /// <summary>
    /// Restores the stage from the copy in s.pf[1]. init runs on each cell before its type is
    /// written, so the copied type is the last write. Pairs and garbage are then handed over again
    /// from tumo and ozyama.
    /// </summary>
    public void panel_copy_return()
    {
        for (int py = 13; py <= 23; py++)
        {
            for (int px = 0; px < 6; px++)
            {
                s.pf[0].pb[px][py].init();
                s.pf[0].pb[px][py].panel_type = s.pf[1].pb[px][py].panel_type;
            }
        }
        tumo_and_ozyama_create();
    }
    /// <summary>
    /// Builds the text of editdata.txt as three sections, each between &lt;name&gt; and
    /// &lt;/name&gt;. Each line holds one brace group with a comma after every value, which is the
    /// form load_edit_data splits on; a pair 3,0,3,5 gives the line {3,0,3,5,}. tumo_panel has 8
    /// lines of 4, ozyama_panel has 8 lines of 2, and put_panel has 11 lines of 6 for rows 13 to
    /// 23.
    /// </summary>
    public void save_edit_data()
    {
        //文字列を作る
        string str2 = "";
        str2 += "\n\n";
        for (int j = 0; j <= 2; j++)
        {
            string str3 = "";
            if (j == 0) str3 = "tumo_panel";
            if (j == 1) str3 = "ozyama_panel";
            if (j == 2) str3 = "put_panel";

            str2 += "<" + str3 + ">" + "\n\n";

            if (j == 0)
            {
                for (int i = 0; i <= 8 - 1; i++)
                {
                    str2 += "{";
                    for (int y = 0; y <= 4 - 1; y++)
                    {
                        str2 += tumo[y + i * 4] + ",";
                    }
                    str2 += "}\n";
                }
            }
            if (j == 1)
            {
                for (int i = 0; i <= 8 - 1; i++)
                {
                    str2 += "{";
                    for (int y = 0; y <= 2 - 1; y++)
                    {
                        str2 += ozyama[y + i * 2] + ",";
                    }
                    str2 += "}\n";
                }
            }
            if (j == 2)
            {
                for (int y = 13; y <= 23; y++)
                {
                    str2 += "{";
                    for (int px = 0; px <= 6 - 1; px++)
                    {
                        str2 += m.add_space_str2(s.pf[0].pb[px][y].panel_type + "", 2, 1, " ") + ",";
                    }
                    str2 += "}\n";

                }
            }
            str2 += "\n" + "</" + str3 + ">" + "\n";

            str2 += "\n";
        }

        //ファイルに保存
        m.write_txt("editdata.txt", str2);
        m.msbox("セーブしたよん");

    }
    /// <summary>
    /// panel_init runs first, so any section or row missing from the file stays zero. Each section
    /// is cut out by its tags and read one brace group at a time, and each value is taken up to its
    /// comma, which is why save ends every value with one. Any exception shows a message that
    /// includes it and then calls m.end.
    /// </summary>
    public void load_edit_data(string str)
    {
       
        panel_init();
        try
        {
            string str2 = m.read_txt(str);
            str2 = m.Cleanly(str2);
            
            
                    string str3 = m.strcut( str2,"<tumo_panel>", "</tumo_panel>");
                    for (int i = 0; i <= 8 - 1; i++)
                    {
                        // Leaving here keeps later pairs at the zeros set by panel_init; the
                        // garbage and stage loops below stop the same way.
                        if (m.indexof(str3, "{") < 0) break;
                        string row_str = m.strcut(str3,"{","}");
                        str3 = m.strcut(str3, "}");
                        
                        for (int j = 0; j <= 4 - 1; j++)
                        {
                            string sp = m.substring(row_str,0, m.indexof(row_str,","));
                            row_str = m.strcut(row_str, ",");
                            int siji_num = m.ci(sp);
                            tumo[j + i * 4] = siji_num;
                        }
                    }
                    string str6 = m.strcut(str2,"<ozyama_panel>", "</ozyama_panel>");
                    for (int i = 0; i <= 8 - 1; i++)
                    {
                        if (m.indexof(str6, "{") < 0) break;
                        string row_str = m.strcut(str6,"{","}");
                        str6 = m.strcut(str6, "}");
                        
                        for (int j = 0; j <= 2 - 1; j++)
                        {
                            string sp = m.substring(row_str, 0, m.indexof(row_str, ","));
                            row_str = m.strcut(row_str, ",");
                            int siji_num = m.ci(sp);
                            ozyama[j + i * 2] = siji_num;
                        }
                    }
                    string str7 = m.strcut(str2, "<put_panel>", "</put_panel>");
                    // Stage groups fill rows 13 to 23 in file order, the same order save writes
                    // them.
                    for (int py = 13; py <= 23; py++)
                    {
                        if (m.indexof(str7, "{") < 0) break;
                        string row_str = m.strcut(str7, "{", "}");
                        str7 = m.strcut(str7, "}");
                        
                        for (int px = 0; px < 6; px++)
                        {
                            string sp = m.substring(row_str, 0, m.indexof(row_str, ","));
                            row_str = m.strcut(row_str, ",");
                            int siji_num = m.ci(sp);
                            s.pf[0].pb[px][py].panel_type = siji_num;
                        }
                    }
                
        }
        catch (Exception e)
        {
            m.msbox("マップ読み込みエラー"+e);
            m.end();
        }

        // Runs after the read, so whatever was loaded, or left at zero, goes straight to s.pf[0].
        tumo_and_ozyama_create();
        // The loaded stage is what rows 3 to 9 edit: no pair is chosen until one is picked, and
        // the chosen garbage entry is read back.
        tumo_num = 0;
        ozyama_num2 = ozyama[ozyama_num * 2 + 0];
        ozyama_tm = ozyama[ozyama_num * 2 + 1];

    }

    /// <summary>
    /// Moves the cursor one column and passes the result through m.iover with bounds 0 and 5, the
    /// columns that cursor_decide and CANCEL write.
    /// </summary>
    public void cursor_move_lr(int direct1)
    {
        cur_px += direct1;
        cur_px = m.iover(cur_px, 0, 6 - 1);
    }
    /// <summary>
    /// Same for rows, with bounds 13 and 23, the rows that save and the stage copies cover.
    /// </summary>
    public void cursor_move_ud(int direct1)
    {
        cur_py += direct1;
        cur_py = m.iover(cur_py, 13, 24 - 1);
    }
    /// <summary>
    /// Places whatever put_panel_type holds, as set by the last L1 or R1 step on rows 0 to 2.
    /// </summary>
    public void cursor_decide()
    {
        s.pf[0].pb[cur_px][cur_py].panel_type = put_panel_type;
    }
    /// <summary>
    /// Draws only while on is set and s.editor_on is 1, so it stops after SUPPORT. A 200 by 480 box
    /// is drawn between g.setClear and g.setClearre, and then the ten rows with their values.
    /// </summary>
    public void draw()
    {
        if (on != 0 && s.editor_on == 1)
        {
            g.setClear(128);
            g.sc(0, 168, 240);

            g.drawRect(0, 0, 200, 480);

            g.setClearre();

            int select_cur_temp = select_cur;
            g.sc(255);
            // Rows are 32 apart starting at y 32, the same spacing the arrow uses, so select_cur 3
            // puts the arrow at y 128 beside the pair number row.
            for (int i = 0 ; i <= 10 - 1; i++)
            {
               string str="";
               if (i == 0) str = "通常ブロック:"+normal_panel;
               if (i == 1) str = "特殊ブロック:"+special_panel;
               if (i == 2) str = "氷フラグ    :" + ice_panel;
               if (i == 3) str = "ツモ番号    :" + tumo_num;
               if (i == 4) str = "ツモ左 色   :" + tumo_l_color;
               if (i == 5) str = "ツモ右 色   :"+ tumo_r_color;
               if (i == 6) str = "ツモの向き  :"+tumo_l_direct;
               if (i == 7) str = "おじゃま番号:"+ozyama_num;
               if (i == 8) str = "おじゃま数  :"+ozyama_num2;
               if (i == 9) str = "おじゃま時間:"+ozyama_tm;


                g.str2(str,40, i * 32 + 32);
            }
            g.str2("→", 16, select_cur_temp * 32 + 32);
            // Shows the block that cursor_decide would place, below the list.
            s.dm.panel_draw(40, 350, put_panel_type, 0, 0, 0);
            
        }
    }
}
