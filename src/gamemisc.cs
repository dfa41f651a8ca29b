/// <summary>
/// Holds per-match helpers for a two-field falling-panel battle, with `s` as the shared state and
/// `m` as the math and random source. Each frame, `run` advances a background swap, settles the
/// post-battle menu for CPU or single-player sides, and counts down the delayed voice and
/// damage-sound queues. `battle_reset` picks a new colour order and then builds both players' piece
/// sequences. `tumo_box` reads those sequences back as packed numbers. The remaining methods are
/// geometry and timing helpers for targeting, steering, hit tests and falling.
/// </summary>
public class GameMisc:SetVoid {
	int[] numbox = new int[7];
	/// <summary>
	/// Each sequence holds 256 pieces of four cells, so 1024 ints; `tumo_num1` is player 0's and
	/// `tumo_num2` is player 1's.
	/// </summary>
	public int[] tumo_num1 = new int[1024];
	public int[] tumo_num2 = new int[1024];
	float gravity = 0.8f;

	/// <summary>
	/// Per-player voice cooldown. `chara_voice_play` only plays while it is at or below 0, and
	/// `run` lowers it by 1 each frame.
	/// </summary>
	public int[] voice_wait=new int[4];
	/// <summary>
	/// These four arrays form an 8-slot ring of delayed voices, indexed by `voice_slot`. A new
	/// entry overwrites the oldest one.
	/// </summary>
	public int[] chara_num_memo=new int[8];
	public int[] voice_num_memo=new int[8];
	public int[] voice_wait_tm_memo=new int[8];
	public int[] voice_player_memo=new int[8];
	public int voice_slot;

	public int[] damage_se_num_memo=new int[8];
	public int[] damage_se_wait_tm_memo=new int[8];
	public int damage_se_slot;

	/// <summary>
	/// Offsets added to a character's voice base in `chara_voice_play`.
	/// </summary>
	public int VOICE_READY=4;
	public int VOICE_ATTACK=5;
	public int VOICE_ATTACK_FINISH=11;
	public int VOICE_WIN=16;
	public int VOICE_LOSE=20;
	public int VOICE_DAMAGE=24;
	public int VOICE_BIG_DAMAGE=27;
	public int VOICE_COUNTER_1=30;
	public int VOICE_COUNTER_2=32;

