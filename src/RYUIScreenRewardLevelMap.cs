using System.Collections.Generic;
using Remy;
using TMPro;
using UnityEngine;

/// <summary>
/// The timed gift of a level on the map: shows the gold it holds and credits it once on Claim. Opened by itself from
/// the level map's chain, its close goes on with the chain.
/// </summary>
public class RYUIScreenRewardLevelMap : RYUIScreenLevelMapPopUp
{
	#region VARIABLES

	[ SerializeField ] private TextMeshProUGUI	mTitleText ;
	[ SerializeField ] private TextMeshProUGUI	mRewardText ;

	private int		mGiftLevel ;
	private bool	mIsAutoOpen ;

	#endregion

	protected override bool IS_FROM_LEVEL_MAP_CHAIN
	{
		get{ return mIsAutoOpen ;}
	}

	public override void UpdateDetails( object data )
	{
		base.UpdateDetails( data );
		mGiftLevel = 0 ;
		mIsAutoOpen = false ;
		Dictionary< string, object > values = data as Dictionary< string, object >;
		Dictionary< string, GiftType > gifts = values != null && values.ContainsKey( "server_config_data" ) ? values[ "server_config_data" ] as Dictionary< string, GiftType > : null ;
		if( gifts != null )
		{
			foreach( string key in gifts.Keys )
			{
				if( key == "auto_open" )
				{
					mIsAutoOpen = true ;
				}
				else
				{
					int.TryParse( key, out mGiftLevel );
				}
			}
		}
		RYLocalizationManager localisationManager = RYLocalizationManager.SharedInstance();
		mTitleText.text = localisationManager.getLocalizedString( "timed_gift_title" );
		mRewardText.text = mGiftLevel > 0 ? string.Format( localisationManager.getLocalizedString( "timed_gift_reward" ), RYGiftManager.SharedInstance().TIMED_GIFT_REWARD ) : string.Empty ;
	}

	public void OnClickClaim()
	{
		RYUserConfigManager user = RYUserConfigManager.SharedInstance();
		if( mGiftLevel > 0 && !user.isGiftClaimedForLevel( GiftType.eTimedGift, mGiftLevel ))
		{
			user.SetUserBalance( CurrencyType.eGoldBars, user.GetUserBalance( CurrencyType.eGoldBars ) + RYGiftManager.SharedInstance().TIMED_GIFT_REWARD, true );
			user.setGiftClaimedForLevel( GiftType.eTimedGift, mGiftLevel );
		}
		OnBackButtonClick();
	}
}
