/// <summary>
/// Chooses where the computer drops its falling 2x2 piece on field s.pf[num] and decides when to
/// call break_start. next_fall_to_do runs once per piece: type 0 picks a column almost at random,
/// types 1 to 9 run best_think, and character codes go through chara_ai_think. Searching copies the
/// real field into pb with virtual_pb_make, drops the piece there for each column and rotation, and
/// scores the result in put_evaluation; panel_put_memo marks the cells just placed. The last
/// virtual_pb_make call leaves the chosen move in pb, and the break gate reads it. init and cpu_set
/// must run first.
/// </summary>
public class EnemyAI : SetVoid {
		//AI番号
		public int num;
		//AI種類
		public int cpu_type;
		//AI強さ
		public int cpu_level;
		//落下速度
		public int fall_speed;
		public int fall_speed_wait;
		//色を合わせて消す判定
		public int color_fit_flag;
		//形を考慮する
		public int rotation_fit_flag;
		//上の方に積み上げる
		public int height_bonus_flag;
		//同時消し
		public int break_set_flag;
		/// <summary>
		/// Binds this AI to field num and creates one PanelBox per cell of that field, so every
		/// later pb access depends on this having run. pb has only 6 column slots, so a field with
		/// LEFT_MAX above 6 throws IndexOutOfRangeException here.
		/// </summary>
		public void init(int num) {
			this.num = num;
			cpu_type = 0;
			cpu_level = 0;
			for (int i = 0; i < s.pf[num].LEFT_MAX; i++) {
				pb[i] = new PanelBox[s.pf[num].TOP_MAX];
			}
			for (int i = 0; i < s.pf[num].LEFT_MAX; i++) {
				for (int j = 0; j < s.pf[num].TOP_MAX; j++) {
					pb[i][j] = new PanelBox();
					pb[i][j].set(m, g, im, input, s);
					pb[i][j].init();
				}
			}
		}

		/// <summary>
		/// Trial copy of the field, indexed [column][row], with row TOP_MAX-1 at the bottom, as the
		/// drop scan in virtual_pb_make shows.
		/// </summary>
		public PanelBox[][] pb = new PanelBox[6][];

		/// <summary>
		/// chara_ai_think has a branch for each code from 10 to 21. next_fall_to_do's search and
		/// break blocks never act on types of 10 or more, so these players move only through that
		/// branch.
		/// </summary>
		public int AI_ERYI = 10;
		public int AI_FARTA = 11;
		public int AI_ATRA = 12;
		public int AI_MIKAN = 13;
		public int AI_FALIS = 14;
		public int AI_MINT = 15;
		public int AI_KEROTA = 16;
		public int AI_CROCO = 17;
		public int AI_LILIA = 18;
		public int AI_COBAL = 19;
		public int AI_MIKEL = 20;
		public int AI_WIZ = 21;
		public int AI_UFO = 22;

		/// <summary>
		/// Clears all four scoring flags, then raises them by type. Type 0 plays with 3 colours and
		/// no flags. Type 1 adds colour matching. Type 2 and up add shape, height and the
		/// group-size gate on breaking. Level only changes type 0 here: level 0 sets a wait of -2
		/// and level 1 sets fall_speed to 40.
		/// </summary>
		public void cpu_set(int cpu_typeX, int cpu_levelX) {
			color_fit_flag = 0;
			rotation_fit_flag = 0;
			height_bonus_flag = 0;
			break_set_flag = 0;
			cpu_type = cpu_typeX;
			cpu_level = cpu_levelX;

			//色数
			if (cpu_type == 0) {
				s.pf[num].color_max = 3;
			} else {
				s.pf[num].color_max = 4;
			}

			//色は考えてない
			if (cpu_type == 0) {
				fall_speed = 3;
				color_fit_flag = 0;
			}

			if (cpu_type == 0 && cpu_level == 0) {
				s.pf[num].fall_speed_wait = -2;
			}

			//共通AI
			//落下速度
			//色をあわせる判定
			//形を考慮する判定
			//上に積み上げる判定
			if (cpu_type >= 1) {
				fall_speed = 3;
				color_fit_flag = 1;
				if (cpu_type >= 2) {
					rotation_fit_flag = 1;
					height_bonus_flag = 1;
					break_set_flag = 1;
				}
			}

			if (cpu_type == 0 && cpu_level == 1) {
				fall_speed = 40;
			}

			s.pf[num].cpu_type = cpu_typeX;
			s.pf[num].cpu_level = cpu_levelX;
		}

