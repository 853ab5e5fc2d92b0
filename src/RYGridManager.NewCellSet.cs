/*
 * Builds the board's layered background sprites sized from the orthographic main camera, places
 * boosters onto cells with their effects, and refills blank cells with newly generated
 * ingredients. The background layers are parented under m_currentGridBackground, and their
 * renderers are kept in fields (m_TotalBorderRenderer, GradientSprite, mNewTopGradient,
 * GradientSpriteChild) for later use. The refill and spawn-id passes walk rows from the last index
 * down to 0 and columns left to right, so blank cells are counted, filled and numbered in the same
 * order. A refill consumes one generated ingredient per blank cell in that order, then saves the
 * cell state and runs the fall calculations.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class RYGridManager : MonoBehaviour
{
    /// <summary>
    /// Sizes everything from the camera: a row is 48% of the view height divided by the row count,
    /// and a cell is that height times the width constant. With orthographicSize 5 (view height 10)
    /// and 8 rows, a row is 10 * 0.48 / 8 = 0.6 and m_baseWidth is about 0.666.
    /// </summary>
    public void createGridBackGround(bool animate)
    {
        float DESIGN_GRID_BG_WIDTH = 1.10989010989011f;
        float GRID_ROW_BASE_HEIGHT = (Camera.main.orthographicSize * 2) * 0.48f / (m_GridRowCount);
        float CAMERA_AXIS_HEIGHT = Camera.main.orthographicSize * 2;
        float CAMERA_AXIS_WIDTH = CAMERA_AXIS_HEIGHT * Camera.main.aspect;
        m_baseWidth = GRID_ROW_BASE_HEIGHT * DESIGN_GRID_BG_WIDTH;
        m_baseHeight = GRID_ROW_BASE_HEIGHT;
        // Half the column span measured from the centre: 9 columns give 4 (integer division), and
        // 8 columns give 3.5.
        float currentGridN = m_GridColumnCount % 2 == 1 ? m_GridColumnCount / 2 : (m_GridColumnCount - 1) / 2f;
        float currentGridM = m_GridRowCount % 2 == 1 ? m_GridRowCount / 2 : (m_GridRowCount - 1) / 2f;
        float CELL_L_VALUE_IN_X = -(currentGridN * (GRID_ROW_BASE_HEIGHT + (GRID_ROW_BASE_HEIGHT * (DESIGN_GRID_BG_WIDTH / 10.0f))));
        float CELL_L_VALUE_IN_Y = -(GRID_ROW_BASE_HEIGHT / 2);

        float SCREEN_MARGIN_FOR_GRID_BACKGROUND = CAMERA_AXIS_HEIGHT * 0.645f;
        // Places the background's y at 64.5% of the view height, measured from the bottom edge.
        // With a view height of 10 this is 6.45 - 5 = 1.45.
        float camera_bg_y_position = SCREEN_MARGIN_FOR_GRID_BACKGROUND - (CAMERA_AXIS_HEIGHT / 2);

        Vector3 initPosition = new Vector3(-CAMERA_AXIS_WIDTH / 2, camera_bg_y_position);
        GameObject newGrid = Instantiate(m_GridBackground, initPosition, m_GridBackground.transform.rotation);
        SpriteRenderer bg = newGrid.GetComponent<SpriteRenderer>();
        // The sprite and its tint both come from the grid colour theme of the current level. The
        // top layer below repeats the same lookup, so both layers match.
        bg.sprite = RYCellDisplayManager.SharedInstance().getGridBackgroundSprite(RYGridConfigManger.Instance().getGridColorForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL));
        bg.color = RYCellDisplayManager.SharedInstance().getGridBackgroundSpriteColor(RYGridConfigManger.Instance().getGridColorForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL));
        // Slot 0 holds the main background renderer and slot 1 holds the top layer renderer, which
        // is assigned further down.
        m_TotalBorderRenderer[0] = newGrid.GetComponent<SpriteRenderer>();

        // The main background spans the full view width and 64% of the view height, which is 6.4
        // units tall when the view height is 10.
        newGrid.transform.localScale = new Vector3(CAMERA_AXIS_WIDTH, CAMERA_AXIS_HEIGHT * 0.64f, 1.0f);
        newGrid.transform.SetParent(m_currentGridBackground.transform);

        // overlap sprite 

        GameObject gradientSprite = Instantiate(m_GridBackground_gradient, initPosition, m_GridBackground_gradient.transform.rotation);

        // The gradient overlay is scaled to 79% of the main background on both axes.
        gradientSprite.transform.localScale = new Vector3(CAMERA_AXIS_WIDTH * 0.79f, CAMERA_AXIS_HEIGHT * 0.64f * 0.79f, 1.0f);
        gradientSprite.transform.SetParent(m_currentGridBackground.transform);

        // Height left over above the rows. Row height times row count is always 0.48 of the view
        // height, so this is 0.64H - 0.5328H = 0.1072H whatever the row count. For H = 10 it is
        // 1.072.
        float scaleFactor = CAMERA_AXIS_HEIGHT * 0.64f - (GRID_ROW_BASE_HEIGHT * 1.11f * m_GridRowCount);

        gradientSprite.GetComponent<SpriteRenderer>().color = RYCellDisplayManager.SharedInstance().getGridOverlayColorByTheme(RYGridConfigManger.Instance().getGridColorForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL));
        GradientSprite = gradientSprite.GetComponent<SpriteRenderer>();

        GameObject topGrid = Instantiate(m_GridBackground_top, initPosition, m_GridBackground_top.transform.rotation);
        bg = topGrid.GetComponent<SpriteRenderer>();
        bg.sprite = RYCellDisplayManager.SharedInstance().getGridBackgroundSprite(RYGridConfigManger.Instance().getGridColorForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL));
        bg.color = RYCellDisplayManager.SharedInstance().getGridBackgroundSpriteColor(RYGridConfigManger.Instance().getGridColorForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL));

        GameObject newGradientsprt = Instantiate(m_GridBackground_gradient_top, initPosition, m_GridBackground_top.transform.rotation);
        newGradientsprt.name = "new_gradient";
        // Keeps the renderer of the prefab's first child, so the top gradient prefab must have at
        // least one child.
        mNewTopGradient = newGradientsprt.transform.GetChild(0).GetComponent<SpriteRenderer>();
        newGradientsprt.transform.localScale = new Vector3(CAMERA_AXIS_WIDTH, scaleFactor, 1.0f);
        newGradientsprt.transform.SetParent(m_currentGridBackground.transform);

        newGradientsprt.transform.GetChild(0).GetComponent<SpriteRenderer>().color = RYCellDisplayManager.SharedInstance().getGridOverlayColorByTheme(RYGridConfigManger.Instance().getGridColorForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL));
        // Moves the top gradient from the background container to the overlay, so it now follows
        // the overlay's transform. SetParent keeps world position by default, so the sprite does
        // not jump on screen.
        newGradientsprt.transform.SetParent(GradientSprite.gameObject.transform);

        m_TotalBorderRenderer[1] = topGrid.GetComponent<SpriteRenderer>();

        m_TopGridBackground = topGrid;
        topGrid.transform.localScale = new Vector3(CAMERA_AXIS_WIDTH, scaleFactor, 1.0f);
        Vector3 localPos = topGrid.transform.localPosition;
        // z is set before parenting, while localPosition is still a world position, and SetParent
        // keeps that world depth.
        localPos.z = 1;
        topGrid.transform.localPosition = localPos;
        topGrid.transform.SetParent(m_currentGridBackground.transform);

        Vector3 finalPosition = initPosition;
        finalPosition.y = 5f;
        finalPosition.x = -1f * CAMERA_AXIS_WIDTH / 2;

        // With animate, the whole container is parked at local y -347.6. This method never moves
        // it back.
        if (animate)
        {
            Vector3 curPos = m_currentGridBackground.transform.localPosition;
            curPos.y = -347.6f;
            m_currentGridBackground.transform.localPosition = curPos;
        }

        // Walks two levels down from the overlay. Because newGradientsprt was attached to the
        // overlay just above, the result depends on which child sits at index 0 under the overlay.
        GradientSpriteChild = GradientSprite.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>();
    }

    public void gridStartAnimation()
    {
        // Only starts the cell spawn coroutine and returns at once. The animation runs over later
        // frames.
        StartCoroutine(cellSpawnAnimation());
    }

    /// <summary>
    /// Converts the cell to inType while keeping its current blocker and blocker strength. The
    /// multiple-ingredient converter builds a BoosterData and plays its converter effect. Every
    /// other booster passes the raw type and its length straight to changeCellTypeTo. The result is
    /// recorded with saveIntialCellState in both cases.
    /// </summary>
    public void placeBoosterOverCell(RYCell inCell, int boosterType, Remy.IngredientsType inType)
    {
        if (boosterType == (int)Remy.IngredientBoosters.eMultipleIngredientConverter)
        {
            RYMultipleIngredientBoosterEffect multipleIngredientConverter = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableMultipleIngredientConverterEffectPiece();
            multipleIngredientConverter.StartAnimation(inCell.transform.position);

            BoosterData inData = new BoosterData((Remy.IngredientBoosters)boosterType, RYVirtualItemDetailManager.SharedInstance().getBoosterLength((Remy.IngredientBoosters)boosterType, inType));

            inCell.changeCellTypeTo(inType, inCell.CELL_BLOCKER, inCell.BLOCKER_STRENGTH, inData);

            inCell.updateCellDisplay(true);
        }
        else
        {
            inCell.changeCellTypeTo(inType, inCell.CELL_BLOCKER, inCell.BLOCKER_STRENGTH,boosterType , RYVirtualItemDetailManager.SharedInstance().getBoosterLength((Remy.IngredientBoosters)boosterType, inType));

            inCell.updateCellDisplay(true);
        }

        // The dust, move, flash and blast effects play only while no moving tracks exist, the same
        // condition IsMovingTrackExist reports as false.
        if (mCurrentTracks.Count == 0)
        {
            RYDustEffect dustEffect = m_piecesMechanism.getAvailableDustEffect();
            dustEffect.startAnimation(inCell.gameObject.transform.position, Remy.IngredientsType.eVeggies);
            ingredientMoveEffect(inCell, true);

            RYFlashEffectPiece FlashEffecPiece = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableFlashEffectPiece();
            FlashEffecPiece.StartAnimation(inCell.transform.position);

            RYFireBlast fireBlast = m_piecesMechanism.getAvailableBlastPiece();
            fireBlast.scales(inCell.gameObject.transform.position);
        }
        saveIntialCellState();
    }

    #region Sticks Logic

    void createSticks()
    {
        createHorizontalSticks();
        createVerticalSticks();
    }

    #endregion

    public bool IsMovingTrackExist()
    {
        // Returns true exactly when mCurrentTracks holds at least one entry.
        bool state = true;
        if (mCurrentTracks.Count == 0)
        {
            state = false;
        }
        return state;
    }
    /// <summary>
    /// First counts the blank (eBlancingEntity) cells so the config can generate one ingredient per
    /// blank cell. The fill loop then consumes that list in the same bottom-row-first order.
    /// </summary>
    IEnumerator newSetOfCellSpawnAnimation()
    {
        int totalCellToGenerate = 0;

        for (int i = m_GridRowCount - 1; i >= 0; i--)
        {
            for (int j = 0; j < m_GridColumnCount; j++)
            {
                if (m_cells[i, j].CELL_TYPE == Remy.CellTypes.eBlancingEntity)
                {
                    totalCellToGenerate++;
                }
            }
        }
        int randomIndex = 0;
        List<Remy.IngredientsType> nextListToGenerate = RYGridConfigManger.Instance().generateIngredientBasedOnDistribution(totalCellToGenerate, RYGamePlayer.SharedInstance().CURRENT_LEVEL, getTotalItemsORCandiesCountInGrid(true), getTotalItemsORCandiesCountInGrid(false));

        // Targets are the subtypes of collect-ingredient goals, plus the ingredient under each
        // glaze cell. Glaze ingredients are added only if not already present. Goal subtypes are
        // added as they come, but duplicates do not change the Contains checks.
        List<Remy.IngredientsType> targetIngredients = new List<Remy.IngredientsType>();
        for (int a = 0; a < RYGamePlayer.SharedInstance().GOAL_DETAILS.Count; a++)
        {
            GoalDetail g = RYGamePlayer.SharedInstance().GOAL_DETAILS[a];

            if (g.GOAL_TYPE == Remy.GoalType.eCollectIngrdient)
            {
                Remy.IngredientsType inIndex = (Remy.IngredientsType)g.SubType;
                targetIngredients.Add(inIndex);
            }
        }

        for (int a = 0; a < m_GridRowCount; a++)
        {
            for (int j = 0; j < m_GridColumnCount; j++)
            {
                if (m_cells[a, j].CELL_TYPE == Remy.CellTypes.eGlaze)
                {
                    if (!targetIngredients.Contains(m_cells[a, j].CELL_INDEX))
                    {
                        targetIngredients.Add(m_cells[a, j].CELL_INDEX);
                    }
                }
            }
        }

        int nonTargetIngredientsCount = 0;
        for (int a = 0; a < nextListToGenerate.Count; a++)
        {
            if (!targetIngredients.Contains(nextListToGenerate[a]))
            {
                nonTargetIngredientsCount++;
            }
        }

        // The config decides how many magical ingredients to make, out of the generated entries
        // that are not targets.
        int magicalIngredientToGenerate = RYGridConfigManger.Instance().generateMagicalIngredientBasedOnDistribution(nonTargetIngredientsCount, RYGamePlayer.SharedInstance().CURRENT_LEVEL, getTotalItemsORCandiesCountInGrid(true), getTotalItemsORCandiesCountInGrid(false));

        // One WaitForSeconds instance is reused for every cell, which staggers their appearance by
        // 0.01 s each.
        WaitForSeconds delayTime = new WaitForSeconds(0.01f);

        for (int i = m_GridRowCount - 1; i >= 0; i--)
        {
            for (int j = 0; j < m_GridColumnCount; j++)
            {
                if (m_cells[i, j].CELL_TYPE == Remy.CellTypes.eBlancingEntity)
                {
                    Remy.IngredientsType typeGen = Remy.IngredientsType.eFruits;
                    typeGen = nextListToGenerate[randomIndex];
                    randomIndex++;

                    // While quota remains, non-target ingredients get a rotator booster of length
                    // 1, so the earliest ones in fill order take it. Example: list [A, B, C],
                    // targets {A}, quota 1: B gets the rotator and C is plain.
                    if (!targetIngredients.Contains(typeGen) && magicalIngredientToGenerate > 0)
                    {
                        BoosterData l2 = new BoosterData(Remy.IngredientBoosters.eIngredientRotator, 1);

                        m_cells[i, j].changeCellTypeTo(typeGen, Remy.IngredientBlockers.eNone, 0, l2);

                        magicalIngredientToGenerate--;
                    }
                    else

                    {
                        m_cells[i, j].changeCellTypeTo(typeGen, Remy.IngredientBlockers.eNone, 0, null);
                    }

                    m_cells[i, j].updateCellDisplay(true);

                    // From() makes the cell grow from zero to its current scale in 0.2 s.
                    m_cells[i, j].gameObject.transform.DOScale(Vector3.zero, 0.2f).From();

                    m_cells[i, j].playCellAnimation(Remy.CellAnimations.eIdle, true);

                    // The cell starts 180 degrees off relative to its current rotation and tweens
                    // back. With SetLoops(2) this plays twice.
                    m_cells[i, j].gameObject.transform.DORotate(new Vector3(0, 0, 180), 0.25f).SetRelative().From().SetLoops(2);

                    yield return delayTime;
                }
            }
        }

        // State is saved and falls are computed only after every blank cell has been filled and
        // the coroutine reaches its end.
        saveIntialCellState();
        preTileFallCalculations();
    }

    /// <summary>
    /// Copies every cell into an RYCellDetails (ingredient, blocker, strength, invalid flag,
    /// coordinates). It then marks each blank cell as blank and gives it a SPAWN_ID counting from 0
    /// in bottom-row-first order. With 8 rows, blanks at (7,2), (7,5) and (6,0) get 0, 1 and 2.
    /// </summary>
    RYCellDetails[,] spawnIdCalculationWhenCellLayoutIsNull()
    {
        RYCellDetails[,] cellData = new RYCellDetails[m_GridRowCount, m_GridColumnCount];
        for (int i = 0; i < m_GridRowCount; i++)
        {
            for (int j = 0; j < m_GridColumnCount; j++)
            {
                RYCell cell = m_cells[i, j];
                cellData[i, j] = new RYCellDetails();
                cellData[i, j].changeCellTypeTo(cell.CELL_INDEX, cell.CELL_BLOCKER, cell.BLOCKER_STRENGTH, null);
                cellData[i, j].SetCellInValid(cell.CELL_TYPE == Remy.CellTypes.eInvalid);
                cellData[i, j].setCoOrdinatesOfCell(cell.X, cell.Y);
            }
        }

        int spawnID = 0;
        for (int i = m_GridRowCount - 1; i >= 0; i--)
        {
            for (int j = 0; j < m_GridColumnCount; j++)
            {
                if (m_cells[i, j].CELL_TYPE == Remy.CellTypes.eBlancingEntity)
                {
                    Remy.IngredientsType gen = Remy.IngredientsType.eFruits;

                    gen = Remy.IngredientsType.eBlancingEntity;

                    spawnID++;

                    if (m_cells[i, j].CELL_TYPE != Remy.CellTypes.eInvalid)
                    {
                        cellData[i, j].changeCellTypeTo(gen, Remy.IngredientBlockers.eNone, 0, null);
                        // spawnID is incremented first, so subtracting one makes the ids start at
                        // 0.
                        cellData[i, j].SPAWN_ID = spawnID - 1;
                    }
                }
            }
        }

        return cellData;
    }

    /// <summary>
    /// Same copy as the null-layout case, but the level's initial layout is loaded too. Only blank
    /// cells with no layout entry are marked blank and numbered. Cells that have an entry keep
    /// their copied data and use no id. Example: three blanks where the middle one has an entry get
    /// ids 0 and 1. The loaded layout must be indexable at every row and column of the grid.
    /// </summary>
    RYCellDetails[,] spawnIdCalculationWithPartialCellLayout()
    {
        bool shouldFetchDetailsOfCell = RYGridConfigManger.Instance().overrideWithEasyDistribution() && RYGridConfigManger.Instance().CanLoadFinalLayout();

        RYCellDetails[,] mirroredCellObjects = new RYCellDetails[m_GridRowCount, m_GridColumnCount];
        for (int i = 0; i < m_GridRowCount; i++)
        {
            for (int j = 0; j < m_GridColumnCount; j++)
            {
                RYCell cell = m_cells[i, j];
                mirroredCellObjects[i, j] = new RYCellDetails();
                mirroredCellObjects[i, j].changeCellTypeTo(cell.CELL_INDEX, cell.CELL_BLOCKER, cell.BLOCKER_STRENGTH, null);
                mirroredCellObjects[i, j].SetCellInValid(cell.CELL_TYPE == Remy.CellTypes.eInvalid);
                mirroredCellObjects[i, j].setCoOrdinatesOfCell(cell.X, cell.Y);
            }
        }

        RYCellDetails[,] cellData = RYGridConfigManger.Instance().getIntialCellLayoutForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
        int spawnID = 0;

        for (int i = m_GridRowCount - 1; i >= 0; i--)
        {
            for (int j = 0; j < m_GridColumnCount; j++)
            {
                if (m_cells[i, j].CELL_TYPE == Remy.CellTypes.eBlancingEntity)
                {
                    RYCellDetails inData = cellData[i, j];

                    // The spawnID counter advances only when an id is assigned, so the numbering
                    // has no gaps.
                    if (m_cells[i, j].CELL_TYPE != Remy.CellTypes.eInvalid && inData == null)
                    {
                        mirroredCellObjects[i, j].changeCellTypeTo(Remy.IngredientsType.eBlancingEntity, Remy.IngredientBlockers.eNone, 0, null);
                        mirroredCellObjects[i, j].SPAWN_ID = spawnID;
                        spawnID++;
                    }
                }
            }
        }

        return mirroredCellObjects;
    }
}
