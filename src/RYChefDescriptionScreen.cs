/*
 * Drives a full-screen chef browser in which five ingredient buttons pick a category and two
 * full-width panels take turns showing that category's chefs as rings. A new panel slides in from
 * the side given by the button order, or the shown panel follows a horizontal drag. ClickButton is
 * the hub: it records the new ingredient, resizes and repositions the buttons, flips
 * currentScreen, refills that panel's rings and tweens both panels, and screenReached re-enables
 * dragging when the slide ends. Picking a ring hands off to the upgrade and info sub-views, while
 * entry from another screen with a chef id skips the rings and opens the upgrade view directly.
 * Tutorial steps lift rings, chefs or the upgrade button onto the tutorial layer after saving
 * their parent and sibling index, and put them back when the matching step is clicked.
 */
using System.Collections;
using System.Collections.Generic;
using Remy;
using Remy.UserInterface;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using TMPro;
using RemySpine;
using Remy.SpineController;

/// <summary>
/// Screen component whose methods share state through fields: isUpdate gates drag input,
/// isScreenMoving marks a slide in progress, and mTutorialExecuting plus hasTutCheckBegan lock
/// ingredient switching while a tutorial runs or is being checked.
/// </summary>
public class RYChefDescriptionScreen : RYUserInterface
{
    /// <summary>
    /// Category whose chefs are shown. It is set to eNone after a full close, which
    /// GetSelectIngredientButtonIndex maps to -1.
    /// </summary>
    private IngredientsType CurrentIngredientType;

    /// <summary>
    /// Scale of an ingredient button at rest. OnEnable derives largeSize as 20% bigger (1.04 × 1.2
    /// = 1.248) and smallSize so that one large plus four small equal five normal: (5.2 − 1.248) /
    /// 4 = 0.988.
    /// </summary>
    private float normalVectorSize = 1.04f;
    private float largeSize;
    private float smallSize;

    /// <summary>
    /// Width in pixels of a button at normal scale. The large and small widths follow the same
    /// ratios, 220.8 and 174.8, and updateButtons uses them to space the row.
    /// </summary>
    private float normalPixelSize = 184f;
    private float largePixelSize;
    private float smallPixelSize;

    /// <summary>
    /// Index, 0 or 1, into rectTrans and chefScreenDetails of the panel being shown or slid in;
    /// getNextScreen flips it.
    /// </summary>
    private int currentScreen;
    /// <summary>
    /// Duration of panel slides and colour tweens. It is 0 on entry and after ResetChefScreen so
    /// the first layout appears at once, and screenReached raises it to 0.25 s for later switches.
    /// </summary>
    private float screenSwitchTime;
    /// <summary>
    /// Local position of the leftmost ingredient button; updateButtons lays the others out to its
    /// right on the same row.
    /// </summary>
    private float firstXPos = -477.68f;
    private float firstYPos = -128f;
    /// <summary>
    /// How much bigger, in percent, the selected ingredient button is than normal.
    /// </summary>
    private float sizePercentage = 20f;

    /// <summary>
    /// Horizontal pointer positions with only x used; their difference becomes xDifference while
    /// dragging.
    /// </summary>
    private Vector3 currentPressedValue;
    private Vector3 prevPressedValue;

    /// <summary>
    /// True only while the panel is at rest and dragging is allowed. screenReached sets it, and it
    /// is cleared whenever a switch, snap-back or chef selection starts.
    /// </summary>
    private bool isUpdate;
    /// <summary>
    /// Set once a chef ring is picked; it blocks ingredient switching until ResetChefScreen clears
    /// it.
    /// </summary>
    private bool isChefSelected;
    /// <summary>
    /// Starts true so that nothing can be switched or dragged until CheckForTutorials decides
    /// whether a tutorial is running.
    /// </summary>
    private bool mTutorialExecuting = true;
    private bool isChecking;
    /// <summary>
    /// Current drag offset in pixels. It is not reset on a new press, and MoveScreen also uses it
    /// as the starting offset of the outgoing panel.
    /// </summary>
    private float xDifference;
    private float rectWidth;
    /// <summary>
    /// Drag distance that triggers an ingredient switch: 10% of the panel width, so 108 pixels for
    /// a 1080-wide panel.
    /// </summary>
    private float scrolLimit;
    private bool isScreenMoving;

    /// <summary>
    /// One flag per ingredient button telling whether its exclamation mark should show; rebuilt in
    /// updateRingScreen.
    /// </summary>
    private bool[] mButtonsExclaMarkShow;
    /// <summary>
    /// Set by the final tutorial steps so that OnPressedCloseButton runs the level map's pointer
    /// checks after closing.
    /// </summary>
    private bool isScreenCloseThroughTutorial;
    /// <summary>
    /// Makes closing switch to the level map instead of sending close data to the caller.
    /// </summary>
    private bool isFromLevelFailReminderScreen;
    /// <summary>
    /// RectTransforms of the two full-screen panels, indexed like chefScreenDetails. A panel is
    /// moved horizontally by giving offsetMin and offsetMax the same x value.
    /// </summary>
    private RectTransform[] rectTrans;
    /// <summary>
    /// False when entered from the splash screen, which makes CheckForTutorials skip the tutorial
    /// lookup.
    /// </summary>
    private bool shouldcheckTut;

    [SerializeField]
    private Transform mCenterAnimPosition;
    [SerializeField]
    private Transform mCenterInfoAnimPosition;
    [SerializeField]
    private GameObject mSpecialOffer;
    [SerializeField]
    private ParticleSystem confittiLeft;
    [SerializeField]
    private ParticleSystem confittiRight;
    [SerializeField]
    private TextMeshProUGUI mSpecialOfferText;
    [SerializeField]
    private Transform mFullCenterChefAnim;
    [SerializeField]
    public RYChefUpgradeUI mChefUpgradeUI;

    [SerializeField]
    public Image mDirectUpgradeUIBg;
    [SerializeField]
    public RYChefInfoUI mChefInfoUI;
    [SerializeField]
    ChefScreenDetails[] chefScreenDetails;
    [SerializeField]
    public Image m_BorderShadowImg;
    [SerializeField]
    public Image m_UpperBarImg;
    [SerializeField]
    public Image m_SepratorImg;
    [SerializeField]
    public Image mGradientColor;
    [SerializeField]
    public TextMeshProUGUI m_ChefsText;
    [SerializeField]
    Sprite m_UnlockRingSprite;
    [SerializeField]
    Sprite m_LockRingSprite;
    [SerializeField]
    Material m_grayScaleMat;
    [SerializeField]
    Material m_spineDefaultMat;
    [SerializeField]
    Image m_HomeButtonObj;
    [SerializeField]
    GameObject m_BackButtonObj;
    [SerializeField]
    Sprite m_homeBtnImage;
    [SerializeField]
    Sprite m_closeBtnImage;
    [SerializeField]
    GameObject[] m_IngradientButtons;
    [SerializeField]
    GameObject[] m_IngradientButtonsExclaMarks;
    [SerializeField]
    GameObject m_SubChefUpgradeScreen;
    [SerializeField]
    RectTransform m_upgradeChefBottomPanel;
    [SerializeField]
    RectTransform m_subChefUpgradePanel;
    [SerializeField]
    RectTransform m_chefDescriptionTopPanel;
    [SerializeField]
    GameObject m_hatImage;
    [SerializeField]
    GameObject m_title;
    [SerializeField]
    GameObject m_homeButton;

    /// <summary>
    /// Exposed through CAN_ALLOW_RING_CLICK. It is false during entry, when a popup closes, and for
    /// 0.4 s into each tutorial check.
    /// </summary>
    private bool mCanAllowClickforRing = false;
    /// <summary>
    /// Position in SameIngredientChifIds of the next chef whose skeleton data Update should
    /// request; at most one chef is handled per frame.
    /// </summary>
    private int loadingIndex = 0;
    /// <summary>
    /// Chefs of the current ingredient, sorted by unlock level; its order matches the ring slots of
    /// the current panel.
    /// </summary>
    List<SameIngredientData> SameIngredientChifIds;
    /// <summary>
    /// Chef ids, as strings, whose skeleton data has already been requested; cleared only on a full
    /// close.
    /// </summary>
    Dictionary<string, bool> chefLoadingDictionary = new Dictionary<string, bool>();

    /// <summary>
    /// Chef to open directly when the passed data has a "chef" entry; it is also sent back as
    /// Chef_id on a normal close.
    /// </summary>
    private int mChefId;
    private UserInterfaceStates mState;
    /// <summary>
    /// True when the screen opens straight into the upgrade view for mChefId instead of the ring
    /// browser. It also lets ClickButton skip the tutorial and selection locks.
    /// </summary>
    private bool mFromAutoUpgrade;
    private bool mFromTeamSelectionInGame;
    /// <summary>
    /// Set when the team-selection caller asks for an automatic close after evolving;
    /// AutoCloseRequestFromTeamSelcnInGame reads it.
    /// </summary>
    private bool m_autoClose;

    /// <summary>
    /// Read-only view of mTutorialExecuting, which stays true until CheckForTutorials finds no
    /// tutorial or a tutorial step clears it.
    /// </summary>
    public bool CARD_TUTORIAL_EXECUTING {
	    get {
		    return mTutorialExecuting;
	    }
    }

    public bool CAN_ALLOW_RING_CLICK {
	    get {
		    return mCanAllowClickforRing;
	    }
    }

    public bool FROM_AUTO_UPGRADE {
        get {
		    return mFromAutoUpgrade;
	    }
    }

    public bool FROM_TEAMSELECTION_INGAME
    {
        get
        {
            return mFromTeamSelectionInGame;
        }
    }

