using System;
using System.IO;
using System.Text;
using DxLibDLL;
using Xunit;

/// <summary>Title, main menu, pause, options, key config, demo and the save file, through Play's keyboard.</summary>
public class MenuTests{
	const int Z = DX.KEY_INPUT_Z, X = DX.KEY_INPUT_X, A = DX.KEY_INPUT_A, S = DX.KEY_INPUT_S;
	const int UP = DX.KEY_INPUT_UP, DOWN = DX.KEY_INPUT_DOWN, LEFT = DX.KEY_INPUT_LEFT, RIGHT = DX.KEY_INPUT_RIGHT;

	static void to_title_menu( Play p ){
		p.ready( p.s.meg.TITLE_START );
		p.press( Z );
		p.ready( p.s.meg.TITLE_MENU );
	}

	/// <summary>Main menu -> options (row 3).</summary>
	static Menu to_options( Play p ){
		p.to_main();
		p.keys( DOWN, DOWN, DOWN, Z );
		return p.ready( p.s.meg.OPTION, 10 );
	}

	static string dat( Play p ){ return Path.Combine( p.dir, "systemdata/system.dat" ); }

	static Action<string> with_dat( byte[] b ){
		return d => File.WriteAllBytes( Path.Combine( d, "systemdata/system.dat" ), b );
	}

	[Fact]
	public void title_menu_starts_the_main_menu_or_ends_the_program(){
		using( Play p = new Play() ){
			to_title_menu( p );
			Assert.Null( p.menu( p.s.meg.TITLE_START ) );
			p.press( Z );
			Assert.True( p.until( () => p.s.an.type == p.s.an.MAIN_MENU && p.menu( p.s.meg.MAIN_MENU ) != null, 120 ) );
		}
		using( Play p = new Play() ){
			to_title_menu( p );
			p.press( DOWN );
			Assert.Equal( 1, p.menu( p.s.meg.TITLE_MENU ).cursor_select );
			p.press( Z );
			Assert.False( p.frames( 1 ) );
		}
	}

	[Fact]
	public void main_menu_refuses_versus_and_training_opens_options_and_cancels_to_title(){
		using( Play p = new Play() ){
			p.to_main();
			foreach( int row in new[]{ 1, 2 } ){
				p.keys( DOWN, Z );
				Assert.Equal( row, p.menu( p.s.meg.MAIN_MENU ).cursor_select );
				p.frames( 60 );
				Assert.Null( p.menu( p.s.meg.GAMESTART_YESNO_2 ) );
				Assert.Null( p.menu( p.s.meg.TRANING_SELECT ) );
				Assert.Equal( p.s.an.MAIN_MENU, p.s.an.type );
				Assert.Equal( 6, p.s.gametype );
				Assert.True( p.s.wa.waitaction_tm < 0 );
			}
			p.keys( DOWN, Z );
			Assert.NotNull( p.menu( p.s.meg.OPTION ) );
			Assert.Null( p.menu( p.s.meg.MAIN_MENU ) );
			p.press( X );
			p.ready( p.s.meg.MAIN_MENU, 10 );
			p.press( X );
			Assert.True( p.until( () => p.s.an.type == p.s.an.TITLE && p.menu( p.s.meg.TITLE_START ) != null, 150 ) );
		}
	}

	[Fact]
	public void pause_stops_the_score_attack_resumes_and_goes_to_title(){
		using( Play p = new Play() ){
			p.to_main();
			p.press( Z );
			Menu yes = p.ready( p.s.meg.GAMESTART_YESNO_2, 10 );
			Assert.Equal( 0, yes.type2 );
			p.press( Z );
			Assert.True( p.until( () => p.s.gametype == 1 && p.gm.input.input_wait == 0, 120 ) );
			Assert.Equal( 1, p.s.game_mode() );
			p.press( DOWN );  // the field waits for a key, then Ready, Go
			Assert.True( p.until( () => p.s.pf[0].ready_tm < 0, 200 ) );
			p.frames( 20 );

			p.press( A );
			Assert.NotNull( p.menu( p.s.meg.PAUSE ) );
			int count = p.s.frame_count, tm = p.s.pf[0].main_tm;
			p.frames( 40 );
			Assert.Equal( count, p.s.frame_count );
			Assert.Equal( tm, p.s.pf[0].main_tm );

			p.ready( p.s.meg.PAUSE );
			p.press( Z );
			Assert.Null( p.menu( p.s.meg.PAUSE ) );
			p.frames( 20 );
			Assert.True( p.s.frame_count > count );

			p.press( A );
			p.ready( p.s.meg.PAUSE );
			p.keys( DOWN, Z );
			Assert.True( p.until( () => p.s.gametype == 6 && p.s.an.type == p.s.an.TITLE && p.menu( p.s.meg.TITLE_START ) != null, 150 ) );
		}
	}

