/*
 * Keeps a fixed pool of Menu slots. init creates and wires every slot, and it must run first,
 * because the array starts with no objects in it. create claims the first slot whose on is 0.
 * Unless no_priority was called since the last successful create, it saves the old priority_num in
 * that menu and makes the slot the new top. run and draw pass the call on to every slot.
 */
using System.Web;
using System.Windows.Forms;

public class MenuGroup : FinalMenu{
	/// <summary>
	/// MENU_MAX2 is static, so it is already 12 when this instance initializer runs, even though it
	/// is declared below.
	/// </summary>
	public Menu[] menu = new Menu[MENU_MAX2];
	public static int MENU_MAX2 = 12;

	public int MENU_MAX = MENU_MAX2;
	public int priority_num;
	public int priority_count;
	public int priority_num_memo;
	public int nopriority;

	public int updown_memo;

	public int right_memo;
	

	public void init(){
		priority_num = -1;
		priority_count = -1;
		priority_num_memo = -1;
		nopriority = 0;
		{
		int i=0;
		for( i=0; i<MENU_MAX; i++ ){
			menu[i] = new Menu();
			menu[i].set( m, g, im, input, s );
		}
		}
		updown_memo = 0;

		right_memo = 0;
		
		{
			int i;
			for(i=0;i<MENU_MAX;i++){
				menu[i].init();
			}
			
			
		}




	}

    public void no_priority() {
        nopriority = 1;
    }
	public int create(int x, int y, int type, int type2 ){
		int i;
		int p;

		for(i=0;i<MENU_MAX;i++){
			p = i;
			if( menu[p].on == 0){

				menu[p].init();
				menu[p].on = 1;
				menu[p].x = x;
				menu[p].y = y;
				menu[p].type = type;
				menu[p].type2 = type2;
				menu[p].num = p;
			
				menu[p].first();


				if( nopriority == 0 ){
					menu[p].priority_back_memo = priority_num;
					priority_num = i;
					priority_count++;
				}
				else{
					menu[p].nopriority = 1;
				}

				nopriority = 0;

				break;
			}
		}
		input.key_push_tm_reset();
		// If every slot is on, the loop ends with i equal to MENU_MAX, so create returns 12 rather
		// than a valid index.
		return i;
	}
	public int search( int type ){
		int i;
		int r=-1;
		for(i=0;i<MENU_MAX;i++){
			if( menu[i].on != 0 && menu[i].type == type ){
				r = i;
				break;
			}
		}
		return r;

	}

	public int on_check( ){
		int i;
		int r=0;
		for(i=0;i<MENU_MAX;i++){
			if( menu[i].on != 0 ){
				r=1;
				break;
			}
		}
		return r;
	}
	public void run(){
		int i;
		for(i=0;i<MENU_MAX;i++){
			menu[i].run();
		}
		
	}
	public void draw(){
		int i;
		for(i=0;i<MENU_MAX;i++){
			menu[i].draw();
		}
	}
	public void dialogdraw(){
		int i;
		for(i=0;i<MENU_MAX;i++){
			if( menu[i].type == DIALOG_CHECK_OK ){
				menu[i].draw();
			}
		}
	}

	public void cur_decide_se(){
		s.so.se_play( s.so.CURSOR_DECIDE );
	}
	public void cur_cancel_se(){
		s.so.se_play( s.so.CURSOR_CANCEL );
	}
}
