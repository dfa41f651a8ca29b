/*
 * Holds one on-screen menu or dialog whose behaviour and layout are chosen by its type field. init
 * resets the fields, first sets the position, input mode and row count for the type, and run and
 * draw are then called each frame. run acts only while on is nonzero, and the cursor-driven parts
 * act only while s.meg.priority_num equals num. Those parts move the cursor through unity_run and
 * open, close or replace menus through s.meg. draw fills the unity_draw_* row arrays for the type,
 * and unity_draw renders them. close hands priority back by restoring the s.meg.priority_num value
 * saved in priority_back_memo.
 */
using DxLibDLL;
using System.Web;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Text;

public class Menu: FinalMenu
{
/// <summary>
/// Scratch counters shared across types: in the explanation box free[0] and free[1] drive the
/// letter-by-letter text, and in list menus free[3] remembers the last cursor row.
/// </summary>
public int []free=new int[12];
public float []freef=new float[12];


/// <summary>
/// While on is 0, run and draw do nothing for this instance.
/// </summary>
public int on,recovery_flag;//0:off 1:on
public float x,y;
public int type,type2,type3;
public int num,tm;
public int w,h;
public int unity_input_flag=0;
public int unity_draw_flag=0;
/// <summary>
/// The selected row in 0..unity_input_max-1; unity_run wraps it at both ends.
/// </summary>
public int cursor_select;
/// <summary>
/// page runs from 0 to page_max inclusive and wraps, so page_max 1 gives two pages.
/// </summary>
public int unity_input_max,page_max;

/// <summary>
/// The s.meg.priority_num value that close restores when nopriority is 0; close sets it back to -1.
/// </summary>
public int priority_back_memo;
/// <summary>
/// In the yes/no dialogs, page is the horizontal choice: 0 is the left answer, which acts, and 1 is
/// the right one, which only closes.
/// </summary>
private int page;
public int nopriority;
public string str1;
public string str2;
public float str_point;
public int imgbox;
public int cap_flag;
public int input_player;
public int decide_check;
/// <summary>
/// SELECT_MAX2 (16) also sizes the unity_draw_* arrays, so SELECT_MAX must not exceed it or the
/// clearing loop in draw overruns them.
/// </summary>
public int SELECT_MAX=SELECT_MAX2;
private static int SELECT_MAX2=16;

/// <summary>
/// Resets to an inactive state: num becomes -1 and input_player 1; page_max, decide_check, cap_flag
/// and imgbox are left unchanged.
/// </summary>
public void init()
{
on=0;recovery_flag=0;
x=0; y=0;
type=0; type2=0; type3=0;
num=-1;
input_player=1;
tm=0;
for(int i=0;i<12;i++){free[i]=0;freef[i]=0;}
w=0; h=0;
unity_input_flag=0; unity_draw_flag=0;
cursor_select=0; unity_input_max=0;
priority_back_memo=-1;
page=0;
nopriority=0;
str1="";
str2="";
str_point=0;
}
/// <summary>
/// unity_set(input,draw): input 1 gives up/down cursor movement, input 2 adds left/right paging,
/// and a nonzero draw makes draw call unity_draw. Several list types call no_priority and create a
/// TALK_EXPLANATION box so a help text appears beside them.
/// </summary>
public void first()
{
	if(type==TITLE_START)
	{x=230; y=320;}
	if(type==TITLE_MENU)
	{x=230; y=320;  w=200; unity_set(1,0);  unity_input_max=2; }

	if(type==PAUSE)
	{x=230; y=240;  w=200; unity_set(1,0);  unity_input_max=2; }
	if(type==PUZZLE_STAGE)
	{
	// Marks which stage files 100.txt to 199.txt exist; run and draw read stage_box to enable only
	// those entries.
	for(int i=100;i<200;i++){s.ed.stage_box[i]=0; if(m.file_check(i+".txt")==1){s.ed.stage_box[i]=1;}}
	}
	// With unity_input_max 0 there is no vertical cursor, and page with page_max 1 works as the
	// two-choice selector; KEY_CONFIG_INIT and HELL_LEVEL start on page 1, the right answer.
	if(type==GAMESTART_YESNO_2)
	{unity_set(2,0);  unity_input_max=0; page=0; page_max=1;}
	if(type==KEY_CONFIG_INIT_YESNO_2)
	{unity_set(2,0);  unity_input_max=0; page=1; page_max=1;}
	if(type==HELL_LEVEL_YESNO_2)
	{unity_set(2,0);  unity_input_max=0; page=1; page_max=1;}

 	if(type==KEY_CONFIG1)
	{    x=24; y=60;  w=200;  unity_set(1,1);  unity_input_max=8;
	s.meg.no_priority();
	s.meg.create(0,0,TALK_EXPLANATION,0);
	}
 	if(type==TRANING_SELECT)
	{    x=24; y=60;  w=200;  unity_set(1,1);  unity_input_max=3;
	s.meg.no_priority();
	s.meg.create(0,0,TALK_EXPLANATION,0);
	}
	if(type==PUZZLE_STAGE)
	{
	
	// Ten rows per page over pages 0..9 covers stage numbers 100..199.
	x=24; y=60;  w=200;  unity_set(2,1);  unity_input_max=10; page_max=9;
	
	}
	if(type==MAIN_MENU)
	{    x=24; y=60;  w=200;  unity_set(1,1);  unity_input_max=4;
	s.meg.no_priority();
	s.meg.create(0,0,TALK_EXPLANATION,0);
	}
 	if(type==KEY_CONFIG_SELECT)
	{    x=24; y=60;  w=200;  unity_set(1,1);  unity_input_max=2;
	s.meg.no_priority();
	s.meg.create(0,0,TALK_EXPLANATION,0);
	}
 	if(type==OPTION)
	{    x=24; y=60;  w=200;  unity_set(2,1);  unity_input_max=8;
	s.meg.no_priority();
	s.meg.create(0,0,TALK_EXPLANATION,0);
	}
 	if(type==TALK_EXPLANATION)
	{x=114; y=366;}
	
}

/// <summary>
/// Stores the two lines that the TALK_EXPLANATION branches of run and draw type out.
/// </summary>
public void send_mes(string st1,string st2)
{
str1=st1;
str2=st2;
}

public void unity_set(int input,int draw){
unity_input_flag=input; unity_draw_flag=draw;}
/// <summary>
/// Hides the menu and, unless nopriority is set, returns focus to the saved priority and decrements
/// s.meg.priority_count; it also adds an input wait of 4 when input.input_wait is 58 or less.
/// </summary>
public void close()
{
on=0;
if(nopriority==0){s.meg.priority_num=priority_back_memo;s.meg.priority_count--;priority_back_memo=-1;}
if(input.input_wait<=58){input.wait(4);}
}

public void run()
{
if(on!=0)
{
if(s.meg.priority_num==num)
{
// Types that set ok_flag to 1 get the shared CANCEL-to-close handling near the end of the priority
// block.
int ok_flag=0;

if(type==TITLE_START)
{
if(s.an.all_input_read()==1)
{
s.so.se_play(s.so.GAME_START);
close();
s.meg.create(0,0,s.meg.TITLE_MENU,0);
}
}

if(type==TITLE_MENU)
{
// tm starts at 0, so DECIDE is ignored on the first call and read from the second onward.
tm++;
if(tm>=2)
{
if(input.rinput(1,input.DECIDE)!=0)
{
// decide_cancel consumes player 0's DECIDE and sets decide_check, which keeps unity_run from
// moving the cursor this frame.
decide_cancel();
int cursor_select_memo=cursor_select;
if(cursor_select_memo==0)
{
	s.gm.chara_voice_play(0,s.an.chara_type,2);
	s.efg.create(0,0,s.efg.FADE_OUT,0,0);
	// The wait is one longer than the fade time, and the GO_MENU action is scheduled for the same
	// delay.
	input.wait(s.change_wait_tm(0)+1);
	if(type==TITLE_MENU){s.wa.waitactset2(s.wa.GO_MENU,s.change_wait_tm(0));}
}
if(cursor_select_memo==1){
	m.end();}
}
}
}


// Row 0 resumes by closing. Row 1 closes, fades, ramps the BGM volume over the fade time minus 2,
// and schedules GO_TITLE.
if(type==PAUSE)
{
if(input.rinput(1,input.DECIDE)!=0)
{
decide_cancel();
s.meg.cur_decide_se();
int cursor_select_memo=cursor_select;
if(cursor_select_memo==0){
	close(); }
if(cursor_select_memo==1){
	close();
	s.efg.create(0,0,s.efg.FADE_OUT_6,0,0);
	input.wait(s.change_wait_tm(0)+1);
	s.so.bgm_chvol(-1,0,s.change_wait_tm(0)-2);
	s.wa.waitactset2(s.wa.GO_TITLE,s.change_wait_tm(0));
}
}
if(input.rinput(1,input.START)!=0)
{
// Consumes player 0's START press before closing, so this press is not read again.
input.key_on_box[input.START][0]=0;
close();
}
}


// type2 picks the mode: 0 is one player with gamemode 1, 1 is two players with gamemode 10, and
// 30..32 is a two-player game against a CPU second player at cpu_set level 0..2.
if(type==GAMESTART_YESNO_2||type==KEY_CONFIG_INIT_YESNO_2||type==HELL_LEVEL_YESNO_2) {
	if(input.rinput(1,input.DECIDE)!=0)
	{
	decide_cancel();
	s.meg.cur_decide_se();
	int page_memo=page;
	if(page_memo==0){
	if(type==GAMESTART_YESNO_2){
	  if(type2==0)
	  {
		s.gamemode=1;
		s.playernum=1;
		// The CPU flags are kept only when both are already 1; otherwise both are cleared.
		if(s.cpu_flag1!=1||s.cpu_flag2!=1){s.cpu_flag1=0; s.cpu_flag2=0;}		
	s.efg.create(0,0,s.efg.FADE_OUT_6,0,0);
	input.wait(s.change_wait_tm(0)+1);
	s.so.bgm_chvol(-1,0,s.change_wait_tm(0)-2);
	s.wa.waitactset2(s.wa.GO_2P_BATTLE,s.change_wait_tm(0));
	}
	if(type2==1)
	{
		s.gamemode=10;
		s.playernum=2;
		if(s.cpu_flag1!=1||s.cpu_flag2!=1){s.cpu_flag1=0; s.cpu_flag2=0; s.pf[0].cpu_type=-1; s.pf[1].cpu_type=-1;}		
		
	s.efg.create(0,0,s.efg.FADE_OUT_6,0,0);
	input.wait(s.change_wait_tm(0)+1);
	s.so.bgm_chvol(-1,0,s.change_wait_tm(0)-2);
		s.wa.waitactset2(s.wa.GO_2P_BATTLE,s.change_wait_tm(0));
		
	
	}
	
	if(type2>=30 && type2<=34)
	{
		s.gamemode=10;
		s.playernum=2;
		s.cpu_flag1=0;
		s.cpu_flag2=1;
		
		if(type2==30){s.pf[1].eai.cpu_set(0,1);}
		if(type2==31){s.pf[1].eai.cpu_set(1,1);}
		if(type2==32){s.pf[1].eai.cpu_set(2,1);}
		
		
	s.efg.create(0,0,s.efg.FADE_OUT_6,0,0);
	input.wait(s.change_wait_tm(0)+1);
	s.so.bgm_chvol(-1,0,s.change_wait_tm(0)-2);
		s.wa.waitactset2(s.wa.GO_2P_BATTLE,s.change_wait_tm(0));
		
	}
	
	}
	// HELL_LEVEL is opened from TRANING_SELECT with type2 33 and sets the second player to
	// cpu_set(3,0).
	if(type==HELL_LEVEL_YESNO_2 && type2>=30 && type2<=34)
	{
		s.gamemode=10; s.playernum=2;  s.cpu_flag1=0; s.cpu_flag2=1;
		
		
		s.pf[1].eai.cpu_set(3,0);
	s.efg.create(0,0,s.efg.FADE_OUT_6,0,0);
	input.wait(s.change_wait_tm(0)+1);
	s.so.bgm_chvol(-1,0,s.change_wait_tm(0)-2);
		s.wa.waitactset2(s.wa.GO_2P_BATTLE,s.change_wait_tm(0));
	}
	if(type==KEY_CONFIG_INIT_YESNO_2)
	{
	
	// Player 0 gets pad 1 and other players get pad 0. Rows 0..5 get 16..512, each a power of two,
	// which draw shows as button 4..9.
	if(type2==0){input.player_num[type2]=1;}else{input.player_num[type2]=0;}
	input.input_save_box[0][type2]=16;
	input.input_save_box[1][type2]=32;
	input.input_save_box[2][type2]=64;
	input.input_save_box[3][type2]=128;
	input.input_save_box[4][type2]=256;
	input.input_save_box[5][type2]=512;
	close();
	}
	}
	// Choosing the right answer just closes the dialog, whatever its type.
	if(page_memo==1){close();}
	}
	ok_flag=1;
}


if(type==PUZZLE_STAGE)
{
	ok_flag=1;
	if(input.rinput(1,input.DECIDE)!=0)
	{
	decide_cancel();
	s.meg.cur_decide_se();
	// Example: cursor row 3 on page 2 gives 3+20+100 = 123, so 123.txt is loaded only if first
	// found that file.
	int stage_num=cursor_select+page*10+100;
	if(s.ed.stage_box[stage_num]==1)
	{
	string file_name=stage_num+".txt";
	s.ed.load_edit_data(file_name);
	close();
	}
	}
}

if(type==TRANING_SELECT)
{
int c_select=cursor_select;
int talk_num=s.meg.search(TALK_EXPLANATION);
// When the cursor row changes, resetting the box's free[1] to 0 restarts its typing effect for the
// new text.
if(talk_num>=0){if(free[3]!=c_select){free[3]=c_select; s.meg.menu[talk_num].free[1]=0;}
	if(c_select==0){s.meg.menu[talk_num].send_mes("手加減してくれるよ","気軽に練習だね！");}
	if(c_select==1){s.meg.menu[talk_num].send_mes("普通に練習だよ！","しっかりきたえてもらおう");}
	if(c_select==2){s.meg.menu[talk_num].send_mes("多分…ファータちゃんに…","…やられるよ…ボク……");}
	if(c_select==3){s.meg.menu[talk_num].send_mes("あはははは…カエル……","魚…ユーエフ…ぶつぶつ…");}
}
if(input.rinput(1,input.DECIDE)!=0)
{
decide_cancel();
s.meg.cur_decide_se();
// Rows 0..2 become type2 30..32 in the game-start dialog; any other row opens the HELL_LEVEL
// dialog with 33.
if(c_select>=0 && c_select<=2)
{
	s.meg.create(0,0,s.meg.GAMESTART_YESNO_2,30+c_select);
}else{
	if(talk_num>=0){s.meg.menu[talk_num].free[1]=0;}
	s.meg.create(0,0,s.meg.HELL_LEVEL_YESNO_2,33);
}
}
	if(input.rinput(1,input.CANCEL)!=0)
	{
	cancel_cancel();
	s.meg.cur_cancel_se();
	// s.meg.init clears the menus before the previous screen's menu is recreated.
	s.meg.init();
	s.meg.create(0,0,s.meg.MAIN_MENU,0);
	}
}


if(type==KEY_CONFIG_SELECT)
{
int c_select=cursor_select;
int talk_num=s.meg.search(TALK_EXPLANATION);
if(talk_num>=0){
if(free[3]!=c_select){free[3]=c_select; s.meg.menu[talk_num].free[1]=0;}
	// The player number shown is the row plus one, so row 0 reads as player 1.
	s.meg.menu[talk_num].send_mes(
	""+(c_select+1)+"プレイヤーの設定を",
	"変更するよ");
}
if(input.rinput(1,input.DECIDE)!=0)
{
decide_cancel();
s.meg.cur_decide_se();
// Clears key_all_on_box for the four player slots before KEY_CONFIG1 opens, with the chosen row as
// its argument.
for(int i=0;i<=3;i++){input.key_all_on_box[i]=0;}
s.meg.init();
s.meg.create(0,0,s.meg.KEY_CONFIG1,cursor_select);
}
	if(input.rinput(1,input.CANCEL)!=0)
	{
	cancel_cancel();
	s.meg.cur_cancel_se();
	s.meg.init();
	s.meg.create(0,0,s.meg.OPTION,0);
	}
}


// Only the help text is updated here; the inputs for this type are read in key_config.
if(type==KEY_CONFIG1)
{
int c_select=cursor_select;
int talk_num=s.meg.search(TALK_EXPLANATION);
if(talk_num>=0){
if(free[3]!=c_select){free[3]=c_select; s.meg.menu[talk_num].free[1]=0;}
	if(c_select==0){s.meg.menu[talk_num].send_mes("自動で認識できるみたい","左右で任意の設定もできるよ");}
	if(c_select==1){s.meg.menu[talk_num].send_mes("決定 に対応させたい","ボタンを 押してね");}
	if(c_select==2){s.meg.menu[talk_num].send_mes("キャンセル に対応させたい","ボタンを 押してね");}
	if(c_select==3){s.meg.menu[talk_num].send_mes("ブロック破壊を準備する","ボタンを対応させるよ");}
	if(c_select==4){s.meg.menu[talk_num].send_mes("スタート に対応させたい","ボタンを 押してね");}
	if(c_select==5){s.meg.menu[talk_num].send_mes("回転方向を変えられるよ","");}
	if(c_select==6){s.meg.menu[talk_num].send_mes("ファータちゃんがくれた","この説明書には説明がない…");}
	if(c_select==7){s.meg.menu[talk_num].send_mes("前画面に戻りたい場合","ここで決定を押してね！");}
}
}

if(type==MAIN_MENU)
{
int c_select=cursor_select;
	// On the first frame free[3] is set to -1 so it differs from any row, which forces the text
	// reset below.
	if(tm==0){tm=1;free[3]=-1;}
int talk_num=s.meg.search(TALK_EXPLANATION);
if(talk_num>=0){
if(free[3]!=c_select){free[3]=c_select; s.meg.menu[talk_num].free[1]=0;}
	if(c_select==0){s.meg.menu[talk_num].send_mes("１人でマギポンするよ！","限界にチャレンジ！");}
	if(c_select==1){s.meg.menu[talk_num].send_mes("２人でマギポンするよ！","ファータちゃんと対戦だぁ");}
	if(c_select==2){s.meg.menu[talk_num].send_mes("１人でトレーニングするよ","パワーアップだぁ！");}
	if(c_select==3){s.meg.menu[talk_num].send_mes("色々と設定を変更するよ！","");}
}
if(input.rinput(1,input.DECIDE)!=0)
{
decide_cancel();
if(c_select==0)
{
	s.meg.cur_decide_se();
	s.meg.create(0,0,s.meg.GAMESTART_YESNO_2,c_select);;
}
// Rows 1 and 2 act only when Trial_check returns 0; draw greys them out in the other case.
if(s.Trial_check()==0){
if(c_select==1)
{
	s.meg.cur_decide_se();
	s.meg.create(0,0,s.meg.GAMESTART_YESNO_2,c_select);;
}
if(c_select==2)
{
	s.meg.cur_decide_se();
	s.meg.init();s.meg.create(0,0,s.meg.TRANING_SELECT,0);
}}
if(c_select==3)
{
	s.meg.cur_decide_se();
	s.meg.init();s.meg.create(0,0,s.meg.OPTION,0);
}
}
// CANCEL here does not close the menu; it fades out and schedules the return to the title.
if(input.rinput(1,input.CANCEL)!=0)
{
	s.meg.cur_cancel_se();

	s.efg.create(0,0,s.efg.FADE_OUT_6,0,0);
	input.wait(s.change_wait_tm(0)+1);
	s.so.bgm_chvol(-1,0,s.change_wait_tm(0)-2);
	s.wa.waitactset2(s.wa.GO_TITLE,s.change_wait_tm(0));
}
}


// Cursor movement and paging run only for the menu that holds priority.
if(unity_input_flag!=0){unity_run();}
if(ok_flag==1 || ok_flag==2)
{
	if(input.rinput(1,input.CANCEL)!=0){
		cancel_cancel();
		s.meg.cur_cancel_se();
		close();}	
}

}

// OPTION sits outside the priority check, so its branch runs whenever the menu is on; left/right
// changes reach it through unity_run and option_run.
if(type==OPTION)
{
int c_select=cursor_select;
int talk_num=s.meg.search(TALK_EXPLANATION);
if(talk_num>=0){if(free[3]!=c_select){free[3]=c_select; s.meg.menu[talk_num].free[1]=0;}
	if(c_select==0){s.meg.menu[talk_num].send_mes("音楽の大きさを","変えられるよ");}
	if(c_select==1){s.meg.menu[talk_num].send_mes("効果音の大きさを","変えられるよ");}
	if(c_select==2){s.meg.menu[talk_num].send_mes("声の大きさを 変えるよん","");}
	if(c_select==3){s.meg.menu[talk_num].send_mes("描画回数を変更するよ","遅いと思ったら変えてみよう");}
	if(c_select==4){s.meg.menu[talk_num].send_mes("明るさの調整をするよ","");}
	if(c_select==5){s.meg.menu[talk_num].send_mes("ウインドウの設定をするよ","反映されるのは次からだよん");}
	if(c_select==6){s.meg.menu[talk_num].send_mes("画面の大きさを変えるよ","反映されるのは次からみたい");}
	if(c_select==7){s.meg.menu[talk_num].send_mes("キーコンフィグの","設定をするよ");}
	}
// Only row 7, the last row, acts on DECIDE and opens KEY_CONFIG_SELECT.
if(input.rinput(1,input.DECIDE)!=0)//決定
{if(cursor_select==(8-1))
{
	s.meg.cur_decide_se();
	s.meg.init();
	s.meg.create(0,0,s.meg.KEY_CONFIG_SELECT,0);
}}
if(input.rinput(1,input.CANCEL)!=0)
{
	s.meg.cur_cancel_se();
	s.meg.init();
	s.meg.create(0,0,s.meg.MAIN_MENU,0);
	// Settings are saved after MAIN_MENU is recreated.
	s.save.filesave();
}
}

if(type==TALK_EXPLANATION)
{
// free[1] is the count of visible characters: it advances once every two calls and stops at 120.
free[0]++;
if(free[0]>=2)
{
free[0]=0;
free[1]++;
if(free[1]>120){free[1]=120;}
}
int ok1=0;
int mojibyte=m.strlength(str1);
ok1+=mojibyte;
mojibyte=m.strlength(str2);
ok1+=mojibyte;

// The sound plays while characters are still appearing and free[1] is even, so every fourth call.
// Example: lines of 10 and 12 characters stop the sound once free[1] passes 22.
if(free[1]<=ok1 && free[1]%2==0){
s.so.se_play(s.so.TALK_SE);
s.so.se_wait(s.so.TALK_SE,0);
}

}

// key_config checks priority and type itself, so it is called for every menu that is on.
key_config();

}
}

/// <summary>
/// Maps keys for player type2. A detected pad is assigned to that player, and tt, the index whose
/// keys are read, stays 0 when no pad is found.
/// </summary>
public void key_config()
{
    	if(s.meg.priority_num==num && type==s.meg.KEY_CONFIG1)
    	{
    	int pad_num=input.where_gamepad();
    	int tt=0;
    	if(pad_num>=1){
    	input.player_num[type2]=pad_num; 
    	input_player=type2+1;
    	tt=input_player-1;

    	// On row 0, any press with a code whose value mod 100 is below 9 only moves the cursor to
    	// row 1.
    	if(input.key_all_on_box[tt]==1 && input.key_box1[tt]%100<9 && cursor_select==0){cursor_select++;}
	
    	if(input.key_all_on_box[tt]==1 && input.key_box1[tt]%100>=9)
    	{int cursor_row=cursor_select;
    		// Rows 1..4 store the pressed code into input_save_box rows 0..3. After row 4 the
    		// cursor is set to 6 and then incremented, so it lands on row 7; rows 1..3 advance by
    		// one.
    		if(cursor_row>=1 && cursor_row<=4)
    		{    	
    		int button_code=input.key_box1[tt];
    		int player=type2;
    		if(cursor_row==1){input.input_save_box[0][player]=button_code;}
		if(cursor_row==2){input.input_save_box[1][player]=button_code;}
		if(cursor_row==3){input.input_save_box[2][player]=button_code;}
		if(cursor_row==4){input.input_save_box[3][player]=button_code;}
		if(cursor_row==4){cursor_select=6;}
		s.meg.cur_decide_se();
		cursor_select++;}
    	}
    	}
	if(input.rinput(1,input.DECIDE,tt)!=0)
	{
	if(cursor_select==0){cursor_select++;}
	input.key_on_box[input.DECIDE][tt]=0;
	// Row 6 opens the reset dialog for this player, and row 7 rebuilds the player-select menu.
	if(cursor_select==6){s.meg.cur_decide_se(); s.meg.create(0,0,s.meg.KEY_CONFIG_INIT_YESNO_2,type2);}
	if(cursor_select==7){s.meg.init(); s.meg.create(0,0,s.meg.KEY_CONFIG_SELECT,0);}
	
	}
	if(input.rinput(1,input.CANCEL,tt)!=0)
	{
		// Outside the button rows 1..5, CANCEL moves the cursor to row 7 instead of closing.
		if(cursor_select<1 || cursor_select>5)
		{	s.so.se_play(s.so.CURSOR_CANCEL);cursor_select=7;}
	}
	
	
	
	if(input.rinput(1,input.LEFT,tt)!=0 || input.rinput(1,input.RIGHT,tt)!=0)
	{
	if(cursor_select==0)
	{
	if(input.rinput(1,input.LEFT,tt)!=0){input.player_num[type2]--;}
	if(input.rinput(1,input.RIGHT,tt)!=0){input.player_num[type2]++;}
	// On row 0, left and right step the pad number, and the result is passed through m.iover with
	// bounds 0 and 4.
	input.player_num[type2]=m.iover(input.player_num[type2],0,4);
	}
	if(cursor_select==5)
	{
	// Row 5 toggles rote_save between 0 and 1.
	s.pc.rote_save[type2]++;
	if(s.pc.rote_save[type2]>=2){s.pc.rote_save[type2]=0;}
	}
	}
    	}
}

/// <summary>
/// Both helpers clear only player 0's entry, matching the player index unity_run reads.
/// </summary>
public void decide_cancel()
{input.key_on_box[input.DECIDE][0]=0; decide_check=1;}

public void cancel_cancel()
{input.key_on_box[input.CANCEL][0]=0;}


