/// <summary>
/// Runs one player's side of a falling-block match: a 6-column grid of PanelBox cells in pb, a 2x2
/// falling piece in fall_panel, a nine-slot queue in next_panel, and a points-to-garbage exchange
/// with the other side. run is called each tick and steps a phase machine held in main_type and
/// main_tm: 0 steers and lands the piece, 1 drops loose cells and decides whether a clear follows,
/// 2 removes matched cells wave by wave and scores them, 3 drops pending garbage or an all-clear
/// row, and 4 waits and then calls next_turn. next_turn starts the next piece or goes to phase 3,
/// and when a loss is seen it sets main_type 6 and s.battle_end, after which run takes its
/// end-of-battle branch. Both frames are reached through s.pf, and the damage_* arrays are read and
/// written across frames by panel_break_score, next_damage_slot and the damage helpers, so attacks
/// travel between sides through those arrays. init must run before run or draw, because it
/// allocates pb, next_panel and eai on its first call.
/// </summary>
public class PuzzleFrame : SetVoid
{
  /// <summary>
  /// Player index used for s.pf, input and effect calls; it stays -1 until init assigns 0 or 1.
  /// enemy_num maps any value other than 0 to opponent 0.
  /// </summary>
  public int num = (int) - 1;
  /// <summary>
  /// Grid width and height; pb[x][y] has x below LEFT_MAX and y below TOP_MAX, and y grows
  /// downward, since fall_y + 1 is the row under the piece. area_check, fall_panel_move and the
  /// landing code use the literal bounds 5 and 23, which match these values.
  /// </summary>
  public int LEFT_MAX = (int) 6;
  public int TOP_MAX = (int) 24;
  /// <summary>
  /// Phase 4 waits until main_tm reaches this many ticks before it calls next_turn.
  /// </summary>
  public int next_panel_wait_tm = (int) 8;
  /// <summary>
  /// The fall_wait value that a soft drop sets; fall_panel_move_down only ever lowers fall_wait to
  /// it.
  /// </summary>
  public int one_fall_tm = (int) 3;
  /// <summary>
  /// Divides the 36-pixel row height to give the per-tick easing of fall_dy: 36 / 3 = 12 pixels, so
  /// a one-row step slides into place over 3 ticks.
  /// </summary>
  public int draw_one_fall_tm = (int) 3;
  /// <summary>
  /// init copies this into fall_wait_max, the number of ticks between automatic one-row drops.
  /// </summary>
  public int free_fall_tm = (int) 40;
  /// <summary>
  /// 90 / rotation_tm is the per-tick easing of fall_th: 90 / 9 = 10 degrees, so a quarter turn
  /// settles over 9 ticks.
  /// </summary>
  public int rotation_tm = (int) 9;
  /// <summary>
  /// Copied into the opponent's damage_wait_tm slot whenever garbage is sent, so that slot counts
  /// 60 ticks before next_turn treats it as ready.
  /// </summary>
  public int attack_damage_wait_max = (int) 60;
  public int check_tm_max = (int) 90;
  /// <summary>
  /// Y position of the READY, GO and win logos and of the stars spawned around them.
  /// </summary>
  public int logo_y = (int) 200;
  /// <summary>
  /// normal_score through chain_bonus_mag feed the formula in panel_break_score and the chain_bonus
  /// growth in run's phase 2.
  /// </summary>
  public int normal_score = (int) 500;
  public int length_bonus = (int) 50;
  public int delete_bonus = (int) 25;
  public int sim_bonus = (int) 30;
  public int chain2_bonus = (int) 40;
  public int chain_bonus_mag = (int) 3;
  /// <summary>
  /// ozyama_change divides red_point by red_change to get how many garbage cells to upgrade, and
  /// spends blue_change or gold_change from blue_point or gold_point on each better upgrade.
  /// </summary>
  public int red_change = (int) 1000;
  public int blue_change = (int) 12000;
  public int gold_change = (int) 18000;
  /// <summary>
  /// Points that panel_break_score gives for removing panel types 10, 11 and 12 respectively.
  /// </summary>
  public int red_score = (int) 3000;
  public int blue_score = (int) 6000;
  public int gold_score = (int) 12000;
  /// <summary>
  /// Index 0..15 of the damage slot that attacks from the other side go into; next_damage_slot, run
  /// by the attacker, advances it and wraps 16 to 0.
  /// </summary>
  public int damage_slot = (int) 0;
  public int damage_wait_cancel_wait = (int) - 1;
  /// <summary>
  /// Sixteen damage slots, indexed alike across these arrays. damage_wait_tm counts down to -1 and
  /// stops there; a slot is ready once its wait is -1 or below, and now_damage_clear parks a used
  /// slot at -1000000, which the &gt; -99999 tests skip. damage_fall_num holds the queued garbage
  /// cells of the slot.
  /// </summary>
  public int[] damage_wait_tm = new int[16];
  public int[] damage_fall_num = new int[16];
  /// <summary>
  /// damage_fall_num_memo is the count that damage_draw shows; while damage_fall_no_memo is at
  /// least 0, run zeroes the memo each tick, and now_damage_clear starts that counter at 60.
  /// </summary>
  public int[] damage_fall_num_memo = new int[16];
  public int[] damage_fall_no_memo = new int[16];
  public int[] damage_fall_num_memo2 = new int[16];
  public float[] damage_endress_fall_y = new float[16];
  public EnemyAI eai;
  /// <summary>
  /// Six columns; init fills each one with TOP_MAX PanelBox cells on the first call only.
  /// </summary>
  public PanelBox[][] pb = new PanelBox[][]{null, null, null, null, null, null};
  public int on = (int) 0;
  /// <summary>
  /// Per-column shake state: shake_wait delays the start, shake_tm counts the shake, shake_power
  /// sets its strength and shake_y is the vertical offset that draw adds to each cell of the
  /// column.
  /// </summary>
  public int[] shake_wait = new int[6];
  public int[] shake_tm = new int[6];
  public float[] shake_power = new float[6];
  public float[] shake_y = new float[6];
  /// <summary>
  /// Cells of the falling piece: 0 top-left, 1 top-right, 2 bottom-left and 3 bottom-right, as the
  /// landing code writes them; a value of 0 means that corner is empty, and such a corner neither
  /// blocks movement nor gets placed.
  /// </summary>
  public int[] fall_panel = new int[4];
  /// <summary>
  /// Grows by (chain2 - 1) * chain_bonus_mag at the end of each phase 2 that removed something, and
  /// is added to every scored cell outside game mode 1; for example, chain2 = 3 adds 6.
  /// </summary>
  public int chain_bonus = (int) 0;
  /// <summary>
  /// fall_x and fall_y are the grid cell of the piece's top-left corner; fall_dx and fall_dy are
  /// pixel offsets that run eases back to 0 so that moves slide instead of jumping.
  /// </summary>
  public int fall_x = (int) 0;
  public int fall_y = (int) 0;
  public int fall_dx = (int) 0;
  public int fall_dy = (int) 0;
  public int d_rotation = (int) 0;
  /// <summary>
  /// Rotation angle offset for drawing: set to ±90 by a rotation and eased to 0 by run.
  /// </summary>
  public int fall_th = (int) 0;
  /// <summary>
  /// fall_wait counts down each tick of phase 0 and triggers a drop or landing test at 0; it is
  /// refilled from fall_wait_max. While fall_speed_wait is 0 or more, each test forces fall_wait to
  /// 40 instead.
  /// </summary>
  public int fall_wait = (int) 0;
  public int fall_wait_max = (int) 0;
  public int fall_speed_wait = (int) 0;
  /// <summary>
  /// Queue of pieces, four cells each. fall_create takes slot 1 as the new piece and shifts every
  /// slot down by one, so slot 0 then holds the current piece and slot 8 is zeroed.
  /// </summary>
  public int[][] next_panel = new int[9][]{null, null, null, null, null, null, null, null, null};
  /// <summary>
  /// Ticks since the last fall_create; for the first 30 ticks draw uses it to slide the queue
  /// images into place.
  /// </summary>
  public int next_panel_slip_tm = (int) 0;
  /// <summary>
  /// main_type is the phase and main_tm the tick within it. Every phase change sets main_tm to -1,
  /// and the increment at the end of run makes the first tick of the new phase read 0.
  /// </summary>
  public int main_type = (int) 0;
  public int main_tm = (int) 0;
  /// <summary>
  /// Set by break_start when MENU is pressed in phase 0. While it is 1, landed and falling cells
  /// get panel_start_point = 1, which is what start_check and break_check look for.
  /// </summary>
  private int break_on = (int) 0;
  /// <summary>
  /// break_max is the deepest wave number that break_check assigned; break_num is the wave that
  /// phase 2 removes next.
  /// </summary>
  public int break_max = (int) 0;
  public int break_num = (int) 0;
  /// <summary>
  /// Running index passed to s.gm.tumo_box, so each new queue slot takes the next entry.
  /// </summary>
  public int tumo_count = (int) 0;
  public int all_score = (int) 0;
  public int[] voice_slot_dir = new int[]{0, 0, 0};
  /// <summary>
  /// Attack points per garbage cell: panel_break_score sends attack_score / 1000 cells and keeps
  /// the remainder.
  /// </summary>
  public int damage_div = (int) 1000;
  public int damage_mag = (int) 1;
  public int attack_voice_slot = (int) 0;
  public int attack_voice2_slot = (int) 0;
  public int damage_voice_slot = (int) 0;
  /// <summary>
  /// chain counts removal waves within the turn, chain2 counts successful clear rounds within the
  /// turn, and delete_num counts cells removed; all three feed panel_break_score and are reset by
  /// next_turn and by the MENU break.
  /// </summary>
  public int chain = (int) 0;
  public int score = (int) 0;
  public int score_atk = (int) 0;
  public int score_atk2 = (int) 0;
  public int chain2 = (int) 0;
  public int delete_num = (int) 0;
  /// <summary>
  /// Garbage count that phase 3 records for voice choices; phase 3 adds 1000 once the damage voice
  /// is done, and phase 4 acts only on values of 1000 or more.
  /// </summary>
  public int ozyama_voice_memo = (int) 0;
  public int menu_cursor = (int) 0;
  public int menu_cursor_decide = (int) 0;
  /// <summary>
  /// Attack points not yet turned into garbage; the remainder below damage_div carries over to the
  /// next scored cell.
  /// </summary>
  public int attack_score = (int) 0;
  /// <summary>
  /// Set to 1 by any scoring; next_turn_wait_set then advances the opponent's damage slot once and
  /// clears the flag.
  /// </summary>
  public int attack_flag = (int) 0;
  public int attack_damage_wait = (int) 0;
  /// <summary>
  /// Longest fall time returned by panel_all_fall; phases 1 and 3 shift their later checks by this
  /// many ticks so they happen after the cells land.
  /// </summary>
  public int next_wait_tm = (int) 0;
  /// <summary>
  /// start_tm is 0 or more during the press-any-key screen and -2 afterwards. ready_tm counts the
  /// READY/GO sequence and becomes -1 once play is live.
  /// </summary>
  public int ready_tm = (int) 0;
  public int start_tm = (int) 0;
  public int clear_flag = (int) 0;
  public int initflag = (int) 0;
  public int ozyama_check = (int) 0;
  /// <summary>
  /// -1 while idle; once it is 0 or more, run counts it up in the end-of-battle branch, side 0
  /// calls battle_reset at 30, and draw fades the field with it.
  /// </summary>
  public int battle_end_clear_tm = (int) 0;
  /// <summary>
  /// Points that ozyama_change spends: red_point sets how many garbage cells are upgraded, and
  /// blue_point and gold_point pay for the blue and gold upgrades.
  /// </summary>
  public int red_point = (int) 0;
  public int blue_point = (int) 0;
  public int gold_point = (int) 0;
  public int color_max = (int) 0;
  /// <summary>
  /// Minimum connected same-type group size that break_check needs before a start-point cell begins
  /// a clear.
  /// </summary>
  public int need_chain = (int) 5;
  public int cpu_type = (int) 0;
  public int cpu_level = (int) 0;
  public int chara_type = (int) 0;
  /// <summary>
  /// Each of these voice flags allows its voice once per init.
  /// </summary>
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
  /// <summary>
  /// Called once per match for side num1. The first call allocates the grid, queue and eai; every
  /// call then resets counters, damage slots and cells, builds the piece sequence and spawns the
  /// first piece.
  /// </summary>
  public void init(int num1)
  {
    this.on = (int) 1;
    this.num = num1;
    this.puzzle_ozyama_fall_post = (int) 0;
    this.turn = (int) 0;
    // Allocation happens only on the first call, so later calls reuse the same PanelBox objects
    // and only re-init them below; set is handed the shared references before each cell's init.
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
      // Nine queue slots are allocated, but the reset loop below clears only 0..7; fall_create
      // zeroes slot 8 after every shift.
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
    // Starting at 100000 keeps these counters positive even when voice_slot_dir makes each play a
    // net step of -1, so the % 5 and % 3 in run stay non-negative.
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
    // These placeholders last only until fall_create at the end of init, which sets fall_x = 2,
    // fall_y = 11 and fall_wait from fall_wait_max.
    this.fall_y = (int) - 50000;
    this.fall_wait = (int) 9999;
    this.damage_slot = (int) 0;
    // Every damage slot starts empty with wait -1, and damage_endress_fall_y starts at 1600.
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
    // Editor preset for side 0: start_tm and ready_tm of -2 skip the press-key screen and the
    // READY countdown, and fixed panel types are written into column 5 and the bottom row.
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
    // color_max is set only for a CPU frame; otherwise its earlier value stays.
    if (this.cpu_type != (int) 0)
      this.color_max = (int) 4;
    // tumo_make runs before fall_create, because fall_create fills the queue through
    // s.gm.tumo_box.
    this.s.gm.tumo_make(num1);
    this.fall_create();
  }
  /// <summary>
  /// Returns 1 if rinput mode 1 gives nonzero for any input type 0 through 12 of this player,
  /// otherwise 0; all thirteen are read, with no early exit.
  /// </summary>
  public int all_input_read()
  {
    int pressed = 0;
    for (int input_type = 0; input_type <= 12; ++input_type)
    {
      if (this.input.rinput(1, input_type, this.num) != 0)
        pressed = 1;
    }
    return pressed;
  }
  /// <summary>
  /// Turns on break mode. Outside a finished battle it also creates the magic circle effect, whose
  /// index run uses to keep the effect over the falling piece.
  /// </summary>
  public void break_start()
  {
    this.break_on = 1;
    if (this.s.battle_end == 0)
    {
      this.magic_circle_link = this.s.efg.create(0, 0, this.s.efg.MAGIC_CIRCLE, this.num, 0);
      this.s.so.se_play(this.s.so.FALL_PANEL_SET);
    }
  }
  /// <summary>
  /// One tick of this side: start screen, READY countdown, then the phase machine while
  /// s.battle_end is 0, or the end-of-battle branch otherwise. The editor toggle at the end runs
  /// even while on is 0.
  /// </summary>
  public void run()
  {
    // When s.tm reaches 2, editor_on 2 is cleared, so the preset layout that init wrote stays but
    // the main loop is no longer held off.
    if (this.s.tm == 2 && this.s.editor_on == 2)
      this.s.editor_on = 0;
    if (this.s.editor_on == 0 && this.on != 0)
    {
      // Start screen: side 0 starts the battle music at start_tm 0 unless BATTLE_1 is already
      // playing. start_tm then waits at 1 until any key or the CPU flag, and after that counts up
      // from 2.
      if (this.input.input_wait <= 0 && this.start_tm >= 0)
      {
        if (this.num == 0 && this.start_tm == 0)
        {
          if (this.s.so.now_play != this.s.so.BATTLE_1)
          {
            this.s.so.bgm_stop();
            if (this.s.game_mode() != 1)
              this.s.so.bgm_load2_streaming(this.s.so.BATTLE_1, 0);
            if (this.s.game_mode() == 1)
              this.s.so.bgm_load2_streaming(this.s.so.ENDLESS_1, 0);
            this.s.so.bgm_wait_play2(0, 60);
          }
          this.start_tm = 1;
        }
        if (this.start_tm <= 1 && (this.all_input_read() == 1 || this.s.cpu_flag1 >= 1 && this.num == 0 || this.s.cpu_flag2 >= 1 && this.num == 1))
          this.start_tm = 2;
        if (this.start_tm >= 2)
          this.start_tm += 1;
        // With one player, side 0 leaves the start screen once it reaches 32. With two, both must
        // reach 32, so the faster side keeps counting until the other catches up, and then both
        // are set to -2.
        if (this.s.player_num() == 1 && this.s.pf[0].start_tm >= 32)
          this.s.pf[0].start_tm = -2;
        if (this.s.player_num() == 2 && this.s.pf[0].start_tm >= 32 && this.s.pf[1].start_tm >= 32)
        {
          this.s.pf[0].start_tm = -2;
          this.s.pf[1].start_tm = -2;
        }
      }
      // START on side 0 opens the pause message in any phase, including the start screen.
      if (this.num == 0 && this.input.rinput(1, this.input.START, this.num) == 1)
        this.s.meg.create(0, 0, this.s.meg.PAUSE, this.num);
      if (this.start_tm <= -1)
      {
        // READY at tick 20, GO at 90. At 90 ready_tm is set to -2 and then incremented to -1, so
        // the block below starts gameplay on the same tick the GO logo appears.
        if (this.ready_tm >= 0)
        {
          int px1 = this.call_x() + 108;
          int py1 = this.logo_y;
          if (this.s.gametype == 1)
            this.eai.run();
          if (this.ready_tm == 20)
          {
            this.s.pc.endress_reset();
            this.s.efg.create(px1, py1, this.s.efg.READY_LOGO, this.num, 0);
            this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_READY);
          }
          if (this.ready_tm == 90)
            this.s.efg.create(px1, py1, this.s.efg.GO_LOGO, this.num, 0);
          if (this.ready_tm >= 90)
            this.ready_tm = -2;
          ++this.ready_tm;
        }
        if (this.ready_tm <= -1)
        {
          if (this.s.battle_end == 0)
          {
            // Only side 0 advances the shared frame counters, so two frames don't count each tick
            // twice.
            if (this.num == 0)
            {
              ++this.s.frame_count;
              ++this.s.pc.battle_all_frame;
            }
            // MENU starts a break only in phase 0 with no break active, and it zeroes the chain
            // counters so the break's scoring starts fresh.
            if (this.input.rinput(1, this.input.MENU, this.num) == 1 && this.break_on == 0 && this.main_type == 0)
            {
              this.break_start();
              this.chain = 0;
              this.score = 0;
              this.score_atk = 0;
              this.chain2 = 0;
              this.delete_num = 0;
            }
            if (this.damage_wait_cancel_wait >= 0)
              --this.damage_wait_cancel_wait;
            // Each counting slot steps down until -1 and then stops, since only values of 0 or
            // more are decremented; parked slots at -1000000 are left alone.
            for (int index = 0; index < 16; ++index)
            {
              if (this.damage_wait_tm[index] >= 0)
                --this.damage_wait_tm[index];
            }
            // shake_wait counts down and at 0 starts shake_tm. Strength is shake_power - shake_tm
            // / 3 with integer division on shake_tm; for shake_power 9, power is 9 at tm 0 and
            // reaches 0 at tm 27, which zeroes shake_y and sets tm to -2, and the ++ then leaves
            // it idle at -1.
            for (int index = 0; index < this.LEFT_MAX; ++index)
            {
              if (this.shake_wait[index] >= 0)
              {
                if (this.shake_wait[index] == 0)
                  this.shake_tm[index] = 0;
                --this.shake_wait[index];
              }
              if (this.shake_tm[index] >= 0)
              {
                float power = this.shake_power[index] - this.shake_tm[index] / 3;
                this.shake_y[index] = this.m.cos_r(power, this.shake_tm[index] * 64);
                if (power <= 0)
                {
                  this.shake_y[index] = 0;
                  this.shake_tm[index] = -2;
                }
                ++this.shake_tm[index];
              }
            }
            // Eases fall_th back toward 0 by 90 / rotation_tm = 10 per tick and snaps the last
            // part; a -90 from a rotation settles in 9 ticks.
            int th_step = 90 / this.rotation_tm;
            if (this.fall_th > th_step)
              this.fall_th -= th_step;
            else if (this.fall_th < -th_step)
              this.fall_th += th_step;
            else
              this.fall_th = 0;
            ++this.next_panel_slip_tm;
            // A column move adds ±36 to fall_dx, so easing 9 per tick slides the piece across in 4
            // ticks.
            int dx_step = 9;
            if (this.fall_dx >= dx_step)
              this.fall_dx -= dx_step;
            else if (this.fall_dx <= -dx_step)
              this.fall_dx += dx_step;
            else
              this.fall_dx = 0;
            // A row drop sets fall_dy to -36, and steps of 36 / draw_one_fall_tm = 12 bring it
            // back in 3 ticks.
            int dy_step = 36 / this.draw_one_fall_tm;
            if (this.fall_dy >= dy_step)
              this.fall_dy -= dy_step;
            else if (this.fall_dy <= -dy_step)
              this.fall_dy += dy_step;
            else
              this.fall_dy = 0;
            for (int px = 0; px < this.LEFT_MAX; ++px)
            {
              for (int py = 0; py < this.TOP_MAX; ++py)
                this.pb[px][py].run();
            }
            // The magic circle follows the piece only while its type4 is 0; landing sets type4 to
            // 1 and drops the link. Its position uses the same 36-pixel grid, the +18 left margin
            // and the -414 top offset as panel_drawpoint.
            if (this.magic_circle_link >= 0 && this.s.efg.ef[this.magic_circle_link].type4 == 0)
            {
              int side_x = 0;
              if (this.s.player_num() == 1)
                side_x = 192;
              if (this.num == 1)
                side_x = 384;
              this.s.efg.ef[this.magic_circle_link].x = (this.fall_x + 1) * 36 + this.fall_dx + 18 + side_x;
              this.s.efg.ef[this.magic_circle_link].y = (this.fall_y + 1) * 36 + this.fall_dy - 414;
            }
            // Each tick damage_fall_no_memo steps down; while it is 0 or more, the display memo of
            // that slot is held at 0, which lasts 60 ticks after now_damage_clear.
            for (int index = 0; index < 16; ++index)
            {
              --this.s.pf[this.num].damage_fall_no_memo[index];
              if (this.s.pf[this.num].damage_fall_no_memo[index] >= 0)
                this.s.pf[this.num].damage_fall_num_memo[index] = 0;
            }
            if (this.main_type == 0)
            {
              // A fresh press (mode 1) moves once. When the held count from mode 2 reaches 10, the
              // code moves and subtracts 5 from key_push_tm, so a held key moves again every 5
              // ticks after the first 10.
              for (int index = 0; index <= 1; ++index)
              {
                int repeat_start = 10;
                int repeat_step = 5;
                int move = 0;
                int input_type = 0;
                if (index == 0)
                  input_type = this.input.LEFT;
                if (index == 1)
                  input_type = this.input.RIGHT;
                if (this.input.rinput(1, input_type, this.num) != 0)
                  move = 1;
                if (this.input.rinput(2, input_type, this.num) >= repeat_start)
                {
                  move = 1;
                  this.input.key_push_tm[input_type][this.num] -= repeat_step;
                }
                if (move == 1)
                {
                  if (input_type == this.input.LEFT)
                    this.fall_panel_move(-1);
                  if (input_type == this.input.RIGHT)
                    this.fall_panel_move(1);
                }
              }
              // DOWN is read in mode 0 and only shortens fall_wait through fall_panel_move_down.
              if (this.input.rinput(0, this.input.DOWN, this.num) != 0)
                this.fall_panel_move_down();
              // DECIDE and CANCEL turn in opposite directions, and a nonzero s.pc.rote_save for
              // this player swaps which is which.
              if (this.input.rinput(1, this.input.DECIDE, this.num) != 0)
              {
                if (this.s.pc.rote_save[this.num] == 0)
                  this.fall_panel_rotation(-1);
                else
                  this.fall_panel_rotation(1);
              }
              if (this.input.rinput(1, this.input.CANCEL, this.num) != 0)
              {
                if (this.s.pc.rote_save[this.num] == 0)
                  this.fall_panel_rotation(1);
                else
                  this.fall_panel_rotation(-1);
              }
              // When fall_wait runs out, each non-empty piece corner tests the grid cell under it
              // with s.gm.panel_check: corner 0 tests (x, y+1), corner 1 tests (x+1, y+1), corner
              // 2 tests (x, y+2) and corner 3 tests (x+1, y+2). Any 1 from a non-empty corner
              // lands the piece; empty corners never block it.
              --this.fall_wait;
              if (this.fall_wait <= 0)
              {
                int landed = 0;
                if (this.s.gm.panel_check(this.fall_x, this.fall_y + 1, this.num) == 1 && this.fall_panel_space_check(0) == 0 || this.s.gm.panel_check(this.fall_x + 1, this.fall_y + 1, this.num) == 1 && this.fall_panel_space_check(1) == 0 || this.s.gm.panel_check(this.fall_x, this.fall_y + 2, this.num) == 1 && this.fall_panel_space_check(2) == 0 || this.s.gm.panel_check(this.fall_x + 1, this.fall_y + 2, this.num) == 1 && this.fall_panel_space_check(3) == 0)
                  landed = 1;
                // Moving down one row sets fall_dy to -36, so the piece is drawn at the old row
                // first and slides down.
                if (landed == 0)
                {
                  ++this.fall_y;
                  this.fall_dy -= 36;
                  this.fall_wait = this.fall_wait_max;
                }
                // While fall_speed_wait is 0 or more it overrides the refilled wait with 40 and
                // counts down; init sets it to -1, so normally this does nothing.
                if (this.fall_speed_wait >= 0)
                {
                  --this.fall_speed_wait;
                  this.fall_wait = 40;
                }
                // Only non-empty corners are written into the grid; in break mode each one also
                // gets panel_start_point = 1 so break_check can start a clear from it. A sound
                // plays per placed corner.
                if (landed == 1)
                {
                  if (this.fall_panel_space_check(0) == 0)
                  {
                    this.pb[this.fall_x][this.fall_y].panel_type = this.fall_panel[0];
                    if (this.break_on == 1)
                      this.pb[this.fall_x][this.fall_y].panel_start_point = 1;
                    this.s.so.se_play(this.s.so.PANEL_PUT + this.s.gm.color_panel_se_num(this.fall_panel[0]));
                  }
                  if (this.fall_panel_space_check(1) == 0)
                  {
                    this.pb[this.fall_x + 1][this.fall_y].panel_type = this.fall_panel[1];
                    if (this.break_on == 1)
                      this.pb[this.fall_x + 1][this.fall_y].panel_start_point = 1;
                    this.s.so.se_play(this.s.so.PANEL_PUT + this.s.gm.color_panel_se_num(this.fall_panel[1]));
                  }
                  if (this.fall_panel_space_check(2) == 0)
                  {
                    this.pb[this.fall_x][this.fall_y + 1].panel_type = this.fall_panel[2];
                    if (this.break_on == 1)
                      this.pb[this.fall_x][this.fall_y + 1].panel_start_point = 1;
                    this.s.so.se_play(this.s.so.PANEL_PUT + this.s.gm.color_panel_se_num(this.fall_panel[2]));
                  }
                  if (this.fall_panel_space_check(3) == 0)
                  {
                    this.pb[this.fall_x + 1][this.fall_y + 1].panel_type = this.fall_panel[3];
                    if (this.break_on == 1)
                      this.pb[this.fall_x + 1][this.fall_y + 1].panel_start_point = 1;
                    this.s.so.se_play(this.s.so.PANEL_PUT + this.s.gm.color_panel_se_num(this.fall_panel[3]));
                  }
                  // After the piece is placed, the magic circle is released and fall_all_check
                  // switches to phase 1.
                  if (this.magic_circle_link >= 0 && this.s.efg.ef[this.magic_circle_link].type4 == 0)
                    this.s.efg.ef[this.magic_circle_link].type4 = 1;
                  this.magic_circle_link = -1;
                  this.fall_all_check();
                }
              }
            }
            // Phase 1: at tick 0 loose cells drop and next_wait_tm gets the longest fall. At 2 +
            // next_wait_tm a remaining start point leads to phase 2 and counts one more chain2;
            // otherwise break mode ends. At 4 + next_wait_tm, with no break active, the turn ends.
            // For example, a longest fall of 12 ticks puts the check at tick 14 and the turn end
            // at 16.
            if (this.main_type == 1)
            {
              if (this.main_tm == 0)
                this.next_wait_tm = this.panel_all_fall();
              if (this.main_tm == 2 + this.next_wait_tm)
              {
                if (this.start_check() == 1)
                {
                  this.main_type = 2;
                  this.main_tm = -1;
                  ++this.chain2;
                }
                else if (this.break_on == 1)
                  this.break_on = 0;
              }
              if (this.main_tm == 4 + this.next_wait_tm)
              {
                if (this.break_on == 0)
                  this.next_turn_wait_set();
                else
                {
                  this.main_type = 2;
                  this.main_tm = -1;
                }
              }
            }
            // Phase 2: at tick 1 break_check numbers the waves. Wave n is removed at tick 10n - 1
            // while that tick is at most 3 + break_max * 10, and the phase ends at 5 + break_max *
            // 10; for break_max 3, removals happen at 9, 19 and 29 and phase 1 resumes at 35.
            if (this.main_type == 2)
            {
              if (this.main_tm == 1)
              {
                this.break_num = 1;
                this.break_check(10);
              }
              // clear_flag was set by the removal at tick 9, so this voice plays only when the
              // first wave removed something.
              if (this.main_tm == 10 && this.clear_flag >= 1)
              {
                // chain2 1 cycles through five attack voices and chain2 2 through three finish
                // voices; each counter steps +1, or a net -1 when its voice_slot_dir entry is 1.
                // chain2 3 and 4 use fixed choices, and from 5 on odd and even values alternate
                // between the two voice sets.
                if (this.chain2 >= 1)
                {
                  if (this.chain2 == 1)
                  {
                    this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_ATTACK + this.attack_voice_slot % 5);
                    ++this.attack_voice_slot;
                    if (this.voice_slot_dir[0] == 1)
                      this.attack_voice_slot -= 2;
                  }
                  if (this.chain2 == 2)
                  {
                    this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_ATTACK_FINISH + this.attack_voice2_slot % 3);
                    ++this.attack_voice2_slot;
                    if (this.voice_slot_dir[1] == 1)
                      this.attack_voice2_slot -= 2;
                  }
                  if (this.chain2 == 3)
                    this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_ATTACK_FINISH + 3 + this.m.rand(1));
                  if (this.chain2 == 4)
                    this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_ATTACK + 5);
                  if (this.chain2 >= 5 && this.chain2 % 2 == 1)
                    this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_ATTACK + this.m.rand(5));
                  if (this.chain2 >= 6 && this.chain2 % 2 == 0)
                    this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_ATTACK_FINISH + this.m.rand(4));
                }
              }
              if (this.main_tm >= 3 && this.main_tm <= 3 + this.break_max * 10 && this.main_tm % 10 == 9)
              {
                // Each cell whose panel_break equals break_num is scored and emptied. Its four
                // neighbours are scored as garbage and emptied when panel_type_check returns 1 or
                // 2, and a neighbour of type 15 to 18 runs clear_break with type - 15. Scoring
                // happens before the cell is zeroed because panel_break_score reads the type.
                int sim_num = 0;
                for (int px = 0; px < this.LEFT_MAX; ++px)
                {
                  for (int py = 0; py < this.TOP_MAX; ++py)
                  {
                    if (this.pb[px][py].panel_break == this.break_num)
                    {
                      this.clear_flag = 1;
                      // sim_num counts cells removed in this same tick; it feeds the simultaneous
                      // bonus in panel_break_score.
                      ++sim_num;
                      ++this.delete_num;
                      for (int dir = 0; dir <= 3; ++dir)
                      {
                        int x = px;
                        int y = py;
                        if (dir == 0)
                          --x;
                        if (dir == 1)
                          ++x;
                        if (dir == 2)
                          --y;
                        if (dir == 3)
                          ++y;
                        if (this.area_check(x, y) == 1)
                        {
                          if (this.pb[x][y].panel_type_check() == 1 || this.pb[x][y].panel_type_check() == 2)
                          {
                            this.panel_break_score(sim_num, x, y, 1);
                            this.pb[x][y].panel_type = 0;
                            this.s.so.se_play(this.s.so.OZYAMA_DELETE);
                          }
                          if (this.pb[x][y].panel_type >= 15 && this.pb[x][y].panel_type <= 18)
                          {
                            this.panel_break_score(0, x, y, 1);
                            this.clear_break(this.pb[x][y].panel_type - 15);
                            this.pb[x][y].panel_type = 0;
                          }
                        }
                      }
                      this.panel_break_score(sim_num, px, py, 0);
                      this.pb[px][py].panel_break = 0;
                      this.pb[px][py].panel_type = 0;
                    }
                  }
                }
                // chain and break_num advance every wave tick, even when no cell matched the
                // current wave.
                ++this.chain;
                ++this.break_num;
              }
              // When the last wave is done, phase 1 runs again so the remaining cells fall and
              // start_check can continue the chain. The piece is moved far off-grid so it is
              // neither drawn on the field nor tested.
              if (this.main_tm == 5 + this.break_max * 10)
              {
                this.main_type = 1;
                this.main_tm = -1;
                if (this.clear_flag >= 1)
                  this.chain_bonus += (this.chain2 - 1) * this.chain_bonus_mag;
                this.clear_flag = 0;
                this.fall_y = -500000;
              }
            }
            // Phase 3 at tick 3 ends break mode. An empty grid gets row 10 filled with type 11 at
            // columns 0 and 5 and type 10 at columns 1 to 4, plus the CLEAR_BONUS effect;
            // otherwise the pending garbage is placed.
            if (this.main_type == 3)
            {
              if (this.main_tm == 3)
              {
                this.break_on = 0;
                if (this.all_clear_check() == 1)
                {
                  this.ozyama_voice_memo = 0;
                  if (this.all_clear_check() == 1)
                  {
                    for (int px = 0; px < this.LEFT_MAX; ++px)
                    {
                      for (int py = 10; py <= 10; ++py)
                      {
                        this.pb[px][py].panel_type = 11;
                        if (px >= 1 && px <= 4)
                          this.pb[px][py].panel_type = 10;
                      }
                    }
                  }
                  this.s.efg.create(this.call_x() + 108, 180, this.s.efg.CLEAR_BONUS, 0, 0);
                }
                else if (this.all_damage_check() >= 1)
                {
                  // fall_num is the garbage in ready slots; it adds fall_num * 1000 to gold_point
                  // and is capped at 72. The fall_num % 6 leftover cells go in row 9 - rows, from
                  // start_x wrapping past column 5. For 14 cells: 2 leftovers in row 7, and full
                  // rows 9 and 10.
                  int fall_num = this.damage_check();
                  this.gold_point += fall_num * 1000;
                  this.ozyama_voice_memo = fall_num;
                  if (fall_num >= 72)
                    fall_num = 72;
                  this.all_damage_num += fall_num;
                  int rest_num = fall_num % 6;
                  int row_num = fall_num / 6;
                  int rest_y = 9 - row_num;
                  int start_x = this.m.rand(5);
                  if (this.s.pazzle_check() == 1)
                    start_x = this.puzzle_ozyama_fall_post % 6;
                  for (int i = start_x; i < start_x + rest_num; ++i)
                  {
                    int px = i % 6;
                    for (int py = rest_y; py < 1 + rest_y; ++py)
                    {
                      if (py >= 0)
                        this.pb[px][py].panel_type = 9;
                    }
                  }
                  // Full rows run from 1 + fill_top to 10, where fill_top = 10 - rows and rows is
                  // capped at 10, so at most rows 1 through 10 are filled; the py >= 0 guard keeps
                  // a negative leftover row from being written.
                  if (fall_num >= 6)
                  {
                    int fill_row_num = fall_num / 6;
                    if (fill_row_num >= 10)
                      fill_row_num = 10;
                    int fill_top = 10 - fill_row_num;
                    for (int px = 0; px < this.LEFT_MAX; ++px)
                    {
                      for (int py = 1 + fill_top; py < fill_row_num + 1 + fill_top; ++py)
                      {
                        if (py >= 0)
                          this.pb[px][py].panel_type = 9;
                      }
                    }
                  }
                  // After placement, ozyama_change upgrades some garbage using red_point before
                  // both sides' red_point is zeroed, and the ready slots are consumed.
                  this.puzzle_ozyama_fall_post += fall_num;
                  this.ozyama_change();
                  // The damage sound depends on the cell count: 1 to 5 plays sound 0, 6 to 17
                  // plays sound 1, and anything else plays sound 2, all after a 30-tick wait.
                  int Bnum = fall_num % 1000;
                  int wait = 30;
                  if (Bnum >= 1 && Bnum < 6)
                    this.s.gm.damage_se_play_wait(0, wait);
                  else if (Bnum >= 6 && Bnum < 18)
                    this.s.gm.damage_se_play_wait(1, wait);
                  else
                    this.s.gm.damage_se_play_wait(2, wait);
                  this.s.pf[0].red_point = 0;
                  this.s.pf[1].red_point = 0;
                  this.now_damage_clear();
                }
              }
              // At tick 5 the placed cells are dropped. The damage voice plays at next_wait_tm -
              // 5, and the cap at 7 + next_wait_tm never lowers it; for a 20-tick fall it plays at
              // tick 15, and adding 1000 to ozyama_voice_memo marks it as done for phase 4.
              if (this.main_tm == 5)
                this.next_wait_tm = this.panel_all_fall();
              int voice_tm = 5 + this.next_wait_tm - 10;
              if (voice_tm > 7 + this.next_wait_tm)
                voice_tm = 7 + this.next_wait_tm;
              if (this.main_tm == voice_tm)
              {
                if (this.ozyama_voice_memo >= 6 && this.ozyama_voice_memo <= 17)
                {
                  this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_DAMAGE + this.damage_voice_slot % 3);
                  ++this.damage_voice_slot;
                  if (this.voice_slot_dir[2] == 1)
                    this.damage_voice_slot -= 2;
                }
                if (this.ozyama_voice_memo >= 18 && this.ozyama_voice_memo <= 999)
                  this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_BIG_DAMAGE + this.m.rand(1));
                if (this.ozyama_voice_memo <= 999)
                  this.ozyama_voice_memo += 1000;
              }
              // Tick 7 + next_wait_tm ends phase 3 and moves to phase 4.
              if (this.main_tm == 7 + this.next_wait_tm)
              {
                this.ozyama_check = 0;
                this.next_turn_wait_set();
              }
            }
            // Phase 4 after next_panel_wait_tm ticks: if phase 3 marked a damage voice, the stored
            // count chooses counter voices. 12 to 23 cells plays COUNTER_1 and 24 or more plays
            // COUNTER_2, each once per init, and only when block_line_color_check returns 1. It
            // then calls next_turn.
            if (this.main_type == 4 && this.main_tm >= this.next_panel_wait_tm)
            {
              if (this.ozyama_voice_memo >= 1000)
              {
                this.ozyama_voice_memo %= 1000;
                if (this.ozyama_voice_memo >= 12 && this.ozyama_voice_memo <= 23 && this.block_line_color_check() == 1 && this.counter1_flag == 0)
                {
                  this.counter1_flag = 1;
                  this.s.gm.chara_voice_play_wait(this.num, this.chara_type, this.s.gm.VOICE_COUNTER_1, 80);
                }
                if (this.ozyama_voice_memo >= 24 && this.block_line_color_check() == 1 && this.counter2_flag == 0)
                {
                  this.counter2_flag = 1;
                  this.s.gm.chara_voice_play_wait(this.num, this.chara_type, this.s.gm.VOICE_COUNTER_2, 80);
                }
                // In two-player games, after 12 or more garbage cells, the opponent's frame may
                // play a voice once per init: VOICE_COUNTER_2 - 1 when the opponent holds 6 or
                // more jewel cells, otherwise VOICE_COUNTER_1 - 1.
                if (this.s.player_num() == 2 && this.sibutoi_flag == 0 && this.m.rand(1) == 0 && this.ozyama_voice_memo >= 12 && this.block_line_color_check() == 1)
                {
                  if (this.ozyama_voice_memo >= 12 && this.s.pf[this.enemy_num()].jwel_num_check() >= 6)
                  {
                    this.sibutoi_flag = 1;
                    this.s.gm.chara_voice_play_wait(this.enemy_num(), this.s.pf[this.enemy_num()].chara_type, this.s.gm.VOICE_COUNTER_2 - 1, 40);
                  }
                  else
                  {
                    this.sibutoi_flag = 1;
                    this.s.gm.chara_voice_play_wait(this.enemy_num(), this.s.pf[this.enemy_num()].chara_type, this.s.gm.VOICE_COUNTER_1 - 1, 40);
                  }
                }
                this.ozyama_voice_memo = 0;
              }
              this.next_turn();
            }
          }
          else
          {
            // End-of-battle branch. In game mode 1, the save runs at tick 3 when
            // hi_score_save_flag is set, and side 0 resets the battle 30 ticks after
            // battle_end_clear_tm starts.
            if (this.s.game_mode() == 1 && this.main_tm == 3 && this.s.pc.hi_score_save_flag == 1)
              this.s.save.filesave();
            if (this.battle_end_clear_tm >= 0)
              ++this.battle_end_clear_tm;
            if (this.battle_end_clear_tm == 30)
            {
              this.battle_end_clear_tm = -1;
              if (this.num == 0)
                this.s.gm.battle_reset();
            }
            // battle_end holds the losing side + 1, so the side that doesn't match it plays a win
            // voice at tick 10, and the losing side plays a lose voice at tick 30.
            if (this.s.battle_end != this.num + 1)
            {
              if (this.main_tm == 10)
                this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_WIN + this.m.rand(3));
            }
            else if (this.main_tm == 30)
              this.s.gm.chara_voice_play(this.num, this.chara_type, this.s.gm.VOICE_LOSE + this.m.rand(3));
            if (this.main_tm == 20)
              this.s.so.se_play(this.s.so.WIN_LOGO);
            // From tick 20, until the clear countdown starts, the winner spawns one star per tick
            // around its logo, since main_tm % 1 is always 0. A game-mode-1 high score adds one
            // star every other tick at y 236.
            if (this.main_tm >= 20 && this.battle_end_clear_tm < 0)
            {
              int px3 = this.call_x() + 108;
              if (this.s.battle_end != this.num + 1 && this.main_tm % 1 == 0)
              {
                for (int star_num = 1, i = 0; i < star_num; ++i)
                {
                  int d = this.m.rand(360);
                  float p_sx = px3 + this.m.cos_r(10, d);
                  float p_sy = this.logo_y + this.m.sin_r(10, d);
                  int elink = this.s.efg.create(p_sx, p_sy, this.s.efg.STAR_EXPLODE_S3, 2, 0);
                  this.s.efg.ef[elink].th = d;
                  this.s.efg.ef[elink].sp = 1 + this.m.rand(4f);
                }
              }
              if (this.s.game_mode() == 1 && this.s.pc.hi_score_save_flag == 1 && this.main_tm % 2 == 0)
              {
                for (int star_num = 1, i = 0; i < star_num; ++i)
                {
                  int d = this.m.rand(360);
                  float p_sx = px3 + this.m.cos_r(10, d);
                  float p_sy = 236 + this.m.sin_r(10, d);
                  int elink = this.s.efg.create(p_sx, p_sy, this.s.efg.STAR_EXPLODE_S3, 2, 0);
                  this.s.efg.ef[elink].th = d;
                  this.s.efg.ef[elink].sp = 1 + this.m.rand(4f);
                }
              }
            }
            // The losing side's field collapses from the middle out: columns 2 and 3 at tick 1,
            // columns 1 and 4 at tick 4, and columns 0 and 5 at tick 7. Each non-empty cell leaves
            // a FAKE_BLOCK_3 effect tagged px * 100 + py before the cell is emptied.
            if (this.num == this.s.battle_end - 1)
            {
              if (this.main_tm == 1)
                this.s.so.se_play(this.s.so.LOSE_FALL_PANEL);
              for (int px = 0; px < this.LEFT_MAX; ++px)
              {
                if (this.main_tm == 1 && (px == 2 || px == 3) || this.main_tm == 4 && (px == 1 || px == 4) || this.main_tm == 7 && (px == 0 || px == 5))
                {
                  for (int py = this.TOP_MAX - 1; py >= 0; --py)
                  {
                    if (this.pb[px][py].panel_type >= 1)
                    {
                      this.pb[px][py].panel_fall_height = 0;
                      int draw_x = this.panel_drawpoint(px, py, 0) + 16;
                      int draw_y = this.panel_drawpoint(px, py, 1) + 16;
                      int type = this.pb[px][py].panel_type;
                      int cell = px * 100 + py;
                      int elink = this.s.efg.create(draw_x + 4 - 20, draw_y + 4 - 20 + 1, this.s.efg.FAKE_BLOCK_3, type, cell);
                      this.s.efg.ef[elink].free[0] = 999999;
                    }
                    this.pb[px][py].panel_type = 0;
                  }
                }
              }
            }
            // After s.lose_next_tm, DECIDE locks the menu choice and CANCEL unlocks it; UP or DOWN
            // toggles menu_cursor between 0 and 1 only while it is unlocked.
            if (this.main_tm >= this.s.lose_next_tm)
            {
              if (this.input.rinput(1, this.input.DECIDE, this.num) != 0)
              {
                this.menu_cursor_decide = 1;
                this.s.meg.cur_decide_se();
              }
              if (this.input.rinput(1, this.input.CANCEL, this.num) != 0)
              {
                this.menu_cursor_decide = 0;
                this.s.meg.cur_cancel_se();
              }
              if (this.menu_cursor_decide == 0 && (this.input.rinput(1, this.input.UP, this.num) != 0 || this.input.rinput(1, this.input.DOWN, this.num) != 0))
              {
                this.s.so.se_play(this.s.so.CURSOR_MOVE);
                if (this.menu_cursor == 0)
                  this.menu_cursor = 1;
                else
                  this.menu_cursor = 0;
              }
            }
          }
        }
      }
      // main_tm advances on every tick while the loop is active, including the start and ready
      // screens, so phase timings count from the -1 that each phase change sets.
      ++this.main_tm;
    }
    // SUPPORT while s.ed.on is set zeroes its key box so the same press isn't read again, turns
    // editor_on to 1 and re-inits side 0. Because editor_on is 1 rather than 2, init skips its
    // preset layout; start_tm 30 then leaves the start screen after two more counts.
    if (this.s.ed.on != 0 && this.input.rinput(1, this.input.SUPPORT) != 0)
    {
      this.input.key_on_box[this.input.SUPPORT][0] = 0;
      this.s.editor_on = 1;
      this.s.pf[0].init(0);
      this.s.pf[0].start_tm = 30;
      this.s.ed.panel_copy_return();
    }
  }
  /// <summary>
  /// Removes every cell of one class across the whole grid, scoring each one as garbage.
  /// </summary>
  public void clear_break(int clear_type)
  {
    for (int px = 0; px < this.LEFT_MAX; ++px)
    {
      for (int py = 0; py < this.TOP_MAX; ++py)
      {
        // clear_type selects the kind to clear: 0 for type 13, 1 for type 14, 2 for any 100-199 type, 3
        // for garbage type 9.
        if (this.pb[px][py].panel_type == 13 && clear_type == 0 || this.pb[px][py].panel_type == 14 && clear_type == 1 || this.pb[px][py].panel_type / 100 == 1 && clear_type == 2 || this.pb[px][py].panel_type == 9 && clear_type == 3)
        {
          this.panel_break_score(0, px, py, 1);
          this.pb[px][py].panel_type = 0;
        }
      }
    }
  }
  /// <summary>
  /// Returns 1 for side 0 and 0 otherwise, so num -1 also maps to 0.
  /// </summary>
  public int enemy_num()
  {
    int enemy = 0;
    if (this.num == 0)
      enemy = 1;
    return enemy;
  }
  /// <summary>
  /// Advances damage_slot on every frame index 0..1 except this side's, wrapping 16 to 0, so the
  /// next attack goes into a fresh slot with its own timer.
  /// </summary>
  public void next_damage_slot()
  {
    for (int index = 0; index <= 1; ++index)
    {
      if (index != this.num)
      {
        ++this.s.pf[index].damage_slot;
        if (this.s.pf[index].damage_slot >= 16)
          this.s.pf[index].damage_slot = 0;
      }
    }
  }
  /// <summary>
  /// Upgrades garbage cells (type 9) into jewels. jewel_num = red_point / red_change, so 3500 red
  /// points upgrade up to 3 cells. Positions are stored as px * 100 + py, which is unique because
  /// py is below 100, then mixed with cell_num * 8 swaps at indices from this.m.rand.
  /// </summary>
  public void ozyama_change()
  {
    int jewel_num = this.red_point / this.red_change;
    int[] cells = new int[256];
    for (int index = 0; index < 256; ++index)
      cells[index] = 0;
    int cell_num = 0;
    for (int px = 0; px < this.LEFT_MAX; ++px)
    {
      for (int py = 0; py < this.TOP_MAX; ++py)
      {
        if (this.pb[px][py].panel_type == 9)
        {
          cells[cell_num] = px * 100 + py;
          ++cell_num;
        }
      }
    }
    for (int i = 0; i < cell_num * 8; ++i)
    {
      int a = this.m.rand(cell_num);
      int b = this.m.rand(cell_num);
      int swap = cells[a];
      cells[a] = cells[b];
      cells[b] = swap;
    }
    for (int i = 0; i < cell_num; ++i)
    {
      int px = cells[i] / 100;
      int py = cells[i] % 100;
      // A cell is upgraded only if fring_check finds an empty cell under it. It becomes type 10,
      // or 11 when blue_point covers blue_change, or else 12 when gold_point covers gold_change;
      // blue is tried first, and each upgrade spends from its pool.
      if (this.pb[px][py].panel_type == 9 && jewel_num >= 1 && this.fring_check(px, py) == 1)
      {
        this.pb[px][py].panel_type = 10;
        if (this.blue_point / this.blue_change >= 1)
        {
          this.blue_point -= this.blue_change;
          this.pb[px][py].panel_type = 11;
        }
        else if (this.gold_point / this.gold_change >= 1)
        {
          this.gold_point -= this.gold_change;
          this.pb[px][py].panel_type = 12;
        }
        // cell_num is increased after an upgrade but the loop keeps iterating over the grown count;
        // entries past the original count are zero and map to cell (0,0).
        ++cell_num;
        --jewel_num;
      }
    }
  }
  /// <summary>
  /// Returns 1 when any cell below (px, py) in the same column is empty.
  /// </summary>
  public int fring_check(int px, int py)
  {
    int empty = 0;
    for (int y = py + 1; y < this.TOP_MAX; ++y)
    {
      if (this.pb[px][y].panel_type == 0)
      {
        empty = 1;
        break;
      }
    }
    return empty;
  }
  /// <summary>
  /// Pixel position of a cell: x = px * 36 + 18 + side_x and y = py * 36 - 414, so row 12 maps to
  /// 18 and row 23 to 414. side_x is 384 for side 1, and a one-player game overrides it with 192.
  /// </summary>
  public int panel_drawpoint(int px, int py, int x0_or_y1)
  {
    int point = 0;
    int side_x = 0;
    if (this.num == 1)
      side_x = 384;
    if (this.s.player_num() == 1)
      side_x = 192;
    int left = 18;
    int top = -414;
    if (x0_or_y1 == 0)
      point = px * 36 + left + side_x;
    else
      point = py * 36 + top;
    return point;
  }
  /// <summary>
  /// Sum of damage_fall_num over slots with at least one cell and a wait of -99999 or more, which
  /// covers both waiting and ready slots but not the parked -1000000 ones.
  /// </summary>
  public int all_damage_check()
  {
    int total = 0;
    for (int index = 0; index < 16; ++index)
    {
      if (this.s.pf[this.num].damage_fall_num[index] >= 1 && this.s.pf[this.num].damage_wait_tm[index] >= -99999)
        total += this.s.pf[this.num].damage_fall_num[index];
    }
    return total;
  }
  /// <summary>
  /// Sum over ready slots only: wait below 0 but above -99999, with at least one cell. damage_check
  /// and phase 3 use it as the garbage to drop now.
  /// </summary>
  public int now_damage()
  {
    int total = 0;
    for (int index = 0; index < 16; ++index)
    {
      if (this.s.pf[this.num].damage_wait_tm[index] > -99999 && this.s.pf[this.num].damage_wait_tm[index] < 0 && this.s.pf[this.num].damage_fall_num[index] >= 1)
        total += this.s.pf[this.num].damage_fall_num[index];
    }
    return total;
  }
  /// <summary>
  /// Sum of the display memo over live slots, waiting or ready, that still hold at least one cell;
  /// damage_draw shows this number.
  /// </summary>
  public int now_damage_memo()
  {
    int total = 0;
    for (int index = 0; index < 16; ++index)
    {
      if (this.s.pf[this.num].damage_wait_tm[index] > -99999 && this.s.pf[this.num].damage_fall_num[index] >= 1)
        total += this.s.pf[this.num].damage_fall_num_memo[index];
    }
    return total;
  }
  /// <summary>
  /// Consumes every ready slot: zeroes its count and memo, parks its wait at -1000000 so no test
  /// counts it again, and starts the 60-tick memo hold that run applies.
  /// </summary>
  public void now_damage_clear()
  {
    for (int index = 0; index < 16; ++index)
    {
      if (this.s.pf[this.num].damage_wait_tm[index] > -99999 && this.s.pf[this.num].damage_wait_tm[index] < 0 && this.s.pf[this.num].damage_fall_num[index] >= 1)
      {
        this.s.pf[this.num].damage_fall_num[index] = 0;
        this.s.pf[this.num].damage_wait_tm[index] = -1000000;
        this.s.pf[this.num].damage_fall_num_memo[index] = 0;
        this.s.pf[this.num].damage_fall_no_memo[index] = 60;
      }
    }
  }
  /// <summary>
  /// Cancels one pending garbage cell, taking it from the lowest-index ready slot first, or from
  /// the lowest-index slot still counting down if none is ready.
  /// </summary>
  public void damage_reduce()
  {
    int found = 0;
    for (int index = 0; index < 16; ++index)
    {
      if (this.s.pf[this.num].damage_wait_tm[index] > -99999 && this.s.pf[this.num].damage_wait_tm[index] < 0 && this.s.pf[this.num].damage_fall_num[index] >= 1)
      {
        found = 1;
        --this.s.pf[this.num].damage_fall_num[index];
        break;
      }
    }
    if (found != 0)
      return;
    for (int index = 0; index < 16; ++index)
    {
      if (this.s.pf[this.num].damage_wait_tm[index] > -99999 && this.s.pf[this.num].damage_wait_tm[index] >= 0 && this.s.pf[this.num].damage_fall_num[index] >= 1)
      {
        found = 1;
        --this.s.pf[this.num].damage_fall_num[index];
        break;
      }
    }
  }
  /// <summary>
  /// Adds add_num to the display memo of the first live slot; the second loop repeats the same test,
  /// so it never finds anything the first missed.
  /// </summary>
  public void damage_memo_add(int add_num)
  {
    int found = 0;
    for (int index = 0; index < 16; ++index)
    {
      if (this.s.pf[this.num].damage_wait_tm[index] > -99999 && this.s.pf[this.num].damage_fall_num[index] >= 1)
      {
        found = 1;
        this.s.pf[this.num].damage_fall_num_memo[index] += add_num;
        break;
      }
    }
    if (found != 0)
      return;
    for (int index = 0; index < 16; ++index)
    {
      if (this.s.pf[this.num].damage_wait_tm[index] > -99999 && this.s.pf[this.num].damage_fall_num[index] >= 1)
      {
        found = 1;
        this.s.pf[this.num].damage_fall_num_memo[index] += add_num;
        break;
      }
    }
  }
  /// <summary>
  /// Scores one removed cell, spawns its effects, and sends attack points as garbage to the
  /// opponent or uses them to cancel this side's pending garbage.
  /// </summary>
  public void panel_break_score(int sim_num, int px, int py, int ozyama_flag)
  {
    int draw_x = this.panel_drawpoint(px, py, 0) + 16;
    int draw_y = this.panel_drawpoint(px, py, 1) + 16;
    int type = this.pb[px][py].panel_type;
    int point = 0;
    if (this.s.game_mode() != 1)
      point += this.chain_bonus;
    // Colour clear: point = chain_bonus (outside mode 1) + 500 + chain * 49 + 25 * (delete_num -
    // 1) + 30 * (sim_num - 1) + 40 * (chain2 - 1) + all_score / 600. With chain 2, delete_num 8,
    // sim_num 3, chain2 2 and no other bonus, that is 500 + 98 + 175 + 60 + 40 = 873.
    if (ozyama_flag == 0)
    {
      point += this.normal_score;
      point += this.chain * (this.length_bonus - 1);
      point += this.delete_bonus * (this.delete_num - 1);
      point += this.sim_bonus * (sim_num - 1);
      point += this.chain2_bonus * (this.chain2 - 1);
      if (this.s.game_mode() != 1)
        point += this.all_score / 30 / 20;
    }
    else
    {
      // Garbage and jewels replace the running total: type 9 or below gives 100, and 10, 11 and 12
      // give red_score, blue_score and gold_score. A type above 12 keeps only the chain_bonus
      // added above.
      if (type <= 9)
        point = 100;
      if (type == 10)
      {
        point = this.red_score;
        this.s.so.se_play(this.s.so.JWEL_DELETE);
      }
      if (type == 11)
      {
        point = this.blue_score;
        this.s.so.se_play(this.s.so.JWEL_DELETE + 1);
      }
      if (type == 12)
      {
        point = this.gold_score;
        this.s.so.se_play(this.s.so.JWEL_DELETE + 2);
      }
    }
    // Game mode 1 doubles the displayed score, but the attack value is halved back, so attack
    // strength is the same in every mode.
    if (this.s.game_mode() == 1)
      point *= 2;
    this.score += point;
    this.all_score_num += point;
    this.s.efg.create(0, 0, this.s.efg.AUTO_MANA, point, this.num);
    this.attack_flag = 1;
    int atk_num = 0;
    int target = 0;
    int atk_point = point;
    if (this.s.game_mode() == 1)
      atk_point /= 2;
    this.attack_score += atk_point;
    this.blue_point += point;
    int sent_point = 0;
    // Only the pass whose side equals this.num acts; the inner loop runs twice. If this side has
    // no pending garbage, attack_score / 1000 cells go into the opponent's current slot, its timer
    // restarts, and the remainder stays; for 2730 points that sends 2 and keeps 730.
    for (int side = 0; side <= 1; ++side)
    {
      int own = 0;
      int enemy = 1;
      if (side == 1)
      {
        own = 1;
        enemy = 0;
      }
      int slot = this.s.pf[enemy].damage_slot;
      // Only the side equal to this.num acts; own is this side and enemy the opponent.
      if (this.num == side)
      {
        for (int i = 0; i <= 1; ++i)
        {
          if (this.s.pf[own].all_damage_check() < 1 && this.attack_score >= this.damage_div)
          {
            this.s.pf[enemy].damage_fall_num[slot] += this.attack_score / this.damage_div;
            this.s.pf[enemy].damage_wait_tm[slot] = this.s.pf[enemy].attack_damage_wait_max;
            atk_num = this.attack_score / this.damage_div;
            sent_point += this.attack_score;
            this.attack_score -= atk_num * this.damage_div;
            this.score_atk += atk_num * this.damage_div;
            this.all_atk_num += atk_num;
            if (atk_num >= 1)
            {
              target = enemy;
              // In a one-player game the effects aim at target 99 instead of the opponent's index.
              if (this.s.player_num() == 1)
                target = 99;
              if (type <= 9)
              {
                for (int n = 1; n <= atk_num; ++n)
                {
                  int elink = this.s.efg.create(draw_x, draw_y, this.s.efg.SP_HORMING_LASER, type, target);
                  this.s.efg.ef[elink].free[7] = this.num;
                }
              }
              // A jewel bursts into atk_num homing stars spread evenly around the circle, each at
              // n * 360 / atk_num plus one shared offset.
              if (type >= 10)
              {
                int color = type - 10;
                this.s.efg.create(draw_x, draw_y, this.s.efg.MANA_STAR, color, 0);
                int th = this.m.rand(360);
                for (int n = 1; n <= atk_num; ++n)
                {
                  int elink = this.s.efg.create(draw_x, draw_y, this.s.efg.SP_HORMING_STAR, color, target);
                  this.s.efg.ef[elink].free[3] = n * 360 / atk_num + th;
                  this.s.efg.ef[elink].free[7] = this.num;
                }
              }
            }
          }
          else
          {
            // With pending garbage, each 1000 points cancels one cell through damage_reduce and
            // adds 1000 to red_point, for up to 101 cells. The second pass of the loop can then
            // send what remains; with 1 pending cell and 2500 points, one cell is cancelled, then
            // 1 cell is sent and 500 is kept.
            for (int n = 0; n <= 100 && this.attack_score >= this.damage_div && this.s.pf[own].all_damage_check() >= 1; ++n)
            {
              this.red_point += 1000;
              this.attack_score -= this.damage_div;
              sent_point += 1000;
              this.s.pf[own].damage_reduce();
              target = own;
              ++this.all_atk_num;
              if (type <= 9)
              {
                for (int k = 1; k <= 1; ++k)
                {
                  int elink = this.s.efg.create(draw_x, draw_y, this.s.efg.SP_HORMING_LASER, type, target);
                  this.s.efg.ef[elink].free[7] = this.num;
                }
              }
              else
              {
                int color = type - 10;
                int th = this.m.rand(360);
                for (int k = 0; k < 1; ++k)
                {
                  int elink = this.s.efg.create(draw_x, draw_y, this.s.efg.SP_HORMING_STAR, color, target);
                  this.s.efg.ef[elink].free[3] = th;
                  this.s.efg.ef[elink].free[7] = this.num;
                }
              }
            }
          }
        }
      }
    }
    // The star count is sent_point * 3 / 1000, and the loop starts at 1, so sending 2000 points
    // gives 6 and draws 5 MANA_STAR_3 effects.
    if (type != 9)
    {
      this.s.efg.create(draw_x + 4, draw_y + 4, this.s.efg.EXPLODE, type, 0);
      if (type >= 10 && type <= 12)
      {
        int color = type - 10;
        this.s.efg.create(draw_x, draw_y, this.s.efg.MANA_STAR, color, 0);
      }
      if (type >= 1 && type <= 7 || type == 9)
      {
        int star_num = sent_point * 3 / 1000;
        for (int i = 1; i < star_num; ++i)
        {
          int color = type - 1;
          if (color == 8)
            color = 7;
          this.s.efg.create(draw_x + 4, draw_y + 4, this.s.efg.MANA_STAR_3, color, 0);
        }
        if (type >= 1 && type <= 7)
          this.s.so.se_play(this.s.so.PANEL_DELETE + this.s.gm.color_panel_se_num(type));
      }
    }
    else
      this.s.efg.create(draw_x + 4, draw_y + 4, this.s.efg.BLOCK_EXPLODE, 0, 0);
    // Every scored cell leaves a FAKE_BLOCK effect, whatever its type.
    this.s.efg.create(draw_x + 4 - 20, draw_y + 4 - 20 + 1, this.s.efg.FAKE_BLOCK, type, 0);
  }
  /// <summary>
  /// Ends a turn's scoring: if this side scored, the opponent's damage slot advances once, so later
  /// attacks don't add to a timer already running; then phase 4 starts.
  /// </summary>
  public void next_turn_wait_set()
  {
    if (this.attack_flag == 1)
    {
      this.next_damage_slot();
      this.attack_flag = 0;
    }
    this.main_type = 4;
    this.main_tm = -1;
  }
  /// <summary>
  /// Returns 1 only when every cell in the grid has panel_type 0.
  /// </summary>
  public int all_clear_check()
  {
    int clear = 1;
    for (int px = 0; px < this.LEFT_MAX; ++px)
    {
      for (int py = 0; py < this.TOP_MAX; ++py)
      {
        if (this.pb[px][py].panel_type >= 1)
          clear = 0;
      }
    }
    return clear;
  }
  /// <summary>
  /// Decides what follows a turn. With no ready garbage and a non-empty grid, it goes back to phase
  /// 0 with a new piece; otherwise phase 3 drops the garbage or the all-clear row. red_point
  /// survives only while some garbage is still pending.
  /// </summary>
  public void next_turn()
  {
    ++this.turn;
    int damage_ready = 0;
    int index;
    for (index = 0; index < 16; ++index)
    {
      if (this.s.pf[this.num].damage_wait_tm[index] >= -99999 && this.s.pf[this.num].damage_wait_tm[index] <= -1 && this.s.pf[this.num].damage_fall_num[index] >= 1)
      {
        damage_ready = 1;
        break;
      }
    }
    if (damage_ready == 0 && this.all_clear_check() == 0)
    {
      this.break_on = 0;
      this.start_point_reset();
      this.main_type = 0;
      this.main_tm = -1;
      this.chain = 0;
      this.score = 0;
      this.chain2 = 0;
      this.delete_num = 0;
      this.next_wait_tm = -1;
      if (this.all_damage_check() <= 0)
        this.red_point = 0;
      this.fall_create();
    }
    else
    {
      this.main_type = 3;
      this.main_tm = -1;
    }
    // In battle mode, a cell in column 2 or 3 at row 13 loses the game for this frame. This check
    // runs after the phase choice and overrides it with main_type 6; battle_end becomes the loser
    // + 1, both sides' main_tm restart at 0, and outside game mode 1 the other side's win count
    // rises.
    if (this.s.battle_flag != 1)
      return;
    int lose = 0;
    if (this.num == 0)
    {
      if (this.s.pf[0].pb[2][13].panel_type >= 1)
        lose = 1;
      else if (this.s.pf[0].pb[3][13].panel_type >= 1)
        lose = 1;
      if (lose != 1)
        return;
      this.s.battle_end = 1;
      this.s.pf[0].main_tm = 0;
      this.s.pf[1].main_tm = 0;
      this.main_type = 6;
      if (this.s.game_mode() == 1)
        return;
      ++this.s.win_2p_num;
    }
    else
    {
      if (this.s.pf[1].pb[2][13].panel_type >= 1)
        lose = 1;
      else if (this.s.pf[1].pb[3][13].panel_type >= 1)
        lose = 1;
      if (lose != 1)
        return;
      this.s.battle_end = 2;
      this.s.pf[0].main_tm = 0;
      this.s.pf[1].main_tm = 0;
      this.main_type = 6;
      if (this.s.game_mode() == 1)
        return;
      ++this.s.win_1p_num;
    }
  }
  /// <summary>
  /// The piece moves one column if no non-empty corner lands on a cell where s.gm.panel_check
  /// returns 1; moving left checks the left corners against column x - 1 and the right corners
  /// against column x. fall_x stays in 0..4 because the piece is two columns wide, and fall_dx gets
  /// ∓36 so the move slides over 4 ticks.
  /// </summary>
  public void fall_panel_move(int direct)
  {
    int can_move = 1;
    if (direct == -1 && this.fall_x >= 1)
    {
      if (this.s.gm.panel_check(this.fall_x - 1, this.fall_y, this.num) == 1 && this.fall_panel_space_check(0) == 0)
        can_move = 0;
      if (this.s.gm.panel_check(this.fall_x - 1, this.fall_y + 1, this.num) == 1 && this.fall_panel_space_check(2) == 0)
        can_move = 0;
      if (this.s.gm.panel_check(this.fall_x, this.fall_y, this.num) == 1 && this.fall_panel_space_check(1) == 0)
        can_move = 0;
      if (this.s.gm.panel_check(this.fall_x, this.fall_y + 1, this.num) == 1 && this.fall_panel_space_check(3) == 0)
        can_move = 0;
    }
    if (direct == 1 && this.fall_x <= 4)
    {
      if (this.s.gm.panel_check(this.fall_x + 2, this.fall_y, this.num) == 1 && this.fall_panel_space_check(1) == 0)
        can_move = 0;
      if (this.s.gm.panel_check(this.fall_x + 2, this.fall_y + 1, this.num) == 1 && this.fall_panel_space_check(3) == 0)
        can_move = 0;
      if (this.s.gm.panel_check(this.fall_x + 1, this.fall_y, this.num) == 1 && this.fall_panel_space_check(0) == 0)
        can_move = 0;
      if (this.s.gm.panel_check(this.fall_x + 1, this.fall_y + 1, this.num) == 1 && this.fall_panel_space_check(2) == 0)
        can_move = 0;
    }
    if (this.fall_x < 1 && direct == -1)
      can_move = 0;
    if (this.fall_x > 4 && direct == 1)
      can_move = 0;
    if (can_move != 1)
      return;
    this.fall_x += direct;
    this.fall_dx -= direct * 36;
    this.s.so.se_play(this.s.so.FALL_PANEL_MOVE);
  }
  /// <summary>
  /// Returns 1 when the piece corner check_num is empty (0), meaning it neither blocks nor gets
  /// placed.
  /// </summary>
  public int fall_panel_space_check(int check_num)
  {
    int space = 0;
    if (this.fall_panel[check_num] == 0)
      space = 1;
    return space;
  }
  /// <summary>
  /// A soft drop only shortens the wait: if fall_wait is already one_fall_tm or less, it stays as
  /// it is.
  /// </summary>
  public void fall_panel_move_down()
  {
    if (this.fall_wait <= this.one_fall_tm)
      return;
    this.fall_wait = this.one_fall_tm;
  }
  /// <summary>
  /// Rotation needs s.gm.panel_check to return 0 for all four cells under the piece. With direct
  /// -1, corners [A,B,C,D] in order TL, TR, BL, BR become [B,D,A,C] and fall_th -= 90; with +1 they
  /// become [C,A,D,B] and fall_th += 90. The sound plays only after the start screen, once
  /// battle_all_frame and battle_end_clear_tm are both 60 or more.
  /// </summary>
  public void fall_panel_rotation(int direct)
  {
    if (direct == -1 && this.s.gm.panel_check(this.fall_x, this.fall_y, this.num) == 0 && this.s.gm.panel_check(this.fall_x + 1, this.fall_y, this.num) == 0 && this.s.gm.panel_check(this.fall_x, this.fall_y + 1, this.num) == 0 && this.s.gm.panel_check(this.fall_x + 1, this.fall_y + 1, this.num) == 0)
    {
      int top_left = this.fall_panel[0];
      this.fall_panel[0] = this.fall_panel[1];
      this.fall_panel[1] = this.fall_panel[3];
      this.fall_panel[3] = this.fall_panel[2];
      this.fall_panel[2] = top_left;
      if (this.start_tm <= -1 && this.s.pc.battle_all_frame >= 60 && this.battle_end_clear_tm >= 60)
        this.s.so.se_play(this.s.so.FALL_PANEL_ROLE);
      this.fall_th -= 90;
    }
    if (direct != 1 || this.s.gm.panel_check(this.fall_x, this.fall_y, this.num) != 0 || (this.s.gm.panel_check(this.fall_x + 1, this.fall_y, this.num) != 0 || this.s.gm.panel_check(this.fall_x, this.fall_y + 1, this.num) != 0) || this.s.gm.panel_check(this.fall_x + 1, this.fall_y + 1, this.num) != 0)
      return;
    int top_right = this.fall_panel[1];
    this.fall_panel[1] = this.fall_panel[0];
    this.fall_panel[0] = this.fall_panel[2];
    this.fall_panel[2] = this.fall_panel[3];
    this.fall_panel[3] = top_right;
    if (this.start_tm <= -1 && this.s.pc.battle_all_frame >= 60 && this.battle_end_clear_tm >= 60)
      this.s.so.se_play(this.s.so.FALL_PANEL_ROLE);
    this.fall_th += 90;
  }
  /// <summary>
  /// Spawns the next piece. Pass 0 fills empty queue slots 1..7, takes slot 1 as the piece, shifts
  /// every slot down one and zeroes slot 8; pass 1 then refills the freed slot 7. A tumo value is
  /// split into decimal digits, so 1234 gives cells [1,2,3,4].
  /// </summary>
  public void fall_create()
  {
    for (int pass = 0; pass <= 1; ++pass)
    {
      for (int slot = 1; slot < 8; ++slot)
      {
        // In puzzle mode no slot is refilled, so the queue empties and later pieces have all four
        // corners 0.
        if (this.s.pazzle_check() == 0 && this.next_panel[slot][0] == 0 && this.next_panel[slot][1] == 0 && this.next_panel[slot][2] == 0 && this.next_panel[slot][3] == 0)
        {
          int tumo = this.s.gm.tumo_box(this.num, this.tumo_count);
          this.next_panel[slot][0] = tumo / 1000;
          this.next_panel[slot][1] = tumo % 1000 / 100;
          this.next_panel[slot][2] = tumo % 100 / 10;
          this.next_panel[slot][3] = tumo % 10;
          ++this.tumo_count;
        }
      }
      if (pass == 0)
      {
        this.fall_panel[0] = this.next_panel[1][0];
        this.fall_panel[1] = this.next_panel[1][1];
        this.fall_panel[2] = this.next_panel[1][2];
        this.fall_panel[3] = this.next_panel[1][3];
        for (int slot = 0; slot < 8; ++slot)
        {
          this.next_panel[slot][0] = this.next_panel[slot + 1][0];
          this.next_panel[slot][1] = this.next_panel[slot + 1][1];
          this.next_panel[slot][2] = this.next_panel[slot + 1][2];
          this.next_panel[slot][3] = this.next_panel[slot + 1][3];
        }
        this.next_panel[8][0] = 0;
        this.next_panel[8][1] = 0;
        this.next_panel[8][2] = 0;
        this.next_panel[8][3] = 0;
      }
    }
    // New pieces start at column 2, row 11 with no slide offsets. A CPU-controlled side is told to
    // plan its next move right away.
    this.fall_x = 2;
    this.fall_y = 11;
    this.fall_wait = this.fall_wait_max;
    this.fall_dx = 0;
    this.fall_dy = 0;
    this.fall_th = 0;
    this.next_panel_slip_tm = 0;
    if (this.num == 0 && this.s.cpu_flag1 == 1 || this.num == 1 && this.s.cpu_flag2 == 1)
      this.eai.next_fall_to_do();
  }
  /// <summary>
  /// Counts the non-empty cells in the whole grid.
  /// </summary>
  public int panel_num_check()
  {
    int count = 0;
    for (int px = 0; px < this.LEFT_MAX; ++px)
    {
      for (int py = 0; py < this.TOP_MAX; ++py)
      {
        if (this.pb[px][py].panel_type >= 1)
          ++count;
      }
    }
    return count;
  }
  /// <summary>
  /// Counts jewel cells (types 10 to 12), but only once s.tm is 3 or more; before that it returns
  /// 0.
  /// </summary>
  public int jwel_num_check()
  {
    int count = 0;
    if (this.s.tm >= 3)
    {
      for (int px = 0; px < this.LEFT_MAX; ++px)
      {
        for (int py = 0; py < this.TOP_MAX; ++py)
        {
          if (this.pb[px][py].panel_type >= 10 && this.pb[px][py].panel_type <= 12)
            ++count;
        }
      }
    }
    return count;
  }
  /// <summary>
  /// Counts the non-empty cells in one column; gaps are not counted, so the result is not the index
  /// of the top cell.
  /// </summary>
  public int panel_column_height_check(int column)
  {
    int count = 0;
    for (int py = 0; py < this.TOP_MAX; ++py)
    {
      if (this.pb[column][py].panel_type >= 1)
        ++count;
    }
    return count;
  }
  /// <summary>
  /// Ends phase 0: the piece is moved far off-grid and phase 1 starts on the next tick.
  /// </summary>
  public void fall_all_check()
  {
    this.fall_y = -500000;
    this.main_type = 1;
    this.main_tm = -1;
  }
  /// <summary>
  /// Swaps type, start point, draw wait, fall height and link memo between two cells; panel_break
  /// and panel_memo stay with their positions.
  /// </summary>
  public void panel_change(int px1, int py1, int px2, int py2)
  {
    int type = this.pb[px1][py1].panel_type;
    this.pb[px1][py1].panel_type = this.pb[px2][py2].panel_type;
    this.pb[px2][py2].panel_type = type;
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
  /// Drops every loose cell and returns the longest fall time. Each cell above a gap is tagged with
  /// its old position and given a FAKE_BLOCK_2 effect. TOP_MAX passes then move cells down into
  /// empty cells below, counting rows fallen, and since each pass scans downward a cell can fall
  /// several rows at once. Type 13 never moves, so cells above it stay put.
  /// </summary>
  public int panel_all_fall()
  {
    int fall_tm_max = 0;
    for (int px = 0; px < this.LEFT_MAX; ++px)
    {
      int gap = 0;
      for (int py = this.TOP_MAX - 1; py >= 0; --py)
      {
        if (this.pb[px][py].panel_type == 0)
          gap = 1;
        if (gap == 1 && this.pb[px][py].panel_type >= 1)
        {
          this.pb[px][py].panel_fall_height = 0;
          this.pb[px][py].panel_link_memo = px * 100 + py;
          int draw_x = this.panel_drawpoint(px, py, 0) + 16;
          int draw_y = this.panel_drawpoint(px, py, 1) + 16;
          int type = this.pb[px][py].panel_type;
          int cell = px * 100 + py;
          this.s.efg.create(draw_x + 4 - 20, draw_y + 4 - 20 + 1, this.s.efg.FAKE_BLOCK_2, type, cell);
        }
      }
    }
    for (int i = 0; i < this.TOP_MAX; ++i)
    {
      for (int px = 0; px < this.LEFT_MAX; ++px)
      {
        for (int py = 0; py < this.TOP_MAX - 1; ++py)
        {
          if (this.pb[px][py].panel_type >= 1 && this.pb[px][py].panel_type != 13 && this.pb[px][py + 1].panel_type == 0)
          {
            ++this.pb[px][py].panel_fall_height;
            if (this.break_on == 1)
              this.pb[px][py].panel_start_point = 1;
            this.panel_change(px, py + 1, px, py);
          }
        }
      }
    }
    // A cell of type 100 to 199 that moved keeps only type % 100, so 105 becomes 5.
    for (int px = 0; px < this.LEFT_MAX; ++px)
    {
      for (int py = 0; py < this.TOP_MAX; ++py)
      {
        if (this.pb[px][py].panel_fall_height >= 1 && this.pb[px][py].panel_type >= 100 && this.pb[px][py].panel_type <= 199)
          this.pb[px][py].panel_type %= 100;
      }
    }
    int[] land_tm = new int[this.LEFT_MAX];
    for (int px = 0; px < this.LEFT_MAX; ++px)
      land_tm[px] = 99;
    // Each fallen cell's effect is found by matching type3 to the tag. The effect gets the fall
    // height, and the cell hides for s.gm.fall_need_tm of that height; land_tm keeps each column's
    // earliest landing and fall_tm_max the latest.
    for (int px = 0; px < this.LEFT_MAX; ++px)
    {
      for (int py = 0; py < this.TOP_MAX; ++py)
      {
        if (this.pb[px][py].panel_fall_height >= 1)
        {
          for (int e = 0; e < this.s.efg.MAX(); ++e)
          {
            if (this.s.efg.ef[e].on != 0 && this.s.efg.ef[e].type == this.s.efg.FAKE_BLOCK_2 && this.pb[px][py].panel_link_memo == this.s.efg.ef[e].type3)
            {
              this.s.efg.ef[e].free[0] = this.pb[px][py].panel_fall_height;
              this.pb[px][py].drawwait_set(this.s.gm.fall_need_tm(this.pb[px][py].panel_fall_height));
              int tm = this.s.gm.fall_need_tm(this.pb[px][py].panel_fall_height);
              if (land_tm[px] > tm)
                land_tm[px] = tm;
              if (fall_tm_max < tm)
                fall_tm_max = tm;
            }
          }
        }
        this.pb[px][py].panel_fall_height = 0;
      }
    }
    // In phase 3, a column where garbage-class cells fell shakes with strength 3 + 3 * count,
    // starting when its first cell lands; 2 such cells give power 9.
    if (this.main_type == 3)
    {
      for (int px = 0; px < this.LEFT_MAX; ++px)
      {
        int count = 0;
        for (int py = 0; py < this.TOP_MAX; ++py)
        {
          if ((this.pb[px][py].panel_type_check() == 1 || this.pb[px][py].panel_type_check() == 2) && this.pb[px][py].panel_link_memo >= 1)
            ++count;
        }
        if (count >= 1)
        {
          this.shake_power[px] = 3 + count * 3;
          if (this.shake_tm[px] > 15)
            this.shake_tm[px] = 15;
          this.shake_wait[px] = land_tm[px];
        }
      }
    }
    for (int px = 0; px < this.LEFT_MAX; ++px)
    {
      for (int py = 0; py < this.TOP_MAX; ++py)
      {
        this.pb[px][py].panel_fall_height = 0;
        this.pb[px][py].panel_link_memo = 0;
      }
    }
    return fall_tm_max;
  }
  /// <summary>
  /// Smallest row index holding a colour cell (types 1 to 7), skipping the bottom row; it returns
  /// 100 when there is none.
  /// </summary>
  public int panel_color_height_min_check()
  {
    int min_y = 100;
    for (int px = 0; px < this.LEFT_MAX; ++px)
    {
      for (int py = 0; py < this.TOP_MAX - 1; ++py)
      {
        if (this.pb[px][py].panel_type >= 1 && this.pb[px][py].panel_type <= 7 && min_y > py)
          min_y = py;
      }
    }
    return min_y;
  }
  public void panel_break_clear()
  {
    for (int px = 0; px < this.LEFT_MAX; ++px)
    {
      for (int py = 0; py < this.TOP_MAX; ++py)
        this.pb[px][py].panel_break = 0;
    }
  }
  /// <summary>
  /// Largest panel_break wave number in the grid, or 0 when no cell is marked.
  /// </summary>
  public int panel_break_max_check()
  {
    int max = 0;
    for (int px = 0; px < this.LEFT_MAX; ++px)
    {
      for (int py = 0; py < this.TOP_MAX; ++py)
      {
        if (this.pb[px][py].panel_break >= 1 && max < this.pb[px][py].panel_break)
          max = this.pb[px][py].panel_break;
      }
    }
    return max;
  }
  /// <summary>
  /// Seeds wave 1 on each colour start-point cell whose connected group size reaches need_chain,
  /// then clears every start point. It then runs 100 sweeps, giving each unmarked same-type
  /// neighbour of a marked cell that cell's wave + 1. A straight line of 5 seeded at one end gets
  /// waves 1 to 5, so break_max is 5.
  /// </summary>
  public void break_check(int ph)
  {
    for (int px = 0; px < this.LEFT_MAX; ++px)
    {
      for (int py = 0; py < this.TOP_MAX; ++py)
      {
        if (this.pb[px][py].panel_type >= 1 && this.pb[px][py].panel_type <= 7 && this.pb[px][py].panel_start_point == 1 && this.panel_chain_num_check(px, py) >= this.need_chain)
          this.pb[px][py].panel_break = 1;
      }
    }
    this.start_point_reset();
    for (int i = 0; i < 100; ++i)
    {
      for (int px = 0; px < this.LEFT_MAX; ++px)
      {
        for (int py = 0; py < this.TOP_MAX; ++py)
        {
          if (this.pb[px][py].panel_break >= 1 && this.pb[px][py].panel_type >= 1 && this.pb[px][py].panel_type <= 7)
          {
            for (int dir = 0; dir <= 3; ++dir)
            {
              int x = px;
              int y = py;
              if (dir == 0)
                --x;
              if (dir == 1)
                ++x;
              if (dir == 2)
                --y;
              if (dir == 3)
                ++y;
              if (this.area_check(x, y) == 1 && this.pb[x][y].panel_break == 0 && this.pb[x][y].panel_type == this.pb[px][py].panel_type)
                this.pb[x][y].panel_break = this.pb[px][py].panel_break + 1;
            }
          }
        }
      }
    }
    this.break_max = this.panel_break_max_check();
  }
  /// <summary>
  /// Counts the connected cells of the same type as (px, py), spreading over eight sweeps and using
  /// panel_memo as the visited mark. It clears panel_memo across the whole grid first, so other
  /// uses of panel_memo don't survive a call.
  /// </summary>
  public int panel_chain_num_check(int px, int py)
  {
    int count = 1;
    for (int cx = 0; cx < this.LEFT_MAX; ++cx)
    {
      for (int cy = 0; cy < this.TOP_MAX; ++cy)
        this.pb[cx][cy].panel_memo = 0;
    }
    this.pb[px][py].panel_memo = 1;
    for (int i = 0; i < 8; ++i)
    {
      for (int cx = 0; cx < this.LEFT_MAX; ++cx)
      {
        for (int cy = 0; cy < this.TOP_MAX; ++cy)
        {
          if (this.pb[cx][cy].panel_memo >= 1 && this.pb[cx][cy].panel_type >= 1 && this.pb[cx][cy].panel_type <= 7)
          {
            for (int dir = 0; dir <= 3; ++dir)
            {
              int x = cx;
              int y = cy;
              if (dir == 0)
                --x;
              if (dir == 1)
                ++x;
              if (dir == 2)
                --y;
              if (dir == 3)
                ++y;
              if (this.area_check(x, y) == 1 && this.pb[x][y].panel_memo == 0 && this.pb[x][y].panel_type == this.pb[cx][cy].panel_type)
              {
                this.pb[x][y].panel_memo = 1;
                ++count;
              }
            }
          }
        }
      }
    }
    return count;
  }
  /// <summary>
  /// Same flood as panel_chain_num_check, but panel_memo holds the step count + 1 and the largest
  /// value is returned; a straight line of 3 measured from one end returns 3.
  /// </summary>
  public int panel_chain_check(int px, int py)
  {
    int longest = 1;
    for (int cx = 0; cx < this.LEFT_MAX; ++cx)
    {
      for (int cy = 0; cy < this.TOP_MAX; ++cy)
        this.pb[cx][cy].panel_memo = 0;
    }
    this.pb[px][py].panel_memo = 1;
    for (int i = 0; i < 8; ++i)
    {
      for (int cx = 0; cx < this.LEFT_MAX; ++cx)
      {
        for (int cy = 0; cy < this.TOP_MAX; ++cy)
        {
          if (this.pb[cx][cy].panel_memo >= 1 && this.pb[cx][cy].panel_type >= 1 && this.pb[cx][cy].panel_type <= 7)
          {
            for (int dir = 0; dir <= 3; ++dir)
            {
              int x = cx;
              int y = cy;
              if (dir == 0)
                --x;
              if (dir == 1)
                ++x;
              if (dir == 2)
                --y;
              if (dir == 3)
                ++y;
              if (this.area_check(x, y) == 1 && this.pb[x][y].panel_memo == 0 && this.pb[x][y].panel_type == this.pb[cx][cy].panel_type)
              {
                this.pb[x][y].panel_memo = this.pb[cx][cy].panel_memo + 1;
                if (longest < this.pb[x][y].panel_memo)
                  longest = this.pb[x][y].panel_memo;
              }
            }
          }
        }
      }
    }
    return longest;
  }
  /// <summary>
  /// Returns 0 when px is outside 0..5 or py is above 23, and 1 otherwise.
  /// </summary>
  public int area_check(int px, int py)
  {
    int inside = 1;
    if (px < 0 || px > 5 || py > 23)
      inside = 0;
    return inside;
  }
  public void start_point_reset()
  {
    for (int px = 0; px < this.LEFT_MAX; ++px)
    {
      for (int py = 0; py < this.TOP_MAX; ++py)
        this.pb[px][py].panel_start_point = 0;
    }
  }
  /// <summary>
  /// Returns 1 when any colour cell (types 1 to 7) still carries panel_start_point 1. The inner
  /// break only leaves the current column; the scan goes on, but the result stays 1.
  /// </summary>
  public int start_check()
  {
    int found = 0;
    for (int px = 0; px < this.LEFT_MAX; ++px)
    {
      for (int py = 0; py < this.TOP_MAX; ++py)
      {
        if (this.pb[px][py].panel_type >= 1 && this.pb[px][py].panel_type <= 7 && this.pb[px][py].panel_start_point == 1)
        {
          found = 1;
          break;
        }
      }
    }
    return found;
  }
  /// <summary>
  /// Thin wrappers: damage_check returns the ready garbage and damage_check2 the displayed memo
  /// total.
  /// </summary>
  public int damage_check()
  {
    return this.now_damage();
  }
  public int damage_check2()
  {
    return this.now_damage_memo();
  }
  /// <summary>
  /// Left edge of this side's field: 20 for side 0, 640 - 216 - 20 = 404 for side 1, and 320 - 108
  /// = 212 for a one-player game, which overrides the side.
  /// </summary>
  public int call_x()
  {
    int margin = 20;
    int x = margin;
    int width = 216;
    if (this.num == 1)
      x = 640 - width - margin;
    if (this.s.player_num() == 1)
      x = 320 - width / 2;
    return x;
  }
  /// <summary>
  /// Returns 1 when a colour cell lies in a column, or next to it, at or below row 12, scanning
  /// each column only down to the first cell of type 9 or above. Setting px to 99 ends the outer
  /// scan on a hit. Any non-empty cell at rows 12 or 13 of columns 2 or 3 forces 0.
  /// </summary>
  public int block_line_color_check()
  {
    int found = 0;
    for (int px = 0; px < this.LEFT_MAX; ++px)
    {
      for (int py = 12; py < this.TOP_MAX; ++py)
      {
        if (this.pb[px][py].panel_type >= 1 && this.pb[px][py].panel_type <= 7)
        {
          found = 1;
          px = 99;
          break;
        }
        if (px >= 1 && this.pb[px - 1][py].panel_type >= 1 && this.pb[px - 1][py].panel_type <= 7)
        {
          found = 1;
          px = 99;
          break;
        }
        if (px < this.LEFT_MAX - 1 && this.pb[px + 1][py].panel_type >= 1 && this.pb[px + 1][py].panel_type <= 7)
        {
          found = 1;
          px = 99;
          break;
        }
        if (this.pb[px][py].panel_type >= 9)
          break;
      }
    }
    if (this.pb[2][12].panel_type != 0 || this.pb[2][13].panel_type != 0 || this.pb[3][12].panel_type != 0 || this.pb[3][13].panel_type != 0)
      found = 0;
    return found;
  }
  /// <summary>
  /// Draws the field backing, the visible rows 12 to 23 with column shake, the falling piece, the
  /// editor cursor, the queue, the damage icons and the CPU overlay, in that order.
  /// </summary>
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
        // Columns 2 and 3 of the top background row get a block_out mark; those are the columns
        // next_turn checks at row 13 for a loss.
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
    // The field's alpha drops by 7 for each tick of battle_end_clear_tm, so the field fades during
    // the 30 ticks before the battle resets.
    int Alpha = this.m.iover((int) 255 - this.battle_end_clear_tm * (int) 7, (int) 0, (int) 255);
    this.g.setClear(Alpha);
    this.s.efg.draw((int) 9);
    // Only rows 12 and up are drawn, at 451 - (24 - y) * 36 plus the column shake, so row 12 lands
    // at y 19. A cell waiting out panel_draw_wait is hidden while its falling effect is shown in
    // its place.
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
    // The four corners are placed around the piece's centre at radius 26, using fall_th + 45 plus
    // a per-corner offset of 90, 0, 180 or 270 for corners 0 to 3. Every corner gets the same
    // fall_th, so the eased rotation turns them together.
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
    // Draws queue slots 0 to 2, or 0 to 7 in puzzle mode, each clipped to the queue box. Slot n
    // sits at (n - 1) * 56, so slot 0 is drawn above the box. The shared offset f1 starts at 56
    // and is forced to 0 once next_panel_slip_tm reaches 30.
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
  /// <summary>
  /// Draws the overlay text: the press-key prompt during the start screen, then the win or lose
  /// logo and the continue menu once the battle has ended. Nothing is drawn while the editor is on.
  /// </summary>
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
        // The prompt fades out by 10 alpha per tick once start_tm passes 3.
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
        // Until tick 30 the end logo fades in at (main_tm - 20) * 25, reaching 250 at tick 30.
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
            // The winner's logo scale starts at 1.8 and shrinks by 0.05 per tick, stopping at 1
            // from tick 36 on.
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
        // Only a side not under CPU control shows the menu; its cursor image drops to half alpha
        // once the choice is locked.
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
            // Two menu labels for cursor 0 and 1; the selected one is drawn at 255 and the other
            // at 180.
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
  /// Shows the pending garbage as icons, from damage capped at 144: one large icon per 36, one
  /// medium per remaining 6, and one small per remaining 1. A width budget of 144 (36, 24 and 12
  /// per icon) cuts off the rest. 50 shows 1 large, 2 medium and 2 small; 100 shows 2 large and 3
  /// medium.
  /// </summary>
  public void damage_draw()
  {
    if (this.now_damage_memo() < 1)
      return;
    this.g.sc(255);
    int side_x = -100;
    if (this.num == 1)
      side_x = 304;
    if (this.s.player_num() == 1)
      side_x += 192;
    int damage = this.now_damage_memo();
    if (damage > 144)
      damage = 144;
    int px1 = 100 + side_x;
    int py1 = 12;
    if (this.num == 0)
      px1 += 22;
    int used_width = 0;
    for (int index = 0; index < damage / 36; ++index)
    {
      used_width += 36;
      if (used_width <= 144)
        this.s.dm.panel_draw(px1 + index * 57, py1 - 10, 9, 2, 0, 0);
    }
    for (int index = 0; index < damage % 36 / 6; ++index)
    {
      used_width += 24;
      if (used_width <= 144)
        this.s.dm.panel_draw(px1 + index * 38 + damage / 36 * 57, py1, 9, 0, 0, 0);
    }
    for (int index = 0; index < damage % 6; ++index)
    {
      used_width += 12;
      if (used_width <= 144)
        this.s.dm.panel_draw(px1 + damage % 36 / 6 * 38 + index * 20 - 8 + damage / 36 * 57, py1 + 8, 9, 1, 0, 0);
    }
  }
  public PuzzleFrame()
  {
  }
}
