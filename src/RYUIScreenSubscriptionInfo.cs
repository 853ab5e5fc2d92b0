using System;
using System.Collections.Generic;
using Remy.UserInterface;
using TMPro;
using UnityEngine;

/// <summary>
/// A note on the running subscription (expired, free trial over, renewed) from the level map's pop-up chain:
/// the title and text the map hands over; closing goes on with the chain.
/// </summary>
public class RYUIScreenSubscriptionInfo : RYUserInterface
{
	#region VARIABLES

	[SerializeField] private TextMeshProUGUI mTitleText;
	[SerializeField] private TextMeshProUGUI mDescText;

	private bool mFromPrePointer;

	#endregion

	public override void UpdateDetails(object data)
	{
		UserInterfaceCommunicationData userData = data as UserInterfaceCommunicationData;
		Dictionary<string, object> otherData = userData != null ? userData.mOtherData as Dictionary<string, object> : null;
		mFromPrePointer = otherData != null && otherData.ContainsKey("from_prepointer") && Convert.ToBoolean(otherData["from_prepointer"]);
		mTitleText.text = otherData != null && otherData.ContainsKey("localized_title") ? otherData["localized_title"].ToString() : string.Empty;
		mDescText.text = otherData != null && otherData.ContainsKey("localized_desc") ? otherData["localized_desc"].ToString() : string.Empty;
	}

	public override void OnBackButtonClick()
	{
		if (mFromPrePointer)
		{
			RYUserInterface levelMap = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.LevelMap);
			if (levelMap != null)
			{
				levelMap.GetComponent<RYLevelMapScreen>().PrePointerChecks();
			}
		}
		base.OnBackButtonClick();
	}
}
