using System.Collections.Generic;
using UnityEngine;
using Remy;

public class RYJournalManager : MonoBehaviour
{
    //this is for journal manger which will handle all journal related stuff
    static RYJournalManager m_Instance;
    int m_StartLevel;			//start level number of a day
    int m_EndLevel;				//end level number of a day
    [SerializeField]
    int m_Day = -1;             //holds day number to track
    List<TaskDetail> m_TargetTasks = new List<TaskDetail>();        // holds tasks which is to be qualified on that day
    List<TaskDetail> m_ProgressTasks;           // holds tasks which is unqualified on that day
    List<int> m_RecentlyClearedTask;			//enlists completed task after gameplay
    /// <summary>
    /// This is reset only by JournalShown, so it stays true across several clears until the journal
    /// is shown.
    /// </summary>
    bool m_IsTaskCleared;						//marked true only when any task is completed because of gameplay

	bool m_JournalAutoOpened;
	bool m_NewDishCooked;						//uses for particle effects
	bool m_NewDishAvailable;
 	bool m_SetJournal = true;							//checks weather journal have tasks available

	public bool SET_JOURNAL
	{
		get{ return m_SetJournal; }
		set{ m_SetJournal = value;}
	}
    public bool TASK_CLEARED
    {
        get { return m_IsTaskCleared; }
    }

    public int JOURNAL_DAY
    {
        get { return m_Day; }
        set { m_Day = value; }
    }
    public bool JOURNAL_AUTO_OPENED
    {
        get { return m_JournalAutoOpened; }
        set { m_JournalAutoOpened = value; }
    }
    public bool NEW_DISH_COOKED
    {
        get { return m_NewDishCooked; }
        set { m_NewDishCooked = value; }
    }
    public bool NEW_DISH_AVAILABLE
    {
        get { return m_NewDishAvailable; }
        set { m_NewDishAvailable = value; }
    }
        
    public List<int> RECENTLY_CLEARED_TASK
    {
        get { return m_RecentlyClearedTask;}
    }
    public static RYJournalManager SharedInstance()
    {
        // The instance is only ever assigned here, so the journal lives on a new object parented
        // to the utility controller. That controller must exist by the first call.
        if (m_Instance == null)
        {
            GameObject utilitiesController = RYUtilityManagerController.GetController();

            GameObject journalControllerobj = new GameObject("ChefJournalManager");
            journalControllerobj.transform.SetParent(utilitiesController.transform);

            m_Instance = journalControllerobj.AddComponent<RYJournalManager>();
        }
        return m_Instance;
    }

    /// <summary>
    /// Sets the journal day.
    /// This function will be called at game start.
    /// Normally called after user pref file has been updated with new day
    /// But in cases where user file is skipped, needs to be called manually
    /// This function will request to set the lastly from user pref. Then will check internally if current journal day is valid if not it will reach till it becomes valid day number
    /// </summary>
    public void SetJournalDay(bool isCheck = false)
    {
        // Setting the journal day from user pref in the available day tasks
        m_Day = RYUserConfigManager.SharedInstance().GetChefJournalDay();
        // With isCheck, the first call only loads the level range for the stored day.
        // CheckJournalDay then moves forward and confirms the right day, saving it to the user
        // file if it changed.
        if (isCheck)
        {
            // this block will be called if some new day have been setup, and needs to be updated in user pref file and journal manager as well 
            SetDayData();
            CheckJournalDay();
        }
        else 
        {
            // this block will be called when journal have to be setup fresh and there is not need to update user file again as its already up to date
            SetDayData(true);
        }
    }

    /// <summary>
    /// Checks the journal day for logical errors
    /// </summary>
    public void CheckJournalDay()
    {
        // The +1 turns the cleared-level count into the next level to play. For example, 12
        // cleared levels give level 13.
        int nPlayerLevelProgress = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
        // Moves the day forward until it contains the player's next level. Days that are skipped
        // only load their level range; tasks are loaded only for the day that is finally kept. For
        // example, if day 2 covers levels 11 to 20 and 25 levels are cleared, the next level is
        // 26, so the day moves to 3 and is checked again.
        while (RYJournalConfigManager.SharedInstance().IsDayPresent(m_Day))
        {
			if (!IsLevelInDay (nPlayerLevelProgress))
            {
                m_Day++;
                SetDayData();
            }
            else
            {
                SetDayData(true);
                break;
            }
        }

        // The loop only leaves the day out of config when it has run past the last configured day.
        // In that case the stored day becomes 0, while m_Day keeps the number that was past the
        // end.
        if (!RYJournalConfigManager.SharedInstance().IsDayPresent(m_Day))
        {
            // if moves forward from last day then erase everything removing new phase till a day is newly available with new task.
            RYUserConfigManager.SharedInstance().SetChefJournalDay(0);
        }
    }

