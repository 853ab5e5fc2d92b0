/*
 * Runs the magic wand booster, which lifts every normal ingredient into a bowl and sets them back
 * regrouped by ingredient. It also holds the grid's per-frame timers, track movement, hint display
 * and a few smaller actions. MagicWandAction snapshots each eNormal cell into RYCellDetails and
 * blanks it to eBlancingEntity. It then refills the blanks one ingredient group at a time, flood
 * filling from the first blank cell in row-major order, and passes the result to mMagicBowlAlgo
 * for cluster checks. Update counts down the tutorial, hint and table cloth timers and fires each
 * when it runs out. saveIntialCellState records the new board after the wand, mussel collection
 * and track rotation.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Remy;
using UnityEngine;

public partial class RYGridManager : MonoBehaviour {

    /// <summary>
    /// Accepts the tap only when inCell is not one of the listed cell types, not a listed
    /// ingredient and carries no blocker. During tutorial 252 it must also be the cell named by the
    /// first MATCH_CELLS entry, and the grid must not be busy.
    /// </summary>
    IEnumerator MagicWandAction(RYCell inCell){

        RYGamePlayScreen gameScreen = GameSceneManager.SharedInstance().GAME_PLAY_SCREEN;
        // Sensitivity 0 freezes booster bar scrolling for the whole run.
        gameScreen.m_scrollController.SetScrollSensitivity(0);

        bool isMoveValidForTutorial = true;
        bool isMagicWandAffects = true;
        isMagicWandAffects = RYGridConfigManger.Instance().checkIfMagicWandAffects();
        if(RYTutorialManager.SharedInstance().TUTORIAL_IN_VIEW && RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null){
            // Tutorial 252 compares getIdByIndex of the tapped cell with the first MATCH_CELLS
            // entry parsed as an int. A mismatch refuses the tap.
            if(RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 252){
                int id = getIdByIndex(inCell.X,inCell.Y);
                if(id == System.Convert.ToInt32(RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.MATCH_CELLS[0])){
                    isMoveValidForTutorial = true; 
                }else{
                    isMoveValidForTutorial = false;
                }
            }
        }


        // Cell types the wand refuses, checked only against the tapped cell's CELL_TYPE.
        List<CellTypes> unAffectedCells = new List<CellTypes>();
        unAffectedCells.Add(CellTypes.eEmpty);
        unAffectedCells.Add(CellTypes.eInvalid);
        unAffectedCells.Add(CellTypes.eItem);
        unAffectedCells.Add(CellTypes.eStar);
        unAffectedCells.Add(CellTypes.eCrab);
        unAffectedCells.Add(CellTypes.eBasket);
        unAffectedCells.Add(CellTypes.ePlant);
        unAffectedCells.Add(CellTypes.eChocolateMonster);
        unAffectedCells.Add(CellTypes.ePumkin);
        unAffectedCells.Add(CellTypes.eCandies);
        unAffectedCells.Add(CellTypes.eJar);
        unAffectedCells.Add(CellTypes.eLargeBlockerBottom);
        unAffectedCells.Add(CellTypes.eJumpingMonster);

        unAffectedCells.Add(CellTypes.eJelly);
        unAffectedCells.Add(CellTypes.eJumpingBunny);

        unAffectedCells.Add(CellTypes.eHoneyJar);

        // Ingredients the wand refuses, checked against the tapped cell's CELL_INDEX.
        List<IngredientsType> unAffectedIngredientType = new List<IngredientsType>();
        unAffectedIngredientType.Add(IngredientsType.eBroomStick);
        unAffectedIngredientType.Add(IngredientsType.eHumptyDumpty);
        unAffectedIngredientType.Add(IngredientsType.eGummyBear);
        unAffectedIngredientType.Add(IngredientsType.eFrenchFries);
        unAffectedIngredientType.Add(IngredientsType.eDonut);
        unAffectedIngredientType.Add(IngredientsType.eConeGirl);
        unAffectedIngredientType.Add(IngredientsType.eCandy);
        unAffectedIngredientType.Add(IngredientsType.eRainbow);
        unAffectedIngredientType.Add(IngredientsType.eStar);
        unAffectedIngredientType.Add(IngredientsType.eItem);

        List<IngredientBlockers> unAffectedIngredientBlockers = new List<IngredientBlockers>();
        // Every blocker value except eNone goes into the list, so any blocked cell is refused.
        unAffectedIngredientBlockers = System.Enum.GetValues(typeof(IngredientBlockers)).Cast<IngredientBlockers>().ToList();
        unAffectedIngredientBlockers.Remove(IngredientBlockers.eNone);

        bool magicWandUsageAllowedOnCell = !unAffectedCells.Contains(inCell.CELL_TYPE)
        && !unAffectedIngredientType.Contains(inCell.CELL_INDEX)
        && !unAffectedIngredientBlockers.Contains(inCell.CELL_BLOCKER)
        && isMoveValidForTutorial;


        if(magicWandUsageAllowedOnCell)
        {
            // Filled by the snapshot pass below in row-major order. Each entry holds the item's
            // details and the coordinates it came from.
            List<RYCellDetails> NormalCellDetails = new List<RYCellDetails>();

            // A busy grid ignores the tap silently. Nothing is consumed and the booster stays
            // selected, because the deselect happens inside this branch.
            if(!m_isGridBusy){
                mInGameBoosterUsageDone = false;
                hideBoosterUsageUI();

                RYGamePlayScreen screen = GameSceneManager.SharedInstance().GAME_PLAY_SCREEN;
                if(screen != null){
                    screen.deselectInGameBooster(InGameUIDisplay.eMagicWand);
                }
                screen.DisableChefUpgradeButtonOnBoosterUsage();


                // Chefs are hidden before the wand starts and hidden again after the wand
                // animation begins. They are shown only once the bowl sequence is over.
                GameSceneManager.SharedInstance().mChefController.setAllChefsVisiblity(false);

			    //Update UI
                if(!RYTutorialManager.SharedInstance().TUTORIAL_IN_VIEW 
                    && RYGridConfigManger.Instance().checkIfMagicWandAffects())
                {
                    // Stock is used only outside tutorials, and only when checkIfMagicWandAffects
                    // is true. The count drops by one and is clamped at zero, and the sink and
                    // usage are reported.
                    int counter = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eMagicWand);

                    counter--;
                    counter = counter<0?0:counter;

                    RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eMagicWand,counter,true);
                    RYAnalyticsEventManager.SharedInstance().BoosterSinks(RYGamePlayer.SharedInstance().CURRENT_LEVEL,VirtualPurchaseItems.eMagicWand);

                    RYUserConfigManager.SharedInstance().SetUserVirtualItemUsed(VirtualPurchaseItems.eMagicWand, 1);
                }

                GameSceneManager.SharedInstance().OnMagicWandUsed();
			
			    //End
                RYMagicWand magicWand = m_piecesMechanism.getAvailableMagicWand();
                // The wand comes from the pieces pool, and its object later drives the bowl
                // rotation.
                magicWand.StartMagicWandAnimation();

                GameSceneManager.SharedInstance().mChefController.setAllChefsVisiblity(false);
                
                // The grid stays busy until the bowl sequence finishes, which blocks the hint
                // timer in Update.
                m_isGridBusy = true;
                // Snapshot pass: each eNormal cell's ingredient, blocker, strength and booster are
                // copied with its coordinates. The cell keeps its blocker and booster but becomes
                // eBlancingEntity, which marks it as a slot to refill below. Other cell types are
                // untouched and never refilled.
                for(int i = 0; i < m_GridRowCount; ++i){
                    for(int j = 0; j < m_GridColumnCount; ++j){
                        if(m_cells[i,j].CELL_TYPE == CellTypes.eNormal){
                            RYCellDetails temp = new RYCellDetails();
                            temp.changeCellTypeTo(m_cells[i,j].CELL_INDEX,m_cells[i,j].CELL_BLOCKER,m_cells[i,j].BLOCKER_STRENGTH,new BoosterData(m_cells[i,j].CELL_BOOSTER,m_cells[i,j].CELL_BOOSTER_RANGE));
                            temp.setCoOrdinatesOfCell(i,j);
                            NormalCellDetails.Add(temp);

                            m_cells[i,j].changeCellTypeTo(IngredientsType.eBlancingEntity,m_cells[i,j].CELL_BLOCKER,m_cells[i,j].BLOCKER_STRENGTH, m_cells[i,j].CELL_BOOSTER_DATA);
                        }
                    }
                }
                // Regrouping runs when the config says the wand affects the board, or once an
                // earlier wand has run the else branch. The first wand under a config that says it
                // does not affect takes the else branch, which puts every item back in its own
                // slot and raises mMagicWandMatchCount, so the next use regroups.
                if(RYGridConfigManger.Instance().checkIfMagicWandAffects()  || mMagicWandMatchCount > 0){
                    // Sorts by INGREDIENT_TYPE ascending, comparing c2 to c1, so equal ingredients
                    // become consecutive.
                    NormalCellDetails.Sort(delegate(RYCellDetails c2 , RYCellDetails c1) {
                        int temp = c2.INGREDIENT_TYPE.CompareTo(c1.INGREDIENT_TYPE);
                        return temp;
                    });

                    List<List<RYCellDetails>> ingredientWiseList = new List<List<RYCellDetails>>();
                    int rangeStart = 0;
                    int range = 0;

                    // Splits the sorted list into runs of one ingredient. range counts the current
                    // run. When item i differs from item i+1, items rangeStart to i are taken and
                    // a new run starts at i+1. The last item is never reached by the loop, so the
                    // final GetRange adds one. Example: A,A,B,C,C gives [A,A], [B], [C,C]. With no
                    // normal cells the final GetRange(0, 1) throws.
                    for(int i = 0; i < NormalCellDetails.Count-1; ++i)
                    {
                        range++;
                        if(NormalCellDetails[i].INGREDIENT_TYPE != NormalCellDetails[i+1].INGREDIENT_TYPE){
                            ingredientWiseList.Add(NormalCellDetails.GetRange(rangeStart,range));
                            rangeStart = i+1;
                            range = 0;
                        }

                    }
                    ingredientWiseList.Add(NormalCellDetails.GetRange(rangeStart,range+1));

                    // Two sorts by size follow. The second one, descending, reorders the whole
                    // list, so only it decides the order.
                    ingredientWiseList.Sort(delegate(List<RYCellDetails> c2 , List<RYCellDetails> c1) {
                        int temp = c2.Count.CompareTo(c1.Count);
                        return temp;
                    });
                
                    List<RYCellDetails> tempNormalCellDetails = new List<RYCellDetails>();

                    ingredientWiseList.Sort(delegate(List<RYCellDetails> a, List<RYCellDetails> b) {
                        return b.Count.CompareTo(a.Count);
                    });

                    // Walking the descending list backwards appends groups from smallest to
                    // largest. Example: sizes A=5, C=3, B=2 give B,B,C,C,C and then five A.
                    for(int i = ingredientWiseList.Count-1; i >= 0; --i){
                        tempNormalCellDetails.AddRange(ingredientWiseList[i]);
                    }   
                    // cellDetailIndex is the next detail to place and only moves forward across
                    // every restart of the scan below.
                    int cellDetailIndex = 0; 

                    List<RYCell> connectedCellClusters = new List<RYCell>();
                    int cellDetailCount = tempNormalCellDetails.Count;
                    
                    // Holds the ingredient of the group being placed. A change in the next
                    // detail's ingredient triggers a restart.
                    IngredientsType lastMatchedIngredientWiseList = tempNormalCellDetails[cellDetailIndex].INGREDIENT_TYPE;
                    
                    // Placement scan: the first blank cell found in row-major order seeds
                    // connectedCellClusters. The loop below appends blank neighbours to that list
                    // while walking it, so a group spreads breadth-first from its seed. When the
                    // next detail belongs to a new ingredient, the scan restarts at row 0, column
                    // 0, so every group seeds at the first blank cell left on the board.
                    for(int i = 0; i < m_GridRowCount; ++i)
                    {
                        for(int j = 0; j < m_GridColumnCount; ++j)
                        {   
                            
                            // A filled cell leaves the cluster empty, so the loop below does not
                            // run for it and the scan moves on.
                            connectedCellClusters.Clear();

                            if(m_cells[i,j].CELL_INDEX == IngredientsType.eBlancingEntity){
                                connectedCellClusters.Clear();
                                connectedCellClusters.Add(m_cells[i,j]);    
                            }

                            int cellClusterIndex = 0;
                            bool handleMatchedRun = false;
                            // Walks cluster members while details remain. Members appended during
                            // the walk are visited too, which gives the breadth-first spread.
                            for(; cellDetailIndex < cellDetailCount 
                                && cellClusterIndex < connectedCellClusters.Count
                                ; cellClusterIndex++)
                            {
                                // Group boundary check before each member. Setting j to -1 makes
                                // the loop increment land on column 0 of row 0.
                                if(cellDetailIndex < tempNormalCellDetails.Count
                                    && lastMatchedIngredientWiseList != tempNormalCellDetails[cellDetailIndex].INGREDIENT_TYPE)
                                {
                                    lastMatchedIngredientWiseList = tempNormalCellDetails[cellDetailIndex].INGREDIENT_TYPE;
                                    i = 0;
                                    j = -1;
                                    break;
                                }

                                RYCellDetails inCellDetail;
                                // matching main cell
                                if(connectedCellClusters[cellClusterIndex].CELL_INDEX == IngredientsType.eBlancingEntity){
                                    inCellDetail = tempNormalCellDetails[cellDetailIndex];
                                    cellDetailIndex = cellDetailIndex+1;
                                    
                                    connectedCellClusters[cellClusterIndex].changeCellTypeTo(
                                        inCellDetail.INGREDIENT_TYPE
                                        ,inCellDetail.CELL_BLOCKER
                                        ,inCellDetail.BLOCKER_STRENGTH
                                        ,inCellDetail.CELL_BOOSTER_DATA
                                        );
                                    connectedCellClusters[cellClusterIndex].updateCellDisplay(true);
                                    // The cell is placed where its new item used to sit, and that
                                    // origin and its own slot are saved as the bowl path, so the
                                    // items appear to travel to their new cells.
                                    connectedCellClusters[cellClusterIndex].transform.position = m_gridPositions[inCellDetail.X,inCellDetail.Y].transform.position;
                                    // Saving cell properties to magic bowl
                                    connectedCellClusters[cellClusterIndex].SaveItemMovementDetailsToMagicBowl(
                                        m_gridPositions[inCellDetail.X,inCellDetail.Y].transform.position,
                                        m_gridPositions[connectedCellClusters[cellClusterIndex].X,connectedCellClusters[cellClusterIndex].Y].transform.position
                                    );
                                }

                                // Each blank neighbour of the current member takes the next detail
                                // in the same way and joins the cluster. Neighbours already filled
                                // are skipped.
                                List<RYCell> adjacentCluster = getAdjacentCells(connectedCellClusters[cellClusterIndex]);
                                
                                int adjacentClusterSize = adjacentCluster.Count;

                                RYCell newMatchedCell = null;

                                for(int i2 = 0; cellDetailIndex < cellDetailCount 
                                && i2 < adjacentClusterSize; i2++)
                                {
                                    // A group change inside the neighbour loop sets
                                    // handleMatchedRun, which restarts the scan once control
                                    // leaves the cluster loop.
                                    if(cellDetailIndex < tempNormalCellDetails.Count
                                        && lastMatchedIngredientWiseList != tempNormalCellDetails[cellDetailIndex].INGREDIENT_TYPE)
                                    {
                                        lastMatchedIngredientWiseList = tempNormalCellDetails[cellDetailIndex].INGREDIENT_TYPE;
                                        handleMatchedRun = true;
                                        break;
                                    }

                                    if(adjacentCluster[i2].CELL_INDEX == IngredientsType.eBlancingEntity){
                                        // proceed with normal matching                                        
                                        inCellDetail = tempNormalCellDetails[cellDetailIndex];
                                        cellDetailIndex = cellDetailIndex+1;


                                        // Change properties of the cell
                                        adjacentCluster[i2].changeCellTypeTo(
                                            inCellDetail.INGREDIENT_TYPE
                                            ,inCellDetail.CELL_BLOCKER
                                            ,inCellDetail.BLOCKER_STRENGTH
                                            ,inCellDetail.CELL_BOOSTER_DATA
                                            );
                                            
                                        // Take cell to proper position
                                        adjacentCluster[i2].updateCellDisplay(true);
                                        // As with the seed, the item starts from the grid position
                                        // it came from.
                                        adjacentCluster[i2].transform.position = m_gridPositions[inCellDetail.X,inCellDetail.Y].transform.position;


                                        // Saving cell properties to magic bowl
                                        adjacentCluster[i2].SaveItemMovementDetailsToMagicBowl(
                                            m_gridPositions[inCellDetail.X,inCellDetail.Y].transform.position,
                                            m_gridPositions[adjacentCluster[i2].X,adjacentCluster[i2].Y].transform.position
                                        );

                                        // check for new matched cell
                                        newMatchedCell = adjacentCluster[i2];
                                        // Contains keeps a cell from joining the cluster twice.
                                        if(newMatchedCell != null && !connectedCellClusters.Contains(newMatchedCell))
                                        {
                                            connectedCellClusters.Add(newMatchedCell);
                                        }
                                        
                                    }

                                }

                                if(handleMatchedRun)
                                {
                                    i = 0;
                                    j = -1;
                                    break;
                                }

                            }

                            // Once every detail is placed, both indices are pushed past their
                            // bounds to end the scan.
                            if(cellDetailIndex >= cellDetailCount){
                                i = m_GridRowCount;
                                j = m_GridColumnCount;
                                break;
                            }
                        }
                    }

                    // mMagicBowlAlgo is primed with the number of ingredient groups. When it
                    // reports more clusters than groups, MergeClusters is called with the group
                    // count.
                    mMagicBowlAlgo.Initialization(ingredientWiseList.Count,this);

                    int totalClusters = mMagicBowlAlgo.TotalClustersFormed();

                    
                    if(totalClusters > ingredientWiseList.Count){
                    mMagicBowlAlgo.MergeClusters(ingredientWiseList.Count,this);
                    }
                }else{
                    // Puts each item back in its own slot. Blank cells are met in the same
                    // row-major order as the snapshot, so index walks NormalCellDetails in step
                    // and each cell gets back its own detail and position.
                    mMagicWandMatchCount++;
                    int index = 0;
                    for(int i = 0; i < m_GridRowCount; ++i){
                        for(int j = 0; j < m_GridColumnCount; ++j){
                            if(m_cells[i,j].CELL_INDEX == IngredientsType.eBlancingEntity){
                                RYCellDetails inCellDetail = NormalCellDetails[index++];
                                    
                                // Change properties of the cell
                                m_cells[i,j].changeCellTypeTo(
                                    inCellDetail.INGREDIENT_TYPE
                                    ,inCellDetail.CELL_BLOCKER
                                    ,inCellDetail.BLOCKER_STRENGTH
                                    ,inCellDetail.CELL_BOOSTER_DATA
                                    );

                                // Take cell to proper position                                
                                m_cells[i,j].updateCellDisplay(true);
                                m_cells[i,j].transform.position = m_gridPositions[inCellDetail.X,inCellDetail.Y].transform.position;

                                // Saving cell properties to magic bowl
                                m_cells[i,j].SaveItemMovementDetailsToMagicBowl(
                                    m_gridPositions[inCellDetail.X,inCellDetail.Y].transform.position,
                                    m_gridPositions[m_cells[i,j].X,m_cells[i,j].Y].transform.position
                                );
                            }
                        }
                    }
                }
                

                // Bowl sequence for each normal cell: move in, wait 1 second, redraw, spin the
                // bowl for 1 second, then move out.
                for(int i = 0; i < m_GridRowCount; ++i){
                    for(int j = 0; j < m_GridColumnCount; ++j){
                        if(m_cells[i,j].CELL_TYPE == CellTypes.eNormal){
                            m_cells[i,j].MoveItemToMagicBowl();
                        }
                    }
                }
                yield return new WaitForSeconds(1f);

                for(int i = 0; i < m_GridRowCount; ++i){
                    for(int j = 0; j < m_GridColumnCount; ++j){
                        if(m_cells[i,j].CELL_TYPE == CellTypes.eNormal){
                            m_cells[i,j].updateCellDisplay(true);
                        }
                    }
                }
                magicWand.PlayBowlRotateAnimation();
                yield return new WaitForSeconds(1f);

                for(int i = 0; i < m_GridRowCount; ++i){
                    for(int j = 0; j < m_GridColumnCount; ++j){
                        if(m_cells[i,j].CELL_TYPE == CellTypes.eNormal){
                            m_cells[i,j].MoveItemFromMagicBowl();
                        }
                    }
                }

			    //Update UI
			    if(screen != null){
					// The booster count on screen is refreshed only when the screen exists.
					screen.updateInGameBoosterCount();
			    }

			    // Waits on shared yield instructions from RYConstants before the grid is released.
			    yield return RYConstants.kOnePointFiveSeconds;
			    yield return RYConstants.kPointTwoSeconds;

                screen.EnableChefUpgradeButtonOnBoosterUsage();
                GameSceneManager.SharedInstance().mChefController.setAllChefsVisiblity(true);
                


                // The grid is released and the new layout saved as the initial cell state before
                // the final waits, so the hint timer and input are no longer blocked by
                // m_isGridBusy while those waits run.
                m_isGridBusy = false;
                mGridGamePlayState = GridGamePlayState.ePlay;
                mInGameBoosterUsageDone = true;

                saveIntialCellState();

			    yield return RYConstants.kPointEightSeconds;
			    yield return RYConstants.kOnePointFiveSeconds;
                //End
            }
        }
        // Runs on every path, including a refused or ignored tap. Sensitivity goes back to 2 only
        // when more than three boosters are unlocked.
        if (gameScreen.UnlockedBoosters.Count>3)
        {
            gameScreen.m_scrollController.SetScrollSensitivity(2);
        }


    }

    /// <summary>
    /// Nudges a star cell and its row neighbours. The star rocks 0.25 right and back, then 0.25
    /// left and back, each move taking 0.4 seconds with a yoyo return. After 0.5 seconds the right
    /// neighbour bounces 0.15 right, and 0.6 seconds later the left neighbour bounces 0.15 left.
    /// </summary>
    IEnumerator pushStarAdjcentCells(RYCell starCell){

        RYCell leftCell = null;
        RYCell rightCell = null;

        // Neighbours are read only within the column range, so a star on an edge nudges just one
        // side.
        if(starCell.Y-1 >= 0){
            leftCell = m_cells[starCell.X,starCell.Y-1];
        }

        if(starCell.Y+1 < m_GridColumnCount){
            rightCell = m_cells[starCell.X,starCell.Y+1];
        }

        // Each step checks m_isGridBusy when it starts, so a move begun mid-sequence cancels the
        // nudges that have not started yet.
        if(!m_isGridBusy){
            starCell.transform.DOLocalMoveX(0.25f,.4f).SetRelative(true).SetEase(Ease.InExpo).SetLoops(2,LoopType.Yoyo).OnComplete(
                () => {
                    starCell.transform.DOLocalMoveX(-0.25f,.4f).SetRelative(true).SetEase(Ease.InExpo).SetLoops(2,LoopType.Yoyo).OnComplete(

                        ()=>{
                        }
                    );
                }
            );
        }

        yield return new WaitForSeconds(.5f);

        if(rightCell != null && !m_isGridBusy){
            rightCell.transform.DOLocalMoveX(0.15f,.4f).SetRelative(true).SetEase(Ease.OutExpo).SetLoops(2,LoopType.Yoyo);
        }

        yield return new WaitForSeconds(.6f);

        if(leftCell != null && !m_isGridBusy){
            leftCell.transform.DOLocalMoveX(-0.15f,.4f).SetRelative(true).SetEase(Ease.OutExpo).SetLoops(2,LoopType.Yoyo);
        }

    }

    /// <summary>
    /// Runs the snapshot and grouping of MagicWandAction without sorting or placing. Runs are split
    /// on row-major order, so one ingredient can form several groups; A,B,A gives three. Every
    /// normal cell is left as eBlancingEntity.
    /// </summary>
    void testAlgo(){
        List<RYCellDetails> NormalCellDetails = new List<RYCellDetails>();

        for(int i = 0; i < m_GridRowCount; ++i){
            for(int j = 0; j < m_GridColumnCount; ++j){
                if(m_cells[i,j].CELL_TYPE == CellTypes.eNormal){
                    RYCellDetails temp = new RYCellDetails();
                    temp.changeCellTypeTo(m_cells[i,j].CELL_INDEX,m_cells[i,j].CELL_BLOCKER,m_cells[i,j].BLOCKER_STRENGTH,new BoosterData(m_cells[i,j].CELL_BOOSTER,m_cells[i,j].CELL_BOOSTER_RANGE));
                    temp.setCoOrdinatesOfCell(i,j);
                    NormalCellDetails.Add(temp);

                    m_cells[i,j].changeCellTypeTo(IngredientsType.eBlancingEntity,m_cells[i,j].CELL_BLOCKER,m_cells[i,j].BLOCKER_STRENGTH, m_cells[i,j].CELL_BOOSTER_DATA);
                }
            }
        }

        List<List<RYCellDetails>> ingredientWiseList = new List<List<RYCellDetails>>();
        int rangeStart = 0;
        int range = 0;

        for(int i = 0; i < NormalCellDetails.Count-1; ++i)
        {
            range++;
            if(NormalCellDetails[i].INGREDIENT_TYPE != NormalCellDetails[i+1].INGREDIENT_TYPE){
                ingredientWiseList.Add(NormalCellDetails.GetRange(rangeStart,range));
                rangeStart = i+1;
                range = 0;
            }
        }
        ingredientWiseList.Add(NormalCellDetails.GetRange(rangeStart,range+1));

        mMagicBowlAlgo.Initialization(ingredientWiseList.Count,this);

        int totalClusters = mMagicBowlAlgo.TotalClustersFormed();

        

        if(totalClusters > ingredientWiseList.Count){
            mMagicBowlAlgo.MergeClusters(ingredientWiseList.Count,this);
        }
    }

    /// <summary>
    /// Collects every mussel only when each entry in m_MusselsCells has blocker strength exactly 1.
    /// The counter stops at the first entry that does not, so reaching Count means none failed.
    /// Otherwise, including when the list is empty, control passes to HoneyAction.
    /// </summary>
    public void CollectMussels(){
        int cntr = 0;
        for(cntr= 0;cntr < m_MusselsCells.Count;cntr++){
            if(!(m_MusselsCells[cntr].BLOCKER_STRENGTH==1)){
                break;
            }
        }
        if(m_MusselsCells.Count>0 && cntr==m_MusselsCells.Count)
        {
            for(int i=0;i<m_MusselsCells.Count;i++)
            {
                m_MusselsCells[i].MusselCollectionAnimation();
            }
            // After the collection animations the state is saved, the list emptied and the fall
            // computed.
            saveIntialCellState();
            m_MusselsCells.Clear();
            preTileFallCalculations();
        }
        else
             HoneyAction();
    }

    public void Update() {

        // Rat chatter timer counts down each frame and stops once it reaches zero or below.
        if(mRatChatteringTimeRemaining>0){
            mRatChatteringTimeRemaining-=Time.deltaTime;
        }

        // Levels 2 and 3 only. The tutorial timer runs every frame there and is reset to
        // mWaitTimeForTutorials on each expiry.
        if(RYGamePlayer.SharedInstance().CURRENT_LEVEL == 2 || RYGamePlayer.SharedInstance().CURRENT_LEVEL == 3){

            List<GoalDetail> goalDetails = RYGamePlayer.SharedInstance().GOAL_DETAILS;
            bool recipeGoalAvailable = false;

            // A recipe goal counts only while its COUNT is above zero.
            for(int i = 0; i < goalDetails.Count; ++i){
                if(goalDetails[i].GOAL_TYPE == GoalType.eRecipe){
                    if(goalDetails[i].COUNT > 0){
                        recipeGoalAvailable = true;
                        break;
                    }

                }
            }

            mTutorialWaitTime -= Time.deltaTime;

            if(mTutorialWaitTime <= 0){
                mTutorialWaitTime = mWaitTimeForTutorials;
                // On level 2, when a recipe goal is still open and the grid is idle, the current
                // generic gameplay tutorial is displayed at each expiry.
                if(recipeGoalAvailable && RYGamePlayer.SharedInstance().CURRENT_LEVEL == 2 && !m_isGridBusy){
                    if(RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null
                        && RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_TYPE == TutorialType.eGenericGamePlay){
                        RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                    }
                }
            }
        }

        // The hint timer runs only while the board is idle, settled, spawned and in play, with no
        // hint already showing.
        if(m_currentGrid != null && !m_isGridBusy && !m_hintShowing && postCellFallComplete
        && GRID_PLAY_STATE == GridGamePlayState.ePlay && mCellSpawnAnimationCompleted){
            m_hintRemainingTime -= Time.deltaTime;
        }

        // Once expired, the timer is not reset until a hint is shown, so the hint appears on the
        // first frame every condition holds.
        if(m_hintRemainingTime <= 0){
            bool canShowTutorial = false;

            // Hints are held back while an ingredient, picker, color bomb, swapper or magic wand
            // tutorial is next in line.
            if(RYTutorialManager.SharedInstance().HAS_NEXT_TUTORIAL){
                RYTutorialDetail tutorial = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;
                if(tutorial != null){
                    if( tutorial.TUTORIAL_TYPE == TutorialType.eIngredientTutorial
                    ||	tutorial.TUTORIAL_TYPE == TutorialType.ePicker
                    ||	tutorial.TUTORIAL_TYPE == TutorialType.eColorBomb
                    ||  tutorial.TUTORIAL_TYPE == TutorialType.eSwapper
                    ||  tutorial.TUTORIAL_TYPE == TutorialType.eMagicWandTutorial){
                        canShowTutorial = true;
                    }
                }
            }

            // The hint is also held back while a forced match or forced tutorial is active, or
            // while the level complete screen is shown.
            if(!RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN && m_currentGrid != null && !m_isGridBusy && postCellFallComplete && !m_hintShowing
            && !canShowTutorial
            && !m_forceMatch
            && !RYTutorialManager.SharedInstance().FORCED_TUTORIAL
            && GRID_PLAY_STATE == GridGamePlayState.ePlay){
                // m_hintShowing blocks both the countdown and a second hint, and it is not cleared
                // here.
                m_hintShowing = true;

                m_hintRemainingTime = HINT_TIME;

                animateHint();
            }
        }
        
        
        // Table cloth flights are driven each frame only while mTableClothId has a non-default
        // value.
        if(mTableClothId != default(Collectibles))
        {
            PlayTable_ClothFlyAnimation();
        }
    }

    /// <summary>
    /// Uses the same timer pattern as the hint in Update, with mTableClothRemaingTime and
    /// TABLE_CLOTH_TIME. The timer only counts down while the board is idle, settled and in play.
    /// </summary>
    private void PlayTable_ClothFlyAnimation()
    {
        if(m_currentGrid != null && !m_isGridBusy && !mIsTableClothAnimating && postCellFallComplete
        && GRID_PLAY_STATE == GridGamePlayState.ePlay && mCellSpawnAnimationCompleted    
        ){
            mTableClothRemaingTime -= Time.deltaTime;
        }
        
        if(mTableClothRemaingTime <= 0 )
        {
            bool canShowTutorial = false;

            // The same booster and ingredient tutorials that hold back hints also hold back the
            // flight.
            if(RYTutorialManager.SharedInstance().HAS_NEXT_TUTORIAL)
            {
                RYTutorialDetail tutorial = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;
                if(tutorial != null)
                {
                    if( tutorial.TUTORIAL_TYPE == TutorialType.eIngredientTutorial
                    ||	tutorial.TUTORIAL_TYPE == TutorialType.ePicker
                    ||	tutorial.TUTORIAL_TYPE == TutorialType.eColorBomb
                    ||  tutorial.TUTORIAL_TYPE == TutorialType.eSwapper
                    ||  tutorial.TUTORIAL_TYPE == TutorialType.eMagicWandTutorial)
                    {
                        canShowTutorial = true;
                    }
                }
            }
            
            if(!RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN && m_currentGrid != null && !m_isGridBusy && postCellFallComplete && !mIsTableClothAnimating
            && !canShowTutorial
            && !m_forceMatch
            && !RYTutorialManager.SharedInstance().FORCED_TUTORIAL
            && GRID_PLAY_STATE == GridGamePlayState.ePlay
            ){
                // mIsTableClothAnimating blocks both the countdown and a second flight, and it is
                // not cleared here.
                mIsTableClothAnimating = true;

                mTableClothRemaingTime = TABLE_CLOTH_TIME;

                PlayFlyAnimationForTableCloth();
            }  
        }
    }

    /// <summary>
    /// Turning spawning off reloads the move counter from the grid config. Turning it on leaves the
    /// counter unchanged.
    /// </summary>
    public void setFungusSpawning(bool val){
        spawnFungusForNextMove = val;
        if(!val){
            m_moveFungusCounter = RYGridConfigManger.Instance().getFungusCounter();
        }
    }

    /// <summary>
    /// Advances every track by one cell. Cells at a track edge switch to the masking shader, and
    /// every grid cell and every helper in mTrackCells runs moveOnTrackPath. When the timer below
    /// completes, each track's contents are rotated and the visuals reset.
    /// </summary>
    void moveOnTrack(){
        for(int i = 0; i < m_GridRowCount; ++i){
            for(int j = 0; j < m_GridColumnCount; ++j){
                if(mTrackLayout != null){
                    // mTrackLayout is indexed by cell id. A value above zero marks a track slot,
                    // and only those cells at a track edge get the masking shader.
                    if (0 < mTrackLayout[getIdByIndex(i,j)])
                    {
                        if (m_cells[i,j].IS_CELL_AT_EDGE_OF_TRACK)
                        {
                            m_cells[i,j].changeShader(RYCellDisplayManager.SharedInstance().getMaskingShader());
                        }       
                    }
                }
                m_cells[i,j].moveOnTrackPath();
            }
        }

        // Helper cells are shown at m_trackerCellLocalScale and masked before they move.
        for(int i = 0; i < mTrackCells.Count; ++i)
        {
            mTrackCells[i].gameObject.SetActive(true);
            mTrackCells[i].gameObject.transform.localScale = m_trackerCellLocalScale;
            mTrackCells[i].changeShader(RYCellDisplayManager.SharedInstance().getMaskingShader());
            mTrackCells[i].moveOnTrackPath();
        }
        float time = 0.3f;

        time = 0.3f;
        // DOTween.To with an empty setter only waits 0.3 seconds; the shifting is all in
        // onComplete.
        DOTween.To(
            r => {
            }, 0f, 1f, time
        ).onComplete = ()=>{
            for (int t = 0; t < mCurrentTracks.Count; t++)
            {
                List<RYCell> lTrackCells = new List<RYCell>();

                // Track order lists cell ids, which are turned into row and column. A track needs
                // at least one cell, since its last entry is read below.
                List<int> trackOrder = mCurrentTracks[t].GetTrackOrder();

                for(int index = 0; index < trackOrder.Count; ++index)
                {
                    int x = getRowIndexById(trackOrder[index]);
                    int y = getColumnIndexById(trackOrder[index]);

                    lTrackCells.Add(m_cells[x,y]);

                }

                // The last cell's details and its color eater, plant and monster data are saved
                // first, because the shift overwrites them.
                RYCellDetails tempLast = new RYCellDetails();
                tempLast.changeCellTypeTo(lTrackCells[lTrackCells.Count-1].CELL_INDEX,
                lTrackCells[lTrackCells.Count-1].CELL_BLOCKER,
                lTrackCells[lTrackCells.Count-1].BLOCKER_STRENGTH,
                lTrackCells[lTrackCells.Count-1].CELL_BOOSTER,
                lTrackCells[lTrackCells.Count-1].CELL_BOOSTER_RANGE);


                ColorEaterData colorEaterData = lTrackCells[lTrackCells.Count - 1].COLOR_EATER_DATA;
                PlantData plantData =  lTrackCells[lTrackCells.Count - 1].PLANT_DATA;
                ChocolateEaterData monseterData = lTrackCells[lTrackCells.Count-1].MONSTER_DATA;

                // Shift positions
                for(int i = lTrackCells.Count-1; i > 0; --i)
                {
                    // Walking from the end, each cell copies the one before it, so every source is
                    // read before it is overwritten. Example: contents a,b,c on cells 0,1,2 become
                    // c,a,b once cell 0 takes the saved last.
                    RYCell prevCell = lTrackCells[i-1];
                    // Change cell properties
                    lTrackCells[i].changeCellTypeTo(prevCell.CELL_INDEX,
                        prevCell.CELL_BLOCKER,
                        prevCell.BLOCKER_STRENGTH,
                        prevCell.CELL_BOOSTER,
                        prevCell.CELL_BOOSTER_RANGE
                    );

                    lTrackCells[i].UpdateColorEaterProperties(prevCell.COLOR_EATER_DATA);
                    lTrackCells[i].UpdatePlantProperties(prevCell.PLANT_DATA);
                    lTrackCells[i].UpdateMonsterProperties(prevCell.MONSTER_DATA);
  
                }

                // Cell 0 receives the saved last cell, which closes the loop.
                lTrackCells[0].changeCellTypeTo(tempLast);
                lTrackCells[0].UpdateColorEaterProperties(colorEaterData);
                lTrackCells[0].UpdatePlantProperties(plantData);
                lTrackCells[0].UpdateMonsterProperties(monseterData);


                for(int i = 0; i < lTrackCells.Count; ++i)
                {
                    lTrackCells[i].updateCellDisplay(true);
                }

                // After each track's shift, all grid cells are snapped back to their grid
                // positions, which undoes the path movement.
                for(int i = 0; i < m_GridRowCount; ++i){
                    for(int j = 0; j < m_GridColumnCount; ++j){
                        m_cells[i,j].transform.position = m_gridPositions[i,j].transform.position;
                    }
                }
            }


            // Helper cells are destroyed only after every track is shifted. Then every cell gets
            // the normal shader and rendering back.
            for(int i = mTrackCells.Count-1; i >= 0; --i){
                Destroy(mTrackCells[i].gameObject);
            }

            for(int i = 0; i < m_GridRowCount; ++i){
                for(int j = 0; j < m_GridColumnCount; ++j){
                    m_cells[i,j].changeShader(RYCellDisplayManager.SharedInstance().getNormalShader());
                    m_cells[i,j].setRenderingOfCell(true);
                }
            }

            // The rotated board is saved as the initial state before the fall is computed with
            // postCellFallComplete set.
            saveIntialCellState();

            mTrackCells.Clear();

            postCellFallComplete = true;
            preTileFallCalculations();
        };

    }

    /// <summary>
    /// Asks getHint for a possible move and shows it in one of two ways. A hint with more cells
    /// than LongMatchHintLength has each cell bounce; a shorter one draws a trail through the
    /// cells' positions. Example: if LongMatchHintLength returned 4, a five-cell hint bounces and a
    /// three-cell hint gets the trail. A null hint shows nothing.
    /// </summary>
    void animateHint(){
        
        var possibleHints = getHint();

        if(possibleHints != null){
            int cellCount = 3;
            cellCount = possibleHints.Count;
            List<Vector3> positions = new List<Vector3>();
            for(int i = 0; i < cellCount && i < possibleHints.Count;++i){
                
                positions.Add(possibleHints[i].gameObject.transform.position);
                if(cellCount > RYGridConfigManger.Instance().LongMatchHintLength()){
                    possibleHints[i].playCellAnimation(CellAnimations.eBounce,true,1f,null,true);
                }

            }

            // The trail uses the positions gathered above, in the order getHint returned the
            // cells.
            if(cellCount <= RYGridConfigManger.Instance().LongMatchHintLength()){
                mHintTrail.AnimateHintTrail(positions);
            }
        }
    }

}