	[Fact]
	public void options_are_saved_on_leaving_and_read_by_the_next_start(){
		byte[] saved;
		using( Play p = new Play() ){
			Menu o = to_options( p );
			// BGM 100 -> wraps to 0; SE -20; voice -10; draw rate 1 -> wraps to 3; brightness 3;
			// window "ask at each start"; screen size x1.5.
			p.keys( RIGHT, DOWN, LEFT, LEFT, DOWN, LEFT, DOWN, LEFT, DOWN, LEFT, DOWN, LEFT, DOWN, RIGHT, RIGHT );
			Assert.Equal( 6, o.cursor_select );
			Assert.Equal( 100, File.ReadAllBytes( dat( p ) )[1] );
			p.press( X );
			p.ready( p.s.meg.MAIN_MENU, 10 );
			saved = File.ReadAllBytes( dat( p ) );
			Assert.Equal( new byte[]{ 0, 80, 90, 3, 3, 0, 2 }, new ArraySegment<byte>( saved, 1, 7 ) );

			Play q = null;
			try{
				var shown = p.answer( false, () => q = new Play( 0, with_dat( saved ) ) );
				Assert.Contains( "Yes", shown );  // the start asks about full screen
				Assert.Equal( new[]{ 0, 80, 90, 3, 3, 0, 2, 2 }, new[]{ q.s.bgm_vol, q.s.se_vol, q.s.voice_vol,
					q.s.draw_count_max, q.s.bright_level, q.s.windows_mode, q.s.game_open_size, q.s.game_open_size_memo } );
			}finally{ if( q != null ) q.Dispose(); }
		}
	}

	[Fact]
	public void key_config_binds_decide_to_another_button_and_reset_restores_it(){
		using( Play p = new Play() ){
			to_options( p );
			p.keys( UP, Z );  // row 7, key config
			p.ready( p.s.meg.KEY_CONFIG_SELECT, 10 );
			p.press( Z );
			Menu kc = p.ready( p.s.meg.KEY_CONFIG1, 10 );
			Assert.Equal( 0, kc.type2 );
			p.press( Z );
			Assert.Equal( 1, kc.cursor_select );
			p.press( S );
			Assert.Equal( 256, p.gm.input.input_save_box[0][0] );
			Assert.Equal( 2, kc.cursor_select );

			p.keys( DOWN, DOWN, DOWN, DOWN, DOWN, Z );
			Assert.Equal( 7, kc.cursor_select );  // Z decides nothing now
			Assert.Same( kc, p.menu( p.s.meg.KEY_CONFIG1 ) );
			p.press( S );
			p.ready( p.s.meg.KEY_CONFIG_SELECT, 10 );
			p.press( S );
			kc = p.ready( p.s.meg.KEY_CONFIG1, 10 );

			p.keys( UP, UP );
			Assert.Equal( 6, kc.cursor_select );
			p.press( S );
			p.ready( p.s.meg.KEY_CONFIG_INIT_YESNO_2, 10 );
			p.keys( LEFT, S );
			Assert.Null( p.menu( p.s.meg.KEY_CONFIG_INIT_YESNO_2 ) );
			Assert.Equal( 16, p.gm.input.input_save_box[0][0] );
			p.ready( p.s.meg.KEY_CONFIG1, 10 );
			p.keys( DOWN, Z );
			p.ready( p.s.meg.KEY_CONFIG_SELECT, 10 );
		}
	}

