using System;
using System.IO;
using System.Linq;
using DxLibDLL;
using Xunit;

/// <summary>Score attack, versus, training, result, and the field's rules on editor stages; draw rate Low.</summary>
public class BattleTests{
	const int Z = DX.KEY_INPUT_Z, X = DX.KEY_INPUT_X, C = DX.KEY_INPUT_C, DOWN = DX.KEY_INPUT_DOWN;
	const int LEFT = DX.KEY_INPUT_LEFT, RIGHT = DX.KEY_INPUT_RIGHT;

	static byte[] save( int hi ){
		byte[] b = new byte[1024];
		b[0] = 1; b[1] = b[2] = b[3] = 100; b[4] = 3; b[5] = 4; b[6] = 1; b[90] = 1;
		put( b, 50, hi );
		for( int r=0; r<=5; r++ ) for( int i=0; i<4; i++ ) put( b, 100+r*4+i*40, 16<<r );
		return b;
	}
	static void put( byte[] b, int at, int v ){ for( int k=0; k<4; k++ ) b[at+k] = (byte)( v >> ( 24-8*k ) ); }

	/// <summary>A start with a save file; key 2 held skips the pause at each scene change (WaitAction).</summary>
	static Play start( byte[] sav, int editor = 0, string stage = null ){
		Play p = new Play( editor, d => {
			File.WriteAllBytes( Path.Combine( d, "systemdata/system.dat" ), sav );
			if( stage != null ) File.WriteAllText( Path.Combine( d, "editdata.txt" ), stage );
		} );
		DX.stub_key( DX.KEY_INPUT_2, 1 );
		return p;
	}

	/// <summary>Editor start with a stage (pieces, a garbage entry, the field's bottom rows), then Enter.</summary>
	static Play stage( string[] tumo, string ozyama, string[] rows ){
		string t = "<tumo_panel>";
		for( int i=0; i<8; i++ ) t += "{" + ( i<tumo.Length ? tumo[i] : "0,0,0,0" ) + ",}";
		t += "</tumo_panel><ozyama_panel>{" + ozyama + ",}</ozyama_panel><put_panel>";
		for( int y=13; y<=23; y++ ){ int k = y-24+rows.Length; t += "{" + ( k>=0 ? rows[k] : "0,0,0,0,0,0" ) + ",}"; }
		Play p = start( save( 0 ), 1, t + "</put_panel>" );
		p.frames( 3 );
		p.press( DX.KEY_INPUT_RETURN );
		return p;
	}

	static void hold_until( Play p, int key, Func<bool> done, int max ){
		DX.stub_key( key, 1 );
		bool ok = p.until( done, max );
		DX.stub_key( key, 0 );
		p.frames( 1 );
		Assert.True( ok );
	}
	static void started( Play p ){
		Assert.True( p.until( () => p.s.gametype == 1 && p.s.wa.waitaction_tm < -1 && p.gm.input.input_wait == 0, 200 ) );
	}
	static int count( PuzzleFrame f, int type ){
		int n = 0;
		for( int x=0; x<6; x++ ) for( int y=0; y<24; y++ ) if( f.pb[x][y].panel_type == type ) n++;
		return n;
	}

