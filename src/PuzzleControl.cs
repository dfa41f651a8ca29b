/*
 * Runs one puzzle-game screen: setup in init, a per-frame update in run and painting in draw, with
 * mode 1 for one player and mode 10 for two. In mode 1, run builds up charge at a rate that rises
 * with a level taken from player 0's score. Whenever endress_tm reaches next_point, damage_decide
 * turns that charge into a batch placed in player 0's current damage slot. Each of the sixteen
 * slots then moves up the screen until it reaches damage_line. run also counts the demo-play timer
 * and fades to the title screen, and draw shows the side panels, the batches, scores, time, level
 * and win counts.
 */
using System.Windows.Forms;

using System.Drawing.Imaging;
using DxLibDLL;

public class PuzzleControl : SetVoid
{
	/// <summary>
	/// Best player-0 all_score seen by run; neither init nor endress_reset clears it.
	/// </summary>
	public int 	hi_score;
	/// <summary>
	/// Set to 1 when run raises hi_score; init and endress_reset clear it.
	/// </summary>
	public int	hi_score_save_flag;
	/// <summary>
	/// Frames since the last batch spawn, counted only while player 0's start_tm is negative and
	/// battle_end is 0 or less.
	/// </summary>
	public int	endress_tm;
	/// <summary>
	/// Frame count endress_tm must reach before the next spawn: 60 from init, 1 from endress_reset,
	/// then next_create.
	/// </summary>
	public int	next_point;
	/// <summary>
	/// Grows by damage_speed each counted frame; damage_decide spends whole units of it.
	/// </summary>
	public float charge;
	public int[]	rote_save = new int[4];
	/// <summary>
	/// Highest level level_call_1P has returned so far, used to detect a newly reached level.
	/// </summary>
	public int	level_memo;
	/// <summary>
	/// Set to 1 when a new level is a multiple of 5; run clears it and zeroes
	/// s.use_bg_next_clear_tm.
	/// </summary>
	public int	level_flag;
	public int 	battle_all_frame;

	/// <summary>
	/// Defaults to mode 10 with two players; editor_on values 1, 2 and 3 select mode 1 with one
	/// player, and value 3 also clears editor_on, so it applies once.
	/// </summary>
	public void init()
	{
	   s.gamemode = 10;
	   s.playernum = 2;
	   if( s.editor_on == 1 ) { s.gamemode = 1; s.playernum = 1; }
	   if( s.editor_on == 2 ) { s.gamemode = 1; s.playernum = 1; }
	   if( s.editor_on == 3 ) { s.editor_on = 0; s.gamemode = 1; s.playernum = 1; }

	   charge = 0;
	   next_point = 60;
	   level_memo = 0;
	   level_flag = 0;

	   for( int i=0; i<4; ++i )
	   {
		   rote_save[i] = 0;
	   }

	   hi_score_save_flag = 0;
	}

	/// <summary>
	/// Clears both win counters and puts both fields back to cpu_type 0 and color_max 4.
	/// </summary>
	public void game_reset()
	{
		s.win_1p_num = 0;
		s.win_2p_num = 0;
		s.pf[0].cpu_type  = 0;
		s.pf[1].cpu_type  = 0;
		s.pf[0].color_max = 4;
		s.pf[1].color_max = 4;
		s.battle_end = 0; 
		s.use_bg_type = 0;
	}

	/// <summary>
	/// Returns 1 if rinput(1,i,0) is nonzero for any of the 13 indices 0 to 12, else 0.
	/// </summary>
	public int all_input_read()
	{
		int c = 0;
		for( int i=0; i<=12; ++i )
		{
			if( input.rinput(1,i,0)!=0 )
			{
				c = 1;
			}
		}
		return c;
	}

