using System.Collections.Generic;
using Remy;
using UnityEngine;

/// <summary>
/// The "gift from us" pop-up of the level map: shows the free credit waiting (from a notification, customer support or
/// a campaign, or the items handed to it) and credits it when closed.
/// </summary>
public class RYUIScreenGiftFromUsRewardCredit : RYUIScreenLevelMapPopUp
{
	#region VARIABLES

	[ SerializeField ] private RYGiftFromUsSimpleDialogue	mGiftDetails ;

	private FreeCredit	mFreeCredit ;

	#endregion

	public override void UpdateDetails( object data )
	{
		base.UpdateDetails( data );
		UserInterfaceCommunicationData uiData = data as UserInterfaceCommunicationData ;
		Dictionary< AppleWatchRewardType, int > creditItems = uiData != null ? uiData.mOtherData as Dictionary< AppleWatchRewardType, int > : null ;
		RYRemyExtraDataHolderManager holder = RYRemyExtraDataHolderManager.SharedInstance();
		if( creditItems != null )
		{
			mFreeCredit = new FreeCredit( -1, "gift_from_us_title", "gift_from_us_desc", FreeCreditType.eDeepLinkOffer, creditItems );
		}
		else
		{
			mFreeCredit = holder.FREE_CREDIT_DATA_LOCALNOTIF ?? holder.FREE_CREDIT_DATA_SUPPORT ?? holder.FREE_CREDIT_DATA_RALVEVIO ;
		}
		mGiftDetails.UpdateDialogue( mFreeCredit );
	}

	public override void OnBackButtonClick()
	{
		if( mFreeCredit != null )
		{
			RYGiftFromUsSimpleDialogue.CreditRewards( mFreeCredit.REWARD_ITEMS );
			RYRemyExtraDataHolderManager holder = RYRemyExtraDataHolderManager.SharedInstance();
			if( holder.FREE_CREDIT_DATA_LOCALNOTIF == mFreeCredit )
			{
				holder.FREE_CREDIT_DATA_LOCALNOTIF = null ;
			}
			else if( holder.FREE_CREDIT_DATA_SUPPORT == mFreeCredit )
			{
				holder.FREE_CREDIT_DATA_SUPPORT = null ;
			}
			else if( holder.FREE_CREDIT_DATA_RALVEVIO == mFreeCredit )
			{
				holder.FREE_CREDIT_DATA_RALVEVIO = null ;
			}
			mFreeCredit = null ;
		}
		base.OnBackButtonClick();
	}
}