	[Fact]
	public void score_attack_from_the_title_moves_rotates_lands_and_continues_after_game_over(){
		using( Play p = start( save( 0 ) ) ){
			Summary s = p.s; PuzzleFrame f = s.pf[0];
			p.to_main();
			p.press( Z );
			Assert.Equal( 0, p.menu( s.meg.GAMESTART_YESNO_2 ).type2 );
			p.press( Z );
			started( p );
			Assert.Equal( new[]{ 1, 1, 0, 0 }, new[]{ s.gamemode, s.playernum, s.cpu_flag1, s.cpu_flag2 } );
			p.frames( 5 );
			Assert.Equal( 1, f.start_tm );
			p.press( X );
			Assert.True( p.until( () => f.ready_tm == 21, 60 ) );
			Assert.Contains( s.efg.ef, e => e.on != 0 && e.type == s.efg.READY_LOGO );
			Assert.True( p.until( () => f.ready_tm < 0, 80 ) );
			Assert.Equal( new[]{ 2, 11 }, new[]{ f.fall_x, f.fall_y } );
			// PuzzleControl's first drop of the round waits in the side lift, rising
			Assert.True( f.damage_fall_num[0] >= 1 );
			float lift = f.damage_endress_fall_y[0];
			Assert.True( lift < 560 );

			p.press( LEFT );
			Assert.Equal( 1, f.fall_x );
			int[] q = (int[])f.fall_panel.Clone();
			p.press( Z );
			Assert.Equal( new[]{ q[1], q[3], q[0], q[2] }, f.fall_panel );
			p.press( X );
			Assert.Equal( q, f.fall_panel );
			hold_until( p, DOWN, () => f.main_type != 0, 100 );
			Assert.True( p.until( () => f.main_type == 0, 60 ) );
			// each column of the piece settles on the floor, its empty quarter closed up
			for( int c=0; c<2; c++ ){
				int[] col = new[]{ q[2+c], q[c] }.Where( v => v != 0 ).ToArray();
				for( int k=0; k<3; k++ ) Assert.Equal( k < col.Length ? col[k] : 0, f.pb[1+c][23-k].panel_type );
			}
			Assert.True( f.damage_endress_fall_y[0] < lift );

			hold_until( p, DOWN, () => s.battle_end == 1, 900 );
			Assert.Equal( 0, s.win_2p_num );
			p.press( DOWN );
			Assert.Equal( 0, f.menu_cursor );
			Assert.True( p.until( () => f.main_tm >= s.lose_next_tm, 80 ) );
			p.press( DOWN );
			Assert.Equal( 1, f.menu_cursor );
			p.press( DX.KEY_INPUT_UP );
			p.press( Z );
			Assert.True( p.until( () => s.battle_end == 0, 60 ) );
			Assert.Equal( 0, f.panel_num_check() );
			Assert.True( f.ready_tm >= 0 );
		}
	}

	[Fact]
	public void score_attack_hi_score_is_written_at_game_over_and_read_by_the_next_start(){
		byte[] file; int hi;
		// four 1s at the bottom left; columns 2 and 3 filled up to row 15 with 6s and 7s
		using( Play p = stage( new[]{ "5,0,1,5", "4,0,4,4" }, "0,0",
				Enumerable.Range( 0, 9 ).Select( i => ( i>6 ? "1,1," : "0,0," ) + ( i%2==0 ? "7,6" : "6,7" ) + ",0,0" ).ToArray() ) ){
			Summary s = p.s; PuzzleFrame f = s.pf[0];
			Assert.Equal( 1, s.gamemode );
			p.press( LEFT ); p.press( LEFT ); p.press( C );
			hold_until( p, DOWN, () => f.main_type != 0, 60 );
			Assert.True( p.until( () => f.main_type == 0, 150 ) );
			Assert.Equal( 0, count( f, 1 ) );
			Assert.True( p.until( () => f.all_score > 0 && f.all_score == f.all_score_num, 60 ) );
			Assert.Equal( f.all_score, s.pc.hi_score );
			// puts the game over's third frame, where PuzzleFrame.draw2 saves, on an undrawn frame
			Assert.True( p.until( () => s.tm % 3 == 0, 3 ) );
			hold_until( p, DOWN, () => s.battle_end == 1, 60 );
			Assert.True( p.until( () => f.main_tm >= s.lose_next_tm, 80 ) );
			p.press( DOWN ); p.press( Z );
			Assert.True( p.until( () => s.gametype == 6 && s.an.type == s.an.TITLE, 80 ) );
			hi = s.pc.hi_score;
			file = File.ReadAllBytes( Path.Combine( p.dir, "systemdata/system.dat" ) );
		}
		Assert.Equal( hi, file[50]<<24 | file[51]<<16 | file[52]<<8 | file[53] );
		using( Play p = start( file ) ) Assert.Equal( hi, p.s.pc.hi_score );
	}