	public void init() {
		color_make();
	}
	public void run() {
	// Background swap timer. At 0 it picks a next background that differs from the current one,
	// giving up after 11 draws. It then climbs by 2 per frame until it passes 255, switches the
	// background and parks at -18, which stops it until `battle_reset` sets it to 0 again.
	if(s.use_bg_next_clear_tm>=0){
		if(s.use_bg_next_clear_tm==0){
			for(int i=0;i<=10;i++){
				s.use_bg_next_flag=m.rand(10);
				if(s.use_bg_type!=s.use_bg_next_flag){
					break;
				}
			}
		}
		if(s.use_bg_next_clear_tm>=255){
			s.use_bg_next_clear_tm=-20;
			s.use_bg_type=s.use_bg_next_flag;
			s.use_bg_next_flag=-1;
		}
		s.use_bg_next_clear_tm+=2;
	}
		if(s.battle_end>=1){
			// A CPU side confirms automatically 30 frames after `lose_next_tm`. In a single-player
			// game, side 1 mirrors side 0's cursor so that the matching-cursor test below can
			// pass.
			if((s.cpu_flag2>=1 && s.pf[1].main_tm>=(s.lose_next_tm+30)) || s.player_num()==1){
				s.pf[1].menu_cursor_decide=1;
				s.pf[1].menu_cursor=s.pf[0].menu_cursor;
			}
			if(s.cpu_flag1>=1 && s.pf[0].main_tm>=(s.lose_next_tm+30)){
				s.pf[0].menu_cursor_decide=1;
				s.pf[0].menu_cursor=0;
			}
		}
		// The action runs once both sides have confirmed the same choice. Choice 0 starts both
		// clear timers. Any other choice sets side 0's timer to 999999 so this block cannot fire
		// again, fades out and schedules the title screen for one player or the result screen for
		// two.
		if(s.battle_end>=1 && s.pf[0].menu_cursor_decide==1 && s.pf[1].menu_cursor_decide==1 && s.pf[0].battle_end_clear_tm<=-1 && s.pf[0].menu_cursor==s.pf[1].menu_cursor){
			int n=s.pf[0].menu_cursor;
			if(n==0){
				s.pf[0].battle_end_clear_tm=0;
				s.pf[1].battle_end_clear_tm=0;
			}
			else{
				s.pf[0].battle_end_clear_tm=999999;
				s.efg.create(0.0f,0.0f,s.efg.FADE_OUT,0,0);
				input.wait(s.change_wait_tm(0)+1);
				s.so.bgm_chvol(-1,0,(s.change_wait_tm(0)-2));
				if(s.player_num()==1){
					s.wa.waitactset2(s.wa.GO_TITLE,s.change_wait_tm(0));
				}
				if(s.player_num()==2){
					s.wa.waitactset2(s.wa.GO_RESULT,s.change_wait_tm(0));
				}
			}
		}

		for(int i=0;i<4;i++){
			voice_wait[i]-=1;
		}
		for(int i=0;i<8;i++){
			// A queued entry plays when its count reaches 1. Counts stop at -2, so zeroed slots
			// and finished slots never replay, and an entry queued with 0 is never heard.
			if(voice_wait_tm_memo[i]==1){
				chara_voice_play(voice_player_memo[i],chara_num_memo[i],voice_num_memo[i]);
			}
			if(voice_wait_tm_memo[i]>=(-1)){
				voice_wait_tm_memo[i]-=1;
			}
		}

		for(int i=0;i<8;i++){
			if(damage_se_wait_tm_memo[i]==1){
				s.so.se_play((s.so.DAMAGE_1+damage_se_num_memo[i]));
			}
			if(damage_se_wait_tm_memo[i]>=(-1)){
				damage_se_wait_tm_memo[i]-=1;
			}
		}


	}
	public int block_rand_make() {
		int n=1;
		// Weighted pick: r up to 13 gives 1, up to 26 gives 2, and so on up to 91, which gives 7.
		// For example, r=30 gives 3. Any r above 91 gives 9 plus a random offset instead.
		int r=m.rand(99)+1;
		for(int i=1;i<=7;i++){
			if(r<=(13*i)){
				n=i;
				break;
			}
		}
		if(r>91){
			n=9+m.rand(3);
		}
		return n;
	}
	public void battle_reset() {
		s.battle_end=0;
		s.efg.init();
		s.gm.color_make();//色を確定
		s.pf[0].init(0);
		s.pf[1].init(1);
		s.gm.tumo_make(0);
		s.gm.tumo_make(1);
		s.frame_count=0;
		int data1=s.win_1p_num;
		if(s.win_2p_num>data1){
			data1=s.win_2p_num;
		}
		// The background changes when the leading win count reaches a new multiple of 5. For
		// example, wins of 5 and 3 give data1=5, which triggers once and is then stored in
		// `stage_change_memo_point`.
		if(s.stage_change_memo_point<data1 && (data1%5==0)){
			s.stage_change_memo_point=data1;
			s.use_bg_next_clear_tm=0;
		}
	}
	public int panel_check(int px,int py,int player_num) {
		int n=0;
		// Returns 1 (blocked) at or below `TOP_MAX`, outside columns 0 to `LEFT_MAX`-1, or on a
		// cell whose `panel_type` is 1 or more. Only these bounds are checked.
		if(py>=s.pf[player_num].TOP_MAX||px<=-1||px>=s.pf[player_num].LEFT_MAX){
			n=1;
		}
		else{
			if(s.pf[player_num].pb[px][py].panel_type>=1){
				n=1;
			}
		}
		return n;
	}
	public void color_make() {
		int[] a=new int[7];
		for(int i=0;i<7;i++){
			a[i]=i+1;
		}
		// Deals the values 1 to 7 into `use_color_type` without repeats. After a value is taken,
		// one forward pass slides the hole to the end. For example, taking a[2] from 1..7 leaves
		// [1,2,4,5,6,7,0].
		for(int i=0;i<7;i++){
			int n=m.rand(6-i);
			s.use_color_type[i]=a[n];
			a[n]=0;
			for(int i2=0;i2<6;i2++){
				if(a[i2]==0){
					a[i2]=a[i2+1];
					a[i2+1]=0;
				}
			}

		}
	}

