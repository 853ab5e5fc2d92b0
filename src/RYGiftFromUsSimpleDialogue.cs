/*
 * Fills the dialogue's title, description and reward lines from a FreeCredit. On continue, it
 * credits the rewards once, tells the server the offer was redeemed, and closes the simple
 * dialogue. The static CreditRewards maps each reward type to a balance, energy, unlimited lives
 * or a booster count.
 */
using System.Collections.Generic;
using Remy;
using TMPro;
using UnityEngine;

/// <summary>
/// The "gift from us" part of the simple dialogue: the offer's title, description and rewards, credited on continue.
/// </summary>
public class RYGiftFromUsSimpleDialogue : MonoBehaviour
{
	#region VARIABLES

	[ SerializeField ] private TextMeshProUGUI	mTitleText ;
	[ SerializeField ] private TextMeshProUGUI	mDescriptionText ;
	[ SerializeField ] private TextMeshProUGUI	mRewardsText ;

	private FreeCredit	mFreeCredit ;
	private bool		mIsCredited ;

	#endregion

	public void UpdateDialogue( FreeCredit inFreeCredit )
	{
		mFreeCredit = inFreeCredit ;
		// Cleared so that each new offer can be credited once.
		mIsCredited = false ;
		// With a null offer, the texts keep their previous values and continue only closes the
		// dialogue.
		if( inFreeCredit == null )
		{
			return ;
		}
		mTitleText.text = RYLocalizationManager.SharedInstance().getLocalizedString( inFreeCredit.TITLE );
		mDescriptionText.text = RYLocalizationManager.SharedInstance().getLocalizedString( inFreeCredit.DESCRIPTION );
		List< string > rewards = new List< string >();
		if( inFreeCredit.REWARD_ITEMS != null )
		{
			foreach( KeyValuePair< AppleWatchRewardType, int > reward in inFreeCredit.REWARD_ITEMS )
			{
				// E.g. an entry eGold with value 3 becomes "3 " followed by the localized
				// "reward_eGold" string.
				rewards.Add( reward.Value + " " + RYLocalizationManager.SharedInstance().getLocalizedString( "reward_" + reward.Key ) );
			}
		}
		// An offer without rewards leaves this text empty.
		mRewardsText.text = string.Join( "\n", rewards );
	}

	/// <summary>
	/// The continue button: credits the rewards once, tells the server the offer was redeemed and closes the dialogue.
	/// </summary>
	public void OnClickContinue()
	{
		if( mFreeCredit != null && !mIsCredited )
		{
			// Set before crediting, so a second tap cannot credit the rewards twice.
			mIsCredited = true ;
			CreditRewards( mFreeCredit.REWARD_ITEMS );
			// Deep link offers take this branch only when the id is stored. The key is then
			// deleted so the same link is not redeemed again. Server responses are ignored.
			if( mFreeCredit.CREDIT_TYPE == FreeCreditType.eDeepLinkOffer && PlayerPrefs.HasKey( "deepLink_id" ))
			{
				RYServerInterface.SharedInstance().RedeemDeepLinkOffer( PlayerPrefs.GetInt( "deepLink_id" ), ( RYServerResponse inResponse ) => { } );
				PlayerPrefs.DeleteKey( "deepLink_id" );
			}
			else if( mFreeCredit.OFFER_ID >= 0 )
			{
				RYServerInterface.SharedInstance().RedeemFreeOffer( mFreeCredit.OFFER_ID, ( RYServerResponse inResponse ) => { } );
			}
		}
		// Closes on every tap, credited or not.
		RYUserInterfaceManager.SharedInstance().mSimpleDialogue.CloseSimpleDailogue( SimpleAlertTypes.eCreditFreeOffer );
	}

	public static void CreditRewards( Dictionary< AppleWatchRewardType, int > inRewards )
	{
		if( inRewards == null )
		{
			return ;
		}
		RYUserConfigManager user = RYUserConfigManager.SharedInstance();
		foreach( KeyValuePair< AppleWatchRewardType, int > reward in inRewards )
		{
			switch( reward.Key )
			{
				case AppleWatchRewardType.eGold:
					// Adds to the current balance rather than replacing it.
					user.SetUserBalance( CurrencyType.eGoldBars, user.GetUserBalance( CurrencyType.eGoldBars ) + reward.Value, true );
					break ;
				case AppleWatchRewardType.eStars:
					user.SetUserBalance( CurrencyType.eStars, user.GetUserBalance( CurrencyType.eStars ) + reward.Value, true );
					break ;
				case AppleWatchRewardType.eHeart:
					RYEnergyController.SharedInstance().CreditEnergy( reward.Value, NewInboxItemSourceEnum.eAppleWatchReward );
					break ;
				case AppleWatchRewardType.eUnlimitedHeart:
					RYUnlimitedLivesManager.SharedInstance().AddUnlimitedLives( reward.Value, false, 0 );
					break ;
				case AppleWatchRewardType.ePicker:
				// Both picker types add to the smasher booster. Reward types not listed here are
				// skipped.
				case AppleWatchRewardType.ePickerLast:
					AddBooster( VirtualPurchaseItems.eSmasher, reward.Value );
					break ;
				case AppleWatchRewardType.eSwaper:
					AddBooster( VirtualPurchaseItems.eSwapper, reward.Value );
					break ;
				case AppleWatchRewardType.eColorBomb:
					AddBooster( VirtualPurchaseItems.eColorBomb, reward.Value );
					break ;
				case AppleWatchRewardType.eMagicWand:
					AddBooster( VirtualPurchaseItems.eMagicWand, reward.Value );
					break ;
			}
		}
	}

	private static void AddBooster( VirtualPurchaseItems inBooster, int inCount )
	{
		// Reads the current count and writes back the sum.
		int count = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount( inBooster );
		RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount( inBooster, count + inCount );
	}
}