    /// <summary>
    /// Called only when the day have to be changed, Sets new data from config manager according the day
    /// isConfirm defines weather is it better to proceed or not, As there may be cases where the day need to be updated in a certain condition
    /// </summary>
    public void SetDayData(bool isConfirm = false)
    {
        // The level range is always refreshed, even without isConfirm, because CheckJournalDay
        // reads it through IsLevelInDay while it moves through days.
        m_StartLevel = RYJournalConfigManager.SharedInstance().GetStartLevelNumber(m_Day);
        m_EndLevel = RYJournalConfigManager.SharedInstance().GetEndLevelNumber(m_Day);

        if (isConfirm)
        {
            if (m_TargetTasks != null)
                m_TargetTasks.Clear();
            if (m_ProgressTasks != null)
                m_ProgressTasks.Clear();

            // Both lists are indexed with the same id by the getters below, so they must come from
            // the same day and keep the same order. m_TargetTasks must keep the configured counts
            // while m_ProgressTasks is decremented, because GetTaskProgressCount subtracts one
            // from the other.
            m_TargetTasks = RYJournalConfigManager.SharedInstance().GetTaskDetails(m_Day);
            m_ProgressTasks = RYJournalConfigManager.SharedInstance().GetTaskDetails(m_Day);

            // The user file is written only when it differs, so the confirm path does not rewrite
            // an unchanged day.
            if (RYUserConfigManager.SharedInstance().GetChefJournalDay() != m_Day)
                RYUserConfigManager.SharedInstance().SetChefJournalDay(m_Day);

            // progress tasks will be updated after journal config manager is setup
            UpdateProgressTask();
            // newly setup day will have its day reset to get yellow progress label on journal menu
            JournalShown();

        }
    }

    /// <summary>
    /// Reassigns the progress tasks.
    /// </summary>
    public void ReassignProgressTasks()
    {
        // Replaces the progress list with a fresh copy of the day's tasks from config, so all
        // progress is lost until UpdateProgressTask runs again.
        if (m_ProgressTasks != null)
            m_ProgressTasks.Clear();
        m_ProgressTasks = RYJournalConfigManager.SharedInstance().GetTaskDetails(m_Day);
    }

    /// <summary>
    /// Forces the update task to clear and inforce the progress of tasks to 100%
    /// </summary>
    public void ForceUpdateTask()
    {
        // Every task with anything left is zeroed and recorded as recently cleared, so the journal
        // treats each one as a fresh clear. Tasks already at 0 are not recorded again.
        for(int i = 0;i <m_ProgressTasks.Count; i++)
        {
            if (m_ProgressTasks[i].COUNT > 0)
            {
                m_ProgressTasks[i].COUNT = 0;
                if (m_RecentlyClearedTask == null)
                    m_RecentlyClearedTask = new List<int>();

                m_RecentlyClearedTask.Add(i);
                m_IsTaskCleared = true;
            }
        }
    }

    #region Task Updater

    /// <summary>
    /// Updates the task progress with the help of player progress from user pref and task list from config manager.
    /// this function will be called whenever journal setup method is called
    /// </summary>
    public void UpdateProgressTask()
    {
        // The next level to play is computed the same way as in CheckJournalDay. Levels below it
        // are treated as cleared.
        int nPlayerLevelProgress = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;

        // Only levels the player has already cleared are replayed, from the day's start level up
        // to the lower of the end level and the last cleared one. For example, start 11, end 20
        // and next level 16 replays levels 11 to 15 and stops at 16.
        for (int j = m_StartLevel; j <= m_EndLevel; j++)
        {
            if (j < nPlayerLevelProgress)
            {
                List<GoalDetail> goals = RYLevelConfig.Instance().GetLevelGoals(j);
                CheckLevelTask(j, goals);
            }
            else
            {
                break;
            }
        }

        // Task types that do not depend on level goals are checked after the level replay, against
        // the current player and chef state.
        CheckNonLevelTask(JournalTaskType.eTravelNewPlace);
        CheckNonLevelTask(JournalTaskType.eDiscoverChefs);
        CheckNonLevelTask(JournalTaskType.eUpgradeChefs);
        CheckIntroductionTask();
    }

    /// <summary>
    /// Determine if the specifed level is available in current progress day
    /// </summary>
    bool IsLevelInDay(int inLevel)
    {
        if (inLevel >= m_StartLevel && inLevel <= m_EndLevel)
            return true;
        else
            return false;
    }