		public void run() {

		}

		//next_fallを動かす為のタイミングを見る者
		public int next_fall_to_do() {
			int r = 0;

			if (cpu_type == 0 && cpu_level == 0) {
				s.pf[num].fall_speed_wait = -2;
			}

			if (cpu_type == 0 && cpu_level == 1) {
				s.pf[num].fall_speed_wait = 120;
			}
			if (cpu_type == 1 && cpu_level == 1) {
				s.pf[num].fall_speed_wait = 3;
			}

			if (cpu_type == 2 && cpu_level == 1) {
				s.pf[num].fall_speed_wait = 0;
			}

			if (cpu_type == 0) {
				//とりあえず
				s.pf[num].fall_x = m.rand(4);
				if (s.pf[num].pb[2][19].panel_type == 0 && s.pf[num].pb[3][19].panel_type == 0 && s.pf[num].pb[4][14].panel_type == 0 && s.pf[num].pb[5][14].panel_type == 0) {
					int sr = m.rand(9);
					if (sr >= 6) {
						s.pf[num].fall_x = 4;
					} else
						if (sr >= 5) {
						s.pf[num].fall_x = 3;
					} else
							if (sr >= 4) {
						s.pf[num].fall_x = 2;
					}
				} else if (s.pf[num].panel_num_check() >= 16) {

					// pair_height[i] is the combined height of columns i and i+1, the two columns
					// a piece at fall_x = i covers. The strict > keeps the leftmost lowest pair:
					// heights 3,1,0,2,4,4 give pairs 4,1,2,6,8, so the piece goes to column 1. It
					// is skipped when m.rand(31) returns 1.
					int[] pair_height = new int[5];
					for (int i = 0; i < 5; i++) {
						pair_height[i] += s.pf[num].panel_column_height_check(i);
						pair_height[i] += s.pf[num].panel_column_height_check(i + 1);
					}
					if (m.rand(31) != 1) {
						int v = 99;
						for (int i = 0; i < 5; i++) {
							if (v > pair_height[i]) {
								v = pair_height[i];
								s.pf[num].fall_x = i;
							}
						}
					}
				}
				s.pf[num].fall_wait_max = fall_speed;
				if (cpu_level >= 1) {
					s.pf[num].fall_wait_max = fall_speed;
					s.pf[num].fall_speed_wait = fall_speed_wait;
				}
				// The roll is drawn against the panel count and must reach 8, so a break gets
				// likelier as the field fills.
				if (m.rand(s.pf[num].panel_num_check()) >= 8) {
					s.pf[num].break_start();
				}
			}

			if (cpu_type >= 1) {
				//思考ルーチン

				if (cpu_type <= 9) {
					best_think();
				}
				if (cpu_type == 1 && m.rand(s.pf[num].panel_num_check()) >= 8) {
					s.pf[num].break_start();
				}
				// bn decides whether to break. Type 2 needs a panel count above a randomised
				// threshold starting at 16, and types 3 to 9 one starting at 24. Types 3 to 9 also
				// break when all_damage_check reaches 12 (unless it is exactly 12 with red_point
				// at 3000 or more), at 30 panels, or at damage 6 with 24 panels.
				if (cpu_type >= 2) {
					int bn = 0;
					if (cpu_type == 2 && s.pf[num].panel_num_check() >= (16 + m.rand(12)) && m.rand(s.pf[num].panel_num_check()) >= 2) {
						bn = 1;
					}
					if (cpu_type >= 3 && cpu_type <= 9) {
						if (s.pf[num].panel_num_check() >= (24 + m.rand(12)) && m.rand(s.pf[num].panel_num_check()) >= 2) {
							bn = 1;
						}
						if (s.pf[num].all_damage_check() >= 12) {
							bn = 1;
							if (s.pf[num].all_damage_check() <= 12 && s.pf[num].red_point >= 3000) {
								bn = 0;
							}
						}
						if (s.pf[num].panel_num_check() >= 30) {
							bn = 1;
						}
						if (s.pf[num].all_damage_check() >= 6 && s.pf[num].panel_num_check() >= (24)) {
							bn = 1;
						}
					}
					if (bn == 1) {
						if (break_set_flag == 0) {
							s.pf[num].break_start();
						} else {
							// With break_set_flag set, each cell the last trial placement put into
							// pb is flood-counted, and a group of 5 or more triggers break_start.
							// Setting i to 99 also ends the outer loop once such a group is found.
							// For types 2 to 9, best_think has just left the chosen move in pb.
							int chain_num_max = 0;
							for (int i = 0; i < s.pf[num].LEFT_MAX; i++) {
								for (int j = 0; j < s.pf[num].TOP_MAX; j++) {
									if (pb[i][j].panel_put_memo == 1) {
										int chain_num1 = panel_chain_num_check(i, j, 0);
										if (chain_num_max < chain_num1) {
											chain_num_max = chain_num1;
											if (chain_num_max >= 5) {
												i = 99;
												break;
											}
										}
									}
								}
							}
							//一定以上連結してたら
							if (chain_num_max >= 5) {
								s.pf[num].break_start();
							}
						}
					}
				}

				//キャラ毎の戦術
				chara_ai_think();
				s.pf[num].fall_wait_max = fall_speed;
			}
			return r;
		}

