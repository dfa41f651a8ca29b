/// <summary>
/// Runs one visual effect picked by type. create() sets on and per-type defaults once. run()
/// advances it one frame and increments tm at the end, and draw() renders it. init() clears fields
/// so the object can take a new effect. type2 to type4, free and freef hold per-type parameters and
/// scratch state, set by the spawner or on the tm == 0 frame. clear is an alpha that clear_set and
/// clear_move fade up or down. delete() only clears on, so either run or draw can end an effect.
/// Several types spawn further effects with s.efg.create and set their fields through the index it
/// returns into s.efg.ef.
/// </summary>
public class Effect : FinalEffect {
	public int		on;
	public int		num;

	public float	x;
	public float	y;

	/// <summary>
	/// Per-type scratch slots. FADE_IN keeps its countdown in free[0] and its length in free[1],
	/// and the homing types pass free[7] on to the s.gm score calls.
	/// </summary>
	public int[]	free = new int[ 12 ];
	public float[]	freef = new float[ 12 ];

	public int		type;
	public int		type2;
	public int		type3;
	public int		type4;

	public int		priority;

	public int		tm;

	public float	sp;
	public float	th;


	//このムーブ図でのみ使う
	public	int		clear;
	/// <summary>
	/// clear_up_down is the fade direction (1, -1, or 0 for none) and clear_sp the step per frame;
	/// draw applies clear whenever it is below 255.
	/// </summary>
	public	int		clear_up_down;
	public	int		clear_sp;

	/// <summary>
	/// Stays at -2 from init, which leaves the countdown at the end of run idle. Once set to 0 or
	/// more it drops by one each run, and the run that takes it to -1 deletes the effect, e.g. 2
	/// goes 1, 0, -1.
	/// </summary>
	public	int		on_wait;	//エフェクトの終了の遅れる時間

	//すべてのムーブ図で使う
	public float	large = 1f;



	//次にやる時に必要なものを初期化（表示するかどうかはそのシーンでするから初期化しない）
	public void init() {
		x = 0;
		y = 0;
		on = 0;
		priority = 0;
		type = 0;
		type2 = 0;
		type3 = 0;
		type4 = 0;
		tm = 0;
		for( int i = 0 ; i < 12 ; i++ ){
			free[ i ] = 0;
			freef[ i ] = 0;
		}
		sp = 0;
		th = 0;


		clear = 255;
		clear_up_down = 0;	//上昇させない(0)
		clear_sp = 8;

		large = 1f;

		on_wait = -2;
	}




	//そのエフェクト自身が消えるようにする
	public void delete() {
		on = 0;
	}



	public void move()
	{
		x += m.cos_r( sp , th );
		y += m.sin_r( sp , th );
	}



	public void clear_move()
	{
		// With direction 0, clear is left alone; otherwise, e.g., step 8 and direction -1 take 255
		// to 247, and the result goes through m.iover with 0 and 255.
		if( clear_up_down != 0 )
		{
			clear += clear_sp * clear_up_down;
			clear = m.iover( clear , 0 , 255 );
		}
	}




	public void create() 	//☆☆☆_create はエフェクト作ったときに1回だけ実行される

	{
		// type must already be set, since every branch below reads it; resetting tm makes the tm
		// == 0 branches in run fire on the first run.
		on = 1;
		tm = 0;


		if( type == EXPLODE_2 )
		{
			// Fades 8 per frame from 255, so clear reaches 0 within 32 frames while run grows
			// large from 0.3 by 0.024 each frame.
			clear_set( 255 , 8 , -1 );
			large = 0.3f;
		}

		if( type == FAKE_BLOCK )
		{
			// Fades 32 per frame, so clear reaches 0 within 8 frames and draw then deletes it.
			clear_set( 255 , 32 , -1 );
		}

		//ぷよ通りぬけるブロック
		if( type == FAKE_BLOCK_2 || type == FAKE_BLOCK_3 )
		{
			priority = 8;
		}

		//Ready! ＆ Go! ロゴ
		if( type == GO_LOGO || type == READY_LOGO )
		{
			priority = 5;
		}

		//フェードアウト＆フェードイン
		if( type == FADE_OUT || type == FADE_IN
		|| type == FADE_OUT_6 || type == FADE_IN_6 )
		{
			priority = 3;
		}


		if( type == MAGIC_CIRCLE )
		{
			priority = 9;
		}



		// The two fade types copy this length into free[0] so their countdown starts there and
		// draw can divide by it.
		free[ 1 ] = s.change_wait_tm( 0 );




		if( type == s.efg.FADE_IN
		|| type == s.efg.FADE_IN_6 )
		{
			free[ 0 ] = free[ 1 ];

			//前のフェードアウトを消去する
			for( int i = 0 ; i < s.efg.MAX() ; i++ ){
				if( s.efg.ef[ i ].on != 0 ){
					if( s.efg.ef[ i ].type == s.efg.FADE_OUT
					|| s.efg.ef[ i ].type == s.efg.FADE_OUT_6 )
					{
						s.efg.ef[ i ].on = 0;
					}
				}
			}
		}
		if( type == s.efg.FADE_OUT
		|| type == s.efg.FADE_OUT_6 )
		{
			free[ 0 ] = free[ 1 ];
		}
	}






