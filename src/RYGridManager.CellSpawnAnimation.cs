/*
 * Fills the game grid with its starting ingredients at level start and animates them popping in.
 * The single coroutine, cellSpawnAnimation, takes one of two paths. When the level has no stored
 * layout, it generates every ingredient from the level's distribution. When the level has a
 * partial layout, it copies the stored cells and generates only the gaps. In both paths, hard-fall
 * and custom-easy-fall levels reorder the generated list so each spawn slot gets a type chosen
 * against its neighbours in a separate details grid, and some non-target cells receive a rotator
 * booster. Afterwards the coroutine saves the starting state, runs follow-up setup and raises its
 * completion flags.
 */
using System.Collections;
using System.Collections.Generic;
using Remy;
using UnityEngine;
using DG.Tweening;
using System;
using System.Linq;
using System.Xml.Serialization;
using DG.Tweening.Core.Easing;
using Random = System.Random;

/// <summary>
/// The RY grid manager.
/// Manages all the game grid related functions
/// </summary>
public partial class RYGridManager : MonoBehaviour
{
    /// <summary>
    /// Must be run with StartCoroutine, because it spans several timed waits. m_cells,
    /// tempCellDetails and the stick arrays are all indexed [row, col]. Every placement loop scans
    /// from the bottom row up and left to right within a row, and that scan order decides which
    /// list entry lands in which cell. Shared state touched here includes m_InitialLoadAnimation,
    /// CELLS_SPAWNED_FIRST_TIME and mCellSpawnAnimationCompleted.
    /// </summary>
    IEnumerator cellSpawnAnimation()
    {
        WaitForSeconds delayTime = new WaitForSeconds(0.01f);
        // Stays true through every wait in this coroutine and is set back to false only in its
        // last steps.
        RYGamePlayer.SharedInstance().m_InitialLoadAnimation =true;
        // A null layout sends control to the fully generated path. Otherwise each non-null entry
        // is a preset cell for that grid position, and each null entry is a gap to generate.
        RYCellDetails[,] cell_layout = RYGridConfigManger.Instance().getIntialCellLayoutForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
        // Computed up front, but read only in the stored-layout path, and there only when the fall
        // type is neither hard fall nor custom easy fall. Both config conditions must hold for it
        // to be true.
        var overrideWithEasyDist = RYGridConfigManger.Instance().overrideWithEasyDistribution() && RYGridConfigManger.Instance().CanLoadFinalLayout();
        // Started alongside this coroutine rather than waited on, so that animation overlaps the
        // cell pop-in below.
        StartCoroutine(GameSceneManager.SharedInstance().OnGridLoadAnimation());
        if (cell_layout == null)
        {
            
            var totalCellToGenerate = 0;
            var newCellCount = 0;
            RYCellDetails[,] tempCellDetails  = null;
            // Grid of cell details in which each slot still to be generated is marked
            // eBlancingEntity and carries a SPAWN_ID. The counting loop and the fall-type branches
            // read and overwrite this grid rather than m_cells.
            tempCellDetails = spawnIdCalculationWhenCellLayoutIsNull();
            for (int row = 0; row < m_GridRowCount ; row++)
            {
                for (int col = 0; col < m_GridColumnCount ; col++)
                {
                    // newCellCount is the number of eBlancingEntity placeholders. It sizes the
                    // generated list request, the pool copy and the final reordered list.
                    if (tempCellDetails[row,col].INGREDIENT_TYPE ==IngredientsType.eBlancingEntity)
                    {
                        newCellCount++;
                    }
                }
            }
            if (cell_layout == null) {
                for (int row = m_GridRowCount - 1; row >= 0; row--) {
                    for (int col = 0; col < m_GridColumnCount; col++) {
                        if (m_cells [row, col].CELL_TYPE == CellTypes.eEmpty) {
                            totalCellToGenerate++;
                        }
                    }
                }

            }
                
            // Read cursor into nextListToGenerate during the fill loop. It advances once per empty
            // cell in bottom-up, left-to-right order.
            var randomIndex = 0;
            // The two trailing arguments are the whole-grid totals from
            // getTotalItemsORCandiesCountInGrid with true and then false. The fall-type branches
            // below read this list at every index from 0 up to newCellCount - 1.
            var nextListToGenerate = RYGridConfigManger.Instance().generateIngredientBasedOnDistribution(newCellCount, RYGamePlayer.SharedInstance().CURRENT_LEVEL, getTotalItemsORCandiesCountInGrid(true), getTotalItemsORCandiesCountInGrid(false));
            var targetIngredients = new List<IngredientsType>();
            // Target types come first from collect-ingredient goals, whose SubType is cast to
            // IngredientsType, and then from glazed cells. Generated cells of a target type never
            // receive the rotator booster.
            for (int i = 0; i < RYGamePlayer.SharedInstance().GOAL_DETAILS.Count; i++)
            {
                var goal = RYGamePlayer.SharedInstance().GOAL_DETAILS[i];
                if (goal.GOAL_TYPE == GoalDetailType.eCollectTargetIngredient)
                {
                    var ing = (IngredientsType) goal.SubType;
                    targetIngredients.Add(ing);
                }
            }
            for (int row = 0; row < m_GridRowCount ; row++)
            {
                for (int col = 0; col < m_GridColumnCount ; col++)
                {
                    // Each glazed cell's CELL_INDEX is treated as an ingredient type and added
                    // once, so it also counts as a target.
                    if (m_cells[row,col].CELL_TYPE ==CellTypes.eGlaze)
                    {
                        if (!targetIngredients.Contains(m_cells[row,col].CELL_INDEX))
                        {
                            targetIngredients.Add(m_cells[row,col].CELL_INDEX);
                        }
                    }
                }
            }
            // Only non-target entries are counted, because only they can carry the rotator
            // booster. The count is taken from the list before any reordering and is passed to the
            // magical-ingredient distribution below.
            var nonTargetIngredientsCount = 0;

            for (int i = 0; i < nextListToGenerate.Count; i++)
            {
                if (!targetIngredients.Contains(nextListToGenerate[i]))
                {
                    nonTargetIngredientsCount++;
                }
            }
            var newOrderIngredientList = new List<IngredientsType>();
            var distributionOrder = new List<DistributionOrder>();
            // Hard fall rebuilds the list so each spawn slot gets a basic type that differs from
            // its open neighbours. Non-basic entries keep their original index, and every other
            // slot is assigned by SPAWN_ID from a pool of the remaining basic entries. Leftover
            // pool entries fill whatever slots are still blank.
            if (RYGamePlayer.SharedInstance().CELL_FALL_TYPE == CellFallTypes.eHardFall)
            {
                // Working pool taken from the first newCellCount entries. Entries are removed as
                // they are assigned, so each generated entry is used at most once.
                for (int i = 0; i < newCellCount; i++)
                {
                    newOrderIngredientList.Add(nextListToGenerate[i]);
                }
                // Neighbours under one of these counter blockers still count with their
                // ingredient, just like unblocked neighbours. Neighbours under any other blocker
                // are ignored when choosing.
                var allblockerTypes = new List<IngredientBlockers>();
                allblockerTypes.Add(IngredientBlockers.eNormalCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eStagnantCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eMovingCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eColorNormalCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eColorStagnantCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eColorMovingCounterBlocker);
                

                // The five basic ingredient types. Any entry outside this set stays pinned to its
                // original slot instead of being redistributed.
                var allingredientsTypes = new List<IngredientsType>();
                allingredientsTypes.Add(IngredientsType.eFruits);
                allingredientsTypes.Add(IngredientsType.eSpices);
                allingredientsTypes.Add(IngredientsType.eMeat);
                allingredientsTypes.Add(IngredientsType.eMilkProducts);
                allingredientsTypes.Add(IngredientsType.eVeggies);
                // Walks backwards so RemoveAt does not shift entries not yet visited, which keeps
                // the recorded index i equal to the entry's position in the original list.
                // Example: [Fruits, X, Meat], with X non-basic, records (1, X) and leaves the pool
                // [Fruits, Meat].
                for (int i = newCellCount-1; i >= 0; i--)
                {
                    //if candy remove it add in list for distribution
                    if (!allingredientsTypes.Contains(newOrderIngredientList[i]))
                    {
                        var newDisOrder = new DistributionOrder(i, newOrderIngredientList[i]);
                        distributionOrder.Add(newDisOrder);
                        newOrderIngredientList.RemoveAt(i);
                    }
                }
                // Scans from the bottom row up, left to right. Each pick is written back into
                // tempCellDetails, so cells examined later can see earlier picks among their
                // neighbours and avoid them.
                for (int row = m_GridRowCount - 1; row >= 0; row--) {
                    for (int col = 0; col < m_GridColumnCount; col++)
                    {
                        if (tempCellDetails[row,col].INGREDIENT_TYPE == IngredientsType.eBlancingEntity)
                        {
                            // A slot whose SPAWN_ID already matches a recorded index is skipped.
                            // This leaves pinned non-basic entries in place and assigns each
                            // SPAWN_ID at most once.
                            var alreadyInList = false;
                            for (int i = 0; i < distributionOrder.Count; i++)
                            {
                                if (distributionOrder[i].m_indexInList ==tempCellDetails[row,col].SPAWN_ID)
                                {
                                    alreadyInList = true;
                                    break;
                                }
                            }
                            if (!alreadyInList)
                            {
                                var cells = RYCellDetails.getAdjacentCells(tempCellDetails[row,col],m_GridRowCount,m_GridColumnCount,tempCellDetails);
                                var usedingredients = new List<IngredientsType>();
                                for (int i = 0; i < cells.Count; i++)
                                {
                                    // A neighbour behind a stick with positive STRENGTH is
                                    // skipped, so its ingredient does not restrict this slot's
                                    // choice.
                                    var stick = RYCellDetails.getInBetweenStick(tempCellDetails[row,col], cells[i],m_horizontalSticks,m_verticalSticks);
                                    if (stick != null && stick.STRENGTH > 0)
                                    {
                                        continue;
                                    }
                                    // A neighbour that is still unfilled adds eBlancingEntity to
                                    // the list. That value is not a basic type, so removing it
                                    // below changes nothing.
                                    if (allblockerTypes.Contains(cells[i].CELL_BLOCKER) || cells[i].CELL_BLOCKER ==IngredientBlockers.eNone)
                                    {
                                        if (!usedingredients.Contains(cells[i].INGREDIENT_TYPE))
                                        {
                                            usedingredients.Add(cells[i].INGREDIENT_TYPE);
                                        }
                                    }
                                }
                                
                                //create unqie ingredients types in simialr it is already present in column that is falling simialr to it
                                var uniqueIngrList = new List<IngredientsType>();
                                uniqueIngrList.Add(IngredientsType.eFruits);
                                uniqueIngrList.Add(IngredientsType.eSpices);
                                uniqueIngrList.Add(IngredientsType.eMeat);
                                uniqueIngrList.Add(IngredientsType.eMilkProducts);
                                uniqueIngrList.Add(IngredientsType.eVeggies);
                                // Each type already held by an open neighbour is struck from the
                                // candidates. Example: neighbours holding Fruits and Meat leave
                                // Spices, MilkProducts and Veggies.
                                for (int i = 0; i < usedingredients.Count; i++)
                                {
                                    if (uniqueIngrList.Contains(usedingredients[i]))
                                    {
                                        uniqueIngrList.Remove(usedingredients[i]);
                                    }
                                }
                                //pick random ingirdients to fill the poll for each cell
                                var newIgr = IngredientsType.eBlancingEntity;
                                // The candidates are shuffled so the pick among allowed types is
                                // random. The first candidate still present in the pool wins, and
                                // one copy of it is removed from the pool. If no candidate remains
                                // in the pool, newIgr stays eBlancingEntity.
                                uniqueIngrList = RYGridConfigManger.Instance().shuffleTheList(uniqueIngrList);

                                for (int i = 0; i < uniqueIngrList.Count; i++)
                                {
                                    if (newOrderIngredientList.Contains(uniqueIngrList[i]))
                                    {
                                        newIgr = uniqueIngrList[i];
                                        newOrderIngredientList.Remove(uniqueIngrList[i]);
                                        break;
                                    }
                                }
                                //assign it with one ingredients
                                var ne = new DistributionOrder(tempCellDetails[row,col].SPAWN_ID,newIgr);
                                // Keeps the cell's existing blocker, strength and booster data,
                                // and makes this slot's type visible to the slots examined after
                                // it.
                                tempCellDetails[row,col].changeCellTypeTo(newIgr,tempCellDetails[row,col].CELL_BLOCKER,tempCellDetails[row,col].BLOCKER_STRENGTH,tempCellDetails[row,col].CELL_BOOSTER_DATA);
                                distributionOrder.Add(ne);
                                
                            }
                        }
                    }
                }
                //calculate the next list to generate by ordering them in proper column position in which they are falling, so that every second column have similar one.
                var finalList = new List<IngredientsType>();
                // Assembles the result by index: slot i takes the first recorded entry whose
                // m_indexInList equals i, or a blank placeholder when there is none.
                for (int i = 0; i < newCellCount; i++)
                {
                    var found = false;
                    for (int j = 0; j < distributionOrder.Count; j++)
                    {
                        if (distributionOrder[j].m_indexInList ==i)
                        {
                            found = true;
                            finalList.Add(distributionOrder[j].m_ingredientToPlace);
                            break;
                        }
                    }
                    if (!found)
                    {
                        finalList.Add(IngredientsType.eBlancingEntity);
                    }
                }

                // Every blank is filled from the front of the remaining pool, in order. This
                // includes any recorded slot whose pick stayed eBlancingEntity. Example: recorded
                // (1, X) and (0, Meat) with pool [Fruits, Veggies] give [Meat, X, blank, blank],
                // which then becomes [Meat, X, Fruits, Veggies].
                for (int i = 0; i < newCellCount; i++)
                {
                    if (finalList[i] ==IngredientsType.eBlancingEntity)
                    {
                        finalList[i] = newOrderIngredientList[0];
                        newOrderIngredientList.RemoveAt(0);
                    }
                }
                // The reordered list replaces the distribution's list, and the fill loop reads it
                // through randomIndex.
                nextListToGenerate = finalList;
                

            }
            else if (RYGamePlayer.SharedInstance().CELL_FALL_TYPE == CellFallTypes.eCustomEasyFall)
            {
                // Custom easy fall uses the same pinning and pool steps as hard fall, but each
                // slot prefers certain types instead of avoiding its neighbours. Types tied to
                // orthogonally adjacent colour blockers and to counter-blocked neighbours come
                // first, then the remaining basic types in order of their neighbour score.
                for (int i = 0; i < newCellCount; i++)
                {
                    newOrderIngredientList.Add(nextListToGenerate[i]);
                }
                // Scores a type against a list of cells. Each cell holding that ingredient scores
                // one point; otherwise a pot blocker whose mapped type matches scores one point
                // (eRedPot to eFruits, eYellowPot to eMilkProducts, eGreenPot to eVeggies,
                // ePinkPot to eMeat, eBrownPot to eSpices). A cell scores at most once, and a null
                // list scores 0. Example: neighbours Fruits, red pot and Meat give Fruits 2 and
                // Meat 1.
                Func<List<RYCellDetails>, IngredientsType,int> getHitingPotBlockerCount = (adjceCell,ty) =>
                {
                    var allHitingPotBlockers = new List<IngredientBlockers>();
                    allHitingPotBlockers.Add(IngredientBlockers.eRedPot);
                    allHitingPotBlockers.Add(IngredientBlockers.eYellowPot);
                    allHitingPotBlockers.Add(IngredientBlockers.eGreenPot);
                    allHitingPotBlockers.Add(IngredientBlockers.ePinkPot);
                    allHitingPotBlockers.Add(IngredientBlockers.eBrownPot);
                    var hitingPotBlockerCount = 0;
                    if (adjceCell != null)
                    {
                        for (int i = 0; i < adjceCell.Count; i++)
                        {
                            if (adjceCell[i].INGREDIENT_TYPE ==ty)
                            {
                                hitingPotBlockerCount++;
                            }
                            else if (allHitingPotBlockers.Contains(adjceCell[i].CELL_BLOCKER))
                            {
                                var hitType = IngredientsType.eNone;
                                switch (adjceCell[i].CELL_BLOCKER)
                                {
                                    case IngredientBlockers.eRedPot:hitType = IngredientsType.eFruits;break;
                                    case IngredientBlockers.eYellowPot:hitType = IngredientsType.eMilkProducts;break;
                                    case IngredientBlockers.eGreenPot:hitType = IngredientsType.eVeggies;break;
                                    case IngredientBlockers.ePinkPot:hitType = IngredientsType.eMeat;break;
                                    case IngredientBlockers.eBrownPot:hitType = IngredientsType.eSpices;break;
                                }
                                if (hitType == ty)
                                {
                                    hitingPotBlockerCount++;
                                }
                            }
                        }
                    }
                    
                    return hitingPotBlockerCount;
                };
                
                var allblockerTypes = new List<IngredientBlockers>();
                allblockerTypes.Add(IngredientBlockers.eNormalCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eStagnantCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eMovingCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eColorNormalCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eColorStagnantCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eColorMovingCounterBlocker);
                

                var allingredientsTypes = new List<IngredientsType>();
                allingredientsTypes.Add(IngredientsType.eFruits);
                allingredientsTypes.Add(IngredientsType.eSpices);
                allingredientsTypes.Add(IngredientsType.eMeat);
                allingredientsTypes.Add(IngredientsType.eMilkProducts);
                allingredientsTypes.Add(IngredientsType.eVeggies);
                for (int i = newCellCount-1; i >= 0; i--)
                {
                    //if candy remove it add in list for distribution
                    if (!allingredientsTypes.Contains(newOrderIngredientList[i]))
                    {
                        var newDisOrder = new DistributionOrder(i, newOrderIngredientList[i]);
                        distributionOrder.Add(newDisOrder);
                        newOrderIngredientList.RemoveAt(i);
                    }
                }
                for (int row = m_GridRowCount - 1; row >= 0; row--) {
                    for (int col = 0; col < m_GridColumnCount; col++)
                    {
                        if (tempCellDetails[row,col].INGREDIENT_TYPE == IngredientsType.eBlancingEntity)
                        {
                            var alreadyInList = false;
                            for (int i = 0; i < distributionOrder.Count; i++)
                            {
                                if (distributionOrder[i].m_indexInList ==tempCellDetails[row,col].SPAWN_ID)
                                {
                                    alreadyInList = true;
                                    break;
                                }
                            }
                            if (!alreadyInList)
                            {
                                //create unqie ingredients types in simialr it is already present in column that is falling simialr to it
                                var uniqueIngrList = new List<IngredientsType>();
                                uniqueIngrList.Add(IngredientsType.eFruits);
                                uniqueIngrList.Add(IngredientsType.eSpices);
                                uniqueIngrList.Add(IngredientsType.eMeat);
                                uniqueIngrList.Add(IngredientsType.eMilkProducts);
                                uniqueIngrList.Add(IngredientsType.eVeggies);
                                // All adjacent cells feed the scoring, but only the non-diagonal
                                // ones can add a colour-blocker preference. This branch makes no
                                // stick check.
                                var cells =   RYCellDetails.getAdjacentCells(tempCellDetails[row,col],m_GridRowCount,m_GridColumnCount,tempCellDetails);
                                var nondiacells = RYCellDetails.getNonDiagonalAdjacentCells(tempCellDetails[row,col],m_GridRowCount,m_GridColumnCount,tempCellDetails);
                                var ingFallList = new List<IngredientsType>();
                                for (int i = 0; i < cells.Count; i++)
                                {
                                    // A colour-specific blocker beside the slot adds its mapped
                                    // type to the front of the preferences. Any blocker outside
                                    // the five pots maps to eNone, which is never in
                                    // uniqueIngrList, so it is dropped.
                                    if (RYGamePlayer.SharedInstance().IsColorSpecificBlocker(cells[i].CELL_BLOCKER) && nondiacells.Contains(cells[i]))
                                    {
                                        
                                        var typ = IngredientsType.eNone;
                                        switch (cells[i].CELL_BLOCKER)
                                        {
                                            case IngredientBlockers.eRedPot:typ=IngredientsType.eFruits;break;
                                            case IngredientBlockers.eGreenPot:typ=IngredientsType.eVeggies;break;
                                            case IngredientBlockers.eBrownPot:typ=IngredientsType.eSpices;break;
                                            case IngredientBlockers.eYellowPot:typ=IngredientsType.eMilkProducts;break;
                                            case IngredientBlockers.ePinkPot:typ=IngredientsType.eMeat;break;
                                            default:typ=IngredientsType.eNone;break;
                                        }
                                        if (!ingFallList.Contains(typ) && uniqueIngrList.Contains(typ))
                                        {
                                            ingFallList.Add(typ);
                                        }
                                        
                                    }
                                    // Ingredients under counter blockers among all adjacent cells
                                    // come next, in the order the neighbours are listed.
                                    if (allblockerTypes.Contains(cells[i].CELL_BLOCKER))
                                    {
                                        if (!ingFallList.Contains(cells[i].INGREDIENT_TYPE) && uniqueIngrList.Contains(cells[i].INGREDIENT_TYPE))
                                        {
                                            ingFallList.Add(cells[i].INGREDIENT_TYPE);
                                        }
                                    }
                                }

                                // Runs five rounds, one per basic type. Each round appends the
                                // not-yet-listed type with the highest score, so afterwards
                                // ingFallList holds all five types. Starting from Int32.MinValue
                                // lets the first candidate win, and <= sends ties to the later
                                // type in the order Fruits, Spices, Meat, MilkProducts, Veggies.
                                // Example: with all scores 0 and an empty list, Veggies is
                                // appended first, then MilkProducts.
                                for (int i = 0; i < 5; i++)
                                {
                                    var ty = IngredientsType.eNone;
                                    var maxHitCount = Int32.MinValue;
                                    for (int j = 0; j < uniqueIngrList.Count; j++)
                                    {
                                        if (!ingFallList.Contains(uniqueIngrList[j]))
                                        {
                                            var hitCount = getHitingPotBlockerCount(cells, uniqueIngrList[j]);
                                            if (maxHitCount <=hitCount)
                                            {
                                                maxHitCount = hitCount;
                                                ty = uniqueIngrList[j];
                                            }
                                        }
                                    }

                                    if (ty != IngredientsType.eNone&& (!ingFallList.Contains(ty)))
                                    {
                                        ingFallList.Add(ty);
                                    }
                                }

                                // The slot takes the first preferred type still in the pool. If
                                // none is left, it stays eBlancingEntity and is filled later from
                                // the leftovers.
                                var newIgr = IngredientsType.eBlancingEntity;
                                for (int i = 0; i < ingFallList.Count; i++)
                                {
                                    if (newOrderIngredientList.Contains(ingFallList[i]))
                                    {
                                        newIgr = ingFallList[i];
                                        newOrderIngredientList.Remove(ingFallList[i]);
                                        break;
                                    }
                                }
                                //assign it with one ingredients
                                var ne = new DistributionOrder(tempCellDetails[row,col].SPAWN_ID,newIgr);
                                tempCellDetails[row,col].changeCellTypeTo(newIgr,tempCellDetails[row,col].CELL_BLOCKER,tempCellDetails[row,col].BLOCKER_STRENGTH,tempCellDetails[row,col].CELL_BOOSTER_DATA);
                                distributionOrder.Add(ne);
                                
                            }
                        }
                    }
                }
                //calculate the next list to generate by ordering them in proper column position in which they are falling, so that every second column have similar one.
                var finalList = new List<IngredientsType>();
                // Uses the same index-based assembly as the hard-fall branch: recorded entries are
                // placed by index and blanks wait for leftovers.
                for (int i = 0; i < newCellCount; i++)
                {
                    var found = false;
                    for (int j = 0; j < distributionOrder.Count; j++)
                    {
                        if (distributionOrder[j].m_indexInList ==i)
                        {
                            found = true;
                            finalList.Add(distributionOrder[j].m_ingredientToPlace);
                            break;
                        }
                    }
                    if (!found)
                    {
                        finalList.Add(IngredientsType.eBlancingEntity);
                    }
                }

                // Fills blanks from the front of the remaining pool in order, exactly as in the
                // hard-fall branch.
                for (int i = 0; i < newCellCount; i++)
                {
                    if (finalList[i] ==IngredientsType.eBlancingEntity)
                    {
                        finalList[i] = newOrderIngredientList[0];
                        newOrderIngredientList.RemoveAt(0);
                    }
                }
                nextListToGenerate = finalList;
                

            }

            // The result is the number of rotator boosters the fill loop may place. It is used up
            // from the first non-target cells met in scan order.
            var magicalIngredientToGenerate = RYGridConfigManger.Instance().generateMagicalIngredientBasedOnDistribution(nonTargetIngredientsCount, RYGamePlayer.SharedInstance().CURRENT_LEVEL, getTotalItemsORCandiesCountInGrid(true), getTotalItemsORCandiesCountInGrid(false));
            // The one-second pause and the start sound both come before any cell is shown.
            yield return new WaitForSeconds(1f);
            RYSoundManager.SharedInstance().PlaySFX( AudioClips.sx_ingredients_popup_levelstart_01);
            // Uses the same bottom-up, left-to-right order as the slot assignment, consuming one
            // list entry per empty cell.
            for (int row = m_GridRowCount-1; row >=0 ; row--) {
                for (int col=0;col<m_GridColumnCount;col++)
                {
                    if ((m_cells[row,col].CELL_TYPE ==CellTypes.eEmpty)&&(m_cells[row,col].CELL_TYPE!=CellTypes.eInvalid))
                    {
                        IngredientsType typeGen = IngredientsType.eFruits ;
                        typeGen = nextListToGenerate[randomIndex];
                        randomIndex++;
                        if (m_cells[row,col].CELL_TYPE != CellTypes.eInvalid) {
                            // A cell gets the booster only when its type is not a target and
                            // boosters remain. Example: with a count of 2, the rotator goes on the
                            // first two non-target cells in scan order, counting from the
                            // bottom-left.
                            if (!targetIngredients.Contains(typeGen) && magicalIngredientToGenerate >0)
                            {
                                var boosterData = new BoosterData(IngredientBoosters.eIngredientRotator,1);
                                m_cells [row, col].changeCellTypeTo(typeGen, IngredientBlockers.eNone,0,boosterData);
                                magicalIngredientToGenerate--;
                            }
                            else
                            {
                                 m_cells [row, col].changeCellTypeTo(typeGen,IngredientBlockers.eNone,0);
                            }
                        }
                        m_cells[row,col].updateCellDisplay(true);
                        m_cells[row,col].playCellAnimation(CellAnimations.eIdle);
                        // DOTween's From makes the cell grow from zero to its current scale over
                        // 0.2 s.
                        m_cells[row, col].gameObject.transform.DOScale(Vector3.zero, 0.2f).From();
                        m_cells[row,col].playCellAnimation(CellAnimations.eIdle);
                        m_cells[row, col].changeShader(RYCellDisplayManager.SharedInstance().getNormalShader());
                        // The cell starts turned 180 degrees from its current rotation and spins
                        // back over 0.25 s, played twice because of SetLoops(2).
                        m_cells[row,col].gameObject.transform.DORotate(new Vector3(0, 0, 180), 0.25f).SetRelative().From().SetLoops(2);
                        // Yielding once per cell spreads the pop-in across frames, one cell per
                        // frame in scan order.
                        yield return null;
                    }
                }
            }
        }
        else
        {

            // Details grid built for the partial layout and used by the fall-type branches below
            // in the same way as in the generated path.
            RYCellDetails[,] tempCellDetails  = null;
            tempCellDetails = spawnIdCalculationWithPartialCellLayout();
            

        
            // Only empty cells with no stored layout entry are generated; cells with a stored
            // entry take it as is. Example: 10 empty cells with 3 stored entries need 7 generated
            // ingredients.
            var totalEmptySpacesToFill = 0;
            for (int row = 0; row < m_GridRowCount; row++) {
                for (int col=0;col<m_GridColumnCount;col++)
                {
                    if ((m_cells[row,col].CELL_TYPE ==CellTypes.eEmpty))
                    {
                        RYCellDetails cell = cell_layout[row,col];
                        if (cell == null)
                        {
                            totalEmptySpacesToFill++;
                        }
                    }
                }
            }
            // Items and candies are counted from the stored entries only. These counts, not the
            // whole-grid totals, go to the list call below.
            var itemsCountInGrid = 0;
            var candiesCountInGrid = 0;
            if (cell_layout != null)
            {
                for (int row = 0; row < m_GridRowCount; row++) {
                    for (int col=0;col<m_GridColumnCount;col++)
                    {
                        RYCellDetails cell = cell_layout[row,col];
                        if (cell != null)
                        {
                            if (RYGamePlayer.SharedInstance().kItemTypesIngredients.Contains(cell.INGREDIENT_TYPE))
                            {
                                itemsCountInGrid++;
                            }

                            if (RYGamePlayer.SharedInstance().IsCandyTypeIngredient(cell.INGREDIENT_TYPE))
                            {
                                candiesCountInGrid++;
                            }
                        }
                    }
                }
            }
            
            
            // The list is requested for exactly the gaps, so its length sets how far cell_count
            // can advance in the fill loop.
            var nextListToGenerate = RYGridConfigManger.Instance().generateIngredientBasedOnDistribution(totalEmptySpacesToFill, RYGamePlayer.SharedInstance().CURRENT_LEVEL, itemsCountInGrid, candiesCountInGrid);
            var targetIngredients = new List<IngredientsType>();
            for (int i = 0; i < RYGamePlayer.SharedInstance().GOAL_DETAILS.Count; i++)
            {
                var goal = RYGamePlayer.SharedInstance().GOAL_DETAILS[i];
                if (goal.GOAL_TYPE == GoalDetailType.eCollectTargetIngredient)
                {
                    var ing = (IngredientsType) goal.SubType;
                    targetIngredients.Add(ing);
                }
            }
            for (int row = 0; row < m_GridRowCount ; row++)
            {
                for (int col = 0; col < m_GridColumnCount ; col++)
                {
                    if (m_cells[row,col].CELL_TYPE ==CellTypes.eGlaze)
                    {
                        if (!targetIngredients.Contains(m_cells[row,col].CELL_INDEX))
                        {
                            targetIngredients.Add(m_cells[row,col].CELL_INDEX);
                        }
                    }
                }
            }
            var nonTargetIngredientsCount = 0;
            for (int i = 0; i < nextListToGenerate.Count; i++)
            {
                if (!targetIngredients.Contains(nextListToGenerate[i]))
                {
                    nonTargetIngredientsCount++;
                }
            }
            // Unlike the list call above, this call receives the whole-grid totals from
            // getTotalItemsORCandiesCountInGrid.
            var magicalIngredientToGenerate = RYGridConfigManger.Instance().generateMagicalIngredientBasedOnDistribution(nonTargetIngredientsCount, RYGamePlayer.SharedInstance().CURRENT_LEVEL, getTotalItemsORCandiesCountInGrid(true), getTotalItemsORCandiesCountInGrid(false));
            var newOrderIngredientList = new List<IngredientsType>();
            var distributionOrder = new List<DistributionOrder>();
            // In this path the pause and sound come before the reordering, so the reordering and
            // the whole fill then run within one frame.
            yield return new WaitForSeconds(1f);
            RYSoundManager.SharedInstance().PlaySFX( AudioClips.sx_ingredients_popup_levelstart_01);
            // Applies the same hard-fall reordering as the generated path, sized by
            // totalEmptySpacesToFill instead of newCellCount.
            if (RYGamePlayer.SharedInstance().CELL_FALL_TYPE == CellFallTypes.eHardFall)
            {
                for (int i = 0; i < totalEmptySpacesToFill; i++)
                {
                    newOrderIngredientList.Add(nextListToGenerate[i]);
                }
                var allblockerTypes = new List<IngredientBlockers>();
                allblockerTypes.Add(IngredientBlockers.eNormalCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eStagnantCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eMovingCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eColorNormalCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eColorStagnantCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eColorMovingCounterBlocker);
                

                var allingredientsTypes = new List<IngredientsType>();
                allingredientsTypes.Add(IngredientsType.eFruits);
                allingredientsTypes.Add(IngredientsType.eSpices);
                allingredientsTypes.Add(IngredientsType.eMeat);
                allingredientsTypes.Add(IngredientsType.eMilkProducts);
                allingredientsTypes.Add(IngredientsType.eVeggies);
                // Walks backwards so removals keep each recorded index equal to the entry's
                // original position.
                for (int i = totalEmptySpacesToFill-1; i >= 0; i--)
                {
                    //if candy remove it add in list for distribution
                    if (!allingredientsTypes.Contains(newOrderIngredientList[i]))
                    {
                        var newDisOrder = new DistributionOrder(i, newOrderIngredientList[i]);
                        distributionOrder.Add(newDisOrder);
                        newOrderIngredientList.RemoveAt(i);
                    }
                }
                // Bottom-up, left-to-right assignment over the partial-layout details grid. Each
                // pick is written back, so later slots can see it among their neighbours.
                for (int row = m_GridRowCount - 1; row >= 0; row--) {
                    for (int col = 0; col < m_GridColumnCount; col++)
                    {
                        if (tempCellDetails[row,col].INGREDIENT_TYPE == IngredientsType.eBlancingEntity)
                        {
                            var alreadyInList = false;
                            for (int i = 0; i < distributionOrder.Count; i++)
                            {
                                if (distributionOrder[i].m_indexInList ==tempCellDetails[row,col].SPAWN_ID)
                                {
                                    alreadyInList = true;
                                    break;
                                }
                            }
                            if (!alreadyInList)
                            {
                                var cells = RYCellDetails.getAdjacentCells(tempCellDetails[row,col],m_GridRowCount,m_GridColumnCount,tempCellDetails);
                                var usedingredients = new List<IngredientsType>();
                                for (int i = 0; i < cells.Count; i++)
                                {
                                    // Stick-separated neighbours are skipped here too, so they do
                                    // not block a type.
                                    var stick = RYCellDetails.getInBetweenStick(tempCellDetails[row,col], cells[i],m_horizontalSticks,m_verticalSticks);
                                    if (stick != null && stick.STRENGTH > 0)
                                    {
                                        continue;
                                    }
                                    if (allblockerTypes.Contains(cells[i].CELL_BLOCKER) || cells[i].CELL_BLOCKER ==IngredientBlockers.eNone)
                                    {
                                        if (!usedingredients.Contains(cells[i].INGREDIENT_TYPE))
                                        {
                                            usedingredients.Add(cells[i].INGREDIENT_TYPE);
                                        }
                                    }
                                }
                                
                                //create unqie ingredients types in simialr it is already present in column that is falling simialr to it
                                var uniqueIngrList = new List<IngredientsType>();
                                uniqueIngrList.Add(IngredientsType.eFruits);
                                uniqueIngrList.Add(IngredientsType.eSpices);
                                uniqueIngrList.Add(IngredientsType.eMeat);
                                uniqueIngrList.Add(IngredientsType.eMilkProducts);
                                uniqueIngrList.Add(IngredientsType.eVeggies);
                                for (int i = 0; i < usedingredients.Count; i++)
                                {
                                    if (uniqueIngrList.Contains(usedingredients[i]))
                                    {
                                        uniqueIngrList.Remove(usedingredients[i]);
                                    }
                                }
                                //pick random ingirdients to fill the poll for each cell
                                var newIgr = IngredientsType.eBlancingEntity;
                                // Random order among allowed types. The first one still in the
                                // pool is taken; otherwise the slot stays eBlancingEntity.
                                uniqueIngrList = RYGridConfigManger.Instance().shuffleTheList(uniqueIngrList);

                                for (int i = 0; i < uniqueIngrList.Count; i++)
                                {
                                    if (newOrderIngredientList.Contains(uniqueIngrList[i]))
                                    {
                                        newIgr = uniqueIngrList[i];
                                        newOrderIngredientList.Remove(uniqueIngrList[i]);
                                        break;
                                    }
                                }
                                //assign it with one ingredients
                                var ne = new DistributionOrder(tempCellDetails[row,col].SPAWN_ID,newIgr);
                                // Writing the pick back keeps the blocker, strength and booster
                                // data, and exposes the type to later slots.
                                tempCellDetails[row,col].changeCellTypeTo(newIgr,tempCellDetails[row,col].CELL_BLOCKER,tempCellDetails[row,col].BLOCKER_STRENGTH,tempCellDetails[row,col].CELL_BOOSTER_DATA);
                                distributionOrder.Add(ne);
                                
                            }
                        }
                    }
                }
                //calculate the next list to generate by ordering them in proper column position in which they are falling, so that every second column have similar one.
                var finalList = new List<IngredientsType>();
                // Slot i takes the first recorded entry with index i, or a blank placeholder when
                // none exists.
                for (int i = 0; i < totalEmptySpacesToFill; i++)
                {
                    var found = false;
                    for (int j = 0; j < distributionOrder.Count; j++)
                    {
                        if (distributionOrder[j].m_indexInList ==i)
                        {
                            found = true;
                            finalList.Add(distributionOrder[j].m_ingredientToPlace);
                            break;
                        }
                    }
                    if (!found)
                    {
                        finalList.Add(IngredientsType.eBlancingEntity);
                    }
                }
                
                // Blanks are filled from the front of the leftover pool, in order.
                for (int i = 0; i < totalEmptySpacesToFill; i++)
                {
                    if (finalList[i] ==IngredientsType.eBlancingEntity)
                    {
                        finalList[i] = newOrderIngredientList[0];
                        newOrderIngredientList.RemoveAt(0);
                    }
                }
                nextListToGenerate = finalList;
                

            }
            else if (RYGamePlayer.SharedInstance().CELL_FALL_TYPE == CellFallTypes.eCustomEasyFall)
            {
                // Applies the same custom-easy-fall preferences as the generated path, sized by
                // totalEmptySpacesToFill.
                for (int i = 0; i < totalEmptySpacesToFill; i++)
                {
                    newOrderIngredientList.Add(nextListToGenerate[i]);
                }
                // Uses the same scoring as the earlier lambda: one point per matching ingredient,
                // otherwise one point per pot whose mapped type matches.
                Func<List<RYCellDetails>, IngredientsType,int> getHitingPotBlockerCount = (adjceCell,ty) =>
                {
                    var allHitingPotBlockers = new List<IngredientBlockers>();
                    allHitingPotBlockers.Add(IngredientBlockers.eRedPot);
                    allHitingPotBlockers.Add(IngredientBlockers.eYellowPot);
                    allHitingPotBlockers.Add(IngredientBlockers.eGreenPot);
                    allHitingPotBlockers.Add(IngredientBlockers.ePinkPot);
                    allHitingPotBlockers.Add(IngredientBlockers.eBrownPot);
                    var hitingPotBlockerCount = 0;
                    if (adjceCell != null)
                    {
                        for (int i = 0; i < adjceCell.Count; i++)
                        {
                            if (adjceCell[i].INGREDIENT_TYPE ==ty)
                            {
                                hitingPotBlockerCount++;
                            }
                            else if (allHitingPotBlockers.Contains(adjceCell[i].CELL_BLOCKER))
                            {
                                var hitType = IngredientsType.eNone;
                                switch (adjceCell[i].CELL_BLOCKER)
                                {
                                    case IngredientBlockers.eRedPot:hitType = IngredientsType.eFruits;break;
                                    case IngredientBlockers.eYellowPot:hitType = IngredientsType.eMilkProducts;break;
                                    case IngredientBlockers.eGreenPot:hitType = IngredientsType.eVeggies;break;
                                    case IngredientBlockers.ePinkPot:hitType = IngredientsType.eMeat;break;
                                    case IngredientBlockers.eBrownPot:hitType = IngredientsType.eSpices;break;
                                }
                                if (hitType == ty)
                                {
                                    hitingPotBlockerCount++;
                                }
                            }
                        }
                    }
                    
                    return hitingPotBlockerCount;
                };
                
                var allblockerTypes = new List<IngredientBlockers>();
                allblockerTypes.Add(IngredientBlockers.eNormalCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eStagnantCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eMovingCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eColorNormalCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eColorStagnantCounterBlocker);
                allblockerTypes.Add(IngredientBlockers.eColorMovingCounterBlocker);
                

                var allingredientsTypes = new List<IngredientsType>();
                allingredientsTypes.Add(IngredientsType.eFruits);
                allingredientsTypes.Add(IngredientsType.eSpices);
                allingredientsTypes.Add(IngredientsType.eMeat);
                allingredientsTypes.Add(IngredientsType.eMilkProducts);
                allingredientsTypes.Add(IngredientsType.eVeggies);
                for (int i = totalEmptySpacesToFill-1; i >= 0; i--)
                {
                    //if candy remove it add in list for distribution
                    if (!allingredientsTypes.Contains(newOrderIngredientList[i]))
                    {
                        var newDisOrder = new DistributionOrder(i, newOrderIngredientList[i]);
                        distributionOrder.Add(newDisOrder);
                        newOrderIngredientList.RemoveAt(i);
                    }
                }
                for (int row = m_GridRowCount - 1; row >= 0; row--) {
                    for (int col = 0; col < m_GridColumnCount; col++)
                    {
                        if (tempCellDetails[row,col].INGREDIENT_TYPE == IngredientsType.eBlancingEntity)
                        {
                            var alreadyInList = false;
                            for (int i = 0; i < distributionOrder.Count; i++)
                            {
                                if (distributionOrder[i].m_indexInList ==tempCellDetails[row,col].SPAWN_ID)
                                {
                                    alreadyInList = true;
                                    break;
                                }
                            }
                            if (!alreadyInList)
                            {
                                //create unqie ingredients types in simialr it is already present in column that is falling simialr to it
                                var uniqueIngrList = new List<IngredientsType>();
                                uniqueIngrList.Add(IngredientsType.eFruits);
                                uniqueIngrList.Add(IngredientsType.eSpices);
                                uniqueIngrList.Add(IngredientsType.eMeat);
                                uniqueIngrList.Add(IngredientsType.eMilkProducts);
                                uniqueIngrList.Add(IngredientsType.eVeggies);
                                // Scores come from all adjacent cells, while colour-blocker
                                // preferences come only from non-diagonal ones. No stick check is
                                // made.
                                var cells =   RYCellDetails.getAdjacentCells(tempCellDetails[row,col],m_GridRowCount,m_GridColumnCount,tempCellDetails);
                                var nondiacells = RYCellDetails.getNonDiagonalAdjacentCells(tempCellDetails[row,col],m_GridRowCount,m_GridColumnCount,tempCellDetails);
                                var ingFallList = new List<IngredientsType>();
                                for (int i = 0; i < cells.Count; i++)
                                {
                                    // Pots map to their types; any other colour-specific blocker
                                    // yields eNone, which is never added.
                                    if (RYGamePlayer.SharedInstance().IsColorSpecificBlocker(cells[i].CELL_BLOCKER) && nondiacells.Contains(cells[i]))
                                    {
                                        
                                        var typ = IngredientsType.eNone;
                                        switch (cells[i].CELL_BLOCKER)
                                        {
                                            case IngredientBlockers.eRedPot:typ=IngredientsType.eFruits;break;
                                            case IngredientBlockers.eGreenPot:typ=IngredientsType.eVeggies;break;
                                            case IngredientBlockers.eBrownPot:typ=IngredientsType.eSpices;break;
                                            case IngredientBlockers.eYellowPot:typ=IngredientsType.eMilkProducts;break;
                                            case IngredientBlockers.ePinkPot:typ=IngredientsType.eMeat;break;
                                            default:typ=IngredientsType.eNone;break;
                                        }
                                        if (!ingFallList.Contains(typ) && uniqueIngrList.Contains(typ))
                                        {
                                            ingFallList.Add(typ);
                                        }
                                        
                                    }
                                    if (allblockerTypes.Contains(cells[i].CELL_BLOCKER))
                                    {
                                        if (!ingFallList.Contains(cells[i].INGREDIENT_TYPE) && uniqueIngrList.Contains(cells[i].INGREDIENT_TYPE))
                                        {
                                            ingFallList.Add(cells[i].INGREDIENT_TYPE);
                                        }
                                    }
                                }

                                // Five rounds append the remaining types by highest score, with
                                // ties going to the later type in the basic order, so all five
                                // types end up listed.
                                for (int i = 0; i < 5; i++)
                                {
                                    var ty = IngredientsType.eNone;
                                    var maxHitCount = Int32.MinValue;
                                    for (int j = 0; j < uniqueIngrList.Count; j++)
                                    {
                                        if (!ingFallList.Contains(uniqueIngrList[j]))
                                        {
                                            var hitCount = getHitingPotBlockerCount(cells, uniqueIngrList[j]);
                                            if (maxHitCount <=hitCount)
                                            {
                                                maxHitCount = hitCount;
                                                ty = uniqueIngrList[j];
                                            }
                                        }
                                    }

                                    if (ty != IngredientsType.eNone&& (!ingFallList.Contains(ty)))
                                    {
                                        ingFallList.Add(ty);
                                    }
                                }

                                var newIgr = IngredientsType.eBlancingEntity;
                                // The first preferred type still in the pool wins, and one copy of
                                // it leaves the pool.
                                for (int i = 0; i < ingFallList.Count; i++)
                                {
                                    if (newOrderIngredientList.Contains(ingFallList[i]))
                                    {
                                        newIgr = ingFallList[i];
                                        newOrderIngredientList.Remove(ingFallList[i]);
                                        break;
                                    }
                                }
                                //assign it with one ingredients
                                var ne = new DistributionOrder(tempCellDetails[row,col].SPAWN_ID,newIgr);
                                tempCellDetails[row,col].changeCellTypeTo(newIgr,tempCellDetails[row,col].CELL_BLOCKER,tempCellDetails[row,col].BLOCKER_STRENGTH,tempCellDetails[row,col].CELL_BOOSTER_DATA);
                                distributionOrder.Add(ne);
                                
                            }
                        }
                    }
                }
                //calculate the next list to generate by ordering them in proper column position in which they are falling, so that every second column have similar one.
                var finalList = new List<IngredientsType>();
                // Assembles the result by recorded index, leaving blanks for the leftovers.
                for (int i = 0; i < totalEmptySpacesToFill; i++)
                {
                    var found = false;
                    for (int j = 0; j < distributionOrder.Count; j++)
                    {
                        if (distributionOrder[j].m_indexInList ==i)
                        {
                            found = true;
                            finalList.Add(distributionOrder[j].m_ingredientToPlace);
                            break;
                        }
                    }
                    if (!found)
                    {
                        finalList.Add(IngredientsType.eBlancingEntity);
                    }
                }

                for (int i = 0; i < totalEmptySpacesToFill; i++)
                {
                    if (finalList[i] ==IngredientsType.eBlancingEntity)
                    {
                        finalList[i] = newOrderIngredientList[0];
                        newOrderIngredientList.RemoveAt(0);
                    }
                }
                nextListToGenerate = finalList;
                

            }
            else if (overrideWithEasyDist)
            {
                
                // Runs only when the fall type is neither of the above. It sorts ascending by
                // underlying enum value, so equal types sit next to each other and fill
                // consecutive cells in scan order.
                nextListToGenerate.Sort((c2,c1)=>
                {
                    var result = c2.CompareTo(c1);
                    return result;
                });
            }
            // Cursor into the generated list. It advances only for gaps, because stored cells take
            // nothing from the list.
            var cell_count = 0;
            for (int row = m_GridRowCount-1; row >=0 ; row--) {
                for (int col=0;col<m_GridColumnCount;col++)
                {
                    if ((m_cells[row,col].CELL_TYPE ==CellTypes.eEmpty))
                    {
                        RYCellDetails cell = cell_layout[row,col];
                        
                        if (m_cells[row,col].CELL_TYPE != CellTypes.eInvalid) {
                            // A gap takes the next generated entry and may receive the rotator
                            // booster under the same non-target rule as the generated path.
                            if (cell == null) {
                                if (!targetIngredients.Contains(nextListToGenerate[cell_count]) && magicalIngredientToGenerate >0)
                                {
                                    var boosterData = new BoosterData(IngredientBoosters.eIngredientRotator,1);
                                    m_cells [row, col].changeCellTypeTo(nextListToGenerate[cell_count], IngredientBlockers.eNone,0,boosterData);
                                    magicalIngredientToGenerate--;
                                }
                                else
                                {
                                    m_cells [row, col].changeCellTypeTo(nextListToGenerate[cell_count], IngredientBlockers.eNone,0);
                                }
                                cell_count++;
                            } else {
                                // A stored cell is copied whole, and its SPAWN_TYPE is set
                                // separately afterwards.
                                m_cells [row, col].changeCellTypeTo(cell);
                                m_cells [row, col].SPAWN_TYPE = cell.SPAWN_TYPE;
                                  // Colour-eater blockers need their ingredient repositioned after
                                  // the copy. A jumping bunny gets no positioning.
                                  if (m_cells[row,col].CELL_BLOCKER ==IngredientBlockers.eColorEater||m_cells[row,col].CELL_BLOCKER ==IngredientBlockers.eSelfSameColorEater)
                                  {
                                            m_cells[row,col].positionIngredientForColorEater();
                                  }
                                  else if (m_cells[row,col].CELL_BLOCKER ==IngredientBlockers.eJumpingBunny )
                                  {
                                       //no need of positioning
                                  }
                            }
                        
                           
                        }
                        m_cells[row,col].updateCellDisplay(true);

                        // Same grow-in as the generated path, but the rotation lasts 0.4 s and
                        // plays once. There is no per-cell yield, so every cell starts animating
                        // in the same frame.
                        m_cells[row, col].gameObject.transform.DOScale(Vector3.zero, 0.2f).From();
                        m_cells[row,col].playCellAnimation(CellAnimations.eIdle);
                        m_cells[row, col].gameObject.transform.DORotate(new Vector3(0, 0, 180), 0.4f).SetRelative().From().SetLoops(1);
                    }
                    // This sits outside the empty check, so every cell in the grid gets the normal
                    // shader, not only the filled ones.
                    m_cells[row, col].changeShader(RYCellDisplayManager.SharedInstance().getNormalShader());
                }
            }

        }


        // Half-second pause after the last cell starts animating. The starting state is then saved
        // before any auto-fill calculation runs.
        yield return new WaitForSeconds(0.5f);
        saveIntialCellState();
        RYGamePlayer.SharedInstance().CELLS_SPAWNED_FIRST_TIME = true;
        // Auto-fill levels run preTileFallCalculations only after the initial state is saved and
        // the first-spawn flag is set.
        if (RYGridConfigManger.Instance().getAutoFillForLevel())
        {
            preTileFallCalculations();
        }
        
        // Levels 1 and below also start the chef animation, again without waiting on it.
        if (RYGamePlayer.SharedInstance().CURRENT_LEVEL <= 1)
        {
            StartCoroutine(GameSceneManager.SharedInstance().mChefController.PlayChefEnableAnimation());
        }
        
        // Runs after the grid is filled and saved, and before the final half-second pause.
        setOneNoisyRat();
        yield return new WaitForSeconds(0.5f);
        // The loading flag clears only after the second pause. mCellSpawnAnimationCompleted is
        // then set before grid details and spawn points are cached, all in the same frame.
        RYGamePlayer.SharedInstance().m_InitialLoadAnimation =false;
        mCellSpawnAnimationCompleted = true;
        CacheCurrentGridDetails();
        CacheSpawnPointsForBreadAndPopCorn();
    }
}
