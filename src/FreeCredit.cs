using System.Collections.Generic;
using Remy;

/// <summary>
/// A gift handed to the player for free (deep-link offer, customer support, live-ops campaign): its offer id, the title
/// and text shown, and the count of each reward it credits.
/// </summary>
public class FreeCredit
{
	private readonly int mOfferId;
	private readonly string mTitle;
	private readonly string mDescription;
	private readonly FreeCreditType mCreditType;
	private readonly Dictionary<AppleWatchRewardType, int> mRewardItems;

	public FreeCredit(int inOfferId, string inTitle, string inDescription, FreeCreditType inCreditType, Dictionary<AppleWatchRewardType, int> inRewardItems)
	{
		mOfferId = inOfferId;
		mTitle = inTitle;
		mDescription = inDescription;
		mCreditType = inCreditType;
		mRewardItems = inRewardItems ?? new Dictionary<AppleWatchRewardType, int>();
	}

	public int OFFER_ID { get { return mOfferId; } }
	public string TITLE { get { return mTitle; } }
	public string DESCRIPTION { get { return mDescription; } }
	public FreeCreditType CREDIT_TYPE { get { return mCreditType; } }
	public Dictionary<AppleWatchRewardType, int> REWARD_ITEMS { get { return mRewardItems; } }
}