	[Fact]
	public void stage_garbage_lands_then_the_trigger_breaks_a_group_of_five_and_chains(){
		using( Play p = stage( new[]{ "6,0,6,7", "3,0,1,4", "3,0,3,3", "0,3,3,3" }, "2,0",
				new[]{ "2,2,0,0,0,0", "1,1,0,0,0,0", "1,1,2,2,2,0" } ) ){
			PuzzleFrame f = p.s.pf[0];
			// piece 1 to the right; the stage's two garbage blocks fall after its turn, from column 0
			p.press( RIGHT ); p.press( RIGHT );
			Assert.True( p.until( () => f.damage_wait_tm[0] == -1, 300 ) );
			hold_until( p, DOWN, () => f.main_type == 1, 100 );
			// the trigger is not taken while the landed piece settles: no circle shows for a break that could not come
			p.press( C );
			Assert.DoesNotContain( p.s.efg.ef, e => e.on != 0 && e.type == p.s.efg.MAGIC_CIRCLE );
			Assert.True( p.until( () => f.main_type == 0, 100 ) );
			Assert.Equal( new[]{ 9, 9, 2 }, new[]{ f.pb[0][20].panel_type, f.pb[1][20].panel_type, count( f, 9 ) } );
			Assert.Equal( 2, f.all_damage_num );

			// piece 2 with the trigger makes five 1s; the 2s above fall onto three 2s: a chain
			p.press( C );
			hold_until( p, DOWN, () => f.chain2 == 2, 150 );
			int single = f.score;
			Assert.True( single > 0 );
			Assert.Equal( 0, count( f, 1 ) );
			Assert.Equal( 2, count( f, 9 ) );
			Assert.True( p.until( () => f.main_type == 4, 150 ) );
			// the chain's five cells outscore the first five (less the two garbage at 100, doubled)
			Assert.True( f.score - single - 400 > single );
			Assert.Equal( new[]{ 0, 0 }, new[]{ count( f, 2 ), count( f, 9 ) } );
			int total = f.score;
			Assert.True( p.until( () => f.all_score == total && p.s.pc.hi_score == total, 60 ) );

			// four of a colour do not break on the trigger; seven do not break without it
			Assert.True( p.until( () => f.main_type == 0, 30 ) );
			p.press( C );
			hold_until( p, DOWN, () => f.main_type == 4, 100 );
			Assert.Equal( new[]{ 4, 0 }, new[]{ count( f, 3 ), f.score } );
			Assert.True( p.until( () => f.main_type == 0, 30 ) );
			p.press( LEFT );
			hold_until( p, DOWN, () => f.main_type == 4, 100 );
			Assert.Equal( 7, count( f, 3 ) );
		}
	}

	[Fact]
	public void versus_shares_one_queue_and_a_training_match_ends_on_the_result_screen(){
		using( Play p = start( save( 0 ) ) ){
			Summary s = p.s; PuzzleFrame a = s.pf[0], b = s.pf[1];
			p.to_main();
			s.meg.create( 0, 0, s.meg.GAMESTART_YESNO_2, 1 );
			p.press( Z );
			started( p );
			Assert.Equal( new[]{ 10, 2, 0, 0 }, new[]{ s.gamemode, s.playernum, s.cpu_flag1, s.cpu_flag2 } );
			// one queue for both sides, coloured from the round's first colours, never 0
			Assert.Equal( s.gm.tumo_num1, s.gm.tumo_num2 );
			Assert.Equal( a.fall_panel, b.fall_panel );
			Assert.Equal( Enumerable.Range( 1, 7 ), s.use_color_type.OrderBy( c => c ) );
			int[] colours = s.use_color_type.Skip( 1 ).Take( a.color_max ).ToArray();
			for( int i=0; i<1024; i+=4 ){
				int[] piece = s.gm.tumo_num1.Skip( i ).Take( 4 ).ToArray();
				Assert.Equal( 3, piece.Count( c => colours.Contains( c ) ) );
				Assert.Equal( 1, piece.Count( c => c == 0 ) );
			}

			// training ふつう: the CPU moves and places by itself, touching its colour where it can, bar a
			// rare tie or a column too tall to use
			s.meg.create( 0, 0, s.meg.GAMESTART_YESNO_2, 31 );
			p.press( Z );
			started( p );
			Assert.Equal( new[]{ 0, 1, 1, 1 }, new[]{ s.cpu_flag1, s.cpu_flag2, b.eai.cpu_type, b.eai.cpu_level } );
			p.press( X );
			Assert.True( p.until( () => a.ready_tm < 0 && b.ready_tm < 0, 200 ) );
			int seen = b.tumo_count, could = 0, did = 0;
			p.until( () => {
				if( b.tumo_count != seen ){
					seen = b.tumo_count;
					bool any = false;
					for( int x=0; x<5; x++ ){
						int[] q = b.fall_panel;
						for( int r=0; r<4; r++, q = new[]{ q[2], q[0], q[3], q[1] } ) any |= links( b, x, q );
					}
					if( any ){ could++; if( links( b, b.fall_x, b.fall_panel ) ) did++; }
				}
				return could >= 8 || s.battle_end != 0;
			}, 6000 );
			Assert.True( b.panel_num_check() > 0 );

			// player 1 drops everything straight down and loses; quitting goes to the result
			hold_until( p, DOWN, () => s.battle_end != 0, 900 );
			Assert.Equal( 1, s.win_1p_num + s.win_2p_num );
			Assert.True( p.until( () => a.main_tm >= s.lose_next_tm, 80 ) );
			p.press( DOWN ); p.press( Z );
			Assert.True( p.until( () => s.gametype == 6 && s.an.type == s.an.RESULT, 150 ) );
			Assert.True( p.until( () => s.an.tm > 2 && p.gm.input.input_wait == 0, 60 ) );
			p.press( X );
			Assert.True( p.until( () => s.an.type == s.an.CIRCLE_LOGO, 80 ) );
			Assert.True( could >= 3 );
			Assert.True( did >= could - 1 );
		}
	}

