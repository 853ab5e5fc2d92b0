/// <summary>
/// The logged-in Facebook user.
/// </summary>
public class FacebookUserDetails
{
	public string mFbID = string.Empty;
	public string mFirstName = string.Empty;
	public string mLastName = string.Empty;
	public string mGender = string.Empty;
}