    /// <summary>
    /// Pairs with OnEnable so the forced-tutorial handler is attached only while the screen is
    /// active.
    /// </summary>
    void OnDisable ()
    {
        GameEventManager.Instance.EventForcedTutorialClicked -= OnForcedtutClicked;
    }


    void OnEnable ()
    {

        // Removing before adding keeps a single subscription even if OnEnable runs again without
        // an OnDisable in between.
        GameEventManager.Instance.EventForcedTutorialClicked -= OnForcedtutClicked;
        GameEventManager.Instance.EventForcedTutorialClicked += OnForcedtutClicked;

        // largeSize = 1.04 × 20 / 100 + 1.04 = 1.248 and smallSize = (5 × 1.04 − 1.248) / 4 =
        // 0.988, so the five buttons keep the same total scale whichever one is selected.
        largeSize = normalVectorSize * sizePercentage / 100f + normalVectorSize;
        float temp = normalVectorSize * 5 - largeSize;
        smallSize = temp / 4;

        // largePixelSize = 184 × 1.2 = 220.8. percentChange is 0.988 as a percent of 1.04, which
        // is 95, giving smallPixelSize = 184 × 0.95 = 174.8.
        largePixelSize = normalPixelSize * sizePercentage / 100f + normalPixelSize;
        float percentChange = smallSize * 100 / normalVectorSize;
        smallPixelSize = normalPixelSize * percentChange / 100;

        // chefScreenDetails needs at least two entries, and only the first two panels take part in
        // sliding.
        rectTrans = new RectTransform[2];
        rectTrans[0] = chefScreenDetails[0].m_FullScreen.GetComponent<RectTransform>();
        rectTrans[1] = chefScreenDetails[1].m_FullScreen.GetComponent<RectTransform>();

        // m_IngradientButtonsExclaMarks is indexed over the same range, so it must be at least
        // this long.
        mButtonsExclaMarkShow = new bool[m_IngradientButtons.Length];

        // Layout offsets for iPhone X class screens. If the Android check below is also true, its
        // values overwrite these, except the top panel's offsetMin, which only this branch sets.
        if (RYUtilities.IsDeviceIPhoneX())
        {
	        //portrait mode
	        m_subChefUpgradePanel.offsetMax = new Vector2(0,-54);
	        m_upgradeChefBottomPanel.offsetMax =new Vector2(0,-200);
	        m_upgradeChefBottomPanel.offsetMin =new Vector2(0,125);
	        m_chefDescriptionTopPanel.offsetMax = new Vector2(0,20);
	        m_chefDescriptionTopPanel.offsetMin = new Vector3(0,-20);
	        m_hatImage.transform.localPosition = new Vector3(120,-165,0);
	        m_title.transform.localPosition = new Vector3(484,-165,0);
	        m_homeButton.transform.localPosition = new Vector3(-97,-160,0);
	        m_BackButtonObj.transform.localPosition = new Vector3(-268,-160,0);

        }
        if (RYUtilities.IsHighDisplayAndroidDevice())
        {
	        //portrait mode
	        m_subChefUpgradePanel.offsetMax = new Vector2(0,-20);
	        m_upgradeChefBottomPanel.offsetMax =new Vector2(0,-120);
	        m_upgradeChefBottomPanel.offsetMin =new Vector2(0,105);
	        m_chefDescriptionTopPanel.offsetMax = new Vector2(0,5);
	        m_hatImage.transform.localPosition = new Vector3(115,-113,0);
	        m_title.transform.localPosition = new Vector3(480,-115,0);
	        m_homeButton.transform.localPosition = new Vector3(-97,-111,0);
	        m_BackButtonObj.transform.localPosition = new Vector3(-286,-111,0);
        }


    }
    /// <summary>
    /// Returns the RYChefDescriptionScreen component on this GameObject.
    /// </summary>
    private RYChefDescriptionScreen GetMyObject()
    {
        return gameObject.GetComponent<RYChefDescriptionScreen>();
    }
    

    /// <summary>
    /// Resets the special-offer tag and confetti and builds the initial view before the base entry
    /// animation continues. Ring clicks stay off until CheckForTutorials enables them.
    /// </summary>
    public override void OnDialogueEntryAnimationStarted()
    {
        mCanAllowClickforRing = false;
        confittiLeft.Stop();
        confittiRight.Stop();
        mSpecialOffer.transform.localScale = Vector3.zero;
        mSpecialOffer.SetActive(false);
        InitializeChefDescriptionScreen();
        base.OnDialogueEntryAnimationStarted();
    }

    /// <summary>
    /// Only stores the type. Callers must refresh the buttons and rings afterwards, as ClickButton
    /// does.
    /// </summary>
    void SetCurrentIngredientType (IngredientsType type)
    {
        CurrentIngredientType = type;
    }

    /// <summary>
    /// Chooses what the screen opens on. The browser opens on fruits when the eBob skill-card
    /// tutorial progress is 1 and eLeo's is 0, and on veggies otherwise; eBob at 1 is what tutorial
    /// step 274 saves. A chef passed in through UpdateDetails skips the browser entirely.
    /// </summary>
    private void InitializeChefDescriptionScreen()
    {
        InitializeText();
        isScreenMoving = true;
        isScreenCloseThroughTutorial = false;
        // A zero switch time makes the first ClickButton place panels and colours instantly;
        // screenReached raises it afterwards.
        screenSwitchTime = 0;
        rectWidth = rectTrans[0].rect.width;
        scrolLimit = (rectWidth * 10) / 100;
        if (!mFromAutoUpgrade)
        {
            int level = RYUserConfigManager.SharedInstance().GetSkillcardTutorialProgress(ChefType.eLeo);
            int level2 = RYUserConfigManager.SharedInstance().GetSkillcardTutorialProgress(ChefType.eBob);
            if (level2 == 1 && level == 0)
            {
                // isFromInit bypasses the tutorial and selection locks in ClickButton, which would
                // otherwise block this call because mTutorialExecuting is still true on the first
                // entry.
                OnClickRedButton(true);
            }
            else
            {
                OnClickGreenButton(true);
            }
        }
        else
        {
            FromAutoChefScreen();
        }
    }

    /// <summary>
    /// Returns isScreenMoving, which is true while a slide or snap-back is in progress and false
    /// after screenReached.
    /// </summary>
    public bool isScreenMoveFinish()
    {
        return isScreenMoving;
    }

    /// <summary>
    /// Each frame does one of two jobs. During a tutorial or tutorial check, or when no drag is
    /// active, it requests skeleton data for at most one chef of the current ingredient; this
    /// spreads loading over frames and pauses it while a panel moves. Otherwise it tracks a
    /// horizontal drag. The shown panel follows the pointer, and crossing scrolLimit either
    /// switches to the neighbouring ingredient or, at either end of the row, bounces back.
    /// Releasing short of the limit snaps the panel back.
    /// </summary>
    void Update()
    {
        // mTutorialExecuting starts true, so dragging stays off until the first tutorial check
        // clears it.
        if (mTutorialExecuting || hasTutCheckBegan)
        {
            if (!isScreenMoving)
            {
                if (loadingIndex < SameIngredientChifIds.Count)
                {
                    int chefId = SameIngredientChifIds[loadingIndex].chefId;
                    if (!chefLoadingDictionary.ContainsKey(chefId.ToString()))
                    {
                        // Requests the chef's skeleton data ahead of the ring needing it. The
                        // dictionary stops the same chef from being requested twice before the
                        // screen is closed.
                        RYSpineAnimationController.SharedInstance().GetChefSpineAnimationAsset((ChefType)chefId).GetSkeletonData(false);
                        chefLoadingDictionary.Add(chefId.ToString(), true);
                    }
                    loadingIndex +=1;
                }
            }
        }
        else
        {
            if (isUpdate)
            {
                // A press starts a drag; only the x coordinate is kept.
                if (Input.GetMouseButtonDown(0))
                {
                    isChecking = true;
                    prevPressedValue = new Vector3(Input.mousePosition.x, 0, 0);
                }

                if (isChecking)
                {
                    // Release is checked first, so the frame of release does not update
                    // xDifference. Example with scrolLimit 108: releasing at xDifference 40 tweens
                    // the panel from 40 back to 0 over 0.1 s. An xDifference of 0, or one outside
                    // ±108, just leaves dragging enabled.
                    if (Input.GetMouseButtonUp(0))
                    {
                        if (xDifference < scrolLimit && xDifference > -scrolLimit && xDifference != 0)
                        {
                            isScreenMoving = true;
                            isUpdate = false;
                            isChecking = false;
                            DOTween.To(UpdateMoveScreen_1,xDifference,0,0.1f).SetEase(Ease.InFlash).SetId("ringTween").OnComplete(screenReached);
                        }
                        else
                        {
                            isUpdate = true;
                            isChecking = false;
                        }
                    }
                    else if (Input.GetMouseButton(0))
                    {
                        currentPressedValue = new Vector3 (Input.mousePosition.x, 0, 0);
                        xDifference = (currentPressedValue - prevPressedValue).x;
                        // Index of the ingredient shown before any switch, or -1 when no
                        // ingredient is set.
                        int buttonIndex = GetSelectIngredientButtonIndex();
                        rectTrans[currentScreen].offsetMin = new Vector2(xDifference, 0);
                        rectTrans[currentScreen].offsetMax = new Vector2(xDifference, 0);

                        // Dragging right past the limit goes to the previous ingredient, which has
                        // the lower index. On the first button there is none, so the panel springs
                        // back over 0.15 s.
                        if  (xDifference > scrolLimit)
                        {
                            if (buttonIndex > 0)
                            {
                                // Both panels must be active before ClickButton slides the
                                // incoming one in; screenReached turns the outgoing one off again.
                                rectTrans[0].gameObject.SetActive(true);
                                rectTrans[1].gameObject.SetActive(true);
                                isScreenMoving = true;
                                buttonIndex--;
                                // Goes through the same button handler as a tap, so the tutorial
                                // and chef-selected locks in ClickButton still apply.
                                FindIngradientButton(buttonIndex);
                                isUpdate = false;
                                isChecking = false;
                            }
                            else
                            {
                                isScreenMoving = true;
                                isUpdate = false;
                                isChecking = false;
                                DOTween.To(UpdateMoveScreen_1,xDifference,0,0.15f).SetEase(Ease.Linear).SetId("ringTween").OnComplete(screenReached);
                            }
                        }
                        else if  (xDifference < -scrolLimit)
                        {
                            if (buttonIndex < m_IngradientButtons.Length - 1)
                            {
                                rectTrans[0].gameObject.SetActive(true);
                                rectTrans[1].gameObject.SetActive(true);
                                isScreenMoving = true;
                                buttonIndex++;
                                FindIngradientButton(buttonIndex);
                                isUpdate = false;
                                isChecking = false;
                            }
                            else
                            {
                                isScreenMoving = true;
                                isUpdate = false;
                                isChecking = false;
                                DOTween.To(UpdateMoveScreen_1,xDifference,0,0.15f).SetEase(Ease.Linear).SetId("ringTween").OnComplete(screenReached);
                            }
                        }
                    }

                }
                    else
                    {
                        // When dragging is enabled but no drag is in progress, the same
                        // one-chef-per-frame preloading as in the tutorial branch runs.
                        if (!isScreenMoving)
                        {
                            if (loadingIndex < SameIngredientChifIds.Count)
                            {
                                int chefId = SameIngredientChifIds[loadingIndex].chefId;
                                if (!chefLoadingDictionary.ContainsKey(chefId.ToString()))
                                {
                                    RYSpineAnimationController.SharedInstance().GetChefSpineAnimationAsset((ChefType)chefId).GetSkeletonData(false);
                                    chefLoadingDictionary.Add(chefId.ToString(), true);
                                }
                                loadingIndex +=1;
                            }
                        }
                    }
                }
            }
    }

