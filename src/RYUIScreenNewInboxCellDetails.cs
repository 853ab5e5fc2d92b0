using System;
using Remy;
using TMPro;
using UnityEngine;

/// <summary>
/// One item of the inbox: who or what sent the lives, how many, and the button that claims them.
/// </summary>
public class RYUIScreenNewInboxCellDetails : MonoBehaviour
{
	#region VARIABLES

	[ SerializeField ] private TextMeshProUGUI	mTitleText ;
	[ SerializeField ] private TextMeshProUGUI	mDescriptionText ;
	[ SerializeField ] private TextMeshProUGUI	mCountText ;

	private NewInboxData	mData ;
	private Action			mOnUpdate ;
	private bool			mIsClaimed ;

	#endregion

	public void Initialise( NewInboxData inData, Action inOnUpdate )
	{
		mData = inData ;
		mOnUpdate = inOnUpdate ;
		mIsClaimed = false ;
		mCountText.text = "x" + inData.ITEM_COUNT ;
		if( inData.CREW_REQUEST != null )
		{
			mTitleText.text = inData.SENDER_NAME ;
			mDescriptionText.text = inData.MESSAGE ;
		}
		else
		{
			mTitleText.text = RYLocalizationManager.SharedInstance().getLocalizedString( "inbox_source_" + inData.ITEM_SOURCE );
			mDescriptionText.text = RYLocalizationManager.SharedInstance().getLocalizedString( "inbox_item_" + inData.ITEM_TYPE );
		}
		RefreshCell();
	}

	public void RefreshCell()
	{
		gameObject.SetActive( mData != null && !mIsClaimed );
	}

	/// <summary>
	/// The claim button: credits the lives, takes the item out of the saved inbox and tells the screen.
	/// </summary>
	public void OnClickClaim()
	{
		RYUIScreenNewInbox screen = GetComponentInParent< RYUIScreenNewInbox >();
		if( mData == null || mIsClaimed || ( screen != null && !screen.CAN_CLAIM ) )
		{
			return ;
		}
		mIsClaimed = true ;
		if( mData.CREW_REQUEST != null )
		{
			RYUserConfigManager.SharedInstance().ClaimCachedMessage( mData.CREW_REQUEST );
		}
		else
		{
			RYUserConfigManager.SharedInstance().RemoveInboxItemFromList( mData.ITEM_COUNT, mData.ITEM_SOURCE, mData.ITEM_TYPE );
		}
		RYEnergyController.SharedInstance().CreditEnergy( mData.ITEM_COUNT, mData.ITEM_SOURCE );
		if( screen != null )
		{
			screen.OnItemClaim( mData.ITEM_TYPE );
		}
		else
		{
			RefreshCell();
		}
		if( mOnUpdate != null )
		{
			mOnUpdate();
		}
	}
}
