public class PuzzleFrame : SetVoid
{
  public int num = (int) - 1;
  public int LEFT_MAX = (int) 6;
  public int TOP_MAX = (int) 24;
  public int next_panel_wait_tm = (int) 8;
  public int one_fall_tm = (int) 3;
  public int draw_one_fall_tm = (int) 3;
  public int free_fall_tm = (int) 40;
  public int rotation_tm = (int) 9;
  public int attack_damage_wait_max = (int) 60;
  public int check_tm_max = (int) 90;
  public int logo_y = (int) 200;
  public int normal_score = (int) 500;
  public int length_bonus = (int) 50;
  public int delete_bonus = (int) 25;
  public int sim_bonus = (int) 30;
  public int chain2_bonus = (int) 40;
  public int chain_bonus_mag = (int) 3;
  public int red_change = (int) 1000;
  public int blue_change = (int) 12000;
  public int gold_change = (int) 18000;
  public int red_score = (int) 3000;
  public int blue_score = (int) 6000;
  public int gold_score = (int) 12000;
  public int damage_slot = (int) 0;
  public int damage_wait_cancel_wait = (int) - 1;
  public int[] damage_wait_tm = new int[16];
  public int[] damage_fall_num = new int[16];
  public int[] damage_fall_num_memo = new int[16];
  public int[] damage_fall_no_memo = new int[16];
  public int[] damage_fall_num_memo2 = new int[16];
  public float[] damage_endress_fall_y = new float[16];
  public EnemyAI eai;
  public PanelBox[][] pb = new PanelBox[][]{null, null, null, null, null, null};
  public int on = (int) 0;
  public int[] shake_wait = new int[6];
  public int[] shake_tm = new int[6];
  public float[] shake_power = new float[6];
  public float[] shake_y = new float[6];
  public int[] fall_panel = new int[4];
  public int chain_bonus = (int) 0;
  public int fall_x = (int) 0;
  public int fall_y = (int) 0;
  public int fall_dx = (int) 0;
  public int fall_dy = (int) 0;
  public int d_rotation = (int) 0;
  public int fall_th = (int) 0;
  public int fall_wait = (int) 0;
  public int fall_wait_max = (int) 0;
  public int fall_speed_wait = (int) 0;
  public int[][] next_panel = new int[9][]{null, null, null, null, null, null, null, null, null};
  public int next_panel_slip_tm = (int) 0;
  public int main_type = (int) 0;
  public int main_tm = (int) 0;
  private int break_on = (int) 0;
  public int break_max = (int) 0;
  public int break_num = (int) 0;
  public int tumo_count = (int) 0;
  public int all_score = (int) 0;
  public int[] voice_slot_dir = new int[]{0, 0, 0};
  public int damage_div = (int) 1000;
  public int damage_mag = (int) 1;
  public int attack_voice_slot = (int) 0;
  public int attack_voice2_slot = (int) 0;
  public int damage_voice_slot = (int) 0;
  public int chain = (int) 0;
  public int score = (int) 0;
  public int score_atk = (int) 0;
  public int score_atk2 = (int) 0;
  public int chain2 = (int) 0;
  public int delete_num = (int) 0;
  public int ozyama_voice_memo = (int) 0;
  public int menu_cursor = (int) 0;
  public int menu_cursor_decide = (int) 0;
  public int attack_score = (int) 0;
  public int attack_flag = (int) 0;
  public int attack_damage_wait = (int) 0;
  public int next_wait_tm = (int) 0;
  public int ready_tm = (int) 0;
  public int start_tm = (int) 0;
  public int clear_flag = (int) 0;
  public int initflag = (int) 0;
  public int ozyama_check = (int) 0;
  public int battle_end_clear_tm = (int) 0;
  public int red_point = (int) 0;
  public int blue_point = (int) 0;
  public int gold_point = (int) 0;
  public int color_max = (int) 0;
  public int need_chain = (int) 5;
  public int cpu_type = (int) 0;
  public int cpu_level = (int) 0;
  public int chara_type = (int) 0;
  public int sibutoi_flag = (int) 0;
  public int counter1_flag = (int) 0;
  public int counter2_flag = (int) 0;
  public int all_atk_num = (int) 0;
  public int all_damage_num = (int) 0;
  public int all_score_num = (int) 0;
  public int magic_circle_tm = (int) 0;
  public int magic_circle_link = (int) 0;
  public int puzzle_ozyama_fall_post = (int) 0;
  public int turn = (int) 0;
  public int check_tm = (int) 0;
  public void init(int num1)
  {
    this.on = (int) 1;
    this.num = num1;
    this.puzzle_ozyama_fall_post = (int) 0;
    this.turn = (int) 0;
    if (this.initflag == (int) 0) 
    {
      this.initflag = (int) 1;
      for (int i = (int) 0; i < this.LEFT_MAX; ++i)
      {
        this.pb[i] = new PanelBox[this.TOP_MAX];
      }
      for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
      {
        for (int index2 = (int) 0; index2 < this.TOP_MAX; ++index2)
        {
          this.pb[index1][index2] = new PanelBox();
          this.pb[index1][index2].set(this.m, this.g, this.im, this.input, this.s);
          this.pb[index1][index2].init();
        }
      }
      this.eai = new EnemyAI();
      this.eai.set(this.m, this.g, this.im, this.input, this.s);
      this.eai.init(num1);
      for (int index = (int) 0; index < (int) 9; ++index)
        this.next_panel[index] = new int[4];
      if (num1 == (int) 0)
        this.eai.cpu_set((int) 3, (int) 0);
      if (num1 == (int) 1)
        this.eai.cpu_set((int) 3, (int) 1);
    }
    if (num1 == (int) 0)
      this.chara_type = (int) 0;
    if (num1 == (int) 1)
      this.chara_type = (int) 1;
    this.s.frame_count = (int) 0;
    this.sibutoi_flag = (int) 0;
    this.counter1_flag = (int) 0;
    this.counter2_flag = (int) 0;
    this.attack_voice_slot = (int) 100000 + this.m.rand((int) 4);
    this.attack_voice2_slot = (int) 100000 + this.m.rand((int) 2);
    this.damage_voice_slot = (int) 100000 + this.m.rand((int) 2);
    this.voice_slot_dir[(int) 0] = this.m.rand((int) 1);
    this.voice_slot_dir[(int) 1] = this.m.rand((int) 1);
    this.voice_slot_dir[(int) 2] = this.m.rand((int) 1);
    this.clear_flag = (int) 0;
    this.next_panel_slip_tm = (int) 0;
    this.magic_circle_tm = (int) - 1;
    this.magic_circle_link = (int) - 1;
    for (int index = (int) 0; index < this.LEFT_MAX; ++index)
    {
      this.shake_wait[index] = (int) - 1;
      this.shake_tm[index] = (int) - 1;
      this.shake_y[index] = (float) 0.0;
      this.shake_power[index] = (float) 0.0;
    }
    this.attack_flag = (int) 0;
    this.menu_cursor = (int) 0;
    this.menu_cursor_decide = (int) 0;
    this.battle_end_clear_tm = (int) - 1;
    this.d_rotation = (int) 0;
    this.tumo_count = (int) 0;
    this.chain_bonus = (int) 0;
    this.fall_x = (int) 0;
    this.fall_y = (int) - 50000;
    this.fall_wait = (int) 9999;
    this.damage_slot = (int) 0;
    for (int index = (int) 0; index < (int) 16; ++index)
    {
      this.damage_wait_tm[index] = (int) - 1;
      this.damage_fall_num[index] = (int) 0;
      this.damage_fall_num_memo[index] = (int) 0;
      this.damage_fall_no_memo[index] = (int) - 1;
      this.damage_fall_num_memo2[index] = (int) 0;
      this.damage_endress_fall_y[index] = (float) 1600.0;
    }
    this.damage_wait_cancel_wait = (int) - 1;
    this.fall_dx = (int) 0;
    this.fall_dy = (int) 0;
    this.fall_th = (int) 0;
    this.fall_wait_max = this.free_fall_tm;
    this.fall_speed_wait = (int) - 1;
    this.ozyama_check = (int) 0;
    this.main_type = (int) 0;
    this.main_tm = (int) 0;
    this.break_on = (int) 0;
    this.break_max = (int) 0;
    this.break_num = (int) 0;
    this.next_wait_tm = (int) - 1;
    this.ready_tm = (int) 0;
    this.all_score = (int) 0;
    this.chain = (int) 0;
    this.score = (int) 0;
    this.score_atk = (int) 0;
    this.score_atk2 = (int) 0;
    this.chain2 = (int) 0;
    this.delete_num = (int) 0;
    this.attack_score = (int) 0;
    for (int index1 = (int) 0; index1 < (int) 8; ++index1)
    {
      for (int index2 = (int) 0; index2 < (int) 4; ++index2)
        this.next_panel[index1][index2] = (int) 0;
    }
    for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
    {
      for (int index2 = (int) 0; index2 < this.TOP_MAX; ++index2)
        this.pb[index1][index2].init();
    }
    if (num1 == (int) 0 && this.s.editor_on == (int) 2)
    {
      this.start_tm = (int) - 2;
      this.ready_tm = (int) - 2;
      this.pb[(int) 0][(int) 23].panel_type = (int) 15;
      this.pb[(int) 1][(int) 23].panel_type = (int) 16;
      this.pb[(int) 2][(int) 23].panel_type = (int) 17;
      this.pb[(int) 3][(int) 23].panel_type = (int) 18;
      this.pb[(int) 5][(int) 23].panel_type = (int) 13;
      this.pb[(int) 5][(int) 22].panel_type = (int) 14;
      this.pb[(int) 5][(int) 21].panel_type = (int) 101;
      this.pb[(int) 5][(int) 20].panel_type = (int) 9;
      this.pb[(int) 5][(int) 19].panel_type = (int) 13;
      this.pb[(int) 5][(int) 18].panel_type = (int) 14;
      this.pb[(int) 5][(int) 17].panel_type = (int) 101;
      this.pb[(int) 5][(int) 16].panel_type = (int) 9;
    }
    this.red_point = (int) 0;
    this.blue_point = (int) 0;
    this.gold_point = (int) 0;
    if (this.cpu_type != (int) 0)
      this.color_max = (int) 4;
    this.s.gm.tumo_make(num1);
    this.fall_create();
  }
  public int all_input_read()
  {
    int num = (int) 0;
    for (int input_type = (int) 0; input_type <= (int) 12; ++input_type)
    {
      if (this.input.rinput((int) 1, input_type, this.num) != (int) 0)
        num = (int) 1;
    }
    return num;
  }
  public void break_start()
  {
    this.break_on = (int) 1;
    if (this.s.battle_end == (int) 0)
    {
      int elink = this.s.efg.create((float) 0.0, (float) 0.0, this.s.efg.MAGIC_CIRCLE, this.num, (int) 0);
      this.magic_circle_link = elink;
      this.s.so.se_play(this.s.so.FALL_PANEL_SET);
    }
  }
  public void run()
  {
    if (this.s.tm == (int) 2 && this.s.editor_on == (int) 2)
      this.s.editor_on = (int) 0;
    if (this.s.editor_on == (int) 0 && this.on != (int) 0)
    {
      if (this.input.input_wait <= (int) 0 && this.start_tm >= (int) 0)
      {
        if (this.num == (int) 0 && this.start_tm == (int) 0)
        {
          if (this.s.so.now_play != this.s.so.BATTLE_1)
          {
            this.s.so.bgm_stop();
            if (this.s.game_mode() != (int) 1)
              this.s.so.bgm_load2_streaming(this.s.so.BATTLE_1, (int) 0);
            if (this.s.game_mode() == (int) 1)
              this.s.so.bgm_load2_streaming(this.s.so.ENDLESS_1, (int) 0);
            this.s.so.bgm_wait_play2((int) 0, (int) 60);
          }
          this.start_tm = (int) 1;
        }
        if (this.start_tm <= (int) 1 && (this.all_input_read() == (int) 1 || this.s.cpu_flag1 >= (int) 1 && this.num == (int) 0 || this.s.cpu_flag2 >= (int) 1 && this.num == (int) 1))
          this.start_tm = (int) 2;
        if (this.start_tm >= (int) 2)
          this.start_tm += (int) 1;
        if (this.s.player_num() == (int) 1 && this.s.pf[(int) 0].start_tm >= (int) 32)
          this.s.pf[(int) 0].start_tm = (int) - 2;
        if (this.s.player_num() == (int) 2 && this.s.pf[(int) 0].start_tm >= (int) 32 && this.s.pf[(int) 1].start_tm >= (int) 32)
        {
          this.s.pf[(int) 0].start_tm = (int) - 2;
          this.s.pf[(int) 1].start_tm = (int) - 2;
        }
      }
      if (this.num == (int) 0 && this.input.rinput((int) 1, this.input.START, this.num) == (int) 1)
        this.s.meg.create((int) 0, (int) 0, this.s.meg.PAUSE, this.num);
      if (this.start_tm <= (int) - 1)
      {
        if (this.ready_tm >= (int) 0)
        {
          int px1 = this.call_x() + (int) 108;
          int py1 = this.logo_y;
          if (this.s.gametype == (int) 1)
            this.eai.run();
          if (this.ready_tm == (int) 20)
          {
            this.s.pc.endress_reset();
            this.s.efg.create((float) px1, (float) py1, this.s.efg.READY_LOGO, this.num, (int) 0);
            this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_READY);
          }
          if (this.ready_tm == (int) 90)
            this.s.efg.create((float) px1, (float) py1, this.s.efg.GO_LOGO, this.num, (int) 0);
          if (this.ready_tm >= (int) 90)
            this.ready_tm = (int) - 2;
          ++this.ready_tm;
        }
        if (this.ready_tm <= (int) - 1)
        {
          if (this.s.battle_end == (int) 0)
          {
            if (this.num == (int) 0)
            {
              ++this.s.frame_count;
              ++this.s.pc.battle_all_frame;
            }
            if (this.input.rinput((int) 1, this.input.MENU, this.num) == (int) 1 && this.break_on == (int) 0 && this.main_type == (int) 0)
            {
              this.break_start();
              this.chain = (int) 0;
              this.score = (int) 0;
              this.score_atk = (int) 0;
              this.chain2 = (int) 0;
              this.delete_num = (int) 0;
            }
            if (this.damage_wait_cancel_wait >= (int) 0)
              --this.damage_wait_cancel_wait;
            for (int index = (int) 0; index < (int) 16; ++index)
            {
              if (this.damage_wait_tm[index] >= (int) 0)
                --this.damage_wait_tm[index];
            }
            for (int index = (int) 0; index < this.LEFT_MAX; ++index)
            {
              if (this.shake_wait[index] >= (int) 0)
              {
                // shake_wait delays the shake start until the falling blocks of that column have
                // landed.
                if (this.shake_wait[index] == (int) 0)
                  this.shake_tm[index] = (int) 0;
                --this.shake_wait[index];
              }
              if (this.shake_tm[index] >= (int) 0)
              {
                // Shake amplitude drops by one every 3 frames; when it reaches zero the column is
                // snapped back and shake_tm is set to -2 so the increment below leaves it at -1,
                // meaning idle.
                float num = this.shake_power[index] - (float) ((int) ((double) this.shake_tm[index] / (double) (int) 3));
                this.shake_y[index] = (float) this.m.cos_r(num, (int) ((double) this.shake_tm[index] * (double) (int) 64));
                if ((double) num <= (double) (int) 0)
                {
                  this.shake_y[index] = (float) (int) 0;
                  this.shake_tm[index] = (int) - 2;
                }
                ++this.shake_tm[index];
              }
            }
            // Rotation angle eases back toward zero by 90 / rotation_tm degrees per frame; with
            // rotation_tm = 9 that is 10 degrees, so a 90 degree turn is drawn over 9 frames.
            int num1 = (int) ((double) (int) 90 / (double) this.rotation_tm);
            if (this.fall_th > num1)
              this.fall_th -= num1;
            else if (this.fall_th < -num1)
              this.fall_th += num1;
            else
              this.fall_th = (int) 0;
            ++this.next_panel_slip_tm;
            // Horizontal draw offset eases 9 pixels per frame, so a 36 pixel move is drawn over 4
            // frames.
            int num2 = (int) 9;
            if (this.fall_dx >= num2)
              this.fall_dx -= num2;
            else if (this.fall_dx <= -num2)
              this.fall_dx += num2;
            else
              this.fall_dx = (int) 0;
            // Vertical draw offset eases by 36 / draw_one_fall_tm pixels per frame; with 3 that is
            // 12 pixels, so a one-row drop of 36 pixels is drawn over 3 frames.
            int num3 = (int) 36 / this.draw_one_fall_tm;
            if (this.fall_dy >= num3)
              this.fall_dy -= num3;
            else if (this.fall_dy <= -num3)
              this.fall_dy += num3;
            else
              this.fall_dy = (int) 0;
            for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
            {
              for (int index2 = (int) 0; index2 < this.TOP_MAX; ++index2)
                this.pb[index1][index2].run();
            }
            int magicCircleLink = this.magic_circle_link;
            if (magicCircleLink >= (int) 0 && this.s.efg.ef[magicCircleLink].type4 == (int) 0)
            {
              int num4 = (int) 0;
              if (this.s.player_num() == (int) 1)
                num4 = (int) 192;
              if (this.num == (int) 1)
                num4 = (int) 384;
              this.s.efg.ef[magicCircleLink].x = (float) ((this.fall_x + (int) 1) * (int) 36 + this.fall_dx + (int) 18 + num4);
              this.s.efg.ef[magicCircleLink].y = (float) ((this.fall_y + (int) 1) * (int) 36 + this.fall_dy + -(int) 414);
            }
            // damage_fall_no_memo counts down for 60 frames after a slot is cleared; while it is
            // non-negative the displayed memo for that slot is held at zero.
            for (int index = (int) 0; index < (int) 16; ++index)
            {
              --this.s.pf[this.num].damage_fall_no_memo[index];
              if (this.s.pf[this.num].damage_fall_no_memo[index] >= (int) 0)
                this.s.pf[this.num].damage_fall_num_memo[index] = (int) 0;
            }
            if (this.main_type == (int) 0)
            {
              for (int index = (int) 0; index <= (int) 1; ++index)
              {
                int num5 = (int) 10;
                int num6 = (int) 5;
                int num7 = (int) 0;
                int input_type = (int) 0;
                if (index == (int) 0)
                  input_type = this.input.LEFT;
                if (index == (int) 1)
                  input_type = this.input.RIGHT;
                if (this.input.rinput((int) 1, input_type, this.num) != (int) 0)
                  num7 = (int) 1;
                // Holding left or right auto-repeats: after 10 frames held, the hold counter is
                // pulled back by 5, so further moves come every 5 frames.
                if (this.input.rinput((int) 2, input_type, this.num) >= num5)
                {
                  num7 = (int) 1;
                  this.input.key_push_tm[input_type][this.num] -= num6;
                }
                if (num7 == (int) 1)
                {
                  if (input_type == this.input.LEFT)
                    this.fall_panel_move((int) - 1);
                  if (input_type == this.input.RIGHT)
                    this.fall_panel_move((int) 1);
                }
              }
              if (this.input.rinput((int) 0, this.input.DOWN, this.num) != (int) 0)
                this.fall_panel_move_down();
              if (this.input.rinput((int) 1, this.input.DECIDE, this.num) != (int) 0)
              {
                if (this.s.pc.rote_save[this.num] == (int) 0)
                  this.fall_panel_rotation((int) - 1);
                else
                  this.fall_panel_rotation((int) 1);
              }
              if (this.input.rinput((int) 1, this.input.CANCEL, this.num) != (int) 0)
              {
                if (this.s.pc.rote_save[this.num] == (int) 0)
                  this.fall_panel_rotation((int) 1);
                else
                  this.fall_panel_rotation((int) - 1);
              }
              --this.fall_wait;
              if (this.fall_wait <= (int) 0)
              {
                int num8 = (int) 0;
                // A cell below the 2x2 piece blocks the drop only if it is occupied and the piece
                // part above it is not empty; an empty quarter (type 0) never lands on anything,
                // so pieces with holes can slide past obstacles.
                if (this.s.gm.panel_check(this.fall_x, this.fall_y + (int) 1, this.num) == (int) 1 && this.fall_panel_space_check((int) 0) == (int) 0 || this.s.gm.panel_check(this.fall_x + (int) 1, this.fall_y + (int) 1, this.num) == (int) 1 && this.fall_panel_space_check((int) 1) == (int) 0 || this.s.gm.panel_check(this.fall_x, this.fall_y + (int) 2, this.num) == (int) 1 && this.fall_panel_space_check((int) 2) == (int) 0 || this.s.gm.panel_check(this.fall_x + (int) 1, this.fall_y + (int) 2, this.num) == (int) 1 && this.fall_panel_space_check((int) 3) == (int) 0)
                  num8 = (int) 1;
                // Falling one row shifts the logical position by a cell and offsets fall_dy by -36
                // pixels, which the per-frame easing in run() then brings back to zero so the drop
                // is drawn smoothly.
                if (num8 == (int) 0)
                {
                  ++this.fall_y;
                  this.fall_dy -= (int) 36;
                  this.fall_wait = this.fall_wait_max;
                }
                // While fall_speed_wait is counting down, the next step is forced to 40 frames
                // regardless of fall_wait_max or a soft drop requested this frame.
                if (this.fall_speed_wait >= (int) 0)
                {
                  --this.fall_speed_wait;
                  this.fall_wait = (int) 40;
                }
                // Landing writes only the non-empty quarters into the board; empty quarters leave
                // the existing cell untouched.
                if (num8 == (int) 1)
                {
                  if (this.fall_panel_space_check((int) 0) == (int) 0)
                  {
                    this.pb[this.fall_x][this.fall_y].panel_type = this.fall_panel[(int) 0];
                    // During a break started from the MENU input, every landed cell is marked as a
                    // chain start point so break_check will test it.
                    if (this.break_on == (int) 1)
                      this.pb[this.fall_x][this.fall_y].panel_start_point = (int) 1;
                    this.s.so.se_play(this.s.so.PANEL_PUT + this.s.gm.color_panel_se_num(this.fall_panel[(int) 0]));
                  }
                  if (this.fall_panel_space_check((int) 1) == (int) 0)
                  {
                    this.pb[this.fall_x + (int) 1][this.fall_y].panel_type = this.fall_panel[(int) 1];
                    if (this.break_on == (int) 1)
                      this.pb[this.fall_x + (int) 1][this.fall_y].panel_start_point = (int) 1;
                    this.s.so.se_play(this.s.so.PANEL_PUT + this.s.gm.color_panel_se_num(this.fall_panel[(int) 1]));
                  }
                  if (this.fall_panel_space_check((int) 2) == (int) 0)
                  {
                    this.pb[this.fall_x][this.fall_y + (int) 1].panel_type = this.fall_panel[(int) 2];
                    if (this.break_on == (int) 1)
                      this.pb[this.fall_x][this.fall_y + (int) 1].panel_start_point = (int) 1;
                    this.s.so.se_play(this.s.so.PANEL_PUT + this.s.gm.color_panel_se_num(this.fall_panel[(int) 2]));
                  }
                  if (this.fall_panel_space_check((int) 3) == (int) 0)
                  {
                    this.pb[this.fall_x + (int) 1][this.fall_y + (int) 1].panel_type = this.fall_panel[(int) 3];
                    if (this.break_on == (int) 1)
                      this.pb[this.fall_x + (int) 1][this.fall_y + (int) 1].panel_start_point = (int) 1;
                    this.s.so.se_play(this.s.so.PANEL_PUT + this.s.gm.color_panel_se_num(this.fall_panel[(int) 3]));
                  }
                  // The magic circle effect is told to finish (type4 = 1) and the link is dropped
                  // so later frames stop repositioning it.
                  if (this.magic_circle_link >= (int) 0 && this.s.efg.ef[this.magic_circle_link].type4 == (int) 0)
                    this.s.efg.ef[this.magic_circle_link].type4 = (int) 1;
                  this.magic_circle_link = (int) - 1;
                  this.fall_all_check();
                }
              }
            }
            // State 1 settles the board after landing or a clear: let blocks fall, then at 2 +
            // fall time test for new start points, and at 4 + fall time either end the turn or run
            // another break pass.
            if (this.main_type == (int) 1)
            {
              if (this.main_tm == (int) 0)
                this.next_wait_tm = this.panel_all_fall();
              if (this.main_tm == (int) 2 + this.next_wait_tm)
              {
                // Any start point left in colours 1-7 means another clear is possible, so the
                // chain counter chain2 rises before entering the break state.
                if (this.start_check() == (int) 1)
                {
                  this.main_type = (int) 2;
                  this.main_tm = (int) - 1;
                  ++this.chain2;
                }
                else if (this.break_on == (int) 1)
                  this.break_on = (int) 0;
              }
              if (this.main_tm == (int) 4 + this.next_wait_tm)
              {
                if (this.break_on == (int) 0)
                  this.next_turn_wait_set();
                else
                {
                  this.main_type = (int) 2;
                  this.main_tm = (int) - 1;
                }
              }
            }
            // State 2 removes marked groups layer by layer: break_check numbers cells by distance
            // from their start, and every 10 frames the cells of the next distance value are
            // deleted.
            if (this.main_type == (int) 2)
            {
              if (this.main_tm == (int) 1)
              {
                this.break_num = (int) 1;
                this.break_check((int) 10);
              }
              if (this.main_tm == (int) 10 && this.clear_flag >= (int) 1)
              {
                if (this.chain2 >= (int) 1)
                {
                  if (this.chain2 == (int) 1)
                  {
                    this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_ATTACK + this.attack_voice_slot % (int) 5);
                    ++this.attack_voice_slot;
                    if (this.voice_slot_dir[(int) 0] == (int) 1)
                      this.attack_voice_slot -= (int) 2;
                  }
                  if (this.chain2 == (int) 2)
                  {
                    this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_ATTACK_FINISH + this.attack_voice2_slot % (int) 3);
                    ++this.attack_voice2_slot;
                    if (this.voice_slot_dir[(int) 1] == (int) 1)
                      this.attack_voice2_slot -= (int) 2;
                  }
                  if (this.chain2 == (int) 3)
                    this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_ATTACK_FINISH + (int) 3 + this.m.rand((int) 1));
                  if (this.chain2 == (int) 4)
                    this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_ATTACK + (int) 5);
                  if (this.chain2 >= (int) 5 && this.chain2 % (int) 2 == (int) 1)
                    this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_ATTACK + this.m.rand((int) 5));
                  if (this.chain2 >= (int) 6 && this.chain2 % (int) 2 == (int) 0)
                    this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_ATTACK_FINISH + this.m.rand((int) 4));
                }
              }
              // Deletion ticks fall on main_tm 9, 19, 29 and so on, up to 3 + break_max * 10, so a
              // group whose farthest cell has distance 3 is removed over 3 ticks.
              if (this.main_tm >= (int) 3 && this.main_tm <= (int) 3 + this.break_max * (int) 10 && this.main_tm % (int) 10 == (int) 9)
              {
                int num9 = (int) 0;
                for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
                {
                  for (int index2 = (int) 0; index2 < this.TOP_MAX; ++index2)
                  {
                    if (this.pb[index1][index2].panel_break == this.break_num)
                    {
                      this.clear_flag = (int) 1;
                      // num9 counts cells removed in this same tick; it feeds the simultaneous
                      // bonus in panel_break_score.
                      ++num9;
                      ++this.delete_num;
                      // Each removed cell also breaks its four orthogonal neighbours when they are
                      // garbage or jewel blocks (panel_type_check 1 or 2).
                      for (int index3 = (int) 0; index3 <= (int) 3; ++index3)
                      {
                        int x = index1;
                        int input_type = index2;
                        if (index3 == (int) 0)
                          --x;
                        if (index3 == (int) 1)
                          ++x;
                        if (index3 == (int) 2)
                          --input_type;
                        if (index3 == (int) 3)
                          ++input_type;
                        if (this.area_check(x, input_type) == (int) 1)
                        {
                          if (this.pb[x][input_type].panel_type_check() == (int) 1 || this.pb[x][input_type].panel_type_check() == (int) 2)
                          {
                            this.panel_break_score(num9, x, input_type, (int) 1);
                            this.pb[x][input_type].panel_type = (int) 0;
                            this.s.so.se_play(this.s.so.OZYAMA_DELETE);
                          }
                          // Types 15 to 18 next to a removed cell act as clear switches:
                          // clear_break removes every block of the matching kind from the whole
                          // board.
                          if (this.pb[x][input_type].panel_type >= (int) 15 && this.pb[x][input_type].panel_type <= (int) 18)
                          {
                            this.panel_break_score((int) 0, x, input_type, (int) 1);
                            this.clear_break(this.pb[x][input_type].panel_type - (int) 15);
                            this.pb[x][input_type].panel_type = (int) 0;
                          }
                        }
                      }
                      // The cell's own score and effects are produced before its type is zeroed,
                      // because panel_break_score reads the type to pick sound, effect and colour.
                      this.panel_break_score(num9, index1, index2, (int) 0);
                      this.pb[index1][index2].panel_break = (int) 0;
                      this.pb[index1][index2].panel_type = (int) 0;
                    }
                  }
                }
                ++this.chain;
                ++this.break_num;
              }
              // After the last deletion tick, chain_bonus grows by (chain2 - 1) * 3, so a third
              // chain adds 6 to every later score for the rest of the round.
              if (this.main_tm == (int) 5 + this.break_max * (int) 10)
              {
                this.main_type = (int) 1;
                this.main_tm = (int) - 1;
                if (this.clear_flag >= (int) 1)
                  this.chain_bonus += (this.chain2 - (int) 1) * this.chain_bonus_mag;
                this.clear_flag = (int) 0;
                // Moving fall_y far off the board hides the falling piece from drawing and the
                // magic circle until fall_create places the next one.
                this.fall_y = -(int) 500000;
              }
            }
            // State 3 drops pending garbage on this side at main_tm 3, or gives the all-clear
            // reward instead when the board is empty.
            if (this.main_type == (int) 3)
            {
              if (this.main_tm == (int) 3)
              {
                this.break_on = (int) 0;
                if (this.all_clear_check() == (int) 1)
                {
                  this.ozyama_voice_memo = (int) 0;
                  if (this.all_clear_check() == (int) 1)
                  {
                    for (int index = (int) 0; index < this.LEFT_MAX; ++index)
                    {
                      // The all-clear reward fills row 10 with jewel blocks: type 10 in columns 1
                      // to 4 and type 11 at both edges.
                      for (int index4 = (int) 10; index4 <= (int) 10; ++index4)
                      {
                        this.pb[index][index4].panel_type = (int) 11;
                        if (index >= (int) 1 && index <= (int) 4)
                          this.pb[index][index4].panel_type = (int) 10;
                      }
                    }
                  }
                  this.s.efg.create((float) (this.call_x() + (int) 108), (float) (int) 180, this.s.efg.CLEAR_BONUS, (int) 0, (int) 0);
                }
                else if (this.all_damage_check() >= (int) 1)
                {
                  int num10 = this.damage_check();
                  this.gold_point += num10 * (int) 1000;
                  this.ozyama_voice_memo = num10;
                  // Garbage per drop is capped at 72 (12 rows of 6); gold_point has already been
                  // credited with the uncapped amount.
                  if (num10 >= (int) 72)
                    num10 = (int) 72;
                  this.all_damage_num += num10;
                  // The remainder below a full row is laid out first, from a random start column
                  // that wraps around, in row 9 - full rows. Example: 15 blocks give 2 full rows
                  // and 3 extra in row 7.
                  int num11 = num10 % (int) 6;
                  int num12 = num10 / (int) 6;
                  int num13 = (int) 9 - num12;
                  int num14 = this.m.rand((int) 5);
                  // In puzzle mode the start column is rotated by the total garbage received, so
                  // repeated drops are deterministic.
                  if (this.s.pazzle_check() == (int) 1)
                    num14 = this.puzzle_ozyama_fall_post % (int) 6;
                  for (int index5 = num14; index5 < num14 + num11; ++index5)
                  {
                    int num15 = index5 % (int) 6;
                    for (int index4 = num13; index4 < (int) 1 + num13; ++index4)
                    {
                      if (index4 >= (int) 0)
                        this.pb[num15][index4].panel_type = (int) 9;
                    }
                  }
                  // Full rows are written into rows 1 + (10 - rows) up to row 10, at most 10 rows;
                  // for 2 full rows that is rows 9 and 10.
                  if (num10 >= (int) 6)
                  {
                    int num16 = num10 / (int) 6;
                    if (num16 >= (int) 10)
                      num16 = (int) 10;
                    int num17 = (int) 10 - num16;
                    for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
                    {
                      for (int index2 = (int) 1 + num17; index2 < num16 + (int) 1 + num17; ++index2)
                      {
                        if (index2 >= (int) 0)
                          this.pb[index1][index2].panel_type = (int) 9;
                      }
                    }
                  }
                  this.puzzle_ozyama_fall_post += num10;
                  // Some of the new garbage is upgraded to jewel blocks according to red, blue and
                  // gold points, so the blocks must already be placed.
                  this.ozyama_change();
                  // The damage sound level is chosen by size: under 6, under 18, or larger.
                  int Bnum = num10 % (int) 1000;
                  int wait = (int) 30;
                  if (Bnum >= (int) 1 && Bnum < (int) 6)
                    this.s.gm.damage_se_play_wait((int) 0, wait);
                  else if (Bnum >= (int) 6 && Bnum < (int) 18)
                    this.s.gm.damage_se_play_wait((int) 1, wait);
                  else
                    this.s.gm.damage_se_play_wait((int) 2, wait);
                  // Both sides' red points reset once garbage has landed, so counter points do not
                  // carry into the next exchange.
                  this.s.pf[(int) 0].red_point = (int) 0;
                  this.s.pf[(int) 1].red_point = (int) 0;
                  // Only slots whose wait timer has run out are consumed; slots still counting
                  // down stay queued.
                  this.now_damage_clear();
                }
              }
              if (this.main_tm == (int) 5)
                this.next_wait_tm = this.panel_all_fall();
              // The damage voice plays 5 frames before the garbage finishes landing, but never
              // later than 7 + fall time.
              int num18 = (int) ((double) (int) 5 + (double) this.next_wait_tm - (double) (int) 10);
              if (num18 > (int) 7 + this.next_wait_tm)
                num18 = (int) 7 + this.next_wait_tm;
              if (this.main_tm == num18)
              {
                if (this.ozyama_voice_memo >= (int) 6 && this.ozyama_voice_memo <= (int) 17)
                {
                  this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_DAMAGE + this.damage_voice_slot % (int) 3);
                  ++this.damage_voice_slot;
                  if (this.voice_slot_dir[(int) 2] == (int) 1)
                    this.damage_voice_slot -= (int) 2;
                }
                if (this.ozyama_voice_memo >= (int) 18 && this.ozyama_voice_memo <= (int) 999)
                  this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_BIG_DAMAGE + this.m.rand((int) 1));
                // Adding 1000 marks the voice as played while keeping the amount in the low digits
                // for the counter checks in state 4.
                if (this.ozyama_voice_memo <= (int) 999)
                  this.ozyama_voice_memo += (int) 1000;
              }
              if (this.main_tm == (int) 7 + this.next_wait_tm)
              {
                this.ozyama_check = (int) 0;
                this.next_turn_wait_set();
              }
            }
            // State 4 waits next_panel_wait_tm frames before the next turn, and only then plays
            // the counter voices from the stored garbage amount.
            if (this.main_type == (int) 4 && this.main_tm >= this.next_panel_wait_tm)
            {
              if (this.ozyama_voice_memo >= (int) 1000)
              {
                this.ozyama_voice_memo %= (int) 1000;
                // The counter voices play at most once per round each, and only when a colour
                // block sits at or next to the top of the garbage in the lower half of the board.
                if (this.ozyama_voice_memo >= (int) 12 && this.ozyama_voice_memo <= (int) 23 && this.block_line_color_check() == (int) 1 && this.counter1_flag == (int) 0)
                {
                  this.counter1_flag = (int) 1;
                  this.s.gm.chara_voice_play_wait(this.num, this.chara_type, this.s.gm.VOICE_COUNTER_1, (int) 80);
                }
                if (this.ozyama_voice_memo >= (int) 24 && this.block_line_color_check() == (int) 1 && this.counter2_flag == (int) 0)
                {
                  this.counter2_flag = (int) 1;
                  this.s.gm.chara_voice_play_wait(this.num, this.chara_type, this.s.gm.VOICE_COUNTER_2, (int) 80);
                }
                // In two-player games the opponent may react once per round; the stronger line
                // plays when the opponent holds 6 or more jewel blocks.
                if (this.s.player_num() == (int) 2 && this.sibutoi_flag == (int) 0 && this.m.rand((int) 1) == (int) 0 && this.ozyama_voice_memo >= (int) 12 && this.block_line_color_check() == (int) 1)
                {
                  if (this.ozyama_voice_memo >= (int) 12 && this.s.pf[this.enemy_num()].jwel_num_check() >= (int) 6)
                  {
                    this.sibutoi_flag = (int) 1;
                    this.s.gm.chara_voice_play_wait(this.enemy_num(), this.s.pf[this.enemy_num()].chara_type, this.s.gm.VOICE_COUNTER_2 - (int) 1, (int) 40);
                  }
                  else
                  {
                    this.sibutoi_flag = (int) 1;
                    this.s.gm.chara_voice_play_wait(this.enemy_num(), this.s.pf[this.enemy_num()].chara_type, this.s.gm.VOICE_COUNTER_1 - (int) 1, (int) 40);
                  }
                }
                this.ozyama_voice_memo = (int) 0;
              }
              this.next_turn();
            }
          }
          else
          {
            if (this.s.game_mode() == (int) 1 && this.main_tm == (int) 3 && this.s.pc.hi_score_save_flag == (int) 1)
              this.s.save.filesave();
            // After the round ends, battle_end_clear_tm counts up once started and resets the
            // battle 30 frames later; only side 0 calls battle_reset so it happens once.
            if (this.battle_end_clear_tm >= (int) 0)
              ++this.battle_end_clear_tm;
            if (this.battle_end_clear_tm == (int) 30)
            {
              this.battle_end_clear_tm = (int) - 1;
              if (this.num == (int) 0)
                this.s.gm.battle_reset();
            }
            // battle_end stores the losing side plus one, so this side won when it differs from
            // num + 1.
            if (this.s.battle_end != this.num + (int) 1)
            {
              if (this.main_tm == (int) 10)
                this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_WIN + this.m.rand((int) 3));
            }
            else if (this.main_tm == (int) 30)
              this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_LOSE + this.m.rand((int) 3));
            if (this.main_tm == (int) 20)
              this.s.so.se_play(this.s.so.WIN_LOGO);
            if (this.main_tm >= (int) 20 && this.battle_end_clear_tm < (int) 0)
            {
              int px3 = this.call_x() + (int) 108;
              if (this.s.battle_end != this.num + (int) 1 && this.main_tm % (int) 1 == (int) 0)
              {
                for (int index6 = (int) 1, index7 = (int) 0; index7 < index6; ++index7)
                {
                  int d = this.m.rand((int) 360);
                  float num19 = (float) px3 + this.m.cos_r((float) (int) 10, d);
                  float p_sy = (float) this.logo_y + this.m.sin_r((float) (int) 10, d);
                  int elink = this.s.efg.create(num19, p_sy, this.s.efg.STAR_EXPLODE_S3, (int) 2, (int) 0);
                  this.s.efg.ef[elink].th = d;
                  this.s.efg.ef[elink].sp = (float) ((double) (int) 1 + (double) this.m.rand((float) (int) 4));
                }
              }
              if (this.s.game_mode() == (int) 1 && this.s.pc.hi_score_save_flag == (int) 1 && this.main_tm % (int) 2 == (int) 0)
              {
                for (int index6 = (int) 1, index7 = (int) 0; index7 < index6; ++index7)
                {
                  int d = this.m.rand((int) 360);
                  float num20 = (float) px3 + this.m.cos_r((float) (int) 10, d);
                  float p_sy = (float) (int) 236 + this.m.sin_r((float) (int) 10, d);
                  int elink = this.s.efg.create(num20, p_sy, this.s.efg.STAR_EXPLODE_S3, (int) 2, (int) 0);
                  this.s.efg.ef[elink].th = d;
                  this.s.efg.ef[elink].sp = (float) ((double) (int) 1 + (double) this.m.rand((float) (int) 4));
                }
              }
            }
            // The losing side's board collapses in three waves from the centre columns outward at
            // frames 1, 4 and 7, each block replaced by a falling effect.
            if (this.num == this.s.battle_end - (int) 1)
            {
              if (this.main_tm == (int) 1)
                this.s.so.se_play(this.s.so.LOSE_FALL_PANEL);
              for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
              {
                if (this.main_tm == (int) 1 && (index1 == (int) 2 || index1 == (int) 3) || this.main_tm == (int) 4 && (index1 == (int) 1 || index1 == (int) 4) || this.main_tm == (int) 7 && (index1 == (int) 0 || index1 == (int) 5))
                {
                  for (int index2 = this.TOP_MAX - 1; index2 >= (int) 0; --index2)
                  {
                    if (this.pb[index1][index2].panel_type >= (int) 1)
                    {
                      this.pb[index1][index2].panel_fall_height = (int) 0;
                      int num = this.panel_drawpoint(index1, index2, (int) 0) + (int) 16;
                      int num21 = this.panel_drawpoint(index1, index2, (int) 1) + (int) 16;
                      int panelType = this.pb[index1][index2].panel_type;
                      int index = index1 * (int) 100 + index2;
                      int elink = this.s.efg.create((float) (num + (int) 4 - (int) 20), (float) (num21 + (int) 4 - (int) 20 + (int) 1), this.s.efg.FAKE_BLOCK_3, panelType, index);
                      this.s.efg.ef[elink].free[(int) 0] = (int) 999999;
                    }
                    this.pb[index1][index2].panel_type = (int) 0;
                  }
                }
              }
            }
            // The continue/quit menu accepts input only after lose_next_tm frames; decide locks
            // the cursor and cancel unlocks it.
            if (this.main_tm >= this.s.lose_next_tm)
            {
              if (this.input.rinput((int) 1, this.input.DECIDE, this.num) != (int) 0)
              {
                this.menu_cursor_decide = (int) 1;
                this.s.meg.cur_decide_se();
              }
              if (this.input.rinput((int) 1, this.input.CANCEL, this.num) != (int) 0)
              {
                this.menu_cursor_decide = (int) 0;
                this.s.meg.cur_cancel_se();
              }
              if (this.menu_cursor_decide == (int) 0 && (this.input.rinput((int) 1, this.input.UP, this.num) != (int) 0 || this.input.rinput((int) 1, this.input.DOWN, this.num) != (int) 0))
              {
                this.s.so.se_play(this.s.so.CURSOR_MOVE);
                if (this.menu_cursor == (int) 0)
                  this.menu_cursor = (int) 1;
                else
                  this.menu_cursor = (int) 0;
              }
            }
          }
        }
      }
      ++this.main_tm;
    }
    // The editor hotkey reinitialises side 0 in editor mode and restores the editor's saved board.
    if (this.s.ed.on != (int) 0 && this.input.rinput((int) 1, this.input.SUPPORT) != (int) 0)
    {
      this.input.key_on_box[this.input.SUPPORT][(int) 0] = (int) 0;
      this.s.editor_on = (int) 1;
      this.s.pf[(int) 0].init((int) 0);
      this.s.pf[(int) 0].start_tm = (int) 30;
      this.s.ed.panel_copy_return();
    }
  }
  public void clear_break(int type3)
  {
    for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
    {
      for (int index2 = (int) 0; index2 < this.TOP_MAX; ++index2)
      {
        // type3 selects the kind to clear: 0 for type 13, 1 for type 14, 2 for any 100-199 type, 3
        // for garbage type 9.
        if (this.pb[index1][index2].panel_type == (int) 13 && type3 == (int) 0 || this.pb[index1][index2].panel_type == (int) 14 && type3 == (int) 1 || this.pb[index1][index2].panel_type / (int) 100 == (int) 1 && type3 == (int) 2 || this.pb[index1][index2].panel_type == (int) 9 && type3 == (int) 3)
        {
          this.panel_break_score((int) 0, index1, index2, (int) 1);
          this.pb[index1][index2].panel_type = (int) 0;
        }
      }
    }
  }
  public int enemy_num()
  {
    int num = (int) 0;
    if (this.num == (int) 0)
      num = (int) 1;
    return num;
  }
  /// <summary>
  /// Advances the opponent's queue slot so the next attack is stored in a fresh slot of the
  /// 16-entry ring, wrapping to 0.
  /// </summary>
  public void next_damage_slot()
  {
    for (int index = (int) 0; index <= (int) 1; ++index)
    {
      if (index != this.num)
      {
        ++this.s.pf[index].damage_slot;
        if (this.s.pf[index].damage_slot >= (int) 16)
          this.s.pf[index].damage_slot = (int) 0;
      }
    }
  }
  /// <summary>
  /// Turns garbage blocks into jewels: one per 1000 red points, each upgraded to blue or gold when
  /// those points cover their threshold.
  /// </summary>
  public void ozyama_change()
  {
    int num = this.red_point / this.red_change;
    int[] numArray = new int[256];
    for (int index = (int) 0; index < (int) 256; ++index)
      numArray[index] = (int) 0;
    int num1 = (int) 0;
    for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
    {
      for (int index2 = (int) 0; index2 < this.TOP_MAX; ++index2)
      {
        if (this.pb[index1][index2].panel_type == (int) 9)
        {
          // Cells are packed as column * 100 + row so one int holds both; the 256 entries exceed
          // the 144 board cells.
          numArray[num1] = index1 * (int) 100 + index2;
          ++num1;
        }
      }
    }
    // Random swaps, 8 per garbage cell, shuffle which blocks get upgraded.
    for (int index1 = (int) 0; index1 < num1 * (int) 8; ++index1)
    {
      int index2 = this.m.rand(num1);
      int index3 = this.m.rand(num1);
      int num2 = numArray[index2];
      numArray[index2] = numArray[index3];
      numArray[index3] = num2;
    }
    for (int index = (int) 0; index < num1; ++index)
    {
      int index1 = numArray[index] / (int) 100;
      int index2 = numArray[index] % (int) 100;
      // Only garbage with an empty cell somewhere below it is upgraded, per fring_check.
      if (this.pb[index1][index2].panel_type == (int) 9 && num >= (int) 1 && this.fring_check(index1, index2) == (int) 1)
      {
        this.pb[index1][index2].panel_type = (int) 10;
        if (this.blue_point / this.blue_change >= (int) 1)
        {
          this.blue_point -= this.blue_change;
          this.pb[index1][index2].panel_type = (int) 11;
        }
        else if (this.gold_point / this.gold_change >= (int) 1)
        {
          this.gold_point -= this.gold_change;
          this.pb[index1][index2].panel_type = (int) 12;
        }
        // num1 is increased after an upgrade but the loop keeps iterating over the grown count;
        // entries past the original count are zero and map to cell (0,0).
        ++num1;
        --num;
      }
    }
  }
  /// <summary>
  /// Returns 1 when any cell below (t1, t3) in the same column is empty.
  /// </summary>
  public int fring_check(int t1, int t3)
  {
    int num = (int) 0;
    for (int index = t3 + (int) 1; index < this.TOP_MAX; ++index)
    {
      if (this.pb[t1][index].panel_type == (int) 0)
      {
        num = (int) 1;
        break;
      }
    }
    return num;
  }
  /// <summary>
  /// Returns the screen x (0) or y (1) of a board cell; row 0 sits 414 pixels above the top, so
  /// only rows 12 and below are visible.
  /// </summary>
  public int panel_drawpoint(int t1, int t2, int x0_or_y1)
  {
    int num1 = (int) 0;
    int num2 = (int) 0;
    if (this.num == (int) 1)
      num2 = (int) 384;
    if (this.s.player_num() == (int) 1)
      num2 = (int) 192;
    int num3 = (int) 18;
    int num4 = (int) - 414;
    if (x0_or_y1 == (int) 0)
      num1 = t1 * (int) 36 + num3 + num2;
    else
      num1 = t2 * (int) 36 + num4;
    return num1;
  }
  /// <summary>
  /// Total queued garbage on this side across all 16 slots, counting slots still waiting as well as
  /// ready ones; cleared slots hold -1000000 and are skipped.
  /// </summary>
  public int all_damage_check()
  {
    int num = (int) 0;
    for (int index = (int) 0; index < (int) 16; ++index)
    {
      if (this.s.pf[this.num].damage_fall_num[index] >= (int) 1 && this.s.pf[this.num].damage_wait_tm[index] >= -99999)
        num += this.s.pf[this.num].damage_fall_num[index];
    }
    return num;
  }
  /// <summary>
  /// Garbage in slots whose wait has run out and that will land now.
  /// </summary>
  public int now_damage()
  {
    int num = (int) 0;
    for (int index = (int) 0; index < (int) 16; ++index)
    {
      if (this.s.pf[this.num].damage_wait_tm[index] > -99999 && this.s.pf[this.num].damage_wait_tm[index] < (int) 0 && this.s.pf[this.num].damage_fall_num[index] >= (int) 1)
        num += this.s.pf[this.num].damage_fall_num[index];
    }
    return num;
  }
  public int now_damage_memo()
  {
    int num = (int) 0;
    for (int index = (int) 0; index < (int) 16; ++index)
    {
      if (this.s.pf[this.num].damage_wait_tm[index] > -99999 && this.s.pf[this.num].damage_fall_num[index] >= (int) 1)
        num += this.s.pf[this.num].damage_fall_num_memo[index];
    }
    return num;
  }
  public void now_damage_clear()
  {
    for (int index = (int) 0; index < (int) 16; ++index)
    {
      if (this.s.pf[this.num].damage_wait_tm[index] > -99999 && this.s.pf[this.num].damage_wait_tm[index] < (int) 0 && this.s.pf[this.num].damage_fall_num[index] >= (int) 1)
      {
        this.s.pf[this.num].damage_fall_num[index] = (int) 0;
        this.s.pf[this.num].damage_wait_tm[index] = (int) - 1000000;
        this.s.pf[this.num].damage_fall_num_memo[index] = (int) 0;
        this.s.pf[this.num].damage_fall_no_memo[index] = (int) 60;
      }
    }
  }
  /// <summary>
  /// Cancels one block of incoming garbage, taking from a ready slot first and from a waiting slot
  /// only if none is ready.
  /// </summary>
  public void damage_reduce()
  {
    int num = (int) 0;
    for (int index = (int) 0; index < (int) 16; ++index)
    {
      if (this.s.pf[this.num].damage_wait_tm[index] > -99999 && this.s.pf[this.num].damage_wait_tm[index] < (int) 0 && this.s.pf[this.num].damage_fall_num[index] >= (int) 1)
      {
        num = (int) 1;
        --this.s.pf[this.num].damage_fall_num[index];
        break;
      }
    }
    if (num != (int) 0)
      return;
    for (int index = (int) 0; index < (int) 16; ++index)
    {
      if (this.s.pf[this.num].damage_wait_tm[index] > -99999 && this.s.pf[this.num].damage_wait_tm[index] >= (int) 0 && this.s.pf[this.num].damage_fall_num[index] >= (int) 1)
      {
        num = (int) 1;
        --this.s.pf[this.num].damage_fall_num[index];
        break;
      }
    }
  }
  /// <summary>
  /// Adds num8 to the display memo of the first live slot; the second loop repeats the same test,
  /// so it never finds anything the first missed.
  /// </summary>
  public void damage_memo_add(int num8)
  {
    int num = (int) 0;
    for (int index = (int) 0; index < (int) 16; ++index)
    {
      if (this.s.pf[this.num].damage_wait_tm[index] > -99999 && this.s.pf[this.num].damage_fall_num[index] >= (int) 1)
      {
        num = (int) 1;
        this.s.pf[this.num].damage_fall_num_memo[index] += num8;
        break;
      }
    }
    if (num != (int) 0)
      return;
    for (int index = (int) 0; index < (int) 16; ++index)
    {
      if (this.s.pf[this.num].damage_wait_tm[index] > -99999 && this.s.pf[this.num].damage_fall_num[index] >= (int) 1)
      {
        num = (int) 1;
        this.s.pf[this.num].damage_fall_num_memo[index] += num8;
        break;
      }
    }
  }
  /// <summary>
  /// Scores one removed cell, converts the points into attack or garbage cancellation and spawns
  /// its effects. ozyama_flag 0 means a colour cell, 1 a garbage or jewel cell.
  /// </summary>
  public void panel_break_score(int sim_num, int t1, int t2, int ozyama_flag)
  {
    int num1 = this.panel_drawpoint(t1, t2, (int) 0) + (int) 16;
    int num2 = this.panel_drawpoint(t1, t2, (int) 1) + (int) 16;
    int num3 = this.pb[t1][t2].panel_type;
    int num4 = (int) 0;
    if (this.s.game_mode() != (int) 1)
      num4 += this.chain_bonus;
    if (ozyama_flag == (int) 0)
    {
      // Colour score: 500 plus bonuses per chain, cells deleted this pass, simultaneous cells and
      // chain depth. Example: first cell of a single group gives 500 + 0 + 0 + 0 + 0 plus the
      // all_score and chain_bonus terms.
      num4 += this.normal_score;
      num4 += this.chain * (this.length_bonus - (int) 1);
      num4 += this.delete_bonus * (this.delete_num - (int) 1);
      num4 += this.sim_bonus * (sim_num - (int) 1);
      num4 += this.chain2_bonus * (this.chain2 - (int) 1);
      if (this.s.game_mode() != (int) 1)
        num4 += this.all_score / (int) 30 / (int) 20;
    }
    else
    {
      // Garbage, switch and other low types score a flat 100; jewels score their colour's value
      // with their own sound.
      if (num3 <= (int) 9)
        num4 = (int) 100;
      if (num3 == (int) 10)
      {
        num4 = this.red_score;
        this.s.so.se_play(this.s.so.JWEL_DELETE);
      }
      if (num3 == (int) 11)
      {
        num4 = this.blue_score;
        this.s.so.se_play(this.s.so.JWEL_DELETE + (int) 1);
      }
      if (num3 == (int) 12)
      {
        num4 = this.gold_score;
        this.s.so.se_play(this.s.so.JWEL_DELETE + (int) 2);
      }
    }
    // Endless mode doubles the score but halves it back for attack, so attack power is unchanged.
    if (this.s.game_mode() == (int) 1)
      num4 *= (int) 2;
    this.score += num4;
    this.all_score_num += num4;
    this.s.efg.create((float) (int) 0, (float) (int) 0, this.s.efg.AUTO_MANA, num4, this.num);
    this.attack_flag = (int) 1;
    int num5 = (int) 0;
    int num6 = (int) 0;
    int num7 = num4;
    if (this.s.game_mode() == (int) 1)
      num7 /= (int) 2;
    this.attack_score += num7;
    this.blue_point += num4;
    int num8 = (int) 0;
    for (int index1 = (int) 0; index1 <= (int) 1; ++index1)
    {
      int index2 = (int) 0;
      int index3 = (int) 1;
      if (index1 == (int) 1)
      {
        index2 = (int) 1;
        index3 = (int) 0;
      }
      int damageSlot = this.s.pf[index3].damage_slot;
      // Only the side equal to this.num acts; index2 is this side and index3 the opponent.
      if (this.num == index1)
      {
        for (int index4 = (int) 0; index4 <= (int) 1; ++index4)
        {
          // With no garbage queued against this side, every 1000 attack points send one garbage
          // block to the opponent's current slot and restart its wait timer.
          if (this.s.pf[index2].all_damage_check() < (int) 1 && this.attack_score >= this.damage_div)
          {
            this.s.pf[index3].damage_fall_num[damageSlot] += (int) ((double) this.attack_score / (double) this.damage_div);
            this.s.pf[index3].damage_wait_tm[damageSlot] = this.s.pf[index3].attack_damage_wait_max;
            num5 = (int) ((double) this.attack_score / (double) this.damage_div);
            num8 += this.attack_score;
            this.attack_score -= num5 * this.damage_div;
            this.score_atk += num5 * this.damage_div;
            this.all_atk_num += num5;
            if (num5 >= (int) 1)
            {
              num6 = index3;
              // In single-player games the target 99 is passed to the effects instead of a side.
              if (this.s.player_num() == (int) 1)
                num6 = (int) 99;
              if (num3 <= (int) 9)
              {
                for (int index5 = (int) 1; index5 <= num5; ++index5)
                {
                  int num9 = this.s.efg.create((float) num1, (float) num2, this.s.efg.SP_HORMING_LASER, num3, num6);
                  this.s.efg.ef[num9].free[(int) 7] = this.num;
                }
              }
              if (num3 >= (int) 10)
              {
                int num10 = num3 - (int) 10;
                this.s.efg.create((float) num1, (float) num2, this.s.efg.MANA_STAR, num10, (int) 0);
                int num14 = this.m.rand((int) 360);
                for (int index5 = (int) 1; index5 <= num5; ++index5)
                {
                  int num11 = this.s.efg.create((float) num1, (float) num2, this.s.efg.SP_HORMING_STAR, num10, num6);
                  // Star effects for jewels are spread evenly around a circle from a random start
                  // angle.
                  this.s.efg.ef[num11].free[(int) 3] = index5 * (int) 360 / num5 + num14;
                  this.s.efg.ef[num11].free[(int) 7] = this.num;
                }
              }
            }
          }
          else
          {
            // With garbage queued against this side, every 1000 attack points cancel one incoming
            // block and add 1000 red points instead, at most 101 per call.
            for (int index5 = (int) 0; index5 <= (int) 100 && this.attack_score >= this.damage_div && this.s.pf[index2].all_damage_check() >= (int) 1; ++index5)
            {
              this.red_point += (int) 1000;
              this.attack_score -= this.damage_div;
              num8 += (int) 1000;
              this.s.pf[index2].damage_reduce();
              num6 = index2;
              ++this.all_atk_num;
              if (num3 <= (int) 9)
              {
                for (int index6 = (int) 1; index6 <= (int) 1; ++index6)
                {
                  int num9 = this.s.efg.create((float) num1, (float) num2, this.s.efg.SP_HORMING_LASER, num3, num6);
                  this.s.efg.ef[num9].free[(int) 7] = this.num;
                }
              }
              else
              {
                int num10 = num3 - (int) 10;
                int index6 = this.m.rand((int) 360);
                for (int index7 = (int) 0; index7 < (int) 1; ++index7)
                {
                  int num11 = this.s.efg.create((float) num1, (float) num2, this.s.efg.SP_HORMING_STAR, num10, num6);
                  this.s.efg.ef[num11].free[(int) 3] = index6;
                  this.s.efg.ef[num11].free[(int) 7] = this.num;
                }
              }
            }
          }
        }
      }
    }
    if (num3 != (int) 9)
    {
      this.s.efg.create((float) (num1 + (int) 4), (float) (num2 + (int) 4), this.s.efg.EXPLODE, num3, (int) 0);
      if (num3 >= (int) 10 && num3 <= (int) 12)
      {
        int num9 = num3 - (int) 10;
        this.s.efg.create((float) num1, (float) num2, this.s.efg.MANA_STAR, num9, (int) 0);
      }
      if (num3 >= (int) 1 && num3 <= (int) 7 || num3 == (int) 9)
      {
        // The number of small star effects grows with attack points sent: 3 per 1000.
        int num9 = num8 * (int) 3 / (int) 1000;
        for (int index1 = (int) 1; index1 < num9; ++index1)
        {
          int num10 = num3 - (int) 1;
          if (num10 == (int) 8)
            num10 = (int) 7;
          this.s.efg.create((float) (num1 + (int) 4), (float) (num2 + (int) 4), this.s.efg.MANA_STAR_3, num10, (int) 0);
        }
        if (num3 >= (int) 1 && num3 <= (int) 7)
          this.s.so.se_play(this.s.so.PANEL_DELETE + this.s.gm.color_panel_se_num(num3));
      }
    }
    else
      this.s.efg.create((float) (num1 + (int) 4), (float) (num2 + (int) 4), this.s.efg.BLOCK_EXPLODE, (int) 0, (int) 0);
    this.s.efg.create((float) (num1 + (int) 4 - (int) 20), (float) (num2 + (int) 4 - (int) 20 + (int) 1), this.s.efg.FAKE_BLOCK, num3, (int) 0);
  }
  /// <summary>
  /// Ends the turn; the opponent's damage slot advances only if this side attacked this turn.
  /// </summary>
  public void next_turn_wait_set()
  {
    if (this.attack_flag == (int) 1)
    {
      this.next_damage_slot();
      this.attack_flag = (int) 0;
    }
    this.main_type = (int) 4;
    this.main_tm = (int) - 1;
  }
  public int all_clear_check()
  {
    int num = (int) 1;
    for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
    {
      for (int index2 = (int) 0; index2 < this.TOP_MAX; ++index2)
      {
        if (this.pb[index1][index2].panel_type >= (int) 1)
          num = (int) 0;
      }
    }
    return num;
  }
  /// <summary>
  /// Starts the next piece unless ready garbage is waiting or the board is empty, in which case
  /// state 3 handles garbage or the all-clear reward first.
  /// </summary>
  public void next_turn()
  {
    ++this.turn;
    int num1 = (int) 0;
    int index;
    for (index = (int) 0; index < (int) 16; ++index)
    {
      if (this.s.pf[this.num].damage_wait_tm[index] >= -99999 && this.s.pf[this.num].damage_wait_tm[index] <= -(int) 1 && this.s.pf[this.num].damage_fall_num[index] >= (int) 1)
      {
        num1 = (int) 1;
        break;
      }
    }
    if (num1 == (int) 0 && this.all_clear_check() == (int) 0)
    {
      this.break_on = (int) 0;
      this.start_point_reset();
      this.main_type = (int) 0;
      this.main_tm = (int) - 1;
      this.chain = (int) 0;
      this.score = (int) 0;
      this.chain2 = (int) 0;
      this.delete_num = (int) 0;
      this.next_wait_tm = (int) - 1;
      // Red points carry over only while garbage remains queued against this side.
      if (this.all_damage_check() <= (int) 0)
        this.red_point = (int) 0;
      this.fall_create();
    }
    else
    {
      this.main_type = (int) 3;
      this.main_tm = (int) - 1;
    }
    // In battle a block in column 2 or 3 at row 13, the topmost visible row at the spawn point,
    // ends the round with this side as loser.
    int battleFlag = this.s.battle_flag;
    if (battleFlag != (int) 1)
      return;
    int num2 = (int) 0;
    if (this.num == (int) 0)
    {
      if (this.s.pf[(int) 0].pb[(int) 2][(int) 13].panel_type >= (int) 1)
        num2 = (int) 1;
      else if (this.s.pf[(int) 0].pb[(int) 3][(int) 13].panel_type >= (int) 1)
        num2 = (int) 1;
      if (num2 != (int) 1)
        return;
      this.s.battle_end = (int) 1;
      this.s.pf[(int) 0].main_tm = (int) 0;
      this.s.pf[(int) 1].main_tm = (int) 0;
      this.main_type = (int) 6;
      // Endless mode records no win for the other side.
      if (this.s.game_mode() == (int) 1)
        return;
      ++this.s.win_2p_num;
    }
    else
    {
      if (this.s.pf[(int) 1].pb[(int) 2][(int) 13].panel_type >= (int) 1)
        num2 = (int) 1;
      else if (this.s.pf[(int) 1].pb[(int) 3][(int) 13].panel_type >= (int) 1)
        num2 = (int) 1;
      if (num2 != (int) 1)
        return;
      this.s.battle_end = (int) 2;
      this.s.pf[(int) 0].main_tm = (int) 0;
      this.s.pf[(int) 1].main_tm = (int) 0;
      this.main_type = (int) 6;
      if (this.s.game_mode() == (int) 1)
        return;
      ++this.s.win_1p_num;
    }
  }
  /// <summary>
  /// Moves the piece one column, refusing when a target cell is occupied under a non-empty quarter;
  /// fall_dx is offset so the move is drawn sliding.
  /// </summary>
  public void fall_panel_move(int direct)
  {
    int num = (int) 1;
    if (direct == -(int) 1 && this.fall_x >= (int) 1)
    {
      if (this.s.gm.panel_check(this.fall_x - (int) 1, this.fall_y, this.num) == (int) 1 && this.fall_panel_space_check((int) 0) == (int) 0)
        num = (int) 0;
      if (this.s.gm.panel_check(this.fall_x - (int) 1, this.fall_y + (int) 1, this.num) == (int) 1 && this.fall_panel_space_check((int) 2) == (int) 0)
        num = (int) 0;
      if (this.s.gm.panel_check(this.fall_x, this.fall_y, this.num) == (int) 1 && this.fall_panel_space_check((int) 1) == (int) 0)
        num = (int) 0;
      if (this.s.gm.panel_check(this.fall_x, this.fall_y + (int) 1, this.num) == (int) 1 && this.fall_panel_space_check((int) 3) == (int) 0)
        num = (int) 0;
    }
    if (direct == (int) 1 && this.fall_x <= (int) 4)
    {
      if (this.s.gm.panel_check(this.fall_x + (int) 2, this.fall_y, this.num) == (int) 1 && this.fall_panel_space_check((int) 1) == (int) 0)
        num = (int) 0;
      if (this.s.gm.panel_check(this.fall_x + (int) 2, this.fall_y + (int) 1, this.num) == (int) 1 && this.fall_panel_space_check((int) 3) == (int) 0)
        num = (int) 0;
      if (this.s.gm.panel_check(this.fall_x + (int) 1, this.fall_y, this.num) == (int) 1 && this.fall_panel_space_check((int) 0) == (int) 0)
        num = (int) 0;
      if (this.s.gm.panel_check(this.fall_x + (int) 1, this.fall_y + (int) 1, this.num) == (int) 1 && this.fall_panel_space_check((int) 2) == (int) 0)
        num = (int) 0;
    }
    if (this.fall_x < (int) 1 && direct == -(int) 1)
      num = (int) 0;
    if (this.fall_x > (int) 4 && direct == (int) 1)
      num = (int) 0;
    if (num != (int) 1)
      return;
    this.fall_x += direct;
    this.fall_dx -= direct * (int) 36;
    this.s.so.se_play(this.s.so.FALL_PANEL_MOVE);
  }
  /// <summary>
  /// Returns 1 when the given quarter of the falling piece is empty.
  /// </summary>
  public int fall_panel_space_check(int check_num)
  {
    int num = (int) 0;
    if (this.fall_panel[check_num] == (int) 0)
      num = (int) 1;
    return num;
  }
  /// <summary>
  /// A soft drop shortens the wait to one_fall_tm but never lengthens a shorter one.
  /// </summary>
  public void fall_panel_move_down()
  {
    if (this.fall_wait <= this.one_fall_tm)
      return;
    this.fall_wait = this.one_fall_tm;
  }
  /// <summary>
  /// Rotation cycles the four quarters (0 top-left, 1 top-right, 2 bottom-left, 3 bottom-right)
  /// only when all four cells under the piece are free; fall_th offsets the drawn angle by 90
  /// degrees so it eases back.
  /// </summary>
  public void fall_panel_rotation(int direct)
  {
    if (direct == -(int) 1 && this.s.gm.panel_check(this.fall_x, this.fall_y, this.num) == (int) 0 && this.s.gm.panel_check(this.fall_x + (int) 1, this.fall_y, this.num) == (int) 0 && this.s.gm.panel_check(this.fall_x, this.fall_y + (int) 1, this.num) == (int) 0 && this.s.gm.panel_check(this.fall_x + (int) 1, this.fall_y + (int) 1, this.num) == (int) 0)
    {
      int num = this.fall_panel[(int) 0];
      this.fall_panel[(int) 0] = this.fall_panel[(int) 1];
      this.fall_panel[(int) 1] = this.fall_panel[(int) 3];
      this.fall_panel[(int) 3] = this.fall_panel[(int) 2];
      this.fall_panel[(int) 2] = num;
      if (this.start_tm <= (int) - 1 && this.s.pc.battle_all_frame >= (int) 60 && this.battle_end_clear_tm >= (int) 60)
        this.s.so.se_play(this.s.so.FALL_PANEL_ROLE);
      this.fall_th -= (int) 90;
    }
    if (direct != (int) 1 || this.s.gm.panel_check(this.fall_x, this.fall_y, this.num) != (int) 0 || (this.s.gm.panel_check(this.fall_x + (int) 1, this.fall_y, this.num) != (int) 0 || this.s.gm.panel_check(this.fall_x, this.fall_y + (int) 1, this.num) != (int) 0) || this.s.gm.panel_check(this.fall_x + (int) 1, this.fall_y + (int) 1, this.num) != (int) 0)
      return;
    int num1 = this.fall_panel[(int) 1];
    this.fall_panel[(int) 1] = this.fall_panel[(int) 0];
    this.fall_panel[(int) 0] = this.fall_panel[(int) 2];
    this.fall_panel[(int) 2] = this.fall_panel[(int) 3];
    this.fall_panel[(int) 3] = num1;
    if (this.start_tm <= (int) - 1 && this.s.pc.battle_all_frame >= (int) 60 && this.battle_end_clear_tm >= (int) 60)
      this.s.so.se_play(this.s.so.FALL_PANEL_ROLE);
    this.fall_th += (int) 90;
  }
  /// <summary>
  /// Refills empty preview slots from the shared piece sequence, then takes slot 1 as the falling
  /// piece and shifts the queue; each sequence value packs the four quarters as decimal digits.
  /// </summary>
  public void fall_create()
  {
    for (int index1 = (int) 0; index1 <= (int) 1; ++index1)
    {
      for (int index2 = (int) 1; index2 < (int) 8; ++index2)
      {
        if (this.s.pazzle_check() == (int) 0 && this.next_panel[index2][(int) 0] == (int) 0 && this.next_panel[index2][(int) 1] == (int) 0 && this.next_panel[index2][(int) 2] == (int) 0 && this.next_panel[index2][(int) 3] == (int) 0)
        {
          int num = this.s.gm.tumo_box(this.num, this.tumo_count);
          // Example: 1234 gives quarters 1, 2, 3 and 4.
          this.next_panel[index2][(int) 0] = num / (int) 1000;
          this.next_panel[index2][(int) 1] = num % (int) 1000 / (int) 100;
          this.next_panel[index2][(int) 2] = num % (int) 100 / (int) 10;
          this.next_panel[index2][(int) 3] = num % (int) 10;
          ++this.tumo_count;
        }
      }
      if (index1 == (int) 0)
      {
        this.fall_panel[(int) 0] = this.next_panel[(int) 1][(int) 0];
        this.fall_panel[(int) 1] = this.next_panel[(int) 1][(int) 1];
        this.fall_panel[(int) 2] = this.next_panel[(int) 1][(int) 2];
        this.fall_panel[(int) 3] = this.next_panel[(int) 1][(int) 3];
        for (int index2 = (int) 0; index2 < (int) 8; ++index2)
        {
          this.next_panel[index2][(int) 0] = this.next_panel[index2 + (int) 1][(int) 0];
          this.next_panel[index2][(int) 1] = this.next_panel[index2 + (int) 1][(int) 1];
          this.next_panel[index2][(int) 2] = this.next_panel[index2 + (int) 1][(int) 2];
          this.next_panel[index2][(int) 3] = this.next_panel[index2 + (int) 1][(int) 3];
        }
        this.next_panel[(int) 8][(int) 0] = (int) 0;
        this.next_panel[(int) 8][(int) 1] = (int) 0;
        this.next_panel[(int) 8][(int) 2] = (int) 0;
        this.next_panel[(int) 8][(int) 3] = (int) 0;
      }
    }
    // New pieces always spawn at column 2, row 11, just above the visible area.
    this.fall_x = (int) 2;
    this.fall_y = (int) 11;
    this.fall_wait = this.fall_wait_max;
    this.fall_dx = (int) 0;
    this.fall_dy = (int) 0;
    this.fall_th = (int) 0;
    this.next_panel_slip_tm = (int) 0;
    if (this.num == (int) 0 && this.s.cpu_flag1 == (int) 1 || this.num == (int) 1 && this.s.cpu_flag2 == (int) 1)
      this.eai.next_fall_to_do();
  }
  public int panel_num_check()
  {
    int num = (int) 0;
    for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
    {
      for (int index2 = (int) 0; index2 < this.TOP_MAX; ++index2)
      {
        if (this.pb[index1][index2].panel_type >= (int) 1)
          ++num;
      }
    }
    return num;
  }
  public int jwel_num_check()
  {
    int num = (int) 0;
    if (this.s.tm >= (int) 3)
    {
      for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
      {
        for (int index2 = (int) 0; index2 < this.TOP_MAX; ++index2)
        {
          if (this.pb[index1][index2].panel_type >= (int) 10 && this.pb[index1][index2].panel_type <= (int) 12)
            ++num;
        }
      }
    }
    return num;
  }
  public int panel_column_height_check(int column)
  {
    int num = (int) 0;
    int index1 = column;
    for (int index2 = (int) 0; index2 < this.TOP_MAX; ++index2)
    {
      if (this.pb[index1][index2].panel_type >= (int) 1)
        ++num;
    }
    return num;
  }
  public void fall_all_check()
  {
    this.fall_y = -(int) 500000;
    this.main_type = (int) 1;
    this.main_tm = (int) - 1;
  }
  public void panel_change(int px1, int py1, int px2, int py2)
  {
    int num = this.pb[px1][py1].panel_type;
    this.pb[px1][py1].panel_type = this.pb[px2][py2].panel_type;
    this.pb[px2][py2].panel_type = num;
    int panelStartPoint = this.pb[px1][py1].panel_start_point;
    this.pb[px1][py1].panel_start_point = this.pb[px2][py2].panel_start_point;
    this.pb[px2][py2].panel_start_point = panelStartPoint;
    int panelDrawWait = this.pb[px1][py1].panel_draw_wait;
    this.pb[px1][py1].panel_draw_wait = this.pb[px2][py2].panel_draw_wait;
    this.pb[px2][py2].panel_draw_wait = panelDrawWait;
    int panelFallHeight = this.pb[px1][py1].panel_fall_height;
    this.pb[px1][py1].panel_fall_height = this.pb[px2][py2].panel_fall_height;
    this.pb[px2][py2].panel_fall_height = panelFallHeight;
    int panelLinkMemo = this.pb[px1][py1].panel_link_memo;
    this.pb[px1][py1].panel_link_memo = this.pb[px2][py2].panel_link_memo;
    this.pb[px2][py2].panel_link_memo = panelLinkMemo;
  }
  /// <summary>
  /// Compacts every column downwards and returns the longest fall time, which callers use to delay
  /// the next state.
  /// </summary>
  public int panel_all_fall()
  {
    int num1 = (int) 0;
    for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
    {
      int num2 = (int) 0;
      for (int index2 = this.TOP_MAX - (int) 1; index2 >= (int) 0; --index2)
      {
        if (this.pb[index1][index2].panel_type == (int) 0)
          num2 = (int) 1;
        if (num2 == (int) 1 && this.pb[index1][index2].panel_type >= (int) 1)
        {
          this.pb[index1][index2].panel_fall_height = (int) 0;
          // panel_link_memo ties each moving cell to its falling effect so the effect can be given
          // the cell's fall height after compaction.
          this.pb[index1][index2].panel_link_memo = index1 * (int) 100 + index2;
          int num3 = this.panel_drawpoint(index1, index2, (int) 0) + (int) 16;
          int num4 = this.panel_drawpoint(index1, index2, (int) 1) + (int) 16;
          int panelType = this.pb[index1][index2].panel_type;
          int index = index1 * (int) 100 + index2;
          this.s.efg.create((float) (num3 + (int) 4 - (int) 20), (float) (num4 + (int) 4 - (int) 20 + (int) 1), this.s.efg.FAKE_BLOCK_2, panelType, index);
        }
      }
    }
    // 24 passes of one-cell swaps are enough for a block to fall the full board height; type 13
    // never falls.
    for (int index1 = (int) 0; index1 < (int) 24; ++index1)
    {
      for (int index2 = (int) 0; index2 < this.LEFT_MAX; ++index2)
      {
        for (int index3 = (int) 0; index3 < this.TOP_MAX - (int) 1; ++index3)
        {
          if (this.pb[index2][index3].panel_type >= (int) 1 && this.pb[index2][index3].panel_type != (int) 13 && this.pb[index2][index3 + (int) 1].panel_type == (int) 0)
          {
            ++this.pb[index2][index3].panel_fall_height;
            if (this.break_on == (int) 1)
              this.pb[index2][index3].panel_start_point = (int) 1;
            this.panel_change(index2, index3 + (int) 1, index2, index3);
          }
        }
      }
    }
    for (int index2 = (int) 0; index2 < this.LEFT_MAX; ++index2)
    {
      for (int index3 = (int) 0; index3 < this.TOP_MAX; ++index3)
      {
        // Types 100-199 lose their hundreds once they have fallen.
        if (this.pb[index2][index3].panel_fall_height >= (int) 1 && this.pb[index2][index3].panel_type >= (int) 100 && this.pb[index2][index3].panel_type <= (int) 199)
          this.pb[index2][index3].panel_type %= (int) 100;
      }
    }
    int[] numArray = new int[6];
    for (int index = (int) 0; index < this.LEFT_MAX; ++index)
      numArray[index] = (int) 99;
    for (int index2 = (int) 0; index2 < this.LEFT_MAX; ++index2)
    {
      for (int index3 = (int) 0; index3 < this.TOP_MAX; ++index3)
      {
        if (this.pb[index2][index3].panel_fall_height >= (int) 1)
        {
          for (int index4 = (int) 0; index4 < this.s.efg.MAX(); ++index4)
          {
            if (this.s.efg.ef[index4].on != (int) 0 && this.s.efg.ef[index4].type == this.s.efg.FAKE_BLOCK_2 && this.pb[index2][index3].panel_link_memo == this.s.efg.ef[index4].type3)
            {
              this.s.efg.ef[index4].free[(int) 0] = this.pb[index2][index3].panel_fall_height;
              this.pb[index2][index3].drawwait_set(this.s.gm.fall_need_tm(this.pb[index2][index3].panel_fall_height));
              int num2 = this.s.gm.fall_need_tm(this.pb[index2][index3].panel_fall_height);
              if (numArray[index2] > num2)
                numArray[index2] = num2;
              if (num1 < num2)
                num1 = num2;
            }
          }
        }
        this.pb[index2][index3].panel_fall_height = (int) 0;
      }
    }
    // When garbage lands, each column that received garbage or jewels shakes harder the more
    // blocks fell, starting when its first block lands.
    if (this.main_type == (int) 3)
    {
      for (int index2 = (int) 0; index2 < this.LEFT_MAX; ++index2)
      {
        int num2 = (int) 0;
        for (int index3 = (int) 0; index3 < this.TOP_MAX; ++index3)
        {
          if ((this.pb[index2][index3].panel_type_check() == (int) 1 || this.pb[index2][index3].panel_type_check() == (int) 2) && this.pb[index2][index3].panel_link_memo >= (int) 1)
            ++num2;
        }
        if (num2 >= (int) 1)
        {
          this.shake_power[index2] = (float) ((double) (int) 3 + (double) num2 * (double) (int) 3);
          if (this.shake_tm[index2] > (int) 15)
            this.shake_tm[index2] = (int) 15;
          this.shake_wait[index2] = numArray[index2];
        }
      }
    }
    for (int index2 = (int) 0; index2 < this.LEFT_MAX; ++index2)
    {
      for (int index3 = (int) 0; index3 < this.TOP_MAX; ++index3)
      {
        this.pb[index2][index3].panel_fall_height = (int) 0;
        this.pb[index2][index3].panel_link_memo = (int) 0;
      }
    }
    return num1;
  }
  public int panel_color_height_min_check()
  {
    int num = (int) 100;
    for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
    {
      for (int index2 = (int) 0; index2 < this.TOP_MAX - (int) 1; ++index2)
      {
        if (this.pb[index1][index2].panel_type >= (int) 1 && this.pb[index1][index2].panel_type <= (int) 7 && num > index2)
          num = index2;
      }
    }
    return num;
  }
  public void panel_break_clear()
  {
    for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
    {
      for (int index2 = (int) 0; index2 < this.TOP_MAX; ++index2)
        this.pb[index1][index2].panel_break = (int) 0;
    }
  }
  public int panel_break_max_check()
  {
    int num = (int) 0;
    for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
    {
      for (int index2 = (int) 0; index2 < this.TOP_MAX; ++index2)
      {
        if (this.pb[index1][index2].panel_break >= (int) 1 && num < this.pb[index1][index2].panel_break)
          num = this.pb[index1][index2].panel_break;
      }
    }
    return num;
  }
  /// <summary>
  /// Marks cells of 1-7 colour groups of at least need_chain cells that touch a start point, then
  /// numbers each connected cell by its distance from a marked cell; 100 passes bound that spread.
  /// </summary>
  public void break_check(int ph)
  {
    for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
    {
      for (int index2 = (int) 0; index2 < this.TOP_MAX; ++index2)
      {
        if (this.pb[index1][index2].panel_type >= (int) 1 && this.pb[index1][index2].panel_type <= (int) 7 && this.pb[index1][index2].panel_start_point == (int) 1 && this.panel_chain_num_check(index1, index2) >= this.need_chain)
          this.pb[index1][index2].panel_break = (int) 1;
      }
    }
    this.start_point_reset();
    for (int index1 = (int) 0; index1 < (int) 100; ++index1)
    {
      for (int index2 = (int) 0; index2 < this.LEFT_MAX; ++index2)
      {
        for (int index3 = (int) 0; index3 < this.TOP_MAX; ++index3)
        {
          if (this.pb[index2][index3].panel_break >= (int) 1 && this.pb[index2][index3].panel_type >= (int) 1 && this.pb[index2][index3].panel_type <= (int) 7)
          {
            for (int index4 = (int) 0; index4 <= (int) 3; ++index4)
            {
              int x = index2;
              int input_type = index3;
              if (index4 == (int) 0)
                --x;
              if (index4 == (int) 1)
                ++x;
              if (index4 == (int) 2)
                --input_type;
              if (index4 == (int) 3)
                ++input_type;
              if (this.area_check(x, input_type) == (int) 1 && this.pb[x][input_type].panel_break == (int) 0 && this.pb[x][input_type].panel_type == this.pb[index2][index3].panel_type)
                this.pb[x][input_type].panel_break = this.pb[index2][index3].panel_break + (int) 1;
            }
          }
        }
      }
    }
    this.break_max = this.panel_break_max_check();
  }
  /// <summary>
  /// Counts cells connected to (px, py) of the same colour; 8 passes limit the spread, so long
  /// winding groups may be undercounted.
  /// </summary>
  public int panel_chain_num_check(int px, int py)
  {
    int num1 = (int) 1;
    for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
    {
      for (int index2 = (int) 0; index2 < this.TOP_MAX; ++index2)
        this.pb[index1][index2].panel_memo = (int) 0;
    }
    this.pb[px][py].panel_memo = (int) 1;
    for (int index1 = (int) 0; index1 < (int) 8; ++index1)
    {
      for (int index2 = (int) 0; index2 < this.LEFT_MAX; ++index2)
      {
        for (int index3 = (int) 0; index3 < this.TOP_MAX; ++index3)
        {
          if (this.pb[index2][index3].panel_memo >= (int) 1 && this.pb[index2][index3].panel_type >= (int) 1 && this.pb[index2][index3].panel_type <= (int) 7)
          {
            for (int index4 = (int) 0; index4 <= (int) 3; ++index4)
            {
              int x = index2;
              int input_type = index3;
              if (index4 == (int) 0)
                --x;
              if (index4 == (int) 1)
                ++x;
              if (index4 == (int) 2)
                --input_type;
              if (index4 == (int) 3)
                ++input_type;
              if (this.area_check(x, input_type) == (int) 1 && this.pb[x][input_type].panel_memo == (int) 0 && this.pb[x][input_type].panel_type == this.pb[index2][index3].panel_type)
              {
                this.pb[x][input_type].panel_memo = (int) 1;
                ++num1;
              }
            }
          }
        }
      }
    }
    return num1;
  }
  public int panel_chain_check(int px, int py)
  {
    int num = (int) 1;
    for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
    {
      for (int index2 = (int) 0; index2 < this.TOP_MAX; ++index2)
        this.pb[index1][index2].panel_memo = (int) 0;
    }
    this.pb[px][py].panel_memo = (int) 1;
    for (int index1 = (int) 0; index1 < (int) 8; ++index1)
    {
      for (int index2 = (int) 0; index2 < this.LEFT_MAX; ++index2)
      {
        for (int index3 = (int) 0; index3 < this.TOP_MAX; ++index3)
        {
          if (this.pb[index2][index3].panel_memo >= (int) 1 && this.pb[index2][index3].panel_type >= (int) 1 && this.pb[index2][index3].panel_type <= (int) 7)
          {
            for (int index4 = (int) 0; index4 <= (int) 3; ++index4)
            {
              int x = index2;
              int input_type = index3;
              if (index4 == (int) 0)
                --x;
              if (index4 == (int) 1)
                ++x;
              if (index4 == (int) 2)
                --input_type;
              if (index4 == (int) 3)
                ++input_type;
              if (this.area_check(x, input_type) == (int) 1 && this.pb[x][input_type].panel_memo == (int) 0 && this.pb[x][input_type].panel_type == this.pb[index2][index3].panel_type)
              {
                this.pb[x][input_type].panel_memo = this.pb[index2][index3].panel_memo + (int) 1;
                if (num < this.pb[x][input_type].panel_memo)
                  num = this.pb[x][input_type].panel_memo;
              }
            }
          }
        }
      }
    }
    return num;
  }
  /// <summary>
  /// Returns 1 for cells inside 6 columns and rows up to 23; negative rows are not rejected.
  /// </summary>
  public int area_check(int px, int py)
  {
    int num = (int) 1;
    if (px < (int) 0 || px > (int) 5 || py > (int) 23)
      num = (int) 0;
    return num;
  }
  public void start_point_reset()
  {
    for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
    {
      for (int index2 = (int) 0; index2 < this.TOP_MAX; ++index2)
        this.pb[index1][index2].panel_start_point = (int) 0;
    }
  }
  public int start_check()
  {
    int num = (int) 0;
    for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
    {
      for (int index2 = (int) 0; index2 < this.TOP_MAX; ++index2)
      {
        if (this.pb[index1][index2].panel_type >= (int) 1 && this.pb[index1][index2].panel_type <= (int) 7 && this.pb[index1][index2].panel_start_point == (int) 1)
        {
          num = (int) 1;
          break;
        }
      }
    }
    return num;
  }
  public int damage_check()
  {
    return this.now_damage();
  }
  public int damage_check2()
  {
    return this.now_damage_memo();
  }
  public int call_x()
  {
    int num1 = (int) 20;
    int num2 = num1;
    int num3 = (int) 216;
    if (this.num == (int) 1)
      num2 = (int) 640 - num3 - num1;
    if (this.s.player_num() == (int) 1)
      num2 = (int) 320 - num3 / (int) 2;
    return num2;
  }
  /// <summary>
  /// Returns 1 when a colour block lies at or beside the top of a garbage column in the lower half,
  /// unless a spawn cell in columns 2-3, rows 12-13, is occupied.
  /// </summary>
  public int block_line_color_check()
  {
    int num = (int) 0;
    for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
    {
      for (int index2 = (int) 12; index2 < this.TOP_MAX; ++index2)
      {
        if (this.pb[index1][index2].panel_type >= (int) 1 && this.pb[index1][index2].panel_type <= (int) 7)
        {
          num = (int) 1;
          index1 = (int) 99;
          break;
        }
        if (index1 >= (int) 1 && this.pb[index1 - (int) 1][index2].panel_type >= (int) 1 && this.pb[index1 - (int) 1][index2].panel_type <= (int) 7)
        {
          num = (int) 1;
          index1 = (int) 99;
          break;
        }
        if (index1 < this.LEFT_MAX - (int) 1 && this.pb[index1 + (int) 1][index2].panel_type >= (int) 1 && this.pb[index1 + (int) 1][index2].panel_type <= (int) 7)
        {
          num = (int) 1;
          index1 = (int) 99;
          break;
        }
        if (this.pb[index1][index2].panel_type >= (int) 9)
          break;
      }
    }
    if (this.pb[(int) 2][(int) 12].panel_type != (int) 0 || this.pb[(int) 2][(int) 13].panel_type != (int) 0 || this.pb[(int) 3][(int) 12].panel_type != (int) 0 || this.pb[(int) 3][(int) 13].panel_type != (int) 0)
      num = (int) 0;
    return num;
  }
  public void draw()
  {
    if (this.on == (int) 0)
      return;
    for (int index1 = (int) 0; index1 < (int) 6; ++index1)
    {
      for (int index2 = (int) 0; index2 < (int) 11; ++index2)
      {
        int num1 = (int) 20;
        int num2 = num1;
        int num3 = (int) 56;
        int num4 = (int) 36;
        int num5 = (int) 36;
        int num6 = num2 + index1 * num4;
        if (this.num == (int) 1)
          num6 = (int) 640 - num4 * (int) 6 - num1 + index1 * num4;
        if (this.s.player_num() == (int) 1)
          num6 += (int) 320 - num4 * (int) 3 - (int) 20;
        int num8 = num3 + index2 * num5;
        this.g.sc((int) 128);
        this.s.dm.block_draw(num6 + (int) 18, num8 + (int) 18);
        if (index1 >= (int) 2 && index1 <= (int) 3 && index2 == (int) 0)
          this.s.dm.block_out(num6 + (int) 18, num8 + (int) 18);
      }
    }
    int num9 = (int) 20;
    int num10 = num9;
    int y = (int) 56;
    int width1 = (int) 216;
    int height1 = (int) 396;
    if (this.num == (int) 1)
      num10 = (int) 640 - width1 - num9;
    if (this.s.player_num() == (int) 1)
      num10 += (int) 320 - width1 / (int) 2 - (int) 20;
    this.s.dm.boxdraw2(num10, y, width1, height1, (int) 0);
    this.s.dm.chara_bright(this.num);
    this.g.setClear((int) 180);
    this.g.drawImage(this.im.loadcheck((int) 1, (int) 28, (int) 0), num10 + (int) 108, y - (int) 20, 0.9f, 0.0f);
    this.g.setClearre();
    this.g.setBrightre();
    int num11 = (int) 20;
    int num12 = num11;
    int num13 = (int) 56;
    int num14 = (int) 216;
    int num15 = (int) 396;
    if (this.num == (int) 1)
      num12 = (int) 640 - num14 - num11;
    if (this.s.player_num() == (int) 1)
      num12 += (int) 320 - num14 / (int) 2 - (int) 20;
    this.g.setdrawarea(num12 + (int) 1, num13 + (int) 1, num14 - (int) 2, num15 - (int) 1);
    // The board fades out 7 alpha per frame after the round's clear timer starts, reaching 0 after
    // about 37 frames.
    int Alpha = this.m.iover((int) 255 - this.battle_end_clear_tm * (int) 7, (int) 0, (int) 255);
    this.g.setClear(Alpha);
    this.s.efg.draw((int) 9);
    for (int index1 = (int) 0; index1 < this.LEFT_MAX; ++index1)
    {
      for (int index2 = (int) 12; index2 < this.TOP_MAX; ++index2)
      {
        int num1 = this.pb[index1][index2].panel_type;
        int px1 = (int) 18 + index1 * (int) 36;
        int py1 = (int) 451 - (this.TOP_MAX - index2) * (int) 36 + (int) this.shake_y[index1];
        if (this.s.player_num() == (int) 1)
          px1 += (int) 192;
        if (this.num == (int) 1)
          px1 += (int) 384;
        if (this.pb[index1][index2].panel_draw_wait <= (int) 0)
        {
          this.s.dm.panel_draw(px1, py1, num1, (int) 0, (int) 0, (int) 0);
          if (this.pb[index1][index2].panel_start_point == (int) 1 && this.pb[index1][index2].panel_type <= (int) 8)
            this.s.dm.panel_draw(px1, py1, (int) 99, (int) 0, (int) 0, (int) 0);
        }
      }
    }
    int p_sx = (int) 0;
    if (this.s.player_num() == (int) 1)
      p_sx = (int) 192;
    if (this.num == (int) 1)
      p_sx = (int) 384;
    int num16 = (int) 26;
    for (int index1 = (int) 0; index1 <= (int) 3; ++index1)
    {
      int num1 = (int) 90;
      if (index1 == (int) 1)
        num1 = (int) 0;
      if (index1 == (int) 2)
        num1 = (int) 180;
      if (index1 == (int) 3)
        num1 = (int) 270;
      int num17 = this.fall_dx + (int) 36 - (int) 18 + (int) this.m.cos_r((float) num16, this.fall_th + (int) 45 + num1);
      int num2 = this.fall_dy + (int) 36 - (int) 18 + (int) this.m.sin_r((float) num16, this.fall_th + (int) 45 + num1);
      int num3 = (int) 0;
      int num4 = (int) 0;
      int num5 = (int) 18;
      int num6 = (int) - 414;
      this.s.dm.panel_draw((this.fall_x + num3) * (int) 36 + num5 + p_sx + num17, (this.fall_y + num4) * (int) 36 + num6 + num2, this.fall_panel[index1], (int) 0, (int) 0, (int) 0);
    }
    if (this.s.editor_on == (int) 1)
    {
      int num1 = (int) 0;
      if (this.s.player_num() == (int) 1)
        num1 = (int) 192;
      if (this.num == (int) 1)
        num1 = (int) 384;
      int num2 = (int) 18;
      int num3 = (int) - 414;
      int num4 = (int) 0;
      int num5 = (int) 0;
      this.g.sc((int) 255);
      this.g.drawRect(this.s.ed.cur_px * (int) 36 + num2 + num1 + num4 + (int) 18 + (int) 2, this.s.ed.cur_py * (int) 36 + num3 + num5 + (int) 18 + (int) 2, (int) 33, (int) 33, (int) 1, (int) 0);
      this.g.sc((int) 120, (int) 168, (int) 224);
      this.g.drawRect(this.s.ed.cur_px * (int) 36 + num2 + num1 + num4 + (int) 18 + (int) 2, this.s.ed.cur_py * (int) 36 + num3 + num5 + (int) 18 + (int) 2, (int) 36, (int) 36, (int) 1, (int) 0);
    }
    this.g.setClearre();
    this.g.setdrawareare();
    int num18 = (int) 0;
    if (this.s.pazzle_check() == (int) 1)
      num18 = (int) 5;
    if (this.s.pazzle_check() == (int) 1 && this.s.editor_on == (int) 1)
    {
      int num1 = (int) 0;
      if (this.num == (int) 1)
        num1 = (int) 64;
      int num2 = (int) 0;
      if (this.s.player_num() == (int) 1)
      {
        num2 += this.s.pc.call_x2() - (int) 320;
        num2 += (int) 32;
      }
      int tumoNum = this.s.ed.tumo_num;
      if (tumoNum >= (int) 1)
      {
        this.g.sc((int) 255, (int) 255, (int) 255);
        this.g.drawRect((int) 256 + num1 + num2 + (int) 29, (int) 64 + (tumoNum - (int) 1) * (int) 56 + (int) 29, (int) 52, (int) 52, (int) 1, (int) 0);
      }
    }
    for (int index1 = (int) 0; index1 <= (int) 2 + num18; ++index1)
    {
      for (int index2 = (int) 0; index2 < (int) 4; ++index2)
      {
        int num1 = (int) 0;
        if (this.num == (int) 1)
          num1 = (int) 64;
        int num2 = (int) 0;
        int num3 = (int) 0;
        if (index2 == (int) 1)
          num2 = (int) 1;
        if (index2 == (int) 2)
          num3 = (int) 1;
        if (index2 == (int) 3)
        {
          num2 = (int) 1;
          num3 = (int) 1;
        }
        int num4 = (int) 320;
        int num5 = (int) 120;
        int num6 = (int) 120;
        int num7 = (int) 128;
        int num8 = (int) 0;
        if (this.s.pazzle_check() == (int) 1)
          num8 = (int) 220;
        int num19 = (int) 0;
        if (this.s.player_num() == (int) 1)
        {
          num19 += this.s.pc.call_x2() - (int) 320;
          num19 += (int) 32;
        }
        // Preview pieces slide up by 56 pixels along a quarter sine over 30 frames after each new
        // piece.
        float f1 = (float) (int) 56 + this.m.sin_r((float) (int) 56, this.next_panel_slip_tm * (int) 90 / (int) 30);
        if (this.next_panel_slip_tm >= (int) 30)
          f1 = (float) (int) 0;
        this.g.sc((int) 255);
        this.g.setdrawarea(num4 - num7 / (int) 2 + num19, num5 - num6 / (int) 2, num7, num6 + num8);
        int px = (int) 252 + num2 * (int) 22 + (int) 4 + num1 + num19;
        int py = (int) 72 + num3 * (int) 22 - (int) 8 + (index1 - (int) 1) * (int) 56 + (int) f1;
        int panelType = this.next_panel[index1][index2];
        this.s.dm.panel_draw(px, py, panelType, (int) 2, (int) 0, (int) 0);
        this.g.setdrawareare();
      }
    }
    this.damage_draw();
    if (this.s.gametype == (int) 1)
      this.eai.draw();
    this.g.sc((int) 255);
  }
  public void draw2()
  {
    if (this.s.editor_on != (int) 0)
      return;
    int Alpha = this.m.iover((int) 255 - this.battle_end_clear_tm * (int) 7, (int) 0, (int) 255);
    this.g.setClear(Alpha);
    if (this.on != (int) 0)
    {
      if (this.start_tm >= (int) 0)
      {
        int a = this.m.iover((int) 255 - (this.start_tm - (int) 3) * (int) 10, (int) 0, (int) 255);
        this.g.setClear(a);
        this.g.setfont(this.g.F_SCORE_STR);
        int px = this.call_x();
        int py = (int) 240;
        this.g.sc((int) 255);
        string str = "PRESS ANY KEY";
        this.g.str2(str, (float) (px + (int) 16), py + this.m.sin_r((float) (int) 10, this.s.tm * (int) 3 / (int) 2));
        this.g.setfont(0);
        this.g.setClearre();
      }
      else if (this.s.battle_end >= (int) 1)
      {
        if (this.main_tm <= (int) 30)
        {
          this.g.setClearre();
          this.g.setClear((this.main_tm - (int) 20) * (int) 25);
        }
        if (this.main_tm >= (int) 20)
        {
          int num1 = this.call_x();
          int num2 = (int) 108;
          int num3 = num1 + num2;
          this.g.sc((int) 255);
          this.g.setfont(this.g.F_SCORE_STR);
          this.g.Anti_aliasing();
          if (this.s.battle_end != this.num + (int) 1)
          {
            float f2 = 1.8f - 0.05f * (float) (this.main_tm - (int) 20);
            if ((double) f2 < (double) (int) 1)
              f2 = (float) (int) 1;
            this.g.drawImage(this.im.loadcheck((int) 0, (int) 3, (int) 0), num3, this.logo_y + (int) this.m.sin_r((float) (int) 10, this.s.tm * (int) 2), f2, (float) (int) 0);
          }
          else
          {
            if (this.s.game_mode() != (int) 1)
              this.g.drawImage(this.im.loadcheck((int) 0, (int) 4, (int) 0), num3, this.logo_y + (int) this.m.sin_r((float) (int) 5, this.s.tm), (float) (int) 1, (float) (int) 0);
            if (this.s.game_mode() == (int) 1)
            {
              int num4 = this.call_x();
              int num5 = (int) 200;
              this.g.sc((int) 255);
              string str1 = "GAME OVER";
              if (this.s.pc.hi_score_save_flag == (int) 1)
              {
                this.g.str2(str1, (float) (num4 + (int) 48), num5 + this.m.sin_r((float) (int) 10, this.s.tm * (int) 3 / (int) 2) - (float) (int) 36);
                this.g.sc((int) 255, (int) 255, (int) 120);
                this.g.str2("HI-SCORE!", (float) (num4 + (int) 48), num5 + this.m.sin_r((float) (int) 10, this.s.tm * (int) 3 / (int) 2) + (float) (int) 12);
              }
              else
                this.g.str2(str1, (float) (num4 + (int) 48), num5 + this.m.sin_r((float) (int) 10, this.s.tm * (int) 3 / (int) 2));
            }
          }
          this.g.Anti_aliasing_re();
          this.g.setfont(0);
        }
        int num6 = (int) 1;
        if (this.s.cpu_flag1 >= (int) 1 && this.num == (int) 0 || this.s.cpu_flag2 >= (int) 1 && this.num == (int) 1)
          num6 = (int) 0;
        if (num6 == (int) 1 && this.main_tm >= this.s.lose_next_tm)
        {
          this.g.setfont(this.g.F_SCORE_STR);
          int px1 = this.call_x();
          int py1 = (int) 320;
          this.g.sc((int) 255);
          if (this.menu_cursor_decide == (int) 1)
          {
            this.g.setClearre();
            this.g.setClear((int) 128 * Alpha / (int) 255);
          }
          this.g.drawImage(this.im.loadcheck((int) 0, (int) 5, (int) 0), px1 + (int) 60 - (int) 24, py1 + (int) 32 * this.menu_cursor + (int) 12);
          if (this.menu_cursor_decide == (int) 1)
          {
            this.g.setClearre();
            this.g.setClear(Alpha);
          }
          for (int index = (int) 0; index <= (int) 1; ++index)
          {
            if (this.menu_cursor == index)
              this.g.sc((int) 255);
            else
              this.g.sc((int) 180);
            string str1 = "つづける";
            if (index == (int) 1)
              str1 = "やめる";
            this.g.str2(str1, (float) (px1 + (int) 60), (float) (py1 + index * (int) 32));
          }
          this.g.setfont(0);
        }
      }
    }
    this.g.setClearre();
  }
  /// <summary>
  /// Shows queued garbage as icons: large for 36 blocks, medium for 6, small for single blocks,
  /// capped at 144 blocks worth.
  /// </summary>
  public void damage_draw()
  {
    if (this.now_damage_memo() < (int) 1)
      return;
    this.g.sc((int) 255);
    int num1 = (int) -100;
    if (this.num == (int) 1)
      num1 = (int) 304;
    if (this.s.player_num() == (int) 1)
      num1 += (int) 192;
    int num2 = this.now_damage_memo();
    if (num2 > (int) 144)
      num2 = (int) 144;
    int px1 = (int) 100 + num1;
    int py1 = (int) 12;
    if (this.num == (int) 0)
      px1 += (int) 22;
    int num3 = (int) 0;
    for (int index = (int) 0; index < num2 / (int) 36; ++index)
    {
      num3 += (int) 36;
      if (num3 <= (int) 144)
        this.s.dm.panel_draw(px1 + index * (int) 57, py1 - (int) 10, (int) 9, (int) 2, (int) 0, (int) 0);
    }
    for (int index = (int) 0; index < num2 % (int) 36 / (int) 6; ++index)
    {
      num3 += (int) 24;
      if (num3 <= (int) 144)
        this.s.dm.panel_draw(px1 + index * (int) 38 + num2 / (int) 36 * (int) 57, py1, (int) 9, (int) 0, (int) 0, (int) 0);
    }
    for (int index = (int) 0; index < num2 % (int) 6; ++index)
    {
      num3 += (int) 12;
      if (num3 <= (int) 144)
        this.s.dm.panel_draw(px1 + num2 % (int) 36 / (int) 6 * (int) 38 + index * (int) 20 - (int) 8 + num2 / (int) 36 * (int) 57, py1 + (int) 8, (int) 9, (int) 1, (int) 0, (int) 0);
    }
  }
  public PuzzleFrame()
  {
  }
}