	public void run()
	{
	   if( s.editor_on==0 )
	   {
		
		if( s.demoplay>=1 )
		{
		// At demoplay 1, any input jumps the counter to 2000, which falls inside the 480..2100
		// window below, so the fade starts this same frame; two wins for either side instead
		// restart the count at 2.
		if( s.demoplay==1 )
		{
		int c = 0;
		if( all_input_read()==1 ) c = 1;
		if( c==1 ) s.demoplay=2000;

		if( s.win_1p_num>=2 || s.win_2p_num>=2 )
		{
		s.demoplay = 2;
		}
		}
		// Starting from 2, the count reaches 480 after 478 frames and triggers the fade.
		if( s.demoplay>=2 ) { s.demoplay++; }

		if( s.demoplay>=480 && s.demoplay<=2100 )
		{
		// Jumping to 30000 moves the counter past the window, so the fade is queued only once
		// while the count keeps rising.
		s.demoplay = 30000;
		s.cpu_flag1 = 0;
		s.cpu_flag2 = 0;
		s.efg.create(0,0,s.efg.FADE_OUT,0,0);
		// Input waits one frame longer than the fade, and the music volume falls over two frames
		// fewer, before the go-to-title action fires.
		input.wait(s.change_wait_tm(0)+1);
		s.so.bgm_chvol(-1,0,s.change_wait_tm(0)-2);
		s.wa.waitactset2(s.wa.GO_TITLE,s.change_wait_tm(0));
		}

		}

	   if( s.game_mode()==1 )
	   {
	   if( s.pf[0].start_tm<0 && s.battle_end<=0 )
	   {
		   ++endress_tm;
		   charge += damage_speed();
	   }

	   int b0 = 1;
	   if( b0==1 )
	   if( s.pazzle_check()==0 )
	   if( endress_tm>=next_point )
	   {
		   // A batch spawns only when pazzle_check is 0; the timer resets and the next interval is
		   // chosen before the charge is spent.
		   endress_tm      = 0;
		   next_point      = next_create();

		   int i;

		  i = s.pf[0].damage_slot;
		   // The batch starts at y 560 with wait -1000000, which marks it as still moving.
		   s.pf[0].damage_fall_num[i] += damage_decide();
		   s.pf[0].damage_fall_num_memo2[i] = s.pf[0].damage_fall_num[i];
		   s.pf[0].damage_wait_tm[i]   = -1000000;
		   s.pf[0].damage_endress_fall_y[i] = 560;
		   s.pf[1].next_damage_slot();
	   }

	   // A slot whose count is 0 or less and whose wait is at least -1000 has landed and been used
	   // up: it shows break effects at x 90 and 110, plays the sound only when both endress_tm and
	   // y are at least 60, and is parked at y 4000000 with wait -1000000 so this branch fires
	   // once.
	   for( int i=0; i<16; ++i )
	   {
		   if(	s.pf[0].damage_fall_num[i]<=0 &&
			   s.pf[0].damage_wait_tm[i]>=-1000 )
		   {
				   s.efg.create(90,s.pf[0].damage_endress_fall_y[i]+5,s.efg.LIFT_BREAK,0,0);
				   s.efg.create(110,s.pf[0].damage_endress_fall_y[i]+5,s.efg.LIFT_BREAK,1,0);
			   if( endress_tm>=60 && s.pf[0].damage_endress_fall_y[i]>=60 )
			   {
				   s.so.se_play(s.so.LIFT_BREAK);
			   }

			   s.pf[0].damage_endress_fall_y[i] = 4000000;
			   s.pf[0].damage_wait_tm[i]     = -1000000;
		   }

			if( s.pf[0].damage_endress_fall_y[i]>=0 )
			{
				// Moves up 1 pixel per frame, or a net 0.5 when pazzle_check is 1.
				s.pf[0].damage_endress_fall_y[i]=s.pf[0].damage_endress_fall_y[i]-1;
		         if( s.pazzle_check()==1 ) s.pf[0].damage_endress_fall_y[i]+=0.5f;

				// At or above the line, the count is copied to damage_fall_num_memo and wait is
				// set back to 10 on every such frame.
				if( s.pf[0].damage_endress_fall_y[i]<=damage_line() )
				{
					s.pf[0].damage_fall_num_memo[i] = s.pf[0].damage_fall_num[i];
					s.pf[0].damage_wait_tm[i] = 10;
				}
			}
	   }

	   if( level_flag==1 )
	   {
		level_flag      = 0;
		s.use_bg_next_clear_tm = 0;
	   }


		if( s.pf[0].all_score>hi_score )
		{
		   hi_score = s.pf[0].all_score;
		   hi_score_save_flag = 1;
		}

	   }
	   }
	}

