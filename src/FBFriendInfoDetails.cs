/// <summary>
/// A Facebook friend who plays the game.
/// </summary>
public class FBFriendInfoDetails
{
	public string mFbID;
	public string mFullName;

	public FBFriendInfoDetails(string inFbID, string inFullName)
	{
		mFbID = inFbID;
		mFullName = inFullName;
	}
}
