/*
 * Switches scenes after a frame delay: waitactset2 stores an action code and a countdown, run
 * ticks it, and waitact performs the switch. waitact then calls m.wait with its start time, the
 * current time and load_wait_millisecond.
 */
using DxLibDLL;

public class WaitAction :FinalWaitAction {

	public int waitaction_type;
	public int waitaction_tm;

	/// <summary>
	/// -1 lets run decrement once to -2; after that it stays idle until waitactset2 re-arms it.
	/// </summary>
	public void init(){
		waitaction_type=0;
		waitaction_tm=-1;
	}

	/// <summary>
	/// waitact fires on the call where the countdown reads 0, so a countdown of T fires on the
	/// (T+1)th call. The count then runs on to -2 and stops.
	/// </summary>
	public void run(){
		if(waitaction_tm>=-1){
			if(waitaction_tm==0){
				waitact(waitaction_type);
			}
			waitaction_tm--;
		}
	}

	public void waitactset2(int type,int tm){
		waitaction_type=type;
		waitaction_tm=tm;
		// Going to the menu also starts a BGM volume change, timed two less than the change wait.
		if(type==GO_MENU){
			s.so.bgm_chvol(-1,0,s.change_wait_tm(0)-2);
		}
	}

	public void waitact(int type){
		long start_time=m.get_time();
		if(type==GO_MENU){
			s.meg.init();
			s.efg.init();
			input.wait(s.change_wait_tm(0));
			s.efg.create(0F,0F,s.efg.FADE_IN_6,0,0);
			s.an.tm=-1;
			s.an.type=s.an.MAIN_MENU;
			s.so.bgm_stop();
			int stm=48;
			s.so.bgm_load2_streaming(s.so.MENU_1,0);
			s.so.bgm_wait_play2(0,stm);
		}
		if(type==GO_2P_BATTLE){
			s.meg.init();
			s.efg.init();
			s.pc.game_reset();
			s.efg.create(0F,0F,s.efg.FADE_IN_6,0,0);
			s.an.tm=-1;
			s.an.type=0;
			s.gametype=1;
			s.pc.battle_all_frame=0;
			
			s.gm.voice_full_load();
			s.pf[0].init(0);
			s.pf[1].init(1);
			// The per-field totals are zeroed after pf init has run.
			for(int i=0;i<=1;i++){
				s.pf[i].all_atk_num=0;
				s.pf[i].all_damage_num=0;
				s.pf[i].all_score_num=0;
			}
			input.wait(s.change_wait_tm(0));
			s.pf[0].start_tm=0;
			s.pf[1].start_tm=0;
			
		}
		if(type==GO_TITLE){
			//アニメーション
			s.gametype=s.GAMETYPE_TITLE;
			s.an.type=s.an.TITLE;
			s.an.tm=-1;
		}
		if(type==OPTION_CALL){
			s.meg.init();
			s.meg.create(0,0,s.meg.OPTION,0);
		}
		// Sets both fields to computer type 0, level 0, then re-arms the timer with GO_2P_BATTLE,
		// so battle setup follows one change wait later.
		if(type==DEMO_PLAY){
			s.gamemode=10;
			s.playernum=2;
			s.demoplay=1;
			s.pc.game_reset();
			s.gm.voice_full_load();
			s.cpu_flag1=1;
			s.cpu_flag2=1;
			s.pf[0].eai.cpu_set(0,0);
			s.pf[1].eai.cpu_set(0,0);
			s.so.bgm_chvol(-1,0,s.change_wait_tm(0)-2);
			s.wa.waitactset2(s.wa.GO_2P_BATTLE,s.change_wait_tm(0));
		}
		if(type==CIRCLE_LOGO){
			//アニメーション1
			s.gametype=s.GAMETYPE_TITLE;
			s.an.type=s.an.CIRCLE_LOGO;
			s.an.tm=-1;
		}
		if(type==GO_RESULT){
			//アニメーション2
			s.gametype=s.GAMETYPE_TITLE;
			s.an.type=s.an.RESULT;
			s.an.tm=-1;
			s.meg.init();
			s.efg.init();
			s.efg.create(0F,0F,s.efg.FADE_IN,0,0);
		}
		// Holding the 2 key moves start_time 1000 earlier before m.wait is called.
		if(DX.CheckHitKey(DX.KEY_INPUT_2)!=0){
			start_time-=1000;
		}
		m.wait(start_time,m.get_time(),s.load_wait_millisecond);
	}
}