	/// <summary>
	/// next_point 1 makes the first batch spawn after one counted frame, and charge starts at 1 so
	/// it holds one unit.
	/// </summary>
	public void endress_reset()
	{
	   next_point      = 1;
	   charge     = 1;
	   endress_tm = 0;
	   level_memo = 0;
	   level_flag = 0;
		   hi_score_save_flag = 0;
	}

	/// <summary>
	/// X of the right-hand panels: 540 with one player, otherwise 320.
	/// </summary>
	public int  call_x2()
	{
		int x = 320;
		if( s.player_num()==1 ) x = 540;
		return x;
	}

	/// <summary>
	/// X of the damage column: 100 with one player, otherwise 320.
	/// </summary>
	public int  call_x4()
	{
		int x = 320;
		if( s.player_num()==1 ) x = 100;
		return x;
	}

	/// <summary>
	/// Level is all_score/30/1000 in integer steps, so 95000 gives 3166 and then 3. level_flag is
	/// set only when the value reached on a call is a new multiple of 5, so a jump from 4 straight
	/// to 6 sets no flag.
	/// </summary>
	public int level_call_1P()
	{
		int n = 1;
	   	n = s.pf[0].all_score/30/1000;

		if( n>level_memo )
		{
		   level_memo = n;
		   if( n>=1 && n%5==0 ) level_flag=1;
		}

		return n;
	}

	/// <summary>
	/// Truncates charge and clamps it to 1..72, but spends it only when the result is 2 or more. A
	/// charge of 3.4 returns 3 and leaves 0.4; a charge of 0.7 returns 1 and leaves 0.7.
	/// </summary>
	public int damage_decide( )
	{
		float f = charge/1.0f;
		int i = (int)f;
	    if( i<=0 ) i=1;
	    if( i>72 ) i=72;
		if( i>=2 ) charge -= i;
		return i;
	}

   	/// <summary>
   	/// Gives 0.0015*(level+1) per frame, so at level 0 one unit of charge takes about 667 frames.
   	/// </summary>
   	public float damage_speed()
	{
		float speed = ( 0.15f*( level_call_1P()+1 ) ) / 100.0f;

	    return speed;
	}

   	/// <summary>
   	/// Gives 360-2(L+1)+rand2(10(L+1)) with a floor of 40; at level 4 that is 350 plus rand2(50).
   	/// </summary>
   	public int next_create()
	{
	   	int i = 300;
		i = 360 - (level_call_1P()+1)*2 + m.rand2( (level_call_1P()+1)*10 );
		if( i<40 ) i=40;
	    return i;
	}

	/// <summary>
	/// Counts field cells in rows 12 and up whose panel_type is 1 to 7 or 9, plus counts in slots
	/// whose wait is at least -2, which leaves out moving slots at -1000000.
	/// </summary>
	public int magi_num_check()
	{
	int c = 0;

	for( int x=0; x<s.pf[0].LEFT_MAX; ++x )
	{
	for( int y=12; y<s.pf[0].TOP_MAX; ++y )
	{
		int i = s.pf[0].pb[x][y].panel_type;
		if( i>=1 && i<=7 || i==9 ) c++;
	}
	}

	for( int i=0; i<16; ++i )
	{
		int k = s.pf[0].damage_fall_num[i];
		if( k>=1 && s.pf[0].damage_wait_tm[i]>=-2 ) c+=k;
	}

	return c;
	}

	/// <summary>
	/// The landing line moves down one pixel per level from 240; when pazzle_check is 1 it is fixed
	/// at 560.
	/// </summary>
	public int damage_line()
	{
		int y = 240+level_call_1P();
		if( s.pazzle_check()==1 ) y=560;
		return y;
	}	

