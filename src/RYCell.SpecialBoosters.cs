/*
 * Handles what a grid cell does when a popper, color bomb, pest buster, booster bag or fly
 * animation reaches it. It collects the cell's ingredient, chips its blocker strength and fires
 * the effects encoded as bit flags in m_booster.m_boosterIndex. Each special-booster method first
 * replaces its flag in that mask with the result of removeBoosterAfromB, then picks target cells
 * through the grid manager and launches pooled particles. It then starts coroutines that change
 * the targets about one second later. isAnimationCompleted gates popperAction and playFlyAnimation
 * so a cell is not re-entered while busy, and isCustomBoosterActionCompleted reports when a
 * special-booster action has finished. The grid manager's magicalHatSelectedCells list and the
 * player's spawn-order counters are shared between cells, so the order in which cells fire changes
 * which targets and boosters they get.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using System.Linq;
using Remy;

public partial class RYCell : MonoBehaviour, IRYCell {

    /// <summary>
    /// Grants extra moves when the eMoreMoves bit is set in the booster mask. For example, a cell
    /// with CELL_BOOSTER_RANGE 3 adds 3 to the player's remaining moves.
    /// </summary>
    void movesBoosterAnimation()
    {
        if (m_booster != null && (m_booster.m_boosterIndex & (int)IngredientBoosters.eMoreMoves) != 0)
        {
            int mBoosterRange = CELL_BOOSTER_RANGE;
            RYGamePlayer.SharedInstance().addToTheRemainingMove(mBoosterRange);

            //Start the 3Moves dispenstion Particle.
            RY3MovesPiece moves = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailable3MovesBoosterPiece();
            // REMAINING_MOVES is read after addToTheRemainingMove, so the particle gets the total
            // that already includes the new moves, plus the booster mask as it was before the flag
            // is replaced below.
            moves.StartAnimation(this.transform.position,new Vector3(0f,3.5f,0f), mBoosterRange, RYGamePlayer.SharedInstance().REMAINING_MOVES,this.m_booster.m_boosterIndex,m_cellIndex);
             
            //Dont remove this next line till we reach the endpoint, as it used when we generate around3 move booster
            m_booster.m_boosterIndex = GameSceneManager.SharedInstance().mGridManager.
                                        removeBoosterAfromB((int)IngredientBoosters.eMoreMoves, m_booster.m_boosterIndex);
        }
    }


    /// <summary>
    /// Runs only when at least one of the four custom flags is set. All four animation methods are
    /// then called in a fixed order, and each checks its own bit, so a cell carrying two of these
    /// flags runs both effects one after the other.
    /// </summary>
    void customBoosterActions()
    {
        if (m_booster != null) {
            if ((m_booster.m_boosterIndex & (int)IngredientBoosters.ePestBuster) != 0 ||
                (m_booster.m_boosterIndex & (int)IngredientBoosters.eMagicalHatBooster) != 0 ||
                (m_booster.m_boosterIndex & (int)IngredientBoosters.eMultipleIngredientConverter) != 0 ||
                (m_booster.m_boosterIndex & (int)IngredientBoosters.eElfBooster) != 0)
            {
                // Cleared before any effect starts. Each effect sets it back to true on its own
                // schedule: the magical hat and converter at once, the pest buster and elf bag
                // only after their one-second coroutines.
                isCustomBoosterActionCompleted = false;
                pestBusterAnimation();
                multiIngredientVariantAnimation();
                MagicalHatAnimation();
                ElfBagAnimation();
            }
               
        }
    }

    /// <summary>
    /// Sends a particle from this cell to every cell holding a fungus, oil spill, self-same color
    /// eater or color eater blocker. After one second, only those targets whose cell type is
    /// eBreakableBlocker take a hit.
    /// </summary>
    void pestBusterAnimation()
    {
        if (m_booster != null && (m_booster.m_boosterIndex & (int)IngredientBoosters.ePestBuster) != 0)
        {
            int mBoosterRange = CELL_BOOSTER_RANGE;

            //Dont remove this next line till we reach the endpoint, as it used when we generate around 4 pestbuster booster
            m_booster.m_boosterIndex = GameSceneManager.SharedInstance().mGridManager.
                                        removeBoosterAfromB((int)IngredientBoosters.ePestBuster, m_booster.m_boosterIndex);
            //Fungus blocker, and oilspill blocker.
            RYGridManager current_Grid_Manager = GameSceneManager.SharedInstance().mGridManager;

            // The four blocker lists are concatenated without removing duplicates, so a cell
            // returned by two queries gets two particles and two hits.
            List<RYCell> pestBusterAffectedCells = current_Grid_Manager.getBlockerCells(IngredientBlockers.eFungus);
            pestBusterAffectedCells.AddRange(current_Grid_Manager.getBlockerCells(IngredientBlockers.eOilSpill));
            pestBusterAffectedCells.AddRange(current_Grid_Manager.getBlockerCells(IngredientBlockers.eSelfSameColorEater));
            pestBusterAffectedCells.AddRange(current_Grid_Manager.getBlockerCells(IngredientBlockers.eColorEater));

            //Entering Center Particle.
            RYPestBusterCenterParticle pestBustCenterParticle = current_Grid_Manager.m_piecesMechanism.getAvailablePestBusterCenterParticle();
            // The center particle plays even when no affected cells are found; the clear coroutine
            // still runs and still sets the completion flag after its wait.
            pestBustCenterParticle.transform.position = this.gameObject.transform.position;
            pestBustCenterParticle.startAnimation();

            for (int blocker = 0; blocker < pestBusterAffectedCells.Count; blocker++)
            {
                //Parent entered for each blockers and their respective pestbuster particle.
                RYPestBusterParticle sideParticle = current_Grid_Manager.m_piecesMechanism.getAvailablePestBusterParticle();
                // Each side particle starts at this cell's position and receives its target cell,
                // so one pooled particle is taken per target.
                sideParticle.transform.position = this.gameObject.transform.position;
                sideParticle.startAnimation(pestBusterAffectedCells[blocker], IngredientBoosters.ePestBuster, m_cellIndex, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
            }

            // The list is handed to the coroutine as is, so the cells cleared are the ones
            // gathered here, not a fresh query one second later.
            StartCoroutine(waitAndClearPestAffectedCells(pestBusterAffectedCells));

        }
    }

    /// <summary>
    /// Emits seven splash pieces at this cell's position, waiting RYConstants.kPointOneSeconds
    /// after each one. This is the star burst shown while the temporary magical hat copy is on
    /// screen.
    /// </summary>
    IEnumerator starFromMagicHat()
    {
        RYGridManager current_Grid_Manager = GameSceneManager.SharedInstance().mGridManager;

        for (int noofStar = 0; noofStar < 7; noofStar++)
        {
            RYSplashesNew pieces = current_Grid_Manager.m_piecesMechanism.getAvailableSplashesNewPiece();

            pieces.displaySplash(this.gameObject.transform.position, CELL_INDEX, RYGridConfigManger.Instance().getCurrentLevelIngredientSet(), IngredientBoosters.eElfBooster,false);
            yield return RYConstants.kPointOneSeconds;
        }


    }
    /// <summary>
    /// Same seven-splash burst as the magical hat version, used by ElfBagAnimation.
    /// </summary>
    IEnumerator starFromElfBag()
    {
        RYGridManager current_Grid_Manager = GameSceneManager.SharedInstance().mGridManager;

        for (int noofStar = 0; noofStar < 7; noofStar++)
        {
            RYSplashesNew pieces = current_Grid_Manager.m_piecesMechanism.getAvailableSplashesNewPiece();
            pieces.displaySplash(this.gameObject.transform.position, CELL_INDEX, RYGridConfigManger.Instance().getCurrentLevelIngredientSet(), IngredientBoosters.eElfBooster, false);
            yield return RYConstants.kPointOneSeconds;
        }


    }
    /// <summary>
    /// Turns nearby cells into boosters drawn from the magical hat spawn sequence. The targets are
    /// chosen by the grid manager within CELL_BOOSTER_RANGE of this cell.
    /// </summary>
    void MagicalHatAnimation()
    {
        if (m_booster != null && (m_booster.m_boosterIndex & (int)IngredientBoosters.eMagicalHatBooster) != 0)
        {
            int mBoosterRange = CELL_BOOSTER_RANGE;

            //Dont remove this next line till we reach the endpoint, as it used when we generate around 5 MultipleIngredient booster
            m_booster.m_boosterIndex = GameSceneManager.SharedInstance().mGridManager.
                                        removeBoosterAfromB((int)IngredientBoosters.eMagicalHatBooster, m_booster.m_boosterIndex);


            RYGridManager current_Grid_Manager = GameSceneManager.SharedInstance().mGridManager;
            // The exclusion list holds every cell any hat or elf bag has already picked, plus this
            // cell, so the grid manager does not hand out the same cell twice or convert the
            // source cell.
            List<RYCell> existingCells = new List<RYCell>();

            existingCells.AddRange(current_Grid_Manager.magicalHatSelectedCells);
            existingCells.Add(this);

            List<RYCell> affectedMagicHatAndElfBagCells = current_Grid_Manager.getCellsToPlaceCustomBooster(IngredientBoosters.eMagicalHatBooster,m_cellIndex,CELL_BOOSTER_RANGE, existingCells);

            // The new picks are recorded in the shared list, so a later hat or elf bag in the same
            // chain skips them.
            current_Grid_Manager.magicalHatSelectedCells.AddRange(affectedMagicHatAndElfBagCells);

            if (affectedMagicHatAndElfBagCells.Count > 0) {
                // A temporary copy of this cell is shown 10% larger, in pressed state and at
                // sorting order 35 so it draws above the grid. It is destroyed after one second,
                // matching the delay before targets change.
                RYCell extraCell = current_Grid_Manager.createAExtraCell(this, IngredientBoosters.eMagicalHatBooster);
                
                extraCell.gameObject.transform.position = this.gameObject.transform.position;
                extraCell.gameObject.transform.localScale = this.gameObject.transform.localScale * 1.1f;
                extraCell.enteredPressedState();
                extraCell.changeSortingOrder(35);
                StartCoroutine(starFromMagicHat());
                Destroy(extraCell.gameObject, 1f);
            }


            for (int i = 0; i < affectedMagicHatAndElfBagCells.Count; i++)
            {
                    // Targets take consecutive entries of kMagicalHatBoosterSpawnOrders. The
                    // counter is shared on the player and only ever incremented here, so a second
                    // hat continues from where the previous one stopped.
                    IngredientBoosters mBoosterName = RYGamePlayer.SharedInstance().kMagicalHatBoosterSpawnOrders[RYGamePlayer.SharedInstance().CURRENT_MAGICAL_HAT_SPAWN_ORDER];

                    //Each particle per cell.
                    RYPestBusterParticle particle = current_Grid_Manager.m_piecesMechanism.getAvailablePestBusterParticle();
                    particle.transform.position = this.gameObject.transform.position;
                    particle.startAnimation(affectedMagicHatAndElfBagCells[i], mBoosterName, m_cellIndex, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());


                    RYCellDetails details = new RYCellDetails();
                    // The range comes from the chef data for that booster type; a value of zero or
                    // less is raised to 1, so a returned 0 becomes range 1.
                    var boosterRange = RYChefDetailManager.SharedInstance().GetChefBoosterRangeByIngredientType(mBoosterName, m_cellIndex);
                    if (boosterRange <= 0)
                        boosterRange = 1;
                    // The details carry this cell's ingredient type, so each target changes to
                    // this cell's ingredient as well as receiving the new booster.
                    details.changeCellTypeTo(m_cellIndex, IngredientBlockers.eNone, 0, new BoosterData(mBoosterName, boosterRange));
                    RYGamePlayer.SharedInstance().CURRENT_MAGICAL_HAT_SPAWN_ORDER++;

                    // The coroutine belongs to the target cell but runs on this cell's
                    // MonoBehaviour, so it stops if this cell's game object is destroyed or
                    // deactivated.
                    StartCoroutine(affectedMagicHatAndElfBagCells[i].waitAndChangeTheCellBooster(details));

            }

            // Set synchronously, before the target cells have actually been changed.
            isCustomBoosterActionCompleted = true;
        }
    }

    /// <summary>
    /// Same target selection and presentation as the magical hat, but boosters come from
    /// kElfBoosterSpawnOrder. All targets share one range, and the targets are blasted once placed.
    /// </summary>
    void ElfBagAnimation()
    {
        if (m_booster != null && (m_booster.m_boosterIndex & (int)IngredientBoosters.eElfBooster) != 0)
        {
            int mBoosterRange = CELL_BOOSTER_RANGE;

            //Dont remove this next line till we reach the endpoint, as it used when we generate around 5 MultipleIngredient booster
            m_booster.m_boosterIndex = GameSceneManager.SharedInstance().mGridManager.
                                        removeBoosterAfromB((int)IngredientBoosters.eElfBooster, m_booster.m_boosterIndex);


            #region ElfBagAnim

            RYGridManager current_Grid_Manager = GameSceneManager.SharedInstance().mGridManager;

            List<RYCell> existingCells = new List<RYCell>();

            existingCells.AddRange(current_Grid_Manager.magicalHatSelectedCells);
            existingCells.Add(this);

            List<RYCell> affectedMagicHatAndElfBagCells = current_Grid_Manager.getCellsToPlaceCustomBooster(IngredientBoosters.eElfBooster, m_cellIndex, CELL_BOOSTER_RANGE, existingCells);

            // Shares magicalHatSelectedCells with the hat, so hats and elf bags never pick each
            // other's cells while that list holds them.
            current_Grid_Manager.magicalHatSelectedCells.AddRange(affectedMagicHatAndElfBagCells);

            if (affectedMagicHatAndElfBagCells.Count > 0)
            {
                RYCell extraCell = current_Grid_Manager.createAExtraCell(this, IngredientBoosters.eElfBooster);

                extraCell.gameObject.transform.position = this.gameObject.transform.position;
                extraCell.gameObject.transform.localScale = this.gameObject.transform.localScale * 1.1f;
                extraCell.enteredPressedState();
                extraCell.changeSortingOrder(35);
                StartCoroutine(starFromElfBag());
                Destroy(extraCell.gameObject, 1f);
            }


            // Computed once from this cell's CELL_BOOSTER_RANGE and applied to every target,
            // unlike the hat, which asks the chef data per booster type.
            var boosterRange_IndivisualBoosterRange = RYGamePlayer.SharedInstance().GetIndivisualBoosterRangeForElfBag(IngredientBoosters.eElfBooster, CELL_BOOSTER_RANGE);

            for (int i = 0; i < affectedMagicHatAndElfBagCells.Count; i++)
            {
                    IngredientBoosters mBoosterName = RYGamePlayer.SharedInstance().kElfBoosterSpawnOrder[RYGamePlayer.SharedInstance().CURRENT_ELF_BAG_SPAWN_ORDER];

                    //Each particle per cell.
                    RYPestBusterParticle particle = current_Grid_Manager.m_piecesMechanism.getAvailablePestBusterParticle();
                    particle.transform.position = this.gameObject.transform.position;
                    particle.startAnimation(affectedMagicHatAndElfBagCells[i], mBoosterName, m_cellIndex, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());


                    RYCellDetails details = new RYCellDetails();

                    details.changeCellTypeTo(m_cellIndex, IngredientBlockers.eNone, 0, new BoosterData(mBoosterName, boosterRange_IndivisualBoosterRange));
                    // Advances the shared elf bag counter once per target, so three targets
                    // consume three consecutive sequence entries.
                    RYGamePlayer.SharedInstance().CURRENT_ELF_BAG_SPAWN_ORDER++;

                    StartCoroutine(affectedMagicHatAndElfBagCells[i].waitAndChangeTheCellBooster(details));

            }

            // Completion of the elf bag is reported by this coroutine, not here.
            StartCoroutine(BlastBoosterBagAffectedCells(affectedMagicHatAndElfBagCells));

            #endregion
        }
    }

    /// <summary>
    /// Waits RYConstants.kOneSeconds, then fires each target's fly animation with a staggered
    /// delay. The delay always equals (i + 1) times mEachBoosterAffectedCellBlastDelay, so with 0.1
    /// the targets start at 0.1, 0.2 and 0.3.
    /// </summary>
    IEnumerator BlastBoosterBagAffectedCells(List<RYCell> affectedCells) {
        yield return RYConstants.kOneSeconds;

        for (int i = 0; i < affectedCells.Count; i++) {
            // CELL_BOOSTER is read from the bag cell. Targets whose isAnimationCompleted is false
            // ignore the call inside playFlyAnimation.
            affectedCells[i].playFlyAnimation(i == 0 ? mEachBoosterAffectedCellBlastDelay :(i + 1) * mEachBoosterAffectedCellBlastDelay, CELL_BOOSTER,1);
        }

        isCustomBoosterActionCompleted = true;
    }

    /// <summary>
    /// Recolors nearby cells to this cell's ingredient type. No exclusion list is passed and
    /// nothing is added to magicalHatSelectedCells, so converter targets may overlap hat or elf
    /// picks.
    /// </summary>
    void multiIngredientVariantAnimation()
    {
        if (m_booster != null && (m_booster.m_boosterIndex & (int)IngredientBoosters.eMultipleIngredientConverter) != 0)
        {
            int mBoosterRange = CELL_BOOSTER_RANGE;

            //Dont remove this next line till we reach the endpoint, as it used when we generate around 5 MultipleIngredient booster
            m_booster.m_boosterIndex = GameSceneManager.SharedInstance().mGridManager.
                                        removeBoosterAfromB((int)IngredientBoosters.eMultipleIngredientConverter, m_booster.m_boosterIndex);

            RYGridManager current_Grid_Manager = GameSceneManager.SharedInstance().mGridManager;
            List<RYCell> affectedMultipleIngredientCells = current_Grid_Manager.
                                                                        getCellsToPlaceCustomBooster(
                                                                            IngredientBoosters.eMultipleIngredientConverter, m_cellIndex, CELL_BOOSTER_RANGE, null);
             
            for (int i = 0; i < affectedMultipleIngredientCells.Count; i++) {

                //Each particle per cell.
                RYPestBusterParticle particle = current_Grid_Manager.m_piecesMechanism.getAvailablePestBusterParticle();
                particle.transform.position = this.gameObject.transform.position;
                particle.startAnimation(affectedMultipleIngredientCells[i], IngredientBoosters.eMultipleIngredientConverter, m_cellIndex, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
                // Each target keeps its blocker, strength and booster and only changes ingredient
                // type; the target's own completion flag is set when its coroutine ends.
                StartCoroutine(affectedMultipleIngredientCells[i].waitAndChangeTheCellType(m_cellIndex));
                

            }
            isCustomBoosterActionCompleted = true;
        }
    }

    /// <summary>
    /// After one second, plays the converter effect on this cell and applies the ingredient and
    /// booster from det. Crab cells and candy-type ingredients keep their contents, but the display
    /// is refreshed in every case.
    /// </summary>
    public IEnumerator waitAndChangeTheCellBooster(RYCellDetails det)
    {
        yield return new WaitForSeconds(1f);

        RYCell cellsToChange = this;

        RYMultipleIngredientBoosterEffect converterEffect = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableMultipleIngredientConverterEffectPiece();
        converterEffect.StartAnimation(this.transform.position);

        BoosterData boostData = new BoosterData(det.BOOSTER_TYPE, det.BOOSTER_RANGE);
        if (cellsToChange.CELL_TYPE != CellTypes.eCrab && !RYGamePlayer.SharedInstance().IsCandyTypeIngredient(cellsToChange.m_cellIndex) && !RYGamePlayer.SharedInstance().IsCandyTypeIngredient(cellsToChange.m_cellIndex)) {
            // The existing blocker type is kept, so a blocked target gets the new ingredient and
            // booster underneath its blocker.
            cellsToChange.changeCellTypeTo(det.INGREDIENT_TYPE, cellsToChange.CELL_BLOCKER, cellsToChange.CELL_BOOSTER_RANGE, boostData);
        }
        cellsToChange.updateCellDisplay(true);

    }

    /// <summary>
    /// After one second, changes only the ingredient type, keeping blocker, strength and booster
    /// data, and marks this target cell's custom action as complete.
    /// </summary>
    public IEnumerator waitAndChangeTheCellType(IngredientsType type)
    {
        yield return new WaitForSeconds(1f);

        RYCell cellsToChange = this;
        RYMultipleIngredientBoosterEffect converterEffect = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableMultipleIngredientConverterEffectPiece();
        converterEffect.StartAnimation(this.transform.position);

        cellsToChange.changeCellTypeTo(type, cellsToChange.CELL_BLOCKER, cellsToChange.BLOCKER_STRENGTH, cellsToChange.CELL_BOOSTER_DATA);
        cellsToChange.updateCellDisplay(true);
        isCustomBoosterActionCompleted = true;
    }

    /// <summary>
    /// Cells that are not eBreakableBlocker only received a particle; they are left unchanged.
    /// </summary>
    IEnumerator waitAndClearPestAffectedCells(List<RYCell> pestBusterAffectedCells)
    {
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < pestBusterAffectedCells.Count; i++)
        {
            if (pestBusterAffectedCells[i].CELL_TYPE == CellTypes.eBreakableBlocker){
                pestBusterAffectedCells[i].pestBusterAffectedAction();
            }
        }

        isCustomBoosterActionCompleted = true;
    }

    /// <summary>
    /// Applies a single pest buster hit. The cell blasts and collects its ingredient if unblocked,
    /// but unlike popperAction it triggers no booster chain. An intact blocker loses one strength;
    /// otherwise the cell is emptied.
    /// </summary>
    public void pestBusterAffectedAction()
    {
        blastMove();
        StartCoroutine(eachCellBlast(m_booster == null ? 0 : m_booster.m_boosterIndex));

        animateScoreValueOnIngredient();

        // Set to false and back to true within this same call, so the false state is visible only
        // to code reached from inside it.
        isAnimationCompleted = false;

        if (m_cellIndex != IngredientsType.eNone && m_cellBlockerType == IngredientBlockers.eNone)
        {
            RYGamePlayer.SharedInstance().collectedIngredients(m_cellIndex, 1);
            GameSceneManager.SharedInstance().mGridManager.collectCollectible(this);
        }

        changeSortingOrder(14);

        animateAffectedSticks();

        if (m_blocker_strength > 0)
        {

            animateBlockerPieces();

            m_blocker_strength--;
            // Strength is clamped at 0. From 2 the cell keeps its blocker at 1; from 1 it reaches
            // 0, counts one broken blocker and has its blocker type cleared.
            m_blocker_strength = m_blocker_strength < 0 ? 0 : m_blocker_strength;

            if (m_blocker_strength == 0)
            {
                RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType, 1);
            }


            m_cellBlockerType = m_blocker_strength > 0 ? m_cellBlockerType : IngredientBlockers.eNone;

            changeCellTypeTo(m_cellIndex, m_cellBlockerType, m_blocker_strength, m_booster);

                    


        }
        else
        {
            //tablecloth
            var currentlevelgridmanager = GameSceneManager.SharedInstance().mGridManager;

            // Null is passed for both optional arguments, so only this cell's coordinates are
            // tested.
            var HasTablecloth = currentlevelgridmanager.HasTableCloth(x_CoOrdinate, y_CoOrdinate, null, null);

            if (HasTablecloth)
            {
                // The flag lives on the grid manager and is only ever set here. Once one cell has
                // tablecloth, every later cell emptied by this path spreads tablecloth too.
                currentlevelgridmanager.CAN_SPRED_TABLECLOTH = true;

            }

            if (currentlevelgridmanager.CAN_SPRED_TABLECLOTH)
            {
                currentlevelgridmanager.SetTableCloth(x_CoOrdinate, y_CoOrdinate);

            }

            // The booster is kept while the ingredient and blocker are cleared.
            changeCellTypeTo(IngredientsType.eNone, IngredientBlockers.eNone, 0, m_booster);
        }

        isAnimationCompleted = true;

        changeSortingOrder(12);

        updateCellDisplay(true);
    }

    /// <summary>
    /// Spawns broken-blocker pieces, except for color eaters, counter blockers and honey. Wobbly
    /// jelly is skipped at strength 1 because popperAction plays its own collection for it. Callers
    /// invoke this before decrementing, so strength is the pre-hit value.
    /// </summary>
    void animateBlockerPieces()
    {
        if (m_cellBlockerType != IngredientBlockers.eColorEater && m_cellBlockerType != IngredientBlockers.eSelfSameColorEater && m_cellBlockerType != IngredientBlockers.eMovingCounterBlocker
         && m_cellBlockerType != IngredientBlockers.eStagnantCounterBlocker && m_cellBlockerType != IngredientBlockers.eNormalCounterBlocker && m_cellBlockerType != IngredientBlockers.eColorStagnantCounterBlocker
         && m_cellBlockerType != IngredientBlockers.eColorNormalCounterBlocker && m_cellBlockerType != IngredientBlockers.eColorMovingCounterBlocker && m_cellBlockerType != IngredientBlockers.eHoney) {
            if (m_cellBlockerType != IngredientBlockers.eWobblyJelly || BLOCKER_STRENGTH != 1) {
                RYBlockerPieces pieces = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableBlockerPiece();
                pieces.animateBlockerPieces(this.gameObject.transform.position, m_cellBlockerType, m_cellIndex, false);
            }
        }
    }

    void animateScoreValueOnIngredient()
    {
    }

    /// <summary>
    /// Plays the generic goal animation for mussels, counts one broken blocker of the current
    /// blocker type, then clears ingredient, blocker and booster together.
    /// </summary>
    public void MusselCollectionAnimation() {
        RYGenericGoalCollection genericGoal = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableGenericCollection();
        genericGoal.transform.position = this.gameObject.transform.position;

        genericGoal.startAnimation(this.gameObject.transform.position, IngredientBlockers.eMussels, m_cellIndex);

        RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType, 1);

        changeCellTypeTo(IngredientsType.eNone, IngredientBlockers.eNone, 0, null);

        updateCellDisplay(true);

    }

    /// <summary>
    /// Main hit from a popper. Large blocker bottoms, jumping bunnies and chocolate monsters only
    /// react visually. Every other cell that is not already animating blasts, collects, fires its
    /// boosters and loses one blocker strength.
    /// </summary>
    public void popperAction()
    {
        //if cell type is large spinner bottom or jumping bunny or chocolate monster then no blast happen here
        if (isAnimationCompleted && CELL_TYPE != CellTypes.eLargeBlockerBottom && CELL_TYPE != CellTypes.eJumpingBunny 
            && m_cellBlockerType != IngredientBlockers.eChocolateMonster && m_cellBlockerType != IngredientBlockers.eJumpingChocolateMonster) {
            blastMove();
            
            StartCoroutine(eachCellBlast(m_booster == null ? 0 : m_booster.m_boosterIndex));

            animateScoreValueOnIngredient();

            isAnimationCompleted = false;

            if (m_cellIndex != IngredientsType.eNone && m_cellBlockerType == IngredientBlockers.eNone)
            {
                RYGamePlayer.SharedInstance().collectedIngredients(m_cellIndex, 1);
                GameSceneManager.SharedInstance().mGridManager.collectCollectible(this);
            }

            changeSortingOrder(14);

            // The mask is captured before movesBoosterAnimation and customBoosterActions replace
            // their flags, so animateAffectedCellsList still receives the full original mask.
            int mBoosterIndex = 0;

            if (m_booster != null)
            {

                mBoosterIndex = m_booster.m_boosterIndex;

            }

            userUsedBooster(mBoosterIndex);

            movesBoosterAnimation();


            customBoosterActions();

            animateAffectedCellsList(mBoosterIndex);

            affectedAdjcentCellsAnimations();

            animateAffectedSticks();

            bool isFullyAnimationCompleted = false;

            if (m_blocker_strength > 0)
            {
                animateBlockerPieces();

                // Mussels at strength 1 are left untouched here, keeping strength 1 and the
                // blocker, so their final removal is handled elsewhere. The decrement path
                // therefore runs for mussels only from strength 2 upward.
                if (m_blocker_strength == 1 && m_cellBlockerType == IngredientBlockers.eMussels) {
                    //no need to update like other blocker due to mussels clcik
                    //done to maintain animation and blast chain with out change
                }
                else {
                    m_blocker_strength--;
                    m_blocker_strength = m_blocker_strength < 0 ? 0 : m_blocker_strength;

                    if (m_blocker_strength == 0)
                    {
                        // Reached only when this hit takes strength to 0; the matching collection
                        // animation is then chosen by blocker type.
                        RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType, 1);

                        //cupcake
                        if (m_cellBlockerType == IngredientBlockers.eMovingCounterBlocker
                            || m_cellBlockerType == IngredientBlockers.eStagnantCounterBlocker
                            || m_cellBlockerType == IngredientBlockers.eNormalCounterBlocker
                            || m_cellBlockerType == IngredientBlockers.eColorStagnantCounterBlocker
                            || m_cellBlockerType == IngredientBlockers.eColorNormalCounterBlocker
                            || m_cellBlockerType == IngredientBlockers.eColorMovingCounterBlocker)
                        {


                            cupcakeCollectionAnimation();


                        }
                        else if (m_cellBlockerType == IngredientBlockers.eStationaryChickenEgg)
                        {
                            //chickegg
                            chickEggCollectionAnimation();

                        }
                        else if (m_cellBlockerType == IngredientBlockers.eBread || m_cellBlockerType == IngredientBlockers.ePopCorn
                            || m_cellBlockerType == IngredientBlockers.eMussels)
                        {

                            //Bread
                            //Popcorn
                            genericCollectionAnimation();
                        }
                        else if (m_cellBlockerType == IngredientBlockers.eHoney)
                        {
                            //honeyDrum
                            genericCollectionAnimation();
                            var currentlevelgridmanager = GameSceneManager.SharedInstance().mGridManager;
                            if (!currentlevelgridmanager.IsHoneyHasStrengthIsOne(x_CoOrdinate, y_CoOrdinate))
                            {
                            }
                        }
                        else if (m_cellBlockerType == IngredientBlockers.eWobblyJelly)
                        {

                            //Wobbly Jelly
                            RYWobblyJellyCollection iceCollection = GameSceneManager.SharedInstance()
                                .mGridManager.m_piecesMechanism.getAvailableWobblyJellyCollection();
                            // The jelly collection piece is placed and scaled to this cell before
                            // and after starting its animation.
                            iceCollection.transform.position = this.gameObject.transform.position;

                            iceCollection.startAnimation(this.gameObject.transform.position, m_cellIndex);

                            iceCollection.gameObject.transform.localScale = this.gameObject.transform.localScale;
                        }
                    }

                    if (m_cellBlockerType == IngredientBlockers.eMussels)
                    {
                        // Called for every decrementing hit on mussels, even when strength stays
                        // above 0.
                        RYGamePlayer.SharedInstance().UpdateMusselsCount();
                    }

                    // The blocker type is cleared only at strength 0, and changeCellTypeTo then
                    // writes the new strength and type back with the current booster.
                    m_cellBlockerType = m_blocker_strength > 0 ? m_cellBlockerType : IngredientBlockers.eNone;

                    changeCellTypeTo(m_cellIndex, m_cellBlockerType, m_blocker_strength, m_booster);
                }


            }
            else
            {
                // True only when the cell had no blocker strength at all; a cell whose blocker was
                // hit, even fully broken, passes false to poperFlyAnimation.
                isFullyAnimationCompleted = true;
            }

            StartCoroutine(poperFlyAnimation(isFullyAnimationCompleted));
        }
        else if (CELL_TYPE == CellTypes.eLargeBlockerBottom) {//large spinner is processed on its own
            // Large blocker bottoms run their own animation and skip the blast.
            AnimateLargeBlockerForPicker();
        }
        else if (CELL_TYPE == CellTypes.eJumpingBunny) {//onece it hitted it should update the visual
            playCellAnimation(CellAnimations.eChop);
        }
        else if (m_cellBlockerType == IngredientBlockers.eChocolateMonster || m_cellBlockerType == IngredientBlockers.eJumpingChocolateMonster) {//onece it hitted it should update the visual
            playCellAnimation(CellAnimations.eChop);
        }
    }

    /// <summary>
    /// Color bomb hit. Glaze loses cellCount strength at once; ice cubes are counted as broken;
    /// other non-honey blockers are removed without counting. Item ingredients are collected, then
    /// the cell blasts. Nothing happens while isAnimationCompleted is false.
    /// </summary>
    public void colorBomberAction(int cellCount) {
        if (isAnimationCompleted) {
            mAffectedByColorBomb = true;

            if (CELL_TYPE == CellTypes.eGlaze) {
                if (m_blocker_strength > 0) {

                    // The whole count is subtracted in one step: strength 3 with cellCount 5
                    // becomes -2, which counts as broken and is then clamped to 0 with the blocker
                    // cleared.
                    m_blocker_strength -= cellCount;

                    if (m_blocker_strength <= 0) {
                        RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType, 1);

                        //cupcake
                        if (m_cellBlockerType == IngredientBlockers.eMovingCounterBlocker
                            || m_cellBlockerType == IngredientBlockers.eStagnantCounterBlocker
                            || m_cellBlockerType == IngredientBlockers.eNormalCounterBlocker
                            || m_cellBlockerType == IngredientBlockers.eColorStagnantCounterBlocker
                            || m_cellBlockerType == IngredientBlockers.eColorNormalCounterBlocker
                            || m_cellBlockerType == IngredientBlockers.eColorMovingCounterBlocker) {
                            cupcakeCollectionAnimation();
                        }
                        else if (m_cellBlockerType == IngredientBlockers.eStationaryChickenEgg) {
                            //chickegg
                            chickEggCollectionAnimation();
                        }
                        else if (m_cellBlockerType == IngredientBlockers.eBread || m_cellBlockerType == IngredientBlockers.ePopCorn) {
                            //Bread
                            //Popcorn
                            genericCollectionAnimation();
                        }
                    }
                }

                if (m_blocker_strength <= 0) {
                    m_blocker_strength = 0;
                    m_cellBlockerType = IngredientBlockers.eNone;
                }

                updateCellDisplay(true);
            }
            else if (CELL_BLOCKER != IngredientBlockers.eHoney) {
                // Ice only has its break counted here; its blocker type is not cleared in this
                // branch.
                if (CELL_BLOCKER == IngredientBlockers.eIceCube) {
                    //ice
                    RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType, 1);
                }
                else {
                    changeCellTypeTo(m_cellIndex, IngredientBlockers.eNone, 0, m_booster);
                }
            }

            //If cell holds items(Stick, Banner, Flower Pot, Cake Stand) animate and remove it
            if (RYGamePlayer.SharedInstance().kItemTypesIngredients.Contains(m_cellIndex))
            {
                collectItem(m_cellIndex, RYGamePlayer.SharedInstance().getAvailablePositionForCollection(), true);
            }

            // isAnimationCompleted is still true at this point, so this blast always proceeds and
            // runs the booster chain from blastAnimation.
            playFlyAnimation(0, CELL_BOOSTER);
        }
    }

    public void setAnimationState(bool val) {
        isAnimationCompleted = val;
    }

    /// <summary>
    /// Starts a blast only when the cell is idle and marks it busy at once, so a second call before
    /// the state is reset with setAnimationState does nothing. boosterAffected is stored as the
    /// booster that caused the hit.
    /// </summary>
    public void playFlyAnimation(float wait, int boosterAffected, int rewardCount = 1)
    {
        if (isAnimationCompleted) {

            mAffectedBooster = boosterAffected;

            if (RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN) {
                // The reward fly plays only once the level complete screen has been shown.
                rewardFlyAnimation(rewardCount);
            }
            //Ingredient Blocker Blast - 0.05f
            isAnimationCompleted = false;
            float waitTime = wait;

            StartCoroutine(blastAnimation(waitTime));
        }
    }

    /// <summary>
    /// Write-only and inverted: setting true stores false in m_allowMultipleBlockerDestruction.
    /// </summary>
    public bool DISABLE_MULTIPLE_DESTRUCTION_PER_BLOCKER {

        set {
            m_allowMultipleBlockerDestruction = !value;
        }

    }
    
     /// <summary>
     /// Broom stick blast that skips the idle check for cells without a booster, so plain cells can
     /// be hit again while animating. Cells carrying a booster are still blocked while busy, so
     /// their booster chain is not fired twice.
     /// </summary>
     public void playFlyAnimationBroomStick(float wait, int rewardCount = 1)
    {
        int currentBooster = 0;

        if (m_booster != null)
        {
            currentBooster = m_booster.m_boosterIndex;
        }


        if (currentBooster != 0 && !isAnimationCompleted) {
            
            return;
        }

        // Forced to true on every broom stick hit that gets past the check above.
        m_allowMultipleBlockerDestruction = true;

        if (RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN) {
            rewardFlyAnimation(rewardCount);
        }
        //Ingredient Blocker Blast - 0.05f
        isAnimationCompleted = false;
        float waitTime = wait;

        StartCoroutine(blastAnimation(waitTime));
    }

    /// <summary>
    /// After 0.05 seconds, collects an unblocked ingredient and runs the same booster chain as
    /// popperAction, then starts playPieceFly. Blocker strength is not touched here.
    /// </summary>
    IEnumerator blastAnimation(float waitTime)
    {
        yield return new WaitForSeconds(0.05f);     
                
        if (m_cellIndex != IngredientsType.eNone && m_cellBlockerType == IngredientBlockers.eNone)
        {
            // Item-type ingredients are not counted through collectedIngredients here, but
            // collectCollectible is still called for them.
            if (!RYGamePlayer.SharedInstance().IsItemTypeIngredient(m_cellIndex))
            { 
                RYGamePlayer.SharedInstance().collectedIngredients(m_cellIndex, 1);
            }

            GameSceneManager.SharedInstance().mGridManager.collectCollectible(this);
        }

        // The mask is read after the delay, so flags replaced during those 0.05 seconds are
        // already reflected.
        int currentBooster = 0;

        if (m_booster != null)
        {
            currentBooster = m_booster.m_boosterIndex;
        }

        changeSortingOrder(14);

        userUsedBooster(currentBooster);

        movesBoosterAnimation();


        customBoosterActions();

        animateAffectedCellsList(currentBooster);

        affectedAdjcentCellsAnimations();

        animateAffectedSticks();

        StartCoroutine(playPieceFly());
        
    }

    /// <summary>
    /// Maps the spine model's current animation name back to its enum through the display manager.
    /// </summary>
    public Remy.CellAnimations getCurrentRunningAnimation()
    {
        return RYCellDisplayManager.SharedInstance().getAnimationByName(m_cellSpinModel.getCurrentAnimationName());
    }

    public string getCurrentRunningBlockerAnimationName()
    {
        string name = string.Empty;

        name = m_blockerSpinModel.getCurrentAnimationName();

        return name;
    }

    public string getCurrentRunningAnimationName()
    {
        return m_cellSpinModel.getCurrentAnimationName();
    }

    /// <summary>
    /// Plays the chop once, then switches to a looping chop from the completion callback; both
    /// calls share the same setUpPose value.
    /// </summary>
    public void playPressedAndMoved() {
        bool setUpPose = true;

        playCellAnimation(CellAnimations.eChop, false, 1f, (val) => {
            playCellAnimation(CellAnimations.eChopLoop, true, 1f, null, setUpPose);
        }, setUpPose);

    }

    /// <summary>
    /// Scales the blocker model to the given scale over 0.05 seconds.
    /// </summary>
    public void scaleCandyBasket(Vector3 scale, float time)
    {
        m_blockerSpinModel.transform.DOScale(scale, 0.05f);
    }

    /// <summary>
    /// Counts the item against m_cellIndex, not the itemtype argument, and empties the cell,
    /// booster included, before spawning the pooled item piece that flies to pos.
    /// </summary>
    public void collectItem(IngredientsType itemtype, Vector3 pos, bool isAllocatedPos)
    {
        RYGamePlayer.SharedInstance().collectedIngredients(m_cellIndex, 1);

        changeCellTypeTo(IngredientsType.eNone, IngredientBlockers.eNone, 0, null);

        RYItemCollection itemCollection = GameSceneManager.SharedInstance().mGridManager.
            m_piecesMechanism.getAvailableItemPiece();

        itemCollection.transform.localScale = this.gameObject.transform.localScale;

        itemCollection.transform.position = this.gameObject.transform.position;

        // After reparenting, the piece belongs to the current grid rather than this cell. The
        // local scale is set again because SetParent keeps world scale by default.
        itemCollection.transform.SetParent(GameSceneManager.SharedInstance().mGridManager.m_currentGrid.transform);
        itemCollection.transform.localScale = this.gameObject.transform.localScale;

        // The animation starts one cell-height (the cell's y scale) below this cell's position and
        // also receives the cell's scale.
        itemCollection.startAnimation(this.gameObject.transform.position + new Vector3(0, -this.gameObject.transform.localScale.y, 0), itemtype, pos, isAllocatedPos,this.gameObject.transform.localScale);

        updateCellDisplay(true);
    }



    /// <summary>
    /// Resets the blocker model's scale to 1, plays the pressed animation once, then returns the
    /// cell to its looping idle animation.
    /// </summary>
    public void animateFungus() {
        m_blockerSpinModel.transform.localScale=Vector3.one;
        String fungusPressedAnimation = RYCellDisplayManager.SharedInstance().
                getIngridientAnimationNames(this, CellAnimations.ePressed);

        

        m_blockerSpinModel.playAnimation(fungusPressedAnimation, false, (val) => {

            playCellAnimation(CellAnimations.eIdle, true);

        });
    }

    /// <summary>
    /// Setting true resets the per-turn flags: no blocker destroyed this turn, honey jar may
    /// animate again, and any monster's adjacent-match mark is cleared. Setting false does the
    /// opposite.
    /// </summary>
    public bool ENABLE_BLOCKER_DESTRUCTION {

        set {
            m_blockerDestroyedInThisTurn = !value;
            m_canAnimateHoneyJar = value;
            if (m_monsterData != null) {
                m_monsterData.m_IsAdjacentMatchMadeInThisTurn = !value;
            }
        }
    }

    /// <summary>
    /// Resolves the animation name for the given state for this cell through the display manager.
    /// </summary>
    public string getAnimationNameByState(Remy.CellAnimations anim) {
        string animationName = RYCellDisplayManager.SharedInstance().
                getIngridientAnimationNames(this, anim);

        return animationName;
    }

}
