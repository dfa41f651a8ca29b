using System;
using DxLibDLL;

/// <summary>
/// The program's start: creates and wires every part, opens the window and runs the frame loop
/// at 60 frames a second. Started with the argument "editor" it opens the stage editor.
/// </summary>
public class GameMain{
	public Misc m;
	public MainCanvas g;
	public ImageSave im;
	public Input input;
	public Summary s;

	private int cap_key_memo;

	[STAThread]
	public static void Main( string[] args ){
		GameMain gm = new GameMain();
		gm.start( Array.IndexOf( args, "editor" ) >= 0 ? 1 : 0 );

		double next = gm.m.get_time();
		while( DX.ProcessMessage() == 0 ){
			gm.run();

			next += 1000.0 / 60;
			long w = (long)next - gm.m.get_time();
			if( w > 0 ) System.Threading.Thread.Sleep( (int)w );
			if( w < -100 ) next = gm.m.get_time();
		}
		DX.DxLib_End();
	}

	/// <summary>
	/// Creates every part, hands each the shared objects, reads the save file, applies the saved
	/// window options and starts on the logo, or on the editor when editor is 1.
	/// </summary>
	public void start( int editor ){
		m = new Misc();
		g = new MainCanvas();
		im = new ImageSave();
		input = new Input();
		s = new Summary();

		s.an = new Another();
		s.wa = new WaitAction();
		s.so = new Sound();
		s.save = new Savedata();
		s.meg = new MenuGroup();
		s.efg = new EffectGroup();
		s.pc = new PuzzleControl();
		s.ed = new Editor();
		s.tw = new Twitter();
		s.gm = new GameMisc();
		s.dm = new DrawMisc();
		for( int i=0; i<s.PUZZLE_FRAME_MAX; i++ ){
			s.pf[i] = new PuzzleFrame();
			s.pf[i].set( m, g, im, input, s );
		}

		s.set( m, g, input );
		im.set( m, g, s );
		s.an.set( m, g, im, input, s );
		s.wa.set( m, g, im, input, s );
		s.so.set( m, g, im, input, s );
		s.save.set( m, g, im, input, s );
		s.meg.set( m, g, im, input, s );
		s.efg.set( m, g, im, input, s );
		s.pc.set( m, g, im, input, s );
		s.ed.set( m, g, im, input, s );
		s.gm.set( m, g, im, input, s );
		s.dm.set( m, g, im, input, s );

		if( editor == 1 ){
			s.master_data_on = 0;
			s.editor_on = 1;
			s.pazzle_flag = 1;
		}

		s.init();
		input.init();
		s.pc.init();
		s.save.init();
		s.save.fileload();

		int window = 1;
		if( s.windows_mode == 0 && m.dialog_yesno( "フルスクリーンで起動しますか？" ) == 1 ) window = 0;
		if( s.windows_mode == 2 ) window = 0;
		DX.ChangeWindowMode( window );
		DX.SetGraphMode( s.dw, s.dh, 32 );
		DX.SetWindowSizeExtendRate( 1 + s.game_open_size * 0.25 );
		DX.DxLib_Init();

		g.init();
		im.init();
		s.so.init();
		s.an.init();
		s.wa.init();
		s.meg.init();
		s.efg.init();
		s.ed.init();
		s.gm.init();

		s.an.type = s.an.CIRCLE_LOGO;
		if( editor == 1 ){
			s.gametype = 1;
			s.pc.game_reset();
		}
		s.pf[0].init( 0 );
		s.pf[1].init( 1 );
	}

	/// <summary>
	/// One frame: input, the scene's logic, the shared parts, then the drawing of every
	/// draw_count_max-th frame.
	/// </summary>
	public void run(){
		input.run();
		s.meg.run();

		int pause = s.meg.search( s.meg.PAUSE );
		if( s.gametype == 6 ){
			s.an.run();
		}
		if( s.gametype == 1 ){
			s.ed.run();
			if( pause < 0 ){
				s.pc.run();
				for( int i=0; i<s.player_num(); i++ ) s.pf[i].run();
			}
		}

		s.run();
		s.wa.run();
		s.so.run();
		if( pause < 0 ){
			s.efg.run();
			s.gm.run();
		}
		g.run();
		s.tm++;

		int cap_key = DX.CheckHitKey( DX.KEY_INPUT_F12 );
		if( cap_key == 1 && cap_key_memo == 0 && s.sucreen_cap_flag == 1 ) g.screencapture();
		cap_key_memo = cap_key;

		s.draw_count++;
		if( s.draw_count >= s.draw_count_max ){
			s.draw_count = 0;
			draw();
		}
	}

	public void draw(){
		DX.ClearDrawScreen();
		if( s.gametype == 6 ){
			s.an.draw();
		}
		if( s.gametype == 1 ){
			s.pc.draw();
			s.ed.draw();
		}
		s.meg.draw();
		s.efg.draw( 3 );

		if( s.bright_level < 4 ){
			g.setClear( ( 4 - s.bright_level ) * 50 );
			g.sc( 0 );
			g.drawRect( 0, 0, 640, 480 );
			g.setClearre();
		}

		g.screencapture_save();
		DX.ScreenFlip();
	}
}