	/// <summary>
	/// Draws a count capped at 144 as pieces: one large per 36, medium pieces for each 6 of the
	/// rest in rows of three, and a small one per unit left. For 50 that is one large, two medium
	/// (14/6) and two small (50%6), with the small ones shifted 30 pixels right.
	/// </summary>
	public void damage_draw(int x1, int y1, int ozyama_num )
	{
	if( ozyama_num>=1 )
	{
	   	g.sc(255);

	   	int nx = x1;
	   	int ny = y1;

		if( ozyama_num>36*4 ) ozyama_num = 36*4;

	   	int i;
		for( i=0; i<ozyama_num/36; ++i )
		{
		   s.dm.panel_draw( nx+i*57+40-(ozyama_num-36)/36*59/2, ny-10, 9,2,0,0 );
		}
		int j, ns = ozyama_num%36/6;
		int c = 0;
		for( j=0; j<=ns/4; ++j )
		{
		   for( i=j*3; i<ozyama_num%36/6; ++i )
		   {
		   c++;
		   if( c-2<=ns )
		   s.dm.panel_draw( nx+i%3*38+j*19, ny-j*36, 9,0,0,0 );
		   }
		}
		for( i=0; i<ozyama_num%6; ++i )
		{
		   s.dm.panel_draw( nx+i*20 -(ozyama_num%6-5)*10, ny+8, 9,1,0,0 );
		}	
	}
	}


