using Remy;

/// <summary>
/// What the achievement banner shows when an achievement is reached.
/// </summary>
public struct AchievedPanelDataStruct
{
	public AchievementId	mAchievementId ;
	public string			mTitle ;
	public string			mDescription ;

	/// <summary>
	/// A default instance leaves both strings null; this constructor sets all three fields.
	/// </summary>
	public AchievedPanelDataStruct( AchievementId inAchievementId, string inTitle, string inDescription )
	{
		mAchievementId = inAchievementId ;
		mTitle = inTitle ;
		mDescription = inDescription ;
	}
}