	[Fact]
	public void training_levels_and_the_hardest_level_give_the_cpu_its_settings(){
		using( Play p = start( save( 0 ) ) ){
			Summary s = p.s; EnemyAI ai = s.pf[1].eai;
			p.to_main();
			// 弱い, 強い, the hardest behind its warning (いいえ first), ふつう
			foreach( int lv in new[]{ 30, 32, 33, 31 } ){
				if( lv == 33 ){
					s.meg.create( 0, 0, s.meg.HELL_LEVEL_YESNO_2, lv );
					p.press( Z );
					Assert.Null( p.menu( s.meg.HELL_LEVEL_YESNO_2 ) );
					Assert.Equal( 2, ai.cpu_type );
					s.meg.create( 0, 0, s.meg.HELL_LEVEL_YESNO_2, lv );
					p.ready( s.meg.HELL_LEVEL_YESNO_2, 10 );
					p.press( LEFT );
				}
				else s.meg.create( 0, 0, s.meg.GAMESTART_YESNO_2, lv );
				p.press( Z );
				started( p );
				int type = lv - 30, level = lv == 33 ? 0 : 1;
				Assert.Equal( new[]{ 1, 10, 2, 0, 1 }, new[]{ s.gametype, s.gamemode, s.playernum, s.cpu_flag1, s.cpu_flag2 } );
				Assert.Equal( new[]{ type, level, type == 0 ? 40 : 3 }, new[]{ ai.cpu_type, ai.cpu_level, ai.fall_speed } );
				// colour fit from type 1 on; shape, height and set-up breaks only from type 2 on
				int up = type >= 2 ? 1 : 0;
				if( type >= 1 ) Assert.Equal( new[]{ 1, up, up, up }, new[]{ ai.color_fit_flag, ai.rotation_fit_flag, ai.height_bonus_flag, ai.break_set_flag } );
			}
		}
	}

	/// <summary>Whether piece q dropped at column x touches a field cell of its own colour.</summary>
	static bool links( PuzzleFrame f, int x, int[] q ){
		int[,] b = new int[8,26];
		bool[,] mine = new bool[8,26];
		for( int i=0; i<6; i++ ) for( int j=0; j<24; j++ ) b[i+1,j+1] = f.pb[i][j].panel_type;
		foreach( int k in new[]{ 3, 2, 1, 0 } ){
			int c = x + k%2 + 1, y = 24;
			while( b[c,y] != 0 ) y--;
			if( q[k] != 0 ){ b[c,y] = q[k]; mine[c,y] = true; }
		}
		for( int i=1; i<7; i++ ) for( int j=1; j<25; j++ ) if( mine[i,j] )
			foreach( int[] d in new[]{ new[]{ i-1, j }, new[]{ i+1, j }, new[]{ i, j-1 }, new[]{ i, j+1 } } )
				if( !mine[d[0],d[1]] && b[d[0],d[1]] == b[i,j] ) return true;
		return false;
	}
}
