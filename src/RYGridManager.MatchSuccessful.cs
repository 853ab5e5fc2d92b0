/*
 * Handles a confirmed chain match on the grid and holds the helpers that place spawned blockers.
 * matchSuccessful works out the spider and mussels adjacency flags, updates tutorial state, resets
 * the per-move timers and permission flags, gathers the sticks next to the chain, and then starts
 * scoring, overlay, chop animation and sound. It reads m_matchedCells throughout and assumes the
 * list holds at least one cell. getCellToSpawnColorEater and getCellToSpillOilSpill share one
 * search: a start strategy taken from the player behaviour type, then strategies 0 to 3 tried in
 * turn until a cell is found. The swapper helpers read the current swapper ring's GameObject to
 * decide whether it can be deselected and to put its first ingredient back in its grid slot.
 */
#region

using System;
using System.Collections.Generic;
using DG.Tweening;
using OnePlayer;
using Remy;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

#endregion

public partial class RYGridManager : MonoBehaviour
{
    /// <summary>
    /// Runs once per accepted chain. m_matchedCells must be non-empty, because element 0 and the
    /// last element are read without a guard. The order matters: adjacency flags and tutorial
    /// checks read the grid before userMadeAMove, scoring and the chop animation change it.
    /// </summary>
    public void matchSuccessful()
    {
        // Records whether a tutorial was on screen at the moment of release, before the tutorial
        // calls further down can change TUTORIAL_IN_VIEW.
        this.mTutorialInViewWhenPointerUp = RYTutorialManager.SharedInstance().TUTORIAL_IN_VIEW;

        // The spider flag is OR-accumulated over every matched cell and each of its neighbours. It
        // becomes true if any unblocked neighbour holds a colour-specific blocker that the matched
        // ingredient is not valid for. It starts false so one bad pair is enough to set it.
        if (this.IsAnyOfTheAdjcentCellsAreSpider())
        {
            this.m_adjcentWrongMatchForSpider = false;
            for (int i = 0; i < this.m_matchedCells.Count; i++)
            {
                List<RYCell> adjcent_cells = this.getAdjacentCells(this.m_matchedCells[i]);
                for (int j = 0; j < adjcent_cells.Count; j++)
                {
                    // A neighbour counts as touched only when no stick sits between the two cells,
                    // or the stick's STRENGTH is zero or below.
                    RYStickUnit stick = this.getInBetweenStick(this.m_matchedCells[i], adjcent_cells[j]);
                    if (stick == null || stick.STRENGTH <= 0)
                    {
                        if (RYGamePlayer.SharedInstance().IsColorSpecificBlocker(adjcent_cells[j].CELL_BLOCKER))
                        {
                            this.m_adjcentWrongMatchForSpider |=
                                !RYGamePlayer.SharedInstance().isBlockerDestructionIsValidForColoredBlocker(
                                    this.m_matchedCells[i].CELL_INDEX, adjcent_cells[j].CELL_BLOCKER);
                        }
                    }
                }
            }
        }
        else
        {
            this.m_adjcentWrongMatchForSpider = false;
        }
        // The mussels flag starts true and is cleared when an unblocked neighbour is a mussel with
        // BLOCKER_STRENGTH of 2 or more. In that case the consecutive-away counter resets to 0. If
        // mussels are adjacent but none qualifies, the counter is left unchanged for this move.
        this.m_adjecentWrongMatchForMussels = true;
        if (this.IsAnyOfTheAdjcentCellsAreMussels())
        {
            for (int i = 0; i < this.m_matchedCells.Count; i++)
            {
                List<RYCell> adjcent_cells = this.getAdjacentCells(this.m_matchedCells[i]);
                for (int j = 0; j < adjcent_cells.Count; j++)
                {
                    RYStickUnit stick = this.getInBetweenStick(this.m_matchedCells[i], adjcent_cells[j]);
                    if (stick == null || stick.STRENGTH <= 0)
                    {
                        if (adjcent_cells[j].CELL_BLOCKER == IngredientBlockers.eMussels &&
                            adjcent_cells[j].BLOCKER_STRENGTH >= 2)
                        {
                            this.m_adjecentWrongMatchForMussels = false;
                            this.m_consecutiveMovesMadeAwayFromMussels = 0;
                            // This break leaves only the inner neighbour loop, so later matched
                            // cells are still scanned. Because the flag only ever goes from true
                            // to false here, the extra passes can reset the counter again but
                            // cannot change the result.
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            this.m_adjecentWrongMatchForMussels = true;
            // No adjacent mussels at all counts as one more move made away from them.
            this.m_consecutiveMovesMadeAwayFromMussels++;
        }

        // Walks every grid cell. It clears the affected-cell data left from the previous move, and
        // for colour-specific blockers, crates, stationary eggs, baskets, crabs and crab crates it
        // sets the sorting order to 12.
        for (int i = 0; i < this.m_GridRowCount; i++)
        {
            for (int j = 0; j < this.m_GridColumnCount; j++)
            {
                this.m_cells[i, j].clearAffectedCells();

                if (RYGamePlayer.SharedInstance().IsColorSpecificBlocker(this.m_cells[i, j].CELL_BLOCKER) ||
                    this.m_cells[i, j].CELL_TYPE == CellTypes.eCrate ||
                    this.m_cells[i, j].CELL_BLOCKER == IngredientBlockers.eStationaryChickenEgg ||
                    this.m_cells[i, j].CELL_TYPE == CellTypes.eBasket ||
                    this.m_cells[i, j].CELL_TYPE == CellTypes.eCrab ||
                    this.m_cells[i, j].CELL_TYPE == CellTypes.eCrabCrate)
                {
                    this.m_cells[i, j].changeSortingOrder(12);
                }
            }
        }
        // Counts up on every match. The counter is reset elsewhere.
        this.m_consecutiveMovesMadeWithoutFungusRemoval++;
        RYGamePlayer.SharedInstance().storeMatchedCellsDetails(this.m_matchedCells);
        this.m_recipeCompleted = false;
        GameSceneManager.SharedInstance().RUNNING_GRID_ANIMATION = true;
        // Passes the chain length to the player state before userMadeAMove and the scoring calls
        // below use it.
        RYGamePlayer.SharedInstance().setCurrentMathLength(this.m_matchedCells.Count);
        bool isGoalRecipe = false;
        List<GoalDetail> goalDetails = RYGamePlayer.SharedInstance().GOAL_DETAILS;
        this.mBoosterSelectionManager.StopAllBoosterSelections();
        // isGoalRecipe becomes true only when some goal of type eRecipe still has a COUNT above 0.
        for (int i = 0; i < goalDetails.Count; i++)
        {
            if (goalDetails[i].GOAL_TYPE == GoalType.eRecipe && goalDetails[i].COUNT > 0)
            {
                isGoalRecipe = true;
                break;
            }
        }

        // mTutorialWaitTime is set to mWaitTimeForTutorials in three cases: level 2 with a live
        // recipe goal, level 2 without one when the chain is veggies, and level 3 when the chain
        // is fruits. In all other cases the value is left as it was.
        if (RYGamePlayer.SharedInstance().CURRENT_LEVEL == 2 && isGoalRecipe)
        {
            this.mTutorialWaitTime = this.mWaitTimeForTutorials;
        }
        else if (RYGamePlayer.SharedInstance().CURRENT_LEVEL == 2 && !isGoalRecipe &&
                 this.m_matchedCells[0].CELL_INDEX == IngredientsType.eVeggies)
        {
            this.mTutorialWaitTime = this.mWaitTimeForTutorials;
        }
        else if (RYGamePlayer.SharedInstance().CURRENT_LEVEL == 3 &&
                 this.m_matchedCells[0].CELL_INDEX == IngredientsType.eFruits)
        {
            this.mTutorialWaitTime = this.mWaitTimeForTutorials;
        }
        // The first tutorial pass decides whether the current tutorial counts as executed by this
        // match. An invalid-ingredient tutorial is completed only by a veggie chain; any other
        // chain shakes the dialogue instead. A colour-type tutorial completes only when
        // canCloseIngredientsColorTutorial agrees. All other types complete at once, except ID
        // 350, which completes through a coroutine.
        if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null && RYTutorialManager.SharedInstance().HAS_NEXT_TUTORIAL)
        {
            RYTutorialDetail tutorialInfo = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;

            // The chef is set to the happy tutorial animation only when no chef entry is pending.
            if (!RYTutorialManager.SharedInstance().SHOULD_PLAY_CHEF_ENTRY)
            {
                TutorialUIRelatedData data =
                    new TutorialUIRelatedData(TutorialScreenCommand.eAnimateChef, new List<object> {ChefAnimationStatus.eTutHappy, false});
                RYUserInterfaceManager.SharedInstance().mTutorials.UpdateDetails(data);
            }
            if (tutorialInfo.TUTORIAL_TYPE == TutorialType.eInvalidIngredientTutorial)
            {
                if (this.m_matchedCells[0].CELL_INDEX != IngredientsType.eVeggies)
                {
                    TutorialUIRelatedData data =
                        new TutorialUIRelatedData(TutorialScreenCommand.eShakeDialogue, null);
                    RYUserInterfaceManager.SharedInstance().mTutorials.UpdateDetails(data);
                }
                else
                {
                    RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
                }
            }
            else if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null &&
                     RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_TYPE !=
                     TutorialType.eIngredientColorType)
            {
                if (tutorialInfo.TUTORIAL_ID == 350)
                {
                    this.StartCoroutine(this.delayedTriggerTutorialComplete());
                }
                else
                {
                    RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
                }
            }
            else if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null &&
                     RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_TYPE ==
                     TutorialType.eIngredientColorType && this.canCloseIngredientsColorTutorial())
            {
                RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
            }
        }
        else if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null &&
                 RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_TYPE != TutorialType.eIngredientColorType)
        {
            RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
        }
        else if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null &&
                 RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_TYPE ==
                 TutorialType.eIngredientColorType && this.canCloseIngredientsColorTutorial())
        {
            RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
        }