	[Fact]
	public void idle_title_runs_the_cpu_demo_and_a_key_returns_to_title(){
		using( Play p = new Play() ){
			p.ready( p.s.meg.TITLE_START );
			Assert.True( p.until( () => p.s.gametype == 1, 2300 ) );
			Assert.Equal( 1, p.s.demoplay );
			Assert.Equal( 1, p.s.cpu_flag1 );
			Assert.Equal( 1, p.s.cpu_flag2 );
			Assert.Equal( 2, p.s.player_num() );
			Assert.True( p.until( () => p.s.pf[0].ready_tm < 0 && p.gm.input.input_wait == 0, 300 ) );
			p.press( X );
			Assert.True( p.until( () => p.s.gametype == 6 && p.s.an.type == p.s.an.TITLE, 120 ) );
			p.ready( p.s.meg.TITLE_START );
			Assert.Equal( 0, p.s.demoplay );
			Assert.Equal( 0, p.s.cpu_flag1 + p.s.cpu_flag2 );
		}
	}

	[Fact]
	public void save_file_round_trip_keeps_hi_score_bindings_and_scrambled_accounts(){
		using( Play p = new Play() ){
			p.s.pc.hi_score = 1234567;
			p.gm.input.player_num[1] = 2;
			p.gm.input.input_save_box[0][1] = 512;
			p.gm.input.input_save_box[3][1] = 1024;
			p.s.pc.rote_save[1] = 1;
			p.s.tw.ConsumerKey = "ck-Alpha9";
			p.s.tw.AccessToken = "鍵-token";
			p.s.tw.AccessTokenSecret = new string( 'q', 70 );
			to_options( p );
			p.press( X );
			p.ready( p.s.meg.MAIN_MENU, 10 );
			byte[] saved = File.ReadAllBytes( dat( p ) );
			Assert.Equal( 1024, saved.Length );
			string raw = Encoding.ASCII.GetString( saved );
			Assert.DoesNotContain( "ck-Alpha9", raw );
			Assert.DoesNotContain( "token", raw );

			using( Play q = new Play( 0, with_dat( saved ) ) ){
				Assert.Equal( 1234567, q.s.pc.hi_score );
				Assert.Equal( 2, q.gm.input.player_num[1] );
				Assert.Equal( 512, q.gm.input.input_save_box[0][1] );
				Assert.Equal( 1024, q.gm.input.input_save_box[3][1] );
				Assert.Equal( 16, q.gm.input.input_save_box[0][0] );
				Assert.Equal( 1, q.s.pc.rote_save[1] );
				Assert.Equal( "ck-Alpha9", q.s.tw.ConsumerKey );
				Assert.Equal( "", q.s.tw.ConsumerSecret );
				Assert.Equal( "鍵-token", q.s.tw.AccessToken );
				Assert.Equal( new string( 'q', 60 ), q.s.tw.AccessTokenSecret );
			}
		}
	}

	[Fact]
	public void missing_save_file_is_written_fresh_and_an_unwritable_one_ends_the_program(){
		using( Play p = new Play() ){
			byte[] b = File.ReadAllBytes( dat( p ) );
			Assert.Equal( 1024, b.Length );
			Assert.Equal( new byte[]{ 1, 100, 100, 100, 1, 4, 1, 0 }, new ArraySegment<byte>( b, 0, 8 ) );
			Assert.Equal( new[]{ 1, 0, 0, 0 }, p.gm.input.player_num );
			Assert.Equal( new[]{ 16, 32, 64, 128, 256, 512 }, new[]{ p.gm.input.input_save_box[0][0], p.gm.input.input_save_box[1][0],
				p.gm.input.input_save_box[2][0], p.gm.input.input_save_box[3][0], p.gm.input.input_save_box[4][0], p.gm.input.input_save_box[5][0] } );
			Assert.Equal( "", p.s.tw.ConsumerKey );

			to_options( p );
			Directory.Delete( Path.Combine( p.dir, "systemdata" ), true );
			var shown = p.answer( true, () => p.press( X ) );
			Assert.Contains( "OK", shown );  // the error message
			Assert.False( p.frames( 1 ) );
		}
	}
}
