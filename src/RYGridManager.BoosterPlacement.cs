/*
 * Holds the grid logic for the ripple effect around a moved ingredient, for choosing which cell
 * receives a newly created booster, for fading the black overlay and tearing the grid down after a
 * level, plus a looping napkin wave animation and small grid queries. The two placement methods
 * first scan m_cells for eligible cells, then fetch islands and possible matches from RYBOT, then
 * try numbered strategies in turn until one yields a cell. nullGrid sets m_cells and the other
 * grid arrays to null. The placement and blocker queries index m_cells with no null check, so they
 * need a built grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Remy;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public partial class RYGridManager : MonoBehaviour
{
    #region Idle Animation

    /// <summary>
    /// Effects when an ingredient is moved
    /// </summary>
    public void ingredientMoveEffect( RYCell onCell, bool wholeGrid = true )
    {
        // fromX is compared with the row index i and fromY with the column index j, so X acts as
        // the row and Y as the column here.
        int fromX = onCell.X;
        int fromY = onCell.Y;

        // cenScale and DELAY_TIME are passed unchanged to every moveCellEffect call. cenScale also
        // scales the slide distance computed below.
        float cenScale = 0.1f;
        float DELAY_TIME = 0.3f;

        Vector3 fromPos = onCell.gameObject.transform.position;

        // A threshold starts at thresDist and loses distOffset for each row or column of distance,
        // so it reaches 0 at ten steps away. For example, two rows away gives 0.1 - 0.02 = 0.08.
        float thresDist = 0.1f;
        float distOffset = 0.01f;

        // When the grid has been torn down (m_cells is null), no cell is animated. Inside the
        // loops each m_cells[i, j] is read without a null check.
        if ( m_cells != null )
        {
            for ( int i = 0; i < m_GridRowCount; i++ )
            {
                for ( int j = 0; j < m_GridColumnCount; j++ )
                {
                    if ( !( i == fromX && j == fromY ) ) //If not the moved block
                    {
                        // Only cells with no blocker get the effect.
                        if ( m_cells[ i, j ].CELL_BLOCKER == IngredientBlockers.eNone ) //If not a blocker
                        {
                            // xThres comes from the row distance and yThres from the column
                            // distance.
                            float xThres = thresDist - ( Mathf.Abs( fromX - i ) * distOffset );
                            float yThres = thresDist - ( Mathf.Abs( fromY - j ) * distOffset );

                            // isNeerby stays true only for the eight surrounding cells, where both
                            // distances are at most 1. It is used later only to limit the scale.
                            bool isNeerby = true;

                            if ( Mathf.Abs( fromX - i ) > 1 )
                            {
                                isNeerby = false;
                            }

                            if ( Mathf.Abs( fromY - j ) > 1 )
                            {
                                isNeerby = false;
                            }

                            // In neighbour-only mode both thresholds are zeroed for every cell
                            // farther than one step, so the threshold test below rejects it and
                            // that cell gets no effect.
                            if ( !wholeGrid )
                            {
                                if ( Mathf.Abs( fromX - i ) > 1 || Mathf.Abs( fromY - j ) > 1 )
                                {
                                    yThres = 0;
                                    xThres = 0;
                                }
                            }

                            // With wholeGrid true, a cell passes if it is within nine rows or nine
                            // columns of the moved cell, because at least one threshold stays
                            // positive.
                            if ( ( yThres > 0 || xThres > 0 ) )
                            {
                                Vector3 toPos = m_cells[ i, j ].gameObject.transform.position;

                                // Only the signs of this world-space offset survive. Each non-zero
                                // component is replaced by a threshold-sized push away from the
                                // moved cell.
                                var relative = ( toPos - fromPos );

                                // The world x push takes the column-based yThres and the world y
                                // push takes the row-based xThres. A component that is exactly
                                // zero stays zero, so a cell aligned with the moved cell on a
                                // world axis gets no push on that axis.
                                if ( relative.x != 0 )
                                {
                                    relative.x = ( relative.x > 0 ? 1 : -1 ) * yThres;
                                }

                                if ( relative.y != 0 )
                                {
                                    relative.y = ( relative.y > 0 ? 1 : -1 ) * xThres;
                                }

                                // The steps that follow leave maxThres equal to the larger of
                                // |relative.x| and |relative.y|.
                                float maxThres = Mathf.Abs( xThres );

                                if ( relative.y == 0 )
                                {
                                    maxThres = 0;
                                }

                                if ( relative.x != 0 ) //Max distance is 0.1 in both x and y directions
                                {
                                    if ( Mathf.Abs( relative.x ) > maxThres )
                                    {
                                        maxThres = Mathf.Abs( relative.x );
                                    }
                                }

                                // For example, a diagonal neighbour with both offsets non-zero has
                                // maxThres 0.09, so multiFactor is 0, the slide is 0 and cellScale
                                // is 1.5. A cell three rows and three columns away has maxThres
                                // 0.07, so multiFactor is about 2, the slide is about 0.1, and
                                // cellScale is 1.5 - 1.2 = 0.3, which is then clamped to 1.
                                float multiFactor = 9 - ( maxThres / distOffset ); //Multiplie factor for cenScale

                                float victrateSlideDist = ( cenScale * multiFactor * 0.5f );

                                // cellScale only stays above 1 when multiFactor is below about
                                // 0.83, that is, when the larger push is above about 0.0817. Cells
                                // that are not neighbours are always left at scale 1.
                                float cellScale = ( 1.5f - ( multiFactor * 0.6f ) );

                                if ( cellScale < 1 || !isNeerby )
                                {
                                    cellScale = 1;
                                }

                                // The z scale is 0. The other timing and distance values are
                                // passed through as computed.
                                Vector3 scale = new Vector3( cellScale, cellScale, 0 );

                                m_cells[ i, j ].moveCellEffect( scale, cenScale, DELAY_TIME, relative, victrateSlideDist );
                            }
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region booster placement logic

    /// <summary>
    /// Chooses the grid cell that should receive a new booster. It returns null only when no cell
    /// of any ingredient type is eligible. If a specific ingredient type has no eligible cell, it
    /// retries once with eNone (any type). Otherwise it starts at a strategy number and advances
    /// through the strategies until one picks a cell. The boost argument is only forwarded on that
    /// retry.
    /// </summary>
    private RYCell cellToPlaceBooster(IngredientBoosters boost, IngredientsType ingtype )
    {
        RYCell cellToPlace = null;
        List<RYCell> normalCells = new List<RYCell>();
        // The islands are gathered in this type order. The first island that qualifies wins, so
        // this order decides which cell is picked when several qualify.
        IngredientsType[] ingredientTypes =
        {
            IngredientsType.eFruits,
            IngredientsType.eVeggies,
            IngredientsType.eSpices,
            IngredientsType.eMeat,
            IngredientsType.eMilkProducts
        };
        // The types a chosen cell may hold: either the one requested type or all five types.
        List<IngredientsType> checkingIngredients = new List<IngredientsType>();
        if (ingtype != IngredientsType.eNone)
        {
            checkingIngredients.Add(ingtype);
        } else
        {
            checkingIngredients.Add(IngredientsType.eVeggies);
            checkingIngredients.Add(IngredientsType.eFruits);
            checkingIngredients.Add(IngredientsType.eSpices);
            checkingIngredients.Add(IngredientsType.eMilkProducts);
            checkingIngredients.Add(IngredientsType.eMeat);
        }

        // Row-major scan for the strategy-3 fallback list. An eligible cell is a normal cell of an
        // allowed type, holds no booster (CELL_BOOSTER equals eNone) and is not a blocker spawn
        // point.
        for ( int i = 0; i < m_GridRowCount; i++ )
        {
            for ( int j = 0; j < m_GridColumnCount; j++ )
            {
                if ( m_cells[ i, j ].CELL_TYPE == CellTypes.eNormal && checkingIngredients.Contains(m_cells[i,j].CELL_INDEX) 
                    && ( m_cells[ i, j ].CELL_INDEX != IngredientsType.eBroomStick && m_cells[ i, j ].CELL_INDEX != IngredientsType.eStar ) 
                    && m_cells[i,j].CELL_BOOSTER == (int)IngredientBoosters.eNone && !isASpawnPointForBlockers(m_cells[i,j]))
                {
                    normalCells.Add( m_cells[ i, j ] );
                }
            }
        }

        // When no type was requested and nothing qualifies, there is no cell to give, and the
        // recursion stops here.
        if ( normalCells.Count < 1 && ingtype == IngredientsType.eNone )
        {
            return null;
        }

        // The requested type had no eligible cell, so the search is repeated for any type. The
        // nested call passes eNone, so it cannot recurse again.
        if ( normalCells.Count < 1 )
        {
            cellToPlace = cellToPlaceBooster( boost, IngredientsType.eNone );
            return cellToPlace;
        }

        int strategy = 0;

        // The special-event screen forces Type2. Otherwise the player's current behaviour type
        // decides: Type2 starts at strategy 2 and every other type starts at strategy 0.
        PlayerBehaviourType playerType = PlayerBehaviourType.Type1;

        if ( RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN )
        {
            playerType = PlayerBehaviourType.Type2;
        }
        else
        {
            playerType = RYGridConfigManger.Instance().getPlayerCurrentBehaviourType();
        }

        switch ( playerType )
        {
            case PlayerBehaviourType.Type1:
                strategy = 0;
                break;
            case PlayerBehaviourType.Type2:
                strategy = 2;
                break;
            default:
                strategy = 0;
                break;
        }

        // These config checks then replace the value chosen above. Strategy 3 is used only when
        // the drop percentage has been reached and the final layout cannot load. Every other case
        // uses strategy 2.
        if ( RYGridConfigManger.Instance().CanLoadFinalLayout() )
        {
            strategy = 2;
        }
        else if ( RYGridConfigManger.Instance().DropPercentageReached )
        {
            strategy = 3;
        }
        else
        {
            strategy = 2;
        }

        // With more than ten sticks in the level, the random pick is replaced by the largest-match
        // strategy.
        if ( strategy == 3 && GetAllSticksInCurrentLevel() > 10 )
        {
            strategy = 2;
        }

        List<List<RYCell>> islands = new List<List<RYCell>>();

        if ( ingtype != IngredientsType.eNone )
        {
            islands.AddRange( RYBOT.SharedInstance().getAllPossibleIsLands( ingtype ) );
        }
        else
        {
            for ( int i = 0; i < ingredientTypes.Length; i++ )
            {
                islands.AddRange( RYBOT.SharedInstance().getAllPossibleIsLands( ingredientTypes[ i ] ) );
            }
        }

        // The matches are gathered in a different type order from the islands. Strategy 2 keeps
        // the first of several equally large matches, so this order matters.
        List<List<RYCell>> cellCombinations = new List<List<RYCell>>();

        if ( ingtype != IngredientsType.eNone )
        {
            cellCombinations.AddRange( RYBOT.SharedInstance().getAllPossibleMatches( ingtype ) );
        }
        else
        {
            cellCombinations.AddRange( RYBOT.SharedInstance().getAllPossibleMatches( IngredientsType.eFruits ) );
            cellCombinations.AddRange( RYBOT.SharedInstance().getAllPossibleMatches( IngredientsType.eVeggies ) );
            cellCombinations.AddRange( RYBOT.SharedInstance().getAllPossibleMatches( IngredientsType.eMeat ) );
            cellCombinations.AddRange( RYBOT.SharedInstance().getAllPossibleMatches( IngredientsType.eMilkProducts ) );
            cellCombinations.AddRange( RYBOT.SharedInstance().getAllPossibleMatches( IngredientsType.eSpices ) );
        }

        // Each strategy that fails moves on to the next number. normalCells is non-empty by now,
        // and strategy 3 always picks from it, so the loop returns a cell once it is reached.
        do
        {
            bool isBoosterPlaced = false; //Initially not placed

            switch ( strategy )
            {
                // Strategy 0 tries island sizes 1, 2 and 3 in turn, preferring the smallest
                // islands. It accepts the first island of exactly that size whose middle cell
                // qualifies and has no breakable blocker, crab, star or broomstick among its
                // adjacent cells.
                case 0: //behaviour type A
                    int tileIdx = 1;
                    bool avoidAdjacentItems = false;

                    do
                    {
                        for ( int i = 0; i < islands.Count; i++ )
                        {
                            bool processed = false;

                            List<RYCell> currentlyProcessedIsland = islands[ i ];
                            // The candidate is always the island's middle element, at index Count
                            // / 2. For example, that is index 1 for a three-cell island.
                            List<RYCell> cellsInTranceOfIslandCell = getAdjacentCells( currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ] ); //Check all breable blockers in trance

                            for ( int j = 0; j < cellsInTranceOfIslandCell.Count; j++ )
                            {
                                if ( cellsInTranceOfIslandCell[ j ].CELL_TYPE == CellTypes.eBreakableBlocker ||
                                     cellsInTranceOfIslandCell[ j ].CELL_TYPE == CellTypes.eCrab ||
                                     cellsInTranceOfIslandCell[ j ].CELL_TYPE == CellTypes.eStar ||
                                     cellsInTranceOfIslandCell[ j ].CELL_INDEX == IngredientsType.eBroomStick )
                                {
                                    processed = true;
                                    break;
                                }
                            }

                            // These are the same eligibility rules as the normalCells scan, plus
                            // the size match and the adjacency result.
                            if ( !processed &&
                                 currentlyProcessedIsland.Count == tileIdx &&
                                 currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_BOOSTER ==
                                 (int)IngredientBoosters.eNone && currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_TYPE == CellTypes.eNormal
                                 && checkingIngredients.Contains(currentlyProcessedIsland[currentlyProcessedIsland.Count / 2].CELL_INDEX) 
                                 && currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_INDEX != IngredientsType.eBroomStick && currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_INDEX != IngredientsType.eStar && currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_BOOSTER == (int)IngredientBoosters.eNone && !isASpawnPointForBlockers( currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ] ) )
                            {
                                avoidAdjacentItems = true;
                                cellToPlace = currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ]; //Accepted cell
                                break;
                            }
                        }

                        // A cell was found, so the size loop stops without trying larger islands.
                        if ( avoidAdjacentItems ) //Do not loop more, already get the cell that we need
                        {
                            isBoosterPlaced = true;
                            break;
                        }

                        tileIdx++;
                    } while ( tileIdx < 4 );

                    break;
                // Strategy 1 works like strategy 0 but without the adjacency test. It is reached
                // only when strategy 0 finds nothing.
                case 1: //behaviour type B
                    tileIdx = 1;
                    avoidAdjacentItems = false;

                    do
                    {
                        for ( int i = 0; i < islands.Count; i++ )
                        {
                            List<RYCell> currentlyProcessedIsland = islands[ i ];

                            if ( currentlyProcessedIsland.Count == tileIdx && currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_BOOSTER == (int)IngredientBoosters.eNone
                                 && currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_TYPE == CellTypes.eNormal
                                 && checkingIngredients.Contains(currentlyProcessedIsland[currentlyProcessedIsland.Count / 2].CELL_INDEX) 
                                 && currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_INDEX != IngredientsType.eBroomStick && currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_INDEX != IngredientsType.eStar && currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_BOOSTER == (int)IngredientBoosters.eNone && !isASpawnPointForBlockers( currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ] ) )
                            {
                                avoidAdjacentItems = true;
                                cellToPlace = currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ];
                                break;
                            }
                        }

                        if ( avoidAdjacentItems ) //Do not loop more, already get the cell that we need
                        {
                            isBoosterPlaced = true;

                            break;
                        }

                        tileIdx++;
                    } while ( tileIdx < 4 );

                    break;

                // Strategy 2 keeps the largest possible match with more than two cells. The size
                // comparison is strict, so among equal sizes the first one wins. For example, with
                // match sizes 3, 5 and 4 it ends on the 5-cell match and picks its middle cell at
                // index 2.
                case 2: //behaviour type C
                    tileIdx = 2;
                    List<RYCell> maxCellList = new List<RYCell>();

                    for ( int i = 0; i < cellCombinations.Count; i++ )
                    {
                        List<RYCell> currentlyProcessedCombination = cellCombinations[ i ];

                        if ( currentlyProcessedCombination.Count > tileIdx &&
                             currentlyProcessedCombination[ currentlyProcessedCombination.Count / 2 ].CELL_TYPE ==
                             CellTypes.eNormal && currentlyProcessedCombination[ currentlyProcessedCombination.Count / 2 ].CELL_INDEX != IngredientsType.eNone &&
                             checkingIngredients.Contains(currentlyProcessedCombination[currentlyProcessedCombination.Count / 2].CELL_INDEX) 
                             && currentlyProcessedCombination[ currentlyProcessedCombination.Count / 2 ].CELL_INDEX != IngredientsType.eBroomStick && currentlyProcessedCombination[ currentlyProcessedCombination.Count / 2 ].CELL_INDEX != IngredientsType.eStar &&
                             currentlyProcessedCombination[ currentlyProcessedCombination.Count / 2 ].CELL_BOOSTER ==
                             (int)IngredientBoosters.eNone && !isASpawnPointForBlockers( currentlyProcessedCombination[ currentlyProcessedCombination.Count / 2 ] ) )
                        {
                            tileIdx = currentlyProcessedCombination.Count;
                            maxCellList = currentlyProcessedCombination;
                        }
                    }

                    // If no match qualified, isBoosterPlaced stays false and the loop moves on to
                    // strategy 3.
                    if ( maxCellList.Count > 0 )
                    {
                        cellToPlace = maxCellList[ maxCellList.Count / 2 ];
                        isBoosterPlaced = true;
                    }

                    break;

                // Strategy 3 picks uniformly at random from the eligible cells. The integer form
                // of Random.Range excludes its upper bound, so the index stays within the list.
                case 3: //behaviour type D
                    if ( normalCells.Count >= 1 )
                    {
                        cellToPlace = normalCells[UnityEngine.Random.Range( 0, normalCells.Count )];
                        isBoosterPlaced = true;
                    }
                    
                    break;
            }

            if ( !isBoosterPlaced )
            {
                strategy++;
            }
        } while ( cellToPlace == null && strategy < 4 );

        return cellToPlace;
    }

    /// <summary>
    /// Works like cellToPlaceBooster, with these differences: every cell in avoidTheseCells is
    /// excluded, eligibility does not test blocker spawn points, and the starting strategy depends
    /// only on the player behaviour type. avoidTheseCells must not be null, because Contains is
    /// called on it for every grid cell.
    /// </summary>
    private RYCell cellToPlaceCustomBooster( IngredientBoosters boost, IngredientsType ingtype, List<RYCell> avoidTheseCells )
    {
        RYCell cellToPlace = null;
        List<RYCell> normalCells = new List<RYCell>();
        IngredientsType[] ingredientTypes =
        {
            IngredientsType.eFruits,
            IngredientsType.eVeggies,
            IngredientsType.eSpices,
            IngredientsType.eMeat,
            IngredientsType.eMilkProducts
        };
        List<IngredientsType> checkingIngredients = new List<IngredientsType>();
        if (ingtype != IngredientsType.eNone)
        {
            checkingIngredients.Add(ingtype);
        } else
        {
            checkingIngredients.Add(IngredientsType.eVeggies);
            checkingIngredients.Add(IngredientsType.eFruits);
            checkingIngredients.Add(IngredientsType.eSpices);
            checkingIngredients.Add(IngredientsType.eMilkProducts);
            checkingIngredients.Add(IngredientsType.eMeat);
        }
        // Row-major scan that leaves out avoided cells before applying the type, ingredient and
        // booster rules.
        for ( int i = 0; i < m_GridRowCount; i++ )
        {
            for ( int j = 0; j < m_GridColumnCount; j++ )
            {
                if ( !avoidTheseCells.Contains( m_cells[ i, j ] ) )
                {
                    if ( m_cells[ i, j ].CELL_TYPE == CellTypes.eNormal && checkingIngredients.Contains(m_cells[i,j].CELL_INDEX) 
                        && ( m_cells[ i, j ].CELL_INDEX != IngredientsType.eBroomStick && m_cells[ i, j ].CELL_INDEX != IngredientsType.eStar ) 
                        && m_cells[i,j].CELL_BOOSTER == (int)IngredientBoosters.eNone )
                    {
                        normalCells.Add( m_cells[ i, j ] );
                    }
                }
            }
        }

        // No eligible cell of any type is left outside the avoided set, so no cell is returned.
        if ( normalCells.Count < 1 && ingtype == IngredientsType.eNone )
        {
            return null;
        }

        // The requested type is exhausted, so the search retries once for any type with the same
        // avoid list.
        if ( normalCells.Count < 1 )
        {
            cellToPlace = cellToPlaceCustomBooster( boost, IngredientsType.eNone, avoidTheseCells );
            return cellToPlace;
        }

        // Type2 or the special-event screen starts at strategy 2. Every other type starts at
        // strategy 0. Unlike cellToPlaceBooster, no config check changes this starting point.
        int strategy = 0;

        PlayerBehaviourType playerType = PlayerBehaviourType.Type1;

        if ( RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN )
        {
            playerType = PlayerBehaviourType.Type2;
        }
        else
        {
            playerType = RYGridConfigManger.Instance().getPlayerCurrentBehaviourType();
        }

        switch ( playerType )
        {
            case PlayerBehaviourType.Type1:
                strategy = 0;
                break;
            case PlayerBehaviourType.Type2:
                strategy = 2;
                break;
            default:
                strategy = 0;
                break;
        }

        List<List<RYCell>> islands = new List<List<RYCell>>();

        if ( ingtype != IngredientsType.eNone )
        {
            islands.AddRange( RYBOT.SharedInstance().getAllPossibleIsLands( ingtype ) );
        }
        else
        {
            for ( int i = 0; i < ingredientTypes.Length; i++ )
            {
                islands.AddRange( RYBOT.SharedInstance().getAllPossibleIsLands( ingredientTypes[ i ] ) );
            }
        }

        List<List<RYCell>> cellCombinations = new List<List<RYCell>>();

        if ( ingtype != IngredientsType.eNone )
        {
            cellCombinations.AddRange( RYBOT.SharedInstance().getAllPossibleMatches( ingtype ) );
        }
        else
        {
            cellCombinations.AddRange( RYBOT.SharedInstance().getAllPossibleMatches( IngredientsType.eFruits ) );
            cellCombinations.AddRange( RYBOT.SharedInstance().getAllPossibleMatches( IngredientsType.eVeggies ) );
            cellCombinations.AddRange( RYBOT.SharedInstance().getAllPossibleMatches( IngredientsType.eMeat ) );
            cellCombinations.AddRange( RYBOT.SharedInstance().getAllPossibleMatches( IngredientsType.eMilkProducts ) );
            cellCombinations.AddRange( RYBOT.SharedInstance().getAllPossibleMatches( IngredientsType.eSpices ) );
        }

        // As in cellToPlaceBooster, failed strategies advance one at a time. Strategy 3 always
        // succeeds because normalCells is non-empty here.
        do
        {
            bool isBoosterPlaced = false;

            switch ( strategy )
            {
                // This is the same smallest-island search as before, with the avoid list used in
                // the qualification test.
                case 0: //behaviour type A
                    int tileIdx = 1;
                    bool avoidAdjacentItems = false;

                    do
                    {
                        for ( int i = 0; i < islands.Count; i++ )
                        {
                            bool processed = false;
                            List<RYCell> currentlyProcessedIsland = islands[ i ];

                            List<RYCell> cellsInTranceOfIslandCell = getAdjacentCells( currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ] ); //Check all breable blockers in trance

                            for ( int j = 0; j < cellsInTranceOfIslandCell.Count; j++ )
                            {
                                if ( cellsInTranceOfIslandCell[ j ].CELL_TYPE == CellTypes.eBreakableBlocker ||
                                     cellsInTranceOfIslandCell[ j ].CELL_TYPE == CellTypes.eCrab ||
                                     cellsInTranceOfIslandCell[ j ].CELL_TYPE == CellTypes.eStar ||
                                     cellsInTranceOfIslandCell[ j ].CELL_INDEX == IngredientsType.eBroomStick )
                                {
                                    processed = true;
                                    break;
                                }
                            }

                            if ( !processed &&
                                 currentlyProcessedIsland.Count == tileIdx &&
                                 currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_BOOSTER ==
                                 (int)IngredientBoosters.eNone && currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_TYPE == CellTypes.eNormal
                                 && checkingIngredients.Contains(currentlyProcessedIsland[currentlyProcessedIsland.Count / 2].CELL_INDEX) 
                                 && currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_INDEX != IngredientsType.eBroomStick && currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_INDEX != IngredientsType.eStar && currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_BOOSTER == (int)IngredientBoosters.eNone && !avoidTheseCells.Contains(currentlyProcessedIsland[currentlyProcessedIsland.Count / 2] ) )
                            {
                                avoidAdjacentItems = true;
                                cellToPlace = currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ];

                                break;
                            }
                        }

                        if ( avoidAdjacentItems )
                        {
                            isBoosterPlaced = true;
                            break;
                        }

                        tileIdx++;
                    } while ( tileIdx < 4 );

                    break;
                // This is the island search without the adjacency test.
                case 1: //behaviour type B
                    tileIdx = 1;
                    avoidAdjacentItems = false;

                    do
                    {
                        for ( int i = 0; i < islands.Count; i++ )
                        {
                            List<RYCell> currentlyProcessedIsland = islands[ i ];

                            if ( currentlyProcessedIsland.Count == tileIdx && currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_BOOSTER == (int)IngredientBoosters.eNone
                                 && currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_TYPE == CellTypes.eNormal
                                 && checkingIngredients.Contains(currentlyProcessedIsland[currentlyProcessedIsland.Count / 2].CELL_INDEX) 
                                 && currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_INDEX != IngredientsType.eBroomStick && currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_INDEX != IngredientsType.eStar && currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ].CELL_BOOSTER == (int)IngredientBoosters.eNone && !avoidTheseCells.Contains( currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ] ) )
                            {
                                avoidAdjacentItems = true;
                                cellToPlace = currentlyProcessedIsland[ currentlyProcessedIsland.Count / 2 ];
                                break;
                            }
                        }

                        if ( avoidAdjacentItems )
                        {
                            isBoosterPlaced = true;
                            break;
                        }

                        tileIdx++;
                    } while ( tileIdx < 4 );

                    break;

                // This is the largest-match search with more than two cells. Among equal sizes the
                // first match is kept, and matches whose middle cell is avoided are skipped.
                case 2: //behaviour type C
                    tileIdx = 2;
                    List<RYCell> maxCellList = new List<RYCell>();

                    for ( int i = 0; i < cellCombinations.Count; i++ )
                    {
                        List<RYCell> currentlyProcessedCombination = cellCombinations[ i ];

                        if ( currentlyProcessedCombination.Count > tileIdx &&
                             currentlyProcessedCombination[ currentlyProcessedCombination.Count / 2 ].CELL_TYPE ==
                             CellTypes.eNormal && currentlyProcessedCombination[ currentlyProcessedCombination.Count / 2 ].CELL_INDEX != IngredientsType.eNone &&
                             checkingIngredients.Contains(currentlyProcessedCombination[currentlyProcessedCombination.Count / 2].CELL_INDEX) 
                             && currentlyProcessedCombination[ currentlyProcessedCombination.Count / 2 ].CELL_INDEX != IngredientsType.eBroomStick && currentlyProcessedCombination[ currentlyProcessedCombination.Count / 2 ].CELL_INDEX != IngredientsType.eStar &&
                             currentlyProcessedCombination[ currentlyProcessedCombination.Count / 2 ].CELL_BOOSTER ==
                             (int)IngredientBoosters.eNone && !avoidTheseCells.Contains(currentlyProcessedCombination[currentlyProcessedCombination.Count / 2] ) )
                        {
                            tileIdx = currentlyProcessedCombination.Count;
                            maxCellList = currentlyProcessedCombination;
                        }
                    }

                    if ( maxCellList.Count > 0 && !avoidTheseCells.Contains( maxCellList[ maxCellList.Count / 2 ] ) )
                    {
                        cellToPlace = maxCellList[ maxCellList.Count / 2 ];
                        isBoosterPlaced = true;
                    }

                    break;

                // The random pick draws only from normalCells, which already excludes the avoided
                // cells.
                case 3: //behaviour type D
                    if ( normalCells.Count >= 1 )
                    {
                        cellToPlace = normalCells[UnityEngine.Random.Range( 0, normalCells.Count )];
                        isBoosterPlaced = true;
                    }

                    break;
            }

            if ( !isBoosterPlaced )
            {
                strategy++;
            }
        } while ( cellToPlace == null && strategy < 4 );

        return cellToPlace;
    }

    #endregion

    #region Grid Status Control Panel

    /// <summary>
    /// Animation process of black overlay appearance and disappearance
    /// </summary>
    private void animateBlackOverlay( float from, float to, float time )
    {
        // ID is -1 when no tutorial is running.
        int ID = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null ? RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID : -1;

        // The overlay renderer is created on first use, because nullGrid sets it to null.
        if ( mBlackOverlayRender == null )
        {
            createBlackOverlay();
        }

        // For these two tutorial IDs the overlay, gradient and second border are lowered to
        // sorting order 6. This method does not restore the default order.
        if ( ID == 355 || ID == 388 )
        {
            AlterBlackOverlyOrderForTutorial( true );
        }

        // Any tween still running on the renderer is killed first, so a new fade does not compete
        // with an older one. The fade then runs linearly from the current alpha to `to` over
        // `time` seconds.
        DOTween.Kill( mBlackOverlayRender );
        mBlackOverlayRender.DOFade( to, time ).SetEase( Ease.Linear );
    }

    /// <summary>
    /// With true, sets the overlay, gradient child and second border renderer to sorting order 6.
    /// Otherwise it sets them back to 19, 14 and 14. m_TotalBorderRenderer needs at least two
    /// entries. Nothing changes when the overlay has not been created.
    /// </summary>
    private void AlterBlackOverlyOrderForTutorial( bool inStatus = false )
    {
        if ( mBlackOverlayRender != null )
        {
            if ( inStatus )
            {
                mBlackOverlayRender.sortingOrder = 6;
                GradientSpriteChild.sortingOrder = 6;
                m_TotalBorderRenderer[ 1 ].sortingOrder = 6;
            }
            else
            {
                mBlackOverlayRender.sortingOrder = 19;
                GradientSpriteChild.sortingOrder = 14;
                m_TotalBorderRenderer[ 1 ].sortingOrder = 14;
            }
        }
    }

    /// <summary>
    /// Garbage clean work after level end
    /// </summary>
    public void nullGrid()
    {
        // StopCoroutine with a string stops only coroutines started by that same method name
        // string.
        StopCoroutine( "starPushAnimationPlay" );
        m_MusselsCells.Clear();
        m_stopThrowingRewards = false;
        mBoosterSelectionManager.clearCircles();
        mMoveArrows.Clear();
        mBlackOverlayRender = null;
        m_gridStarted = false;
        m_isCellsFalling = false;
        GRID_PLAY_STATE = GridGamePlayState.ePlay;
        postCellFallComplete = true;
        // The grid's handlers are detached so that pointer, recipe and scene events raised after
        // the level no longer reach this grid.
        GameEventManager.Instance.EventPointerEnter -= onUserPointerEnter;
        GameEventManager.Instance.EventPointerUp -= onUserPointerUp;
        GameEventManager.Instance.EventPointerDown -= onUserPointerDown;
        GameEventManager.Instance.EventRecipeServed -= recipeServed;
        GameEventManager.Instance.EventCompleateEnvtScene -= healthBarFillComplete;
        m_isCoroutineAlreadyStarted = false;
        GameEventManager.Instance.EventForcedTutorialClicked -= hideTutorialPanel;
        GameEventManager.Instance.EventCompleateEnvtScene -= healthBarFillComplete;
        GameEventManager.Instance.EventRecipeServed -= recipeServed;
        GameEventManager.Instance.EventPointerEnter -= onUserPointerEnter;
        GameEventManager.Instance.EventPointerUp -= onUserPointerUp;
        GameEventManager.Instance.EventPointerDown -= onUserPointerDown;
        GameEventManager.Instance.EventPointerEnter -= onUserPointerEnter;
        GameEventManager.Instance.EventPointerUp -= onUserPointerUp;
        GameEventManager.Instance.EventPointerDown -= onUserPointerDown;
        GameEventManager.Instance.EventRecipeServed -= recipeServed;
        GameEventManager.Instance.EventCompleateEnvtScene -= healthBarFillComplete;

        mTableClothAnimationPos = null;
        mTableClothId = Collectibles.eNone;

        // After this, cellToPlaceBooster, cellToPlaceCustomBooster and getBlockerCells must not
        // run until the grid is rebuilt, because they index m_cells directly.
        m_cells = null;
        m_intial_cells_state = null;
        m_gridPositions = null;
        m_boosterSelectedCells = null;
        m_matchedCells = null;
        m_allAffecteSticks = null;
        m_horizontalSticks = null;
        m_verticalSticks = null;
        mBreadSpawnPoints = null;
        mPopCornSpawnPoints = null;
        m_collectiblesLayout = null;
    }

    #endregion

    /// <summary>
    /// Runs only if a collectibles layout exists when it starts, and then loops forever until it is
    /// stopped. Every four seconds, when the grid has collectibles and no wave is running, it
    /// sweeps anti-diagonals from the top-left. It plays the wave on each collectible and pauses
    /// 0.8 seconds after each diagonal that had one.
    /// </summary>
    public IEnumerator playNapkinAnimation()
    {
        if ( m_collectiblesLayout != null )
        {
            while ( true )
            {
                if ( mCollectibleExistForCurrentGrid && !m_napkinAnimating )
                {
                    // This shared flag stops a second sweep from starting while this one is still
                    // yielding.
                    m_napkinAnimating = true;

                    // Diagonal k visits the cells whose row plus column equals k, with row
                    // descending from k and column rising from 0. For example, k = 2 visits (2,0),
                    // (1,1) and (0,2). Cells outside the grid are skipped.
                    for ( int horArea = 0; horArea < 2 * m_GridRowCount; horArea++ )
                    {

                        bool animated = false;
                        int hor = 0;
                        for ( int ver = horArea; ver >= 0; ver-- )
                        {
                            // The layout is checked again on every cell because nullGrid can set
                            // it to null while this coroutine is waiting.
                            if ( ver < m_GridRowCount && hor < m_GridColumnCount && m_collectiblesLayout != null && m_collectiblesLayout[ ver, hor ] != null && m_collectiblesLayout[ ver, hor ].COLLECTIBLE_ID != Collectibles.eNone )
                            {
                                animated = true;
                                m_collectiblesLayout[ ver, hor ].playWaveAnimation();
                            }

                            hor++;
                        }

                        // Empty diagonals add no delay, so only diagonals that hold a collectible
                        // pace the wave.
                        if ( animated )
                        {
                            yield return new WaitForSeconds( 0.8f );
                        }

                    }

                    m_napkinAnimating = false;
                }

                yield return new WaitForSeconds( 4f );
            }
        }
    }

    #region Supprt methods

    /// <summary>
    /// Treats booster_value as a bit set. For example, a flag value of 4 tested against a
    /// booster_value of 6 gives 6 &amp; 4 = 4, which is non-zero, so the result is true. A flag
    /// whose integer value is 0 never tests true.
    /// </summary>
    private bool isBoosterExistInCell( IngredientBoosters booster, int booster_value )
    {
        bool isBoosterExist = false;

        if ( ( booster_value & (int)booster ) != 0 )
        {

            isBoosterExist = true;
        }

        return isBoosterExist;
    }

    /// <summary>
    /// With getItemCount true, counts the cells whose type appears in the player's ingredient list.
    /// Otherwise it counts the cells whose type is a candy type. Returns 0 when the grid is not
    /// built, and null cells are skipped.
    /// </summary>
    private int getTotalItemsORCandiesCountInGrid( bool getItemCount )
    {
        int count = 0;
        if ( m_cells != null )
        {
            for ( int i = 0; i < m_GridRowCount; i++ )
            {
                for ( int j = 0; j < m_GridColumnCount; j++ )
                {
                    if ( m_cells[ i, j ] != null )
                    {
                        if ( getItemCount )
                        {
                            bool isIngredient = false;
                                // A linear search of the ingredient type list that stops at the
                                // first match.
                                for(int ingIndex=0;ingIndex<RYGamePlayer.SharedInstance().kItemTypesIngredients.Count;ingIndex++)
                                {
                                    if(RYGamePlayer.SharedInstance().kItemTypesIngredients[ingIndex] == m_cells[ i, j ].CELL_INDEX)
                                    {
                                        isIngredient = true;
                                        break;
                                    }
                                }
                           
                            if ( isIngredient )
                            {
                                count++;
                            }
                        }
                        else
                        {
                            bool isCandy = false;
                            isCandy = RYGamePlayer.SharedInstance().IsCandyTypeIngredient( m_cells[ i, j ].CELL_INDEX);
                            if ( isCandy )
                            {
                                count++;
                            }
                        }
                    }
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Returns, in row-major order, every breakable-blocker cell holding the given blocker type.
    /// The list is empty when none do.
    /// </summary>
    public List<RYCell> getBlockerCells(IngredientBlockers blockerType)
    {
        List<RYCell> blockerCells = new List<RYCell>();

        for(int i=0;i<m_GridRowCount;i++)
            for(int j=0;j<m_GridColumnCount;j++)
            {
                if(m_cells[i,j].CELL_TYPE == CellTypes.eBreakableBlocker && m_cells[i,j].CELL_BLOCKER == blockerType)
                {
                    blockerCells.Add(m_cells[i, j]);
                }
            }

        return blockerCells;
    }
    #endregion
}
