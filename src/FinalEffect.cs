/// <summary>
/// Effect type codes stored in an effect's type; 0 is left for an empty slot.
/// </summary>
public class FinalEffect : SetVoid{
	/// <summary>
	/// These are instance fields rather than constants, so code reaches them through an object that
	/// inherits FinalEffect, such as the EffectGroup pool. The codes run from 1 to 34 without gaps
	/// or repeats; a new effect code should take the next free number so that it matches no
	/// existing one.
	/// </summary>
	public int BG_STAR = 1;
	public int FAKE_BLOCK = 2;
	public int FAKE_BLOCK_2 = 3;
	public int FAKE_BLOCK_3 = 4;
	public int GO_LOGO = 5;
	public int READY_LOGO = 6;
	public int FADE_IN = 7;
	public int FADE_OUT = 8;
	public int FADE_IN_6 = 9;
	public int FADE_OUT_6 = 10;
	public int MAGIC_CIRCLE = 11;
	public int EXPLODE = 12;
	public int EXPLODE_1 = 13;
	public int EXPLODE_2 = 14;
	public int SCORE_ATK = 15;
	public int LIFT_BREAK = 16;
	public int MANA_STAR = 17;
	public int MANA_STAR_2 = 18;
	public int MANA_STAR_3 = 19;
	public int CLEAR_BONUS = 20;
	public int SP_HORMING_LASER = 21;
	public int SP_HORMING_LASERS1 = 22;
	public int SP_HORMING_STAR = 23;
	public int STAR_EXPLODE = 24;
	public int STAR_EXPLODE_S1 = 25;
	public int STAR_EXPLODE_S2 = 26;
	public int STAR_EXPLODE_S3 = 27;
	public int NEGATION_S1 = 28;
	public int NEGATION_L = 29;
	public int LASER_EXPLODE = 30;
	public int BLOCK_EXPLODE = 31;
	public int AUTO_MANA = 32;
	public int TITLE_FAKE_BLOCK = 33;
	public int TITLE_FAKE_BLOCK2 = 34;
}
