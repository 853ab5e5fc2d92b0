/*
 * Builds the level map for the selected special-event stage, using either a fixed 3D layout or a
 * 2D layout. InitializeScreen reads the stage's level count, clamps it and hands off to the 3D or
 * 2D setup. The 3D setup styles the chefs and places cells and star rewards from a position table
 * chosen by the level count. It picks which appliances are active and writes that count to the
 * event manager, then positions the star pointer and either plays the staged spawn animation or
 * shows the finished state. Appliance lock checks share m_stagelevelCount, which
 * GetApplianceLockStatus must set before IsApplicanceUnlockedNew reads it. The click handlers pass
 * level taps and gift taps on to other screens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class RySpecialEventLevelMap : MonoBehaviour
{
    /// <summary>
    /// Level cells, indexed in step with mStarRewards. The 3D layouts use up to 7 of them and the
    /// 2D layout up to 20, so the array must hold at least that many.
    /// </summary>
    public RYSpecialEventLevelCell[] m_levels;
    [SerializeField]
    GameObject[] mStarRewards;
    [SerializeField]
    Sprite m_levelLockedSprite;
    [SerializeField]
    Sprite m_levelUnLockedSprite;
    [SerializeField]
    GameObject m_nextStageInfoObj;
    [SerializeField]
    TextMeshProUGUI m_stageNumber;
    [SerializeField]
    GameObject mStarEffect;
    /// <summary>
    /// Waypoints for the curved star-pointer move in MoveLevelPointer. Only index 0 is used.
    /// </summary>
    [SerializeField]
    Transform[] m_supportpoints;
    [SerializeField] List<RYChefUI> mSpecialEventChefs;
    [SerializeField]
    List<RYSpineUISpecialEventAppliances> mSpecialEventAppliances;
    [SerializeField]
    Image m_3dPath;
    [SerializeField]
    Animator m_3dPathAnimator;
    [SerializeField]
    Transform m_giftObject;
    [SerializeField]
    CanvasGroup m_nextPathGroup;
    /// <summary>
    /// Set true in the 3D setup after the next-stage info is shown. It gates whether the spawn
    /// animation hides and then reveals that info and the next-path group.
    /// </summary>
    bool m_nextStageAvailable;

    /// <summary>
    /// The subset of mSpecialEventAppliances chosen for the current 3D layout. Its length matches
    /// ACTIVE_APPLIANCE_COUNT, which both animation paths use as their loop bound.
    /// </summary>
    List<RYSpineUISpecialEventAppliances> m_updatedSpecialEventAppliances;
    /// <summary>
    /// Written by GetApplianceLockStatus and read by IsApplicanceUnlockedNew, so the second is only
    /// valid after the first has run.
    /// </summary>
    int m_stagelevelCount;
    //Appliances Pos
    Vector3[] m_AppliancesPos = new Vector3[]
    {
        new Vector3(-260f, -542f, 0f),
        new Vector3(312f, -262f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(377f, -795f, 0f),
        new Vector3(348f, 290f, 0f)
    };
    /// <summary>
    /// Added to every 3D star-pointer position so the pointer sits slightly below a cell's centre.
    /// The 2D layout does not use it.
    /// </summary>
    Vector3 m_levelPointerOffset = new Vector3(0f, -0.1f, 0f);
    #region 3D Special Event Updates
    public void InitializeScreen(SpecialEventType eventType)
    {
        // This is the raw level count of the selected stage, before any clamping.
        int level_count = RYSpecialEventDetailManager.SharedInstance().GetLevelDataStage(RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX).Count;
        // Any event type other than these two leaves the map untouched.
        switch (eventType)
        {
            case SpecialEventType.e3D_Event:
                // The 3D layouts only exist for 3 to 7 levels, so the count is clamped. For
                // example, 9 levels show 7 cells and 2 levels show 3.
                SetUILevelElements3DMap(Mathf.Clamp(level_count, 3, 7));
                break;
            case SpecialEventType.e2D_Event:
                // The 2D map shows between 5 and 20 cells. For example, a 3-level stage still
                // activates 5 cells.
                SetUILevelElements2DMap(Mathf.Clamp(level_count, 5, 20));
                break;
        }
    }
    // Special Method Regarding 3D SPECIAL EVENTS
    void SetUILevelElements3DMap(int totalLevels)
    {
        // Disabling the animator and emptying the fill makes the path start blank.
        // StartLevelSpawnAnimation or ShowNoAnimation then re-enables it.
        m_3dPathAnimator.enabled = false;
        m_3dPath.fillAmount = 0f;
        int level = 1;
        List<System.Object> chefdata = (List<System.Object>)RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eLevelMapChefDetails);
        int chefCount = chefdata.Count;
        Dictionary<string, System.Object> dataPoint;
        int chefType=0;
        m_nextStageAvailable = false;
        m_updatedSpecialEventAppliances = new List<RYSpineUISpecialEventAppliances>();
        // Each chef data entry drives the chef at the same index, so mSpecialEventChefs needs at
        // least as many entries as the data list.
        for (int i = 0; i < chefCount; i++)
        {
            dataPoint = chefdata[i] as Dictionary<string, System.Object>;
            if (dataPoint != null)
            {
                chefType = System.Convert.ToInt32(dataPoint["chef_type"]);
                level = System.Convert.ToInt32(dataPoint["chef_level"]);
                // Only skins level_01 to level_05 are used. A level of 0 becomes 1, and a level of
                // 8 becomes 5.
                level = Mathf.Clamp(level, 1, 5);
                mSpecialEventChefs[i].AssignChefProperties(chefType);
                // The "00" format pads to two digits, so level 3 gives "level_03".
                string skinKey = string.Format("level_{0}", level.ToString("00"));
                mSpecialEventChefs[i].ChangeSkin(skinKey);
                mSpecialEventChefs[i].PlayChefAnimation(Remy.ChefAnimationStatus.eIdleAnim);
            }
        }
        // All five appliances start hidden. The spawn and unlock paths re-activate only the chosen
        // subset, and this loop needs at least 5 entries.
        for (int i = 0; i < 5; i++)
        {
            mSpecialEventAppliances[i].gameObject.SetActive(false);
        }
        // The next-path group appears only when a stage exists after the selected one. With 3
        // stages and index 2 selected, 3 < 3 is false, so it is hidden.
        if (RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX + 1 < RYSpecialEventManager.SharedInstance().STAGE_DETAILS.Count)
        {
            m_nextPathGroup.gameObject.SetActive(true);
        }
        else
        {
            m_nextPathGroup.gameObject.SetActive(false);
        }
        m_nextStageInfoObj.SetActive(true);
        m_nextStageAvailable = true;
        m_stageNumber.text = RYLocalizationManager.SharedInstance().getLocalizedString("stage") + " " + (RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX + 1);
        // Every cell and star reward is hidden first, so cells left over from a larger earlier
        // layout do not stay visible.
        for (int i = 0; i < m_levels.Length; i++)
        {
            m_levels[i].gameObject.SetActive(false);
            mStarRewards[i].SetActive(false);
        }
        // These one-element arrays are placeholders. InitializeScreen always passes 3 to 7, so one
        // of the cases below replaces them.
        Vector3[] levelPos = new Vector3[1], levelRewardPos = new Vector3[1];
        switch (totalLevels)
        {
            case 3:
                levelPos = new Vector3[]
                {
                    new Vector3(-105f, -524f, 0f),
                      new Vector3(-87f, 48f, 0f),
                      new Vector3(119f, 461f, 0f)
                };
                levelRewardPos = new Vector3[]
                {
                    new Vector3(5f, -12f, 0f),
                    new Vector3(43f, -12f, 0f),
                    new Vector3(13f, -12f, 0f)
                };
                // Layouts with 3 or 4 levels use appliances 1 to 3. Layouts with 5 or 6 levels use
                // 0 to 3, and 7 levels use all five.
                RYSpecialEventManager.SharedInstance().ACTIVE_APPLIANCE_COUNT = 3;
                m_updatedSpecialEventAppliances.Clear();
                m_updatedSpecialEventAppliances.Add(mSpecialEventAppliances[1]);
                m_updatedSpecialEventAppliances.Add(mSpecialEventAppliances[2]);
                m_updatedSpecialEventAppliances.Add(mSpecialEventAppliances[3]);
                break;
            case 4:
                levelPos = new Vector3[]
                {
                    new Vector3(-90f, -603f, 0f),
                    new Vector3(33f, -241f, 0f),
                    new Vector3(-35f, 179f, 0f),
                    new Vector3(123f, 510f, 0f),
                };
                levelRewardPos = new Vector3[]
                {
                    new Vector3(27f, -12f, 0f),
                    new Vector3(-25f, -12f, 0f),
                    new Vector3(-52f, -12f, 0f),
                    new Vector3(15f, -12f, 0f)
                };
                RYSpecialEventManager.SharedInstance().ACTIVE_APPLIANCE_COUNT = 3;
                m_updatedSpecialEventAppliances.Clear();
                m_updatedSpecialEventAppliances.Add(mSpecialEventAppliances[1]);
                m_updatedSpecialEventAppliances.Add(mSpecialEventAppliances[2]);
                m_updatedSpecialEventAppliances.Add(mSpecialEventAppliances[3]);
                break;
            case 5:
                levelPos = new Vector3[]
                {
                    new Vector3(-90f, -603f, 0f),
                    new Vector3(10f, -300f, 0f),
                    new Vector3(-51f, -21f, 0f),
                    new Vector3(51f, 266f, 0f),
                    new Vector3(112f, 542f, 0f),
                };
                levelRewardPos = new Vector3[]
                {
                    new Vector3(27f, -12f, 0f),
                    new Vector3(-58f, -12f, 0f),
                    new Vector3(66f, -12f, 0f),
                    new Vector3(-70f, -12f, 0f),
                    new Vector3(20f, -12f, 0f)
                };
                RYSpecialEventManager.SharedInstance().ACTIVE_APPLIANCE_COUNT = 4;
                m_updatedSpecialEventAppliances.Clear();
                m_updatedSpecialEventAppliances.Add(mSpecialEventAppliances[0]);
                m_updatedSpecialEventAppliances.Add(mSpecialEventAppliances[1]);
                m_updatedSpecialEventAppliances.Add(mSpecialEventAppliances[2]);
                m_updatedSpecialEventAppliances.Add(mSpecialEventAppliances[3]);
                break;
            case 6:
                levelPos = new Vector3[]
                {
                    new Vector3(-90f, -603f, 0f),
                    new Vector3(-21f, -356f, 0f),
                    new Vector3(5f, -88f, 0f),
                    new Vector3(-77f, 133f, 0f),
                    new Vector3(84f, 311f, 0f),
                    new Vector3(102f, 556f, 0f)
                };
                levelRewardPos = new Vector3[]
                {
                    new Vector3(27f, -12f, 0f),
                    new Vector3(-58f, -12f, 0f),
                    new Vector3(47f, -12f, 0f),
                    new Vector3(-18f, -12f, 0f),
                    new Vector3(-55f, -12f, 0f),
                    new Vector3(20f, -12f, 0f)
                };
                RYSpecialEventManager.SharedInstance().ACTIVE_APPLIANCE_COUNT = 4;
                m_updatedSpecialEventAppliances.Clear();
                m_updatedSpecialEventAppliances.Add(mSpecialEventAppliances[0]);
                m_updatedSpecialEventAppliances.Add(mSpecialEventAppliances[1]);
                m_updatedSpecialEventAppliances.Add(mSpecialEventAppliances[2]);
                m_updatedSpecialEventAppliances.Add(mSpecialEventAppliances[3]);
                break;
            case 7:
                levelPos = new Vector3[]
                {
                    new Vector3 (-90f, -603f, 0f),
                    new Vector3(-31f, -366f, 0f),
                    new Vector3(36f, -149f, 0f),
                    new Vector3(-92f, 51f, 0f),
                    new Vector3(23f, 250f, 0f),
                    new Vector3(138f, 413f, 0f),
                    new Vector3(69f, 589f, 0f)
                };
                levelRewardPos = new Vector3[]
                {
                    new Vector3(27f, -12f, 0f),
                    new Vector3(-58f, -12f, 0f),
                    new Vector3(5f, -12f, 0f),
                    new Vector3(47f, -12f, 0f),
                    new Vector3(-55f, -12f, 0f),
                    new Vector3(-13f, -12f, 0f),
                    new Vector3(48f, -12f, 0f)
                };
                RYSpecialEventManager.SharedInstance().ACTIVE_APPLIANCE_COUNT = 5;
                m_updatedSpecialEventAppliances.Clear();
                m_updatedSpecialEventAppliances.Add(mSpecialEventAppliances[0]);
                m_updatedSpecialEventAppliances.Add(mSpecialEventAppliances[1]);
                m_updatedSpecialEventAppliances.Add(mSpecialEventAppliances[2]);
                m_updatedSpecialEventAppliances.Add(mSpecialEventAppliances[3]);
                m_updatedSpecialEventAppliances.Add(mSpecialEventAppliances[4]);
                break;
        }
        // This is the player's next level number within this stage: completed levels plus one,
        // minus the levels in earlier stages. For example, with 12 completed, 15 levels up to this
        // stage and 5 in it, the offset is 10 and the result is 3.
        int userLevelProgressCount = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1 - (RYSpecialEventDetailManager.SharedInstance().GetTotalLevelCountTillCurrentStage() - RYSpecialEventDetailManager.SharedInstance().GetTotalLevelCountInStage(RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX));
        int currentTotalLevelCount = 0;
        List<System.Object> levels = null;
        Dictionary<string, System.Object> stageItem = null;
        int levelCount = 0;
        // Sums the level counts of every stage up to and including the selected one, capping each
        // at MAX_LEVEL_COUNT_PER_STAGE. The badge id below is built from this sum.
        for (int i = 0; i <= RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX; i++)
        {
            stageItem = RYSpecialEventManager.SharedInstance().STAGE_DETAILS[i] as Dictionary<string, System.Object>;
            levels = stageItem["levels"] as List<System.Object>;
            levelCount = levels.Count;
            currentTotalLevelCount += Mathf.Clamp(levelCount, 0, RYSpecialEventManager.SharedInstance().MAX_LEVEL_COUNT_PER_STAGE);
        }
        bool isCurrentLevelUnlocked = true;
        for (int i = 0; i < totalLevels; i++)
        {
            m_levels[i].gameObject.SetActive(true);
            mStarRewards[i].SetActive(true);
            m_levels[i].transform.localPosition = levelPos[i];
            mStarRewards[i].transform.localPosition = levelRewardPos[i];
            // A cell is unlocked while its zero-based index is below the progress count. With
            // progress 3, cells 0 to 2 are unlocked and cell 2 is the current one.
            isCurrentLevelUnlocked = userLevelProgressCount > i;
            if (isCurrentLevelUnlocked)
            {
                // The badge lookup id is 10000 plus the cell's number plus the levels before this
                // stage (the running total minus this layout's count). With stages of 5 and 5 and
                // the second selected, the first cell looks up 10000 + 1 + 5 = 10006.
                m_levels[i].Initialize(i + 1, true, RYUserConfigManager.SharedInstance().getUserBadgeCountForLevel(10000 + (i + 1) + (currentTotalLevelCount - totalLevels)),userLevelProgressCount == i + 1);
            }
            else
                m_levels[i].Initialize(i + 1, false, 0,false);
            m_levels[i].AssignLockStatusSprite(isCurrentLevelUnlocked ? m_levelUnLockedSprite : m_levelLockedSprite);
            // This branch handles the current level. The else-if below handles a finished stage,
            // where progress is one past the stage's level count.
            if (userLevelProgressCount == i + 1)
            {
                // With auto-open on and a current level beyond the first, the pointer starts on
                // the previous cell and travels to the current one. Otherwise it is placed
                // directly on the current cell.
                if (RYSpecialEventManager.SharedInstance().CAN_AUTO_OPEN)
                {
                    if (i == 0)
                        mStarEffect.transform.position = m_levels[i].transform.position + m_levelPointerOffset;
                    else
                    {
                        mStarEffect.transform.position = m_levels[i - 1].transform.position + m_levelPointerOffset;
                        int supportPointIndex = -1;
                        // The curved route through support point 0 is used only for the move from
                        // cell 1 to cell 2 in the 3- and 4-level layouts. Those are the only
                        // layouts that set three active appliances.
                        if (i == 1 && RYSpecialEventManager.SharedInstance().ACTIVE_APPLIANCE_COUNT==3)
                        {
                            supportPointIndex = 0;
                        }
                        StartCoroutine(MoveLevelPointer(m_levels[i].transform.position + m_levelPointerOffset, supportPointIndex));
                    }
                }
                else
                    mStarEffect.transform.position = m_levels[i].transform.position + m_levelPointerOffset;
            }
            else if (userLevelProgressCount == (RYSpecialEventDetailManager.SharedInstance().GetTotalLevelCountInStage(RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX)+1))
            {
                // Stage completed: with 5 levels in the stage and progress 6, the pointer rests on
                // m_levels[4], the last cell.
                mStarEffect.transform.position = m_levels[RYSpecialEventDetailManager.SharedInstance().GetTotalLevelCountInStage(RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX) - 1].transform.position + m_levelPointerOffset;
            }
        }
        // The flag is cleared before the animation runs, so the staged spawn plays only once until
        // something sets it again.
        if (RYSpecialEventManager.SharedInstance().SHOULD_SHOW_SPAN_ANIMATION)
        {
            RYSpecialEventManager.SharedInstance().SHOULD_SHOW_SPAN_ANIMATION = false;
            StartLevelSpawnAnimation(totalLevels, userLevelProgressCount);
        }
        else
        {
            ShowNoAnimation(userLevelProgressCount);
        }
    }

    /// <summary>
    /// Waits for the level map load flag before starting the pointer tween, so the move is not
    /// hidden behind loading. Both variants last 2.5 seconds.
    /// </summary>
    IEnumerator MoveLevelPointer(Vector3 pos,int supportPointIndex=-1)
    {
        yield return new WaitUntil(() => { return RYSpecialEventManager.SharedInstance().IS_LEVELMAP_LOAD_COMPLTED == true; });
        float time = 2.5f;
        if (supportPointIndex<0)
        {
            mStarEffect.transform.DOMove(pos, time,false);
        }
        else
        {
            Vector3[] path = new Vector3[2];
            path[0] = m_supportpoints[supportPointIndex].position;
            path[1] = pos;
            // The Catmull-Rom path runs from the current position through the support point to the
            // target, sampled at a resolution of 10.
            mStarEffect.transform.DOPath(path, time, PathType.CatmullRom, PathMode.Full3D, 10);
        }
    }
    /// <summary>
    /// Shows the appliance immediately and plays its unlock animation, with no delay.
    /// </summary>
    void PlayUnlockAnimation(RYSpineUISpecialEventAppliances item)
    {
        item.gameObject.SetActive(true);
        item.PlayUnlockAnimation();
    }

    /// <summary>
    /// Activates the appliance after the delay. Unlocked appliances play "loop" and locked ones
    /// play "idle".
    /// </summary>
    IEnumerator PlaySpawnAnimation(float animDelay, RYSpineUISpecialEventAppliances item, bool isUnlocked)
    {
        yield return new WaitForSeconds(animDelay);
        item.gameObject.SetActive(true);
        string animName = (isUnlocked) ? "loop" : "idle";
        item.PlayLockedAnimation(animName, isUnlocked);
    }
    /// <summary>
    /// Returns true when the appliance counts as unlocked. For stages under 7 levels, appliance i
    /// unlocks once progress reaches i+1: with progress 3, appliances 0 to 2 are unlocked.
    /// </summary>
    bool GetApplianceLockStatus(int applianceIndex, int m_levelProgressCount)
    {
        bool lockStatus = false;
        m_stagelevelCount = RYSpecialEventDetailManager.SharedInstance().GetLevelDataStage(RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX).Count;

        if (m_stagelevelCount < 7)
        {
            lockStatus = applianceIndex + 1 <= m_levelProgressCount ? true : false;
        }
        else if (m_stagelevelCount == 7)
        {
            if (m_levelProgressCount < 2)
            {
                lockStatus = applianceIndex + 1 <= m_levelProgressCount ? true : false;
            }
            else if(m_levelProgressCount == 6 || m_levelProgressCount == 7)
            {
                    lockStatus = true;
            }
            else
            {
                lockStatus = applianceIndex + 1 <= (m_levelProgressCount - 1) ? true : false;
            }
        }

        return lockStatus;
    }
    /// <summary>
    /// Returns true only for the appliance that the current progress has just unlocked.
    /// ShowNoAnimation uses it to pick which one plays the unlock animation, and it relies on
    /// m_stagelevelCount set by GetApplianceLockStatus.
    /// </summary>
    bool IsApplicanceUnlockedNew(int applianceIndex, int m_levelProgressCount)
    {
        bool updated = false;
        if (m_stagelevelCount < 7)
        {
            // Under 7 levels, only index progress-1 is new: with progress 3, that is appliance 2.
            updated = applianceIndex + 1 == m_levelProgressCount ? true : false;
        }
        else if (m_stagelevelCount == 7)
        {
            if (m_levelProgressCount == 1)
            {
                updated = applianceIndex + 1 <= m_levelProgressCount ? true : false;
            }
            else if (m_levelProgressCount == 2)
            {
                return false;
            }
            else if(m_levelProgressCount == 6 || m_levelProgressCount == 7)
            {
                updated = applianceIndex + 1 == m_levelProgressCount - 1 ? true : false;
            }
            else
            {
                updated = applianceIndex + 1 == m_levelProgressCount - 1 ? true : false;
            }
        }

        return updated;
    }
    public void StartLevelSpawnAnimation(int totalLevels, int levelProgressCount)
    {
        m_3dPath.fillAmount = 0f;
        float animDelay = 0f;

        for (int i = 0; i < totalLevels; i++)
        {
            // Cells start at zero scale so the staggered scale-up in the delayed callback below
            // can pop them in.
            m_levels[i].transform.localScale = Vector3.zero;
        }
        float animFactor = 0f;
        animFactor = 3f;
        // The unlocked count is reset and rebuilt from GetApplianceLockStatus, so the manager
        // holds the count for the current progress only.
        RYSpecialEventManager.SharedInstance().UNLOCKED_APPLIANCE_COUNT = 0;
        for (int i = 0; i < RYSpecialEventManager.SharedInstance().ACTIVE_APPLIANCE_COUNT; i++)
        {
            bool updated = GetApplianceLockStatus(i, levelProgressCount);
            if (updated)
            {
                RYSpecialEventManager.SharedInstance().UNLOCKED_APPLIANCE_COUNT++;
            }
            m_updatedSpecialEventAppliances[i].AssignSpineProperties();
            StartCoroutine(PlaySpawnAnimation(animFactor, m_updatedSpecialEventAppliances[i], updated));
            // Appliances appear 3 seconds in, each 0.4 seconds after the one before: 3.0, 3.4, 3.8
            // and so on.
            animFactor += 0.4f;
        }
        
        m_giftObject.localScale = Vector3.zero;
        mStarEffect.transform.localScale = Vector3.zero;
        if (m_nextStageAvailable)
        {
            m_nextStageInfoObj.transform.localScale = Vector3.zero;
            m_nextPathGroup.alpha = 0f;
        }
        // Both z tweens target local z 0. Their OnComplete callbacks fire after 0.5 and 2.5
        // seconds, so they sequence the path fill and then the cell reveal.
        transform.DOLocalMoveZ(0f, 0.5f).OnComplete(() =>
            {
                m_3dPathAnimator.enabled = true;
                m_3dPathAnimator.Play("FillAnim");
            });
        transform.DOLocalMoveZ(0f, 2.5f).OnComplete(() =>
        {
            animDelay = 0f;
            // Cells scale up 0.1 seconds apart. With 5 cells, the delays are 0 to 0.4, the loop
            // leaves animDelay at 0.5, and the gift and star start at 0.6.
            for (int i = 0; i < totalLevels; i++)
            {
                m_levels[i].transform.DOScale(Vector3.one, 0.5f).SetDelay(animDelay);
                animDelay += 0.1f;
            }
            animDelay += 0.1f;
            m_giftObject.DOScale(Vector3.one, 0.5f).SetDelay(animDelay);
            mStarEffect.transform.DOScale(Vector3.one, 0.3f).SetDelay(animDelay);
            if (m_nextStageAvailable)
            {
                animDelay += 0.5f;
                m_nextStageInfoObj.transform.DOScale(Vector3.one, 0.2f).SetDelay(animDelay);
                // The jump returns to the object's own local position, so it bounces twice in
                // place over 0.5 seconds. When it ends, the next-path group fades in over 1
                // second.
                m_nextStageInfoObj.transform.DOLocalJump(m_nextStageInfoObj.transform.localPosition, 2000f, 2, 0.5f).SetDelay(animDelay).OnComplete(() =>
                {
                    m_nextPathGroup.DOFade(1f, 1f);
                });
            }
        });
    }

    /// <summary>
    /// Shows the finished map at once: the path is fully filled and each appliance appears with no
    /// delay. Only the newest appliance may play an unlock animation.
    /// </summary>
    private void ShowNoAnimation(int levelProgressCount)
    {
        m_3dPathAnimator.enabled = true;
        m_3dPathAnimator.Play("Fill");
        bool updated = false;
        m_3dPath.fillAmount = 1f;
        RYSpecialEventManager.SharedInstance().UNLOCKED_APPLIANCE_COUNT = 0;
        for (int i = 0; i < RYSpecialEventManager.SharedInstance().ACTIVE_APPLIANCE_COUNT; i++)
        {
            m_updatedSpecialEventAppliances[i].AssignSpineProperties();
            updated = GetApplianceLockStatus(i, levelProgressCount);
            if (updated)
            {
                RYSpecialEventManager.SharedInstance().UNLOCKED_APPLIANCE_COUNT++;
            }
            // When this flag is set, the appliance that progress has just unlocked plays its
            // unlock animation. All the others, and every appliance when the flag is clear, spawn
            // straight into their loop or idle state.
            if (RYSpecialEventManager.SharedInstance().ANIMATE_LAST_UNLOCKED_APPIANCE)
            {
                // The && stops IsApplicanceUnlockedNew from being called for locked appliances.
                // GetApplianceLockStatus has already refreshed m_stagelevelCount on this
                // iteration.
                if (updated && IsApplicanceUnlockedNew(i, levelProgressCount))
                {
                    PlayUnlockAnimation(m_updatedSpecialEventAppliances[i]);
                }
                else
                {
                    StartCoroutine(PlaySpawnAnimation(0f, m_updatedSpecialEventAppliances[i], updated));
                }
            }
            else
            {
                StartCoroutine(PlaySpawnAnimation(0f, m_updatedSpecialEventAppliances[i], updated));
            }
        }
    }
    #endregion

    #region 2D Method Updates
    void SetUILevelElements2DMap(int totalLevels)
    {
        // Counts the levels in all stages before the selected one. Subtracting it turns global
        // progress into a position within the stage, with the same arithmetic as the 3D setup.
        int stageLevelOffset = RYSpecialEventDetailManager.SharedInstance().GetTotalLevelCountTillCurrentStage() - RYSpecialEventDetailManager.SharedInstance().GetTotalLevelCountInStage(RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX);
        int levelProgressCount = RYUserConfigManager.SharedInstance().LevelProgress.Count+1 - stageLevelOffset;
        bool isCurrentLevelUnlocked = true;
        for (int i = 0; i < totalLevels; i++)
        {
            // The 2D map does not hide cells beyond totalLevels. It only activates and initializes
            // the first totalLevels cells.
            isCurrentLevelUnlocked = levelProgressCount > i;
            m_levels[i].gameObject.SetActive(true);
            if (isCurrentLevelUnlocked)
            {
                // The badge id here adds the earlier-stage offset directly. For example, the
                // offset is 10 in the worked example, so the first cell looks up 10011.
                m_levels[i].Initialize(i + 1, true, RYUserConfigManager.SharedInstance().getUserBadgeCountForLevel(10000 + (i + 1) + stageLevelOffset),levelProgressCount == i + 1);
            }
            else
                m_levels[i].Initialize(i + 1, false, 0,false);
            m_levels[i].AssignLockStatusSprite(isCurrentLevelUnlocked ? m_levelUnLockedSprite : m_levelLockedSprite);
            if (levelProgressCount == i + 1)
            {
                // Only the current cell gets the lock-to-unlock sprite animation. The star pointer
                // then sits on that cell without the 3D offset.
                m_levels[i].AnimateLevelCell(m_levelLockedSprite, m_levelUnLockedSprite);
                mStarEffect.transform.position = m_levels[i].transform.position;
            }
            else if (levelProgressCount == RYSpecialEventDetailManager.SharedInstance().GetTotalLevelCountInStage(RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX)+1)
            {
                mStarEffect.transform.position = m_levels[RYSpecialEventDetailManager.SharedInstance().GetTotalLevelCountInStage(RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX) - 1].transform.position;
            }
        }
    }
    #endregion
    #region UI Callbacks
    /// <summary>
    /// levelNumber is 1-based, so level 1 maps to m_levels[0]. Taps on locked cells are ignored,
    /// and unlocked ones go to the special event screen's handler.
    /// </summary>
    public void OnClickLevelCell(int levelNumber)
    {
        if (m_levels[levelNumber - 1].IS_UNLOCKED)
            RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(Remy.UserInterface.UserInterfaceStates.SpecialEventScreen).GetComponent<RYUIScreenSpecialEvent>().OnClickLevelCell(levelNumber);
    }
    public void OnClickGift()
    {
        // Tapping the gift turns off auto-open, so the next 3D setup places the pointer directly
        // instead of animating it.
        RYSpecialEventManager.SharedInstance().CAN_AUTO_OPEN = false;
        int totalLevelCount = RYSpecialEventDetailManager.SharedInstance().GetTotalLevelCountTillCurrentStage();
        // The stage counts as finished when the player has completed at least as many levels as
        // exist up to and including this stage.
        if (RYUserConfigManager.SharedInstance().LevelProgress.Count >= totalLevelCount)
        {
            string keyForSECurrentStage = RYSpecialEventDetailManager.SharedInstance().GetKeyForCurrentStage();
            // The opening reward screen appears only when no progress entry exists for this
            // stage's key and no reward screen is already showing.
            if (!(RYUserConfigManager.SharedInstance().UserProgress.ContainsKey(keyForSECurrentStage))&&!(RYRemyExtraDataHolderManager.SharedInstance().SPECIAL_EVNT_REWARD_SHOWING))
            {
                // The flag is set before the screen is shown, so a second tap cannot open the
                // reward again while it is up.
                RYRemyExtraDataHolderManager.SharedInstance().SPECIAL_EVNT_REWARD_SHOWING = true;
                RYUserInterfaceManager.SharedInstance().DisplayUserInterface(Remy.UserInterface.UserInterfaceStates.RewardOpenLevelMapScreen);
            }
        }
        else
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(Remy.UserInterface.UserInterfaceStates.RewardLevelMapScreen);
    }
    #endregion
}
