/*
 * Holds the state of one panel, with a countdown that delays its drawing. drawwait_set loads
 * panel_draw_wait, and each run lowers it by one.
 */
using System.Web;

public class PanelBox : SetVoid{
	public int panel_type;
	public int panel_mark;

	public int panel_break;
	public int panel_memo;

	public int panel_start_point;

	public int panel_draw_wait;

	public int panel_fall_height;

	public int panel_link_memo;
	public int panel_free;

	public int panel_put_memo;
	public int panel_chain_memo;

	public void init(){
		panel_type = 0;
		panel_mark = 0;

		panel_break = 0;
		panel_memo = 0;
		panel_start_point = 0;

		panel_draw_wait = 0;

		panel_fall_height = 0;
		panel_link_memo = 0;
		panel_free = 0;
		panel_put_memo = 0;
		panel_chain_memo = 0;

	}
	public void run(){
		// The countdown stops at -1: from 0 it drops once to -1 and then stays there.
		if( panel_draw_wait >= 0 ) panel_draw_wait--;

	}
	public void drawwait_set( int wait_tm ){
		panel_draw_wait = wait_tm;
	}
	/// <summary>
	/// Maps panel_type 9 to 1, types 10 to 12 to 2, and every other value to 0.
	/// </summary>
	public int panel_type_check( ){
		int r=0;
		if( panel_type == 9 ) r = 1;
		if( panel_type == 10 ) r = 2;
		if( panel_type == 11 ) r = 2;
		if( panel_type == 12 ) r = 2;
		
		return r;
	}
	public void draw(){
	}
}
