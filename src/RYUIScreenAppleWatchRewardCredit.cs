/*
 * Pays out rewards collected on the watch and shows them. When the entry animation starts, seven
 * PlayerPrefs counters named "appleWatch_..." are checked, and each positive one is credited to
 * the matching booster, energy, unlimited lives or currency store and recorded for display. All
 * seven counters are then reset to 0, so a second opening credits nothing until new rewards are
 * stored. Up to six rewards are laid out on preset positions, with sprites chosen by reward type.
 * Closing the screen runs the level map's pre-pointer checks and requests the next download of
 * watch rewards.
 */
using DG.Tweening;
using Remy;
using Remy.UserInterface;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RYUIScreenAppleWatchRewardCredit : RYUserInterface {

    [SerializeField]
    private TextMeshProUGUI m_titleText;

    [SerializeField]
    private TextMeshProUGUI m_titleText1;

    [SerializeField]
    private TextMeshProUGUI m_youHaveWonText;

    [SerializeField]
    private TextMeshProUGUI m_rewardClaimButtonText;

    [System.Serializable]
    private class WatchRewardUI
    {
        public Image itemImage;
        public TextMeshProUGUI m_count;
    }

    /// <summary>
    /// Seven display slots, one per reward type; GetItemPositionsForCount can place only six of
    /// them.
    /// </summary>
    [SerializeField]
    private WatchRewardUI[] m_rewardDisplayUICell = new WatchRewardUI[7]; 

    /// <summary>
    /// Indexed by GetItemSpriteForType, so the array order must follow that mapping rather than the
    /// order in which rewards are credited.
    /// </summary>
    [SerializeField]
    private Sprite[] m_rewardSprites = new Sprite[7];


    public override void OnDialogueEntryAnimationStarted()
    {
        // Collects only booster rewards, keyed by booster item, for the single analytics call
        // below.
        Dictionary<VirtualPurchaseItems, int> inGameBoosterRewardTypes = new Dictionary<VirtualPurchaseItems, int>();
        // Every slot starts hidden, so slots from an earlier opening do not stay visible when
        // fewer rewards are shown.
        for (int j = 0; j < m_rewardDisplayUICell.Length; j++) {
            m_rewardDisplayUICell [j].itemImage.gameObject.SetActive (false);
        }
        RYLocalizationManager localisationManager = RYLocalizationManager.SharedInstance();
        localisationManager.SetTextMat (m_titleText, Remy.FontMatType.eTitleMat, null);
        m_titleText.text = localisationManager.getLocalizedString("applewatch_credit");

        m_titleText1.text = localisationManager.getLocalizedString("applewatch_credit");

        m_youHaveWonText.text = localisationManager.getLocalizedString ("applewatch_you_have_won");
        m_rewardClaimButtonText.text = localisationManager.getLocalizedString ("applewatch__claim_rewards");

        Dictionary<AppleWatchRewardType, int> rewardTypes = new Dictionary<AppleWatchRewardType, int>();

        //fetch already earned rewards
        if (PlayerPrefs.GetInt ("appleWatch_Picker") > 0) {
            // A missing key reads as 0, so absent rewards are skipped. The Picker counter is
            // credited as the eSmasher booster by adding the stored amount to the current count.
            RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eSmasher, RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eSmasher) + PlayerPrefs.GetInt ("appleWatch_Picker"), true);

            rewardTypes.Add (AppleWatchRewardType.ePicker, PlayerPrefs.GetInt ("appleWatch_Picker"));
            inGameBoosterRewardTypes.Add (VirtualPurchaseItems.eSmasher, PlayerPrefs.GetInt ("appleWatch_Picker"));
        }

        if (PlayerPrefs.GetInt ("appleWatch_Swaper") > 0) {
            
            RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eSwapper, RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eSwapper) + PlayerPrefs.GetInt ("appleWatch_Swaper"), true);

            rewardTypes.Add (AppleWatchRewardType.eSwaper, PlayerPrefs.GetInt ("appleWatch_Swaper"));
            inGameBoosterRewardTypes.Add (VirtualPurchaseItems.eSwapper, PlayerPrefs.GetInt ("appleWatch_Swaper"));
        }

        if (PlayerPrefs.GetInt ("appleWatch_ColorBomb") > 0) {
            
            RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eColorBomb, RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eColorBomb) + PlayerPrefs.GetInt ("appleWatch_ColorBomb"), true);

            rewardTypes.Add (AppleWatchRewardType.eColorBomb, PlayerPrefs.GetInt ("appleWatch_ColorBomb"));
            inGameBoosterRewardTypes.Add (VirtualPurchaseItems.eColorBomb, PlayerPrefs.GetInt ("appleWatch_ColorBomb"));
        }

        if (PlayerPrefs.GetInt ("appleWatch_Heart") > 0) {
            
            // Hearts go through the energy controller, tagged with the watch reward source, rather
            // than through a booster count.
            RYEnergyController.SharedInstance ().CreditEnergy (PlayerPrefs.GetInt ("appleWatch_Heart"), NewInboxItemSourceEnum.eAppleWatchReward);

            rewardTypes.Add (AppleWatchRewardType.eHeart, PlayerPrefs.GetInt ("appleWatch_Heart"));
        }

        if (PlayerPrefs.GetInt ("appleWatch_UnlimitedHeart") > 0) {
           
            RYUnlimitedLivesManager.SharedInstance().AddUnlimitedLives(PlayerPrefs.GetInt ("appleWatch_UnlimitedHeart"), false, 1);

            rewardTypes.Add (AppleWatchRewardType.eUnlimitedHeart, PlayerPrefs.GetInt ("appleWatch_UnlimitedHeart"));
        }

        if (PlayerPrefs.GetInt ("appleWatch_Golds") > 0) {
            
            RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eGoldBars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars) + PlayerPrefs.GetInt ("appleWatch_Golds"), true);
            rewardTypes.Add (AppleWatchRewardType.eGold, PlayerPrefs.GetInt ("appleWatch_Golds"));
            // Gold is the only currency reward that is also reported to the gold source analytics.
            RYAnalyticsEventManager.SharedInstance().GoldSourceByLevel (PlayerPrefs.GetInt ("appleWatch_Golds"), "apple_watch");
        }

        if (PlayerPrefs.GetInt ("appleWatch_Stars") > 0) {
           
            RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eStars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars) + PlayerPrefs.GetInt ("appleWatch_Stars"), true);
 
            rewardTypes.Add (AppleWatchRewardType.eStars, PlayerPrefs.GetInt ("appleWatch_Stars"));
        }

        if (inGameBoosterRewardTypes.Count > 0) {
            RYAnalyticsEventManager.SharedInstance ().BoosterSources ("apple_watch", inGameBoosterRewardTypes);
        }

        // Every counter is cleared, positive or not, so each stored reward is paid once.
        PlayerPrefs.SetInt ("appleWatch_Picker", 0);
        PlayerPrefs.SetInt ("appleWatch_Swaper", 0);
        PlayerPrefs.SetInt ("appleWatch_ColorBomb", 0);
        PlayerPrefs.SetInt ("appleWatch_Heart", 0);
        PlayerPrefs.SetInt ("appleWatch_UnlimitedHeart", 0);
        PlayerPrefs.SetInt ("appleWatch_Golds", 0);
        PlayerPrefs.SetInt ("appleWatch_Stars", 0);

        int count = rewardTypes.Count;
        // Display is capped at six. If all seven rewards are positive, the seventh entry
        // enumerated is credited but not shown, because the bounds check below skips it.
        count = (count > 6) ? 6 : count;
        Vector3[] itemPositions =  GetItemPositionsForCount (count);

        int cellCount = 0;
        foreach (KeyValuePair<AppleWatchRewardType, int> rewrdStruct in rewardTypes) {
            // cellCount rises even for skipped entries, so the slot index always equals the
            // entry's position in rewardTypes.
            if (itemPositions.Length > cellCount) {
                m_rewardDisplayUICell [cellCount].itemImage.sprite = this.GetItemSpriteForType (rewrdStruct.Key);
                m_rewardDisplayUICell [cellCount].m_count.text = rewrdStruct.Value.ToString ();
                m_rewardDisplayUICell [cellCount].itemImage.gameObject.SetActive (true);
                m_rewardDisplayUICell [cellCount].itemImage.transform.localPosition = itemPositions [cellCount];
            }
            cellCount++;
        }
        // A separate PlayerPrefs flag limits this analytics event to the first time the screen
        // gets this far.
        if (PlayerPrefs.GetInt ("apple_watch_reward_screen_shown_once", 0) == 0) {
            RYAnalyticsEventManager.SharedInstance ().AppleWatchPlay();
            PlayerPrefs.SetInt ("apple_watch_reward_screen_shown_once", 1);
        }
            
        base.OnDialogueEntryAnimationStarted ();
    }

    private Vector3[] GetItemPositionsForCount (int itemCount)
    {
        // Positions are local offsets around the panel centre. One to three items sit in a single
        // row 200 units apart, four form a 2 by 2 grid, five put three over two, and six form two
        // rows of three, with rows at y 90 and -90. A count of 0 returns an empty array, so no
        // slot is shown.
        Vector3[] itempositions = new Vector3[itemCount];

        switch (itemCount) {
        case 1:
            itempositions [0] = new Vector3 (0, 0, 0);
            break;

        case 2:
            itempositions [0] = new Vector3 (-100, 0, 0);
            itempositions [1] = new Vector3 (100, 0, 0);
            break;

        case 3:
            itempositions [0] = new Vector3 (-200, 0, 0);
            itempositions [1] = new Vector3 (0, 0, 0);
            itempositions [2] = new Vector3 (200, 0, 0);
            break;

        case 4:
            itempositions [0] = new Vector3 (-100, 90, 0);
            itempositions [1] = new Vector3 (100, 90, 0);
            itempositions [2] = new Vector3 (-100, -90, 0);
            itempositions [3] = new Vector3 (100, -90, 0);
            break;

        case 5:
            itempositions [0] = new Vector3 (-200, 90, 0);
            itempositions [1] = new Vector3 (0, 90, 0);
            itempositions [2] = new Vector3 (200, 90, 0);
            itempositions [3] = new Vector3 (-100, -90, 0);
            itempositions [4] = new Vector3 (100, -90, 0);
            break;

        case 6:
            itempositions [0] = new Vector3 (-200, 90, 0);
            itempositions [1] = new Vector3 (0, 90, 0);
            itempositions [2] = new Vector3 (200, 90, 0);
            itempositions [3] = new Vector3 (-200, -90, 0);
            itempositions [4] = new Vector3 (0, -90, 0);
            itempositions [5] = new Vector3 (200, -90, 0);
            break;
        }
        return itempositions;
    }

    private Sprite GetItemSpriteForType (AppleWatchRewardType rewardType)
    {
        // Types outside the seven cases return null.
        Sprite m_rewardSprite = null;
        switch (rewardType) {
        case AppleWatchRewardType.ePicker:
            m_rewardSprite = m_rewardSprites [0];
            break;

        case AppleWatchRewardType.eColorBomb:
            m_rewardSprite = m_rewardSprites [1];
            break;

        case AppleWatchRewardType.eSwaper:
            m_rewardSprite = m_rewardSprites [2];
            break;

        case AppleWatchRewardType.eHeart:
            m_rewardSprite = m_rewardSprites [3];
            break;

        case AppleWatchRewardType.eUnlimitedHeart:
            m_rewardSprite = m_rewardSprites [4];
            break;

        case AppleWatchRewardType.eGold:
            m_rewardSprite = m_rewardSprites [5];
            break;

        case AppleWatchRewardType.eStars:
            m_rewardSprite = m_rewardSprites [6];
            break;

        default:
            break;
        }
        return m_rewardSprite;
    }

    public override void OnBackButtonClick ()
    {
        // Lookup failures are swallowed, and PrePointerChecks runs only if a level map component
        // is found.
        RYLevelMapScreen lvlMap = null;
        try {
            lvlMap = RYUserInterfaceManager.SharedInstance ().GetAnyUSerInterfaceInHierarchy (UserInterfaceStates.LevelMap).gameObject.GetComponent<RYLevelMapScreen> ();
        } catch {
        }

        if (lvlMap != null) {
            lvlMap.PrePointerChecks();
        }

        // Requests new watch rewards before the base handler closes the screen.
        RYConfigUpdateManager.SharedInstance().DownloadAppleWatchRewards();

        base.OnBackButtonClick ();
    }
}