		/// <summary>
		/// Each branch matches one character code and picks a placement routine, usually by a roll
		/// of m.rand(99)+1 or by panel count, and may set break_flag. Any other cpu_type places
		/// nothing here.
		/// </summary>
		public void chara_ai_think() {
			int cpu_type1 = cpu_type;
			int break_flag = 0;
			if (cpu_type1 == AI_ERYI) {
				//エリーのAI
				int ran1 = m.rand(99) + 1;
				int amari1 = 0;
				for (int i = 2; i <= 3; i++) {
					if (pbcheck(i, 15) >= 1) {
						amari1 = 1;
						break;
					}
				}
				if (ran1 <= s.pf[num].panel_num_check() * 2 || amari1 == 1) {
					best_think();
				} else {
					rand_think();
				}
				int brandom = m.rand(99) + 1;
				if (brandom <= s.pf[num].panel_num_check() * 2 + 20) {
					break_flag = 1;
				}
			}
			if (cpu_type1 == AI_FARTA) {
				//ファルタのAI
				if (s.pf[num].all_damage_check() >= 6) {
					best_think();
					break_flag = 1;
				} else {
					if (s.pf[num].panel_num_check() <= 30) {
						if (m.rand(99) + 1 <= 20) {
							under_think();
						} else {
							best_think();
						}
					} else {
						best_think();
						break_flag = 1;
					}
				}
			}
			if (cpu_type1 == AI_ATRA) {
				//アトラ
				if (s.pf[num].all_damage_check() >= 12) {
					best_think();
					break_flag = 1;
				} else {
					if (s.pf[num].panel_num_check() >= 30 || pbcheck(2, 16) >= 1 || pbcheck(3, 16) >= 1) {
						if (s.pf[num].panel_num_check() >= 36) {
							break_flag = 1;
						}
						best_think();
					} else {
						// Weighted column choice: roll bands 30, 15, 10, 15 and 30 wide map to
						// columns 0 to 4, with a random rotation.
						int ran1 = m.rand(99) + 1;
						int ran2 = 0;
						if (ran1 <= 30) {
							ran2 = 0;
						} else
							if (ran1 <= 45) {
							ran2 = 1;
						} else
								if (ran1 <= 55) {
							ran2 = 2;
						} else
									if (ran1 <= 70) {
							ran2 = 3;
						} else
										if (ran1 <= 100) {
							ran2 = 4;
						}
						normal_think(ran2, m.rand(2));
					}
				}
			}
			if (cpu_type1 == AI_MIKAN) {
				//ミカン
				if ((pbcheck(1, 16) >= 1 && pbcheck(4, 16) >= 1) || (pbcheck(3, 22) >= 1 || pbcheck(2, 22) >= 1)) {
					best_think();
					break_flag = 1;
				} else {
					// Turn parity alternates the piece between column 4 and column 0.
					if (s.pf[num].turn % 2 == 0) {
						normal_think(4, 0);
					} else {
						normal_think(0, 0);
					}
					if (s.pf[num].panel_num_check() <= 24) {
						break_flag = 1;
					}
				}

			}
			if (cpu_type1 == AI_FALIS) {
				//フェリス
				int ran1 = m.rand(99) + 1;
				if (ran1 <= 50) {
					under_think();
				} else {
					best_think();
				}
				// Both tests include 50, so a roll of exactly 50 takes under_think and still
				// breaks.
				if (ran1 >= 50) {
					break_flag = 1;
				}
				for (int i = 0; i <= 5; i++) {
					if (pbcheck(i, 18) >= 1) {
						break_flag = 1;
						break;
					}
				}
			}
			if (cpu_type1 == AI_MINT) {
				//ミント
				if (s.pf[num].panel_num_check() <= 36) {
					best_think();
				} else {
					int ran1 = m.rand(99) + 1;
					if (ran1 <= 60) {
						under_think();
					} else {
						best_think();
					}
					break_flag = 1;
				}
			}
			if (cpu_type1 == AI_KEROTA) {
				//ケロタ
				int ran1 = 1;
				if (pbcheck(4, 13) >= 1 || pbcheck(5, 14) >= 1) {
					ran1 = 0;
				}
				if (ran1 == 1) {
					normal_think(4, m.rand(3));
				} else {
					int again_y = 22;
					int thought = 0;
					if (pbcheck(0, again_y) >= 1 || pbcheck(1, again_y) >= 1 || pbcheck(2, again_y) >= 1 || pbcheck(3, again_y) >= 1) {
						if (m.rand(99) + 1 <= 80) {
							best_think();
							thought = 1;
						}
					}
					if (thought == 0) {
						normal_think(m.rand(2), m.rand(3));
					}
				}
				if (ran1 == 0) {
					int ran2 = m.rand(99) + 1;
					if (ran2 <= 80) {
						break_flag = 1;
					}
				}
				for (int i = 0; i <= 3; i++) {
					if (pbcheck(i, 20) >= 1) {
						break_flag = 1;
						break;
					}
				}
			}
			if (cpu_type1 == AI_CROCO) {
				//クロコ
				int ran1 = m.rand(99) + 1;
				if (ran1 <= 20) {
					under_think();
				} else if (ran1 <= 40) {
					best_think();
				} else {
					rand_think();
				}
				int ran2 = m.rand(99) + 1;
				if (ran2 <= 80) {
					break_flag = 1;
				}
			}
			if (cpu_type1 == AI_LILIA) {
				//リリア
				if (s.pf[num].all_damage_check() >= 1) {
					best_think();
					break_flag = 1;
				} else {
					if (s.pf[num].panel_num_check() >= 30) {
						best_think();
						break_flag = 1;
					} else if (s.pf[num].panel_num_check() >= 24) {
						under_think();
						break_flag = 1;
					} else if (s.pf[num].panel_num_check() >= 12) {
						under_think();
					} else {
						rand_think();
					}
				}
			}
			if (cpu_type1 == AI_COBAL) {
				//コバルト
				int ran1 = m.rand(99) + 1;
				if (ran1 <= 80) {
					best_think();

				} else {
					rand_think();
				}
				int ran2 = m.rand(99) + 1;
				if (ran2 <= s.pf[num].panel_num_check() * 2 + 40) {
					break_flag = 1;
				}
			}
			if (cpu_type1 == AI_MIKEL) {
				//ミケル
				int ran1 = m.rand(99) + 1;
				if (ran1 <= 50) {
					//残す列
					int again_y = 18;
					int thought = 0;
					// Searches only when row 18 is filled in column 0, 1, 3 or 4, and only on a
					// roll of 80 or less; otherwise it falls back to under_think.
					if (pbcheck(0, again_y) >= 1 || pbcheck(1, again_y) >= 1 || pbcheck(3, again_y) >= 1 || pbcheck(4, again_y) >= 1) {
						if (m.rand(99) + 1 <= 80) {
							best_think();
							thought = 1;
						}
					}
					if (thought == 0) {
						under_think();
					}
				} else if (ran1 <= 80) {
					break_flag = 1;
					best_think();
				} else {
					rand_think();
				}

				int ran2 = m.rand(99) + 1;
				if (ran2 <= 60) {
					break_flag = 1;
				}
			}
			if (cpu_type1 == AI_WIZ) {
				//ウィズ
				if (s.pf[num].all_damage_check() >= 18) {
					best_think();
					break_flag = 1;
				} else {
					if (s.pf[num].panel_num_check() <= 24) {
						int ran1 = m.rand(99) + 1;
						if (ran1 >= 20) {
							best_think();
						} else {
							under_think();
						}
					} else if (s.pf[num].panel_num_check() <= 30) {
						int ran1 = m.rand(99) + 1;
						if (ran1 >= 70) {
							best_think();
						} else {
							under_think();
						}
						break_flag = 1;
					} else {
						best_think();
						break_flag = 1;
					}
				}
			}
			// The same gate as in next_fall_to_do. It works here because best_think and
			// normal_think both end with virtual_pb_make, so panel_put_memo marks the move just
			// chosen.
			if (break_flag == 1) {
				if (break_set_flag == 0) {
					s.pf[num].break_start();
				} else {
					int chain_num_max = 0;
					for (int i = 0; i < s.pf[num].LEFT_MAX; i++) {
						for (int j = 0; j < s.pf[num].TOP_MAX; j++) {
							if (pb[i][j].panel_put_memo == 1) {
								int chain_num1 = panel_chain_num_check(i, j, 0);
								if (chain_num_max < chain_num1) {
									chain_num_max = chain_num1;
									if (chain_num_max >= 5) {
										i = 99;
										break;
									}
								}
							}
						}
					}
					//一定以上連結してたら
					if (chain_num_max >= 5) {
						s.pf[num].break_start();
					}
				}
			}
		}
		/// <summary>
		/// Reads the real field, not the pb copy; a nonzero panel_type means the cell is occupied.
		/// </summary>
		int pbcheck(int px, int py) {
			return s.pf[num].pb[px][py].panel_type;
		}