	public void run() 		//☆☆☆_run はエフェクト作ったときに毎回実行される
	{
		// Fading runs before the type blocks, so a clear_set made this frame first shows on the
		// next run.
		clear_move();

		if( type == SCORE_ATK )
		{
			if( tm >= 30 )
			{
				delete();
			}
		}

		//リフトぷよ
		if( type == LIFT_BREAK )
		{
			//フリー配列の初期化
			if( tm == 0 ){
				// freef[0] is a vertical speed starting at -3 and gaining 0.2 per frame, so the
				// piece rises for 15 frames and then falls, drifting 1.6 per frame left for type2
				// 0 or right for 1.
				freef[ 0 ] = -3;
			}

			float move_x = 1.6f;
			if( type2 == 0 )
			{
				x -= move_x;
			}
			if( type2 == 1 )
			{
				x += move_x;
			}
			freef[ 0 ] += 0.2f;
			y += freef[ 0 ];

			if( tm >= 90 )
			{
				delete();
			}
		}




		//魔法陣
		if( type == MAGIC_CIRCLE )
		{
			//フリー配列の初期化
			if( tm == 0 ){
				// freef[0] is the scale and freef[1] the angle given to draw; alpha fades in from
				// 0 at 16 per frame. type4 steps from 0 (appearing) through 1 to 2 (leaving).
				freef[ 0 ] = 1.6f;
				freef[ 1 ] = m.rand( 360 );
				clear_set( 0 , 16 , 1 );
			}

			//登場
			if( type4 == 0 )
			{
				// Scale drops 0.04 per frame from 1.6 and is held at 0.7 after 23 frames. The
				// rotation step is 0.666 plus twice the excess over 0.7, so it spins faster while
				// large.
				if( freef[ 0 ] > 0.7f )
				{
					freef[ 0 ] -= 0.04f;
					if( freef[ 0 ] < 0.7f )
					{
						freef[ 0 ] = 0.7f;
					}
				}
				else
				{
					freef[ 0 ] = 0.7f;
				}

				if( clear > 180 )
				{
					clear = 180;
				}
				freef[ 1 ] -= 0.666f + ( freef[ 0 ] - 0.7f ) * 2;

				//連鎖数が -1 になったら
				if( s.pf[ type2 ].magic_circle_link < 0 )
				{
					type4 = 1;
				}
			}

			if( type4 == 1 )
			{
				// type4 1 lasts a single pass and starts the fade-out from the current alpha by
				// passing clear itself to clear_set.
				type4 = 2;

				clear_set( clear , 6 , -1 );
				freef[ 2 ] = 0;
			}

			//退場
			if( type4 == 2 )
			{
				// While leaving, freef[2] grows 0.003 per frame and is taken from the scale, which
				// stops at 0. With tmp at or under 0.7 the rotation step is 0.6 + (0.7 - tmp) * 8,
				// e.g. 6.2 at scale 0. Deletion waits for clear, which falls 6 per frame.
				freef[ 0 ] -= freef[ 2 ];
				freef[ 2 ] += 0.003f;
				if( freef[ 0 ] < 0 )
				{
					freef[ 0 ] = 0;
				}

				float tmp = freef[ 0 ];
				if( tmp > 0.7f )
				{
					tmp = 0.7f;
				}
				freef[ 1 ] -= 0.6f - ( tmp - 0.7f ) * 8;

				if( clear <= 0 )
				{
					delete();
				}
			}

			if( s.battle_end != 0 )
			{
				delete();
			}
		}



		//魔石
		if( type == MANA_STAR_2 )
		{
			if( tm == 0 )
			{
				// Scatters from the spawn point, fades in at 6 per frame and fades out at 8 from
				// tm 100. freef[1] starts at -3 - m.rand(6f) and gains 0.1 per frame, so the star
				// arcs and falls until y 520 removes it.
				clear_set( 0 , 6 , 1 );

				x += m.rand2( 30 );
				y += m.rand2( 20 );

				freef[ 0 ] = m.rand2( 2f );
				freef[ 1 ] = -3 - m.rand( 6f );
			}
			if( tm == 100 )
			{
				clear_set( 255 , 8 , -1 );
			}

			x += freef[ 0 ];
			y += freef[ 1 ];
			freef[ 1 ] += 0.1f;

			if( y >= 520 )
			{
				delete();
			}
		}






		//魔石
		if( type == MANA_STAR_3 )
		{
			if( tm == 0 )
			{
				// A quicker arc: alpha starts at 32 and climbs 32 per frame, and the fade-out
				// starts at tm 30. It ends at y 520, or on tm 4 or later once clear is 0 or below.
				clear_set( 32 , 32 , 1 );
				freef[ 0 ] = m.rand2( 2.4f );
				freef[ 1 ] = -3.6f - m.rand( 3f );
			}
			if( tm == 30 )
			{
				clear_set( 255 , 8 , -1 );
			}

			x += freef[ 0 ];
			y += freef[ 1 ];
			freef[ 1 ] += 0.18f;

			if( y >= 520 || ( clear <= 0 && tm >= 4 ) )
			{
				delete();
			}
		}



		//全消しボーナス
		if( type == CLEAR_BONUS )
		{
			if( tm == 0 )
			{
				clear_set( 0 , 12 , 1 );
				// freef[4] keeps the spawn y for the first 20 frames; the angle 90 * tm / 20 runs
				// 0, 4, 9 and so on up to 90 in integer steps.
				freef[ 4 ] = y;
			}
			if( tm == 1 )
			{
				s.so.se_play( s.so.ALL_CLEAR_BONUS );
			}

			if( tm <= 20 )
			{
				y = freef[ 4 ] + m.sin_r( 80f , 90 * tm / 20 ) + 80;
			}
			if( tm == 10 )
			{
				// Sixty MANA_STAR_2 effects start from the current point, each with type2 from
				// m.rand(7).
				for( int i = 0 ; i < 60 ; i++ ){
					s.efg.create( x , y , s.efg.MANA_STAR_2 , m.rand(7) , 0 );
				}
			}
			if( tm == 90 )
			{
				clear_set( 255 , 12 , -1 );
			}
			if( tm == 120 )
			{
				delete();
			}
		}








		//背景を移動している星
		if( type == BG_STAR )
		{
			//作る瞬間
			if( tm == 0 )
			{
				// New stars start at x 820 or more, y from -560, heading 225 plus m.rand2(30);
				// type3 1 spreads them from x -240 and y -160 instead. freef[0] is the angle draw
				// uses and drops by freef[1] each frame.
				priority = 4;

				x = 820 + m.rand( 120 );
				y = -560 + m.rand( 720 );

				if( type3 == 1 )
				{
					x = m.rand( 1120 ) - 240;
					y = m.rand( 800 ) - 160;
				}

				th = 225 + m.rand2( 30 );
				sp = 0.6f + m.rand( 0.6f );

				large = 0.7f + m.rand( 0.3f );
				type2 = m.rand( 2 );

				freef[ 0 ] = m.rand( 360 );
				freef[ 1 ] = 0.2f + m.rand( 0.1f );
			}



			freef[ 0 ] -= freef[ 1 ];
			move();

			if( x <= -120 || y >= 580 )
			{
				delete();
			}
		}







		//追尾魔石
		if( type == SP_HORMING_LASER )
		{
			if( tm == 0 )
			{
				// Fires one SP_HORMING_LASERS1 head. By default its heading is the m.search result
				// for the s.gm.target_xy point plus 180 and m.rand2_1() times 75 + m.rand(60).
				// Within 250 of the target it takes the m.search result alone, and type3 above 98
				// takes m.rand(360).
				s.so.se_play( s.so.LASER_MAKE + s.gm.color_panel_se_num( type2 ) );

				int th2 = 0;
				th2 = (int)m.search( x , y , s.gm.target_xy( 0 , type3 ) , s.gm.target_xy( 1 , type3 ) ) + 180 + m.rand2_1() * ( 75 + m.rand( 60 ) );

				if( type3 <= 98 )
				{
					if( m.length( x , y , s.gm.target_xy( 0 , type3 ) , s.gm.target_xy( 1 , type3 ) ) <= 250 )
					{
						th2 = (int)m.search( x , y , s.gm.target_xy( 0 , type3 ) , s.gm.target_xy( 1 , type3 ) );
					}
				}
				//ランダムに打ち出す
				else
				{
					th2 = m.rand( 360 );
				}

				// Position is cut to whole pixels, and free[7] is copied so the head passes it to
				// the s.gm score call when it hits or times out.
				int tmp_x = (int)x;
				int tmp_y = (int)y;
				int n = s.efg.create( tmp_x , tmp_y , SP_HORMING_LASERS1 , type2 , type3 );
				s.efg.ef[ n ].th = th2;
				s.efg.ef[ n ].type4 = 0;

				s.efg.ef[ n ].free[ 7 ] = free[ 7 ];
			}







			if( tm >= 160 )
			{
				delete();
			}
		}






		//星
		if( type == STAR_EXPLODE )
		{
			if( tm == 1 )
			{
				// type2 sets the count: 8 for 1, 6 for 2, 12 otherwise; run later slows each
				// particle 0.03 per frame.
				int max = 12;
				if( type2 == 1 )
				{
					max = 8;
				}
				if( type2 == 2 )
				{
					max = 6;
				}
				for( int i = 0 ; i < max ; i++ ){
					int n = 0;
					n = s.efg.create( x , y , STAR_EXPLODE_S1 , type2 , type3 );
					s.efg.ef[ n ].th = m.rand( 360 );
					s.efg.ef[ n ].sp = 1 + m.rand( 4f );
				}
			}

			if( tm == 60 )
			{
				delete();
			}
		}


		//画面のフェードインを行うだけ
		if( type == s.efg.FADE_IN )
		{
			// Counts down one per frame from the length in free[1] and stops at 0; draw turns the
			// ratio into the cover's alpha.
			if( free[ 0 ] >= 1 )
			{
				free[ 0 ] -= 1;
			}
		}

		//黒を少しずつ表示させるだけ
		if( type == s.efg.FADE_OUT )
		{
			// freef[0] grows by a rising step up to 10000. free[0] counts down but is put back to
			// 2 when it reaches 1, so draw's alpha stops changing.
			freef[ 0 ] += freef[ 1 ];
			freef[ 1 ] += 0.0012f;
			if( freef[ 0 ] >= 10000 )
			{
				freef[ 0 ] = 10000;
			}

			if( free[ 0 ] >= 1 )
			{
				free[ 0 ] -= 1;
			}
			if( free[ 0 ] <= 1 )
			{
				free[ 0 ] = 2;
			}
		}




		//●○●○パズル＆ステージ選択の画面のフェードイン
		if( type == FADE_IN_6 )
		{
			//エフェクト初めて時だけ実行
			if( tm == 0 )
			{
				//大きさ
				large = 0f;

				// Scale grows 0.055 per frame from 0; draw ends the effect at tm 200, near 11.
				freef[ 1 ] = 0.07f;

				type2 = m.rand( 1 );
			}

			large += 0.055f;
		}

		//●○●○パズル＆ステージ選択の画面のフェードアウト
		if( type == FADE_OUT_6 )
		{
			//エフェクト初めて時だけ実行
			if( tm == 0 )
			{
				//大きさ
				large = 4.4f;

				// Scale starts at 4.4 and shrinks by a step of 0.07 that grows 0.0015 per frame,
				// passing 0 after 43 frames; draw paints only while large is 0 or more.
				freef[ 1 ] = -0.07f;

				type2 = m.rand( 1 );
			}

			freef[ 1 ] -= 0.0015f;
			large += freef[ 1 ];
		}






		if( type == SP_HORMING_STAR )
		{
			if( tm == 0 )
			{
				// Heading is free[3] unless the target is within 250, in which case it comes from
				// m.search; freef[0] is draw's angle and falls by the speed each frame.
				int th2 = free[ 3 ];
				if( m.length( x , y , s.gm.target_xy( 0 , type3 ) , s.gm.target_xy( 1 , type3 ) ) <= 250 )
				{
					th2 = (int)m.search( x , y , s.gm.target_xy( 0 , type3 ) , s.gm.target_xy( 1 , type3 ) );
				}
				th = th2;

				freef[ 0 ] = 0;
			}

			freef[ 0 ] -= sp;



			//最後
			if( tm >= 160 )
			{
				delete();
			}



			//最初の瞬間！
			if( tm == 0 )
			{
				sp = 12;
				y -= 0;
			}


			int xx = 320;
			int yy = 0;


			//目標xy（収入ストックした場所）
			xx = s.gm.target_xy( 0 , type3 );
			yy = s.gm.target_xy( 1 , type3 );



			// For type3 up to 3 and the first 120 frames, it hits when (x, y + 16) lies in a 120
			// by 64 box centred on the target, or in a 60 wide box from 72 above it to 32 below.
			if( type3 <= 3 && tm <= 119 )
			{
				int kx = 120;
				int ky = 64;
				if( ( x >= xx - kx/2  &&  x <= xx + kx/2
				&&  y + 16 >= yy - ky/2  &&  y + 16 <= yy + ky/2 )
				||  ( x >= xx - kx/4  &&  x <= xx + kx/4
				&&  y + 16 >= yy - ky/2 - 40  &&  y + 16 <= yy + ky/2 ) )
				{
					// Explodes three quarters of a step ahead along th, spawning STAR_EXPLODE
					// there and reporting through s.gm.damage_draw_score_memo_add2.
					float ax = x + m.cos_r( sp * 3/4 , th );
					float ay = y + m.sin_r( sp * 3/4 , th );

					g.swing_set( 1 , 4 , 5 );

					s.efg.create( ax , ay , s.efg.STAR_EXPLODE , type2 , type3 );

					s.gm.damage_draw_score_memo_add2( free[ 7 ] , type3 , type2 , ax , ay );
					delete();
				}
			}



			if( on != 0 && tm <= 119 )
			{
				float x_ss = xx;
				float y_ss = yy;


				//追尾弱め
				int no = 0;
				//追尾強め
				if( type3 <= 3 )
				{
					// The strength passed to s.gm.horming_th_move is tm / 4 + 3 through m.iover
					// with 0 and 7, e.g. 3 at tm 0 and 7 from tm 16; the target is compared with y
					// + 30.
					no = tm / 4 + 3;
					no = m.iover( no , 0 , 7 );
					if( tm >= 80 )
					{
						no = m.iover( no , 0 , 0 );
					}

					th += s.gm.horming_th_move( x , y+30 , th , x_ss , y_ss , no );
				}


				float pm = 20;
				float mn = 0;
				float mx = 20;
				float sa = 0;
				// Speed starts at 12, drops 0.36 per frame through tm 20, then climbs 0.48: 21
				// drops give 4.44, and the sum passes 20, the upper m.iover argument, at tm 53.
				if( tm <= pm )
				{
					sa = -0.36f;
				}
				else
				{
					sa = 0.48f;
				}

				sp += sa;
				sp = m.iover( sp , mn , mx );

				move();
			}


			// Reaching tm 120 without a hit still reports at the current position.
			if( tm >= 120 )
			{
				s.gm.damage_draw_score_memo_add( free[ 7 ] , type3 , type2 , x , y );
				delete();
			}
		}





		//魔石 を代用
		if( type == MANA_STAR )
		{
			// Holds for 24 frames, then fades at 12 per frame and is removed at tm 48.
			if( tm == 24 )
			{
				clear_set( 255 , 12 , -1 );
			}
			if( tm == 48 )
			{
				delete();
			}
		}






		//収入ストックを徐々に収入に直す
		if( type == AUTO_MANA )
		{
			//最初のフレーム、フレーム配列を初期化
			if( tm == 0 )
			{
				// Moves type2 into s.pf[type3].all_score in steps of the starting amount / 30. 100
				// gives steps of 3: 33 steps, then the last 1, for 34 frames. Negative amounts
				// step the same way.
				free[ 0 ] = type2;
			}



			int pno = type3;

			if( type3 <= 3 )
			{
				if( type2 > 0  ||  type2 < 0 )
				{
					//最大の収入 / 30 ぐらいをフレーム毎に足す
					int num = free[ 0 ] / 30;

					// num is 0 for starting amounts from -29 to 29; the else branch then moves one
					// point per frame, e.g. 29 takes 29 frames.
					if( num != 0 )
					{
						if( type2 >= num  &&  type2 >= 1 )
						{
							type2 -= num;
							s.pf[ pno ].all_score += num;
						}
						else if( num >= type2  &&  type2 <= -1 )
						{
							type2 -= num;
							s.pf[ pno ].all_score += num;
						}

						//次に足す数より以下になったら１フレームで足しきる
						else
						{
							s.pf[ pno ].all_score += type2;
							type2 = 0;
						}
					}

					//切りすてで num が 0 になったとき
					else
					{
						//足す
						if( type2 > 0 )
						{
							type2--;
							s.pf[ pno ].all_score += 1;
						}

						//引く
						else
						{
							type2++;
							s.pf[ pno ].all_score += -1;
						}
					}
				}
			}

			if( tm >= 120 )
			{
				delete();
			}
		}






		//魔弾
		if( type == SP_HORMING_LASERS1 )
		{
			//パズル＆ステージ選択の画面で、画面外がわに行ったら消す
			if( s.game_mode() == 1 )
			{
				// In game mode 1 the laser is removed outside x -30 to 670 and y -30 to 510.
				if( x <= -30  ||  x >= 670  ||  y <= -30  ||  y >= 510 )
				{
					delete();
				}
			}







			//レーザー光線自体の残像作成
			if( type4 == 0 )
			{
				//最初の瞬間！
				if( tm == 0 )
				{
					sp = 12;
					y -= 0;
				}



				//ずっと作る
				if( tm % 1 == 0 )
				{

					// Each frame the head (type4 0) spawns a trail copy with its heading, its
					// speed in freef[0] and type3. type4 1 keeps the copy out of this block, and
					// it is deleted at tm 20; draw sizes it from the stored speed.
					int n = s.efg.create( x , y , SP_HORMING_LASERS1 , type2 , type3 );
					s.efg.ef[ n ].th = th;
					s.efg.ef[ n ].freef[ 0 ] = sp;

					s.efg.ef[ n ].type3 = type3;

					//残像にする
					s.efg.ef[ n ].type4 = 1;
				}



				int xx = 320;
				int yy = 0;


				//目標xy（収入ストックした場所）
				xx = s.gm.target_xy( 0 , type3 );
				yy = s.gm.target_xy( 1 , type3 );



				if( tm <= 119 )
				{
					int kx = 120;
					int ky = 64;
					// Same target boxes as SP_HORMING_STAR, for any type3; a hit spawns
					// LASER_EXPLODE.
					if( ( x >= xx - kx/2  &&  x <= xx + kx/2
					&&  y + 16 >= yy - ky/2  &&  y + 16 <= yy + ky/2 )
					||  ( x >= xx - kx/4  &&  x <= xx + kx/4
					&&  y + 16 >= yy - ky/2 - 40  &&  y + 16 <= yy + ky/2 ) )
					{
						float ax = x + m.cos_r( sp * 3/4 , th );
						float ay = y + m.sin_r( sp * 3/4 , th );

						s.efg.create( ax , ay , s.efg.LASER_EXPLODE , type2 , type3 );

						s.gm.damage_draw_score_memo_add( free[ 7 ] , type3 , type2 , ax , ay );
						delete();
					}
				}






				if( on != 0 && tm <= 119 )
				{
					float x_ss = xx;
					float y_ss = yy;


					//追尾弱め
					int no = 0;
					//追尾強め
					if( type3 <= 98 )
					{
						no = tm / 4 + 3;
						no = m.iover( no , 0 , 7 );
						if( tm >= 80 )
						{
							no = m.iover( no , 0 , 0 );
						}

						th += s.gm.horming_th_move( x , y+30 , th , x_ss , y_ss , no );
					}


					float mn = 0;
					float mx = 24;
					float sa = 0;

					// Speed climbs 0.32 per frame from 12 and passes 24, the upper m.iover
					// argument, after 38 frames.
					sa = 0.32f;

					sp += sa;
					sp = m.iover( sp , mn , mx );

					move();
				}

				if( tm >= 120 )
				{
					s.gm.damage_draw_score_memo_add( free[ 7 ] , type3 , type2 , x , y );
					delete();
				}
			}

			//残像
			if( type4 == 1 && tm >= 20 )
			{
				delete();
			}
		}



		if( type == GO_LOGO )
		{
			if( tm == 1 )
			{
				// Thirty STAR_EXPLODE_S2 particles start 10 out on random angles and move along
				// the same angles.
				for( int j = 0 ; j < 30 ; j++ ){
					int n = 0;
					int th2 = m.rand( 360 );
					float tx = x + m.cos_r( 10 , th2 );
					float ty = y + m.sin_r( 10 , th2 );
					n = s.efg.create( tx , ty , STAR_EXPLODE_S2 , 2 , 0 );
					s.efg.ef[ n ].th = th2;
					s.efg.ef[ n ].sp = 1 + m.rand( 4f );
				}
			}
			if( tm == 40 )
			{
				clear_set( 255 , 8 , -1 );
			}
		}



		if( type == EXPLODE )
		{
			if( tm == 0 )
			{
				// Only spawns: on its first run it creates EXPLODE_1 and EXPLODE_2 with type2 and
				// type3 and removes itself.
				s.efg.create( x , y , EXPLODE_1 , type2 , type3 );
				s.efg.create( x , y , EXPLODE_2 , type2 , type3 );

				delete();
			}
		}




		//盤面全消し
		if( type == NEGATION_L )
		{
			if( tm == 1 )
			{
				// Twenty NEGATION_S1 pieces, with i running 0 to 19.
				for( int i = 0 ; i <= 19 ; i++ ){
					int n = 0;
					n = s.efg.create( x , y , NEGATION_S1 , type2 , type3 );
					s.efg.ef[ n ].th = m.rand( 360 );
					s.efg.ef[ n ].sp = 1 + m.rand( 4f );
				}
			}

			if( tm == 60 )
			{
				delete();
			}
		}






		if( type == EXPLODE_2 )
		{
			large += 0.024f;

			if( tm >= 60 )
			{
				delete();
			}
		}



		if( type == NEGATION_S1 )
		{
			// draw also removes it once s.gm.area_check returns 0.
			move();

			if( tm == 60 )
			{
				clear_set( 255 , 8 , -1 );
			}

			if( tm >= 90 )
			{
				delete();
			}
		}



		if( type == STAR_EXPLODE_S1  ||  type == STAR_EXPLODE_S2  ||  type == STAR_EXPLODE_S3  )
		{
			// Speed drops 0.03 per frame, stopping at 0. The variants differ in fade start (tm 60,
			// 30, 10), and S3 loses another 8 per frame while s.pf[0].battle_end_clear_tm is 0 or
			// more.
			sp -= 0.03f;
			if( sp < 0 )
			{
				sp = 0;
			}

			move();

			if( tm == 60 && type == STAR_EXPLODE_S1 )
			{
				clear_set( 255 , 8 , -1 );
			}
			if( tm == 30 && type == STAR_EXPLODE_S2 )
			{
				clear_set( 255 , 8 , -1 );
			}
			if( tm == 10 && type == STAR_EXPLODE_S3 )
			{
				clear_set( 255 , 8 , -1 );
			}

			if( s.pf[ 0 ].battle_end_clear_tm >= 0
			&& type == STAR_EXPLODE_S3 )
			{
				clear -= 8;
			}

			if( tm >= 90 )
			{
				delete();
			}

			if( y <= -20 )
			{
				delete();
			}
		}








		//フリー配列
		//free[ 0 ]	作ってから終了するまでのフレーム数の指定
		//free[ 1 ]	表示のy方向移動のため
		if( type == FAKE_BLOCK_2
		|| type == FAKE_BLOCK_3 )
		{

			//指定があれば 終了設定("on_wait")にセットする
			if( free[ 0 ] >= 1 )
			{
				// The spawner's free[0] becomes a delay through s.gm.fall_need_tm once and is
				// zeroed; free[1] then counts frames for s.gm.panel_fall_wait.
				on_wait = s.gm.fall_need_tm( free[ 0 ] ) - 1;

				free[ 0 ] = 0;
				free[ 1 ] = 0;
			}


			//通り抜けるブロック2
			if( type == FAKE_BLOCK_2 )
			{
				if( on_wait >= 0 )
				{
					y += s.gm.panel_fall_wait( free[ 1 ] );
				}

				// on_wait is 0 in the run whose countdown deletes the block, so the sound plays in
				// that same run.
				if( on_wait == 0 )
				{
					s.so.se_play( s.so.PANEL_PUT + s.gm.color_panel_se_num( type2 ) );
				}
			}

			//通り抜けるブロック3
			if( type == FAKE_BLOCK_3 )
			{
				if( on_wait >= 0 )
				{
					// Falls tm / 3 per frame, speeding up, e.g. 10 per frame at tm 30.
					y += tm/3;
				}
			}


			free[ 1 ]++;


			// tm 60 ends both kinds even while on_wait is counting.
			if( tm >= 60 )
			{
				delete();
			}
		}





		//タイトルで落ちてくるブロック
		if( type == TITLE_FAKE_BLOCK )
		{
			//作る瞬間
			if( tm == 0 )
			{
				// Starts above the top. free[0] is a random offset that draw mixes with s.tm, and
				// freef[1], from 3 up, is the fall speed; it is removed at y 560.
				x = 320 + m.rand2( 360 );
				y = -48 - m.rand( 360 );

				//置くフレーム
				free[ 0 ] = m.rand( 360 );

				priority = 1;

				freef[ 1 ] = 3 + m.rand( 2f );
			}


			y += freef[ 1 ];



			if( y >= 560 )
			{
				delete();
			}
		}


		//タイトルのブロック
		if( type == TITLE_FAKE_BLOCK2 )
		{
			priority = 2;
		}





		//終了待ちのカウントダウン
		if( on_wait >= -1 )
		{
			// Runs after every type block, so an on_wait set above is already lowered once this
			// run.
			on_wait--;
		}
		//終了処理の始まり
		if( on_wait == -1 )
		{
			delete();
		}




		tm++;
	}