	public string unity_draw_title="";
	public string []unity_draw_st1=new string[SELECT_MAX2];
	public string []unity_draw_st2=new string[SELECT_MAX2];
	public int []unity_draw_check=new int[SELECT_MAX2];

/// <summary>
/// The loop runs once with it forced to 0, so navigation reads player 0's keys only.
/// </summary>
public void unity_run()
{
int option_go=0;
int it=input_player-1;
for(int i=0;i<=0;i++)
{
	if(i==0){it=0;}
	if(unity_input_flag>=1)
	{
		//1:ふつう
		if(decide_check==0 && unity_input_flag<=2)
		{int cursor_max=unity_input_max-1;
		// A single press moves one row; the sound plays only when there is more than one row.
		if(input.key_on_box[input.UP][it]!=0){cursor_select--; s.meg.updown_memo=-1; if(cursor_max>=1){s.so.se_play(s.so.CURSOR_MOVE);}}
		if(input.key_on_box[input.DOWN][it]!=0){cursor_select++; s.meg.updown_memo=1;if(cursor_max>=1){s.so.se_play(s.so.CURSOR_MOVE);}}
		int ttst1=10;//pushtm
		int ttst2=4;//pushtmse
		// Once a key's hold count reaches 10, the cursor moves and 4 is subtracted, so the count
		// must climb 4 more before the next repeat.
		if(input.key_push_tm[input.UP][it]>=ttst1){cursor_select--; input.key_push_tm[input.UP][it]-=ttst2; s.meg.updown_memo=-1; if(cursor_max>=1){s.so.se_play(s.so.CURSOR_MOVE);}}
		if(input.key_push_tm[input.DOWN][it]>=ttst1){cursor_select++; input.key_push_tm[input.DOWN][it]-=ttst2; s.meg.updown_memo=1;if(cursor_max>=1){s.so.se_play(s.so.CURSOR_MOVE);}}
		
            	// Wrap example: with unity_input_max 4, cursor_max is 3, so UP on row 0 goes to
            	// row 3 and DOWN on row 3 goes to row 0.
            	if(cursor_select>cursor_max){cursor_select=0;}
            	if(cursor_select<0){cursor_select=cursor_max;}
		}
		if(unity_input_flag==2 || unity_input_flag==3)
		{int key_check_lr=0;
		int page_check=0;
		
		int ttst1=10;//pushtm
		int ttst2=4;//pushtmse
		
		// The pass with op1 = -1 checks RIGHT (page up, option_go 1) and the pass with op1 = 1
		// checks LEFT (page down, option_go -1). LEFT is checked second, so if both keys fire,
		// LEFT sets option_go.
		for(int op1=-1;op1<=1;op1+=2)
		{	int left_right_key=input.LEFT;
			if(op1==-1){left_right_key=input.RIGHT;}
			if(input.key_on_box[left_right_key][it]!=0 || input.key_push_tm[left_right_key][it]>=ttst1)
			{key_check_lr=1;
			if(input.key_push_tm[left_right_key][it]>=ttst1){input.key_push_tm[left_right_key][it]-=ttst2;}
			int se_true=0;
			if(op1==-1){page++; option_go=1; se_true=1;}
			if(op1==1){page--; option_go=-1; se_true=1;}
			if(page_max>=1 || page_check==1){if(se_true==1){s.so.se_play(s.so.CURSOR_MOVE);}}
			}
		}
		// Page wraps within 0..page_max only on frames where left or right registered.
		if(key_check_lr==1){            if(page>=page_max+1){page=0;} if(page<0){page=page_max;}}
		}
		option_run(option_go);
	

	}
}
// Cleared here so that decide_cancel blocks cursor movement for one frame only.
decide_check=0;
}

/// <summary>
/// For OPTION only, applies push to the selected row's setting: the volumes move by 10 and the
/// other settings by 1. The loop then wraps each setting into its range, sending a value below the
/// minimum to the maximum and above the maximum to the minimum. Example: BGM 0 with LEFT gives -10,
/// which wraps to 100. For i 7 and 8 the range is 0..0 and nothing is written back.
/// </summary>
public void option_run(int push)
{
if(type==OPTION){


if(push!=0)
{
	int bgm_vol_memo=0;

	if(cursor_select==0){s.bgm_vol+=push*10; bgm_vol_memo=1;}
	if(cursor_select==1){s.se_vol+=push*10;}
	if(cursor_select==2){s.voice_vol+=push*10;}
	if(cursor_select==3){s.draw_count_max+=push;}
	if(cursor_select==4){s.bright_level+=push;}
	if(cursor_select==5){s.windows_mode+=push;}
	if(cursor_select==6){s.game_open_size+=push;}
	

	for(int i=0;i<=8;i++)
	{
	int setting_vol=0;
	int vol_min=0;
	int vol_max=0;
	if(i==0)
	{setting_vol=s.bgm_vol; vol_min=0; vol_max=100;}
	if(i==1)
	{setting_vol=s.se_vol; vol_min=0; vol_max=100;}
	if(i==2)
	{setting_vol=s.voice_vol; vol_min=0; vol_max=100;}
	if(i==3)
	{setting_vol=s.draw_count_max; vol_min=1; vol_max=3;}
	if(i==4)
	{setting_vol=s.bright_level; vol_min=2; vol_max=4;}
	if(i==5)
	{setting_vol=s.windows_mode; vol_min=0; vol_max=2;}
	if(i==6)
	{setting_vol=s.game_open_size; vol_min=0; vol_max=4;}
	
	

	if(setting_vol<vol_min){setting_vol=vol_max;}
	if(setting_vol>vol_max){setting_vol=vol_min;}
	
	if(i==0){s.bgm_vol=setting_vol;}
	if(i==1){s.se_vol=setting_vol;}
	if(i==2){s.voice_vol=setting_vol;}
	if(i==3){s.draw_count_max=setting_vol;}
	if(i==4){s.bright_level=setting_vol;}
	if(i==5){s.windows_mode=setting_vol;}
	if(i==6){s.game_open_size=setting_vol;}
	}
	
// A BGM change is applied at once to the current track when bgm_box[0] is not negative.
if(bgm_vol_memo==1){if(s.so.bgm_box[0]>=0){s.so.change_vol_so(s.so.bgm_box[0],s.bgm_vol);}}
}
}
}

/// <summary>
/// These blanks are prefixed to the second column so values clear the labels, because unity_draw
/// prints both columns at the same x.
/// </summary>
public string option_space()
{return "                ";}

public string key_config_space()
{return "                  ";}


public void draw()
{
if(on!=0)
{

unity_draw_title="";
// Every row is reset to text "" and check 1 (enabled) each frame before the type branches fill
// them in.
for(int i=0;i<SELECT_MAX;i++){unity_draw_st1[i]=""; unity_draw_st2[i]="";unity_draw_check[i]=1;}

if(type==TITLE_START)

{
g.setfont(g.F_SCORE_STR);
// The text bobs vertically through m.sin_r driven by the global s.tm.
g.sc(250); g.str2("PRESS ANY KEY",220,340+m.sin_r(8,s.tm*3/2));
g.setfont(0);

}


if(type==TITLE_MENU)
{

int LINE=LINE_HEIGHT;
int x1=(int)x;
int y1=(int)y;
int unity_input_max_memo=unity_input_max;
unity_draw_st1[0]="ゲームスタート";
unity_draw_st1[1]="終了";

g.setfont(g.F_MENU_STR);
	g.sc(250);
	int cursor_x_sa=10;
    	g.drawImage(im.loadcheck(0,5,0),x1-18,y1+cursor_select*LINE+6+cursor_x_sa);

	int cursor_w=172;
	// The highlight underline is 172 wide under row 0 and 40 under row 1.
	if(cursor_select==1){cursor_w=40;}
	
	
	g.sc(0,168,240);
	g.drawRect(x1-18+(36-6),y1+cursor_select*LINE+6+cursor_x_sa+2*7+4,cursor_w,1);
g.sc(255);
// The loop includes index unity_input_max, which was cleared to "" above.
for(int it=0;it<=unity_input_max_memo;it++)
{
int mojibyte=LINE;
g.str2(unity_draw_st1[it],x1+10,y1+it*mojibyte+6);
}
g.setfont(0);
}


if(type==PAUSE)
{

int LINE=LINE_HEIGHT;
int x1=(int)x;
int y1=(int)y;
int unity_input_max_memo=unity_input_max;

// Draws a translucent black band between setClear and setClearre.
g.setClear(160);
g.sc(0);
g.drawRect(0,190,640,130,0,1);
g.setClearre();

g.setfont(g.F_MENU_STR);
	g.sc(250);g.str2("停止中…",x1+10,y1+(-1)*LINE+6-LINE_HEIGHT/3);
unity_draw_st1[0]="ゲームを再開する";
unity_draw_st1[1]="タイトルに戻る";
	g.sc(250);
	int cursor_x_sa=10;
    g.drawImage(im.loadcheck(0,5,0),x1-18,y1+cursor_select*LINE+6+cursor_x_sa);
g.sc(255);
for(int it=0;it<=unity_input_max_memo;it++)
{
int mojibyte=LINE;
g.str2(unity_draw_st1[it],x1+10,y1+it*mojibyte+6);
}
g.setfont(0);
}


//=Yesno=============================
	if(	type==GAMESTART_YESNO_2||type==KEY_CONFIG_INIT_YESNO_2)
        {
	int x1=300;int y1=400;int mojibyte=72;
	int kind=0;
	string nst="";	kind=1;
	if(type==GAMESTART_YESNO_2){nst="このモードでいいかな？";}
	if(type==KEY_CONFIG_INIT_YESNO_2){    	nst="キーの設定を初期化する？";}
	
	g.setfont(g.F_MENU_STR);
g.sc(250);
int st_sa=4;
if(kind==1){
	g.str2(nst,x1-32*5,y1-mojibyte/2+4+0+st_sa);
	}
	g.str2("   はい　 　いいえ",x1-LINE_L*11/2-40,y1-mojibyte/2+36+st_sa+8);
	g.sc(64);
	// The underline is 48 wide under the left choice and 70 under the right, and the cursor image
	// moves 120 pixels per page.
	if(page==0){g.drawRect(x1-LINE_L*11/2+32-30,y1-mojibyte/2+36+st_sa+
	25+10,48,1);}
	if(page==1){g.drawRect(x1-LINE_L*11/2+132-20,y1-mojibyte/2+36+st_sa+
	25+10,70,1);}
int cursor_x_sa=10;
g.drawImage(im.loadcheck(0,5,0),
x1-LINE_L*11/2-6+10+page*120-40,y1-mojibyte/2+36+st_sa+cursor_x_sa+8);
	g.setfont(0);
	}
//=Yesno=============================


if(type==HELL_LEVEL_YESNO_2)
{
 	g.setClear(64);
 	g.sc(0);
	g.drawRect(0,0,640,480);
	g.setClearre();

	int x1=360;
	int y1=280;int mojibyte=72;
	string nst="";int n_tst;

	g.setfont(g.F_MENU_STR);
	 g.sc(250);
	 int cursor_x_sa=4;
 	// Lines -2 through 5 step 32 pixels apart; indices -1 and 4 stay empty, giving blank lines.
 	// Each line is shifted left by m.strbyte(nst)*22/4.
 	for(n_tst=-2;n_tst<=5;n_tst++){
	nst="";
			if(n_tst==-2){nst="わーにんぐ";}
			if(n_tst==0){nst="このレベルでは エリィの";}
			if(n_tst==1){nst="ピュアでシャイなハートを見事に打ち砕かんとする";}
			if(n_tst==2){nst="邪悪極まる闇の化身のような妖精(嘘)から";}
			if(n_tst==3){nst="恐悦至極な戦いを行ってもらう事が予想されます";}
			if(n_tst==5){nst="後悔…しませんね？";}
	g.str2(nst,x1-70-m.strbyte(nst)*22/2/2,y1-160-mojibyte/2+4+cursor_x_sa+n_tst*32);
	
	}
	g.str2("   はい　 　いいえ",x1-LINE_L*11/2-40,y1-mojibyte/2+36+cursor_x_sa+8);

	g.sc(64);
	if(page==0){g.drawRect(x1-LINE_L*11/2+32-30,y1-mojibyte/2+36+
	cursor_x_sa+25+10,48,1);}
	if(page==1){g.drawRect(x1-LINE_L*11/2+132-20,y1-mojibyte/2+36+
	cursor_x_sa+25+10,70,1);}
	int cursor_x_sa2=10;
	g.drawImage(im.loadcheck(0,5,0),
	x1-LINE_L*11/2-6+10+page*120-40,y1-mojibyte/2+36+cursor_x_sa+cursor_x_sa2+8);
	g.setfont(0);
	}


	if(type==KEY_CONFIG_SELECT)
	{
	unity_draw_title="● プレイヤーの キーコンフィグ";
	int st_max=8;
		g.setfont(g.F_MENU_STR);

	for(int ij=0;ij<=st_max;ij++){unity_draw_st1[ij]="";unity_draw_st2[ij]="";}
	for(int ij=1;ij<=2;ij++)
	{unity_draw_st1[ij-1]=""+ij+"プレイヤーの設定";}
	}

	if(type==MAIN_MENU)
	{unity_draw_title="◆メニューセレクト";
	unity_draw_st1[0]="スコアアタック";
	unity_draw_st1[1]="２人で対戦";
	unity_draw_st1[2]="とれーにんぐ";
	unity_draw_st1[3]="オプション";
	// In trial mode rows 1 and 2 are drawn as disabled, matching the Trial_check gate in run.
	if(s.Trial_check()==1){unity_draw_check[1]=0;unity_draw_check[2]=0;}
	}
	if(type==TRANING_SELECT)
	{unity_draw_title="◆レベルセレクト";
	unity_draw_st1[0]="弱い";
	unity_draw_st1[1]="ふつう";
	unity_draw_st1[2]="強い";
	}
	
	
	if(type==PUZZLE_STAGE)
	{
	int xo=(int)x;//出現x座標(x0)
	int yo=(int)y;//出現y座標(y0)
	int page2=page;
	int h=11;
	// A backdrop 11*32 pixels tall is drawn for the ten stage rows.
	s.dm.boxdraw2(xo,yo,w,h*32,1);
	
    	for(int i=0;i<10;i++)
    	{
    	unity_draw_st1[i]="Num."+(i+page2*10+100);
    	int stage_num=i+page*10+100;
    	// Missing stage files are drawn disabled, and run refuses to load them.
    	if(s.ed.stage_box[stage_num]==0){unity_draw_check[i]=0;}
    	else{unity_draw_check[i]=1;}
    	}
	}
	
	
	if(type==OPTION)
	{
	unity_draw_title="◆オプション";
	unity_draw_st1[0]="BGM";
	unity_draw_st1[1]="SoundEffect";
	unity_draw_st1[2]="ボイス";
	unity_draw_st1[3]="描画回数";
	unity_draw_st1[4]="画面の明るさ";
	unity_draw_st1[5]="ウインドウの設定";
	unity_draw_st1[6]="画面の大きさ";
	unity_draw_st1[7]="キーコンフィグ";
	unity_draw_st2[0]=s.bgm_vol+" %";
	unity_draw_st2[1]=s.se_vol+" %";
	unity_draw_st2[2]=s.voice_vol+" %";
	if(s.draw_count_max==1){unity_draw_st2[3]="High   (1/1)";}
	if(s.draw_count_max==2){unity_draw_st2[3]="Middle (1/2)";}
	if(s.draw_count_max==3){unity_draw_st2[3]="Low    (1/3)";}
	if(s.bright_level==2){unity_draw_st2[4]="１ (暗い)";}
	if(s.bright_level==3){unity_draw_st2[4]="２ (普通)";}
	if(s.bright_level==4){unity_draw_st2[4]="３ (明るい)";}
	if(s.windows_mode==0){unity_draw_st2[5]="起動ごとに確認";}
	if(s.windows_mode==1){unity_draw_st2[5]="ウインドウ";}
	if(s.windows_mode==2){unity_draw_st2[5]="フルスクリーン";}
	if(s.game_open_size==0){unity_draw_st2[6]="*1(640×480)";}
	if(s.game_open_size==1){unity_draw_st2[6]="*1.25(800×600)";}
	if(s.game_open_size==2){unity_draw_st2[6]="*1.5(960×720)";}
	if(s.game_open_size==3){unity_draw_st2[6]="*1.75(1120×840)";}
	if(s.game_open_size==4){unity_draw_st2[6]="*2.0(1280×960)";}
	
	
     // Pads rows 0..unity_input_max; row 8 is an empty string.
     for(int ij=0;ij<=unity_input_max;ij++)
	{
	unity_draw_st2[ij]=option_space()+unity_draw_st2[ij];
	}
	}
	
if(type==s.meg.KEY_CONFIG1)
	{
	// This flag is set every frame while KEY_CONFIG1 draws.
	input.change_pad_flag=1;
	unity_draw_title="● "+(type2+1)+"Pの キーコンフィグ";
	int st_max=8;
	int i;
	
	g.setfont(g.F_MENU_STR);
	
	for(i=0;i<=st_max;i++){unity_draw_st1[i]=""; unity_draw_st2[i]="";}
	
	unity_draw_st1[0]="入力するパッド番号";
	unity_draw_st1[1]="決定          　　　　  ";
	unity_draw_st1[2]="キャンセル              ";
	unity_draw_st1[3]="トリガー                ";
	unity_draw_st1[4]="スタート　　　          ";
	unity_draw_st1[5]="回転方向　　　          ";
	
	unity_draw_st1[6]="初期化";
	unity_draw_st1[7]="戻る";
	
	unity_draw_st2[0]="ＰＡＤ "+input.player_num[type2];
	if(input.player_num[type2]==0){unity_draw_st2[0]="--------";}
	if(s.pc.rote_save[type2]==1){unity_draw_st2[5]="決定＝右回転";}
	if(s.pc.rote_save[type2]==0){unity_draw_st2[5]="決定＝左回転";}
	int button_num=0;int save_row=0;int i2=0;
	// Turns each stored code back into a button index by finding i2 with 2^i2 equal to it: 64
	// shows as 6, and a code that is not a power of two up to 2^24 shows as 0.
	for(save_row=0;save_row<=3;save_row++){
	button_num=0;
	int bnum=input.input_save_box[save_row][type2];
	for(i2=0;i2<=24;i2++){
	if(bnum==m.pow_n(2,i2)){button_num=i2;}}
	unity_draw_st2[save_row+1]="ボタン "+button_num;}
	

	for(i=0;i<=unity_input_max;i++){unity_draw_st2[i]=key_config_space()+unity_draw_st2[i];}
	g.setfont(0);
	}

	if(type==TALK_EXPLANATION)
	{
	
	// The explanation text is hidden while a key-reset or game-start dialog exists; when the
	// HELL_LEVEL dialog exists its two lines are replaced.
	int tttt=s.meg.search(s.meg.KEY_CONFIG_INIT_YESNO_2);
	if(s.meg.search(s.meg.GAMESTART_YESNO_2)>=0){tttt=0;}if(s.meg.search(s.meg.HELL_LEVEL_YESNO_2)>=0){str1="いやーーボク そんな";str2="コマンド押してなーーい！！";}
	if(tttt<=-1)
	{
	int today0=0;
	for(int i0=0;i0<=1;i0++)
	{
	string disp="";
	if(i0==0){disp=str1;}
	if(i0==1){disp=str2;}
	int mojibyte=m.strlength(disp);
	// Example: str1 is 8 characters and free[1] is 10, so line one shows all 8 and line two shows
	// 10-8 = 2 characters.
	int today=free[1]-today0;	today0+=mojibyte;
	if(today>=1){int mojibyte_=today;if(mojibyte_>mojibyte){mojibyte_=mojibyte;} disp=m.substring(disp,0,mojibyte_);}
	else{disp="";}
	g.setfont(g.F_MENU_STR);
	g.sc(255);
	int x1=(int)x;
	int y1=(int)y;
	int mojibyte2=36;
	g.str2(disp,x1+10,y1+i0*mojibyte2+6);
	g.setfont(0);
	}
	}
	}

    	
	

int ok3=1;
if(unity_draw_flag>=1 && unity_input_max>=0 && ok3==1){unity_draw();}
}
}

/// <summary>
/// Draws the title one row above the list and the rows in grey. The selected row is brighter and
/// disabled rows are dimmer; flag 2 uses a dark palette, with disabled rows drawn translucent. Rows
/// past index 20 are not drawn, and the cursor image sits 4 pixels further left for flag 2.
/// </summary>
public void unity_draw(){
int x1=(int)x;
int y1=(int)y;
int yo_x=12;
int yo_y=16;
int LINE=LINE_HEIGHT;

int kawase1=24;
int _24=0;
	int color_memo=240;
	
	if(unity_draw_flag==2)
	{_24=-4;}
	
	g.setfont(g.F_MENU_STR);
	g.sc(color_memo);
	g.str2(unity_draw_title,x1+yo_x+kawase1-24,y1+yo_y+LINE*-1-9);
    	for(int i=0;i<=unity_input_max;i++)
    	{
	g.sc(200);
	if(i==cursor_select){g.sc(250);}
	if(unity_draw_check[i]==0){g.sc(120);}
    	if(unity_draw_flag==2){g.sc(60);if(unity_draw_check[i]==2){g.sc(0,0,168);}
    	if(unity_draw_check[i]==0){g.sc(120); g.setClear(128);}
    	}
	if(i<=20){g.str2(unity_draw_st1[i],kawase1+x1+yo_x,y1+yo_y+LINE*i);
	g.str2(unity_draw_st2[i],kawase1+x1+yo_x,y1+yo_y+LINE*i);
	}
    	if(unity_draw_flag==2 && unity_draw_check[i]==0){  g.setClearre();}
    	}

int cursor_x_sa=22;
    	g.drawImage(im.loadcheck(0,5,0),x1+yo_x+_24,y1+cursor_select*LINE_HEIGHT+6+cursor_x_sa);

if(unity_draw_flag==2){g.setfont(0);}

    	// The first call stores the result of make_draw_img_re in imgbox and sets cap_flag, so it
    	// runs once per instance unless cap_flag is cleared.
    	if(cap_flag==0){imgbox=g.make_draw_img_re();
cap_flag=1;}
g.setfont(0);
}

/// <summary>
/// Leaves the fields at their declared values; init and first set up the menu.
/// </summary>
public Menu()
{
}
}
