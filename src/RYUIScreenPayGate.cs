using System;
using System.Collections.Generic;
using Remy;
using Remy.UserInterface;
using TMPro;
using UnityEngine;

/// <summary>
/// The pay gate before a level (RYPayGateManager): the chef upgrades that open it, each leading to its chef's screen,
/// and the store purchase that opens it at once. On close the level map hears whether the gate was opened.
/// </summary>
public class RYUIScreenPayGate : RYUserInterface
{
	#region VARIABLES

	[SerializeField] private TextMeshProUGUI	mLevelText;
	[SerializeField] private GameObject[]		mConditionObjects;
	[SerializeField] private TextMeshProUGUI[]	mConditionTexts;
	[SerializeField] private GameObject[]		mConditionMetMarks;
	[SerializeField] private TextMeshProUGUI	mPriceText;

	private int mLevel;
	private bool mIsUnlocked;

	#endregion

	#region DISPLAY

	public override void UpdateDetails(object data)
	{
		mLevel = RYGamePlayer.SharedInstance().CURRENT_LEVEL;
		mIsUnlocked = false;
		mLevelText.text = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("paygate_level"), mLevel);
		List<KeyValuePair<ChefType, int>> conditions = RYPayGateManager.SharedInstance().conditions(mLevel);
		List<bool> status = RYPayGateManager.SharedInstance().conditionsStatus(mLevel);
		for (int i = 0; i < mConditionObjects.Length; i++)
		{
			mConditionObjects[i].SetActive(i < conditions.Count);
			if (i < conditions.Count)
			{
				mConditionTexts[i].text = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("paygate_condition"), GetChefName(conditions[i].Key), conditions[i].Value);
				mConditionMetMarks[i].SetActive(status[i]);
			}
		}
		mPriceText.text = "$" + RYPayGateManager.SharedInstance().UnlockPrice();
		RYApsalarEventsManager.SharedInstance().PayGateShown(mLevel);
	}

	private string GetChefName(ChefType inChef)
	{
		return RYLocalizationManager.SharedInstance().getLocalizedString(Convert.ToString(RYChefDetailManager.SharedInstance().GetChefDataFromParam((int)inChef, ChefParam.eChefName)));
	}

	#endregion

	#region BUTTONS

	/// <summary>
	/// Opens the screen of the chef that the condition at inIndex asks to upgrade.
	/// </summary>
	public void OnClickCondition(int inIndex)
	{
		ChefType chef = RYPayGateManager.SharedInstance().conditions(mLevel)[inIndex].Key;
		RYApsalarEventsManager.SharedInstance().PayGateEvents(new List<string> { chef.ToString() }, mLevel);
		Dictionary<string, object> chefData = new Dictionary<string, object>();
		chefData["chef"] = (int)chef;
		RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.ChefDescriptionScreen, new UserInterfaceCommunicationData(UserInterfaceStates.PayGate, AlertStatus.eNuetral, chefData));
	}

	/// <summary>
	/// Buys the gate's opening in the store; a paid purchase opens the gate and closes the screen.
	/// </summary>
	public void OnClickUnlock()
	{
		RYInAppManager.SharedInstance().BuyOfferPack(RYPayGateManager.SharedInstance().UnlockProductID(), "paygate_unlock", RYPayGateManager.SharedInstance().UnlockPrice(), new Dictionary<string, object>(), (isPurchaseDone, msg) =>
		{
			if (isPurchaseDone)
			{
				RYUserConfigManager.SharedInstance().saveUnlockedPayGate(mLevel);
				mIsUnlocked = true;
				OnBackButtonClick();
			}
			else
			{
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				dictionary["alert_type"] = SimpleAlertTypes.eCommonSlideInPanel;
				dictionary["title"] = "purchase_failed";
				dictionary["desc"] = "purchase_failed_desc";
				dictionary["bob_animation_name"] = "sad";
				RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(dictionary);
			}
		}, -1, RYSpecialOfferManagerBundle.OfferType.eNone);
	}

	public override void OnBackButtonClick()
	{
		RYApsalarEventsManager.SharedInstance().PayGateClosedClick(mLevel);
		Dictionary<string, object> closeData = new Dictionary<string, object>();
		closeData["sucessfulUnlock"] = mIsUnlocked ? 1 : 0;
		SetPopUpCloseCallbackData(new UserInterfaceCommunicationData(UserInterfaceStates.PayGate, AlertStatus.eNuetral, closeData));
		base.OnBackButtonClick();
	}

	#endregion
}