	/// <summary>
	/// A negative clear keeps the current alpha; the parameters shadow the fields, hence this.
	/// </summary>
	public void clear_set( int clear , int clear_sp , int clear_up_down )
	{
		if( clear >= 0 )
		{
			this.clear = clear;
		}

		this.clear_sp = clear_sp;

		this.clear_up_down = clear_up_down;
	}






	public void draw()
	{
		// Any clear under 255 goes to g.setClear here and is paired with g.setClearre at the end.
		if( clear < 255 )
		{
			g.setClear( clear );
		}



		//背景を流れる星
		if( type == BG_STAR )
		{
			// Stars always draw at 128, turned by freef[0].
			g.setClear( 128 );
			g.drawImage	(	im.loadcheck( 1 , 20 + type2 , 0 ) , (int)(x) , (int)(y) , large , freef[ 0 ]  );
			g.setClearre();
		}


		//全消しボーナス
		if( type == CLEAR_BONUS )
		{
			if( tm >= 1 )
			{
				g.Anti_aliasing();
				g.drawImage	(	im.loadcheck( 1 , 30 , 0 ) , (int)(x) , (int)(y) , 0.8f , 0 );
				g.Anti_aliasing_re();
			}
		}



		//魔石
		if( type == MANA_STAR_2
		||  type == MANA_STAR_3 )
		{
			// gaz rises 2.5 per frame in integer steps and is passed negated, e.g. -25 at tm 10;
			// nothing draws on tm 0.
			int gaz = tm * 5/2;

			if( tm >= 1 )
			{
				g.Anti_aliasing();
				g.drawImage	(	im.loadcheck( 1 , 31 , type2 ) , (int)(x) , (int)(y) , 0.3f , -gaz );
				g.Anti_aliasing_re();
			}
		}





		//魔法陣のエフェクト
		if( type == MAGIC_CIRCLE )
		{
			//１フレーム目はタイミングが違う
			if( tm >= 1 )
			{
				// s.dm.chara_bright for s.pf[type2].chara_type and g.setBrightre bracket the draw.
				s.dm.chara_bright( s.pf[ type2 ].chara_type );

				g.Anti_aliasing();
				g.drawImage	(	im.loadcheck( 1 , 29 , 0 ) , (int)(x) , (int)(y) , freef[ 0 ] , freef[ 1 ]  );
				g.Anti_aliasing_re();

				g.setBrightre();
			}
		}






		//黒をフェードインするだけ
		if( type == s.efg.FADE_IN )
		{
			// Alpha is free[0] * 255 / free[1], forced to 255 for tm up to 2 and kept in 0 to 255:
			// free[0] 15 of 30 gives 127. type2 2 draws nothing.
			if( free[ 0 ] > 0 ){

			if( type2 != 2 ){	//ギャラリー等で黒にしてほしくないとき

				int clear2 = free[ 0 ] * 255 / free[ 1 ];
				if( tm <= 2 )
				{
					clear2 = 255;
				}
				if( clear2 < 0 )
				{
					clear2 = 0;
				}
				if( clear2 > 255 )
				{
					clear2 = 255;
				}

				g.setClear( clear2 );
				g.sc( 0 );
				g.drawRect( 0 , 0 , s.dw , s.dh , 0 , 1 );
				g.setClearre();
			}

			}
		}



		//画面の消去
		if( type == s.efg.FADE_OUT )
		{
			if( free[ 0 ] > 0 ){

			// With free[1] 30, this goes from 9 at free[0] 30 to 247 at free[0] 2, where run keeps
			// it.
			int clear2 = 255 - ( free[ 0 ] - 1 ) * 255 / free[ 1 ];
			if( clear2 < 0 )
			{
				clear2 = 0;
			}
			if( clear2 > 255 )
			{
				clear2 = 255;
			}

			g.setClear( clear2 );
			g.sc( 0 );
			g.drawRect( 0 , 0 , s.dw , s.dh , 0 , 1 );
			g.setClearre();

			}
		}





		//●○●○パズル＆ステージ選択の画面のフェード
		//一時画面の bg_part 表示するだけ
		if( type == FADE_IN_6
		|| type == FADE_OUT_6 )
		{
			//エフェクト初めて時だけくろにするだけ
			if( tm <= 0 && type == FADE_IN_6 )
			{
				g.sc( 0 );
				g.drawRect( 0 , 0 , 640 , 480 );
			}

			//生成のフレーム
			if( tm >= 1 )
			{
				//一時画面に変更
				g.make_draw_img_del();
				// From tm 1 it draws into a 640 by 480 image from g.make_draw_img and draws set 4,
				// image 6 + type2, at 320, 240 scaled by large under g.setblend(3, 255). It then
				// returns with g.screen_back2 and draws g.handlememo at 0, 0.
				g.make_draw_img( 640 , 480 , 1 );

				g.sc( 0 );
				g.drawRect( 0 , 0 , 640 , 480 );


				if( large >= 0f )
				{
					g.setblend( 3 , 255 );


					g.Anti_aliasing();
					{
						float x2 = 320;
						float y2 = 240;

						float large2 = large;

						g.drawImage	(	im.loadcheck( 4 , 6+type2 , 0 ) , (int)x2 , (int)y2 , large2 , 0 );

						if( tm >= 200 ){
							delete();
						}
					}
					g.Anti_aliasing_re();

					g.setblendre();
				}


				//一時画面から復帰
				g.screen_back2();


				//bg_part に画面をはめる
				Image img = new Image( );
				img.img_address = g.handlememo;

				g.drawImage2	( img , 0 , 0 );
			}
		}









		if( type == SCORE_ATK )
		{
			// type2 1 to 6 replaces the default g.sc(255) with an RGB triple. The line runs to
			// (520, 30) when type3 is 1, else to (120, 30); run deletes it at tm 30.
			int c = type2;

			g.sc( 255 );
			if( c == 1 )
			{
				g.sc( 240 , 60 , 240 );
			}
			if( c == 2 )
			{
				g.sc( 60 , 240 , 60 );
			}
			if( c == 3 )
			{
				g.sc( 60 , 240 , 240 );
			}
			if( c == 4 )
			{
				g.sc( 240 , 240 , 60 );
			}
			if( c == 5 )
			{
				g.sc( 240 , 120 , 60 );
			}
			if( c == 6 )
			{
				g.sc( 120 , 180 , 240 );
			}

			int x2 = 0;
			int y2 = 0;
			if( type3 == 1 )
			{
				x2 = 520;
			}
			else
			{
				x2 = 120;
			}
			y2 = 30;

			g.drawLine( x , y , x2 , y2 );
		}



		if( type == SP_HORMING_LASERS1 && type4 == 1 )
		{
			int xx = (int)x;
			int yy = (int)y;
			int num = tm;
			int left_tm = 20 - tm;
			int length = 5;
			// Length is freef[0] / 1.6, at least 1, times 2.5 and truncated, e.g. speed 24 gives
			// 37. Half-width is 5, so the corners form a 10 wide strip along th.
			float flength = freef[ 0 ] / 1.6f;
			if( flength <= 1 )
			{
				flength = 1;
			}
			int flength2 = (int)( flength * 100 / 20 / 2 );
			float th = this.th;
			// left_tm 0 to 19 means tm 1 to 20. tm also picks the frame, and the group is 9 +
			// type2, capped at 18.
			if( left_tm >= 0  &&  left_tm <= 19 )
			{
				double al = 1;
				if( al < 0.1 )
				{
					al = 0.1;
				}
				if( al >= 1 )
				{
					al = 1;
				}


				g.Anti_aliasing();

				double ax = 1;	//横の引き伸ばし
				double ay = 1;	//縦の引き伸ばし
				double lx = length;
				double lflength2 = flength2;

				double xx11 = -lx * m.cos_r( 1 , th-90 ) * ax;
				double yy11 = -lx * m.sin_r( 1 , th-90 ) * ax;

				double xx22 = 	-lx * m.cos_r( 1 , th+90 ) * ax;
				double yy22 = 	-lx * m.sin_r( 1 , th+90 ) * ax;

				double xx33 = -lflength2 * m.cos_r( 1 , th ) * ay;
				double yy33 = -lflength2 * m.sin_r( 1 , th ) * ay;


				int pic_theme2 = 10 + type2 - 1;
				if( pic_theme2 > 18 )
				{
					pic_theme2 = 18;
				}
				g.drawImage	(	im.loadcheck( 0 , pic_theme2 , num ) ,
						(int)( xx - xx33/2 + xx11 ) , (int)( yy + yy11 - yy33/2 ) ,
						(int)( xx - xx33/2 + xx22 ) , (int)( yy + yy22 - yy33/2 ) ,
						(int)( xx + xx33/2 + xx22 ) , (int)( yy + yy33/2 + yy22 ) ,
						(int)( xx + xx33/2 + xx11 ) , (int)( yy + yy33/2 + yy11 ) );

				g.Anti_aliasing_re();
			}
		}









		//追尾魔石
		if( type == SP_HORMING_STAR )
		{
			// Turned by two thirds of freef[0], which run lowers by the speed.
			g.drawImage	(	im.loadcheck( 1 , 24 , type2 ) , (int)x , (int)y , 1f , freef[ 0 ] * 2/3 );
		}








		//偽ブロック
		if( type == FAKE_BLOCK )
		{
			s.dm.panel_draw(
				(int)x,
				(int)y,
				type2,
				0,
				0,
				0
			);

			// Removed once create's fade brings clear to 0.
			if( clear <= 0 )
			{
				delete();
			}
		}


		//通り抜けるブロック
		if( type == FAKE_BLOCK_2
		 || type == FAKE_BLOCK_3 )
		{
			s.dm.panel_draw(
				(int)x,
				(int)y,
				type2,
				0,
				0,
				0
			);
		}






		//タイトルで落ちてくるブロック
		if( type == TITLE_FAKE_BLOCK )
		{
			g.Anti_aliasing();
			// The cast binds to freef[1] alone, so speed 3.8 counts as 3, e.g. s.tm 40 gives
			// free[0] - 30.
			s.dm.panel_draw(
				(int)x,
				(int)y,
				type2,
				0,
				free[ 0 ] - (int)freef[ 1 ] * s.tm/4,
				2
			);
			g.Anti_aliasing_re();
		}



		//タイトルのブロック
		if( type == TITLE_FAKE_BLOCK2 )
		{
			s.dm.panel_draw(
 				(int)x,
 				(int)y,
 				type2,
 				0,
 				0,
 				1
 			);
		}








		if( type == EXPLODE_1 )
		{

			// A random angle is picked on the first drawn frame; a pick of 0 is picked again next
			// frame.
			if( free[ 0 ] == 0 )
			{
				free[ 0 ] = m.rand( 361 );
			}


			s.dm.color_box_bright( type2 );

			// Twelve frames, three ticks each, so it deletes itself at tm 36.
			int num = tm / 3;
			if( num < 12 )
			{
				g.drawImage	(	im.loadcheck( 0 , 1 , num ) , (int)x , (int)y , 1f , free[ 0 ] );
			}
			else
			{
				delete();
			}

			g.setBrightre();
		}


		if( type == EXPLODE_2 )
		{
			s.dm.color_box_bright( type2 );
			g.drawImage	(	im.loadcheck( 0 , 2 , 0 ) , (int)x , (int)y , large , 0 );
			g.setBrightre();
		}


		if( type == BLOCK_EXPLODE )
		{
			// Frames 1 to 4 at four ticks each; type2 1 skips frame 1 and ends at tm 12 instead of
			// 16.
			int num = tm / 4 +1;
			if( type2 == 1 )
			{
				num++;
			}

			if( num < 5 )
			{
				g.drawImage	(	im.loadcheck( 0 , 7 , num ) , (int)x , (int)y+12 , large , 0 );
			}
			else
			{
				delete();
			}
		}



		if( type == NEGATION_S1 )
		{
			int num = tm/3 %6;
			if( num < 6 )
			{
				g.drawImage	(	im.loadcheck( 1 , type2 , num ) , (int)x , (int)y , large , 0 );
			}

			if( s.gm.area_check( x , y ) == 0 )
			{
				delete();
			}
		}





		if( type == LASER_EXPLODE )
		{
			// Ten frames at three ticks each, deleting at tm 30.
			int num = tm / 3;
			if( num < 10 )
			{
				g.Anti_aliasing();
				g.drawImage	(	im.loadcheck( 0 , 20 + type2 - 1 , num ) , (int)x , (int)y , 1.2f , free[ 0 ] );
				g.Anti_aliasing_re();
			}
			else
			{
				delete();
			}
		}





		//魔石 を代用
		if( type == MANA_STAR )
		{
			int gaz = tm * 5/2;

			// Thirty sprites, i stepping 12 up to 348, placed with gaz + 6 and angle -gaz * 3 / 2
			// + i.
			for( int i = 0 ; i < 360 ; i += 12 ){
				float x2 = x + m.cos_r( gaz+6 , -gaz*3/2 + i );
				float y2 = y + m.sin_r( gaz+6 , -gaz*3/2 + i );

				g.Anti_aliasing();
				g.drawImage	(	im.loadcheck( 1 , 24 , type2 ) , (int)x2 , (int)y2 , 0.3f , -gaz );
				g.Anti_aliasing_re();
			}
		}



		//リフトぷよのやつ
		if( type == LIFT_BREAK )
		{
			// Drawing is limited by g.setdrawarea to 128 by 396 from y 56 around s.pc.call_x4();
			// type2 1 draws between g.turn and g.turnre with the angle negated.
			int x2 = s.pc.call_x4();
			int y2 = 56;
			int h2 = 396;
			int w2 = 128;


			g.setdrawarea( x2 - w2/2 , y2 , w2 , h2 );


			g.Anti_aliasing();
			//左に飛ぶ
			if( type2 == 0 )
			{
				g.drawImage	(	im.loadcheck( 1 , 26 , 0 ) , (int)x , (int)(y) , 1f , -30 );
			}

			//右に飛ぶ
			if( type2 == 1 )
			{
				g.turn();
				g.drawImage	(	im.loadcheck( 1 , 26 , 0 ) , (int)x , (int)(y) , 1f , +30 );
				g.turnre();
			}

			g.Anti_aliasing_re();


			g.setdrawareare();
		}




		if( type == READY_LOGO )
		{
			// Scale falls 0.02 per frame from 2. A local clear shadows the field: tm * 25 through
			// tm 10, 255 until 30, then 8 less per frame, reaching 0 at tm 62; the logo ends after
			// tm 80.
			float large2 = 2 - 0.02f * tm;
			int clear = 255;
			if( tm <= 10 )
			{
				clear = tm * 25;
			}
			if( tm >= 30 )
			{
				clear = 255 - ( tm-30 ) * 8;
			}
			clear = m.iover( clear , 0 , 255 );

			if( tm <= 80 )
			{
				s.dm.chara_bright( type2 );

				g.setClear( clear );
				g.Anti_aliasing();
				g.drawImage	(	im.loadcheck( 0 , 8 , 0 ) , (int)x , (int)(y) , large2 , 0 );
				g.Anti_aliasing_re();
				g.setClearre();

				g.setBrightre();
			}
			else
			{
				delete();
			}
		}






		if( type == GO_LOGO )
		{
			float large2 = 1;
			// Local alpha tm * 30 is full by tm 9 and applied only through tm 20; after tm 90 the
			// logo deletes itself.
			int clear = tm * 30;
			clear = m.iover( clear , 0 , 255 );

			if( tm <= 90 )
			{
				if( tm <= 20 )
				{
					g.setClear( clear );
				}

				s.dm.chara_bright( type2 );

				g.Anti_aliasing();
				g.drawImage	(	im.loadcheck( 0 , 9 , 0 ) , (int)x , (int)(y) , large2 , 0 );
				g.Anti_aliasing_re();

				g.setBrightre();

				if( tm <= 20 )
				{
					g.setClearre();
				}
			}
			else
			{
				delete();
			}
		}




		if( type == STAR_EXPLODE_S1  ||  type == STAR_EXPLODE_S2  ||  type == STAR_EXPLODE_S3  )
		{
			int gaz = tm * 5/2;

			g.Anti_aliasing();
			g.drawImage	(	im.loadcheck( 1 , 24 , type2 ) , (int)x , (int)y , 0.3f , -gaz );
			g.Anti_aliasing_re();
		}



		if( clear < 255 )
		{
			g.setClearre();
		}
	}
}
