/*
 * Holds the integer ids that Sound uses. Music track numbers 1 to 4 go through bgm_name to become
 * file names. Sound-effect ids index Sound's per-effect arrays and pick the file in se_load.
 */
using System.Windows.Forms;
using System.Web;
using System.Security;
using DxLibDLL;

public class finalSound
{
    /// <summary>
    /// No value is assigned, so it stays 0 and effect id 0 loads the logo sound.
    /// </summary>
    public int CIRCLE_LOGO;

    public int TITLE_1 = 1;
    public int MENU_1 = 2;
    public int ENDLESS_1 = 3;
    public int BATTLE_1 = 4;

    public int GAME_START = 1;
    public int CURSOR_DECIDE = 2;
    public int CURSOR_CANCEL = 3;
    public int CURSOR_MOVE = 4;
    public int TALK_SE = 5;
    public int PANEL_PUT = 6;
    /// <summary>
    /// The gaps between base ids hold the variant ids counted up from a base, such as PANEL_PUT+1
    /// to PANEL_PUT+6 (7 to 12).
    /// </summary>
    public int OZYAMA_DELETE = 13;
    public int PANEL_DELETE = 14;
    public int JWEL_DELETE = 21;
    public int FALL_PANEL_MOVE = 24;
    public int FALL_PANEL_ROLE = 25;
    public int FALL_PANEL_SET = 26;
    public int LASER_MAKE = 27;
    public int LASER_HIT = 34;
    public int JWEL_STAR_HIT = 41;
    public int NEGATION = 42;
    public int DAMAGE_1 = 43;
    /// <summary>
    /// DAMAGE_3 has the lower number, 44. se_load gives 44 the huge damage sound and 45 the middle
    /// one.
    /// </summary>
    public int DAMAGE_2 = 45;
    public int DAMAGE_3 = 44;
    public int LOSE_FALL_PANEL = 46;
    public int WIN_LOGO = 47;
    public int ALL_CLEAR_BONUS = 48;
    public int JWEL_STAR_HIT2 = 49;
    public int JWEL_STAR_HIT3 = 50;
    public int LIFT_BREAK = 51;
}