		/// <summary>
		/// Decodes put_evaluation_decide's px*10+rotation, so 23 means column 2, rotation 3.
		/// Rotations 0 to 2 are that many calls with 1, and rotation 3 is one call with -1. This
		/// matches virtual_pb_make, where rotation 3 is the single step applied three times.
		/// </summary>
		public void best_think() {
			int pt = put_evaluation_decide();
			int ptx = pt / 10;
			int pr = pt % 10;

			move_think_x(ptx);
			if (pr <= 2) {
				for (int i = 1; i <= pr; i++) {
					s.pf[num].fall_panel_rotation(1);
				}
			} else {
				s.pf[num].fall_panel_rotation(-1);
			}
		}
		public void normal_think(int px, int rota) {
			//ゲームオーバーに近くて論外な時
			if (pbcheck(px, 13) >= 1 || pbcheck(px + 1, 13) >= 1) {
				int[] pair_height = new int[5];
				for (int i = 0; i < 5; i++) {
					pair_height[i] += s.pf[num].panel_column_height_check(i);
					pair_height[i] += s.pf[num].panel_column_height_check(i + 1);
				}
				int v = 99;
				for (int i = 0; i < 5; i++) {
					if (v > pair_height[i]) {
						v = pair_height[i];
						px = i;
						rota = 0;
					}
				}
			}
			//普通に
			move_think_x(px);
			if (rota <= 2) {
				for (int i = 1; i <= rota; i++) {
					s.pf[num].fall_panel_rotation(1);
				}
			} else {
				s.pf[num].fall_panel_rotation(-1);
			}
			virtual_pb_make(px, rota);
		}
		/// <summary>
		/// Takes the leftmost lowest adjacent column pair and leaves the rest to normal_think,
		/// which still applies its row-13 check.
		/// </summary>
		public void under_think() {
			//一番低い列を探す
			int px = 0;
			int rota = 0;
			int[] pair_height = new int[5];
			for (int i = 0; i < 5; i++) {
				pair_height[i] += s.pf[num].panel_column_height_check(i);
				pair_height[i] += s.pf[num].panel_column_height_check(i + 1);
			}
			int v = 99;
			for (int i = 0; i < 5; i++) {
				if (v > pair_height[i]) {
					v = pair_height[i];
					px = i;
					rota = 0;
				}
			}
			normal_think(px, rota);
		}
		public void rand_think() {
			int px = m.rand(4);
			int rota = m.rand(3);
			normal_think(px, rota);
		}
		public void move_think_x(int px) {
			s.pf[num].fall_x = px;
		}
		//範囲を選ぶ
		public int put_evaluation_decide() {
			int max1 = 0;
			int max_px = m.rand(4);
			int max_rotation = m.rand(3);

			int search_target = 4;
			int rotation_target = 3;
			// The returned score is discarded.
			put_evaluation(max_px, max_rotation);
			int start_px = m.rand(search_target);
			for (int i = 0; i <= search_target; i++) {
				//Ｘ
				int px = (i + start_px) % (search_target + 1);
				for (int rotation = 0; rotation <= rotation_target; rotation++) {
					int ok1 = 1;
					int hy = 13;
					if (cpu_type >= 1) {
						if (s.pf[num].pb[px][hy].panel_type >= 1 || s.pf[num].pb[px + 1][hy].panel_type >= 1) {
							ok1 = 0;
						}
					}
					if (ok1 == 1) {
						int panel_put0 = put_evaluation(px, rotation);
						if (panel_put0 > max1) {
							max1 = panel_put0;
							max_px = px;
							max_rotation = rotation;
						}
					}
				}
			}
			if (s.pf[num].panel_num_check() <= 0) {
				max_px = m.rand(4);
				max_rotation = m.rand(3);
				put_evaluation(max_px, max_rotation);
			}
			// Each trial overwrote pb, so the chosen move is rebuilt for the break gate.
			virtual_pb_make(max_px, max_rotation);

			// The packing decodes correctly because rotation stays below 10.
			return max_px * 10 + max_rotation;
		}

