using DxLibDLL;

/// <summary>
/// Pad and keyboard state per input code and player, read once a frame by run.
/// Codes 0..9 are a player's presses: the directions, then input_save_box rows 0..5.
/// Codes 13..18 are keyboard keys of player 1 only (editor keys); they are not in the 0..12 "any key" scan.
/// </summary>
public class Input{
	public int UP = 0;
	public int DOWN = 1;
	public int LEFT = 2;
	public int RIGHT = 3;
	public int DECIDE = 4;
	public int CANCEL = 5;
	public int MENU = 6;
	public int START = 7;
	public int INPUT_L1 = 8;
	public int INPUT_R1 = 9;
	public int INPUT_L2 = 13;
	public int INPUT_R2 = 14;
	public int INPUT_LSHIFT = 15;
	public int INPUT_ESC = 16;
	public int SUPPORT = 17;
	public int PAUSE = 18;
	int KEY_MAX = 19;

	int[] dir_bit = { DX.PAD_INPUT_UP, DX.PAD_INPUT_DOWN, DX.PAD_INPUT_LEFT, DX.PAD_INPUT_RIGHT };
	int[] key_code = { DX.KEY_INPUT_F, DX.KEY_INPUT_R, DX.KEY_INPUT_LSHIFT, DX.KEY_INPUT_ESCAPE, DX.KEY_INPUT_RETURN, DX.KEY_INPUT_TAB };

	public int[][] key_on_box;
	public int[][] key_push_tm;
	int[][] key_now;
	public int input_wait;

	public int[] player_num = new int[4];
	public int[][] input_save_box;

	public int[] key_all_on_box = new int[4];
	public int[] key_box1 = new int[4];
	public int change_pad_flag;
	int[] pad = new int[5];
	int[] pad_new = new int[5];
	int where;

	public void init(){
		key_on_box = new int[KEY_MAX][];
		key_push_tm = new int[KEY_MAX][];
		key_now = new int[KEY_MAX][];
		for(int c=0;c<KEY_MAX;c++){
			key_on_box[c] = new int[4];
			key_push_tm[c] = new int[4];
			key_now[c] = new int[4];
		}
		input_save_box = new int[10][];
		for(int r=0;r<10;r++){input_save_box[r] = new int[4];}
		for(int p=0;p<4;p++){
			player_num[p] = 0;
			for(int r=0;r<=5;r++){input_save_box[r][p] = 16<<r;}
		}
		player_num[0] = 1;
		input_wait = 0;
	}

	/// <summary>
	/// While the key config shows (change_pad_flag, set again by its draw each frame), a new pad
	/// input is reported for every player, since that screen gives the pad to the player it sets up.
	/// </summary>
	public void run(){
		where = 0;
		for(int n=4;n>=1;n--){
			int old = pad[n];
			pad[n] = DX.GetJoypadInputState(n==1 ? DX.DX_INPUT_KEY_PAD1 : DX.DX_INPUT_PAD1+n-1);
			int b = pad[n] & ~old;
			pad_new[n] = b & -b;
			if(b!=0){where = n;}
		}
		int keyboard = DX.GetJoypadInputState(DX.DX_INPUT_KEY);
		for(int p=0;p<4;p++){
			int st = pad[player_num[p]];
			if(p==0){st |= keyboard;}
			int n = player_num[p];
			if(change_pad_flag==1){n = where;}
			key_box1[p] = pad_new[n];
			key_all_on_box[p] = 0;
			if(pad_new[n]!=0){key_all_on_box[p] = 1;}
			for(int c=0;c<KEY_MAX;c++){
				int h = 0;
				if(c<=3 && (st & dir_bit[c])!=0){h = 1;}
				if(c>=4 && c<=9 && (st & input_save_box[c-4][p])!=0){h = 1;}
				if(c>=13 && p==0 && DX.CheckHitKey(key_code[c-13])!=0){h = 1;}
				key_on_box[c][p] = 0;
				if(h==1 && key_now[c][p]==0){key_on_box[c][p] = 1;}
				key_now[c][p] = h;
				if(h==1){key_push_tm[c][p]++;}else{key_push_tm[c][p] = 0;}
			}
		}
		change_pad_flag = 0;
		if(input_wait>0){input_wait--; clear();}
	}

	void clear(){
		where = 0;
		for(int p=0;p<4;p++){
			key_all_on_box[p] = 0;
			for(int c=0;c<KEY_MAX;c++){key_on_box[c][p] = 0; key_push_tm[c][p] = 0;}
		}
	}

	/// <summary>
	/// mode 0: held now (1 or 0), 1: pressed this frame, 2: frames held.
	/// </summary>
	public int rinput(int mode, int code, int player = 0){
		if(mode==0 && key_push_tm[code][player]>=1){return 1;}
		if(mode==1){return key_on_box[code][player];}
		if(mode==2){return key_push_tm[code][player];}
		return 0;
	}

	/// <summary>
	/// Holds input off for the next n frames, starting with what is left of this one.
	/// </summary>
	public void wait(int n){
		input_wait = n;
		clear();
	}

	public void key_push_tm_reset(){
		for(int c=0;c<KEY_MAX;c++){
			for(int p=0;p<4;p++){key_push_tm[c][p] = 0;}
		}
	}

	/// <summary>
	/// The pad (1..4) on which a new input came this frame, else 0.
	/// </summary>
	public int where_gamepad(){
		return where;
	}
}