	public void draw()
	{
	   s.dm.bg_draw(0,0);

	   if( s.game_mode()==1 )
	   {
	        s.efg.draw(4);

		int x0 = call_x4();
		int y0 = 56;
		int h0 = 396;

		int w = 32*4;

		// Clips to the damage column so the 4x11 background blocks and any parked slots at y
		// 4000000 draw only inside it.
		s.dm.boxdraw2( x0-w/2, y0, w, h0, 0 );
		g.setdrawarea( x0-w/2,y0,w,h0 );
	for( int k=0; k<=3; ++k )
	for( int i=0; i<=10; ++i )
	   {
		   int xx = x0 -64+k*36-8, yy =     56+i*36;
		   s.dm.block_draw( xx+18, yy+18 );
	   }

		for( int i=0; i<16; ++i )
		{
		   g.drawImage( im.loadcheck(1,25,0), x0, (int)( s.pf[0].damage_endress_fall_y[i] ) );
		   damage_draw( x0-60, (int)(s.pf[0].damage_endress_fall_y[i])-64+18, s.pf[0].damage_fall_num[i] );
		   g.sc(255);
		}
		g.setdrawareare();

		// Marks damage_line with an image and a translucent bar.
		g.drawImage( im.loadcheck(0,5,0), x0-80, damage_line(), 0.5f, 0.0f );

		g.setClear(0xc0);
		g.drawRect( x0, damage_line(),120,2, 1,0 );
		g.setClearre();

		int x2  = call_x2();
		int y2  = 120;
		int h  = 120;
		int w2 = 128;

		if( s.pazzle_check()==0 )
		{
		   g.setdrawarea( x2-w2/2, y2-h/2, w2, h );
		   for( int k=0; k<=3; ++k )
		   for( int i=0; i<=3; ++i )
		   {
			   int xx = x2 - 64 + k*36-8, yy = 56 + i*36;
			   s.dm.block_draw( xx+18, yy+18 );
		   }
		   g.setdrawareare();
		}

	   g.sc(255);

	   g.setfont( g.F_SCORE_STR_MINI );

	   // Time is derived from frame_count at 60 frames per second and frozen at 9:59 from 36000
	   // frames on; seconds are padded to two digits with "0".
	   int m2 = s.frame_count/3600;
	   int s2 = s.frame_count/60%60;
	   if( s.frame_count>=36000 ) { m2=9; s2=59; }
	   string str1 = string.Concat(s2);


	   g.str2( "NEXT MAGI",x2+18-70,    y2+18-110+4 );
	   g.str2( "TIME "+m2+":" + m.add_space_str2( str1, 2,1, "0" ), x2+18-70,    y2+18-110+6-30 );

	   g.setfont( 0 );

		if( s.pazzle_check()==0 )
		{
			int x3 = call_x2(), y3 = 264;
			int h2 = 120;
			int w3 = 128;

			g.setdrawarea( x3-w3/2, y3-(h2)/2, w3, h2 );
			for( int k=0; k<=3; ++k )
			for( int i=0; i<=3; ++i )
			   {
				  int xx = x3 -64+k*36-8, yy = 200 + i*36;
				   s.dm.block_draw( xx+18, yy+18 );
			   }

			if( s.player_num()==1 )
			{			
				int x4 = x3-w3/2+36-8, y4 = y3-(h2)/2+64+13;
				x4+=32;
				g.drawImage( im.loadcheck(2,0,0), x4,y4, 0.9f, 0.0f );

				string str = m.add_space_str2(string.Concat(level_call_1P()), 2,1, " ");

				g.setfont( g.F_SCORE_STR );
				g.sc(255);
				g.str2( "LEVEL:"+str, x3-60+4, y3 -12 -32 -10 );
				g.setfont( 0 );
			}

			   g.setdrawareare();
		}

		if( s.pazzle_check()==0 )
		{
			int x2b = call_x2(), y2b = 400;
			int w2b = 128;
			int h2b = 100;
			g.setdrawarea( x2b-w2b/2, y2b-h2b/2, w2b, h2b );
			for( int k=0; k<=3; ++k )
			for( int i=0; i<=3; ++i )
			   {
					int xx = x2b - 64 + k*36 - 8, yy = 336 + i*36;
					s.dm.block_draw( xx+18, yy+18 );
			   }
			g.setdrawareare();
		}
		else
		if( s.pazzle_check()==1 )
		{
			int x2b = call_x2(), y2b = 120;
			int w2b = 128;
			int h2b = 400 - 60;
			y2b+=h2b/3-4;
			g.setdrawarea( x2b-w2b/2, y2b-h2b/2, w2b, h2b );
			for( int k=0; k<=3; ++k )
			for( int i=0; i<=9; ++i )
			  {
					int xx = x2b - 64 + k*36 - 8, yy = 56 + i*36;
					s.dm.block_draw( xx+18, yy+18 );
			  }
			g.setdrawareare();

			x2b = call_x2();
			y2b = 434;
			w2b = 128;
			h2b = 36;
			g.setdrawarea( x2b-w2b/2, y2b-h2b/2, w2b, h2b );
			for( int k=0; k<=3; ++k )
			for( int i=9; i<=11; ++i )
			  {
					int xx = x2b - 64 + k*36 - 8, yy = 56 + i*36;
					s.dm.block_draw( xx+18, yy+18 );
			  }
			g.setdrawareare();

		}

		for( int i=0; i<s.player_num(); ++i ) s.pf[i].draw();

		int dx0 = 20, dy0 = 56, dy1 = 396;
		g.setdrawarea( 0, dy0+1, 640, dy1-1 );
		s.efg.draw(8);
		g.setdrawareare();

		int w5 = 128, x5 = call_x2(), y5 = 120, h5 = 120;

		if( s.pazzle_check()==0 )
		s.dm.boxdraw2( x5-w5/2, y5-h5/2, w5, h5, 0 );

		int y5b = 264, h5b = 120;
		if( s.pazzle_check()==0 )
		{
		g.sc(255);
		s.dm.boxdraw2( x5-w5/2, y5b-h5b/2, w5, h5b, 0 );
		}

		int y5c = 400, h5c = 100;
		if( s.pazzle_check()==0 )
		s.dm.boxdraw2( x5-w5/2, y5c-h5c/2, w5, h5c, 0 );

		if( s.pazzle_check()==0 )
		{
			g.setfont( g.F_SCORE_STR );
			int pp1m = 60, pp1p = -12;
			// Shown score is all_score/10/30*10, so 12345 gives 1234, then 41, then 410, clamped
			// to 0..99990 and padded to width 5.
			int all_score1 = s.pf[0].all_score/10/30*10;
			int hi_score1 = hi_score/10/30*10;

			all_score1 = m.iover( all_score1, 0, 99990 );
			hi_score1 = m.iover( hi_score1, 0, 99990 );

			string sa = m.add_space_str2(string.Concat(all_score1), 5, 1, " " );
			string she = m.add_space_str2(string.Concat(hi_score1), 5, 1, " " );

			int h6 = 32;
			int p6 = 0;
			
			g.sc(255);
			g.str2( "SCORE:", x5-pp1m, y5c + pp1p - h6 + p6 );
			g.sc(180,255,180);
			g.str2( "1P:"+sa, x5-pp1m+4, y5c + pp1p + 0*h6 + p6 );
			if( s.player_num()==1 )
			{
			g.sc(255);
			g.str2( "HI:"+she, x5-pp1m+4, y5c + pp1p + h6 + p6 );
			}
			g.setfont( 0 );
		}
		else
		if( s.pazzle_check()==1 )
		{
			int x5d = call_x2(), y5d = 120, h5d = 340;
			y5d+=h5d/3-4;
			s.dm.boxdraw2( x5d-w5/2, y5d-h5d/2, w5, h5d, 0 );

			x5d = call_x2();
			y5d = 434;
			h5d = 36;
			s.dm.boxdraw2( x5d-w5/2, y5d-h5d/2, w5, h5d, 0 );

			g.setfont( g.F_SCORE_STR );
			
			g.sc(250);
			
			// In puzzle mode the lower box shows magi_num_check's count instead of scores.
			g.str2( m.add_space_str2( "残り:"+magi_num_check(), 3,1, " " ), x5d-w5/2+6, y5d-h5d/2+6  );

			g.setfont( 0 );
		}

		int nam_y = 454;
		g.setfont( g.F_SCORE_STR );
		g.sc( 180,255,180 );
		g.str2( "エリィ",208,nam_y);
		g.setfont( 0 );

		s.efg.draw(0);
		s.efg.draw(5);

	   }

	   if( s.game_mode()==10 )
	   {
	        s.efg.draw(4);

		int x2  = 320, y2  = 120;
		int h  = 120;
		int w2 = 128;
		g.setdrawarea( x2-w2/2, y2-h/2, w2, h );
		for( int k=0; k<=3; ++k )
		for( int i=0; i<=3; ++i )
		   {
			  int xx = 256+k*36-8, yy = 56 +i*36;
			   s.dm.block_draw( xx+18, yy+18 );
		   }
		g.setdrawareare();

	   g.sc(255);

	   g.setfont( g.F_SCORE_STR_MINI );

	   int m2 = s.frame_count/3600;
	   int s2 = s.frame_count/60%60;
	   if( s.frame_count>=36000 ) { m2=9; s2=59; }
	   string str1 = string.Concat(s2);

	   g.str2( "NEXT MAGI",x2+18-70,    y2+18-110+4 );
	   // The time line appears only once battle_end is 1 or more.
	   if( s.battle_end>=1 )
	   g.str2( "TIME "+m2+":" + m.add_space_str2( str1, 2,1, "0" ), x2+18-70,    y2+18-110+6-30 );

	   g.setfont( 0 );

	   int x3 = 320, y3 = 264;
	   g.setdrawarea( x3-w2/2, y3-h/2, w2, h );
	   for( int k=0; k<=3; ++k )
	   for( int i=0; i<=3; ++i )
	      {
		   int xx = 256+k*36-8, yy = 200 +i*36;
		   s.dm.block_draw( xx+18, yy+18 );
		 }

	   int win_h = 76;
	   int x4 = x3-w2/2+36-8, y4 = y3-h/2+77;
	   g.turn();
	   g.drawImage( im.loadcheck(2,0,0), x4,y4, 0.9f, 0.0f );
	   g.turnre();

	   g.setfont( g.F_SCORE_STR );
	   int win1 = s.win_1p_num;
	   // Win counts are clamped to 0..255 and zero-padded to two digits; 1P is also padded with a
	   // space to width 3.
	   win1 = m.iover( win1, 0, 255 );
	   string win1_str = string.Concat(win1);
	   win1_str = m.add_space_str2( win1_str, 2,1, "0" );
	   win1_str = m.add_space_str2( win1_str, 3,1, " " );
	   g.sc( 180,255,180 );
	   g.str2( win1_str, x4-24, y4-win_h );
	   g.setfont( 0 );

	   int x4b = x3-w2/2+24+72+8, y4b = y3-h/2+77;
	   g.drawImage( im.loadcheck(2,24,0), x4b,y4b, 0.8f, 0.0f );

	   g.setfont( g.F_SCORE_STR );
	   int win2 = s.win_2p_num;
	   win2 = m.iover( win2, 0, 255 );
	   string win2_str = string.Concat(win2);
	   win2_str = m.add_space_str2( win2_str, 2,1, "0" );
	   g.sc( 255,210,234 );
	   g.str2( win2_str, x4b-24, y4b-win_h );
	   g.setfont( 0 );

	   g.setdrawareare();

	   int y3b = 400, h3b = 100;
	   g.setdrawarea( x3-w2/2, y3b-h3b/2, w2, h3b );
	   for( int k=0; k<=3; ++k )
	   for( int i=0; i<=3; ++i )
	      {
		   int xx = 256+k*36-8, yy = 336 +i*36;
		   s.dm.block_draw( xx+18, yy+18 );
		 }
	   g.setdrawareare();

	   for( int i=0; i<s.player_num(); ++i ) s.pf[i].draw();

	   int dx0 = 20, dy0 = 56, dy1 = 396;
	   g.setdrawarea( 0, dy0+1, 640, dy1-1 );
	   s.efg.draw(8);
	   g.setdrawareare();

	   int w5 = 128, x5 = 320, y5 = 120, h5 = 120;
	   s.dm.boxdraw2( x5-w5/2, y5-h5/2, w5, h5, 0 );

	   int y5b = 264, h5b = 120;
	   g.sc(255);
	   s.dm.boxdraw2( x5-w5/2, y5b-h5b/2, w5, h5b, 0 );

	   int y5c = 400, h5c = 100;
	   s.dm.boxdraw2( x5-w5/2, y5c-h5c/2, w5, h5c, 0 );

	   g.setfont( g.F_SCORE_STR );
	   int pp1m = 60, pp1p = -12;
	   int all_score1 = s.pf[0].all_score/10/30*10;
	   int all_score2 = s.pf[1].all_score/10/30*10;

	   all_score1 = m.iover( all_score1, 0, 99990 );
	   all_score2 = m.iover( all_score2, 0, 99990 );

	   string sa = m.add_space_str2(string.Concat(all_score1), 5, 1, " " );
	   string sa2 = m.add_space_str2(string.Concat(all_score2), 5, 1, " " );

	   int h6 = 32;

	   g.sc(255);
	   g.str2( "SCORE:", x5-pp1m, y5c + pp1p - h6 );
	   g.sc(180,255,180);
	   g.str2( "1P:"+sa, x5-pp1m+4, y5c + pp1p );
	   g.sc(255,210,234);
	   g.str2( "2P:"+sa2, x5-pp1m+4, y5c + pp1p + h6 );
	   g.setfont( 0 );

	   int nam_y = 454;
	   g.setfont( g.F_SCORE_STR );
	   g.sc( 180,255,180 );
	   g.str2( "エリィ",16, nam_y);
	   g.sc( 255,210,234 );
	   g.str2( "ファータ",520,nam_y);
	   g.setfont( 0 );	

	   s.efg.draw(0);
	   s.efg.draw(5);

	   }
	
	// draw2 runs for every player after all the mode-specific drawing.
	if( s.player_num()==2)
	for( int i=0; i<s.player_num(); ++i ) s.pf[i].draw2();
	else
	{
	for( int i=0; i<s.player_num(); ++i ) s.pf[i].draw2();
	}

	if( s.demoplay>=1 )
	{
		g.setfont( g.F_SCORE_STR );
			g.sc(250);
			for( int hh=0; hh<=1; ++hh )
			{
				int hx = s.pf[hh].call_x();
				int hy = 320 - 60;
				string st = "DEMO PLAY";
				// DEMO PLAY is drawn over both fields and bobs with sin_r(10, tm*3/2).
				g.str2( st, hx+48, hy + m.sin_r(10,s.tm*3/2) - 36 );
			}
		g.setfont( 0 );
	}

	}
}