    /// <summary>
    /// Returns true only for chefs whose skeleton data Update has requested since the last full
    /// close; unknown ids give false.
    /// </summary>
    public bool IsChefLoaded(int chefId)
    {
        bool value = false;
        if (chefLoadingDictionary.ContainsKey(chefId.ToString()))
        {
            value = chefLoadingDictionary[chefId.ToString()];
        }
        return value;
    }

    /// <summary>
    /// Maps a button index to its handler using the same 0–4 order as
    /// GetSelectIngredientButtonIndex; any other index does nothing.
    /// </summary>
    private void FindIngradientButton(int index)
    {
        switch (index)
        {
            case 0 : OnClickBrownButton();
                break;

            case 1 : OnClickRedButton();
                break;

            case 2 : OnClickGreenButton();
                break;

            case 3 : OnClickYellowButton();
                break;

            case 4 : OnClickPinkButton();
                break;
        }
    }

    /// <summary>
    /// Order matters here: the colours and rings are refreshed for the new CurrentIngredientType on
    /// currentScreen before that panel starts sliding.
    /// </summary>
    void updateScreens(int direction)
    {
        updateCommonScreen();
        updateRingScreen();
        MoveScreen(direction);
    }


    /// <summary>
    /// Slides the panels for a switch. The current panel starts one panel width off to the side
    /// given by direction and tweens to 0, while the other panel tweens from the drag offset to the
    /// opposite side. Example with width 1080 and direction 1: the incoming panel goes 1080 → 0 and
    /// the outgoing one goes xDifference → −1080. Only the current panel's tween calls
    /// screenReached.
    /// </summary>
    void MoveScreen(int direction)
    {
        rectTrans[currentScreen].offsetMin = new Vector2(rectWidth * direction, 0);
        rectTrans[currentScreen].offsetMax = new Vector2(rectWidth * direction, 0);
        for (int i = 0; i < chefScreenDetails.Length; i++)
        {
            if (i == currentScreen)
            {
                DOTween.To(UpdateMoveScreen_1, rectWidth * direction, 0, screenSwitchTime).SetEase(Ease.Linear).SetId("ringTween").OnComplete(screenReached);
            }
            else
            {
               DOTween.To(UpdateMoveScreen_2,xDifference, rectWidth * -direction, screenSwitchTime).SetEase(Ease.Linear).SetId("ringTween");

            }

        }
    }

    /// <summary>
    /// Tween setter that moves the current panel horizontally to the given offset.
    /// </summary>
    void UpdateMoveScreen_1(float value)
    {
        rectTrans[currentScreen].offsetMin = new Vector2(value, 0);
        rectTrans[currentScreen].offsetMax = new Vector2(value, 0);
    }

    /// <summary>
    /// Tween setter for the panel that is not current, which is index 1 when currentScreen is 0 and
    /// index 0 otherwise.
    /// </summary>
    void UpdateMoveScreen_2(float value)
    {
        int screenIndex = 0;
        if (screenIndex == currentScreen)
        {
            screenIndex = 1;
        }
        rectTrans[screenIndex].offsetMin = new Vector2(value, 0);
        rectTrans[screenIndex].offsetMax = new Vector2(value, 0);
    }


