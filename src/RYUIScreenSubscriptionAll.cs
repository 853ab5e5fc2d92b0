using System.Collections.Generic;
using Remy.UserInterface;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The subscription screen: the packs of the config "subscriptions" to subscribe to (after the terms are accepted), or,
/// while a subscription runs, its state and the time left on it, ticked every second while the screen is open.
/// </summary>
public class RYUIScreenSubscriptionAll : RYUserInterface
{
	#region VARIABLES

	[SerializeField] private GameObject			mPurchaseElements;
	[SerializeField] private GameObject			mActiveElements;
	[SerializeField] private Button[]			mPackButtons;
	[SerializeField] private TextMeshProUGUI[]	mPackNameTexts;
	[SerializeField] private TextMeshProUGUI	mStatusText;
	[SerializeField] private TextMeshProUGUI	mTimerText;
	[SerializeField] private TextMeshProUGUI	mTermsText;
	[SerializeField] private GameObject			mTermsAcceptedMark;

	#endregion

	#region LIFECYCLE

	private void Awake()
	{
		for (int i = 0; mPackButtons != null && i < mPackButtons.Length; i++)
		{
			int packIndex = i;
			mPackButtons[i].onClick.AddListener(() => OnClickSubscribe(packIndex));
		}
	}

	public override void OnDialogueEntryAnimationStarted()
	{
		RYSubscriptionManager.SharedInstance().IS_SUBCRIPTION_UI_ACTIVE = true;
		GameEventManager.Instance.SubscriptionTimerFull -= OnTimerText;
		GameEventManager.Instance.SubscriptionTimerFull += OnTimerText;
		GameEventManager.Instance.EventSubscriptionActivated -= OnSubscriptionActivated;
		GameEventManager.Instance.EventSubscriptionActivated += OnSubscriptionActivated;

		List<string> terms = new List<string>();
		foreach (object term in RYSubscriptionManager.SharedInstance().GetSubscriptionTermsAndCondition())
		{
			terms.Add(RYLocalizationManager.SharedInstance().getLocalizedString(term.ToString()));
		}
		mTermsText.text = string.Join("\n", terms);

		SetSubActiveUIElements();
		CancelInvoke("TickTimer");
		InvokeRepeating("TickTimer", 0f, 1f);
	}

	public override void OnDialogueExitAnimationStarted()
	{
		StopListening();
	}

	private void OnDisable()
	{
		StopListening();
	}

	#endregion

	#region DISPLAY

	/// <summary>
	/// Shows the running subscription (free trial or paid) or, without one, the packs to subscribe to.
	/// </summary>
	public void SetSubActiveUIElements()
	{
		RYSubscriptionManager manager = RYSubscriptionManager.SharedInstance();
		bool isActive = manager.IS_SUBCRIPTION_ACTIVE;
		mActiveElements.SetActive(isActive);
		mPurchaseElements.SetActive(!isActive);
		mTimerText.gameObject.SetActive(isActive);
		if (!isActive)
		{
			mTimerText.text = string.Empty;
		}
		mTermsAcceptedMark.SetActive(manager.IS_TERMSCONDITIONS_ACEPTED);
		string statusKey = isActive ? (manager.HAS_FREE_TRIAL ? "subscription_lvlmap_freetrial" : "subscription_active") : "subscription_lvlmap_nofreetrial";
		mStatusText.text = RYLocalizationManager.SharedInstance().getLocalizedString(statusKey);

		for (int i = 0; mPackButtons != null && i < mPackButtons.Length; i++)
		{
			Dictionary<string, object> pack = RYConfigManager.SharedInstance().GetSubscriptionDetailInfoForIndex(i);
			mPackButtons[i].gameObject.SetActive(pack != null);
			if (pack != null && mPackNameTexts != null && i < mPackNameTexts.Length)
			{
				mPackNameTexts[i].text = RYLocalizationManager.SharedInstance().getLocalizedString(new SubscriptionInfo(pack).PACK_NAME);
			}
		}
	}

	private void TickTimer()
	{
		RYSubscriptionManager.SharedInstance().SubscriptionTimerUpdate();
	}

	private void OnTimerText(string inTimerText)
	{
		mTimerText.text = inTimerText;
	}

	private void OnSubscriptionActivated(bool inIsActive)
	{
		SetSubActiveUIElements();
	}

	private void StopListening()
	{
		CancelInvoke("TickTimer");
		if (RYSubscriptionManager.SharedInstance().IS_SUBCRIPTION_UI_ACTIVE)
		{
			RYSubscriptionManager.SharedInstance().IS_SUBCRIPTION_UI_ACTIVE = false;
		}
		GameEventManager.Instance.SubscriptionTimerFull -= OnTimerText;
		GameEventManager.Instance.EventSubscriptionActivated -= OnSubscriptionActivated;
	}

	#endregion

	#region BUTTONS

	/// <summary>
	/// Accepts the subscription terms (or takes the acceptance back); the packs are bought only once they are accepted.
	/// </summary>
	public void OnClickTermsButton()
	{
		RYSubscriptionManager.SharedInstance().IS_TERMSCONDITIONS_ACEPTED = !RYSubscriptionManager.SharedInstance().IS_TERMSCONDITIONS_ACEPTED;
		SetSubActiveUIElements();
	}

	/// <summary>
	/// Buys the subscription pack at inPackIndex in the store (with its free trial when the player never used the pack);
	/// a paid purchase starts the subscription.
	/// </summary>
	public void OnClickSubscribe(int inPackIndex)
	{
		RYSubscriptionManager manager = RYSubscriptionManager.SharedInstance();
		SubscriptionInfo pack = new SubscriptionInfo(inPackIndex);
		if (manager.IS_SUBCRIPTION_ACTIVE || !manager.IS_TERMSCONDITIONS_ACEPTED || string.IsNullOrEmpty(pack.PRODUCT_ID))
		{
			return;
		}
		bool withFreeTrial = pack.FREE_TRIAL_DURATION > 0 && !RYUserConfigManager.SharedInstance().IsPackUsedAlready(pack.PACK_ID);
		RYInAppManager.SharedInstance().BuyOfferPack(pack.PRODUCT_ID, pack.ANALYTICS_NAME, pack.PRODUCT_PRICE, new Dictionary<string, object>(), (success, message) =>
		{
			if (success)
			{
				manager.OnSubscriptionPurchased(inPackIndex);
			}
			if (this != null)
			{
				SetSubActiveUIElements();
			}
		}, -1, RYSpecialOfferManagerBundle.OfferType.eNone, true, withFreeTrial);
	}

	#endregion
}
