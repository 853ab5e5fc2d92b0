using System.Collections.Generic;
using Remy;

/// <summary>
/// One tutorial step as the tutorial details give it: what it says and shows, which cells it makes the player
/// match, and the step that follows it.
/// </summary>
public class RYTutorialDetail
{
	#region VARIABLES

	private int					mTutorialId ;
	private List< object >		mMatchCells ;
	private int					mNextId ;
	private int					mLevelNo ;
	private TutorialType		mTutorialType ;
	private MandatoryLevel		mForceType ;
	private bool				mGestureRequired ;
	private string				mTitle ;
	private string				mDescription ;
	private int					mImageId ;
	private TutorialPositions	mChefPosition ;
	private bool				mChefRequired ;
	private int					mChefId ;
	private bool				mCanReverseMatch ;

	#endregion

	public RYTutorialDetail( int inTutorialId, List< object > inMatchCells, int inNextId, int inLevelNo, TutorialType inTutorialType, MandatoryLevel inForceType,
		bool inGestureRequired, string inTitle, string inDescription, int inImageId, TutorialPositions inChefPosition, Positions inTextPosition,
		bool inChefRequired, int inChefId, bool inCanReverseMatch )
	{
		mTutorialId = inTutorialId ;
		mMatchCells = inMatchCells ?? new List< object >();
		mNextId = inNextId ;
		mLevelNo = inLevelNo ;
		mTutorialType = inTutorialType ;
		mForceType = inForceType ;
		mGestureRequired = inGestureRequired ;
		mTitle = inTitle ;
		mDescription = inDescription ;
		mImageId = inImageId ;
		mChefPosition = inChefPosition ;
		mChefRequired = inChefRequired ;
		mChefId = inChefId ;
		mCanReverseMatch = inCanReverseMatch ;
	}

	#region PROPERTIES

	public int TUTORIAL_ID { get { return mTutorialId ; } }

	/// <summary>
	/// The grid ids of the cells the step makes the player match, in order.
	/// </summary>
	public List< object > MATCH_CELLS { get { return mMatchCells ; } }

	public int NEXT_ID { get { return mNextId ; } }

	public int LEVEL_NO { get { return mLevelNo ; } }

	public TutorialType TUTORIAL_TYPE { get { return mTutorialType ; } }

	public MandatoryLevel FORCE_TYPE { get { return mForceType ; } }

	public bool GESTURE_REQUIRED { get { return mGestureRequired ; } }

	public string TITLE { get { return mTitle ; } }

	public string DESCRIPTION { get { return mDescription ; } }

	public int IMAGE_ID { get { return mImageId ; } }

	public TutorialPositions CHEF_POSITION { get { return mChefPosition ; } }

	public bool CHEF_REQUIRED { get { return mChefRequired ; } }

	public int CHEF_ID { get { return mChefId ; } }

	/// <summary>
	/// Whether the player may match the step's cells from the last one to the first.
	/// </summary>
	public bool CAN_REVERSE_MATCH { get { return mCanReverseMatch ; } }

	#endregion
}