    /// <summary>
    /// End of every slide or snap-back. It pins the current panel at zero, sets later switches to
    /// 0.25 s, re-enables dragging and the idle preloading in Update, and deactivates the hidden
    /// panel.
    /// </summary>
    void screenReached()
    {
        rectTrans[currentScreen].offsetMin = new Vector2(0, 0);
        rectTrans[currentScreen].offsetMax = new Vector2(0, 0);
        screenSwitchTime = 0.25f;
        isUpdate = true;
        isChecking = false;
        isScreenMoving = false;
        if (currentScreen == 0)
        {
            rectTrans[1].gameObject.SetActive(false);
        }
        else
        {
            rectTrans[0].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the title to the localized "chefs" string in white, which also undoes a chef name shown
    /// earlier, and fills in the special-offer label.
    /// </summary>
    private void InitializeText ()
    {
        m_ChefsText.text = RYLocalizationManager.SharedInstance().getLocalizedString("chefs");
        m_ChefsText.color = Color.white;
        mSpecialOfferText.text = RYLocalizationManager.SharedInstance().getLocalizedString("special_chef");

    }

    /// <summary>
    /// Raises the exclamation flag for a button when the chef can be shown and one of two things
    /// holds. Either the chef has never been opened (SetChefDisplayForOneTime not yet called for
    /// it), or the player is past the level where its next upgrade becomes available while its
    /// evolve level is below 5. Flags only go from false to true here; updateRingScreen clears
    /// them.
    /// </summary>
    private void setButtonMarkValue (int index, int chefId)
    {
        List<int> levelValue = new List<int> ();
        // The list holds the next upgrade level at index 0 and the upgrade type at index 1, so it
        // must have at least two entries.
        levelValue = RYUserConfigManager.SharedInstance().GetChefNextUpgradeLevel((ChefType)chefId);

        int upgradeType = levelValue[1];
        int upgradeLevel = levelValue[0];


        // The level the player is on, one more than the number of recorded level entries. Example:
        // 12 recorded levels give 13, so a required level of 12 raises the mark.
        int levelProgress = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
        int reqLevel = RYChefDetailManager.SharedInstance().GetChefUpgradeAvailableLevel(chefId, upgradeType, upgradeLevel);
        int evoLevel = RYUserConfigManager.SharedInstance().GetChefEvolveLevel((ChefType)chefId);

        if(!mButtonsExclaMarkShow[index])
        {
            if( RYChefDetailManager.SharedInstance().CanDisplayChef(chefId))
            {
                if(!RYUserConfigManager.SharedInstance().GetChefDisplayForOneTime(chefId) || (levelProgress > reqLevel && evoLevel<5))
                {
                    mButtonsExclaMarkShow[index] = true;
                }
            }
        }
    }

    /// <summary>
    /// Routes a chef to the exclamation flag of its ingredient's button, in the same 0–4 order as
    /// the buttons; other types are ignored.
    /// </summary>
    private void updateExclamationMark (int chefId, IngredientsType ingredientType)
    {
        switch (ingredientType)
        {
            case IngredientsType.eSpices:
                {
                    setButtonMarkValue(0, chefId);
                    break;
                }

            case IngredientsType.eFruits:
                {
                    setButtonMarkValue(1, chefId);
                    break;
                }

            case IngredientsType.eVeggies:
                {
                    setButtonMarkValue(2, chefId);
                    break;
                }

            case IngredientsType.eMilkProducts:
                {
                    setButtonMarkValue(3, chefId);
                    break;
                }

            case IngredientsType.eMeat:
                {
                    setButtonMarkValue(4, chefId);
                    break;
                }
        }
    }

    /// <summary>
    /// Copies the flags onto the mark objects.
    /// </summary>
    private void setExclamationMark()
    {
        for (int i = 0; i < m_IngradientButtons.Length; ++i)
        {
            m_IngradientButtonsExclaMarks[i].SetActive(mButtonsExclaMarkShow[i]);
        }
    }

    /// <summary>
    /// Tweens the four themed images to the current ingredient's colours over screenSwitchTime and
    /// hides the back button, which FinishChefMove shows again once a chef is centred.
    /// </summary>
    private void updateCommonScreen ()
    {
        m_BorderShadowImg.DOColor(RYColorDataManager.SharedInstance().GetChefScreenDotPatternColor(CurrentIngredientType), screenSwitchTime);
        m_UpperBarImg.DOColor(RYColorDataManager.SharedInstance().GetChefScreenCardPanelColor(CurrentIngredientType), screenSwitchTime);
        mGradientColor.DOColor(RYColorDataManager.SharedInstance().GetChefScreenGradientColor(CurrentIngredientType), screenSwitchTime);
        m_SepratorImg.DOColor(RYColorDataManager.SharedInstance().GetCardBasePanelColor(CurrentIngredientType), screenSwitchTime);
        UpdateBackButtonState(false);
    }
    public void UpdateBackButtonState(bool status)
    {
        m_BackButtonObj.SetActive(status);
    }


    /// <summary>
    /// Rebuilds the ring panel for CurrentIngredientType. Every known chef is visited. Those of the
    /// current type are listed with an unlock or lock ring sprite and a special flag, while every
    /// chef, of any type, updates its own button's exclamation flag, so all five buttons are
    /// refreshed. The list is then sorted by unlock level and copied into the ring slots of
    /// currentScreen. loadingIndex restarts so Update preloads this list from the start.
    /// </summary>
    private void updateRingScreen()
    {
        List<int> SameIngredientChifIds_temp = RYChefDetailManager.SharedInstance().GetAllChefIds();

        SameIngredientChifIds = new List<SameIngredientData>();
        loadingIndex = 0;
        for (int i = 0; i < mButtonsExclaMarkShow.Length; ++i)
        {
            mButtonsExclaMarkShow[i] = false;
        }
        for (int i = 0; i < SameIngredientChifIds_temp.Count; ++i)
        {
            // The ingredient type is stored as chef data and converted to a number before casting
            // to the enum.
            IngredientsType ingredientType = (IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(SameIngredientChifIds_temp[i], ChefParam.eIngredientType));
            if (ingredientType == CurrentIngredientType)
            {
                bool isSpecialChef = false;
                ChefSpecialType chefType = (ChefSpecialType)Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(SameIngredientChifIds_temp[i], ChefParam.eChefSpecialType));
                if (chefType == ChefSpecialType.eSpecial)
                {
                    isSpecialChef = true;
                }
                if (RYChefDetailManager.SharedInstance().CanDisplayChef(SameIngredientChifIds_temp[i]))
                {
                    SameIngredientChifIds.Add(new SameIngredientData(SameIngredientChifIds_temp[i], true, m_UnlockRingSprite, isSpecialChef));
                }
                else
                {
                    SameIngredientChifIds.Add(new SameIngredientData(SameIngredientChifIds_temp[i], false, m_LockRingSprite, isSpecialChef));
                }

            }
            // Runs for every chef, not only matching ones, and the marks are redrawn on each pass;
            // after the loop they match the final flags.
            updateExclamationMark(SameIngredientChifIds_temp[i], ingredientType);
            setExclamationMark();
        }
        SameIngredientChifIds = SortAccordingUnlockLevel(SameIngredientChifIds);
        // Slots past the end of the list, or all of them when the list is empty, get the
        // coming-soon look.
        for (int i = 0; i < chefScreenDetails[currentScreen].m_TotalRingsObj.Length; ++i)
        {
            RYRingController ringController = chefScreenDetails[currentScreen].m_TotalRingsObj[i].GetComponent<RYRingController>();

            if (i < SameIngredientChifIds.Count)
            {
                ringController.SetRingData(SameIngredientChifIds[i].ringSprite, SameIngredientChifIds[i].isUnlock, SameIngredientChifIds[i].chefId, SameIngredientChifIds[i].isSpecialChef, CurrentIngredientType, m_spineDefaultMat,  m_grayScaleMat);
            }
            else
            {
                ringController.SetCommingSoonData(m_LockRingSprite);
            }

        }
    }

    /// <summary>
    /// Orders chefs by unlock level, ascending, with an insertion sort. The while loop stops at an
    /// equal level, so chefs with the same level keep their original order. Example: levels 5, 3,
    /// 5, 1 at positions 0–3 give sortedIndices 3, 1, 0, 2. sortedIndices holds original positions,
    /// and valueAsDict maps each position back to its entry.
    /// </summary>
    private List<SameIngredientData> SortAccordingUnlockLevel (List<SameIngredientData> SameIngredientChifIds)
    {
        List<SameIngredientData> SameIngredientChifIds_Temp = new List<SameIngredientData>();
        List<int> levelValues = new List<int>();
        List<int> sortedIndices = new List<int>();
        Dictionary<int, SameIngredientData> valueAsDict = new Dictionary<int, SameIngredientData>();
        for (int i = 0; i < SameIngredientChifIds.Count; ++i)
        {
            int level = Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(SameIngredientChifIds[i].chefId, ChefParam.eChefUnlockLevel));
            int insertAt = levelValues.Count;
            while (insertAt > 0 && levelValues[insertAt - 1] > level)
            {
                --insertAt;
            }
            levelValues.Insert(insertAt, level);
            sortedIndices.Insert(insertAt, i);
            valueAsDict.Add(i, SameIngredientChifIds[i]);
        }
        levelValues.Sort();
        for (int i = 0; i < levelValues.Count; ++i)
        {
            SameIngredientChifIds_Temp.Add(valueAsDict[sortedIndices[i]]);
        }
        levelValues.Clear();
        valueAsDict.Clear();
        return SameIngredientChifIds_Temp;
    }


    /// <summary>
    /// Closes the screen unless the upgrade UI is animating or a tutorial is running; the tap sound
    /// plays even when the close is blocked. It turns the environment camera back on and resets the
    /// screen fully, clearing the ingredient and the preload cache. It then either switches to the
    /// level map or sends the caller its close data. After a close started by a tutorial, it asks
    /// the level map to run its pointer checks.
    /// </summary>
    public void OnPressedCloseButton (bool isChefClosed)
    {
        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01, false, 0, 1, 1);
        if(mChefUpgradeUI.IsAnimationRunning())
        {
            return;
        }
        if(mTutorialExecuting)
        {
            return;
        }
        RYEnvtCamController.SharedInstance().setCameraActiveState(true);
        ResetChefScreen(true);
        hasTutCheckBegan = false;
        if (isFromLevelFailReminderScreen)
        {
            PlayerPrefs.SetInt("SetValue", 1);
	        RYUserInterfaceManager.SharedInstance().SetCommonSplashActive(true);
	        StartCoroutine(SwitchToLevelMap());
        }
        else
        {
            Dictionary<string, object> popupCloseData = new Dictionary<string, object>();
		    // Ads_Display is 0 when the caller passes true and 1 otherwise, and the chef id is
		    // sent along with it in the callback data.
		    if(isChefClosed)
		    {
			    popupCloseData["Ads_Display"] = 0;
		    }
		    else
		    {
			    popupCloseData["Ads_Display"] = 1;
		    }
		    popupCloseData["Chef_id"] = mChefId;
		    UserInterfaceCommunicationData popupCloseMessage = new UserInterfaceCommunicationData (UI_STATE, AlertStatus.eNuetral, popupCloseData);
		    SetPopUpCloseCallbackData(popupCloseMessage);
            base.OnBackButtonClick();   //close with animation for all chef screens
        }

