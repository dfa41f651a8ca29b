/// <summary>
/// Scene codes held in Another.type for the screens drawn outside battle (gametype 6).
/// </summary>
public class FinalAnother : SetVoid{
	public int CIRCLE_LOGO = 1;
	public int TITLE = 2;
	public int MAIN_MENU = 3;
	public int RESULT = 4;
}
