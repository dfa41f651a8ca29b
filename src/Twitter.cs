/// <summary>
/// The account keys kept in the save file; nothing in the game posts with them.
/// </summary>
public class Twitter{
	public string ConsumerKey = "";
	public string ConsumerSecret = "";
	public string AccessToken = "";
	public string AccessTokenSecret = "";
}
