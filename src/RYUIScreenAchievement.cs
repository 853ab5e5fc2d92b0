/*
 * Builds the achievement list. When the entry animation starts, it reads the ad row positions from
 * config and creates one cell for each achievement the server knows, in the server's order,
 * inserting ad rows at the configured positions. It then scrolls the list toward the first
 * achievement that is ready to be claimed. IndexHoldDisc records the row index of every created
 * row, ad or achievement, and the scroll offset is derived from that index at 235 units per row.
 * While the screen is enabled it listens for achievement claims. Each claim animates the gold
 * counter up to the new balance and scrolls on to the next claimable cell.
 */
using Remy;
using System.Collections.Generic;
using DG.Tweening;
using Remy.UserInterface;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class RYUIScreenAchievement : RYUserInterface
{
    public RYFacebookNativeAdScript AdsPrefab;
    public RYAchievementCell m_achievementCellPrefab;

    public Transform m_achievementCellparent;

    [SerializeField]
    private Image m_GameCenterImg;

    [SerializeField]
    private Sprite  m_GameCenterSprite;

    [SerializeField]
    private Sprite  m_GooglePlaySprite;

    [SerializeField]
    private TextMeshProUGUI m_TitleText;
    [SerializeField]
    private TextMeshProUGUI m_TitleTextShadow;

    [SerializeField]
    private TextMeshProUGUI m_goldBarCount;

    [SerializeField]
    private GameObject m_currencyIcon;

    [SerializeField]
    private ParticleSystem m_purchaseEffect;

    private int m_totalGoldBarCount;

    private int index = 0;//this is index used for smooth manual scroll
    private int claimAchievementId = 0;
    private List<RYAchievementCell> m_claimAchievementListId;

    private bool m_shouldLinearEase = false;
    /// <summary>
    /// Maps a row key to its position among the rows under m_achievementCellparent. The key is the
    /// achievement id as a string, or "ads_" plus a running count for ad rows.
    /// </summary>
    Dictionary<string, int> IndexHoldDisc = new Dictionary<string, int>();
    private object m_adDisplayDetails;
    bool AdsRequired;
    List<int> AdsDisplayIndex = new List<int>();

    private bool islevelSet = false;
    private bool m_shoulCallPrepointerCheck = false;

    private int m_nbativeAdsAddedCount = 0;
    private long lastAdOpendDate;

    public override void UpdateDetails (object data)
    {
        // Reset on every call, so the flag only stays true when the current data asks for it.
        m_shoulCallPrepointerCheck = false;

        if (data != null)
        {
            UserInterfaceCommunicationData dialogueInitInfo = data as UserInterfaceCommunicationData;
            switch (dialogueInitInfo.mSourceState)
            {
                case UserInterfaceStates.LevelMap:
                    if (dialogueInitInfo.mOtherData != null)
                    {
                        Dictionary<string, object> dataInfo = dialogueInitInfo.mOtherData as Dictionary<string, object>;

                        // Only a level map caller whose extra data carries "from_prepointer" can
                        // set the flag; every other source leaves it false.
                        if (dataInfo.ContainsKey("from_prepointer"))
                        {
                            m_shoulCallPrepointerCheck = System.Convert.ToBoolean(dataInfo["from_prepointer"]);
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        base.UpdateDetails (data);
    }

    public override void OnDialogueEntryAnimationStarted ()
    {
        // Each config entry is a display position where an ad row may be inserted before the
        // achievement at that position.
        List<object> holderlist = RYConfigManager.SharedInstance().GetAdsDisplayDetails (AdsDisplayInfo.eCellNoTOdisplayNativeAdsInAchievementsScreen) as List<object>;
        if (holderlist != null) {
            for (int k = 0; k < holderlist.Count; k++) {
                AdsDisplayIndex.Add(System.Convert.ToInt32(holderlist[k]));
            }
        }

        this.InitializeScreen ();

        base.OnDialogueEntryAnimationStarted ();
    }

    private void OnEnable()
    {
        // Removing the handler before adding it keeps a single subscription even if OnEnable runs
        // again without OnDisable.
        GameEventManager.Instance.EventAchievementClaimed -= EventAchievementClaimed;
        GameEventManager.Instance.EventAchievementClaimed += EventAchievementClaimed;
    }


    private void OnDisable()
    {
        GameEventManager.Instance.EventAchievementClaimed -= EventAchievementClaimed;
    }

    private void InitializeScreen ()
    {
        RYLocalizationManager localisationManager = RYLocalizationManager.SharedInstance();
        localisationManager.SetTextMat (m_TitleText, Remy.FontMatType.eTitleMat, null);
        m_GameCenterImg.sprite = m_GooglePlaySprite;

        m_TitleText.text = localisationManager.getLocalizedString("achievement_title");
        m_TitleTextShadow.text = localisationManager.getLocalizedString ("achievement_title");

        // Build state is reset here so a rebuilt list starts from row 0 with no claimable cells.
        claimAchievementId = 0;
        m_claimAchievementListId = new List<RYAchievementCell> ();
        m_shouldLinearEase = false;

        index = 0;
        IndexHoldDisc.Clear ();

        Dictionary<int, AchievementId> achievementOrderHolder = new Dictionary<int, AchievementId>();
        //Create Achievement Cells 
		foreach (AchievementId achievementId in System.Enum.GetValues (typeof(AchievementId))) 
		{
            // Only achievements with server data are shown. The server order is the dictionary
            // key, so when two achievements share an order value, only the one enumerated later is
            // kept.
            if (RYAchievementDetailManager.SharedInstance().IskeyInServer((int)achievementId)) {
                int order = System.Convert.ToInt32(RYAchievementDetailManager.SharedInstance().GetServerData((int)achievementId, AchivementParam.eAchivementOrder));
                achievementOrderHolder[order] = achievementId;
            }
		}

        if (achievementOrderHolder!= null && achievementOrderHolder.Count > 0) {
            List<int> orderStringList = new List<int>(achievementOrderHolder.Keys);
            // Sorting the order values gives the display sequence. The loop position i in that
            // sequence is what the ad positions are compared against.
            orderStringList.Sort();
            int sortedCount = orderStringList.Count;
            for (int i = 0; i < sortedCount; ++i)
            {
                this.CreateAchivemenetCells (achievementOrderHolder[orderStringList[i]], i);
            }
        }

        if (m_claimAchievementListId.Count > 0) {
            // The first claimable cell in display order is the initial scroll target; if there is
            // none, the id stays 0.
            claimAchievementId = (int)m_claimAchievementListId [0].ACHIEVEMENT_ID;
        }
        this.CheckForAutoScroll (false);
    }

    private void CheckForAutoScroll (bool isAfterClaim)
    {
        // GetScorllBarValue returns 0 when the id has no row, and a result of 0 means no scroll
        // happens.
        float finalValue = this.GetScorllBarValue (claimAchievementId);
        if (finalValue > 0) {
            this.AnimateScrollBar (finalValue, 2f, isAfterClaim);
        }
    }

    /// <summary>
    /// Creates the achivemenet cells.
    /// </summary>
    private void CreateAchivemenetCells (AchievementId achievementId, int diplayIndex)
    {
        // An ad row goes in front of the achievement at this display position only when three
        // conditions hold: the player's next level falls in an enabled range, the config flag for
        // ads on this screen is true, and the native ads manager reports an ad for this area.
        if (AdsDisplayIndex.Contains(diplayIndex)) {

            object finaladDestails = RYConfigManager.SharedInstance().GetAdsDisplayDetails (AdsDisplayInfo.eLevelRangeForNativeAdsInAchievementsScreen);
            Dictionary<string, object> rangeInfo = new Dictionary<string, object>();
            List<string> keysList = new List<string>();
            if (finaladDestails != null) {
                rangeInfo = finaladDestails as Dictionary<string, object>;
                if (rangeInfo != null) {
                    keysList = new List<string>(rangeInfo.Keys);
                }
            }

            // Walks the level thresholds in consecutive pairs. islevelSet becomes true only at a
            // pair whose range holds completed levels plus one and whose lower key maps to true.
            // For example, with keys "1", "20", "50" and 25 completed levels, 26 falls in 20..50,
            // so the value under "20" decides. With fewer than two keys the loop does not run.
            for (int i = 0; i < keysList.Count - 1; ++i) {
                int value1 = System.Convert.ToInt32(keysList [i]);
                int value2 = System.Convert.ToInt32(keysList [i + 1]);
                if (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1 >= value1 && RYUserConfigManager.SharedInstance().LevelProgress.Count + 1 <= value2) {
                    if (System.Convert.ToBoolean(rangeInfo [keysList [i]])) {
                        islevelSet = true;
                        break;
                    }
                }
                islevelSet = false;
            }

            m_adDisplayDetails = RYConfigManager.SharedInstance ().GetAdsDisplayDetails (AdsDisplayInfo.eNativeAdsRequiredInAchievementsScreen);
            if (m_adDisplayDetails != null)
                AdsRequired = System.Convert.ToBoolean (m_adDisplayDetails);
            else
                AdsRequired = false;
            if (RYNativeAdsManager.SharedInstance ().isNativeAdsAvailable (AdsDisplayArea.eNativeAdsOnAchievementScreen) && AdsRequired) {
                if (islevelSet) {
                    int AdsIndex = RYNativeAdsManager.SharedInstance ().GetNativeAdsIndex (AdsDisplayArea.eNativeAdsOnAchievementScreen);
                    RYNativeAdsLoadandCache AdsHolder = RYNativeAdsManager.SharedInstance ().GetNativeAdsDetails (AdsIndex, AdsDisplayArea.eNativeAdsOnAchievementScreen);
                    GameObject go = Instantiate (AdsPrefab).gameObject;
                    go.GetComponent<RYFacebookNativeAdScript> ().InitilizeCell (AdsHolder);
                    go.transform.SetParent (m_achievementCellparent);
                    go.transform.localScale = Vector3.one;
                    m_nbativeAdsAddedCount++;
                    // The ad row takes the current row index, so the indices of later achievements
                    // account for it.
                    IndexHoldDisc.Add (("ads_" + m_nbativeAdsAddedCount).ToString (), index);
                    index++;
                }
            }
        }

        RYAchievementCell newCell = Instantiate<RYAchievementCell>(m_achievementCellPrefab);

        newCell.InitializeCell (achievementId);

        newCell.transform.SetParent (m_achievementCellparent);

        newCell.transform.localScale = Vector3.one;

        // Only cells that are ready at build time are collected; EventAchievementClaimed checks
        // them again to find the next target.
        if (newCell.IsReadyForClaim ())
        {
            if (m_claimAchievementListId == null)
            {
                m_claimAchievementListId = new List<RYAchievementCell>();
            }
            m_claimAchievementListId.Add (newCell);
        }

        // Refreshes the balance label and the cached total that the claim tween starts from.
        this.UpdateGoldCurrency ();
        IndexHoldDisc.Add (((int)achievementId).ToString (), index);
        index++;
    }

    /// <summary>
    /// Returns true when no time is stored under the ad key, or when more than the given number of
    /// minutes have passed since the stored time. The time is kept as the string form of
    /// DateTime.ToBinary.
    /// </summary>
    private bool CheckForTimeGapBetweenAds (int timeDurationBetweenAds)
    {
        bool doShowAds = false;
        if (!PlayerPrefs.HasKey ("Ads_LastShownTimeFor_NativeAdsInAchievementScreen")) {
            doShowAds = true;
        } else {
            lastAdOpendDate = System.Convert.ToInt64 (PlayerPrefs.GetString ("Ads_LastShownTimeFor_NativeAdsInAchievementScreen"));
            System.DateTime savedTime = System.DateTime.FromBinary (lastAdOpendDate);
            if (System.DateTime.Now.Subtract (savedTime).TotalMinutes > timeDurationBetweenAds) {
                doShowAds = true;
            }
        }
        return doShowAds;
    }

    private float GetScorllBarValue (int achievementId)
    {
        float value = 0;
        int extraValue = 0;
        string key = achievementId.ToString ();
        if (IndexHoldDisc.ContainsKey (key)) {
            int index = IndexHoldDisc [achievementId.ToString ()];
            int totalCount = IndexHoldDisc.Count - 1;
            // With 10 rows, a target at row 7 steps back to 6. Since 6 + 4 exceeds the last index
            // 9, the index is pulled back to 5, 30 is added and linear easing is chosen, giving 5
            // * 235 + 30 = 1205. A target at row 3 of 20 rows gives 2 * 235 = 470.
            index--;
            index = (index > 0) ? index : 0;
            if ((index + 4) > totalCount) {
                index = totalCount - 4;
                extraValue = 30;
                m_shouldLinearEase = true;
            }
            value = (index) * (235);
        }
        return (value + extraValue);
    }

    private Vector3 pos;
    private float m_initialParentPosY = 0f;
    private void AnimateScrollBar (float endValue, float inTime, bool isAfterClaim)
    {
        float fromValue = 0f;
        // After a claim, the tween starts from the list's current offset relative to the stored
        // base y, and it always runs linearly over one second.
        if (isAfterClaim) {
            fromValue = m_achievementCellparent.localPosition.y - m_initialParentPosY;

            m_shouldLinearEase = true;

            // A stored base of 0 is treated as not yet captured, so the current position is
            // recorded as the base.
            if (m_initialParentPosY == 0) {
                pos = m_achievementCellparent.localPosition;
                m_initialParentPosY = pos.y;
            }
        } else {
            // On the first scroll, the tween starts 1000 units short of the target, but only when
            // that start is above 1000. A target of 1205 therefore starts at 0, and a target of
            // 2500 starts at 1500.
            fromValue = (endValue - 1000);
            fromValue = (fromValue > 1000) ? fromValue : 0;


            pos = m_achievementCellparent.localPosition;
            m_initialParentPosY = pos.y;
        }
        if (m_shouldLinearEase) {
            DOTween.To (UpdateScrollBar, fromValue, endValue, 1.0f).SetEase (Ease.Linear);
        } else {

            DOTween.To (UpdateScrollBar, fromValue, endValue, inTime).SetEase (Ease.InQuart);

        }
    }

    private void UpdateScrollBar (float value)
    {
        pos = m_achievementCellparent.localPosition;
        // The tween value is an offset from the stored base y, not an absolute position.
        pos.y = m_initialParentPosY + value;
        m_achievementCellparent.localPosition = pos;
    }

    private void UpdateGoldCurrency ()
    {
        long currentBalance = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars);
        if (m_goldBarCount != null)
        {
            m_goldBarCount.text = currentBalance.ToString ("n0");
        }
        m_totalGoldBarCount = System.Convert.ToInt32 (currentBalance);
    }

    private void TweenGoldText (float val)
    {
        int fetchValue = (int)val;
        // The value is shown without thousand separators while tweening; UpdateGoldCurrency
        // restores the "n0" format when the tween completes.
        m_goldBarCount.text = fetchValue.ToString ();
    }

    private void EventAchievementClaimed(int id)
    {
        if (m_purchaseEffect != null)
        {
            m_purchaseEffect.Play();
        }

        if (m_currencyIcon != null)
        {
            m_currencyIcon.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 1.0f, 10, 1f);
        }

        long balance = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars);

        // Counts from the cached total to the new balance over one second. UpdateGoldCurrency then
        // stores the new total for the next claim.
        DOVirtual.Float ((float)m_totalGoldBarCount, (float)balance, 1f, TweenGoldText).OnComplete (UpdateGoldCurrency);

        claimAchievementId = 0;
        // The next target is the first collected cell, in display order, that is still claimable;
        // if none remains, the id is left at 0.
        for (int j = 0; j < m_claimAchievementListId.Count; j++) {
            if (m_claimAchievementListId [j].IsReadyForClaim ()) {
                claimAchievementId = (int)m_claimAchievementListId [j].ACHIEVEMENT_ID;
                break;
            }
        }


        this.CheckForAutoScroll (true);
    }

    public override void OnBackButtonClick ()
    {
        RYSoundManager.SharedInstance ().PlaySFX(AudioClips.sx_ui_default_tap_01, false);
        // The level map is looked up only when the screen was opened from the pre-pointer flow.
        // Any exception during the lookup is swallowed, so a missing level map simply skips
        // PrePointerChecks.
        if (this.m_shoulCallPrepointerCheck) {
            RYLevelMapScreen lvlMap = null;
            try {
                lvlMap = RYUserInterfaceManager.SharedInstance ().GetAnyUSerInterfaceInHierarchy (UserInterfaceStates.LevelMap).gameObject.GetComponent<RYLevelMapScreen> ();
            } catch {
            }
            if (lvlMap != null) {
                lvlMap.PrePointerChecks();
            }
        }

        // The close callback reports this screen's state with a neutral status and no extra data.
        SetPopUpCloseCallbackData (new UserInterfaceCommunicationData (UI_STATE, AlertStatus.eNuetral, null));

        base.OnBackButtonClick ();
    }

    public void OnClickGameCenterButton ()
    {
        RYSoundManager.SharedInstance ().PlaySFX(AudioClips.sx_ui_default_tap_01, false);

        RYGameCenterManager.SharedInstance().ShowAchievementUI();
    }
}