    /// <summary>
    /// check if any level is unlocked when last level of the day have been cleared
    /// used in journal manager to take automatic force user to journal when new journal day is unlocked
    /// </summary>
    public bool IsLastLevelOfDayCrossed(int inLevel)
    {
        // The next level sits directly after the day's end, so a value of end+1 does not count as
        // crossed. With end 20, level 21 gives false and 22 gives true.
        if (inLevel > m_EndLevel + 1)
            return true;
        else 
            return false;
    }

    /// <summary>
    /// Updates the task.
    /// function will subtract the count of the task by given integer
    /// inTaskType task to search from list
    /// inCount count to be subtracted
    /// </summary>
    void UpdateTask(JournalTaskType inTaskType, int inCount)
    {
        // Only the first incomplete task of the given type is reduced, and the loop stops there.
        // Any surplus is dropped rather than passed on. For example, two tasks of one type with
        // counts 5 and 5 and an inCount of 8 leave the first at 0 and the second at 5.
        for (int i = 0; i < m_ProgressTasks.Count; i++)
        {
            if (m_ProgressTasks[i].TASK_TYPE == inTaskType && !m_ProgressTasks[i].IS_COMPLETE)
            {
                // COUNT holds what is still needed, not what has been done. It is clamped at 0
                // below, so a large inCount cannot push it negative.
                m_ProgressTasks[i].COUNT -= inCount;
                if (m_ProgressTasks[i].COUNT <= 0)
                {
                    m_ProgressTasks[i].COUNT = 0;
                    m_ProgressTasks[i].IS_COMPLETE = true;
                    if (m_RecentlyClearedTask == null)
                        m_RecentlyClearedTask = new List<int>();

                    // The stored value is the index into m_ProgressTasks, which is the same id the
                    // getters below take.
                    m_RecentlyClearedTask.Add(i);
                    m_IsTaskCleared = true;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Gets the completed task count.
    /// Retrieves the count of totally cleared tasks.
    /// Helps in calculation of percentage of progress in number of tasks but not in exact count
    /// Does not caclulates on reward count
    /// </summary>
    public int getCompletedTaskCount()
    {
        int count = 0;
        // A progress list that has not been loaded yet counts as 0 completed tasks instead of
        // failing.
        if (m_ProgressTasks != null)
        {
            for (int i = 0; i < m_ProgressTasks.Count; i++)
            {
                if (m_ProgressTasks[i].IS_COMPLETE)
                    count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Gets the inCompleted task count.
    /// Retrieves the count of totally incomplete tasks.
    /// Helps in calculation of percentage of progress in number of tasks but not in exact count
    /// Does not caclulates on reward count
    /// </summary>
    public int getInCompletedTaskCount()
    {
        int count = 0;
        // Same null rule as above. IS_COMPLETE is read here, not COUNT.
        if (m_ProgressTasks != null)
        {
            for (int i = 0; i < m_ProgressTasks.Count; i++)
            {
                if (!m_ProgressTasks[i].IS_COMPLETE)
                    count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Determines whether the entire day is cleared.
	/// Returns ture if all tasks are supposed to be completed 
    /// </summary>
    /// <returns><c>true</c> if is  day cleared; otherwise, <c>false</c>.</returns>
    public bool IsDayCleared()
    {
        bool IsAllTaskCleared = false;
        // A missing day or a day with no tasks is never reported as cleared. The check uses COUNT
        // reaching 0, so tasks zeroed by ForceUpdateTask also count as done.
        if (RYJournalConfigManager.SharedInstance().IsDayPresent(m_Day) && m_ProgressTasks.Count > 0)
        {
            IsAllTaskCleared = true;

            for (int i = 0; i < m_ProgressTasks.Count; i++)
            {
                if (m_ProgressTasks[i].COUNT > 0)
                {
                    IsAllTaskCleared = false;
                    break;
                }
            }
        }
        return IsAllTaskCleared;
    }

    /// <summary>
    /// Checks the level task for all those tasks which only depends on the level goals
    /// inLevel level number of which the tasks will be qualified
    /// inGoals list of goals that will qualify the task from in current level
    /// </summary>
    public void CheckLevelTask(int inLevel, List<GoalDetail> inGoals)
    {
        int countN = 0;
        // Goals are only credited for levels inside the current day's range. A day that is missing
        // from config, or target tasks that have not been loaded, leave progress untouched.
        if (m_TargetTasks != null && RYJournalConfigManager.SharedInstance().IsDayPresent(m_Day) && IsLevelInDay(inLevel))
        {
            // iterating in task list once per level.
            for (int i = 0; i < m_TargetTasks.Count; i++)
            {
                // Each task starts its own tally. With several target tasks of the same type, each
                // one makes its own UpdateTask call, and each call hits the first incomplete task
                // of that type.
                countN = 0;
                switch (m_TargetTasks[i].TASK_TYPE)
                {
                    case JournalTaskType.eStartFantasticKitchen:
                        // This is credited only by level 1, so it qualifies only on a day whose
                        // range includes level 1.
                        if (inLevel == 1)
                        {
                            UpdateTask(JournalTaskType.eStartFantasticKitchen, 1);
                        }
                        break;

                    case JournalTaskType.eLearnCookingBasics:
                        if (inLevel == 1)
                        {
                            UpdateTask(JournalTaskType.eLearnCookingBasics, 1);
                        }
                        break;
                    // Only the recipe goals at the front of the list count, and the scan stops at
                    // the first goal of another type. For example, goals Recipe, Recipe,
                    // Ingredients, Recipe give 2.
                    case JournalTaskType.eRustleUpDishes:
                        // While dummy recipes can be shown, recipe goals are not counted at all.
                        bool AllowedRustleUpDishes = !RYGamePlayer.SharedInstance().CanShowDummyRecipe;
                        if (AllowedRustleUpDishes && inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eRecipe)
                                {
                                    countN++;
                                }
                                else
                                    break;                              // will only add goal count if recipes are added initially
                            }

                            if (countN > 0)
                            {
                                UpdateTask(JournalTaskType.eRustleUpDishes, countN);
                            }
                        }
                        break;

                    // Uses the same leading-recipe rule as eRustleUpDishes. Within that prefix,
                    // only recipes listed in this task's RECIPE_ID are counted.
                    case JournalTaskType.eCookNewRecipe:
                        bool AllowedCookNewRecipe = !RYGamePlayer.SharedInstance().CanShowDummyRecipe;
                        if (AllowedCookNewRecipe && inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eRecipe)
                                {
                                    List<int> recipes = m_TargetTasks[i].RECIPE_ID;
                                    if (recipes != null && recipes.Count > 0 && recipes.Contains(inGoals[j].SubType))
                                    {
                                        countN++;
                                    }
                                }
                                else
                                    break;                              // will only add goal count if recipes are added initially
                            }

                            if (countN > 0)
                            {
                                UpdateTask(JournalTaskType.eCookNewRecipe, countN);
                            }
                        }
                        break;

                    case JournalTaskType.eCollectIngredients:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                // Only ingredient subtypes 1 to 5 inclusive are counted. Subtype 0
                                // is excluded.
                                if (inGoals[j].GOAL_TYPE == GoalType.eIngredients && inGoals[j].SubType != 0 && inGoals[j].SubType <= 5)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eCollectIngredients, countN);
                        }
                        break;
                    case JournalTaskType.eGetCookies:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                // Blueberry jam is excluded here because it has its own task,
                                // eCollectBlueberryJam.
                                if (inGoals[j].GOAL_TYPE == GoalType.eCollectible && inGoals[j].SubType != (int)CollectibleType.eBlueberryJam && ((inGoals[j].SubType == (int)CollectibleType.eCookie) || (inGoals[j].SubType == (int)CollectibleType.eStopWatch) || (inGoals[j].SubType == (int)CollectibleType.eShakeDown) || (inGoals[j].SubType == (int)CollectibleType.eEnergySurge) || (inGoals[j].SubType == (int)CollectibleType.eScoreBooster)))
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eGetCookies, countN);
                        }
                        break;
                    case JournalTaskType.eCatchYummies:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eIngredients && RYGamePlayer.SharedInstance().kItemTypesIngredients.Contains((IngredientsType)inGoals[j].SubType))
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eCatchYummies, countN);
                        }
                        break;
                    case JournalTaskType.eCollectStars:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                // Subtype 6 is counted for this task and is outside the 1 to 5
                                // range used by eCollectIngredients, so one goal never feeds both
                                // tasks.
                                if (inGoals[j].GOAL_TYPE == GoalType.eIngredients && inGoals[j].SubType == 6)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eCollectStars, countN);
                        }
                        break;
                    case JournalTaskType.eHatchEggs:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && inGoals[j].SubType == (int)IngredientBlockers.eEggContainer)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eHatchEggs, countN);
                        }
                        break;
                    case JournalTaskType.eRemoveSpiders:
                        // The list is built fresh on every pass over a task of this type. Only
                        // goals whose blocker subtype is in the list are counted.
                        List<IngredientBlockers> spiders = new List<IngredientBlockers> { IngredientBlockers.eGreenPot, IngredientBlockers.eRedPot, IngredientBlockers.eYellowPot, IngredientBlockers.eBrownPot, IngredientBlockers.ePinkPot };
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && spiders.Contains((IngredientBlockers)inGoals[j].SubType))
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eRemoveSpiders, countN);
                        }
                        break;
                    case JournalTaskType.eRatControl:
                        List<IngredientBlockers> rats = new List<IngredientBlockers> { IngredientBlockers.eSelfSameColorEater, IngredientBlockers.eColorEater };
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && rats.Contains((IngredientBlockers)inGoals[j].SubType))
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eRatControl, countN);
                        }
                        break;
                    case JournalTaskType.eCollectPumpkins:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && inGoals[j].SubType == (int)IngredientBlockers.ePumpkins)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eCollectPumpkins, countN);
                        }
                        break;
                    case JournalTaskType.ePackChocolates:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && inGoals[j].SubType == (int)IngredientBlockers.eCollectible)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.ePackChocolates, countN);
                        }
                        break;
                    case JournalTaskType.eRemoveChocolateMonsters:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && inGoals[j].SubType == (int)IngredientBlockers.eChocolateMonster)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eRemoveChocolateMonsters, countN);
                        }
                        break;
                    case JournalTaskType.eCollectCrabs:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && inGoals[j].SubType == (int)IngredientBlockers.eCrabCookie)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eCollectCrabs, countN);
                        }
                        break;
                    case JournalTaskType.eCollectBlueberryJam:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eCollectible && inGoals[j].SubType == (int)CollectibleType.eBlueberryJam)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eCollectBlueberryJam, countN);
                        }
                        break;
                    case JournalTaskType.eTableClothCollection:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                // Only the four listed collectible subtypes count. Other
                                // collectible goals are ignored.
                                if (inGoals[j].GOAL_TYPE == GoalType.eCollectible)
                                {
                                    if (inGoals[j].SubType == (int)CollectibleType.eCorn || inGoals[j].SubType == (int)CollectibleType.ePepper || inGoals[j].SubType == (int)CollectibleType.eLettuce || inGoals[j].SubType == (int)CollectibleType.eOnion)
                                    {
                                        countN += inGoals[j].COUNT;
                                    }
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eTableClothCollection, countN);
                        }
                        break;
                    case JournalTaskType.eHoneyJar:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && inGoals[j].SubType == (int)CollectibleType.eHoneyJar)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eHoneyJar, countN);
                        }
                        break;
                    case JournalTaskType.eCollectPizzaSlices:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && inGoals[j].SubType == (int)CollectibleType.ePizzaCutter)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eCollectPizzaSlices, countN);
                        }
                        break;
                    case JournalTaskType.eFillGroceryBaskets:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && inGoals[j].SubType == (int)IngredientBlockers.eGroceryBasket)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eFillGroceryBaskets, countN);
                        }
                        break;
                    case JournalTaskType.eCollectIcePops:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eHiddenObject)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eCollectIcePops, countN);
                        }
                        break;
                    // This gives at most 1, and only when every goal of the level is one of the
                    // listed blockers. The scan stops at the first goal that is not listed, so
                    // countN then falls short of inGoals.Count.
                    case JournalTaskType.eCleanUpKitchen:
                        List<IngredientBlockers> removablePipeBlockers = new List<IngredientBlockers> { IngredientBlockers.eGarabage, IngredientBlockers.eWaterSink4, IngredientBlockers.eDesert, IngredientBlockers.eGarden, IngredientBlockers.eCharcoal };
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && removablePipeBlockers.Contains((IngredientBlockers)inGoals[j].SubType))
                                {
                                    countN++;

                                }
                                else
                                    break;
                            }
                        }
                        // An empty goal list leaves countN at 0, which equals Count, so it also
                        // counts here.
                        if (inGoals != null && countN == inGoals.Count)
                        {
                            UpdateTask(JournalTaskType.eCleanUpKitchen, 1);
                        }
                        break;
                    case JournalTaskType.eCupcakeTower:
                        // Every counter blocker variant listed here adds its full goal count to
                        // this task.
                        List<IngredientBlockers> scoopersAndNSquares = new List<IngredientBlockers> { IngredientBlockers.eStagnantCounterBlocker, IngredientBlockers.eNormalCounterBlocker, IngredientBlockers.eMovingCounterBlocker, IngredientBlockers.eColorMovingCounterBlocker, IngredientBlockers.eColorNormalCounterBlocker, IngredientBlockers.eColorStagnantCounterBlocker };
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && scoopersAndNSquares.Contains((IngredientBlockers)inGoals[j].SubType))
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eCupcakeTower, countN);
                        }
                        break;
                    case JournalTaskType.eDonutsCollection:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && inGoals[j].SubType == (int)IngredientBlockers.eDonuts)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eDonutsCollection, countN);
                        }
                        break;
                    case JournalTaskType.eWobblyJellyCollection:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && inGoals[j].SubType == (int)IngredientBlockers.eWobblyJelly)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eWobblyJellyCollection, countN);
                        }
                        break;
                    case JournalTaskType.eJamJarCollection:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers)
                                {
                                    if (inGoals[j].SubType == (int)IngredientBlockers.eBlueberryJam ||
                                                     inGoals[j].SubType == (int)IngredientBlockers.eStrawberryJam)
                                    {
                                        countN += inGoals[j].COUNT;
                                    }
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eJamJarCollection, countN);
                        }
                        break;
                    case JournalTaskType.eGroceryBagCollection:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                // The same grocery basket goals also feed eFillGroceryBaskets, so
                                // a level containing them advances both task types.
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && inGoals[j].SubType == (int)IngredientBlockers.eGroceryBasket)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eGroceryBagCollection, countN);
                        }
                        break;
                    case JournalTaskType.eCollectToaster:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && inGoals[j].SubType == (int)IngredientBlockers.eToaster)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eCollectToaster, countN);
                        }
                        break;
                    case JournalTaskType.eMussleCollection:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && inGoals[j].SubType == (int)IngredientBlockers.eMussles)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eMussleCollection, countN);
                        }
                        break;
                    case JournalTaskType.eIcingFlower:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && inGoals[j].SubType == (int)IngredientBlockers.eIcingFlower)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eIcingFlower, countN);
                        }
                        break;
                    case JournalTaskType.eCarrotCollection:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && inGoals[j].SubType == (int)IngredientBlockers.eCarrot)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eCarrotCollection, countN);
                        }
                        break;
                    case JournalTaskType.eCollectPopcorn:
                        if (inGoals != null)
                        {
                            for (int j = 0; j < inGoals.Count; j++)
                            {
                                if (inGoals[j].GOAL_TYPE == GoalType.eBlockers && inGoals[j].SubType == (int)IngredientBlockers.ePopcorn)
                                {
                                    countN += inGoals[j].COUNT;
                                }
                            }
                        }
                        if (countN > 0)
                        {
                            UpdateTask(JournalTaskType.eCollectPopcorn, countN);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Checks the level task for all those tasks which does not depends on the progress of levels.
    /// inTaskType the kind of task to be qualified.
    /// </summary>

    public void CheckNonLevelTask(JournalTaskType inTaskType)
    {
        if (RYJournalConfigManager.SharedInstance().IsDayPresent(m_Day) == true)
        {
            // This is called once per task type. Every target task of that type that qualifies
            // makes its own UpdateTask call against the first incomplete progress task of the
            // type.
            for (int i = 0; i < m_TargetTasks.Count; i++)
            {
                if (m_TargetTasks[i].TASK_TYPE == inTaskType)
                {
                    switch (m_TargetTasks[i].TASK_TYPE)
                    {
                        case JournalTaskType.eTravelNewPlace:
                            // The next playable level is compared, so the task qualifies as soon
                            // as the required level is reached, not when it is cleared.
                            int getNewLevelProgress = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
                            int getNeedLevelToUpgrade = m_TargetTasks[i].LEVEL_NUMBER;
                            if (getNewLevelProgress >= getNeedLevelToUpgrade)
                            {
                                UpdateTask(JournalTaskType.eTravelNewPlace, 1);
                            }
                            break;

                        case JournalTaskType.eDiscoverChefs:
                            int getNewChefId = m_TargetTasks[i].CHEF_ID;
                            if (RYChefDetailManager.SharedInstance().IsCharacterUnlocked(getNewChefId) == true)
                            {
                                UpdateTask(JournalTaskType.eDiscoverChefs, 1);
                            }
                            break;

                        case JournalTaskType.eUpgradeChefs:
                            int getChefId = m_TargetTasks[i].CHEF_ID;
                            int getEvolveLevel = m_TargetTasks[i].EVOLVE_LEVEL;
                            int getUpgradeLevel = m_TargetTasks[i].UPGRADE_LEVEL;

                            int getUserEvolveLevel = RYUserConfigManager.SharedInstance().GetChefEvolveLevel((ChefType)getChefId);
                            int getUserUpgradeLevel = RYUserConfigManager.SharedInstance().GetChefUpgradeLevel((ChefType)getChefId);

                            //if level match or level is higher than the required 
                            if (getUserEvolveLevel > getEvolveLevel || (getUserEvolveLevel == getEvolveLevel && getUserUpgradeLevel >= getUpgradeLevel))
                            {
                                UpdateTask(JournalTaskType.eUpgradeChefs, 1);
                            }
                            break;

                        default:
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks the introduction task which will qualify for task when introduction of any hazard must be shown
    /// </summary>
    public void CheckIntroductionTask()
    {
        if (RYJournalConfigManager.SharedInstance().IsDayPresent(m_Day) == true)
        {
            // This uses the cleared count without the +1 used elsewhere, so the task needs
            // LEVEL_NUMBER itself to be cleared. For LEVEL_NUMBER 15 it qualifies once 15 levels
            // are cleared, while eTravelNewPlace with the same number qualifies once 14 are
            // cleared.
            int nUserProgression = RYUserConfigManager.SharedInstance().LevelProgress.Count;
            int levelToQualify = 0;

            for (int i = 0; i < m_TargetTasks.Count; i++)
            {
                levelToQualify=m_TargetTasks[i].LEVEL_NUMBER;

                switch (m_TargetTasks[i].TASK_TYPE)
                {
                    case JournalTaskType.eRatIntroduction:
                        if (nUserProgression >= levelToQualify)
                        {
                            UpdateTask(JournalTaskType.eRatIntroduction, 1);
                        }
                        break;

                    case JournalTaskType.eMonsterIntroduction:
                        if (nUserProgression >= levelToQualify)
                        {
                            UpdateTask(JournalTaskType.eMonsterIntroduction, 1);
                        }
                        break;

                    case JournalTaskType.eTomatoPlantIntro:
                        if (nUserProgression >= levelToQualify)
                        {
                            UpdateTask(JournalTaskType.eTomatoPlantIntro, 1);
                        }
                        break;

                    case JournalTaskType.eMagicIngredientsIntro:
                        if (nUserProgression >= levelToQualify)
                        {
                            UpdateTask(JournalTaskType.eMagicIngredientsIntro, 1);
                        }
                        break;

                    case JournalTaskType.ePotalsIntro:
                        if (nUserProgression >= levelToQualify)
                        {
                            UpdateTask(JournalTaskType.ePotalsIntro, 1);
                        }
                        break;

                    case JournalTaskType.eBreadToasterIntro:
                        if (nUserProgression >= levelToQualify)
                        {
                            UpdateTask(JournalTaskType.eBreadToasterIntro, 1);
                        }
                        break;

                    case JournalTaskType.ePopcornMachineIntro:
                        if (nUserProgression >= levelToQualify)
                        {
                            UpdateTask(JournalTaskType.ePopcornMachineIntro, 1);
                        }
                        break;

                    default:
                        break;
                }
            }
        }
    }

    #endregion

    #region For Journal
    /// <summary>
    /// Journals the shown.
    /// called when journal is shown
    /// clears out all those tasks which were updated when gameplay qualifies a task.
    /// </summary>
    public void JournalShown()
    {
        // After this call RECENTLY_CLEARED_TASK returns null until the next task clears, so
        // readers must handle null as well as an empty list.
        m_IsTaskCleared = false;

        if (m_RecentlyClearedTask != null)
        {
            m_RecentlyClearedTask.Clear();
        }
        m_RecentlyClearedTask = null;
    }

    /// <summary>
    /// Gets the type of the task.
    /// returns task type based on the provided id
    /// </summary>
    public JournalTaskType GetTaskType(int inId)
    {
        return m_TargetTasks[inId].TASK_TYPE;
    }

    /// <summary>
    /// Determines whether new journal task by the specified inId.
    /// returns true if the task is newly added
    /// </summary>
    public bool isNewJournalTask(int inId)
    {
        return m_TargetTasks[inId].IS_NEW_JOURNAL_TASK;
    }

    /// <summary>
    /// Gets the task description.
    /// returns string key to for task description.
    /// </summary>
    public string GetTaskDescription(int inId)
    {
        return m_TargetTasks[inId].DESCRIPTION_KEY;
    }

    /// <summary>
    /// Gets the task target count
    /// returns task completion count.
    /// </summary>
    public string GetTaskTargetCount(int inId)
    {
        // This returns the configured total from the target list, not what remains.
        return m_TargetTasks[inId].COUNT.ToString();
    }

    /// <summary>
    /// Gets the task progress count.
    /// returns task progression count.
    /// </summary>
    public string GetTaskProgressCount(int inId)
    {
        // Progress is the configured count minus what is still needed. For example, a target of 10
        // with 4 left gives "6".
        return (m_TargetTasks[inId].COUNT - m_ProgressTasks[inId].COUNT).ToString();
    }

    /// <summary>
    /// Gets the chef identifier.
    /// returns id of the chef if the task is qualifiable for any chef and shows on the lock icon.
    /// </summary>
    public int GetChefId(int inId)
    {
        return m_TargetTasks[inId].CHEF_ID;
    }

    /// <summary>
    /// Gets the recipe identifier.
    /// returns the recipe ids if any.
    /// </summary>
    public List<int> GetRecipeId(int inId)
    {
        return m_TargetTasks[inId].RECIPE_ID;
    }

    /// <summary>
    /// returns the world unlock level number in which the task unlocks the world.
    /// </summary>
    /// <returns>The world unlock level.</returns>
    /// <param name="inId">In identifier.</param>
    public int GetWorldUnlockLevel(int inId)
    {
        return m_TargetTasks[inId].LEVEL_NUMBER;
    }

    /// <summary>
    /// Determines whether if the task is cleared.
    /// returns true if task is completed
    /// </summary>
    public bool IsTaskCleared(int inId)
    {
        bool isComplete = false;
        // This tests COUNT only, so a task zeroed by ForceUpdateTask reads as cleared.
        if (m_ProgressTasks[inId].COUNT == 0)
            isComplete = true;
        return isComplete;
    }

    /// <summary>
    /// Determines whether the specified can show journal.
    /// Returns tru when first day is over , so journal can be activated for the player.
    /// </summary>
    public bool CanShowJournal()
    {
        bool canShow = false;
        // Only day 1's end level is checked, not the current day's. For example, if day 1 ends at
        // level 10, clearing 10 levels makes the next level 11, which is greater than 10, so the
        // journal can show.
        int day = 1;//Normally the first day
			int nPlayerLevelProgress = RYUserConfigManager.SharedInstance ().LevelProgress.Count + 1;
        int endLevelNoOfDay = RYJournalConfigManager.SharedInstance().GetEndLevelNumber(day);
        // The current m_Day must also exist in config, so after running past the last day this
        // returns false.
        if (RYJournalConfigManager.SharedInstance().IsDayPresent(m_Day) && nPlayerLevelProgress > endLevelNoOfDay)
        {
            canShow = true;
        }
        return canShow;
    }

	/// <summary>
	/// Checks if dish is new.
	/// </summary>
	/// <param name="inRecipeId">In recipe identifier.</param>
    public void CheckIfDishIsNew(int inRecipeId)
    {
        int replayCount = RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
        // Only a level's first play can mark a dish as new; replays leave the flags as they are.
        if (replayCount < 1)
        {
            for (int i = 0; i < m_TargetTasks.Count; i++)
            {
                // The flags are reset for each eCookNewRecipe task that does not list the recipe,
                // until one that does sets them and ends the loop. If the day has no such task,
                // the flags keep their previous values.
                if (m_TargetTasks[i].TASK_TYPE == JournalTaskType.eCookNewRecipe)
                {
                    List<int> recipes = m_TargetTasks[i].RECIPE_ID;
                    if (recipes != null && recipes.Count > 0 && recipes.Contains(inRecipeId))
                    {
                        m_NewDishCooked = true;
                        m_NewDishAvailable = true;
                        break;
                    }
                    else
                    {
                        m_NewDishCooked = false;
                        m_NewDishAvailable = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Journals the setup.
    /// Called to setup journal,
    /// isForceSetup will forcefully setup journal for the first day for the player
    /// Journal manager will request day tasks from config and will try to setup it.
    /// </summary>
    public void JournalSetup(bool isForceSetup = false)
    {
        if (RYConfigManager.SharedInstance().IsJournalEnabled())
        {
            if (!isForceSetup)
            {
                // On first open, or when forced, the stored day is set to 1 and the check path
                // then moves it forward. A player far ahead therefore lands on the day that
                // contains their next level, not on day 1.
                if (RYUserConfigManager.SharedInstance().ChefJournalOpenFirstTime() == true)
                {
                    RYUserConfigManager.SharedInstance().SetChefJournalDay(1);
                    SharedInstance().SetJournalDay(true);
                }
                else
                {
                    SharedInstance().SetJournalDay();
                }
            }
            else
            {
                RYUserConfigManager.SharedInstance().SetChefJournalDay(1);
                SharedInstance().SetJournalDay(true);
            }
        }
    }
    #endregion

    public bool IsTaskInDayInCompleted(JournalTaskType inTaskType)
    {
        bool taskIsPresent = false;

        // The last matching entry decides the result. The result is false when no task of this
        // type exists in the day.
        for(int i=0;i <m_ProgressTasks.Count;i++)
        {
            if (m_ProgressTasks[i].TASK_TYPE == inTaskType)
                taskIsPresent=m_ProgressTasks[i].IS_COMPLETE == false;
        }
        return taskIsPresent;
    }
}
