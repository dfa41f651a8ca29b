/*
 * Holds game-wide settings and state: flags, volumes, screen size, mode codes, text buffers and
 * references to other subsystems. set stores the Misc, MainCanvas and Input handles. init resets
 * per-session values, and when master_data_on is 1 it also forces a fixed configuration. run
 * counts down a one-shot delayed action in waitaction_tm.
 */
using System.Web;
using DxLibDLL;





public class Summary{
	public int gametype = 6; 
	public int gamemode;
	public int playernum = 1;

	public int debug_draw;
	public int editor_on;

	public int debug_on;


	public int master_data_on = 1;
	public int savedata_on = 1;
	public int muteki_flag = 1;


	public int pazzle_flag;
	public int use_bg_type;
	public int bgm_play = 1;
	public int se_play = 1;
	public int decision_draw;
	public int cpu_flag1;
	public int cpu_flag2;

	public int battle_flag = 1;
	public int font_load = 1;

	public int tweet_flag = 1;
	public int sucreen_cap_save_num_type;
	public int sucreen_cap_flag = 1;
	public int se_full_load;

	public int draw_count_max = 1;
	public int draw_count;

	public int bright_level = 4;
	public int windows_mode = 1;

	public int demoplay;
	public int game_open_size_memo;
	public int game_open_size;

	public int pad_num;

	public int bgm_vol = 100;
	public int se_vol = 100;
	public int voice_vol = 100;

	public int stageimgtype;
	public int stagesoundtype;
	public int stagestartwait;

	public int ACTION = 1;
	public int BATTLE = 4;
	public int LOGO = 10;
	public int TITLEPUSH = 11;
	public int TITLE = 12;
	public int OPTION = 13;
	public int KEYCONFIG = 14;
	public int WORLDMAP = 20;
	public int STAFFROLE = 30;
	public int CLEARLOGO = 31;
	public int STARTMENU = 40;
	public int GAMETYPE_TITLE = 6;
	public string[] enemyname = new string[8];
	public string[] staffrolestr = new string[100];

	public int ending_type;
	public int win_1p_num;
	public int win_2p_num;

	public int battle_end;
	public int lose_next_tm = 70;
	public int use_bg_next_flag;
	public int use_bg_next_clear_tm = -1;
	public int[] use_bg_box = new int[40];

	public int stage_change_memo_point = -1;

	public int load_wait_millisecond = 300;

	public int frame_count;
	public int tm;

	public int stpicnum;
	public int save_flag;
	public int save_x = 60;
	public int save_y;

	public float gravity = 0.35f;

	public int dw = 640;
	public int dh = 480;
	public int hint_type;
	/// <summary>
	/// The type passed to waitact when the timer fires; waitactSet sets it together with the timer.
	/// </summary>
	private int waitaction_type;

	/// <summary>
	/// init sets this to -1. The first run then moves it to -2, where it stays idle.
	/// </summary>
	private int waitaction_tm;

	public int stage_length;

	private Misc m;
	private MainCanvas g;
	private Input input;

    public Camera cam = new Camera();

    public Another an;
    public WaitAction wa;
    public Sound so;

    public Savedata save;

	public MenuGroup meg;

	public EffectGroup efg;
	public PuzzleControl pc;

	public Editor ed;

	public Twitter tw;

	public GameMisc gm;
	public DrawMisc dm;

    public int hint_wait = -1;
    public string hintstr = "";
    public string[] hintstrbox = new string[7];

    public int[] use_color_type = new int[7];

    public int PUZZLE_FRAME_MAX = 4;
    /// <summary>
    /// Four slots, matching PUZZLE_FRAME_MAX; no PuzzleFrame objects are created here.
    /// </summary>
    public PuzzleFrame[] pf = new PuzzleFrame[4];

    public int Trial_check() {

        int r = 0;


        // r is overwritten without any condition, so this method always returns 1.
        r = 1;



        return r;
    }
	public void init(){
		draw_count = 0;

		// With master_data_on at its default of 1, these lines override the field initializers.
		// For example, tweet_flag and sucreen_cap_flag go from 1 to 0.
		if( master_data_on == 1 ){
			gametype = GAMETYPE_TITLE; 
			gamemode = 0;
			playernum = 1;

			debug_draw = 0;
			editor_on = 0;

			pazzle_flag = 0;
			use_bg_type = 0;
			bgm_play = 1;
			se_play = 1;
			cpu_flag1 = 0;
			cpu_flag2 = 0;
			tweet_flag = 0;
			sucreen_cap_flag = 0;
			se_full_load = 1;
		}
		


		stageimgtype = 0;
		stagesoundtype = 0;
		stagestartwait = 0;

		win_1p_num = 0;
		win_2p_num = 0;

		bgm_vol = 100;
		se_vol = 100;

		// 320 and 240 are half of dw (640) and dh (480).
		cam.x = 320;
		cam.y = 240;
		cam.x2 = 0;
		cam.y2 = 0;

		waitaction_type = 0;
		waitaction_tm = -1;

		pad_num = 1;

		{
		int i=0;
		// The bounds 8 here and 100 below match the lengths of enemyname and staffrolestr.
		for( i=0; i<8; i++ ) enemyname[i] = "";
		}
		{
		int i=0;
		for( i=0; i<100; i++ ) staffrolestr[i] = "";
		}


		ending_type = 0;

		// This can only be true when master_data_on is not 1, since otherwise gametype was just
		// set to GAMETYPE_TITLE (6).
		if( gametype == 1 ){
			cpu_flag1 = 1;
			cpu_flag2 = 1;
		}
	}
	public void set( Misc m, MainCanvas g, Input input ){
		this.m = m;
		this.g = g;
		this.input = input;
	}

	public void run(){
		
		// Example: after waitactSet(t, 2), successive runs see 2, 1 and 0, and waitact fires on
		// the third. The value then falls through -1 to -2, where this test fails and the counting
		// stops.
		if( waitaction_tm >= -1 ){
			if( waitaction_tm == 0 ){
				waitact( waitaction_type );
			}
			waitaction_tm--;
		}

	}
	public void draw(){
	}

	public void waitact( int type ){
	}
	public void waitactSet( int type, int tm ){
		waitaction_type = type;

		waitaction_tm = tm;
	}
	public int pazzle_check( ){
		return pazzle_flag;
	}
	public string gamedata_directry(){
		string str1 = "gamedata/";
		string str2 = "";


		return str1 + str2;
	}
	
	public string res_pass( ){
		// Appends "img/" to the directory that gamedata_directry returns.
		return gamedata_directry() + "img/";
	}
	
	public string system_pass( ){
		string str1 = "systemdata/";
		string str2 = "";

		return str1 + str2;
	}
	/// <summary>
	/// num is not used, so the result is always 48.
	/// </summary>
	public int change_wait_tm( int num ){
		int wait_tm = 48;


		return wait_tm;
	}

	public int player_num(){
		return playernum;
	}
	public int game_mode(){
		return gamemode;
	}

}

public class Camera{
    public float x;
    public float y;
    public int inversion;

    public float x2;
    public float y2;
}
