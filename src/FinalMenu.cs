/*
 * Holds numeric menu-type codes and line sizes as instance fields. MenuGroup inherits them and
 * compares them against Menu.type, as dialogdraw does with DIALOG_CHECK_OK.
 */
using System.Web;
using System.Windows.Forms;

public class FinalMenu : SetVoid{
	public int LINE_HEIGHT = 32;
	public int LINE_L = 22;

	public int TITLE_START = 5985;
	public int TITLE_MENU = 5990;
	public int MAIN_MENU = 6000;
	public int TALK_EXPLANATION = 6010;
	public int OPTION = 6020;
	public int KEY_CONFIG1 = 6030;
	public int KEY_CONFIG_SELECT = 6040;
	public int GAMESTART_YESNO_2 = 6050;
	public int KEY_CONFIG_INIT_YESNO_2 = 6051;

	public int HELL_LEVEL_YESNO_2 = 6090;

	public int TRANING_SELECT = 6160;

	public int PAUSE = 6180;

	public int PUZZLE_STAGE = 6190;


	public int DIALOG_CHECK_OK = 9999999;
}
