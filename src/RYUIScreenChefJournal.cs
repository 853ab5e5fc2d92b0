/*
 * Builds the journal view from RYJournalManager and the user config whenever UpdateDetails runs,
 * and rebuilds it in place after a claim. ShowDay destroys the previous rows, creates one row per
 * task of the current day from a template, shows the day-complete panel when every task is
 * cleared, and then reports the journal as shown. A claim moves the kept stars into the star
 * balance, zeroes them and writes the next day to user config before telling the journal manager,
 * saving and redrawing. Backing out of a journal that was opened automatically clears that flag
 * and resumes the level map's pop-up chain.
 */
using System.Collections.Generic;
using Remy;
using Remy.UserInterface;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chef journal: the day's tasks with their progress. Once every task of the day is cleared, the stars the journal
/// kept from the day's levels are claimed and the next day begins.
/// </summary>
public class RYUIScreenChefJournal : RYUserInterface
{
    #region VARIABLES

    /// <summary>
    /// Rows are copies of this template, activated one by one, so the template itself can stay
    /// hidden.
    /// </summary>
    [SerializeField] GameObject mTaskTemplate;
    [SerializeField] Transform mTaskParent;
    [SerializeField] TextMeshProUGUI mTitleText, mDayText, mStarsText;
    [SerializeField] GameObject mDayCompletePanel;
    [SerializeField] TextMeshProUGUI mDayCompleteText;

    /// <summary>
    /// Tracked so that each ShowDay destroys the rows of the previous drawing.
    /// </summary>
    private readonly List<GameObject> mTaskRows = new List<GameObject>();

    #endregion

    #region SETUP

    public override void UpdateDetails(object data)
    {
        mTitleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("journal_title");
        ShowDay();
        base.UpdateDetails(data);
    }

    void ShowDay()
    {
        foreach (GameObject row in mTaskRows)
        {
            Destroy(row);
        }
        mTaskRows.Clear();

        RYJournalManager journal = RYJournalManager.SharedInstance();
        int day = journal.JOURNAL_DAY;
        mDayText.text = RYLocalizationManager.SharedInstance().getLocalizedString("journal_day") + " " + day;
        // The "journal_stars" string is a format whose {0} receives the stars kept so far.
        mStarsText.text = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("journal_stars"), RYUserConfigManager.SharedInstance().GetChefJournalStar());
        // Task indexes run from 0 to taskCount - 1. A count of zero leaves the list empty.
        int taskCount = RYJournalConfigManager.SharedInstance().GetNumberOfTasks(day);
        for (int i = 0; i < taskCount; i++)
        {
            mTaskRows.Add(CreateTaskRow(i));
        }
        bool dayCleared = journal.IsDayCleared();
        mDayCompletePanel.SetActive(dayCleared);
        if (dayCleared)
        {
            mDayCompleteText.text = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("journal_day_complete"), day, RYUserConfigManager.SharedInstance().GetChefJournalStar());
        }
        // Called on every redraw, including the one after a claim.
        journal.JournalShown();
    }

    GameObject CreateTaskRow(int inTask)
    {
        RYJournalManager journal = RYJournalManager.SharedInstance();
        GameObject row = Instantiate(mTaskTemplate, mTaskParent);
        row.SetActive(true);
        // Find looks up children by name; a template missing any of these children throws here.
        row.transform.Find("TaskText").GetComponent<TextMeshProUGUI>().text = RYLocalizationManager.SharedInstance().getLocalizedString(journal.GetTaskDescription(inTask));
        row.transform.Find("ProgressText").GetComponent<TextMeshProUGUI>().text = journal.GetTaskProgressCount(inTask) + "/" + journal.GetTaskTargetCount(inTask);
        row.transform.Find("Done").gameObject.SetActive(journal.IsTaskCleared(inTask));
        row.transform.Find("New").gameObject.SetActive(journal.isNewJournalTask(inTask));
        row.transform.Find("Icon").GetComponent<Image>().sprite = GetTaskSprite(inTask);
        return row;
    }

    Sprite GetTaskSprite(int inTask)
    {
        RYJournalManager journal = RYJournalManager.SharedInstance();
        JournalTaskType taskType = journal.GetTaskType(inTask);
        switch (taskType)
        {
            case JournalTaskType.eDiscoverChefs:
            case JournalTaskType.eUpgradeChefs:
                // Both chef task types share the upgrade sprite, looked up by the task's chef id
                // cast to ChefType.
                return RYCellDisplayManager.SharedInstance().getChefUpgradeSprite((ChefType)journal.GetChefId(inTask));
            case JournalTaskType.eCookNewRecipe:
                return RYCellDisplayManager.SharedInstance().getCookNewRecipeSprite(journal.GetRecipeId(inTask), taskType);
            case JournalTaskType.eTravelNewPlace:
                return RYCellDisplayManager.SharedInstance().getWorldUnlockSprite(journal.GetWorldUnlockLevel(inTask));
            default:
                // Every other task type falls back to one general sprite per type.
                return RYCellDisplayManager.SharedInstance().getJournalTaskSpriteinGeneral(taskType);
        }
    }

    #endregion

    #region DAY COMPLETE

    /// <summary>
    /// Credits the stars the journal kept and moves on to the next day.
    /// </summary>
    public void OnClickClaimDay()
    {
        RYJournalManager journal = RYJournalManager.SharedInstance();
        // A tap before the day is cleared does nothing, so stars cannot be claimed early.
        if (!journal.IsDayCleared())
        {
            return;
        }
        int stars = RYUserConfigManager.SharedInstance().GetChefJournalStar();
        // For example, a balance of 120 stars with 15 kept becomes 135, and the kept count is then
        // set to 0.
        RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eStars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars) + stars, true);
        RYUserConfigManager.SharedInstance().SetChefJournalStar(0);
        RYUserConfigManager.SharedInstance().SetChefJournalDay(journal.JOURNAL_DAY + 1);
        journal.SetJournalDay(true);
        // A single save after every change, followed by a redraw of the new day.
        RYUserConfigManager.SharedInstance().SaveUpdatedUserData();
        ShowDay();
    }

    #endregion

    #region OVERRIDES

    public override void OnBackButtonClick()
    {
        RYJournalManager journal = RYJournalManager.SharedInstance();
        if (journal.JOURNAL_AUTO_OPENED)
        {
            // Reset first, so a later manual opening does not resume the map chain again.
            journal.JOURNAL_AUTO_OPENED = false;
            RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.LevelMap).GetComponent<RYLevelMapScreen>().PrePointerChecks();
        }
        base.OnBackButtonClick();
    }

    #endregion
}