        if (isScreenCloseThroughTutorial)
        {
            isScreenCloseThroughTutorial = false;
            RYLevelMapScreen levelMapScreen = null;
            // Any exception while finding the level map leaves levelMapScreen null, and the
            // pointer checks are skipped.
            try {
                levelMapScreen =  RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.LevelMap).gameObject.GetComponent<RYLevelMapScreen>();
            } catch {
            }
            if (levelMapScreen != null)
            {
                levelMapScreen.PrePointerChecks();
            }

        }
    }

    /// <summary>
    /// Waits one frame after the splash is turned on, then shows the level map and runs the base
    /// close.
    /// </summary>
    IEnumerator SwitchToLevelMap()
    {
        yield return null;
        RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.LevelMap, null);
        base.OnBackButtonClick();   //close with animation for all chef screens
        yield return null;
    }

    /// <summary>
    /// Steps back one level inside the screen. From the upgrade view, or from an info view opened
    /// as a bypass, it hides both sub-views and rebuilds the ring panel for the same ingredient.
    /// From the normal info view it toggles back through OnInfoButtonClicked. Nothing else happens
    /// during the upgrade animation or a tutorial, but the special-offer tag is hidden first in
    /// every case.
    /// </summary>
    public void OnClickBackButton()
    {
        mSpecialOffer.transform.localScale = Vector3.zero;
        mSpecialOffer.SetActive(false);
        if(mChefUpgradeUI.IsAnimationRunning())
        {
            return;
        }
        if(mTutorialExecuting)
        {
            return;
        }
        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01, false, 0, 1, 1);
        if (mChefUpgradeUI.gameObject.activeSelf)
        {
            mChefInfoUI.gameObject.SetActive(false);
            mChefUpgradeUI.gameObject.SetActive(false);
            ResetChefScreen(false);
        }
        else if (mChefInfoUI.gameObject.activeSelf)
        {
            if(mChefInfoUI.IS_BYPASS)
            {
                mChefInfoUI.gameObject.SetActive(false);
                mChefUpgradeUI.gameObject.SetActive(false);
                ResetChefScreen(false);
            }
            else
            {
                mChefInfoUI.OnInfoButtonClicked();
                mChefUpgradeUI.KillAllTweens();
            }
        }
    }

    /// <summary>
    /// The back button's visibility decides what the back action does. If it is visible, a chef is
    /// open, so this steps back. Otherwise it closes the screen, passing false so a normal close
    /// reports Ads_Display 1.
    /// </summary>
    public override void OnBackButtonClick ()
    {
        if (m_BackButtonObj.activeSelf)
            OnClickBackButton ();
        else
        OnPressedCloseButton(false);
    }

    /// <summary>
    /// Runs when a popup shown over this screen closes. It resets the sub-views, re-runs the
    /// tutorial check, which enables ring clicks again after 0.4 s, and restores the special-offer
    /// tag's scale.
    /// </summary>
    public override void OnPopUpClosed (UserInterfaceCommunicationData inData)
    {
        mCanAllowClickforRing = false;
        hasTutCheckBegan = false;
        mChefUpgradeUI.OnPopUpClosed();
        mChefInfoUI.OnPopClosed();
        base.OnPopUpClosed(inData);
        StartCoroutine(CheckForTutorials());
        mSpecialOffer.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Kills the tag's running scale tween so its confetti callback no longer fires, and hides the
    /// tag by scale while the object stays active.
    /// </summary>
    public void HideSpecialOfferTag()
    {
        mSpecialOffer.transform.DOKill();
        mSpecialOffer.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Closes the sub-views, stops their tweens and the ring and button tweens, restores every ring
    /// to full scale, and clears selection and dragging. On a full close, the ingredient and the
    /// preload cache are cleared so the next open starts fresh. Otherwise the title, button row and
    /// current panel are rebuilt for the same ingredient, instantly because screenSwitchTime was
    /// just set to 0.
    /// </summary>
    private void ResetChefScreen (bool isPressClosed)
    {
        mChefUpgradeUI.gameObject.SetActive(false);
        mChefInfoUI.gameObject.SetActive(false);
        mChefUpgradeUI.KillAllTweens();
        mChefInfoUI.KillAllTweens();
        isUpdate = false;
        isChefSelected = false;
        for (int i = 0; i < chefScreenDetails[currentScreen].m_TotalRingsObj.Length; ++i)
        {
            chefScreenDetails[currentScreen].m_TotalRingsObj[i].transform.DOKill();
            RYRingController ringController = chefScreenDetails[currentScreen].m_TotalRingsObj[i].GetComponent<RYRingController>();
            ringController.ScaleRing(Vector3.one, 0, false);     //reset rings if pressed close button
            ringController.ResetRingController();
        }
        for (int i = 0; i < m_IngradientButtons.Length; ++i)
        {
            m_IngradientButtons[i].transform.DOKill();
        }
        screenSwitchTime = 0;

        if (isPressClosed)
        {
            CurrentIngredientType = IngredientsType.eNone;
            loadingIndex = 0;
            chefLoadingDictionary.Clear();
        }
        else
        {
            m_ChefsText.text = RYLocalizationManager.SharedInstance().getLocalizedString("chefs");
            m_ChefsText.color = Color.white;
            updateButtons(GetSelectIngredientButtonIndex());
            updateScreens(1);
        }
    }

    /// <summary>
    /// Flips currentScreen between 0 and 1 and returns the new value.
    /// </summary>
    int getNextScreen()
    {
        if (currentScreen == 0)
        {
            currentScreen = 1;
        }
        else
        {
            currentScreen = 0;
        }

        return currentScreen;
    }

    /// <summary>
    /// Switches to an ingredient. Unless called from initialization, it returns early when a
    /// tutorial is running, a tutorial check is under way or a chef is selected; the auto-upgrade
    /// entry skips these locks. The slide direction compares button indexes before and after: a
    /// higher index brings the new panel in from the right (1) and a lower one from the left (-1).
    /// Example: fruits (1) to spices (0) gives -1, and no ingredient (-1) to veggies (2) gives 1.
    /// </summary>
    private void ClickButton(IngredientsType type, bool isFromInit = false)
    {
        if(!isFromInit)
        {
            bool tutStatus = false;
            tutStatus = hasTutCheckBegan;
        if (mFromAutoUpgrade == false)
        {
            if (mTutorialExecuting || tutStatus || isChefSelected)
            {
                return;
            }
        }
        }

        rectTrans[0].gameObject.SetActive(true);
        rectTrans[1].gameObject.SetActive(true);
        isScreenMoving = true;
        isUpdate = false;
        int fromIndex = GetSelectIngredientButtonIndex();
        SetCurrentIngredientType(type);
        int toIndex = GetSelectIngredientButtonIndex();
        int direction = 1;
        if (toIndex < fromIndex)
        {
            direction = -1;
        }

        // The panel flip must happen before updateScreens, which fills and slides in the panel at
        // the new currentScreen.
        updateButtons(toIndex);
        getNextScreen();
        updateScreens(direction);
    }

    /// <summary>
    /// Each colour handler ignores a tap on the ingredient already shown. Green selects veggies,
    /// red fruits, yellow milk products, brown spices and pink meat.
    /// </summary>
    public void OnClickGreenButton(bool isFromInit = false)
    {
        if (CurrentIngredientType != IngredientsType.eVeggies)
        {
            ClickButton(IngredientsType.eVeggies, isFromInit);
        }
    }

    public void OnClickYellowButton()
    {
        if (CurrentIngredientType != IngredientsType.eMilkProducts)
        {
            ClickButton(IngredientsType.eMilkProducts);
        }
    }

    public void OnClickRedButton(bool isFromInit = false)
    {
        if (CurrentIngredientType != IngredientsType.eFruits)
        {
            ClickButton(IngredientsType.eFruits, isFromInit);
        }
    }

    public void OnClickBrownButton()
    {
        if (CurrentIngredientType != IngredientsType.eSpices)
        {
            ClickButton(IngredientsType.eSpices);
        }
    }

    public void OnClickPinkButton()
    {
        if (CurrentIngredientType != IngredientsType.eMeat)
        {
            ClickButton(IngredientsType.eMeat);
        }
    }


    /// <summary>
    /// Maps the current ingredient to its button index: spices 0, fruits 1, veggies 2, milk
    /// products 3, meat 4, and -1 for anything else, such as eNone.
    /// </summary>
    private int GetSelectIngredientButtonIndex()
    {
        int index = -1;
        switch (CurrentIngredientType)
        {
            case IngredientsType.eSpices:
                {
                    index = 0;
                    break;
                }
            case IngredientsType.eFruits:
                {
                    index = 1;
                    break;
                }
            case IngredientsType.eVeggies:
                {
                    index = 2;
                    break;
                }
            case IngredientsType.eMilkProducts:
                {
                    index = 3;
                    break;
                }
            case IngredientsType.eMeat:
                {
                    index = 4;
                    break;
                }
        }
        return index;
    }


    /// <summary>
    /// Scales the selected button large and the others small, then lays them out left to right from
    /// firstXPos, advancing by each button's pixel width plus 7. Example with index 2: the x
    /// positions are −477.68, −295.88, −114.08, 113.72 and 295.52, and the step after button 2 is
    /// 220.8 + 7. With index -1, all buttons are small and evenly spaced.
    /// </summary>
    private void updateButtons(int index)
    {
        for (int i = 0; i < m_IngradientButtons.Length; ++i)
        {
            if (i == index)
            {
                m_IngradientButtons[i].transform.localScale = new Vector3(largeSize,largeSize,largeSize);
            }
            else
            {
                m_IngradientButtons[i].transform.localScale = new Vector3(smallSize,smallSize,smallSize);
            }
        }
        float distance = 0;
        for (int i = 0; i < m_IngradientButtons.Length; ++i)
        {
            if (i == 0)
            {

                m_IngradientButtons[i].GetComponent<RectTransform>().localPosition = new Vector3(firstXPos, firstYPos, 0);
                distance = firstXPos;
            }
            else
            {
                m_IngradientButtons[i].GetComponent<RectTransform>().localPosition = new Vector3(distance, firstYPos, 0);
            }
            float pixelSize = smallPixelSize;
            if (i == index)
            {
                pixelSize = largePixelSize;
            }
            distance += pixelSize + 7;
        }

    }

    /// <summary>
    /// Shrinks a chef's scale on screens narrower than 0.67 width to height, such as 1080 × 1920
    /// (0.5625), using a fixed percentage per chef id. Ids not listed, and every chef on wider
    /// screens, keep prevScale. Example: chef 221 with prevScale 1.0 on that screen gets 0.75.
    /// </summary>
    public float GetAdjustScaleValue (float prevScale, int chefId)
    {
        float adjustedScale = prevScale;

        float aspect = (float)Screen.width / (float)Screen.height;
        if (aspect < 0.67f)
        {
            switch (chefId)
            {
                case 221:
                    adjustedScale = prevScale * 75f / 100f;
                    break;
                case 223:
                    adjustedScale = prevScale * 82f / 100f;
                    break;
                case 207:
                    adjustedScale = prevScale * 84f / 100f;
                    break;
                case 205:
                    adjustedScale = prevScale * 85f / 100f;
                    break;
                case 213:
                    adjustedScale = prevScale * 84f / 100f;
                    break;
                case 201:
                    adjustedScale = prevScale * 88f / 100f;
                    break;
                case 217:
                    adjustedScale = prevScale * 88f / 100f;
                    break;
                case 208:
                    adjustedScale = prevScale * 80f / 100f;
                    break;
                case 210:
                    adjustedScale = prevScale * 75f / 100f;
                    break;
                case 220:
                    adjustedScale = prevScale * 78f / 100f;
                    break;
                case 202:
                    adjustedScale = prevScale * 85f / 100f;
                    break;
                case 216:
                    adjustedScale = prevScale * 88f / 100f;
                    break;
                case 212:
                    adjustedScale = prevScale * 76f / 100f;
                    break;
                case 218:
                    adjustedScale = prevScale * 78f / 100f;
                    break;
                case 209:
                    adjustedScale = prevScale * 78f / 100f;
                    break;
                case 214:
                    adjustedScale = prevScale * 74f / 100f;
                    break;
                case 206:
                    adjustedScale = prevScale * 84f / 100f;
                    break;
                case 203:
                    adjustedScale = prevScale * 82f / 100f;
                    break;
                case 211:
                    adjustedScale = prevScale * 84f / 100f;
                    break;
                case 215:
                    adjustedScale = prevScale * 82f / 100f;
                    break;
                case 222:
                    adjustedScale = prevScale * 76f / 100f;
                    break;
                case 219:
                    adjustedScale = prevScale * 84f / 100f;
                    break;
                case 227:
                    adjustedScale = prevScale * 78f / 100f;
                    break;
                default:
                    break;
            }
        }

        return adjustedScale;
    }

    /// <summary>
    /// Prepares the direct upgrade view. It themes the colours for the chef's ingredient, titles
    /// the screen with the chef's name, shows the coloured background, initializes and centres the
    /// upgrade UI without the bypass path, and hides the back button.
    /// </summary>
    private void SetForUpgradeUI (int chefId, IngredientsType inType)
    {
        m_BorderShadowImg.DOColor(RYColorDataManager.SharedInstance().GetChefScreenDotPatternColor(inType), screenSwitchTime);
        m_UpperBarImg.DOColor(RYColorDataManager.SharedInstance().GetChefScreenCardPanelColor(inType), screenSwitchTime);
        mGradientColor.DOColor(RYColorDataManager.SharedInstance().GetChefScreenGradientColor(inType), screenSwitchTime);
        m_SepratorImg.DOColor(RYColorDataManager.SharedInstance().GetCardBasePanelColor(inType), screenSwitchTime);
        UpdateBackButtonState(false);


        m_ChefsText.text = RYLocalizationManager.SharedInstance().getLocalizedString(RYChefDetailManager.SharedInstance().GetChefDataFromParam(chefId, ChefParam.eChefName).ToString());
        m_ChefsText.color = RYColorDataManager.SharedInstance().GetChefScreenTextColor(inType);
		mDirectUpgradeUIBg.color = RYColorDataManager.SharedInstance().GetChefScreenDotPatternColor(inType);        
        mDirectUpgradeUIBg.gameObject.SetActive(true);
        mChefUpgradeUI.InitializeScreen(chefId, inType, false);
        mChefUpgradeUI.CenterImageAnimated(false, false);
        FinishIdleAnimationChef(false);

        m_BackButtonObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called when a ring is picked. It locks dragging and ingredient switching, shows the chef's
    /// name, sets up the upgrade UI, shrinks every other ring to zero over 0.08 s and flattens the
    /// ingredient buttons. It also returns a ring lifted by a tutorial and records that the chef
    /// has been opened, which ends the never-opened condition for its exclamation mark.
    /// </summary>
    public void SelectChefButton (int index, int ChefId, GameObject m_ChefSpineObj, bool isSpecialChef, bool isChefPurchesed, bool isBypass)
    {
        isUpdate = false;
        isChefSelected = true;

        m_ChefsText.text = RYLocalizationManager.SharedInstance().getLocalizedString(RYChefDetailManager.SharedInstance().GetChefDataFromParam(ChefId, ChefParam.eChefName).ToString());
        m_ChefsText.color = RYColorDataManager.SharedInstance().GetChefScreenTextColor(CurrentIngredientType);

        mChefUpgradeUI.InitializeScreen(ChefId, CurrentIngredientType, isBypass);

        for (int i = 0; i < chefScreenDetails[currentScreen].m_TotalRingsObj.Length; ++i)
        {
                if (i != index)
                {
                    chefScreenDetails[currentScreen].m_TotalRingsObj[i].GetComponent<RYRingController>().ScaleRing(Vector3.zero, 0.08f, true);
                }
            }
            for (int i = 0; i < m_IngradientButtons.Length; ++i)
            {
                // A target y of 0 collapses the buttons vertically over 0.2 s while x and z go to
                // the normal size.
                m_IngradientButtons[i].transform.DOScale(new Vector3(normalVectorSize, 0,normalVectorSize), 0.2f);
            }
        OnClickingChefCellInTutorials();
        RYUserConfigManager.SharedInstance().SetChefDisplayForOneTime(ChefId);
    }

    /// <summary>
    /// Gives the world position for the centred chef. That is the info anchor, or the full-centre
    /// anchor when the chef's evolve level is 5 or more. Otherwise it is the centre anchor, lowered
    /// by 0.43 on iPhone X class screens and by 0.3 on high-display Android, with both applying if
    /// both checks are true.
    /// </summary>
    public Vector3 GetChefPossition(bool isInfoScreenPos, int ChefId)
    {
        Vector3 chefPos = new Vector3();
        int evoLevel = RYUserConfigManager.SharedInstance().GetChefEvolveLevel((ChefType)ChefId);
        if(isInfoScreenPos)
        {
            chefPos = mCenterInfoAnimPosition.position;
        }
        else
        {
            if(evoLevel >= 5)
            {
                chefPos = mFullCenterChefAnim.position;
            }
            else
            {
                chefPos = mCenterAnimPosition.position;
                if(RYUtilities.IsDeviceIPhoneX())
                {
                    chefPos.y -= 0.43f;
                }
                if(RYUtilities.IsHighDisplayAndroidDevice())
                {
                    chefPos.y -= 0.3f;
                }
            }
        }
        return chefPos;
    }

    /// <summary>
    /// Runs once the chef reaches the centre and shows the back button. For a chef not yet
    /// unlocked, it grows the special-offer tag to full size over 1 s after a 0.5 s delay and plays
    /// both confetti systems when that ends.
    /// </summary>
    public void FinishChefMove (bool isByPassToInfoScreen)
    {
        m_BackButtonObj.SetActive(true);
        if (RYChefDetailManager.SharedInstance().IsCharacterUnlocked(mChefUpgradeUI.CURRENT_CHEF) == false)
        {
            mSpecialOffer.SetActive(true);
            mSpecialOffer.transform.DOScale(new Vector3(1f,1f,1f), 1).SetEase(Ease.OutExpo).SetDelay(0.5f).OnComplete(()=>
            {
                confittiLeft.Play();
                confittiRight.Play();
            });
        }
        mChefUpgradeUI.CenterImageAnimated(isByPassToInfoScreen, false);
    }

    public void FinishIdleAnimationChef (bool isBypass = false)
    {
        mChefUpgradeUI.EnableCenterChef(isBypass);
    }

    public Image getSubUpgradeBaseImg ()
    {
        return mDirectUpgradeUIBg;
    }

    public void ScaleAnim ()
    {
    }

    public void HideCurrentChef ()
    {
    }

    /// <summary>
    /// The environment camera stays off while this screen is fully shown, and OnPressedCloseButton
    /// turns it back on. The tutorial check starts once the entry animation ends.
    /// </summary>
    public override void OnDialogueEntryAnimationCompleted()
    {
        RYEnvtCamController.SharedInstance().setCameraActiveState(false);
        base.OnDialogueEntryAnimationCompleted();
        StartCoroutine(CheckForTutorials());
    }

    /// <summary>
    /// Resets every per-open flag to the plain-browser defaults, then reads the source state from
    /// the passed data. Entries from auto upgrade, game scene, pay gate or in-game team selection
    /// that carry a "chef" entry open straight into the upgrade view for that chef. The splash
    /// screen skips the tutorial check, and level-fail entries close to the level map.
    /// AutoChefUpgrade and GameScene read their keys directly, so a missing key throws, while the
    /// other two check first.
    /// </summary>
    public override void UpdateDetails(object data)
    {
        mDirectUpgradeUIBg.gameObject.SetActive(false);
        m_HomeButtonObj.GetComponent<RectTransform>().sizeDelta = new Vector2(160, 160);
        m_HomeButtonObj.sprite = m_homeBtnImage;
        m_PayGateIndex.Clear();
        shouldcheckTut = true;
        mFromAutoUpgrade = false;
        mFromTeamSelectionInGame = false;
        m_autoClose = false;
        isFromLevelFailReminderScreen = false;
        if (data != null)
        {
            UserInterfaceCommunicationData userData = data as UserInterfaceCommunicationData;
            switch (userData.mSourceState)
            {
            case UserInterfaceStates.SplashScreen:
                {
                    shouldcheckTut = false;
                    break;
                }
            case UserInterfaceStates.AutoChefUpgrade:
                {
                    mFromAutoUpgrade = true;
                    Dictionary<string, object> chiefData = userData.mOtherData as Dictionary<string, object>;
                    mChefId = Convert.ToInt32(chiefData["chef"]);
                    // The "ui" entry names the state that opened the auto upgrade. Only
                    // OutOfMovesPopUp changes behaviour, routing the close to the level map.
                    mState = (UserInterfaceStates)Convert.ToInt32(chiefData["ui"]);
                    if (mState == UserInterfaceStates.OutOfMovesPopUp)
                    {
                        isFromLevelFailReminderScreen = true;
                    }
                    break;
                }
            case UserInterfaceStates.LevelFailReminderScreen:
                {
                    isFromLevelFailReminderScreen = true;
                    break;
                }

            case UserInterfaceStates.GameScene:
                {
                    mFromAutoUpgrade = true;
                    Dictionary<string, object> chiefData = userData.mOtherData as Dictionary<string, object>;
                    mChefId = Convert.ToInt32(chiefData["chef"]);
                    break;
                }
            case UserInterfaceStates.PayGate:
                {
                    if (userData!= null && userData.mOtherData != null)
                    {
                        Dictionary<string, object> chiefData = userData.mOtherData as Dictionary<string, object>;
                        if(chiefData != null && chiefData.ContainsKey("chef"))
                        {
                            mFromAutoUpgrade = true;
                            mChefId = Convert.ToInt32(chiefData["chef"]);
                        }
                    }
                    break;
                }
            case UserInterfaceStates.TeamSelectionInGameplay:
                {
                    // Swaps the home button to the larger close sprite for this entry; the top of
                    // each call resets it to 160 × 160 with the home sprite.
                    m_HomeButtonObj.GetComponent<RectTransform>().sizeDelta = new Vector2(185,185);
                    m_HomeButtonObj.sprite = m_closeBtnImage;
                    if (userData!= null && userData.mOtherData != null)
                    {
                        Dictionary<string, object> chiefData = userData.mOtherData as Dictionary<string, object>;
                        if(chiefData != null && chiefData.ContainsKey("chef"))
                        {
                            mFromAutoUpgrade = true;
                            mFromTeamSelectionInGame = true;
                            mChefId = Convert.ToInt32(chiefData["chef"]);
                        }
                        if(chiefData != null && chiefData.ContainsKey("autoclose_after_evolve"))
                        {
                            m_autoClose = true;
                        }
                    }
                    break;
                }
            }

        }
    }
    /// <summary>
    /// Coroutine for the team-selection entry. When opened with autoclose_after_evolve, it waits 2
    /// s and closes; otherwise it ends at once.
    /// </summary>
    public IEnumerator AutoCloseRequestFromTeamSelcnInGame()
    {
        if(mFromTeamSelectionInGame && m_autoClose)
        {
            yield return new WaitForSeconds(2);
            OnPressedCloseButton(false);
        }
    }

    /// <summary>
    /// Hides both ring panels and all ingredient buttons and opens the upgrade view for mChefId,
    /// themed by that chef's ingredient.
    /// </summary>
    void FromAutoChefScreen()
    {
        int chefId = mChefId;
        IngredientsType inType = (IngredientsType)Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(chefId, ChefParam.eIngredientType));
        for (int i = 0; i < chefScreenDetails.Length; ++i)
        {
            chefScreenDetails[i].m_FullScreen.gameObject.SetActive(false);
        }

        for (int i = 0; i < m_IngradientButtons.Length; ++i)
        {
            m_IngradientButtons[i].gameObject.SetActive(false);
        }

        SetForUpgradeUI(chefId, inType);
    }

    /// <summary>
    /// Indexes into the current level's pay-gate condition list; CheckForPaygateAutoClose closes
    /// the screen only when all of them are met. UpdateDetails empties it on every call.
    /// </summary>
    List<int> m_PayGateIndex = new List<int>();

    /// <summary>
    /// Closes the screen only when the list is non-empty and every listed condition is true, so an
    /// empty list never closes it.
    /// </summary>
    public void CheckForPaygateAutoClose()
    {
        bool shouldAutoClose = false;
        if (m_PayGateIndex.Count > 0)
        {
            List<bool> conditionStatus = RYPayGateManager.SharedInstance().conditionsStatus(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
            shouldAutoClose= true;
            for (int i = 0; i < m_PayGateIndex.Count; ++i)
            {
                if(conditionStatus[m_PayGateIndex[i]] == false)
                {
                    shouldAutoClose = false;
                    break;
                }
            }
            if (shouldAutoClose == true)
            {
                OnPressedCloseButton(false);
            }
        }
    }

    /// <summary>
    /// True from the start of a tutorial check until its switch finishes; while set, it locks
    /// ingredient switching and runs the preloading branch of Update.
    /// </summary>
    bool hasTutCheckBegan = false;
    /// <summary>
    /// Asks the tutorial manager for a tutorial for this screen at the current level, waits 0.4 s,
    /// enables ring clicks and acts on the tutorial id. Steps 201 and 281 raise the star balance if
    /// needed and lift the first ring and its chef onto the tutorial layer under a pointing hand.
    /// Step 406 lifts the upgrade button, but only for the team-selection entry on the first failed
    /// attempt without replays; otherwise it ends the tutorial. No tutorial unlocks the screen, and
    /// an unhandled id leaves mTutorialExecuting as it was.
    /// </summary>
    IEnumerator CheckForTutorials ()
    {
        if (shouldcheckTut)
        {
            hasTutCheckBegan = true;
            RYTutorialManager.SharedInstance().InitiateTutorialForLevel (UserInterfaceStates.ChefDescriptionScreen, (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1));
            yield return new WaitForSeconds (0.4f);
            mCanAllowClickforRing = true;
            RYTutorialDetail currentTut = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;
            if (currentTut != null)
            {
                switch (currentTut.TUTORIAL_ID)
                {
                    case 201:
                        {
                            mTutorialExecuting = true;
                            RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                            if (chefScreenDetails[currentScreen].m_TotalRingsObj.Length > 0 && chefScreenDetails[currentScreen].m_TotalRingsObj[0] != null)
                            {
                                // If the player has fewer stars than the value GetChefUpgradeData
                                // returns, the balance is set to that value.
                                long requiredStarForTut = Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefUpgradeData(202, ChefParam.eChefCurrencyValue , 0, 2));
                                long userStars = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars);
                                if (requiredStarForTut > userStars)
                                {
                                    RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eStars, requiredStarForTut, true);
                                }

                                // The parent and sibling index of the ring and of its spine object
                                // are saved so OnClickingChefCellInTutorials can put both back in
                                // place.
                                Transform rings = chefScreenDetails[currentScreen].m_TotalRingsObj[0].transform;
                                mButtonParent = rings.transform.parent;
                                mButtonIndex = rings.transform.GetSiblingIndex();
                                GameObject spineChefObj = chefScreenDetails[currentScreen].m_TotalRingsObj[0].GetComponent<RYRingController>().GetSpineObj();
                                mChefSpineParent = spineChefObj.transform.parent;
                                mChefSpineIndex = spineChefObj.transform.GetSiblingIndex();
                                rings.transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
                                spineChefObj.transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
                                RYUserInterfaceManager.SharedInstance().mTutorials.AnimateHand(rings.localPosition, TutorialHandAnimElements.eChefUpgradeScreenLeo);
                            }
                            break;
                        }
                    case 281:
                        {
                            mTutorialExecuting = true;
                            RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                            if (chefScreenDetails[currentScreen].m_TotalRingsObj.Length > 0 && chefScreenDetails[currentScreen].m_TotalRingsObj[0] != null)
                            {
                                long requiredStarForTut = Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefUpgradeData(201, ChefParam.eChefCurrencyValue , 0, 2));
                                long userStars = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars);
                                if (requiredStarForTut > userStars)
                                {
                                    RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eStars, requiredStarForTut, true);
                                }

                                Transform rings = chefScreenDetails[currentScreen].m_TotalRingsObj[0].transform;
                                mButtonParent = rings.transform.parent;
                                mButtonIndex = rings.transform.GetSiblingIndex();
                                GameObject spineChefObj = chefScreenDetails[currentScreen].m_TotalRingsObj[0].GetComponent<RYRingController>().GetSpineObj();
                                mChefSpineParent = spineChefObj.transform.parent;
                                mChefSpineIndex = spineChefObj.transform.GetSiblingIndex();
                                rings.transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
                                spineChefObj.transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
                                RYUserInterfaceManager.SharedInstance().mTutorials.AnimateHand(rings.localPosition, TutorialHandAnimElements.eChefUpgradeScreenLeo);
                            }
                            break;
                        }

                    case 406:
                        {

                            if(FROM_TEAMSELECTION_INGAME)
                            {
                                // Requires exactly one failed attempt and no replays of the
                                // current level.
                                if (RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL) == 1 && RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL) == 0)
                                {
                                    mTutorialExecuting = true;
                                    RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                                    RYUserInterfaceManager.SharedInstance().mTutorials.EnableOverlay(1);
                                    // The upgrade button's place goes into mButtonParent and
                                    // mButtonIndex, the same slot the ring lift uses.
                                    // OnForcedtutClicked or OnPromoteClicked restores it for step
                                    // 406.
                                    mButtonParent = mChefUpgradeUI.GetUpgradeButton().transform.parent;
                            		mButtonIndex = mChefUpgradeUI.GetUpgradeButton().transform.GetSiblingIndex();
                            		mChefUpgradeUI.GetUpgradeButton().transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
                                    RYUserInterfaceManager.SharedInstance().mTutorials.AnimateHand(new Vector3(200f, -800f), TutorialHandAnimElements.eChefEvolvChangeBtnChefUpgrade);
                                }
                                else
                                {
                                    RYTutorialManager.SharedInstance().EndTutorial(false);
                                    mTutorialExecuting = false;
                                }

                            }
                            else
                            {
                                RYTutorialManager.SharedInstance().EndTutorial(false);
                                mTutorialExecuting = false;
                            }

                            break;
                        }
                    default:
                        break;

                }
            }
            else
            {
                mTutorialExecuting = false;
            }
            hasTutCheckBegan = false;
        }
        else
        {
            // Without a tutorial check, the screen unlocks at once.
            mCanAllowClickforRing = true;
            mTutorialExecuting = false;
        }
    }

    /// <summary>
    /// For steps 201 and 281, marks the step done and returns the first ring and its chef to the
    /// parent and sibling index saved in CheckForTutorials; other ids do nothing.
    /// </summary>
    public void OnClickingChefCellInTutorials ()
    {
        if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
        {
            switch (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID)
            {
                case 201:
                {
                        RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();

                        Transform rings = chefScreenDetails[currentScreen].m_TotalRingsObj[0].transform;
                        rings.transform.SetParent(mButtonParent);
                        rings.transform.SetSiblingIndex(mButtonIndex);
                        GameObject spineChefObj = chefScreenDetails[currentScreen].m_TotalRingsObj[0].GetComponent<RYRingController>().GetSpineObj();
                        spineChefObj.transform.SetParent(mChefSpineParent);
                        spineChefObj.transform.SetSiblingIndex(mChefSpineIndex);

                        break;
                    }
                case 281:
                {
                        RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();

                        Transform rings = chefScreenDetails[currentScreen].m_TotalRingsObj[0].transform;
                        rings.transform.SetParent(mButtonParent);
                        rings.transform.SetSiblingIndex(mButtonIndex);
                        GameObject spineChefObj = chefScreenDetails[currentScreen].m_TotalRingsObj[0].GetComponent<RYRingController>().GetSpineObj();
                        spineChefObj.transform.SetParent(mChefSpineParent);
                        spineChefObj.transform.SetSiblingIndex(mChefSpineIndex);

                        break;
                    }
            }
        }
    }
    /// <summary>
    /// Handles the forced-tutorial click event. Step 271 returns the chef, advances to the next
    /// step, then lifts the chef and the upgrade button onto the tutorial layer and points at the
    /// button. Steps 274 and 283 end the tutorial, save skill-card progress 1 for eBob or eLeo,
    /// return the chef and close the screen through the tutorial path. Step 406 returns the upgrade
    /// button and unlocks the screen.
    /// </summary>
    private void OnForcedtutClicked(int f)
    {
        if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
        {
            switch (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID)
            {
                case 271:
                {
                        // TutorialAfterUpgradeScreenAnimation saved the chef's earlier place.
                        // Putting it back before the next step is displayed lets its parent and
                        // index be saved again below.
                        mChefUpgradeUI.GetChefForTut().transform.SetParent(mChefForTutParent);
                        mChefUpgradeUI.GetChefForTut().transform.SetSiblingIndex(mChefIndex);
                        RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
                        RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                        mChefForTutParent = mChefUpgradeUI.GetChefForTut().transform.parent;
                        mChefIndex = mChefUpgradeUI.GetChefForTut().transform.GetSiblingIndex();
                        mChefUpgradeUI.GetChefForTut().transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
                        mButtonParent = mChefUpgradeUI.GetUpgradeButton().transform.parent;
                        mButtonIndex = mChefUpgradeUI.GetUpgradeButton().transform.GetSiblingIndex();
                        mChefUpgradeUI.GetUpgradeButton().transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
                        mChefUpgradeUI.GetChefForTut().transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
                        mChefUpgradeUI.GetChefForTut().PlayChefAnimation(ChefAnimationStatus.eIdleAnim, true);
                        RYUserInterfaceManager.SharedInstance().mTutorials.AnimateHand(mChefUpgradeUI.GetUpgradeButton().transform.localPosition, TutorialHandAnimElements.ChefUpgradeButton);
                        break;
                    }
                    case 274:
                    {
                        mChefUpgradeUI.GetChefForTut().PlayChefAnimation(ChefAnimationStatus.eTutHappy, true);
                        mTutorialExecuting = false;
                        RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
                        isScreenCloseThroughTutorial = true;
                        // With eBob at 1 and eLeo still at 0, the next open starts on the fruits
                        // ingredient.
                        RYUserConfigManager.SharedInstance().SaveSkillcardTutorialCompleted(ChefType.eBob, 1);
                        mChefUpgradeUI.GetChefForTut().transform.SetParent(mChefForTutParent);
                        mChefUpgradeUI.GetChefForTut().transform.SetSiblingIndex(mChefIndex);
                        OnPressedCloseButton(false);
                        break;
                    }
                    case 283:           //leo promoted
                    {
                        mChefUpgradeUI.GetChefForTut().PlayChefAnimation(ChefAnimationStatus.eTutHappy, true);
                        mTutorialExecuting = false;
                        RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
                        isScreenCloseThroughTutorial = true;
                        RYUserConfigManager.SharedInstance().SaveSkillcardTutorialCompleted(ChefType.eLeo, 1);
                        mChefUpgradeUI.GetChefForTut().transform.SetParent(mChefForTutParent);
                        mChefUpgradeUI.GetChefForTut().transform.SetSiblingIndex(mChefIndex);
                        OnPressedCloseButton(false);
                        break;                        
                    }
                    case 406:           //evolve Chef From Team Selection
                    {
                        mTutorialExecuting = false;
                        mChefUpgradeUI.GetUpgradeButton().transform.SetParent(mButtonParent);
                        mChefUpgradeUI.GetUpgradeButton().transform.SetSiblingIndex(mButtonIndex);
                        RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Saved parents and sibling indexes of objects lifted onto the tutorial layer. mButtonParent
    /// and mButtonIndex serve both the first ring and the upgrade button, so each lift must be
    /// restored before the next one overwrites them.
    /// </summary>
    Transform mButtonParent;
    int mButtonIndex;
    Transform mChefSpineParent;
    int mChefSpineIndex;
    Transform mChefForTutParent;
    int mChefIndex;

        /// <summary>
        /// Runs after a promote animation in steps 274 and 283. It shows the step, saves the chef's
        /// place, lifts the chef onto the tutorial layer and plays its booster animation once;
        /// OnForcedtutClicked puts it back.
        /// </summary>
        public void TutorialAfterPromoteAnimation()
        {
            if(RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
            {
                switch(RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID)
                {
                    case 274:
                    {
                        RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                        mChefForTutParent = mChefUpgradeUI.GetChefForTut().transform.parent;
                        mChefIndex = mChefUpgradeUI.GetChefForTut().transform.GetSiblingIndex();
                        mChefUpgradeUI.GetChefForTut().transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
                        mChefUpgradeUI.GetChefForTut().PlayChefAnimation(ChefAnimationStatus.eBoosterAnim, false);
                        break;
                    }
                    case 283:           //leo promoted
                    {
                        RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                        mChefForTutParent = mChefUpgradeUI.GetChefForTut().transform.parent;
                        mChefIndex = mChefUpgradeUI.GetChefForTut().transform.GetSiblingIndex();
                        mChefUpgradeUI.GetChefForTut().transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
                        mChefUpgradeUI.GetChefForTut().PlayChefAnimation(ChefAnimationStatus.eBoosterAnim, false);
                        break;                        
                    }
                }
            }
        }

        /// <summary>
        /// Runs after the upgrade view animates in. Step 271 lifts the chef, and step 282 lifts the
        /// chef and the upgrade button and points the hand at the button, saving their places
        /// first.
        /// </summary>
        public void TutorialAfterUpgradeScreenAnimation()
        {
            if(RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
            {
                switch(RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID)
                {
                    case 271:           //bob evolved
                    {
                        RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                        mChefForTutParent = mChefUpgradeUI.GetChefForTut().transform.parent;
                        mChefIndex = mChefUpgradeUI.GetChefForTut().transform.GetSiblingIndex();
                        mChefUpgradeUI.GetChefForTut().transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
                        break;
                    }
                    case 282:
                    {
                        RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                        mChefForTutParent = mChefUpgradeUI.GetChefForTut().transform.parent;
                        mChefIndex = mChefUpgradeUI.GetChefForTut().transform.GetSiblingIndex();
                        mChefUpgradeUI.GetChefForTut().transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
                        mButtonParent = mChefUpgradeUI.GetUpgradeButton().transform.parent;
                        mButtonIndex = mChefUpgradeUI.GetUpgradeButton().transform.GetSiblingIndex();
                        mChefUpgradeUI.GetUpgradeButton().transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
                        RYUserInterfaceManager.SharedInstance().mTutorials.AnimateHand(mChefUpgradeUI.GetUpgradeButton().transform.localPosition, TutorialHandAnimElements.ChefUpgradeButton);
                        break;
                    }
                    default:
                        break;
                }
            }
        }

    /// <summary>
    /// Runs on promote. Steps 273 and 282 mark the step done, return the upgrade button and chef to
    /// their saved places, and store the value GetChefUpgradeData returns under tutorial_bob or
    /// tutorial_leo in PlayerPrefs. Step 406 returns the button and unlocks the screen.
    /// </summary>
    public void OnPromoteClicked()
    {
        if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
        {
            switch (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID)
            {
                case 273:           //upgrade bob complete
                    {
                        RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
                        mChefUpgradeUI.GetUpgradeButton().transform.SetParent(mButtonParent);
                        mChefUpgradeUI.GetUpgradeButton().transform.SetSiblingIndex(mButtonIndex);
                        mChefUpgradeUI.GetChefForTut().transform.SetParent(mChefForTutParent);
                        mChefUpgradeUI.GetChefForTut().transform.SetSiblingIndex(mChefIndex);
                        PlayerPrefs.SetInt("tutorial_bob", Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefUpgradeData(202, ChefParam.eChefCurrencyValue, 0, 2)));
                        break;
                    }
                    case 282:           //upgrade leo complete
                    {
                        RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
                        mChefUpgradeUI.GetUpgradeButton().transform.SetParent(mButtonParent);
                        mChefUpgradeUI.GetUpgradeButton().transform.SetSiblingIndex(mButtonIndex);
                        mChefUpgradeUI.GetChefForTut().transform.SetParent(mChefForTutParent);
                        mChefUpgradeUI.GetChefForTut().transform.SetSiblingIndex(mChefIndex);

                        PlayerPrefs.SetInt("tutorial_leo", Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefUpgradeData(201, ChefParam.eChefCurrencyValue, 0, 2)));
                        break;
                    }
                    case 406:           //evolve Chef From Team Selection
                    {
                        mTutorialExecuting = false;
                        mChefUpgradeUI.GetUpgradeButton().transform.SetParent(mButtonParent);
                        mChefUpgradeUI.GetUpgradeButton().transform.SetSiblingIndex(mButtonIndex);
                        RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
                        break;
                    }

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// One of the two sliding panels: its ring slots in display order, and the full-screen object
    /// whose RectTransform is moved.
    /// </summary>
    [System.Serializable]
    private class ChefScreenDetails
    {
        [SerializeField]
        public GameObject[] m_TotalRingsObj;
        [SerializeField]
        public GameObject m_FullScreen;
    }
}