        // The second pass runs after the completion calls above, so CURRENT_TUTORIAL may now be
        // the next tutorial. This pass decides whether that tutorial is displayed now, after a
        // delay, or not at all.
        if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null && RYTutorialManager.SharedInstance().HAS_NEXT_TUTORIAL)
        {
            RYTutorialDetail tutorialInfo = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;

            if (tutorialInfo.TUTORIAL_TYPE == TutorialType.eIngredientTutorial ||
                tutorialInfo.TUTORIAL_TYPE == TutorialType.eGamePlay ||
                tutorialInfo.TUTORIAL_TYPE == TutorialType.eGoalTutorial)
            {
                // IDs 346 and 354 wait about 3.54 s and 4 s. IDs 502, 505, 509 and 512 wait 2 s.
                // Every other ingredient, gameplay or goal tutorial is displayed at once.
                if (tutorialInfo.TUTORIAL_ID == 346)
                {
                    this.StartCoroutine(this.delayedTutorialCall(3.54159f));
                }
                else if (tutorialInfo.TUTORIAL_ID == 354)
                {
                    this.StartCoroutine(this.delayedTutorialCall(4.0f));
                }
                //delaying the first instruction tutorial by 2 secs
                else if (tutorialInfo.TUTORIAL_ID == 502 || tutorialInfo.TUTORIAL_ID == 505 ||
                         tutorialInfo.TUTORIAL_ID == 509 || tutorialInfo.TUTORIAL_ID == 512)
                {
                    this.StartCoroutine(this.delayedTutorialCall(2.0f));
                }
                else
                {
                    RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                }
            }
            else if (tutorialInfo.TUTORIAL_TYPE == TutorialType.eInvalidIngredientTutorial)
            {
                // invalidTutorialShown keeps the invalid-ingredient tutorial from being shown more
                // than once, and it is shown only for a chain that is not veggies.
                if (this.m_matchedCells[0].CELL_INDEX != IngredientsType.eVeggies && !this.invalidTutorialShown)
                {
                    this.invalidTutorialShown = true;
                    RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                }
            }
            else if (tutorialInfo.TUTORIAL_TYPE == TutorialType.eIngredientColorType)
            {
                // Both branches of the ternary give eVeggies, so the target ingredient is veggies
                // at any level.
                IngredientsType colorlevel2ing = RYGamePlayer.SharedInstance().CURRENT_LEVEL == 2 ? IngredientsType.eVeggies : IngredientsType.eVeggies;
                if (this.m_matchedCells[0].CELL_INDEX != colorlevel2ing)
                {
                    bool displayColorTutorial = false;
                    bool foundAsApossibleMatchOfLessThan3 = false;
                    // The colour tutorial is displayed only when the chain was not veggies and the
                    // bot can still find a veggie match of 3 or more cells. For example, if
                    // possible veggie matches have sizes 2 and 4, the size-4 match sets the flag.
                    // With sizes 2 and 2 nothing is shown.
                    List<List<RYCell>> allpossibleMatches = RYBOT.SharedInstance().getAllPossibleMatches(colorlevel2ing);
                    if (allpossibleMatches != null)
                    {
                        for (int i = 0; i < allpossibleMatches.Count; i++)
                        {
                            List<RYCell> cells = allpossibleMatches[i];
                            if (cells != null && cells.Count > 2)
                            {
                                foundAsApossibleMatchOfLessThan3 = true;
                                break;
                            }
                        }
                    }

                    if (foundAsApossibleMatchOfLessThan3)
                    {
                        displayColorTutorial = true;
                    }

                    if (displayColorTutorial == true)
                    {
                        // Skips the display if a colour-type tutorial is already in view, so it is
                        // not displayed twice.
                        if (!(RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null &&
                              RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_TYPE ==
                              TutorialType.eIngredientColorType && RYTutorialManager.SharedInstance().TUTORIAL_IN_VIEW))
                        {
                            RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                        }
                    }
                }
            }
        }

        // Starts a new move: the table-cloth and hint timers restart from their full values, and
        // every "may act this move" permission flag for the grid's blockers is set again.
        this.mTableClothRemaingTime = this.TABLE_CLOTH_TIME;
        this.mIsTableClothAnimating = false;
        this.m_hintShowing = false;
        this.m_hintRemainingTime = this.HINT_TIME;
        this.mIsBasketCollectionExists = false;
        this.m_canSpawnOilSpill = true;
        this.m_canSpawnColorEaters = true;
        this.m_canMoveCounterBlockers = true;
        this.m_canChangeCupcakeType = true;
        this.m_rotateCells = true;
        this.m_CanMoveCellEaters = true;
        this.m_CanChocolateMonsterJump = true;
        this.m_CanMoveChocolateMonster = true;
        this.m_IsNeutralJellyActive = true;
        this.mCanBunnyMove = true;
        this.mCanHoneyMove = true;
        // Both counters count down once per match. When one reaches exactly 0, it is reloaded from
        // the config, and the fungus spawn or track move is enabled for the next move. For
        // example, with a reload value of 3, every third match triggers it.
        this.m_moveTrackCounter--;
        this.m_moveFungusCounter--;
        if (this.m_moveFungusCounter == 0)
        {
            this.m_moveFungusCounter = RYGridConfigManger.Instance().getFungusCounter();
            this.spawnFungusForNextMove = true;
        }

        if (this.m_moveTrackCounter == 0)
        {
            this.m_moveTrackCounter = RYGridConfigManger.Instance().getMoveTrackCounter();
            this.m_CanMoveTrack = true;
        }
        // Runs after the per-move flags above are set.
        this.updateCellEatersMoves();

        // The sticks list is reused between moves, so it is cleared rather than reallocated.
        // Sticks shared by two matched cells are added only once because of the Contains check.
        if (this.m_allAffecteSticks == null)
        {
            this.m_allAffecteSticks = new List<RYStickUnit>();
        }
        else
        {
            this.m_allAffecteSticks.Clear();
        }
        for (int i = 0; i < this.m_matchedCells.Count; i++)
        {
            List<RYStickUnit> allStick = this.getAdjcentSticksOfCell(this.m_matchedCells[i]);
            for (int j = 0; j < allStick.Count; j++)
            {
                if (!this.m_allAffecteSticks.Contains(allStick[j]))
                {
                    this.m_allAffecteSticks.Add(allStick[j]);
                }
            }
        }
        Vector3[] startPositions = new Vector3[this.m_matchedCells.Count];
        for (int i = 0; i < this.m_matchedCells.Count; i++)
        {
            startPositions[i] = this.m_matchedCells[i].gameObject.transform.position;
        }
        // PostMatch, the FirstMatch event and userMadeAMove all receive the first matched cell's
        // ingredient type and the chain length.
        GameSceneManager.SharedInstance().PostMatch(this.m_matchedCells[0].CELL_INDEX, this.m_matchedCells.Count);
        if (this.FirstMatch != null)
        {
            this.FirstMatch();
        }

        // Marks the grid busy and clears the completion flags. The later stages of the move use
        // these flags to track progress.
        this.m_isGridBusy = true;
        this.postCellFallComplete = false;
        RYGamePlayer.SharedInstance().userMadeAMove(this.m_matchedCells[0].CELL_INDEX, this.m_matchedCells.Count);
        // The single score from getScore(null) feeds the health point alpha, the recipe-completed
        // update, the health point animation, the floating score on the last chain cell and the
        // remaining hit points. Every consumer sees the same value.
        int localScore = this.getScore(null);
        GameSceneManager.SharedInstance().mEnvtSystem.setHealthPointAlpha(localScore);
        this.m_kitchenActivityCompleted = false;
        this.m_allMoveEffectsCompleted = false;
        this.fillBoosterMeter(null);
        RYGamePlayer.SharedInstance().updateRecipeCompletedInThisTurn(localScore);
        // The chop time, chain length and combo multiplier are also passed, so the health point
        // animation can be timed to the chop.
        GameSceneManager.SharedInstance().mEnvtSystem.SetHealthPoint(localScore,
            this.timeRequiredToChop(this.m_matchedCells.Count), this.m_matchedCells.Count, true, false,
            this.getComboMultiplier());
        this.animateScoreValueOnIngredient(localScore, this.m_matchedCells[0].CELL_INDEX,
            this.m_matchedCells[this.m_matchedCells.Count - 1].transform.position);
        RYGamePlayer.SharedInstance().updateRemainingHitPoints(localScore);
        this.animateOverLay(0.0f, this.m_finalAlpha, this.m_overlayTime);
        RYGamePlayer.SharedInstance().updateScoreForMatch(this.m_matchedCells);
        // Any exception from the chop-loop animation on the last cell is caught and only logged,
        // so the rest of the match still runs.
        try
        {
            this.m_matchedCells[this.m_matchedCells.Count - 1].playCellAnimation(CellAnimations.eChopLoop, true);
        }
        catch
        {
            RYUtilities.LogText("This may happen only for bot");
        }

        // Unsubscribes firstMatchDone after the event has fired. Later matches do not call it
        // again unless it is subscribed again.
        this.FirstMatch -= this.firstMatchDone;
        this.updateMatchedCellsAndBoosterAffectedCellsCount();
        this.m_matchedCells[0].playChopAnimation(0);
        RYSoundManager.SharedInstance()
            .PlaySFX(AudioClips.sx_ingredient_chain_collect_01, false, 0.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// Returns false only when a swapper ring exists and both of its ingredient slots are filled.
    /// An absent ring or a partial selection can always be deselected.
    /// </summary>
    public bool canDeselectSwapper()
    {
        bool returnVal = true;

        if (this.m_currentSwapperRing != null)
        {
            RYSwapperRing swapperRing = this.m_currentSwapperRing.GetComponent<RYSwapperRing>();
            if (swapperRing.mIngredient1 != null && swapperRing.mIngredient2 != null)
            {
                returnVal = false;
            }
        }
        return returnVal;
    }

    /// <summary>
    /// Undoes the first ingredient picked by the swapper ring. It clears the ring's trails, stops
    /// that cell's running tweens, sets its sorting order to 13, moves it back under the cell
    /// holder, snaps it to the grid position at its X and Y, restores the scale saved in prevScale,
    /// and clears the slot.
    /// </summary>
    public void resetSwapperSelection()
    {
        if (this.m_currentSwapperRing != null)
        {
            RYSwapperRing swapperRing = this.m_currentSwapperRing.GetComponent<RYSwapperRing>();
            swapperRing.resetTrails();
            if (swapperRing.mIngredient1 != null)
            {
                // Passing false to DOKill stops the tweens without jumping them to their end, so
                // the position and scale set right after are the final values.
                swapperRing.mIngredient1.transform.DOKill(false);
                RYCell ryCell = swapperRing.mIngredient1.GetComponent<RYCell>();
                ryCell.changeSortingOrder(13);
                swapperRing.mIngredient1.transform.SetParent(this.mCellHolder.transform);
                swapperRing.mIngredient1.transform.position =
                    this.m_gridPositions[ryCell.X, ryCell.Y].transform.position;
                swapperRing.mIngredient1.transform.localScale = swapperRing.prevScale;
                swapperRing.mIngredient1 = null;
            }
        }
    }

    /// <summary>
    /// Gathers the islands of all five ingredient types from the bot into one list. The list is
    /// built locally and not returned.
    /// </summary>
    private void testingNewAlgorithm()
    {
        IngredientsType[] array =
            {
                IngredientsType.eFruits, IngredientsType.eVeggies, IngredientsType.eSpices,
                IngredientsType.eMeat, IngredientsType.eMilkProducts
            };

        List<List<RYCell>> allIslandsByColor = new List<List<RYCell>>();

        for (int i = 0; i < array.Length; i++)
        {
            allIslandsByColor.AddRange(RYBOT.SharedInstance().getAllPossibleIsLands(array[i]));
        }
    }

    /// <summary>
    /// Picks one cell for a colour eater, or returns null if every strategy fails. Strategy 0 takes
    /// the first normal cell in row-major order that has a booster not in the avoid lists. Strategy
    /// 1 takes the middle of the longest possible match. Strategy 2 takes the middle of the
    /// shortest booster-free island of 1 to 3 cells. Strategy 3 takes a random normal cell. If a
    /// strategy finds nothing, the next one is tried.
    /// </summary>
    private RYCell getCellToSpawnColorEater(IngredientsType type, List<RYCell> avoidTheseCells,
        List<IngredientBoosters> avoidTheseBoosters)
    {
        RYCell returnVal = null;

        int playerBehaviour;
        // Type1 and any unlisted behaviour start at strategy 0. Type2 starts at 2, so it never
        // uses strategies 0 and 1.
        switch (RYGridConfigManger.Instance().getPlayerCurrentBehaviourType())
        {
            case PlayerBehaviourType.Type1:
                playerBehaviour = 0;
                break;
            case PlayerBehaviourType.Type2:
                playerBehaviour = 2;
                break;
            default:
                playerBehaviour = 0;
                break;
        }

        List<IngredientsType> targettedIng = new List<IngredientsType>();

        // eNone targets all five ingredient types. Any other value targets only that type.
        if (type != IngredientsType.eNone)
        {
            targettedIng.Add(type);
        }
        else
        {
            targettedIng.Add(IngredientsType.eSpices);
            targettedIng.Add(IngredientsType.eFruits);
            targettedIng.Add(IngredientsType.eMeat);
            targettedIng.Add(IngredientsType.eMilkProducts);
            targettedIng.Add(IngredientsType.eVeggies);
        }
        List<List<RYCell>> allIslands = new List<List<RYCell>>();
        IngredientsType[] array =
            {
                IngredientsType.eFruits, IngredientsType.eVeggies, IngredientsType.eSpices,
                IngredientsType.eMeat, IngredientsType.eMilkProducts
            };

        // Islands and possible matches are collected once, before the loop, so every strategy
        // reads the same grid snapshot.
        if (type != IngredientsType.eNone)
        {
            allIslands.AddRange(RYBOT.SharedInstance().getAllPossibleIsLands(type));
        }
        else
        {
            for (int i = 0; i < array.Length; i++)
            {
                allIslands.AddRange(RYBOT.SharedInstance().getAllPossibleIsLands(array[i]));
            }
        }

        List<List<RYCell>> allMatches = new List<List<RYCell>>();
        if (type != IngredientsType.eNone)
        {
            allMatches.AddRange(RYBOT.SharedInstance().getAllPossibleMatches(type));
        }
        else
        {
            allMatches.AddRange(RYBOT.SharedInstance().getAllPossibleMatches(IngredientsType.eFruits));
            allMatches.AddRange(RYBOT.SharedInstance().getAllPossibleMatches(IngredientsType.eVeggies));
            allMatches.AddRange(RYBOT.SharedInstance().getAllPossibleMatches(IngredientsType.eMeat));
            allMatches.AddRange(RYBOT.SharedInstance().getAllPossibleMatches(IngredientsType.eMilkProducts));
            allMatches.AddRange(RYBOT.SharedInstance().getAllPossibleMatches(IngredientsType.eSpices));
        }

        do
        {
            bool objectFound = false;

            switch (playerBehaviour)
            {
                case 0:

                    for (int i = 0; i < this.m_GridRowCount; i++)
                    {
                        for (int j = 0; j < this.m_GridColumnCount; j++)
                        {
                            if (targettedIng.Contains(this.m_cells[i, j].CELL_INDEX) &&
                                this.m_cells[i, j].CELL_TYPE == CellTypes.eNormal &&
                                this.m_cells[i, j].CELL_BOOSTER != 0 &&
                                !avoidTheseCells.Contains(this.m_cells[i, j]) &&
                                !avoidTheseBoosters.Contains((IngredientBoosters)this.m_cells[i, j].CELL_BOOSTER))
                            {
                                returnVal = this.m_cells[i, j];
                                // Setting i to the row count ends the outer loop as well as the
                                // inner one.
                                i = this.m_GridRowCount;
                                objectFound = true;
                                break;
                            }
                        }
                    }
                    break;
                case 1:
                    // Only matches longer than the current best replace it. Starting at 2 means a
                    // match needs 3 or more cells, and on equal lengths the first one found wins.
                    // For example, with sizes 3, 5 and 5, the first size-5 match is kept and its
                    // cell at index 5/2 = 2 is picked. If that cell is in avoidTheseCells, the
                    // strategy fails and does not fall back to a smaller match.
                    int minLength = 2;
                    List<RYCell> finalbigMatch = new List<RYCell>();
                    for (int i = 0; i < allMatches.Count; i++)
                    {
                        List<RYCell> cells = allMatches[i];
                        if (cells.Count > minLength && cells[cells.Count / 2].CELL_TYPE == CellTypes.eNormal)
                        {
                            minLength = cells.Count;
                            finalbigMatch = cells;
                        }
                    }
                    if (finalbigMatch.Count > 0 &&
                        !avoidTheseCells.Contains(finalbigMatch[finalbigMatch.Count / 2]))
                    {
                        returnVal = finalbigMatch[finalbigMatch.Count / 2];
                        objectFound = true;
                    }
                    break;
                case 2:
                    // Tries island lengths 1, 2 and 3 in that order, taking the middle cell at
                    // index Count/2 of the first island whose middle cell has no booster and is
                    // not avoided. A 3-cell island gives index 1, and a 1-cell island gives index
                    // 0.
                    int lengthOfIsland = 1;
                    bool foundCell = false;

                    do
                    {
                        for (int i = 0; i < allIslands.Count; i++)
                        {
                            List<RYCell> cells = allIslands[i];
                            if (cells.Count == lengthOfIsland &&
                                !avoidTheseCells.Contains(cells[cells.Count / 2]) &&
                                cells[cells.Count / 2].CELL_BOOSTER == 0)
                            {
                                foundCell = true;
                                returnVal = cells[cells.Count / 2];
                                break;
                            }
                        }

                        if (foundCell)
                        {
                            objectFound = true;
                            break;
                        }

                        lengthOfIsland++;
                    } while (lengthOfIsland < 4);
                    break;
                case 3:
                    // Collects every normal cell of a targeted ingredient, then draws at random.
                    // Each avoided draw is removed, so the loop ends after at most one draw per
                    // candidate. This strategy ignores avoidTheseBoosters.
                    List<RYCell> availableCells = new List<RYCell>();
                    for (int i = 0; i < this.m_GridRowCount; i++)
                    {
                        for (int j = 0; j < this.m_GridColumnCount; j++)
                        {
                            if (this.m_cells[i, j].CELL_TYPE == CellTypes.eNormal &&
                                targettedIng.Contains(this.m_cells[i, j].CELL_INDEX))
                            {
                                availableCells.Add(this.m_cells[i, j]);
                            }
                        }
                    }

                    while (availableCells.Count > 0)
                    {
                        int randomPos = Random.Range(0, availableCells.Count);
                        if (!avoidTheseCells.Contains(availableCells[randomPos]))
                        {
                            returnVal = availableCells[randomPos];
                            objectFound = true;
                            break;
                        }

                        availableCells.RemoveAt(randomPos);
                    }
                    break;
            }

            // A failed strategy advances to the next one. After strategy 3 the counter reaches 4
            // and the loop ends with null.
            if (!objectFound)
            {
                playerBehaviour++;
            }
        } while (returnVal == null && playerBehaviour < 4);

        return returnVal;
    }


    /// <summary>
    /// Uses the same four-strategy search as getCellToSpawnColorEater to place an oil spill. The
    /// difference is that the island list is built only when strategy 2 is reached, so the bot's
    /// island search is skipped when strategy 0 or 1 already succeeds.
    /// </summary>
    private RYCell getCellToSpillOilSpill(IngredientsType type, List<RYCell> avoidTheseCells,
        List<IngredientBoosters> avoidTheseBoosters)
    {
        RYCell returnVal = null;

        int playerBehaviour;
        switch (RYGridConfigManger.Instance().getPlayerCurrentBehaviourType())
        {
            case PlayerBehaviourType.Type1:
                playerBehaviour = 0;
                break;
            case PlayerBehaviourType.Type2:
                playerBehaviour = 2;
                break;
            default:
                playerBehaviour = 0;
                break;
        }

        List<IngredientsType> targettedIng = new List<IngredientsType>();

        if (type != IngredientsType.eNone)
        {
            targettedIng.Add(type);
        }
        else
        {
            targettedIng.Add(IngredientsType.eSpices);
            targettedIng.Add(IngredientsType.eFruits);
            targettedIng.Add(IngredientsType.eMeat);
            targettedIng.Add(IngredientsType.eMilkProducts);
            targettedIng.Add(IngredientsType.eVeggies);
        }
        // Left null on purpose. The null check in strategy 2 builds the list the first time that
        // strategy runs.
        List<List<RYCell>> allIslands = null;
        IngredientsType[] array =
            {
                IngredientsType.eFruits, IngredientsType.eVeggies, IngredientsType.eSpices,
                IngredientsType.eMeat, IngredientsType.eMilkProducts
            };
        List<List<RYCell>> allMatches = new List<List<RYCell>>();
        if (type != IngredientsType.eNone)
        {
            allMatches.AddRange(RYBOT.SharedInstance().getAllPossibleMatches(type));
        }
        else
        {
            allMatches.AddRange(RYBOT.SharedInstance().getAllPossibleMatches(IngredientsType.eFruits));
            allMatches.AddRange(RYBOT.SharedInstance().getAllPossibleMatches(IngredientsType.eVeggies));
            allMatches.AddRange(RYBOT.SharedInstance().getAllPossibleMatches(IngredientsType.eMeat));
            allMatches.AddRange(RYBOT.SharedInstance().getAllPossibleMatches(IngredientsType.eMilkProducts));
            allMatches.AddRange(RYBOT.SharedInstance().getAllPossibleMatches(IngredientsType.eSpices));
        }

        do
        {
            bool objectFound = false;

            switch (playerBehaviour)
            {
                case 0:

                    for (int i = 0; i < this.m_GridRowCount; i++)
                    {
                        for (int j = 0; j < this.m_GridColumnCount; j++)
                        {
                            if (targettedIng.Contains(this.m_cells[i, j].CELL_INDEX) &&
                                this.m_cells[i, j].CELL_TYPE == CellTypes.eNormal &&
                                this.m_cells[i, j].CELL_BOOSTER != 0 &&
                                !avoidTheseCells.Contains(this.m_cells[i, j]) &&
                                !avoidTheseBoosters.Contains((IngredientBoosters)this.m_cells[i, j].CELL_BOOSTER))
                            {
                                returnVal = this.m_cells[i, j];
                                i = this.m_GridRowCount;
                                objectFound = true;
                                break;
                            }
                        }
                    }
                    break;
                case 1:
                    // As in the colour eater search, this keeps the first match longer than every
                    // earlier one, starting above length 2, and picks its middle cell.
                    int minLength = 2;
                    List<RYCell> finalbigMatch = new List<RYCell>();
                    for (int i = 0; i < allMatches.Count; i++)
                    {
                        List<RYCell> cells = allMatches[i];
                        if (cells.Count > minLength && cells[cells.Count / 2].CELL_TYPE == CellTypes.eNormal)
                        {
                            minLength = cells.Count;
                            finalbigMatch = cells;
                        }
                    }
                    if (finalbigMatch.Count > 0 &&
                        !avoidTheseCells.Contains(finalbigMatch[finalbigMatch.Count / 2]))
                    {
                        returnVal = finalbigMatch[finalbigMatch.Count / 2];
                        objectFound = true;
                    }
                    break;
                case 2:
                    int lengthOfIsland = 1;
                    bool foundCell = false;
                    // For eNone, the islands of all five types are combined. Otherwise only the
                    // requested type's islands are used. The list is created before the first
                    // AddRange.
                    if (allIslands == null)
                    {
                        if (type != IngredientsType.eNone)
                        {
                            if (allIslands == null)
                            {
                                allIslands = new List<List<RYCell>>();
                            }
                            allIslands.AddRange(RYBOT.SharedInstance().getAllPossibleIsLands(type));
                        }
                        else
                        {
                            for (int i = 0; i < array.Length; i++)
                            {
                                if (allIslands == null)
                                {
                                    allIslands = new List<List<RYCell>>();
                                }
                                allIslands.AddRange(RYBOT.SharedInstance().getAllPossibleIsLands(array[i]));
                            }
                        }
                    }

                    // Island lengths 1 to 3 are tried in order, and the first match whose middle
                    // cell has no booster and is not avoided is used.
                    do
                    {
                        for (int i = 0; i < allIslands.Count; i++)
                        {
                            List<RYCell> cells = allIslands[i];
                            if (cells.Count == lengthOfIsland &&
                                !avoidTheseCells.Contains(cells[cells.Count / 2]) &&
                                cells[cells.Count / 2].CELL_BOOSTER == 0)
                            {
                                foundCell = true;
                                returnVal = cells[cells.Count / 2];
                                break;
                            }
                        }

                        if (foundCell)
                        {
                            objectFound = true;
                            break;
                        }

                        lengthOfIsland++;
                    } while (lengthOfIsland < 4);
                    break;
                case 3:
                    // Random draws without repeats. Each avoided candidate is removed, so the loop
                    // always ends.
                    List<RYCell> availableCells = new List<RYCell>();
                    for (int i = 0; i < this.m_GridRowCount; i++)
                    {
                        for (int j = 0; j < this.m_GridColumnCount; j++)
                        {
                            if (this.m_cells[i, j].CELL_TYPE == CellTypes.eNormal &&
                                targettedIng.Contains(this.m_cells[i, j].CELL_INDEX))
                            {
                                availableCells.Add(this.m_cells[i, j]);
                            }
                        }
                    }

                    while (availableCells.Count > 0)
                    {
                        int randomPos = Random.Range(0, availableCells.Count);
                        if (!avoidTheseCells.Contains(availableCells[randomPos]))
                        {
                            returnVal = availableCells[randomPos];
                            objectFound = true;
                            break;
                        }

                        availableCells.RemoveAt(randomPos);
                    }
                    break;
            }

            // Moves on to the next strategy after a failure. Once strategy 3 fails, null is
            // returned.
            if (!objectFound)
            {
                playerBehaviour++;
            }
        } while (returnVal == null && playerBehaviour < 4);

        return returnVal;
    }

    /// <summary>
    /// True when the cell is in either the bread or the popcorn spawn point list. A null list is
    /// treated as holding no cells.
    /// </summary>
    private bool isASpawnPointForBlockers(RYCell incell)
    {
        bool returnValue = false;
        if (this.mBreadSpawnPoints != null && this.mBreadSpawnPoints.Contains(incell))
        {
            returnValue = true;
        }

        if (this.mPopCornSpawnPoints != null && this.mPopCornSpawnPoints.Contains(incell))
        {
            returnValue = true;
        }

        return returnValue;
    }
}
