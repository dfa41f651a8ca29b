/// <summary>
/// Action codes that waitactset2 stores and waitact dispatches on.
/// </summary>
public class FinalWaitAction :SetVoid {

	public int GO_MENU=3;
	public int GO_2P_BATTLE=8;
	public int GO_TITLE=10;
	public int OPTION_CALL=20;
	public int DEMO_PLAY=30;
	public int CIRCLE_LOGO=32;
	public int GO_RESULT=34;

}