		/// <summary>
		/// Scores one move from a base of 1000, so any searched move beats put_evaluation_decide's
		/// starting 0 unless its penalties exceed 1000. Returns 0 while s.tm is below 3.
		/// </summary>
		public int put_evaluation(int px, int rotation) {
			int th = 0;
			if (s.tm >= 3) {
				th = 1000;
				//とりあえず下に置いたら
				int next_tm = virtual_pb_make(px, rotation);
				// The result is next_tm*100 plus the top landing row, and py turns that row into a
				// height. If TOP_MAX were 24, 1218 would give py 6 and next_tm 12. A floor-only
				// landing reports row TOP_MAX, which gives py 0 and next_tm 99.
				int py = s.pf[num].TOP_MAX - next_tm % 100;
				next_tm /= 100;
				py = m.iover(py, 0, s.pf[num].TOP_MAX);
				//外側の列は相殺されにくいので
				if (cpu_type == 1) {
					if ((px == 1 || px == 3)) {
						th -= 1;
					}
					if ((px == 2)) {
						th -= 2;
					}
				}
				// Stack height costs py/2 at columns 1 and 3 and py at column 2, so py 8 costs 4
				// and 8. A trial piece reaching row 13 in pb costs a further 20.
				if (cpu_type >= 2) {
					//上に積み上げる
					if ((px == 1 || px == 3)) {
						th -= py / 2;
					}
					if ((px == 2)) {
						th -= 2 * py / 2;
					}
					int hy = 13;
					if (pb[px][hy].panel_type >= 1 || pb[px + 1][hy].panel_type >= 1) {
						th -= 20;
					}
				}
				// jwel_max is the largest jwel_num_check among fields 0 and 1 other than this one.
				// A value of 9 costs 3 at columns 1 and 3 and 6 at column 2.
				if (cpu_type >= 3) {
					int jwel_max = 0;
					for (int i = 0; i <= 1; i++) {
						if (num != i) {
							int jwel_num = s.pf[i].jwel_num_check();
							if (jwel_max < jwel_num) {
								jwel_max = jwel_num;
							}
						}
					}
					//相手との距離差
					if ((px == 1 || px == 3)) {
						th -= jwel_max / 3;
					}
					if ((px == 2)) {
						th -= 2 * jwel_max / 3;
					}
				}
				if (color_fit_flag >= 1) {
					//仮に置くと同色のひっつきが
					th += virtual_color_chain_check();
				}
				// A larger fall_need_tm total scores lower, and a floor-only landing loses 99.
				if (rotation_fit_flag >= 1) {
					th -= next_tm;
				}
				if (height_bonus_flag >= 1) {
					// Edge pairs, at px 0, 1 or 4, gain half the height.
					if (px <= 1 || px >= 4) {
						th += py / 2;
					}
				}
				// Panels in rows 13, 14 and 15 of the two middle columns cost 10, 5 and 1. These
				// checks read pb, which includes the trial piece.
				int center_y = 13;
				if (cpu_type >= 3) {
					if (pb[2][center_y].panel_type >= 1 || pb[3][center_y].panel_type >= 1) {
						th -= 10;
					}
					if (pb[2][center_y + 1].panel_type >= 1 || pb[3][center_y + 1].panel_type >= 1) {
						th -= 5;
					}
					if (pb[2][center_y + 2].panel_type >= 1 || pb[3][center_y + 2].panel_type >= 1) {
						th -= 1;
					}
				}
			}

			return th;
		}
		/// <summary>
		/// Copies the real field into pb, clears panel_put_memo and drops the rotated piece.
		/// Indices 0 and 2 fall in column px and 1 and 3 in px+1. Dropping 3 before 1 and 2 before
		/// 0 stacks 2 and 3 beneath 0 and 1.
		/// </summary>
		public int virtual_pb_make(int px, int rotation) {
			int i, j;
			//まずは枠作る
			for (i = 0; i < s.pf[num].LEFT_MAX; i++) {
				for (j = 0; j < s.pf[num].TOP_MAX; j++) {
					pb[i][j].panel_type = s.pf[num].pb[i][j].panel_type;
					pb[i][j].panel_put_memo = 0;
				}
			}
			int max_panel_y = 99;
			int[] fall_panel1 = new int[4];
			// Rotation 1 maps new 0 to 3 from old 2, 0, 3, 1; rotations 2 and 3 equal that step
			// applied twice and three times. Any other value leaves all four cells at zero, so
			// nothing is placed.
			if (rotation == 0) {
				fall_panel1[0] = s.pf[num].fall_panel[0];
				fall_panel1[1] = s.pf[num].fall_panel[1];
				fall_panel1[2] = s.pf[num].fall_panel[2];
				fall_panel1[3] = s.pf[num].fall_panel[3];
			}
			if (rotation == 1) {
				fall_panel1[0] = s.pf[num].fall_panel[2];
				fall_panel1[1] = s.pf[num].fall_panel[0];
				fall_panel1[2] = s.pf[num].fall_panel[3];
				fall_panel1[3] = s.pf[num].fall_panel[1];
			}
			if (rotation == 2) {
				fall_panel1[0] = s.pf[num].fall_panel[3];
				fall_panel1[1] = s.pf[num].fall_panel[2];
				fall_panel1[2] = s.pf[num].fall_panel[1];
				fall_panel1[3] = s.pf[num].fall_panel[0];
			}
			if (rotation == 3) {
				fall_panel1[0] = s.pf[num].fall_panel[1];
				fall_panel1[1] = s.pf[num].fall_panel[3];
				fall_panel1[2] = s.pf[num].fall_panel[0];
				fall_panel1[3] = s.pf[num].fall_panel[2];
			}

			for (i = 3; i >= 0; i--) {
				if (fall_panel1[i] >= 1) {
					int px1 = px;
					if (i == 3 || i == 1) {
						px1 += 1;
					}
					// Scanning down from row 1, a panel stops above the first occupied cell with
					// an empty cell over it, or on an empty bottom row. max_panel_y keeps the
					// highest support row and ignores floor landings. A column filled at rows 0
					// and 1 places nothing.
					for (j = 1; j < s.pf[num].TOP_MAX; j++) {
						if (pb[px1][j].panel_type >= 1 && pb[px1][j - 1].panel_type == 0) {
							if (max_panel_y > j) {
								max_panel_y = j;
							}
							pb[px1][j - 1].panel_type = fall_panel1[i];
							pb[px1][j - 1].panel_put_memo = 1;
							break;
						} else if (j == s.pf[num].TOP_MAX - 1 && pb[px1][j].panel_type == 0) {
							pb[px1][j].panel_type = fall_panel1[i];
							pb[px1][j].panel_put_memo = 1;
							break;
						}
					}
				}
			}

			//次の降下までの長さを計算
			int next_tm = 99;
			if (max_panel_y <= 98) {
				int n0 = 0;
				int n1 = 0;
				for (int i0 = max_panel_y; i0 < s.pf[num].TOP_MAX; i0++) {
					n0++;
					if (s.pf[num].pb[px][i0].panel_type >= 1) {
						break;
					}
				}
				for (int i0 = max_panel_y; i0 < s.pf[num].TOP_MAX; i0++) {
					n1++;
					if (s.pf[num].pb[px + 1][i0].panel_type >= 1) {
						break;
					}
				}
				next_tm = s.gm.fall_need_tm(n0) + s.gm.fall_need_tm(n1);
				next_tm = m.iover(next_tm, 0, 97);
			}

			if (max_panel_y >= s.pf[num].TOP_MAX) {
				max_panel_y = s.pf[num].TOP_MAX;
			}
			return next_tm * 100 + max_panel_y;
		}
		public void virtual_pb_delete() {
		}
		/// <summary>
		/// Every cell adds at least 1, and each coloured cell from row 12 down adds the size of its
		/// counted group. A fully counted three-cell group therefore adds 9 instead of 3.
		/// </summary>
		public int virtual_color_chain_check() {
			int r = 0;
			panel_chain_num_check_all();
			for (int i = 0; i < s.pf[num].LEFT_MAX; i++) {
				for (int j = 0; j < s.pf[num].TOP_MAX; j++) {
					r += pb[i][j].panel_chain_memo;
				}
			}
			return r;
		}
		public int panel_chain_num_check_all() {
			// Returns 1 in every case; callers use only the panel_chain_memo it writes.
			int r = 1;
			for (int i = 0; i < s.pf[num].LEFT_MAX; i++) {
				for (int j = 0; j < s.pf[num].TOP_MAX; j++) {
					pb[i][j].panel_chain_memo = 1;
				}
			}
			for (int i = 0; i < s.pf[num].LEFT_MAX; i++) {
				for (int j = 12; j < s.pf[num].TOP_MAX; j++) {
					if (pb[i][j].panel_type >= 1 && pb[i][j].panel_type <= 7) {
						pb[i][j].panel_chain_memo = panel_chain_num_check(i, j, 12);
					}
				}
			}
			return r;
		}
		/// <summary>
		/// Counts the same-type cells (types 1 to 7) reachable through 4-neighbours from (px, py)
		/// by setting panel_free, and includes the start cell in the count. It makes hmax sweeps
		/// over rows top_y and below, column by column, instead of a full flood. A cell marked late
		/// in one sweep therefore spreads only in the next, so the count can fall below the whole
		/// group. area_check keeps neighbours on the field.
		/// </summary>
		public int panel_chain_num_check(int px, int py, int top_y) {
			int r = 1;
			for (int i = 0; i < s.pf[num].LEFT_MAX; i++) {
				for (int j = 0; j < s.pf[num].TOP_MAX; j++) {
					pb[i][j].panel_free = 0;
				}
			}
			pb[px][py].panel_free = 1;
			//高さを制限することで早くなる
			int hmax = 2;
			// A top_y above 0, such as 12 from panel_chain_num_check_all, gets one sweep; the
			// break gate passes 0 and gets two.
			if (top_y >= 1) {
				hmax = 1;
			}
			for (int k = 0; k < hmax; k++) {
				for (int i = 0; i < s.pf[num].LEFT_MAX; i++) {
					for (int j = top_y; j < s.pf[num].TOP_MAX; j++) {
						if (pb[i][j].panel_free >= 1) {
							if (pb[i][j].panel_type >= 1 && pb[i][j].panel_type <= 7) {
								for (int n = 0; n <= 3; n++) {
									int i2 = i;
									int j2 = j;
									if (n == 0) {
										i2 -= 1;
									}
									if (n == 1) {
										i2 += 1;
									}
									if (n == 2) {
										j2 -= 1;
									}
									if (n == 3) {
										j2 += 1;
									}
									if (s.pf[num].area_check(i2, j2) == 1) {
										if (pb[i2][j2].panel_type >= 1 && pb[i2][j2].panel_type <= 7) {
											if (pb[i2][j2].panel_free == 0) {
												if (pb[i2][j2].panel_type == pb[i][j].panel_type) {
													pb[i2][j2].panel_free = 1;
													r++;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return r;
		}

		public void draw() {
		}

}