	public int area_check(float x,float y) {
		int n=0;
		int margin=32;
		// Returns 1 while the point lies within the 640x480 screen widened by 32 on every side.
		if(x>=(0-margin) && y>=(0-margin) && x<=(640+margin) && y<=(480+margin)){
			n=1;
		}
		return n;
	}
	public void damage_draw_score_memo_add(int player,int target,int color_type,float x3,float y3) {
		if(target<=3){
			float big_mag = s.pf[target].damage_mag;
			float div_mag = s.pf[target].damage_div;
			s.so.se_play(s.so.LASER_HIT+s.gm.color_panel_se_num(color_type));
			// A hit on the attacker's own field (side 0 for player 0, side 1 for player 1) adds -1
			// and shows a negation effect. A hit on the other side adds +1. Any other player value
			// only plays the sound.
			if(player==0){
				if(target==0){
					s.pf[target].damage_memo_add(-1);
					s.efg.create(x3,y3,s.efg.NEGATION_L,color_type,0);
				}
				else{
					s.pf[target].damage_memo_add(1);
				}
			}
			if(player==1){
				if(target==0){
					s.pf[target].damage_memo_add(1);
				}
				else{
					s.pf[target].damage_memo_add(-1);
					s.efg.create(x3,y3,s.efg.NEGATION_L,color_type,0);
				}
			}
		}
	}
	public void damage_draw_score_memo_add2(int player,int target,int color_type,float x3,float y3) {
		if(target<=3){
			// Same sign rule as `damage_draw_score_memo_add`, but with a jewel-star sound chosen
			// by `color_type` 0 to 2 and no effect.
			int n=1;
			if(color_type==0){
				s.so.se_play(s.so.JWEL_STAR_HIT);
			}
			if(color_type==1){
				s.so.se_play(s.so.JWEL_STAR_HIT2);
			}
			if(color_type==2){
				s.so.se_play(s.so.JWEL_STAR_HIT3);
			}
			if(player==0){
				if(target==0){
					s.pf[target].damage_memo_add(-n);
				}
				else{
					s.pf[target].damage_memo_add(n);
				}
			}
			if(player==1){
				if(target==0){
					s.pf[target].damage_memo_add(n);
				}
				else{
					s.pf[target].damage_memo_add(-n);
				}
			}
		}
	}
	public int target_xy(int x0_or_y1,int player) {
		int n=	0;
		// Player 0 aims at (120,40), with x moved to 312 in a single-player game. Player 1 aims at
		// (520,40). Any other input returns 0.
		if(player==0){
			if(x0_or_y1==0){
				n=120;
			}
			if(x0_or_y1==1){
				n=40;
			}
			if(x0_or_y1==0 && s.player_num()==1){
				n+=192;
			}
		}
		if(player==1){
			if(x0_or_y1==0){
				n=520;
			}
			if(x0_or_y1==1){
				n=40;
			}
		}
		return n;
	}
	public float circle_decision(float this_x,float this_y,float this_r,float target_x,float target_y,float target_r) {
		int n=0;
		// Compares squared values, so no square root is taken. The method returns 1 when the
		// circles touch or overlap and 0 otherwise.
		if((m.pow2(target_x-this_x)+m.pow2(target_y-this_y))<=(m.pow2(target_r+this_r))){
			n=1;
		}
		return n;
	}
	public void color_set(int n1,int n2,int n3,int n4,int n5,int n6) {
		numbox[0]=n1;
		numbox[1]=n2;
		numbox[2]=n3;
		numbox[3]=n4;
		numbox[4]=n5;
		numbox[5]=n6;
	}
	public void tumo_make(int player) {
		int change_flag=1;
		// When player 1 has the same `color_max` as player 0, it copies player 0's sequence. This
		// relies on `tumo_make(0)` running first, as it does in `battle_reset`.
		if(player==1 && (s.pf[0].color_max==s.pf[1].color_max)){
			for(int i=0;i<(256*4);i++){
				tumo_num2[i]=tumo_num1[i];
			}
			change_flag=0;
		}
		if(change_flag==1){
			for(int i=0;i<(256*4);i+=4){
				int type=m.rand(3);

				// Colours come from `use_color_type[1..]`, so slot 0 is never drawn. In each
				// layout one cell is 0 and one colour fills two cells.
				int n1=s.use_color_type[1+m.rand(s.pf[player].color_max-1)];
				int n2=s.use_color_type[1+m.rand(s.pf[player].color_max-1)];
				if(type==0){
					if(player==0){
						tumo_num1[i+0]=n1;tumo_num1[i+1]=0;
						tumo_num1[i+2]=n1;tumo_num1[i+3]=n2;
					}
					if(player==1){
						tumo_num2[i+0]=n1;tumo_num2[i+1]=0;
						tumo_num2[i+2]=n1;tumo_num2[i+3]=n2;
					}
				}
				if(type==1){
					if(player==0){
						tumo_num1[i+0]=n1;tumo_num1[i+1]=n2;
						tumo_num1[i+2]=n1;tumo_num1[i+3]=0;
					}
					if(player==1){
						tumo_num2[i+0]=n1;tumo_num2[i+1]=n2;
						tumo_num2[i+2]=n1;tumo_num2[i+3]=0;
					}
				}
				if(type==2){
					if(player==0){
						tumo_num1[i+0]=0;tumo_num1[i+1]=n2;
						tumo_num1[i+2]=n1;tumo_num1[i+3]=n2;
					}
					if(player==1){
						tumo_num2[i+0]=0;tumo_num2[i+1]=n2;
						tumo_num2[i+2]=n1;tumo_num2[i+3]=n2;
					}
				}
				if(type==3){
					if(player==0){
						tumo_num1[i+0]=n1;tumo_num1[i+1]=n2;
						tumo_num1[i+2]=0 ;tumo_num1[i+3]=n2;
					}
					if(player==1){
						tumo_num2[i+0]=n1;tumo_num2[i+1]=n2;
						tumo_num2[i+2]=0 ;tumo_num2[i+3]=n2;
					}
				}


			}
		}
	}
	public int tumo_box(int player,int num) {
		int n4=0,n3=0,n2=0,n1=0;
			// `num` must be non-negative, because C# `%` keeps the sign. The four cells are packed
			// as decimal digits, so cells 3,0,3,5 give 3035.
			num%=(256);
			if(player==0){
				n4=tumo_num1[(num*4)+0];
				n3=tumo_num1[(num*4)+1];
				n2=tumo_num1[(num*4)+2];
				n1=tumo_num1[(num*4)+3];
			}
			if(player==1){
				n4=tumo_num2[(num*4)+0];
				n3=tumo_num2[(num*4)+1];
				n2=tumo_num2[(num*4)+2];
				n1=tumo_num2[(num*4)+3];
			}
		return n4*1000+n3*100+n2*10+n1*1;
	}
	public float horming_th_move(float this_x,float this_y,float this_th,float horming_x,float horming_y,float thmove) {
		float result=thmove;


		float move_th=this_th;
		float delta_x=horming_x-this_x;
		float delta_y=horming_y-this_y;
		// The turn is capped at the smaller angle gap. Its sign is -1 only when `delta_th1` is at
		// least 2 below `delta_th2`, and +1 otherwise.
		float horming_th=-m.th_cal(delta_x,delta_y);
		float move_th2=m.rad_supx(move_th);
		float horming_th2=m.rad_supx(-horming_th);
		float delta_th1=m.rad_supx(move_th2-horming_th2);
		float delta_th2=m.rad_supx(horming_th2-move_th2);
		float delta_th_end=0.0f;
		delta_th_end=m.abs(delta_th1);
		if(delta_th_end>delta_th2){
			delta_th_end=m.abs(delta_th2);
		}

		if(result>delta_th_end){
			result=delta_th_end;
		}
		int hoge=-2;
		int plus_or_minus=0;
		if(delta_th1<(delta_th2-hoge)){
			plus_or_minus=-1;
		}
		if(delta_th1>(delta_th2+hoge)){
			plus_or_minus=1;
		}
		return result*plus_or_minus;
	}
	public float panel_fall_wait(float now_tm) {
		// Per-frame fall distance grows linearly: 2.4 at frame 1, 3.2 at frame 2, and so on.
		float result=gravity*now_tm;

		return result+1.6f;
	}
	public int fall_need_tm(int height) {
		int n=0;
		int panel_size=36;
		// Frames needed to fall `height` panels of 36 px. Height 1 takes 8 frames, because
		// 2.4+3.2+...+7.2 reaches 33.6 and frame 8 passes 36. Height 0 gives 0, and the count caps
		// at 100.
		float need_move=1.0f*panel_size*height;
		if(need_move>=1.0f){
			for(int i=1;i<=100;i++){
				n=i;
				need_move-=panel_fall_wait(i);
				if(need_move<=0.0f){
					break;
				}
			}
		}

		return n;
	}
	public void chara_voice_play(int player_num,int chara_num,int voice_num) {
		if(voice_wait[player_num]<=0){
			// Each character has a block of 50 sound ids starting at 100. The cooldown becomes
			// whatever `se_play` returns.
			voice_wait[player_num]= s.so.se_play(100+chara_num*50+voice_num);
		}
	}
	public void chara_voice_play_wait(int player_num,int chara_num,int voice_num,int voice_wait_tm) {
		chara_num_memo[voice_slot]=chara_num;
		voice_num_memo[voice_slot]=voice_num;
		voice_wait_tm_memo[voice_slot]=voice_wait_tm;
		voice_player_memo[voice_slot]=player_num;
		voice_slot+=1;
		if(voice_slot>=8){
			voice_slot=0;
		}
	}
	public void damage_se_play_wait(int num,int wait_tm) {
		damage_se_num_memo[damage_se_slot]=num;
		damage_se_wait_tm_memo[damage_se_slot]=wait_tm;
		damage_se_slot+=1;
		if(damage_se_slot>=8){
			damage_se_slot=0;
		}
	}

	public int color_panel_se_num(int color_num) {
		int n=color_num;
		int result=n;
		// Maps a panel colour to its sound offset. Values not listed here are returned unchanged.
		if(n==7){result=0;}//灰
		if(n==2){result=1;}//青
		if(n==5){result=2;}//黄
		if(n==1){result=3;}//赤
		if(n==6){result=4;}//紫
		if(n==3){result=5;}//緑
		if(n==4){result=6;}//小豆
		return result;
	}

	public void voice_full_load() {
		if(s.se_full_load==1){
			// Preloads sound ids 0 to 199 when `se_full_load` is 1.
			for(int i=0;i<=199;i++){
				s.so.se_load(i);
			}
		}
	}

	public void draw() {
	}
}
