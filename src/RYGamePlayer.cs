/*
 * Holds all per-level play state in one lazily created shared instance: goals, moves, score,
 * recipe hit points, per-move counters and spawn bookkeeping. Setting CURRENT_LEVEL resets that
 * state and builds the goal lists from the grid config. It keeps m_goalDetails as the live goals
 * and m_intialGoalDetails as the starting goals, in the same order, and most queries pair them by
 * index to work out achieved counts, percentages and fail reasons. Gameplay reports progress
 * through collectedIngredients, brokeBlockers, collectedCollectible, collectedHiddenObject,
 * userMadeAMove and the recipe-served event; these lower goal counts, feed achievements and raise
 * UI events. Per-move counters drive getEncouragingCondition until the clear methods zero them,
 * and score builds up through the match, booster and end-of-level methods using the RYScoreSystem
 * made for the level.
 */
#region Imports

using Remy;
using System;
using System.Collections.Generic;
using UnityEngine;

#endregion Imports

// Class to maintain the game state for every play.
public class RYGamePlayer : IDisposable
{
    #region Fields

    /// <summary>
    /// Running score for the level. The CURRENT_LEVEL setter zeroes it, the match, booster, goal
    /// and end-of-level methods add to it, and updateScoreForSkipLevel overwrites it with the top
    /// badge threshold.
    /// </summary>
    private long m_currentScore;
    /// <summary>
    /// Hit points still needed by recipes. It starts at the grid config target when a level is set,
    /// and updateRemainingHitPoints lowers it but never below zero.
    /// </summary>
    private double m_totalRemainingHitPoints;
    /// <summary>
    /// Hit points gained in the level. It is never clamped, so it can pass the target; the
    /// near-miss and cumulative checks divide it by the config target to get a percentage.
    /// </summary>
    private double m_totalHitPointsAchieved;
    /// <summary>
    /// Moves left. It starts at the config moves plus the additional-moves value, falls by one in
    /// each userMadeAMove, grows through addToTheRemainingMove, and is multiplied by the moves-left
    /// score at the end of the level.
    /// </summary>
    private int m_remainingMoves;
    /// <summary>
    /// Moves made so far in the level. clearThisMovesEncouragementRelatedData compares it with the
    /// move where encouragement text was last shown.
    /// </summary>
    private int m_totalMovesMade;
    public bool m_itemsFalling = false;

    /// <summary>
    /// Computed once per level by RYZeroStarScoreCalculator from the remaining hit points, target
    /// moves and goals, and exposed read-only through ZERO_BADGE_SCORE.
    /// </summary>
    private float m_zeroBadgeScore = 0;

    //For recipes;
    private int m_receipeHealthAfterChefUpgrade;

    /// <summary>
    /// Set by setUserMadeFirstMove and cleared on every level set; USER_MADE_MOVE exposes it.
    /// </summary>
    private bool userMadeFirstMove;

    /// <summary>
    /// Move numbers that already had an item spawned. addItemForTheMove keeps the entries unique,
    /// and each level set replaces the list with an empty one.
    /// </summary>
    private List<int> m_ItemSpawnedForTheMove;
    /// <summary>
    /// Move numbers that already had a broom stick spawned; it follows the same unique-add and
    /// per-level reset rules as the item list above.
    /// </summary>
    private List<int> m_broomStickSpawnedForTheMove;
    private InGameUIDisplay mCurrentSelectedBoosterType = InGameUIDisplay.eNone;
    /// <summary>
    /// Maps keys of the form "move_N" to lists of ingredient types. itemGeneratedRemoveFromSequence
    /// and getItemTypeToSpawnForThisMoveNew cast each value back to List&lt;IngredientsType&gt;,
    /// read it, and remove entries from it directly.
    /// </summary>
    private Dictionary<string, object> mItemGenerationSequence;
    /// <summary>
    /// Counts of item-type and candy-type cells in the level's initial layout, filled in the
    /// CURRENT_LEVEL setter by getIntialItemsORCandiesCountInGrid.
    /// </summary>
    private int mInitialItemsCountInGrid;
    private int mInitialCandiesCountInGrid;
    /// <summary>
    /// Length of the current match. Zero means no length has been set, and updateScoreForBooster
    /// then scores the booster as though the match had length 3.
    /// </summary>
    private int m_currentMatchLength;
    /// <summary>
    /// Value of totalRemainingGoals saved at each per-move reset, so getEncouragingCondition can
    /// tell how many goals the latest move finished.
    /// </summary>
    private int m_remainingGoalsInPrevMove;

    /// <summary>
    /// The per-move collection counters from here down to the dummy-blocker counter are raised by
    /// the collect and break methods, read by getEncouragingCondition and
    /// isStarOrGingyGettingCollected, and zeroed together by
    /// clearThisMovesEncouragementRelatedData.
    /// </summary>
    private int m_totalHiddenCollectedInThisMove;

    private int m_totalNapkinCollectedInThisMove;

    private int m_totalItemsCollectedInThisMove;

    private int m_totalStarsCollectedInThisMove;

    /// <summary>
    /// brokeBlockers also adds breakable blocker, garden, desert, bread, popcorn, garbage, grinder
    /// and coloured pot breaks to this counter, so in practice it is the general tally of blockers
    /// cleared in the move.
    /// </summary>
    private int m_totalWaterSinkCollectedInThisMove;

    private int m_totalOilSpillCollectedInThisMove;

    private int m_totalFungusCollectedInThisMove;

    private int m_totalRatsCollectedInThisMove;

    private int m_totalCrabsCollectedThisMove;

    private int m_totalEggsCollectedInThisMove;

    private int m_totalBreakableBlockerCollectedInThisMove;

    /// <summary>
    /// Raised once for each recognised bit in the masks passed to activateChefBooster.
    /// </summary>
    private int m_totalChefBoostersActivatedInThisMove;

    private int m_totalDummyBlockerCollectedInThisMove;

    /// <summary>
    /// Increased in brokeBlockers for mussels. The per-move clear methods never reset it.
    /// </summary>
    private int m_totalMusselsOpen;

    /// <summary>
    /// Streak counter for collection moves. The per-move reset raises it after a move that
    /// collected eggs, items, hidden objects or stars and zeroes it otherwise;
    /// getEncouragingCondition sets it to -1 when it fires the consecutive-collection message.
    /// </summary>
    private int m_ConsecutiveCollectionTwice;

    /// <summary>
    /// The booster counters from here to the magical hat counter are raised from a bit mask by
    /// usedBoostersCount and zeroed only by clearThisMovesBoosterUsedRelatedData, which is a
    /// separate reset from the collection counters.
    /// </summary>
    private int m_totalHorizontalBoosterUsedInThisMove;

    private int m_totalVerticalBoosterUsedInThisMove;

    private int m_totalConverterBoosterUsedInThisMove;

    private int m_totalMovesBoosterUsedInThisMove;

    private int m_totalBomberBoosterUsedInThisMove;

    private int m_totalCrossBoosterUsedInThisMove;

    private int m_totalMultipleIngredientConverterBoosterUsedInThisMove;

    private int m_totalPestBusterBoosterUsedInThisMove;

    private int m_totalExtraMatchBoosterUsedInThisMove;

    private int m_totalDiagonalBoosterUsedInThisMove;

    private int m_totalMagicalHatBoosterUsedInThisMove;

    /// <summary>
    /// Number of destroyed blockers whose type is not among the initial goals. brokeBlockers adds
    /// to it, and updateScoreAtEndOfTheLevel turns it into end-of-level score.
    /// </summary>
    public int mTotalBlockerDestroyedForScore = 0;

    /// <summary>
    /// Goal units completed since the last UpdateScoreForGoalComplete, which turns them into score
    /// and zeroes this count.
    /// </summary>
    private int mTotalGoalsCompletedForMatchForScore = 0;

    /// <summary>
    /// Number of in-game booster uses in the current move, raised by updateInGameBoosterCount and
    /// zeroed by the per-move reset.
    /// </summary>
    private int m_totalInGameBoosterUsedInThisMove;

    private int mMatchAnimCount;
    private RYCell mMatchedCell;
    private RYLeaderboardFriendInfo mFriendHigherThanUser;
    private RYLeaderboardFriendInfo mUserHigherser;
    private int mMatchCount;
    private bool mEndGameView;
    private bool mTutorialFlow;
    /// <summary>
    /// Current cell fall pattern. The level setter starts it at the first entry of the level's fall
    /// pattern list.
    /// </summary>
    private CellFallTypes mCurrentCellFallType;
    private int mTotalCellFallsCount;
    /// <summary>
    /// True when the level's blocker list includes plants. Only then does a fruit ingredient goal
    /// add the tomato-strawberry kitchen recipe.
    /// </summary>
    private bool mPlantExistInThisLevel;
    /// <summary>
    /// Score from unused moves and from destroyed non-goal blockers, kept so the end screen can
    /// show them as strings.
    /// </summary>
    private int m_extraMoveScore;
    private int m_extraLevelEndScore;
    private RYVolatileUserData mVolatileUserData;
    private RYIndividualTournamentManager.LocalIndividualTournamentDetail mTournamentIdIndiv;
    private float mTableClothAnimationTime;
    private int m_currentCellFallCounter;
    /// <summary>
    /// Total mussels in the initial mussel goal. It is set as a side effect of
    /// InitialGoalsCountsForRecipeHealth and used as the denominator for the mussel recipe
    /// percentage.
    /// </summary>
    private int mNumberOfToatalMussels;
    /// <summary>
    /// Number of mussels opened, raised by UpdateMusselsCount. Both recipe-progress methods use it
    /// as the mussel achieved count.
    /// </summary>
    private int mOpenedMuseedls;
    private bool mShowLoadingPercentage;
    /// <summary>
    /// Indexes into the magical hat and elf spawn cycles. The property setters wrap them by the
    /// list lengths, and each level set zeroes them.
    /// </summary>
    private int mMagicalHatCurrentSpawnOrder;
    private int mElgBagSpawnOrder;
    public bool isInGridGamePlay;
    /// <summary>
    /// Goal counts as the level started. Queries compare them by index with m_goalDetails, so both
    /// lists must keep the same order and length.
    /// </summary>
    private List<GoalDetail> m_intialGoalDetails;
    /// <summary>
    /// Live goal counts. The collect, break and recipe methods lower them and clamp them at zero.
    /// </summary>
    private List<GoalDetail> m_goalDetails;
    /// <summary>
    /// Recipe goals used for display. It holds the distributed recipes even when dummy recipes keep
    /// them out of m_goalDetails, plus one synthetic kitchen recipe for each matching goal.
    /// </summary>
    private List<GoalDetailTemp> m_goalDetailsTemp;
    private List<int> mCurrentSelectedChefs;
    private bool m_NearMiss;
    private float mNearMissPercentage;
    private bool m_customMaxAttemptsLevel;
    private List<int> mApplianceList;
    /// <summary>
    /// False until the grid first spawns cells. The completion percentage methods return 0 while it
    /// is false.
    /// </summary>
    private bool m_cell_spawned_first_time;
    private bool mIsPizzaBlockerGoal;
    private bool mIsRainbowCakeGoal;
    private bool mIsGroceryBagBlockerGoal;
    private bool mChocolateCollected;
    public bool m_disableTouch;
    public bool m_InitialLoadAnimation;
    private int m_movesPurchaseCount;
    private bool m_levelCompleteShown;
    private int m_goldCredited;
    private int m_starsCredited;
    private int m_livesCredited;
    /// <summary>
    /// Number of booster uses per chef, keyed by the chef id as a string; userUsedTheBooster fills
    /// it.
    /// </summary>
    private Dictionary<string, int> mChefBoosterUsed;
    /// <summary>
    /// Number of moves per ingredient type, keyed by the enum name; userMadeAMove fills it until
    /// the level-complete view is shown.
    /// </summary>
    private Dictionary<string, int> mConnectionsMade;
    private int mRecipesCompletedInThisTurn;
    private int m_extra_moves_purchase_count;
    private int m_target_moves;
    private Dictionary<string, object> m_ingameBoosterUsage;
    private bool isRecipeAsGoal;
    private bool mEncouragementTextShownForPrevMove;
    private int mEncouragementTextShownAtMove;
    private DDAFactors mPlayerLevelDDAFactor;
    /// <summary>
    /// Recipe ids for the level, including the synthetic kitchen recipe ids appended in the level
    /// setter; also used to fetch the appliance list.
    /// </summary>
    private List<int> m_recipsIdForCurrentLevel;
    /// <summary>
    /// Free slots for showing collected items. It stays null until
    /// getAvailablePositionForCollection first creates it, and each level set makes it null again.
    /// </summary>
    private List<Vector3> m_availablePositionForCollection;
    /// <summary>
    /// Score rules for the level, created in the CURRENT_LEVEL setter. Every score method and
    /// BADGE_COUNT dereference it, so a level must be set before any of them run.
    /// </summary>
    private RYScoreSystem mScoreSys;
    /// <summary>
    /// Minus one until the first level is set.
    /// </summary>
    private int m_currentLevel = -1;
    private int m_levelmapLevel = -1;
    private int mFriendHigherThanUserRank = -1;
    private int mPrevIndex = -1;
    /// <summary>
    /// Start at -2 until set through their properties.
    /// </summary>
    private int mInterCrewLeaderboardPrevRank = -2;
    private int mIndividualCrewLeaderboardPrevRank = -2;
    private int mRecipeId = -1;

    /// <summary>
    /// The five basic ingredient types. IsValidIngredient tests membership, and
    /// isBlockerDestructionIsValidForColoredBlocker relies on this order to pair each type with one
    /// pot colour.
    /// </summary>
    public IngredientsType[] mValidIngredients =
    {
        IngredientsType.eFruits,
        IngredientsType.eMeat,
        IngredientsType.eVeggies,
        IngredientsType.eMilkProducts,
        IngredientsType.eSpices
    };

    private AudioClips mPrevVoiceOver = AudioClips.mx_ingame;

    /// <summary>
    /// Item-type ingredients. Goals, spawning, near-miss and fail-reason logic handle these apart
    /// from the basic ingredients and stars.
    /// </summary>
    public readonly List<IngredientsType> kItemTypesIngredients =
        new List<IngredientsType> {
            IngredientsType.eItem,
            IngredientsType.eHumptyDumpty,
            IngredientsType.eGummyBear,
            IngredientsType.eFrenchFries,
            IngredientsType.eDonut,
            IngredientsType.eConeGirl
        };

    public readonly List<IngredientBlockers> kNeglectableBlockers =
        new List<IngredientBlockers> {
            IngredientBlockers.eNormalCounterBlocker,
            IngredientBlockers.eMovingCounterBlocker,
            IngredientBlockers.eColorNormalCounterBlocker,
            IngredientBlockers.eColorMovingCounterBlocker
        };

    // Blockers checked by IsBreakableBlocker
    private readonly List<IngredientBlockers> kBreakableBlockers =
        new List<IngredientBlockers> {
            IngredientBlockers.eBreakableBlocker,
            IngredientBlockers.eOilSpill,
            IngredientBlockers.eFungus,
            IngredientBlockers.eSelfSameColorEater,
            IngredientBlockers.eColorEater,
            IngredientBlockers.eGarabage,
            IngredientBlockers.eWaterSink4,
            IngredientBlockers.eRedPot,
            IngredientBlockers.ePinkPot,
            IngredientBlockers.eYellowPot,
            IngredientBlockers.eBrownPot,
            IngredientBlockers.eGreenPot,
            IngredientBlockers.eDesert,
            IngredientBlockers.eGarden,
            IngredientBlockers.eGrinder,
            IngredientBlockers.eStationaryChickenEgg,
            IngredientBlockers.eCharcoal,
            IngredientBlockers.eBread,
            IngredientBlockers.ePopCorn,
            IngredientBlockers.eMussels,
            IngredientBlockers.eHoney,
            IngredientBlockers.eIceCube
        };

    /// <summary>
    /// Six-step booster cycle for the magical hat. CURRENT_MAGICAL_HAT_SPAWN_ORDER wraps indexes by
    /// this list's length.
    /// </summary>
    public readonly List<IngredientBoosters> kMagicalHatBoosterSpawnOrders =
        new List<IngredientBoosters> {
            IngredientBoosters.eHorizontalBooster,
            IngredientBoosters.eVerticalBooster,
            IngredientBoosters.eCrossBlaster,
            IngredientBoosters.eDiagonalBooster,
            IngredientBoosters.eConverterBooster,
            IngredientBoosters.e3MovesBooster
        };

    /// <summary>
    /// Five-step booster cycle for the elf bag. CURRENT_ELF_BAG_SPAWN_ORDER wraps indexes by this
    /// list's length.
    /// </summary>
    public readonly List<IngredientBoosters> kElfBoosterSpawnOrder =
        new List<IngredientBoosters> {
            IngredientBoosters.eHorizontalBooster,
            IngredientBoosters.eVerticalBooster,
            IngredientBoosters.eCrossBlaster,
            IngredientBoosters.eDiagonalBooster,
            IngredientBoosters.eBomberBooster,
        };

    // REMY : These are the recipes which are generally clearers as far as goal is concerned.
    //        They are the ones which are directly connected withe some glods whichs are
    //        opened one or the other way
    private readonly List<RecipeType> kGoalSpecificRecipes =
        new List<RecipeType> {
            RecipeType.eKitchenYummyGummy, RecipeType.eKitchenStars,
            RecipeType.eKitchenCupCakes, RecipeType.eKitchenChocolateBox,
            RecipeType.eKitchenPumpkins, RecipeType.eKitchenBlueBeryJam,
            RecipeType.eKitchenPizzaSlice, RecipeType.eKitchenTomatoStrawbery,
            RecipeType.eKitchenDonuts, RecipeType.eKitchenPopCorns, RecipeType.eKitchenBreadToaster,
            RecipeType.eKitchenMussles, RecipeType.eIcingFlower, RecipeType.eKitchenHoney, RecipeType.eKitchenCarrot
        };

    /// <summary>
    /// Subset of the goal-specific recipes that IsNonPercentageSpecificRecipe reports as true.
    /// </summary>
    private readonly List<RecipeType> kNonPercentageGoalSpecificRecipes =
        new List<RecipeType> {
            RecipeType.eKitchenBlueBeryJam, RecipeType.eKitchenPizzaSlice,
            RecipeType.eKitchenDonuts, RecipeType.eKitchenHoney
        };

    private readonly List<IngredientsType> kCandyTypesIngredients =
        new List<IngredientsType> {
            IngredientsType.eCandy
        };
    /// <summary>
    /// Snapshot of the latest match. storeMatchedCellsDetails rebuilds it, and
    /// getMatchedCellsDetail returns the list itself.
    /// </summary>
    private List<RYCellDetails> m_matchedCellDetails = new List<RYCellDetails>();

    private readonly List<IngredientBlockers> kColorSpecificBlockers =
        new List<IngredientBlockers> {
            IngredientBlockers.eRedPot,
            IngredientBlockers.eGreenPot,
            IngredientBlockers.eBrownPot,
            IngredientBlockers.eYellowPot,
            IngredientBlockers.ePinkPot
        };

    /// <summary>
    /// Remaining health of each distributed recipe, in serving order. The level setter fills it,
    /// and removeHealthPointsFromRecipeSequence drains it from the front.
    /// </summary>
    private List<float> mRecipeHealthSequence = new List<float>();

    /// <summary>
    /// Blocker types that IsSolidBlocker reports as solid.
    /// </summary>
    private IngredientBlockers[] mSolidBlockers =
    {
        IngredientBlockers.eBreakableBlocker,
        IngredientBlockers.eColorEater,
        IngredientBlockers.eDesert,
        IngredientBlockers.eFungus,
        IngredientBlockers.eGarabage,
        IngredientBlockers.eGarden,
        IngredientBlockers.eGrinder,
        IngredientBlockers.eOilSpill,
        IngredientBlockers.eCharcoal,
        IngredientBlockers.eSelfSameColorEater,
        IngredientBlockers.eStationaryChickenEgg,
        IngredientBlockers.eWaterSink4,
        IngredientBlockers.eBlueberry,
        IngredientBlockers.eRedPot,
        IngredientBlockers.ePinkPot,
        IngredientBlockers.eYellowPot,
        IngredientBlockers.eBrownPot,
        IngredientBlockers.eGreenPot,
        IngredientBlockers.eWoodenCrate,
        IngredientBlockers.eCrabCrate,
        IngredientBlockers.ePlant,
        IngredientBlockers.eChocolateMonster,
        IngredientBlockers.ePumpkin,
        IngredientBlockers.eJumpingChocolateMonster,
        IngredientBlockers.eWobblyJelly,
        IngredientBlockers.eBread,
        IngredientBlockers.eBreadToaster,
        IngredientBlockers.ePopCornMachine,
        IngredientBlockers.ePopCorn,
        IngredientBlockers.eMussels,
        IngredientBlockers.eJumpingBunny,
        IngredientBlockers.eHoneyJar,
        IngredientBlockers.eHoney,
        IngredientBlockers.eIceCube
    };

    #endregion Fields

    #region Properties

    public RYVolatileUserData VolatileUserData
    {
        get
        {
            return mVolatileUserData;
        }
        set
        {
            mVolatileUserData = value;
        }
    }

    /// <summary>
    /// Creates the volatile user data on first use, so the unique id can be stored before
    /// VolatileUserData has been assigned.
    /// </summary>
    public void UpdateVolatileDataUID(string inUID)
    {
        if (mVolatileUserData == null)
        {
            mVolatileUserData = new RYVolatileUserData();
        }
        mVolatileUserData.UpdateUniqueId(inUID);
    }

    /// <summary>
    /// Creates the volatile user data on demand, the same way, before storing the player name.
    /// </summary>
    public void UpdateVolatileUserName(string inName)
    {
        if (mVolatileUserData == null)
        {
            mVolatileUserData = new RYVolatileUserData();
        }
        mVolatileUserData.UpdatePlayerName(inName);
    }

    /// <summary>
    /// Creates the volatile user data on demand before storing the crew name, as the two methods
    /// above do.
    /// </summary>
    public void UpdateVolatileCrewName(string inName)
    {
        if (mVolatileUserData == null)
        {
            mVolatileUserData = new RYVolatileUserData();
        }
        mVolatileUserData.UpdateCrewName(inName);
    }

    public RYIndividualTournamentManager.LocalIndividualTournamentDetail TournamentIdIndiv
    {
        get { return mTournamentIdIndiv; }
        set { mTournamentIdIndiv = value; }
    }

    /// <summary>
    /// Returns null when no volatile user data exists yet; otherwise returns its individual
    /// tournament entry.
    /// </summary>
    public RYIndividualTournamentManager.LocalIndividualTournamentDetail GetIndividualTournamentDetails()
    {
        RYIndividualTournamentManager.LocalIndividualTournamentDetail lRetVal = null;
        if (mVolatileUserData != null)
        {
            lRetVal = mVolatileUserData.IndividualTournament;
        }

        return lRetVal;
    }

    public int InterCrewLeaderboardPrevRank
    {
        get { return mInterCrewLeaderboardPrevRank; }
        set { mInterCrewLeaderboardPrevRank = value; }
    }
    public int individualLeaderboardPrevRank
    {
        get { return mIndividualCrewLeaderboardPrevRank; }
        set { mIndividualCrewLeaderboardPrevRank = value; }
    }

    public RYCell BoosterSelectedIngredient { get; set; }

    public CellFallTypes CELL_FALL_TYPE {
        get {
            return mCurrentCellFallType;
        }
        set {
            mCurrentCellFallType = value;
        }
    }

    public float TABLE_CLOTH_ANIMATION_TIME {
        get {
            return mTableClothAnimationTime;
        }
        set {
            mTableClothAnimationTime = value;
        }
    }

    public int CELL_FALL_COUNTER {
        get {
            return m_currentCellFallCounter;
        }
        set {
            m_currentCellFallCounter = value;
        }
    }

    public String EXTRA_MOVES_SCORE {
        get {
            return m_extraMoveScore.ToString();
        }
    }

    public String EXTRA_LEVELEND_SCORE {
        get {
            return m_extraLevelEndScore.ToString();
        }
    }

    /// <summary>
    /// Linear search of the breakable blocker list that stops at the first match.
    /// </summary>
    public bool IsBreakableBlocker(IngredientBlockers blocker)
    {
        bool retVal = false;
        for(int i =0, iMax = kBreakableBlockers.Count; i< iMax; i++)
        {
            if (SharedInstance().kBreakableBlockers[i] == blocker)
            {
                retVal = true;
                break;
            }
        }
        return retVal;
    }

    /// <summary>
    /// True when the recipe type is in kGoalSpecificRecipes.
    /// </summary>
    public bool IsGoalSpecificRecipe(RecipeType typ)
    {
        bool retVal = false;
        for (int i = 0, iMax = kGoalSpecificRecipes.Count; i < iMax; i++)
        {
            if (kGoalSpecificRecipes[i] == typ)
            {
                retVal = true;
                break;
            }
        }
        return retVal;
    }

    /// <summary>
    /// True only for the four recipe types in kNonPercentageGoalSpecificRecipes.
    /// </summary>
    public bool IsNonPercentageSpecificRecipe(RecipeType typ)
    {
        bool retVal = false;
        for (int i = 0, iMax = kNonPercentageGoalSpecificRecipes.Count; i < iMax; i++)
        {
            if (kNonPercentageGoalSpecificRecipes[i] == typ)
            {
                retVal = true;
                break;
            }
        }
        return retVal;
    }

    /// <summary>
    /// With the current list, only eCandy returns true.
    /// </summary>
    public bool IsCandyTypeIngredient(IngredientsType typ)
    {
        bool retVal = false;
        for (int i = 0, iMax = kCandyTypesIngredients.Count; i < iMax; i++)
        {
            if (kCandyTypesIngredients[i] == typ)
            {
                retVal = true;
                break;
            }
        }
        return retVal;
    }

    /// <summary>
    /// True for the five coloured pot blockers.
    /// </summary>
    public bool IsColorSpecificBlocker(IngredientBlockers block)
    {
        bool val = false;
        for(int i = 0; i < SharedInstance().kColorSpecificBlockers.Count; i++)
        {
            if (SharedInstance().kColorSpecificBlockers[i] == block)
            {
                val = true;
                break;
            }
        }
        return val;
    }

    public InGameUIDisplay CurrentSelectedBoosterType {
        get {
            return mCurrentSelectedBoosterType;
        }
        set {
            mCurrentSelectedBoosterType = value;
        }
    }
    public int INITIAL_ITEMS_COUNT
    {
        get {
            return mInitialItemsCountInGrid;
        }
    }
    public int INITIAL_CANDIES_COUNT
    {
        get
        {
            return mInitialCandiesCountInGrid;
        }
    }

    public bool USER_MADE_MOVE {
        get {
            return userMadeFirstMove;
        }
    }

    /// <summary>
    /// Wraps the value into the six-step hat cycle, so setting 6 stores 0 and 8 stores 2. A
    /// negative value stays negative because the C# remainder keeps the sign of the dividend.
    /// </summary>
    public int CURRENT_MAGICAL_HAT_SPAWN_ORDER {
        get {
            return mMagicalHatCurrentSpawnOrder;
        }
        set {
            mMagicalHatCurrentSpawnOrder = value % kMagicalHatBoosterSpawnOrders.Count;
        }
    }

    /// <summary>
    /// Wraps the value into the five-step elf cycle, so setting 7 stores 2.
    /// </summary>
    public int CURRENT_ELF_BAG_SPAWN_ORDER
    {
        get
        {
            return mElgBagSpawnOrder;
        }
        set
        {
            mElgBagSpawnOrder = value % kElfBoosterSpawnOrder.Count;
        }
    }

    public bool ShowLoadingPercentage {
        get {
            return mShowLoadingPercentage;
        }
    }

    public void SetShowLoadingPrecentage(bool val) {
        mShowLoadingPercentage = val;
    }

    public int ANIM_MATCH_COUNT {
        get {
            return mMatchAnimCount;
        }
        set {
            mMatchAnimCount = value;
        }
    }

    public RYCell MATCHED_CELL {
        get {
            return mMatchedCell;
        }
        set {
            mMatchedCell = value;
        }
    }

    public int MATCH_COUNT {
        get {
            return mMatchCount;
        }
        set {
            mMatchCount = value;
        }
    }

    /// <summary>
    /// Backed by the end-game-view flag.
    /// </summary>
    public bool PAUSE_ON_VIEW {
        get {
            return mEndGameView;
        }
        set {
            mEndGameView = value;
        }
    }

    public bool HAS_TUT_FLOW_STARTED {
        get {
            return mTutorialFlow;
        }
        set {
            mTutorialFlow = value;
        }
    }

    public RYLeaderboardFriendInfo FRIEND_HIGHER_SCORE {
        get {
            return mFriendHigherThanUser;
        }
        set {
            mFriendHigherThanUser = value;
        }
    }

    public RYLeaderboardFriendInfo USER_HIGHER_SCORE {
        get {
            return mUserHigherser;
        }
        set {
            mUserHigherser = value;
        }
    }

    public int FRIEND_HIGHER_SCORE_RANK {
        get {
            return mFriendHigherThanUserRank;
        }
        set {
            mFriendHigherThanUserRank = value;
        }
    }

    public int USER_PREV_INDEX {
        get {
            return mPrevIndex;
        }
        set {
            mPrevIndex = value;
        }
    }

    /// <summary>
    /// Computed once per level in the CURRENT_LEVEL setter.
    /// </summary>
    public bool IS_CUSTOM_MAX_ATTEMPTS {
        get {
            return m_customMaxAttemptsLevel;
        }
    }

    /// <summary>
    /// Set only by updateNearMissState.
    /// </summary>
    public bool IS_NEAR_MISS {
        get {
            return m_NearMiss;
        }
    }

    public float NEAR_MISS_PERCENTAGE {
        get {
            return mNearMissPercentage;
        }
    }

    /// <summary>
    /// Linear search of mSolidBlockers.
    /// </summary>
    public bool IsSolidBlocker(IngredientBlockers blck)
    {
        bool retVal = false;
        for(int i = 0; i < mSolidBlockers.Length; i++)
        {
            if (mSolidBlockers[i] == blck)
            {
                retVal = true;
                break;
            }
        }
        return retVal;
    }
    #endregion Properties

    #region Misc Methods

    /// <summary>
    /// Counts how many of eleven recognised bits are set in the mask: 1, 2, 8, 16, 32, 64, 128,
    /// 256, 1024, 2048 and 4096. Bits 4 and 512 add nothing. For example, a mask of 21 (16 + 4 + 1)
    /// adds 2.
    /// </summary>
    public void activateChefBooster(int booster)
    {
        if ((booster & 1) != 0)
        {
            m_totalChefBoostersActivatedInThisMove++;
        }
        if ((booster & 2) != 0)
        {
            m_totalChefBoostersActivatedInThisMove++;
        }
        if ((booster & 16) != 0)
        {
            m_totalChefBoostersActivatedInThisMove++;
        }
        if ((booster & 8) != 0)
        {
            m_totalChefBoostersActivatedInThisMove++;
        }
        if ((booster & 128) != 0)
        {
            m_totalChefBoostersActivatedInThisMove++;
        }
        if ((booster & 2048) != 0)
        {
            m_totalChefBoostersActivatedInThisMove++;
        }
        if ((booster & 64) != 0)
        {
            m_totalChefBoostersActivatedInThisMove++;
        }
        if ((booster & 256) != 0)
        {
            m_totalChefBoostersActivatedInThisMove++;
        }
        if ((booster & 32) != 0)
        {
            m_totalChefBoostersActivatedInThisMove++;
        }
        if ((booster & 1024) != 0)
        {
            m_totalChefBoostersActivatedInThisMove++;
        }

        if ((booster & 4096) != 0)
        {
            m_totalChefBoostersActivatedInThisMove++;
        }
    }
    /// <summary>
    /// Private, so instances come only from SharedInstance.
    /// </summary>
    private RYGamePlayer() {
        m_levelmapLevel = -1;
    }

    /// <summary>
    /// Combines two tests. The detailed per-goal check gives the first verdict, then the stored
    /// percentage is replaced by 100 minus cumulative completion including recipes, and completion
    /// of 75 or more forces a near miss. For example, 80 percent completion gives a near-miss
    /// percentage of 20 and a near miss whatever the detailed check said; at 60 percent the
    /// percentage is 40 and the detailed verdict stands.
    /// </summary>
    public void updateNearMissState() {
        m_NearMiss = IsLevelFailedByNearMiss(out mNearMissPercentage);
        float totPercentage = cumulativePercentageOfGoalCompletion(true);
        mNearMissPercentage = 100 - totPercentage;
        if (totPercentage >= 75) {
            m_NearMiss = true;
        }
    }

    public List<RYCellDetails> getMatchedCellsDetail()
    {
        return m_matchedCellDetails;
    }

    /// <summary>
    /// Tallies the match into one length bucket and replaces the snapshot of matched cells.
    /// </summary>
    public void storeMatchedCellsDetails( List<RYCell> cells)
    {
        int len = cells.Count;
        // Buckets: exactly 3, 4 to 6, and 7 or more. Matches shorter than 3 are counted in none of
        // them.
        if(len == 3)
        {
            ++mMatchOfLength3;
        }
        else if(len > 3 && len < 7)
        {
            ++mMatchOfLength4to6;
        }
        else if(len > 6)
        {
            ++mMatchOfLengthAbove6;
        }
        // Clears the previous snapshot first, so the list holds only this match's cells.
        m_matchedCellDetails.Clear();
        for (int i = 0; i < len; i++)
        {
            RYCellDetails cellDetail = new RYCellDetails();
            cellDetail.changeCellTypeTo(cells[i].CELL_INDEX , cells[i].CELL_BLOCKER , cells[i].BLOCKER_STRENGTH , cells[i].CELL_BOOSTER_DATA);
            m_matchedCellDetails.Add(cellDetail);
        }
    }
    public bool CELLS_SPAWNED_FIRST_TIME {
        get {
            return m_cell_spawned_first_time;
        } set
        {
            m_cell_spawned_first_time = value;
        }
    }

    /// <summary>
    /// Sums the initial counts of the goals that a synthetic kitchen recipe covers; the level
    /// setter uses the sum as that recipe's health. For example, two item goals of 5 and 3 give a
    /// yummy-gummy health of 8.
    /// </summary>
    public int InitialGoalsCountsForRecipeHealth(GoalType inGoalType, GoalSubTypeForGoalRecipes inGoalSubType) {
        int retVal = 0;
        for (int i = 0; i < m_goalDetails.Count; i++) {
            switch (inGoalType) {
                case GoalType.eIngredient:
                    switch (inGoalSubType) {
                        case GoalSubTypeForGoalRecipes.eIngrdientType:
                            // The live list supplies the goal type and the initial list supplies
                            // the count, using the same index; this works only while both lists
                            // keep the same order.
                            if (IsItemTypeIngredient((IngredientsType)m_goalDetails[i].SubType)) {
                                retVal += m_intialGoalDetails[i].COUNT;
                            }
                            break;
                        case GoalSubTypeForGoalRecipes.eStars:
                            if (m_goalDetails[i].SubType == (int)IngredientsType.eStar) {
                                retVal += m_intialGoalDetails[i].COUNT;
                            }
                            break;
                        case GoalSubTypeForGoalRecipes.eTomatoStrawbery:
                            if (m_goalDetails[i].SubType == (int)IngredientsType.eFruits) {
                                retVal += m_intialGoalDetails[i].COUNT;
                            }
                            break;
                    }
                    break;
                // Collectible goals are matched on blueberry jam alone, whatever subtype was
                // passed.
                case GoalType.eCollectible:
                    if (m_goalDetails[i].SubType == (int)Collectibles.eBlueberryJam) {
                        retVal += m_intialGoalDetails[i].COUNT;
                    }
                    break;
                case GoalType.eBlockers:
                    switch (inGoalSubType) {
                        case GoalSubTypeForGoalRecipes.eCupCakes:
                            if (IsCupCakeBlocker((IngredientBlockers)m_goalDetails[i].SubType)) {
                                retVal += m_intialGoalDetails[i].COUNT;
                            }
                            break;
                        case GoalSubTypeForGoalRecipes.eChocolateBox:
                            if (m_goalDetails[i].SubType == (int)IngredientBlockers.eCandyBasket) {
                                retVal += m_intialGoalDetails[i].COUNT;
                            }
                            break;
                        case GoalSubTypeForGoalRecipes.ePumpkins:
                            if (m_goalDetails[i].SubType == (int)IngredientBlockers.ePumpkin) {
                                retVal += m_intialGoalDetails[i].COUNT;
                            }
                            break;
                        case GoalSubTypeForGoalRecipes.ePizzaSlice:
                            if (m_goalDetails[i].SubType == (int)IngredientBlockers.ePizza) {
                                retVal += m_intialGoalDetails[i].COUNT;
                            }
                            break;
                        case GoalSubTypeForGoalRecipes.eDonuts:
                            if (m_goalDetails[i].SubType == (int)IngredientBlockers.eRainbowCake) {
                                retVal += m_intialGoalDetails[i].COUNT;
                            }
                            break;
                        case GoalSubTypeForGoalRecipes.ePopcorns:
                            if (m_goalDetails[i].SubType == (int)IngredientBlockers.ePopCorn) {
                                retVal += m_intialGoalDetails[i].COUNT;
                            }
                            break;
                        case GoalSubTypeForGoalRecipes.eBreadToaster:
                            if (m_goalDetails[i].SubType == (int)IngredientBlockers.eBread) {
                                retVal += m_intialGoalDetails[i].COUNT;
                            }
                            break;
                        case GoalSubTypeForGoalRecipes.eMussels:
                            if (m_goalDetails[i].SubType == (int)IngredientBlockers.eMussels) {
                                // Also stores the mussel total, which the mussel recipe percentage
                                // later uses as its denominator.
                                mNumberOfToatalMussels = m_intialGoalDetails[i].COUNT;
                                retVal += m_intialGoalDetails[i].COUNT;
                            }
                            break;
                        case GoalSubTypeForGoalRecipes.eIcingFlower:
                            if (m_goalDetails[i].SubType == (int)IngredientBlockers.eIcingFlowers) {
                                retVal += m_intialGoalDetails[i].COUNT;
                            }
                            break;
                        case GoalSubTypeForGoalRecipes.eHoney:
                            if (m_goalDetails[i].SubType == (int)IngredientBlockers.eHoney) {
                                retVal += m_intialGoalDetails[i].COUNT;
                            }
                            break;
                        case GoalSubTypeForGoalRecipes.eBunnyCarrot:
                            if (m_goalDetails[i].SubType == (int)IngredientBlockers.eJumpingBunny) {
                                retVal += m_intialGoalDetails[i].COUNT;
                            }
                            break;
                    }
                    break;
            }
        }

        return retVal;
    }

    /// <summary>
    /// Returns the number of units achieved for the goals behind a kitchen recipe: the initial
    /// count minus the live count, summed over the matching goals. For example, cupcake goals going
    /// from 6 to 2 and from 4 to 4 give 4.
    /// </summary>
    public int AchievedGoalCountForRecipeHealth(RecipeType recpTyp) {
        int retVal = 0;
        int totalGoalCount = 0;
        for (int i = 0; i < m_goalDetails.Count; i++) {
            switch (recpTyp) {
                case RecipeType.eKitchenYummyGummy:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eIngredient && IsItemTypeIngredient((IngredientsType)m_goalDetails[i].SubType)) {
                        totalGoalCount = m_intialGoalDetails[i].COUNT;
                        retVal += totalGoalCount - m_goalDetails[i].COUNT;
                    }
                    break;
                case RecipeType.eKitchenStars:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eIngredient) {
                        if (m_goalDetails[i].SubType == (int)IngredientsType.eStar) {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            retVal += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenCupCakes:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                        if (IsCupCakeBlocker((IngredientBlockers)m_goalDetails[i].SubType)) {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            retVal += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenChocolateBox:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                        if (m_goalDetails[i].SubType == (int)IngredientBlockers.eCandyBasket) {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            retVal += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenPumpkins:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                        if (m_goalDetails[i].SubType == (int)IngredientBlockers.ePumpkin) {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            retVal += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenBlueBeryJam:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eCollectible) {
                        if (m_goalDetails[i].SubType == (int)Collectibles.eBlueberryJam) {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            retVal += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenPizzaSlice:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                        if (m_goalDetails[i].SubType == (int)IngredientBlockers.ePizza) {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            retVal += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenTomatoStrawbery:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eIngredient) {
                        if (m_goalDetails[i].SubType == (int)IngredientsType.eFruits) {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            retVal += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenDonuts:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                        if (m_goalDetails[i].SubType == (int)IngredientBlockers.eRainbowCake) {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            retVal += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenPopCorns:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                        if (m_goalDetails[i].SubType == (int)IngredientBlockers.ePopCorn) {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            retVal += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenBreadToaster:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                        if (m_goalDetails[i].SubType == (int)IngredientBlockers.eBread) {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            retVal += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                // Mussels take the opened count directly rather than a goal-count difference.
                case RecipeType.eKitchenMussles:
                    retVal = mOpenedMuseedls;
                    break;

                case RecipeType.eIcingFlower:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                        if (m_goalDetails[i].SubType == (int)IngredientBlockers.eIcingFlowers) {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            retVal += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenHoney:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                        if (m_goalDetails[i].SubType == (int)IngredientBlockers.eHoney) {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            retVal += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenCarrot:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                        if (m_goalDetails[i].SubType == (int)IngredientBlockers.eJumpingBunny) {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            retVal += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;

            }
        }
        return retVal;
    }
    /// <summary>
    /// Returns the share of a kitchen recipe's goal units achieved so far. The variable named
    /// remainingCount actually holds the achieved units (initial minus live) and totalCount holds
    /// the initial units.
    /// </summary>
    public float percentageOfGoalCompletedForItemType(bool previousPercent, RecipeType recpTyp)
    {
        float retVal = 0;
        int totalCount = 0;
        int remainingCount = 0;
        int totalGoalCount = 0;
        for (int i = 0; i < m_goalDetails.Count; i++)
        {
            switch (recpTyp)
            {
                case RecipeType.eKitchenYummyGummy:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eIngredient)
                    {
                        if (IsItemTypeIngredient((IngredientsType)m_goalDetails[i].SubType))
                        {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            totalCount += m_intialGoalDetails[i].COUNT;
                            remainingCount += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenStars:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eIngredient)
                    {
                        if (m_goalDetails[i].SubType == (int)IngredientsType.eStar)
                        {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            totalCount += m_intialGoalDetails[i].COUNT;
                            remainingCount += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenCupCakes:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers)
                    {
                        if (IsCupCakeBlocker((IngredientBlockers)m_goalDetails[i].SubType))
                        {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            totalCount += m_intialGoalDetails[i].COUNT;
                            remainingCount += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenChocolateBox:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers)
                    {
                        if (m_goalDetails[i].SubType == (int)IngredientBlockers.eCandyBasket)
                        {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            totalCount += m_intialGoalDetails[i].COUNT;
                            remainingCount += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenPumpkins:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers)
                    {
                        if (m_goalDetails[i].SubType == (int)IngredientBlockers.ePumpkin)
                        {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            totalCount += m_intialGoalDetails[i].COUNT;
                            remainingCount += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenBlueBeryJam:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eCollectible)
                    {
                        if (m_goalDetails[i].SubType == (int)Collectibles.eBlueberryJam)
                        {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            totalCount += m_intialGoalDetails[i].COUNT;
                            remainingCount += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenPizzaSlice:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers)
                    {
                        if (m_goalDetails[i].SubType == (int)IngredientBlockers.ePizza)
                        {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            totalCount += m_intialGoalDetails[i].COUNT;
                            remainingCount += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenTomatoStrawbery:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eIngredient)
                    {
                        if (m_goalDetails[i].SubType == (int)IngredientsType.eFruits)
                        {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            totalCount += m_intialGoalDetails[i].COUNT;
                            remainingCount += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenDonuts:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers)
                    {
                        if (m_goalDetails[i].SubType == (int)IngredientBlockers.eRainbowCake)
                        {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            totalCount += m_intialGoalDetails[i].COUNT;
                            remainingCount += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenPopCorns:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers)
                    {
                        if (m_goalDetails[i].SubType == (int)IngredientBlockers.ePopCorn)
                        {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            totalCount += m_intialGoalDetails[i].COUNT;
                            remainingCount += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenBreadToaster:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers)
                    {
                        if (m_goalDetails[i].SubType == (int)IngredientBlockers.eBread)
                        {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            totalCount += m_intialGoalDetails[i].COUNT;
                            remainingCount += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                // Mussels use the stored total and the opened count instead of the goal lists.
                case RecipeType.eKitchenMussles:
                    totalCount = mNumberOfToatalMussels;
                    remainingCount = mOpenedMuseedls;
                    break;
                case RecipeType.eIcingFlower:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers)
                    {
                        if (m_goalDetails[i].SubType == (int)IngredientBlockers.eIcingFlowers)
                        {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            totalCount += m_intialGoalDetails[i].COUNT;
                            remainingCount += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
                case RecipeType.eKitchenCarrot:
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers)
                    {
                        if (m_goalDetails[i].SubType == (int)IngredientBlockers.eJumpingBunny)
                        {
                            totalGoalCount = m_intialGoalDetails[i].COUNT;
                            totalCount += m_intialGoalDetails[i].COUNT;
                            remainingCount += totalGoalCount - m_goalDetails[i].COUNT;
                        }
                    }
                    break;
            }
        }
        // Removing one achieved unit gives the percentage as it stood before the latest unit. For
        // example, 4 of 10 achieved gives 40, or 30 with previousPercent set; zero achieved stays
        // at zero.
        if (previousPercent)
        {
            remainingCount = remainingCount > 0 ? --remainingCount : remainingCount;
        }
        // Recipe types with no case here, and types with no matching goal, leave totalCount at
        // zero; float division then gives NaN or infinity instead of throwing.
        float percent = ((float)remainingCount / (float)totalCount) * 100;
        retVal = percent;
        return retVal;
    }
    ///<summary>
    /// To get the percentage of Goal completed for the given Goaltype and SubType
    ///</summary>
    public float percentageOfGoalCompleted(GoalType inType, int inSubType) {
        // Uses only the first goal with this type and subtype. A goal whose initial count is zero
        // gives a float division by zero, which yields NaN rather than throwing.
        float retVal = 0.0f;
        for (int i = 0; i < m_goalDetails.Count; i++) {
            if (m_goalDetails[i].GOAL_TYPE == inType && m_goalDetails[i].SubType == inSubType) {
                int totalGoalCount = m_intialGoalDetails[i].COUNT;
                int achievedGoalCount = totalGoalCount - m_goalDetails[i].COUNT;
                float percent = ((float)achievedGoalCount / (float)totalGoalCount) * 100;
                retVal = percent;
                break;
            }
        }
        return retVal;
    }

    public float percentageOfGoalCompleted(IngredientsType type)
    {
        bool itemFound = false;
        float retVal = 0f;
        // Returns 0 until the grid has spawned cells at least once.
        if (m_cell_spawned_first_time)
        {
            for (int i = 0; i < m_goalDetails.Count; i++)
            {
                // Find the ingredient type from goal and return
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eIngredient)
                {
                    IngredientsType ingreType = (IngredientsType)m_goalDetails[i].SubType;
                    if (type == ingreType)
                    {
                        itemFound = true;
                        int totalGoalCount = m_intialGoalDetails[i].COUNT;
                        int achievedGoalCount = totalGoalCount - m_goalDetails[i].COUNT;
                        float percent = (float)achievedGoalCount / (float)totalGoalCount * 100;
                        retVal = percent;
                        break;
                    }
                }
            }
            // When the type is not a direct ingredient goal, the type is looked for under
            // counter-blocker goals. Strength at the start, taken from the initial layout, is
            // compared with strength now, taken from the live grid, for cells of that blocker
            // holding that ingredient.
            if (!itemFound)
            {

                RYCellDetails[,] cellDetails = RYGridConfigManger.Instance().getIntialCellLayoutForLevel(m_currentLevel);
                RYCell[,] aCellHolder = GameSceneManager.SharedInstance().mGridManager.CELL_HOLDER;
                List<IngredientBlockers> counterBlockerID = new List<IngredientBlockers>();
                counterBlockerID.Add(IngredientBlockers.eMovingCounterBlocker);
                counterBlockerID.Add(IngredientBlockers.eNormalCounterBlocker);
                counterBlockerID.Add(IngredientBlockers.eStagnantCounterBlocker);
                counterBlockerID.Add(IngredientBlockers.eColorMovingCounterBlocker);
                counterBlockerID.Add(IngredientBlockers.eColorNormalCounterBlocker);
                counterBlockerID.Add(IngredientBlockers.eColorStagnantCounterBlocker);

                // Each counter-blocker goal with a non-zero starting strength overwrites retVal,
                // so the last such goal decides the result. For example, starting strengths 3 and
                // 2 (total 5) with 2 left give 60.
                for (int i = 0; i < m_goalDetails.Count; i++)
                {
                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers)
                    {
                        IngredientBlockers blockerID = (IngredientBlockers)m_goalDetails[i].SubType;
                        if (counterBlockerID.Contains(blockerID))
                        {
                            int totalCount = 0;
                            int remainingCount = 0;
                            for (int j = 0; j < RYGridConfigManger.Instance().gridMaxRowCount(m_currentLevel); j++)
                            {
                                for (int k = 0; k < RYGridConfigManger.Instance().gridMaxColumnCount(m_currentLevel); k++)
                                {
                                    if (cellDetails != null)
                                    {
                                        RYCellDetails cell = cellDetails[j, k];
                                        if (cell != null)
                                        {
                                            if (cell.INGREDIENT_BLOCKER == blockerID && cell.INGREDIENT_TYPE == type)
                                            {
                                                totalCount += cell.BLOCKER_STRENGTH;
                                            }
                                        }
                                    }
                                }
                            }
                            // The live grid is scanned with the config's row and column counts, so
                            // CELL_HOLDER must be at least that large.
                            for (int j = 0; j < RYGridConfigManger.Instance().gridMaxRowCount(m_currentLevel); j++)
                            {
                                for (int k = 0; k < RYGridConfigManger.Instance().gridMaxColumnCount(m_currentLevel); k++)
                                {
                                    if (aCellHolder != null)
                                    {
                                        RYCell aCell = aCellHolder[j, k];
                                        if (aCell != null && aCell.CELL_BLOCKER == blockerID && aCell.CELL_INDEX == type)
                                        {
                                            remainingCount += aCell.BLOCKER_STRENGTH;
                                        }
                                    }
                                }
                            }
                            if (totalCount > 0)
                            {
                                int achievedCount = totalCount - remainingCount;
                                float percent = ((float)achievedCount / (float)totalCount) * 100;
                                retVal = percent;
                            }
                        }
                    }
                }
            }
        }
        return retVal;
    }

    ///<summary>
    /// To get the list of ingredient types which are allowed to be spawned
    ///</summary>
    public List<IngredientsType> targetIngredientsTypesForLevel()
    {
        // Builds the ingredient types the level wants spawned: ingredient goals first, then
        // ingredients under counter-blocker goals, grocery-bag contents and jam-jar essence types.
        List<IngredientsType> retVal = new List<IngredientsType>();

        // Both layouts come from the grid config for the current level, so CURRENT_LEVEL must have
        // been set.
        RYCellDetails[,] _cellDetails = RYGridConfigManger.Instance().getIntialCellLayoutForLevel(m_currentLevel);
        RYLargeBlockerDetails[,] _lBlockerDetails =
            RYGridConfigManger.Instance().getLargeBlockerLayoutForLevel(m_currentLevel);

        // Add the ingredient types which are goals
        for (int i = 0; i < GOAL_DETAILS.Count; i++)
        {
            GoalDetail gd = GOAL_DETAILS[i];
            if (gd.GOAL_TYPE == GoalType.eIngredient)
            {
                IngredientsType ingType = (IngredientsType)gd.SubType;
                retVal.Add(ingType);
            }
        }

        // REMY : Adding ingredients which are blocked by counter blockers
        List<IngredientBlockers> counterBlockerID = new List<IngredientBlockers>();
        counterBlockerID.Add(IngredientBlockers.eMovingCounterBlocker);
        counterBlockerID.Add(IngredientBlockers.eNormalCounterBlocker);
        counterBlockerID.Add(IngredientBlockers.eStagnantCounterBlocker);
        counterBlockerID.Add(IngredientBlockers.eColorMovingCounterBlocker);
        counterBlockerID.Add(IngredientBlockers.eColorNormalCounterBlocker);
        counterBlockerID.Add(IngredientBlockers.eColorStagnantCounterBlocker);

        // Ingredients sitting under counter-blocker goals are read from the initial layout; each
        // type is added only if it is not already in the result.
        for (int i = 0; i < m_goalDetails.Count; i++)
        {
            if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers)
            {
                IngredientBlockers blockerID = (IngredientBlockers)m_goalDetails[i].SubType;
                bool isACounterBlockerInGoal = false;
                for (int j = 0; j < counterBlockerID.Count; j++)
                {
                    if (counterBlockerID[j] == blockerID)
                    {
                        isACounterBlockerInGoal = true;
                        break;
                    }
                }
                if (isACounterBlockerInGoal)
                {
                    for (int j = 0; j < RYGridConfigManger.Instance().gridMaxRowCount(m_currentLevel); j++)
                    {
                        for (int k = 0; k < RYGridConfigManger.Instance().gridMaxColumnCount(m_currentLevel); k++)
                        {
                            if (_cellDetails != null)
                            {
                                RYCellDetails cell = _cellDetails[j, k];
                                if (cell != null)
                                {
                                    if (cell.INGREDIENT_BLOCKER == blockerID)
                                    {
                                        bool alreadyExist = false;
                                        for (int l = 0; l < retVal.Count; l++)
                                        {
                                            if (retVal[l] == cell.INGREDIENT_TYPE)
                                            {
                                                alreadyExist = true;
                                                break;
                                            }
                                        }
                                        if (!alreadyExist)
                                        {
                                            retVal.Add(cell.INGREDIENT_TYPE);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Adding ingredients which are held by grocery bags
        for (int i = 0; i < m_goalDetails.Count; i++)
        {
            // isGBB ends up true exactly when the goal's blocker is a grocery bag; the types those
            // bags hold are then added once each from the large-blocker layout.
            if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers)
            {
                IngredientBlockers bl = (IngredientBlockers)m_goalDetails[i].SubType;
                bool isGBB = false;
                for (int j = 0; j < counterBlockerID.Count; j++)
                {
                    if (bl == IngredientBlockers.eGroceryBag)
                    {
                        isGBB = true;
                        break;
                    }
                }
                if (isGBB)
                {
                    for (int j = 0; j < RYGridConfigManger.Instance().gridMaxRowCount(m_currentLevel); j++)
                    {
                        for (int k = 0; k < RYGridConfigManger.Instance().gridMaxColumnCount(m_currentLevel); k++)
                        {
                            if (_lBlockerDetails != null)
                            {
                                RYLargeBlockerDetails cell = _lBlockerDetails[j, k];
                                if (cell != null)
                                {
                                    if (cell.ID == bl)
                                    {
                                        bool alreadyExist = false;
                                        for (int l = 0; l < retVal.Count; l++)
                                        {
                                            if (retVal[l] == cell.COLLLECTIBLE_TYPE)
                                            {
                                                alreadyExist = true;
                                                break;
                                            }
                                        }
                                        if (!alreadyExist)
                                        {
                                            retVal.Add(cell.COLLLECTIBLE_TYPE);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Jam-jar stack goals add the distinct non-eNone ingredient types of each stack's essence
        // bottles, skipping types already in the result.
        for (int i = 0; i < m_goalDetails.Count; i++)
        {
            if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers)
            {
                IngredientBlockers bl = (IngredientBlockers)m_goalDetails[i].SubType;
                bool isGBB = false;
                for (int j = 0; j < counterBlockerID.Count; j++)
                {
                    if (bl == IngredientBlockers.eJamJarStack)
                    {
                        isGBB = true;
                        break;
                    }
                }
                if (isGBB)
                {
                    for (int j = 0; j < RYGridConfigManger.Instance().gridMaxRowCount(m_currentLevel); j++)
                    {
                        for (int k = 0; k < RYGridConfigManger.Instance().gridMaxColumnCount(m_currentLevel); k++)
                        {
                            if (_lBlockerDetails != null)
                            {
                                RYLargeBlockerDetails cell = _lBlockerDetails[j, k];
                                if (cell != null)
                                {
                                    if (cell.ID == bl)
                                    {
                                        // The bottle types are gathered inside a loop over the
                                        // current result, so nothing is added from a stack while
                                        // the result is still empty.
                                        for (int z = 0; z < retVal.Count; z++)
                                        {
                                            List<IngredientsType> ingredientsArray = new List<IngredientsType>();
                                            EssenceBottle[] bottleArray = cell.ESSENCE_BOTTLES;
                                            if (bottleArray != null)
                                            {
                                                for (int zx = 0; zx < bottleArray.Length; zx++)
                                                {
                                                    if (bottleArray[zx].mIngType != IngredientsType.eNone && !ingredientsArray.Contains(bottleArray[zx].mIngType))
                                                    {
                                                        ingredientsArray.Add(bottleArray[zx].mIngType);
                                                    }
                                                }
                                            }
                                            for (int zx = 0; zx < ingredientsArray.Count; zx++)
                                            {
                                                if (!retVal.Contains(ingredientsArray[zx]))
                                                {
                                                    retVal.Add(ingredientsArray[zx]);
                                                }
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }
        return retVal;
    }

    public int NEW_RECIPE_ID {
        get {
            return mRecipeId;
        }
        set {
            mRecipeId = value;
        }
    }

    /// <summary>
    /// Checks goal groups one after another while the verdict is still true; the first group whose
    /// completion falls below its threshold ends the check with false. The out value is 100 minus
    /// the last percentage computed. With no goals at all, the verdict stays true.
    /// </summary>
    private bool IsLevelFailedByNearMiss(out float percentage) {
        bool retVal = false;
        percentage = 0;

        RYCellDetails[,] _cellDetails = RYGridConfigManger.Instance().getIntialCellLayoutForLevel(m_currentLevel);
        RYCell[,] aCellHolder = GameSceneManager.SharedInstance().mGridManager.CELL_HOLDER;

        // Starts as a near miss and lets each failed group turn it off.
        retVal = true;

        bool isRecipeExistInLevel = false;

        for (int i = 0; i < m_goalDetails.Count; i++) {
            if (m_goalDetails[i].GOAL_TYPE == GoalType.eRecipe) {
                isRecipeExistInLevel = true;
                break;
            }
        }

        // Recipe levels need at least 80 percent of the target hit points. Zero achieved gives
        // false with 0 at once; for example, 900 of 1000 gives 90 percent and a percentage of 10.
        if (isRecipeExistInLevel) {
            long totalHitPointsForLevel = RYGridConfigManger.Instance().GetTargetHitPoint();
            if (m_totalHitPointsAchieved == 0) {
                percentage = 0;
                retVal = false;
            } else {
                float percent = (float)((m_totalHitPointsAchieved / totalHitPointsForLevel) * 100);
                percentage = 100 - percent;
                if (percent < 80) {
                    retVal = false;
                }
            }
        }

        // Basic ingredient goals (not items and not stars) need at least 75 percent each.
        if (retVal) {
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eIngredient) {
                    IngredientsType ingType = (IngredientsType)m_goalDetails[i].SubType;
                    if (!kItemTypesIngredients.Contains(ingType) && 
                        ingType != IngredientsType.eStar ) {
                        int totalGoalCount = m_intialGoalDetails[i].COUNT;
                        int achievedGoalCount = totalGoalCount - m_goalDetails[i].COUNT;
                        float percent = (float)achievedGoalCount / (float)totalGoalCount * 100;
                        percentage = 100 - percent;
                        if (percent < 75) {
                            retVal = false;
                            break;
                        }
                    }
                }
            }
        }

        // Counter-blocker goals need 75 percent of total counter strength removed, found by
        // comparing the initial layout with the live grid.
        if (retVal) {
            List<IngredientBlockers> counterBlockerID = new List<IngredientBlockers>();
            counterBlockerID.Add(IngredientBlockers.eMovingCounterBlocker);
            counterBlockerID.Add(IngredientBlockers.eNormalCounterBlocker);
            counterBlockerID.Add(IngredientBlockers.eStagnantCounterBlocker);
            counterBlockerID.Add(IngredientBlockers.eColorMovingCounterBlocker);
            counterBlockerID.Add(IngredientBlockers.eColorNormalCounterBlocker);
            counterBlockerID.Add(IngredientBlockers.eColorStagnantCounterBlocker);
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                    IngredientBlockers blockerID = (IngredientBlockers)m_goalDetails[i].SubType;
                    if (counterBlockerID.Contains(blockerID)) {
                        int totalCount = 0;
                        int remainingCount = 0;
                        for (int j = 0; j < RYGridConfigManger.Instance().gridMaxRowCount(m_currentLevel); j++) {
                            for (int k = 0; k < RYGridConfigManger.Instance().gridMaxColumnCount(m_currentLevel); k++) {
                                if (_cellDetails != null) {
                                    RYCellDetails cell = _cellDetails[j, k];
                                    if (cell != null) {
                                        if (cell.INGREDIENT_BLOCKER == blockerID) {
                                            totalCount += cell.BLOCKER_STRENGTH;
                                        }
                                    }
                                }
                            }
                        }
                        for (int j = 0; j < RYGridConfigManger.Instance().gridMaxRowCount(m_currentLevel); j++) {
                            for (int k = 0; k < RYGridConfigManger.Instance().gridMaxColumnCount(m_currentLevel); k++) {
                                if (aCellHolder != null) {
                                    RYCell aCell = aCellHolder[j, k];
                                    if (aCell != null && aCell.CELL_BLOCKER == blockerID) {
                                        remainingCount += aCell.BLOCKER_STRENGTH;
                                    }
                                }
                            }
                        }
                        if (totalCount > 0) {
                            int achievedCount = totalCount - remainingCount;
                            float percent = (float)achievedCount / (float)totalCount * 100;
                            percentage = 100 - percent;
                            if (percent < 75) {
                                retVal = false;
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        // Collectible goals need 80 percent each, worked out from the two goal lists.
        if (retVal) {
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eCollectible) {
                    int totalGoalCount = m_intialGoalDetails[i].COUNT;
                    int achievedGoalCount = m_goalDetails[i].COUNT;
                    float percent = (float)(totalGoalCount - achievedGoalCount) / (float)totalGoalCount * 100;
                    percentage = 100 - percent;
                    if (percent < 80) {
                        retVal = false;
                        break;
                    }
                }
            }
        }

        // The other grid blockers need 80 percent of their starting strength removed, again found
        // from the initial layout and the live grid.
        if (retVal) {
            List<IngredientBlockers> otherBlockerTypes = new List<IngredientBlockers>();
            otherBlockerTypes.Add(IngredientBlockers.eStationaryChickenEgg);
            otherBlockerTypes.Add(IngredientBlockers.eFungus);
            otherBlockerTypes.Add(IngredientBlockers.eOilSpill);
            otherBlockerTypes.Add(IngredientBlockers.eWaterSink4);
            otherBlockerTypes.Add(IngredientBlockers.eRedPot);
            otherBlockerTypes.Add(IngredientBlockers.eCrabCrate);
            otherBlockerTypes.Add(IngredientBlockers.eWoodenCrate);
            otherBlockerTypes.Add(IngredientBlockers.ePinkPot);
            otherBlockerTypes.Add(IngredientBlockers.eYellowPot);
            otherBlockerTypes.Add(IngredientBlockers.eBrownPot);
            otherBlockerTypes.Add(IngredientBlockers.eGreenPot);
            otherBlockerTypes.Add(IngredientBlockers.eDesert);
            otherBlockerTypes.Add(IngredientBlockers.eBread);
            otherBlockerTypes.Add(IngredientBlockers.ePopCorn);
            otherBlockerTypes.Add(IngredientBlockers.eGarden);
            otherBlockerTypes.Add(IngredientBlockers.eGarabage);
            otherBlockerTypes.Add(IngredientBlockers.eMussels);
            otherBlockerTypes.Add(IngredientBlockers.eJumpingBunny);
            otherBlockerTypes.Add(IngredientBlockers.eIceCube);
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                    IngredientBlockers blockerID = (IngredientBlockers)m_goalDetails[i].SubType;
                    if (otherBlockerTypes.Contains(blockerID)) {
                        int totalCount = 0;
                        int remainingCount = 0;
                        for (int j = 0; j < RYGridConfigManger.Instance().gridMaxRowCount(m_currentLevel); j++) {
                            for (int k = 0; k < RYGridConfigManger.Instance().gridMaxColumnCount(m_currentLevel); k++) {
                                if (_cellDetails != null) {
                                    RYCellDetails cell = _cellDetails[j, k];
                                    if (cell != null) {
                                        if (cell.INGREDIENT_BLOCKER == blockerID) {
                                            totalCount += cell.BLOCKER_STRENGTH;
                                        }
                                    }
                                }
                            }
                        }
                        for (int j = 0; j < RYGridConfigManger.Instance().gridMaxRowCount(m_currentLevel); j++) {
                            for (int k = 0; k < RYGridConfigManger.Instance().gridMaxColumnCount(m_currentLevel); k++) {
                                if (aCellHolder != null) {
                                    RYCell aCell = aCellHolder[j, k];
                                    if (aCell != null && aCell.CELL_BLOCKER == blockerID) {
                                        remainingCount += aCell.BLOCKER_STRENGTH;
                                    }
                                }
                            }
                        }
                        if (totalCount > 0) {
                            int achievedCount = totalCount - remainingCount;
                            float percent = (float)achievedCount / (float)totalCount * 100;
                            percentage = 100 - percent;
                            if (percent < 80) {
                                retVal = false;
                                break;
                            }
                        }
                    }
                }
            }
        }

        // Item-type ingredient goals need 75 percent each.
        if (retVal) {
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eIngredient) {
                    IngredientsType ingType = (IngredientsType)m_goalDetails[i].SubType;
                    if (kItemTypesIngredients.Contains(ingType)) {
                        int totalGoalCount = m_intialGoalDetails[i].COUNT;
                        int achievedGoalCount = m_goalDetails[i].COUNT;
                        float percent = (float)(totalGoalCount - achievedGoalCount) / (float)totalGoalCount * 100;
                        percentage = 100 - percent;
                        if (percent < 75) {
                            retVal = false;
                            break;
                        }
                    }
                }
            }
        }
        // Star goals need 75 percent each.
        if (retVal) {
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eIngredient) {
                    IngredientsType ingType = (IngredientsType)m_goalDetails[i].SubType;
                    if (ingType == IngredientsType.eStar) {
                        int totalGoalCount = m_intialGoalDetails[i].COUNT;
                        int achievedGoalCount = m_goalDetails[i].COUNT;
                        float percent = (float)(totalGoalCount - achievedGoalCount) / (float)totalGoalCount * 100;
                        percentage = 100 - percent;
                        if (percent < 75) {
                            retVal = false;
                            break;
                        }
                    }
                }
            }
        }
        // Pumpkin goals need 80 percent, worked out from goal counts rather than the grid.
        if (retVal) {
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                    IngredientBlockers blockerID = (IngredientBlockers)m_goalDetails[i].SubType;
                    if (blockerID == IngredientBlockers.ePumpkin) {
                        int totalCount = m_intialGoalDetails[i].COUNT;
                        int remainingCount = m_goalDetails[i].COUNT;
                        float percent = (float)(totalCount - remainingCount) / (float)totalCount * 100;
                        percentage = 100 - percent;
                        if (percent < 80) {
                            retVal = false;
                            break;
                        }
                    }
                }
            }
        }
        // Candy basket goals need 75 percent.
        if (retVal) {
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                    IngredientBlockers blockerID = (IngredientBlockers)m_goalDetails[i].SubType;
                    if (blockerID == IngredientBlockers.eCandyBasket) {
                        int totalCount = m_intialGoalDetails[i].COUNT;
                        int remainingCount = m_goalDetails[i].COUNT;
                        float percent = (float)(totalCount - remainingCount) / (float)totalCount * 100;
                        percentage = 100 - percent;
                        if (percent < 75) {
                            retVal = false;
                            break;
                        }
                    }
                }
            }
        }
        // Hidden-object goals need 75 percent.
        if (retVal) {
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eHiddenObject) {
                    int totalCount = m_intialGoalDetails[i].COUNT;
                    int remainingCount = m_goalDetails[i].COUNT;
                    float percent = (float)(totalCount - remainingCount) / (float)totalCount * 100;
                    percentage = 100 - percent;
                    if (percent < 75) {
                        retVal = false;
                        break;
                    }
                }
            }
        }
        // Jumping bunny goals need 80 percent.
        if (retVal) {
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                    IngredientBlockers blockerID = (IngredientBlockers)m_goalDetails[i].SubType;
                    if (blockerID == IngredientBlockers.eJumpingBunny) {
                        int totalCount = m_intialGoalDetails[i].COUNT;
                        int remainingCount = m_goalDetails[i].COUNT;
                        float percent = (float)(totalCount - remainingCount) / (float)totalCount * 100;
                        percentage = 100 - percent;
                        if (percent < 80) {
                            retVal = false;
                            break;
                        }
                    }
                }
            }
        }
        return retVal;
    }

    ///<summary>
    /// To get the percentage COMPLETED for all the goals avaliable with the user
    ///</summary>
    public float cumulativePercentageOfGoalCompletion(bool considerRecipe = false) {
        // Averages per-goal completion percentages, each capped at 100, into one figure from 0 to
        // 100. The result is 0 before cells first spawn or when no entry was added.
        List<float> totalPercent = new List<float>();

        RYCellDetails[,] _cellDetails = RYGridConfigManger.Instance().getIntialCellLayoutForLevel(m_currentLevel);
        RYLargeBlockerDetails[,] _lBlockerDetails = RYGridConfigManger.Instance().getLargeBlockerLayoutForLevel(m_currentLevel);
        // The live grid and large-blocker lookups run before the spawn check, so
        // GameSceneManager's grid manager must exist whenever this is called.
        RYCell[,] aCellHolder = GameSceneManager.SharedInstance().mGridManager.CELL_HOLDER;
        List<RYLargeBlocker> aLBlockerHolder = GameSceneManager.SharedInstance().mGridManager.mLargeBlockerObjectManager.CurrentLargeBlockerLayout();

        float retVal = 0;
        if (m_cell_spawned_first_time) {

            bool isRecipeExistInLevel = false;

            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eRecipe) {
                    isRecipeExistInLevel = true;
                    break;
                }
            }

            // Recipe hit points count only when asked. For example, 600 of 1000 adds 60, and any
            // overshoot is capped at 100.
            if (isRecipeExistInLevel && considerRecipe) {
                long totalHitPointsForLevel = RYGridConfigManger.Instance().GetTargetHitPoint();
                float percent = (float)(m_totalHitPointsAchieved / totalHitPointsForLevel) * 100;
                percent = percent > 100 ? 100 : percent;
                totalPercent.Add(percent);
            }

            // Every ingredient goal adds one entry of initial minus live over initial.
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eIngredient) {
                    IngredientsType ingType = (IngredientsType)m_goalDetails[i].SubType;
                    int totalGoalCount = m_intialGoalDetails[i].COUNT;
                    int achievedGoalCount = totalGoalCount - m_goalDetails[i].COUNT;
                    float percent = (float)achievedGoalCount / (float)totalGoalCount * 100;
                    percent = percent > 100 ? 100 : percent;
                    totalPercent.Add(percent);
                }
            }

            // REMY : Adding ingredients which are blocked by counter blockers
            List<IngredientBlockers> counterBlockerID = new List<IngredientBlockers>();
            counterBlockerID.Add(IngredientBlockers.eMovingCounterBlocker);
            counterBlockerID.Add(IngredientBlockers.eNormalCounterBlocker);
            counterBlockerID.Add(IngredientBlockers.eStagnantCounterBlocker);
            counterBlockerID.Add(IngredientBlockers.eColorMovingCounterBlocker);
            counterBlockerID.Add(IngredientBlockers.eColorNormalCounterBlocker);
            counterBlockerID.Add(IngredientBlockers.eColorStagnantCounterBlocker);
            // Counter-blocker goals add the share of starting strength removed: initial layout
            // against live grid.
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                    IngredientBlockers blockerID = (IngredientBlockers)m_goalDetails[i].SubType;
                    if (counterBlockerID.Contains(blockerID)) {
                        int totalCount = 0;
                        int remainingCount = 0;
                        for (int j = 0; j < RYGridConfigManger.Instance().gridMaxRowCount(m_currentLevel); j++) {
                            for (int k = 0; k < RYGridConfigManger.Instance().gridMaxColumnCount(m_currentLevel); k++) {
                                if (_cellDetails != null) {
                                    RYCellDetails cell = _cellDetails[j, k];
                                    if (cell != null) {
                                        if (cell.INGREDIENT_BLOCKER == blockerID) {
                                            totalCount += cell.BLOCKER_STRENGTH;
                                        }
                                    }
                                }
                            }
                        }
                        for (int j = 0; j < RYGridConfigManger.Instance().gridMaxRowCount(m_currentLevel); j++) {
                            for (int k = 0; k < RYGridConfigManger.Instance().gridMaxColumnCount(m_currentLevel); k++) {
                                if (aCellHolder != null) {
                                    RYCell aCell = aCellHolder[j, k];
                                    if (aCell != null && aCell.CELL_BLOCKER == blockerID) {
                                        remainingCount += aCell.BLOCKER_STRENGTH;
                                    }
                                }
                            }
                        }
                        if (totalCount > 0) {
                            int achievedCount = totalCount - remainingCount;
                            float percent = (float)achievedCount / (float)totalCount * 100;
                            percent = percent > 100 ? 100 : percent;
                            totalPercent.Add(percent);
                        }
                    }
                }
            }

            // Each collectible goal adds its achieved share.
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eCollectible) {
                    int totalGoalCount = m_intialGoalDetails[i].COUNT;
                    int achievedGoalCount = m_goalDetails[i].COUNT;
                    float percent = (float)(totalGoalCount - achievedGoalCount) / (float)totalGoalCount * 100;
                    percent = percent > 100 ? 100 : percent;
                    totalPercent.Add(percent);
                }
            }
            // These grid blockers add the share of their starting strength removed. The list
            // differs slightly from the one in IsLevelFailedByNearMiss: it has wobbly jelly and
            // honey, but not bread or popcorn.
            List<IngredientBlockers> otherBlockerTypes = new List<IngredientBlockers>();
            otherBlockerTypes.Add(IngredientBlockers.eStationaryChickenEgg);
            otherBlockerTypes.Add(IngredientBlockers.eFungus);
            otherBlockerTypes.Add(IngredientBlockers.eOilSpill);
            otherBlockerTypes.Add(IngredientBlockers.eWaterSink4);
            otherBlockerTypes.Add(IngredientBlockers.eRedPot);
            otherBlockerTypes.Add(IngredientBlockers.eCrabCrate);
            otherBlockerTypes.Add(IngredientBlockers.eWoodenCrate);
            otherBlockerTypes.Add(IngredientBlockers.ePinkPot);
            otherBlockerTypes.Add(IngredientBlockers.eYellowPot);
            otherBlockerTypes.Add(IngredientBlockers.eBrownPot);
            otherBlockerTypes.Add(IngredientBlockers.eGreenPot);
            otherBlockerTypes.Add(IngredientBlockers.eDesert);
            otherBlockerTypes.Add(IngredientBlockers.eGarden);
            otherBlockerTypes.Add(IngredientBlockers.eGarabage);
            otherBlockerTypes.Add(IngredientBlockers.eWobblyJelly);
            otherBlockerTypes.Add(IngredientBlockers.eMussels);
            otherBlockerTypes.Add(IngredientBlockers.eJumpingBunny);
            otherBlockerTypes.Add(IngredientBlockers.eHoney);
            otherBlockerTypes.Add(IngredientBlockers.eIceCube);
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                    IngredientBlockers blockerID = (IngredientBlockers)m_goalDetails[i].SubType;
                    if (otherBlockerTypes.Contains(blockerID)) {
                        int totalCount = 0;
                        int remainingCount = 0;
                        for (int j = 0; j < RYGridConfigManger.Instance().gridMaxRowCount(m_currentLevel); j++) {
                            for (int k = 0; k < RYGridConfigManger.Instance().gridMaxColumnCount(m_currentLevel); k++) {
                                if (_cellDetails != null) {
                                    RYCellDetails cell = _cellDetails[j, k];
                                    if (cell != null) {
                                        if (cell.INGREDIENT_BLOCKER == blockerID) {
                                            totalCount += cell.BLOCKER_STRENGTH;
                                        }
                                    }
                                }
                            }
                        }
                        for (int j = 0; j < RYGridConfigManger.Instance().gridMaxRowCount(m_currentLevel); j++) {
                            for (int k = 0; k < RYGridConfigManger.Instance().gridMaxColumnCount(m_currentLevel); k++) {
                                if (aCellHolder != null) {
                                    RYCell aCell = aCellHolder[j, k];
                                    if (aCell != null && aCell.CELL_BLOCKER == blockerID) {
                                        remainingCount += aCell.BLOCKER_STRENGTH;
                                    }
                                }
                            }
                        }
                        if (totalCount > 0) {
                            int achievedCount = totalCount - remainingCount;
                            float percent = (float)achievedCount / (float)totalCount * 100;
                            percent = percent > 100 ? 100 : percent;
                            totalPercent.Add(percent);
                        }
                    }
                }
            }
            // From here on, pumpkin, bread, popcorn, candy basket, hidden-object, bunny and honey
            // goals each add an entry from their goal counts.
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                    IngredientBlockers blockerID = (IngredientBlockers)m_goalDetails[i].SubType;
                    if (blockerID == IngredientBlockers.ePumpkin) {
                        int totalCount = m_intialGoalDetails[i].COUNT;
                        int remainingCount = m_goalDetails[i].COUNT;
                        float percent = (float)(totalCount - remainingCount) / (float)totalCount * 100;
                        percent = percent > 100 ? 100 : percent;
                        totalPercent.Add(percent);
                    }
                }
            }
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                    IngredientBlockers blockerID = (IngredientBlockers)m_goalDetails[i].SubType;
                    if (blockerID == IngredientBlockers.eBread) {
                        int totalCount = m_intialGoalDetails[i].COUNT;
                        int remainingCount = m_goalDetails[i].COUNT;
                        float percent = (float)(totalCount - remainingCount) / (float)totalCount * 100;
                        percent = percent > 100 ? 100 : percent;
                        totalPercent.Add(percent);
                    }
                    if (blockerID == IngredientBlockers.ePopCorn) {
                        int totalCount = m_intialGoalDetails[i].COUNT;
                        int remainingCount = m_goalDetails[i].COUNT;
                        float percent = (float)(totalCount - remainingCount) / (float)totalCount * 100;
                        percent = percent > 100 ? 100 : percent;
                        totalPercent.Add(percent);
                    }
                }
            }
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                    IngredientBlockers blockerID = (IngredientBlockers)m_goalDetails[i].SubType;
                    if (blockerID == IngredientBlockers.eCandyBasket) {
                        int totalCount = m_intialGoalDetails[i].COUNT;
                        int remainingCount = m_goalDetails[i].COUNT;
                        float percent = (float)(totalCount - remainingCount) / (float)totalCount * 100;
                        percent = percent > 100 ? 100 : percent;
                        totalPercent.Add(percent);
                    }
                }
            }
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eHiddenObject) {
                    int totalCount = m_intialGoalDetails[i].COUNT;
                    int remainingCount = m_goalDetails[i].COUNT;
                    float percent = (float)(totalCount - remainingCount) / (float)totalCount * 100;
                    percent = percent > 100 ? 100 : percent;
                    totalPercent.Add(percent);
                }
            }
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                    IngredientBlockers blockerID = (IngredientBlockers)m_goalDetails[i].SubType;
                    if (blockerID == IngredientBlockers.eJumpingBunny) {
                        int totalCount = m_intialGoalDetails[i].COUNT;
                        int remainingCount = m_goalDetails[i].COUNT;
                        float percent = (float)(totalCount - remainingCount) / (float)totalCount * 100;
                        percent = percent > 100 ? 100 : percent;
                        totalPercent.Add(percent);
                    }
                }
            }
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                    IngredientBlockers blockerID = (IngredientBlockers)m_goalDetails[i].SubType;
                    if (blockerID == IngredientBlockers.eHoney) {
                        int totalCount = m_intialGoalDetails[i].COUNT;
                        int remainingCount = m_goalDetails[i].COUNT;
                        float percent = (float)(totalCount - remainingCount) / (float)totalCount * 100;
                        percent = percent > 100 ? 100 : percent;
                        totalPercent.Add(percent);
                    }
                }
            }

            // Large blockers can cover several cells, so each UNIQUE_ID adds its starting strength
            // only once. Grocery bags and rainbow cakes share this id list.
            List<int> ingIds = new List<int>();
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                    IngredientBlockers blockerID = (IngredientBlockers)m_goalDetails[i].SubType;
                    if (blockerID == IngredientBlockers.eGroceryBag) {
                        int totalCount = 0;
                        int remainingCount = 0;
                        for (int j = 0; j < RYGridConfigManger.Instance().gridMaxRowCount(m_currentLevel); j++) {
                            for (int k = 0; k < RYGridConfigManger.Instance().gridMaxColumnCount(m_currentLevel); k++) {
                                if (_lBlockerDetails != null) {
                                    RYLargeBlockerDetails cell = _lBlockerDetails[j, k];
                                    if (cell != null && cell.ID == blockerID && !ingIds.Contains(cell.UNIQUE_ID)) {
                                        ingIds.Add(cell.UNIQUE_ID);
                                        totalCount += cell.STRENGTH;
                                    }
                                }
                            }
                        }

                        // Strength still left comes from the live large-blocker list, not from the
                        // cell grid.
                        if (aLBlockerHolder != null) {
                            for (int j = 0; j < aLBlockerHolder.Count; j++) {
                                if (aCellHolder != null) {
                                    RYLargeBlocker aCell = aLBlockerHolder[j];
                                    if (aCell != null && aCell.LARGE_BLOCKER_TYPE == blockerID)
                                    {
                                        remainingCount += aCell.STRENGTH;
                                    }
                                }
                            }
                        }
                        if (totalCount > 0) {
                            int achievedCount = totalCount - remainingCount;
                            float percent = (float)achievedCount / (float)totalCount * 100;
                            percent = percent > 100 ? 100 : percent;
                            totalPercent.Add(percent);
                        }
                    }


                    // Rainbow cakes use the same deduplicated starting strength and the same live
                    // strength sum as grocery bags.
                    if (blockerID == IngredientBlockers.eRainbowCake) {
                        int totalCount = 0;
                        int remainingCount = 0;
                        for (int j = 0; j < RYGridConfigManger.Instance().gridMaxRowCount(m_currentLevel); j++) {
                            for (int k = 0; k < RYGridConfigManger.Instance().gridMaxColumnCount(m_currentLevel); k++) {
                                if (_lBlockerDetails != null) {
                                    RYLargeBlockerDetails cell = _lBlockerDetails[j, k];
                                    if (cell != null && cell.ID == blockerID && !ingIds.Contains(cell.UNIQUE_ID)) {
                                        ingIds.Add(cell.UNIQUE_ID);
                                        totalCount += cell.STRENGTH;
                                    }
                                }
                            }
                        }

                        if (aLBlockerHolder != null) {
                            for (int j = 0; j < aLBlockerHolder.Count; j++) {
                                if (aCellHolder != null) {
                                    RYLargeBlocker aCell = aLBlockerHolder[j];
                                    if (aCell != null && aCell.LARGE_BLOCKER_TYPE == blockerID)
                                    {
                                        remainingCount += aCell.STRENGTH;
                                    }
                                }
                            }
                        }
                        if (totalCount > 0) {
                            int achievedCount = totalCount - remainingCount;
                            float percent = (float)achievedCount / (float)totalCount * 100;
                            percent = percent > 100 ? 100 : percent;
                            totalPercent.Add(percent);
                        }
                    }
                }
            }
            // For jam-jar stacks, the starting total is the sum of essence bottle counts whose
            // type is not eNone, and the current total is the live strength of matching large
            // blockers.
            List<int> ingIdsQue = new List<int>();
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                    IngredientBlockers blockerID = (IngredientBlockers)m_goalDetails[i].SubType;
                    if (blockerID == IngredientBlockers.eJamJarStack) {
                        int totalCount = 0;
                        int remainingCount = 0;
                        for (int j = 0; j < RYGridConfigManger.Instance().gridMaxRowCount(m_currentLevel); j++) {
                            for (int k = 0; k < RYGridConfigManger.Instance().gridMaxColumnCount(m_currentLevel); k++) {
                                if (_lBlockerDetails != null) {
                                    RYLargeBlockerDetails cell = _lBlockerDetails[j, k];
                                    if (cell != null && cell.ID == blockerID && !ingIdsQue.Contains(cell.UNIQUE_ID)) {
                                        ingIdsQue.Add(cell.UNIQUE_ID);

                                        EssenceBottle[] _ess = cell.ESSENCE_BOTTLES;
                                        if (_ess != null) {
                                            for (int temp1 = 0 ; temp1 < _ess.Length ; temp1++) {
                                                if (_ess[temp1].mIngType != IngredientsType.eNone) {
                                                    totalCount += _ess[temp1].mCount;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (aLBlockerHolder != null) {
                            for (int j = 0; j < aLBlockerHolder.Count; j++) {
                                if (aCellHolder != null) {
                                    RYLargeBlocker aCell = aLBlockerHolder[j];
                                    if (aCell != null && aCell.LARGE_BLOCKER_TYPE == blockerID)
                                    {
                                        remainingCount += aCell.STRENGTH;
                                    }
                                }
                            }
                        }
                        if (totalCount > 0) {
                            int achievedCount = totalCount - remainingCount;
                            float percent = (float)achievedCount / (float)totalCount * 100;
                            percent = percent > 100 ? 100 : percent;
                            totalPercent.Add(percent);
                        }
                    }
                }
            }
            // Jam-jar queues are handled like stacks, with their own id list.
            List<int> ingIdsJamJarQue = new List<int>();
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                    IngredientBlockers blockerID = (IngredientBlockers)m_goalDetails[i].SubType;
                    if (blockerID == IngredientBlockers.eJamJarQueue) {
                        int totalCount = 0;
                        int remainingCount = 0;
                        for (int j = 0; j < RYGridConfigManger.Instance().gridMaxRowCount(m_currentLevel); j++) {
                            for (int k = 0; k < RYGridConfigManger.Instance().gridMaxColumnCount(m_currentLevel); k++) {
                                if (_lBlockerDetails != null) {
                                    RYLargeBlockerDetails cell = _lBlockerDetails[j, k];
                                    if (cell != null && cell.ID == blockerID && !ingIdsJamJarQue.Contains(cell.UNIQUE_ID)) {
                                        ingIdsJamJarQue.Add(cell.UNIQUE_ID);

                                        EssenceBottle[] _ess = cell.ESSENCE_BOTTLES;
                                        if (_ess != null) {
                                            for (int temp1 = 0 ; temp1 < _ess.Length ; temp1++) {
                                                if (_ess[temp1].mIngType != IngredientsType.eNone) {
                                                    totalCount += _ess[temp1].mCount;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (aLBlockerHolder != null) {
                            for (int j = 0; j < aLBlockerHolder.Count; j++) {
                                if (aCellHolder != null) {
                                    RYLargeBlocker aCell = aLBlockerHolder[j];
                                    if (aCell != null && aCell.LARGE_BLOCKER_TYPE == blockerID)
                                    {
                                        remainingCount += aCell.STRENGTH;
                                    }
                                }
                            }
                        }
                        if (totalCount > 0) {
                            int achievedCount = totalCount - remainingCount;
                            float percent = (float)achievedCount / (float)totalCount * 100;
                            percent = percent > 100 ? 100 : percent;
                            totalPercent.Add(percent);
                        }
                    }
                }
            }
            // Every blocker goal of any type also adds an entry from its initial and live counts,
            // so a blocker goal already matched by an earlier loop gives two entries to the
            // average.
            List<int> ingIdsJamJar = new List<int>();
            for (int i = 0; i < m_goalDetails.Count; i++) {
                if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                    int totalCount = m_intialGoalDetails[i].COUNT;
                    int remainingCount = m_goalDetails[i].COUNT;
                    float percent = (float)(totalCount - remainingCount) / (float)totalCount * 100;
                    percent = percent > 100 ? 100 : percent;
                    totalPercent.Add(percent);
                }
            }
            // Plain mean of all entries. For example, entries 100, 50 and 60 give 70.
            for (int i = 0; i < totalPercent.Count; i++) {
                retVal += totalPercent[i];
            }
            if (totalPercent.Count > 0) {
                retVal = retVal / totalPercent.Count;
            }
        }
        return retVal;
    }

    ///<summary>
    ///To get the player category type
    ///</summary>
    public PlayerCategoryType GetPlayerCategoryType()
    {
        // Players whose goal completion reaches the configured hardcore threshold are hardcore;
        // all others are casual.
        PlayerCategoryType retVal = PlayerCategoryType.eCasualPlayer;
        float totCompleted = 0;
        // Both balancing methods use the same cumulative completion, which leaves recipe hit
        // points out.
        if (RYGridConfigManger.Instance().CurrentBalancingMethod == BalancinMethods.eIngredientBased)
        {
            totCompleted = cumulativePercentageOfGoalCompletion();
        }
        else
        {
            totCompleted = cumulativePercentageOfGoalCompletion();
        }
        if (totCompleted >= RYConfigManager.SharedInstance().getPercentageGoalCompletionTobeHardCorePlayer())
        {
            retVal = PlayerCategoryType.eHardcorePlayer;
        }
        return retVal;
    }

    /// <summary>
    /// Lowers the matching ingredient goals, updates per-move and achievement tallies, and raises
    /// the objective and item events.
    /// </summary>
    public void collectedIngredients(IngredientsType type, int count = 1)
    {
        if (type == IngredientsType.eStar)
        {
            // Stars are also credited to the user's balance and reported to analytics.
            RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eStars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars) + count, true);

            // D3 pads the level number to three digits, so level 7 becomes "Level_007".
            string levelString = "Level_" + SharedInstance().CURRENT_LEVEL.ToString("D3");

            RYAnalyticsEventManager.SharedInstance().StarsSourceByLevel(count, "Game Play", levelString);
        }

        // Every ingredient goal with this subtype is lowered, not just the first.
        for (int i = 0; i < m_goalDetails.Count; i++)
        {
            if (m_goalDetails[i].GOAL_TYPE == GoalType.eIngredient)
            {
                if (m_goalDetails[i].SubType == (int)type)
                {
                    // Clamps at zero: a goal of 2 given 3 becomes 0.
                    m_goalDetails[i].COUNT =
                        m_goalDetails[i].COUNT - count > 0 ?
                        m_goalDetails[i].COUNT - count : 0;
                    // Only ingredients outside the five basic types count toward goal-completion
                    // score.
                    if (!IsValidIngredient(type))
                    {
                        mTotalGoalsCompletedForMatchForScore += count;
                    }
                }
            }
        }

        // Item-type collections add to the running yummies progress, which is checked after the
        // switch even when this call added nothing.
        int itemsCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eCollect_Yummies_x);
        switch (type)
        {
            case IngredientsType.eItem:
                m_totalItemsCollectedInThisMove += count;
                itemsCollectedFromStart += count;
                break;
            case IngredientsType.eHumptyDumpty:
                m_totalItemsCollectedInThisMove += count;
                itemsCollectedFromStart += count;
                break;
            case IngredientsType.eGummyBear:
                m_totalItemsCollectedInThisMove += count;
                itemsCollectedFromStart += count;
                break;
            case IngredientsType.eDonut:
                m_totalItemsCollectedInThisMove += count;
                itemsCollectedFromStart += count;
                break;
            case IngredientsType.eConeGirl:
                m_totalItemsCollectedInThisMove += count;
                itemsCollectedFromStart += count;
                break;
            case IngredientsType.eFrenchFries:
                m_totalItemsCollectedInThisMove += count;
                itemsCollectedFromStart += count;
                break;
            case IngredientsType.eStar:
                m_totalStarsCollectedInThisMove += count;
                //AchievementCheckForStarsCollection
                int starsCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eCollect_Stars_x);
                starsCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForStarsCollection(starsCollectedFromStart);
                break;
            default:
                break;
        }

        RYAchievementManager.SharedInstance().AchievementCheckForYummiesCollection(itemsCollectedFromStart);

        // The objectives event receives the live goal list itself.
        GameEventManager.Instance.onUpdateObjectives(m_goalDetails);
        GameEventManager.Instance.OnEventItemCollected(type);
    }

    ///<summary>
    ///To Get the Current Game Score
    ///</summary>
    public long SCORE {
        get {
            return m_currentScore;
        }
    }

    public bool CHOCOLATE_COLLECTED {
        get {
            return mChocolateCollected;
        }
        set {
            mChocolateCollected = value;
        }
    }

    public bool IS_PIZZA_BLOCKER_GOAL {
        get {
            return mIsPizzaBlockerGoal;
        }
    }

    public bool IS_RAINBOW_CAKE_GOAL {
        get {
            return mIsRainbowCakeGoal;
        }
    }

    public bool IS_GROCERYBAG_BLOCKER_GOAL {
        get {
            return mIsGroceryBagBlockerGoal;
        }
    }

    /// <summary>
    /// True only when every initial goal is a blocker goal of the five listed kinds; the loop stops
    /// at the first goal that is not. An empty initial goal list also returns true, since 0 equals
    /// 0.
    /// </summary>
    public bool isKitchenCleanedInLevel()
    {
        bool retVal = false;
        List<IngredientBlockers> kitchenCleanedBlockers = new List<IngredientBlockers>
        {
            IngredientBlockers.eGarabage,
            IngredientBlockers.eWaterSink4,
            IngredientBlockers.eDesert,
            IngredientBlockers.eGarden,
            IngredientBlockers.eCharcoal
        };
        int totalSpecifiedBlockers = 0;

        if (m_intialGoalDetails != null)
        {
            for (int i = 0; i < m_intialGoalDetails.Count; i++)
            {
                if (m_intialGoalDetails[i].GOAL_TYPE == GoalType.eBlockers &&
                    kitchenCleanedBlockers.Contains((IngredientBlockers)m_intialGoalDetails[i].SubType))
                {
                    totalSpecifiedBlockers++;
                }
                else
                {
                    break;
                }
            }
            if (totalSpecifiedBlockers == m_intialGoalDetails.Count)
            {
                retVal = true;
            }
        }
        return retVal;
    }

    ///<summary>
    ///To Update he Blockers Count
    ///</summary>
    public void brokeBlockers(IngredientBlockers type, int count = 1)
    {
        // Blockers of a type that was never a goal count toward end-of-level destruction score; a
        // goal type still counts as a goal after its count reaches zero, because the initial list
        // is checked.
        if (!IsBlockerTypeExistInGoal(type))
        {
            mTotalBlockerDestroyedForScore += count;
        }
        // Mirrors the raw destroyed count until updateScoreAtEndOfTheLevel replaces it with the
        // score.
        m_extraLevelEndScore = mTotalBlockerDestroyedForScore;

        // Breaking fungus resets the grid manager's count of moves made without fungus removal.
        if (type == IngredientBlockers.eFungus)
        {
            GameSceneManager.SharedInstance().mGridManager.TOTAL_CONSECUTIVE_MOVES_MADE_WITHOUT_FUNGUS_REMOVAL = 0;
        }
        // Only the three plain counter blockers form this family; the coloured counter blockers
        // match only their own goal type in Case 1.
        List<IngredientBlockers> counterBlockerID = new List<IngredientBlockers>();
        counterBlockerID.Add(IngredientBlockers.eMovingCounterBlocker);
        counterBlockerID.Add(IngredientBlockers.eNormalCounterBlocker);
        counterBlockerID.Add(IngredientBlockers.eStagnantCounterBlocker);
        for (int i = 0; i < m_goalDetails.Count; i++)
        {
            if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers)
            {
                // REMY : Case 1 : Checking whether in the goal the blocker are same
                if (m_goalDetails[i].SubType == (int)type)
                {
                    // Only the first matching goal is lowered, because of the break. A goal of 1
                    // given 2 becomes 0.
                    m_goalDetails[i].COUNT =
                        m_goalDetails[i].COUNT - count > 0 ?
                        m_goalDetails[i].COUNT - count : 0;
                    mTotalGoalsCompletedForMatchForScore += count;
                    break;
                }
                // REMY : Case 2 : Destructing Counter blockers if the goal has blockers of same color type
                else if (counterBlockerID.Contains ((IngredientBlockers)m_goalDetails[i].SubType))
                {
                    // For example, with a goal for normal counter blockers, breaking a moving
                    // counter blocker still lowers that goal.
                    if ( counterBlockerID.Contains(type))
                    {
                        m_goalDetails[i].COUNT =
                        m_goalDetails[i].COUNT - count > 0 ?
                        m_goalDetails[i].COUNT - count : 0;
                        mTotalGoalsCompletedForMatchForScore += count;
                        break;
                    }

                }
            }
        }
        // Adds the break to per-move tallies and to the all-time achievement progress for its
        // type.
        switch (type)
        {
            case IngredientBlockers.eBreakableBlocker:
                // Several blocker kinds add to the water-sink counter, which
                // getEncouragingCondition reads as the general blocker tally.
                m_totalWaterSinkCollectedInThisMove += count;
                break;
            case IngredientBlockers.eWaterSink4:
                m_totalWaterSinkCollectedInThisMove += count;
                int waterSinkCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eClear_Water_Sink_Blockers_x);
                waterSinkCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForWaterSinkClear(waterSinkCollectedFromStart);
                break;
            case IngredientBlockers.eGarden:
                m_totalWaterSinkCollectedInThisMove += count;
                int flowerBedCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eClear_Flower_Bed_Blockers_x);
                flowerBedCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForFlowerBedClear(flowerBedCollectedFromStart);
                break;
            case IngredientBlockers.eDesert:
                m_totalWaterSinkCollectedInThisMove += count;
                int cactusCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eClear_Cactus_Blockers_x);
                cactusCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForCactusClear(cactusCollectedFromStart);
                break;

            case IngredientBlockers.eBread:
                m_totalWaterSinkCollectedInThisMove += count;
                int breadToastCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eCollect_Bread_Toast_x);
                breadToastCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForBreadToastCollection(breadToastCollectedFromStart);
                break;

            case IngredientBlockers.ePopCorn:
                m_totalWaterSinkCollectedInThisMove += count;
                int popcornCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eCollect_Popcorn_Boxes_x);
                popcornCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForPopcornsBoxesCollection(popcornCollectedFromStart);
                break;

            case IngredientBlockers.eGarabage:
                m_totalWaterSinkCollectedInThisMove += count;
                int garabageCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eClear_Garabage_x);
                garabageCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForGarabageClear(garabageCollectedFromStart);
                break;
            case IngredientBlockers.eGrinder:
                m_totalWaterSinkCollectedInThisMove += count;
                break;
            case IngredientBlockers.eRedPot:
            case IngredientBlockers.ePinkPot:
            case IngredientBlockers.eGreenPot:
            case IngredientBlockers.eYellowPot:
            case IngredientBlockers.eBrownPot:
                m_totalWaterSinkCollectedInThisMove += count;
                int spiderCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eClear_Spiders_x);
                spiderCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForSpiderClear(spiderCollectedFromStart);
                break;
            case IngredientBlockers.eFungus:
                m_totalFungusCollectedInThisMove += count;
                int fungusCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eRemove_Fungus_Blogs_x);
                fungusCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForFungusBlobsClear(fungusCollectedFromStart);
                break;
            case IngredientBlockers.eOilSpill:
                m_totalOilSpillCollectedInThisMove += count;
                break;
            case IngredientBlockers.eSelfSameColorEater:
                m_totalRatsCollectedInThisMove += count;
                int ratsCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eRemove_Rats_x);
                ratsCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForRatsClear(ratsCollectedFromStart);
                break;
            case IngredientBlockers.eColorEater:
                m_totalRatsCollectedInThisMove += count;
                int ratsCollectedFromStart1 = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eRemove_Rats_x);
                ratsCollectedFromStart1 += count;
                RYAchievementManager.SharedInstance().AchievementCheckForRatsClear(ratsCollectedFromStart1);
                break;
            case IngredientBlockers.eStationaryChickenEgg:
                m_totalEggsCollectedInThisMove += count;
                int chicksCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eCollect_Chicks_x);
                chicksCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForChicksCollection(chicksCollectedFromStart);
                break;
            // Mussels add only to the opened tally here; UpdateMusselsCount handles their recipe
            // progress and event.
            case IngredientBlockers.eMussels:
                m_totalMusselsOpen += count;
                break;
            case IngredientBlockers.eGroceryBag:
                int specialBagsCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eCollect_Grocery_Bags_x);
                specialBagsCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForGroceryBagsCollection(specialBagsCollectedFromStart);
                break;
            case IngredientBlockers.eWobblyJelly:
                int wobblyJellyCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eCollect_Wobbly_Jelly_x);
                wobblyJellyCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForWobblyJellyCollection(wobblyJellyCollectedFromStart);
                break;
            case IngredientBlockers.ePizza:
                int pizzaSlicesCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eCollect_Pizza_Slices_x);
                pizzaSlicesCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForPizzaSlicesCollection(pizzaSlicesCollectedFromStart);
                break;
            case IngredientBlockers.eJamJarStack:
                int jamJarsCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eCollect_Jam_Jars_x);
                jamJarsCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForJamJarsCollection(jamJarsCollectedFromStart);
                break;
            case IngredientBlockers.eRainbowCake:
                int donutsCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eCollect_Donuts_x);
                donutsCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForDonutsCollection(donutsCollectedFromStart);
                break;
            case IngredientBlockers.eCrabCrate:
                m_totalCrabsCollectedThisMove += count;
                //AchievementCheckForCrabsCollection
                int crabsCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eCollect_Crabs_x);
                crabsCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForCrabsCollection(crabsCollectedFromStart);
                break;
            case IngredientBlockers.eCharcoal:
                int charcoalCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eClear_Charcoal_x);
                charcoalCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForCharcoalClear(charcoalCollectedFromStart);
                break;
            case IngredientBlockers.ePumpkin:
                int pumpkinsCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eCollect_Pumpkins_x);
                pumpkinsCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForPumpkinsCollection(pumpkinsCollectedFromStart);
                break;
            case IngredientBlockers.eStagnantCounterBlocker:
            case IngredientBlockers.eNormalCounterBlocker:
            case IngredientBlockers.eMovingCounterBlocker:
                //AchievementCheckForCupcakesCollect
                int cupcakesCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eCollect_Cupcakes_x);
                cupcakesCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForCupcakesCollect(cupcakesCollectedFromStart);
                break;
        }

        GameEventManager.Instance.onUpdateObjectives(m_goalDetails);
        // Mussels raise no event here because UpdateMusselsCount raises it.
        if (type != IngredientBlockers.eMussels)
        {
            GameEventManager.Instance.OnEventBlockerItemCollected(type);
        }
    }

    public float ZERO_BADGE_SCORE
    {
        get
        {
            return m_zeroBadgeScore ;
        }
    }

    ///<summary>
    ///To Get the number of goals required to complete.
    ///</summary>
    public int totalRemainingGoals()
    {
        // All recipe goals together count as at most one remaining goal. Every other goal with a
        // count above zero counts once. For example, three unserved recipes and two open blocker
        // goals give 3.
        int retVal = 0;
        for (int i = 0; i < m_goalDetails.Count; i++)
        {
            GoalDetail dtl = m_goalDetails[i];
            if (dtl.COUNT > 0 && dtl.GOAL_TYPE == GoalType.eRecipe)
            {
                retVal++;
                break;
            }
        }
        for (int i = 0; i < m_goalDetails.Count; i++)
        {
            GoalDetail dtl = m_goalDetails[i];
            if (dtl.GOAL_TYPE != GoalType.eRecipe && dtl.COUNT > 0)
            {
                retVal++;
            }
        }
        return retVal;
    }

    public GameFailReason getLevelFailReason()
    {
        // Picks the reason for failing a level from the goals still open, testing groups in order
        // and keeping the first reason found.
        GameFailReason retVal = GameFailReason.eNone;
        for (int i = 0; i < m_goalDetails.Count; i++)
        {
            GoalDetail dtl = m_goalDetails[i];
            // Any unserved recipe goal makes hit points the reason.
            if (dtl.GOAL_TYPE == GoalType.eRecipe && dtl.COUNT > 0)
            {
                retVal = GameFailReason.eHitPoints;
                break;
            }
        }
        // Basic ingredients still owed across goals: more than 3 is a plain fail, and 1 to 3 is a
        // near miss. For example, 5 left is a fail and 2 left is a near miss.
        if (retVal == GameFailReason.eNone)
        {
            int ingredientCount = 0;
            for (int i = 0; i < m_goalDetails.Count; i++)
            {
                GoalDetail dtl = m_goalDetails[i];
                if (dtl.GOAL_TYPE == GoalType.eIngredient)
                {
                    IngredientsType typeOfIngredient = (IngredientsType)dtl.SubType;
                    if (!kItemTypesIngredients.Contains(typeOfIngredient) &&
                        typeOfIngredient != IngredientsType.eStar)
                    {
                        ingredientCount += dtl.COUNT;
                    }
                }
            }
            if (ingredientCount > 3)
            {
                retVal = GameFailReason.eIngredientGoalFail;
            }
            else if (ingredientCount > 0)
            {
                retVal = GameFailReason.eNearMissGoal;
            }
        }

        // An item or star goal with exactly one unit left is a near miss.
        if (retVal == GameFailReason.eNone)
        {
            for (int i = 0; i < m_goalDetails.Count; i++)
            {
                GoalDetail dtl = m_goalDetails[i];
                if (dtl.GOAL_TYPE == GoalType.eIngredient)
                {
                    IngredientsType typeOfIngredient = (IngredientsType)dtl.SubType;
                    if (dtl.COUNT == 1)
                    {
                        if (kItemTypesIngredients.Contains(typeOfIngredient) ||
                            typeOfIngredient == IngredientsType.eStar)
                        {
                            retVal = GameFailReason.eNearMissGoal;
                            break;
                        }
                    }
                }
            }
        }

        // The first collectible goal decides on its own: 3 or fewer left, including zero, is a
        // near miss; more is a fail.
        if (retVal == GameFailReason.eNone) {
            for (int i = 0; i < m_goalDetails.Count; i++) {
                GoalDetail dtl = m_goalDetails[i];
                if (dtl.GOAL_TYPE == GoalType.eCollectible) {
                    if (dtl.COUNT <= 3) {
                        retVal = GameFailReason.eNearMissGoal;
                        break;
                    } else {
                        retVal = GameFailReason.eIngredientGoalFail;
                        break;
                    }
                }
            }
        }
        // A hidden-object goal with more than one left is a fail.
        if (retVal == GameFailReason.eNone) {
            for (int i = 0; i < m_goalDetails.Count; i++) {
                GoalDetail dtl = m_goalDetails[i];
                if (dtl.GOAL_TYPE == GoalType.eHiddenObject) {
                    if (dtl.COUNT > 1) {
                        retVal = GameFailReason.eIngredientGoalFail;
                        break;
                    }
                }
            }
        }
        // More than one item or star unit left across goals is a fail.
        if (retVal == GameFailReason.eNone) {
            int ingredientCount = 0;
            for (int i = 0; i < m_goalDetails.Count; i++) {
                GoalDetail dtl = m_goalDetails[i];
                if (dtl.GOAL_TYPE == GoalType.eIngredient) {
                    IngredientsType typeOfIngredient = (IngredientsType)dtl.SubType;
                    if (kItemTypesIngredients.Contains(typeOfIngredient) ||
                        typeOfIngredient == IngredientsType.eStar) {
                        ingredientCount += dtl.COUNT;
                    }
                }
            }
            if (ingredientCount > 1) {
                retVal = GameFailReason.eIngredientGoalFail;
            }
        }
        // Exactly one hidden object left is a near miss.
        if (retVal == GameFailReason.eNone) {
            for (int i = 0; i < m_goalDetails.Count; i++) {
                GoalDetail dtl = m_goalDetails[i];
                if (dtl.GOAL_TYPE == GoalType.eHiddenObject) {
                    if (dtl.COUNT == 1) {
                        retVal = GameFailReason.eNearMissGoal;
                        break;
                    }
                }
            }
        }

        // REMY : Checker for goal failing due to Counter blocker blocking items
        List<IngredientBlockers> counterBlockerID = new List<IngredientBlockers>();
        counterBlockerID.Add(IngredientBlockers.eMovingCounterBlocker);
        counterBlockerID.Add(IngredientBlockers.eStagnantCounterBlocker);
        counterBlockerID.Add(IngredientBlockers.eNormalCounterBlocker);
        counterBlockerID.Add(IngredientBlockers.eColorMovingCounterBlocker);
        counterBlockerID.Add(IngredientBlockers.eColorStagnantCounterBlocker);
        counterBlockerID.Add(IngredientBlockers.eColorNormalCounterBlocker);
        if (retVal == GameFailReason.eNone) {
            for (int i = 0; i < m_goalDetails.Count; i++) {
                GoalDetail dtl = m_goalDetails[i];
                if (dtl.GOAL_TYPE == GoalType.eBlockers) {
                    IngredientBlockers blocker = (IngredientBlockers)dtl.SubType;
                    // Any counter-blocker goal, finished or not, or any blocker goal with units
                    // left gives a fail.
                    if (counterBlockerID.Contains(blocker) || dtl.COUNT > 0) {
                        retVal = GameFailReason.eIngredientGoalFail;
                        break;
                    }
                }
            }
        }

        if (retVal == GameFailReason.eNone)
        {
            for (int i = 0; i < m_goalDetails.Count; i++)
            {
                GoalDetail dtl = m_goalDetails[i];
                if (dtl.GOAL_TYPE == GoalType.eBlockers)
                {
                    IngredientBlockers blocker = (IngredientBlockers)dtl.SubType;
                    if (!counterBlockerID.Contains(blocker))
                    {
                        if (dtl.COUNT > 1)
                        {
                            retVal = GameFailReason.eIngredientGoalFail;
                            break;
                        }
                        else if (dtl.COUNT == 1)
                        {
                            retVal = GameFailReason.eNearMissGoal;
                            break;
                        }
                    }
                }
            }
        }
        return retVal;
    }

    ///<summary>
    ///To Update he Collectible Count
    ///</summary>
    public void collectedCollectible(Collectibles type, int count) {
        // Every matching collectible goal is lowered and clamped at zero. The napkin tally and
        // goal score grow once per matching goal.
        for (int i = 0; i < m_goalDetails.Count; i++) {
            if (m_goalDetails[i].GOAL_TYPE == GoalType.eCollectible && m_goalDetails[i].SubType == (int)type) {
                m_goalDetails[i].COUNT = m_goalDetails[i].COUNT - count > 0 ? m_goalDetails[i].COUNT - count : 0;
                m_totalNapkinCollectedInThisMove += count;
                mTotalGoalsCompletedForMatchForScore += count;
            }
        }

        // The five napkin colours count toward the cookies achievement.
        if (type == Collectibles.eNapkinBrown || type == Collectibles.eNapkinRed || type == Collectibles.eNapkinGreen || type == Collectibles.eNapkinYellow || type == Collectibles.eNapkinPink) {
            int napkinsCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eCollect_Cookies_x);
            napkinsCollectedFromStart += count;
            RYAchievementManager.SharedInstance().AchievementCheckForCookiesCollection(napkinsCollectedFromStart);
        }
        else if (type == Collectibles.eBlueberryJam) {
            int blueberryJamCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eCollect_Blueberry_Jam_x);
            blueberryJamCollectedFromStart += count;
            RYAchievementManager.SharedInstance().AchievementCheckForBlueberryJamCollection(blueberryJamCollectedFromStart);
        }

        GameEventManager.Instance.OnEventCollectibleItemCollected(type,IngredientBlockers.eNone);

    }
    ///<summary>
    ///To Update he Hidden Object Count
    ///</summary>
    public void collectedHiddenObject(int count)
    {
        // Each hidden-object goal is lowered by count and clamped at zero. The per-move tally,
        // achievement progress and goal score are updated once per hidden-object goal, so two such
        // goals add the count twice.
        for (int i = 0; i < m_goalDetails.Count; i++)
        {
            if (m_goalDetails[i].GOAL_TYPE == GoalType.eHiddenObject)
            {
                m_totalHiddenCollectedInThisMove += count;
                int hiddenCandiesCollectedFromStart = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eCollect_Hidden_Candies_x);
                hiddenCandiesCollectedFromStart += count;
                RYAchievementManager.SharedInstance().AchievementCheckForHiddenCandiesCollect(hiddenCandiesCollectedFromStart);
                m_goalDetails[i].COUNT =
                    m_goalDetails[i].COUNT - count > 0 ?
                    m_goalDetails[i].COUNT - count : 0;
                mTotalGoalsCompletedForMatchForScore += count;
            }
        }
    }

    public void updateCollectibleGoalsPanel()
    {
        GameEventManager.Instance.onCollectibleObjectivesUpdate(m_goalDetails);
    }

    public void updateItemsGoalsPanel()
    {
        GameEventManager.Instance.onItemsObjectivesUpdate(m_goalDetails);
    }

    public void updatePizzaGoalsPanel()
    {
        // The UI call is skipped when the scene manager is missing.
        if (GameSceneManager.SharedInstance() != null)
        {
            GameSceneManager.SharedInstance().GAME_PLAY_SCREEN.UpdatePizzaBlockerObjectives(m_goalDetails);
        }
    }

    public void updateRainbowCakeGoalsPanel()
    {
        if (GameSceneManager.SharedInstance() != null)
        {
            GameSceneManager.SharedInstance().GAME_PLAY_SCREEN.UpdateRainbowCakeObjectives(m_goalDetails);
        }
    }

    public void updateGroceryBagGoalsPanel()
    {
        if (GameSceneManager.SharedInstance() != null)
        {
            GameSceneManager.SharedInstance().GAME_PLAY_SCREEN.UpdateGroceryBagObjectives(m_goalDetails);
        }
    }

    public void updatePumpkinGoalsPanel()
    {
        if (GameSceneManager.SharedInstance() != null)
        {
            GameSceneManager.SharedInstance().GAME_PLAY_SCREEN.UpdatePumpkinBlockerObjectives(m_goalDetails);
        }
    }

    public void updateWobblyJellyGoalsPanel()
    {
        if (GameSceneManager.SharedInstance() != null)
        {
            GameSceneManager.SharedInstance().GAME_PLAY_SCREEN.UpdateBlockerObjectives(m_goalDetails, IngredientBlockers.eWobblyJelly);
        }
    }
    public void updateBlockerGoalsPanel(IngredientBlockers blocker)
    {
        if (GameSceneManager.SharedInstance() != null)
        {
            GameSceneManager.SharedInstance().GAME_PLAY_SCREEN.UpdateBlockerObjectives(m_goalDetails, blocker);
        }
    }

    public void updateHiddenObjectGoalsPanel()
    {
        if (GameSceneManager.SharedInstance() != null)
        {
            GameSceneManager.SharedInstance().GAME_PLAY_SCREEN.updateHiddenObjectGoalsPanel(m_goalDetails);
        }
    }

    public void updateBasketBlockerGoalsPanel()
    {
        if (GameSceneManager.SharedInstance() != null)
        {
            GameSceneManager.SharedInstance().GAME_PLAY_SCREEN.UpdateBasketBlockerObjectives(m_goalDetails);
        }
    }

    public void updateCounterBlockerGoalsPanel()
    {
        GameEventManager.Instance.onCounterBlockerObjectivesUpdate(m_goalDetails);
    }

    public void updateChickenEggBlockerGoalsPanel()
    {
        GameEventManager.Instance.onChickenEggBlockerObjectivesUpdate(m_goalDetails);
    }

    ///<summary>
    /// to check whether the given ingre type is actual ingredient of the level
    ///</summary>
    public bool IsItemTypeIngredient(IngredientsType typ)
    {
        // Linear search of kItemTypesIngredients.
        bool retVal = false;
        for (int i = 0; i < kItemTypesIngredients.Count; i++)
        {
            if (kItemTypesIngredients[i] == typ)
            {
                retVal = true;
                break;
            }
        }
        return retVal;
    }

    public bool IsCupCakeBlocker(IngredientBlockers typ)
    {
        bool retVal = false;
        // Only the three plain counter blockers count as cupcakes; the coloured variants do not.
        if (typ == IngredientBlockers.eStagnantCounterBlocker ||
            typ == IngredientBlockers.eNormalCounterBlocker ||
            typ == IngredientBlockers.eMovingCounterBlocker)
        {
            retVal = true;
        }
        return retVal;
    }

    public void updateStarsGoalsPanel()
    {
        GameEventManager.Instance.onStarsObjectivesUpdate(m_goalDetails);
    }

    /// <summary>
    /// Returns the live list itself, so callers see and can change later updates.
    /// </summary>
    public List<GoalDetail> GOAL_DETAILS
    {
        get
        {
            return m_goalDetails;
        }
    }
    /// <summary>
    /// Returns the starting goal list that all achieved-count and percentage math uses as its
    /// reference.
    /// </summary>
    public List<GoalDetail> TARGET_GOALS
    {
        get
        {
            return m_intialGoalDetails;
        }
    }

    public void updateMovesPurchaseCount()
    {
        m_movesPurchaseCount++;
    }

    public int MOVES_PURCHASE_COUNT
    {
        get { return m_movesPurchaseCount; }
    }

    ///<summary>
    ///To Store the total play duration of the user
    ///</summary>
    public void startLevelTimer(bool isReset)
    {
        // Times are Unity Time.time seconds, stored in PlayerPrefs under three keys: segment
        // start, pause timestamp and accumulated duration.
        float time = Time.time;
        if (isReset)
        {
            // A reset zeroes the accumulated and paused values and starts a new segment now.
            PlayerPrefs.SetFloat("level_play_paused_duration", 0);
            PlayerPrefs.SetFloat("level_play_duration", 0);
            PlayerPrefs.SetFloat("start_timer_for_level", time);
        }
        else
        {
            // On resume, the accumulated time grows by the pause timestamp minus the segment
            // start. For example, start 10, pause 40, resume 100 gives play 90 minus paused 60, so
            // 30 seconds are added and a new segment starts at 100.
            float levelPlayDuration = time - PlayerPrefs.GetFloat("start_timer_for_level");
            float levelPausedDuration = time - PlayerPrefs.GetFloat("level_play_paused_duration");
            PlayerPrefs.SetFloat("level_play_duration",
                PlayerPrefs.GetFloat("level_play_duration") + (levelPlayDuration - levelPausedDuration));
            PlayerPrefs.SetFloat("start_timer_for_level", time);
        }
    }

    public void PauseLevelTimer()
    {
        // Only a timestamp is stored; startLevelTimer(false) turns it into a finished segment.
        PlayerPrefs.SetFloat("level_play_paused_duration", Time.time);
    }

    public float LevelDurationInMinuts()
    {
        float time = Time.time;
        // Adds the time since the current segment started to the accumulated time and converts
        // seconds to minutes; while paused, this includes the paused time.
        float levelPlayDuration = time - PlayerPrefs.GetFloat("start_timer_for_level");
        float levelPlayDurationTillNow = PlayerPrefs.GetFloat("level_play_duration");
        return (levelPlayDuration + levelPlayDurationTillNow) / 60;
    }

    public List<int> CurrentChefList
    {
        get {
            // Creates the list on first read, so this property never returns null.
            if(mCurrentSelectedChefs == null)
            {
                mCurrentSelectedChefs = new List<int>();
            }
            return mCurrentSelectedChefs;
        }
    }
    public List<int> ApplianceList
    {
        get {
            return mApplianceList;
        }
    }

    public int REMAINING_MOVES
    {
        get
        {
            return m_remainingMoves;
        }
    }

    public bool IsValidIngredient(IngredientsType ty)
    {
        bool retVal = false;
        for(int i = 0; i < mValidIngredients.Length; i++)
        {
            if (mValidIngredients[i] == ty)
            {
                retVal = true;
                break;
            }
        }
        return retVal;
    }

    /// <summary>
    /// Pairs each basic ingredient with one pot by position: fruits with red, meat with pink,
    /// veggies with green, milk products with yellow and spices with brown. True only when the
    /// blocker is that ingredient's pot; ingredients outside the five always give false.
    /// </summary>
    public bool isBlockerDestructionIsValidForColoredBlocker(IngredientsType ingredientType, IngredientBlockers blocker)
    {
        bool condition = false;

        List<IngredientBlockers> colorValidBlockers = new List<IngredientBlockers>();
        colorValidBlockers.Add(IngredientBlockers.eRedPot);
        colorValidBlockers.Add(IngredientBlockers.ePinkPot);
        colorValidBlockers.Add(IngredientBlockers.eGreenPot);
        colorValidBlockers.Add(IngredientBlockers.eYellowPot);
        colorValidBlockers.Add(IngredientBlockers.eBrownPot);
        for (int i = 0; i < mValidIngredients.Length; i++)
        {
            if (mValidIngredients[i] == ingredientType)
            {
                if (colorValidBlockers[i] == blocker)
                {
                    condition = true;
                }
                break;
            }
        }
        return condition;
    }

    public double REMAINING_HITPOINTS
    {
        get
        {
            return m_totalRemainingHitPoints;
        }
    }

    public double HITPOINTS_ACHIEVED {
        get {
            return m_totalHitPointsAchieved;
        }
    }

    public void updateRemainingHitPoints(double val)
    {
        // Achieved grows without limit while remaining stops at zero. For example, 50 remaining
        // minus 80 leaves 0 remaining, and achieved still grows by 80.
        m_totalHitPointsAchieved += val;
        m_totalRemainingHitPoints -= val;
        m_totalRemainingHitPoints =
                m_totalRemainingHitPoints < 0 ? 0 : m_totalRemainingHitPoints;
    }

    public void setUserMadeFirstMove(bool val)
    {
        userMadeFirstMove = val;
    }

    public int TARGET_MOVES
    {
        get
        {
            return m_target_moves;
        }
    }

    public bool LEVEL_COMPLETE_SHOWN {
        get {
            return m_levelCompleteShown;
        }
        set {
            m_levelCompleteShown = value;
        }
    }

    public Dictionary<string, int> CHEF_BOOSTERS_USED
    {
        get
        {
            return mChefBoosterUsed;
        }
    }

    public Dictionary<string, int> CONNECTION_DETAILS
    {
        get
        {
            return mConnectionsMade;
        }
    }

    public int STAR_CREDIT {
        get {
            return m_starsCredited;
        }
        set {
            m_starsCredited = value;
        }
    }

    public int LIVES_CREDIT {
        get {
            return m_livesCredited;
        }
        set {
            m_livesCredited = value;
        }
    }

    public int BADGE_COUNT
    {
        get
        {
            // Returns 0 to 3 from the score against the three badge thresholds.
            int retVal = 0;
            int silver = 0;
            int gold = 1;
            int platinum = 2;


            // Thresholds come from the level's own badge scores when it defines them; otherwise
            // the score system derives them from the target moves.
            if (RYGridConfigManger.Instance().CanUseLevelDefinedBadgeSystem())
            {
                silver = RYGridConfigManger.Instance().getBadgeScores(1);
                gold = RYGridConfigManger.Instance().getBadgeScores(2);
                platinum = RYGridConfigManger.Instance().getBadgeScores(3);
            }
            else
            {
                silver = mScoreSys.GetBadgeScoreFor(1, m_target_moves);
                gold = mScoreSys.GetBadgeScoreFor(2, m_target_moves);
                platinum = mScoreSys.GetBadgeScoreFor(3, m_target_moves);
            }


            // The highest threshold reached wins. For example, thresholds 1000, 2000 and 3000 with
            // a score of 2500 give 2.
            if (m_currentScore >= platinum)
            {
                retVal = 3;
            }
            else if (m_currentScore >= gold)
            {
                retVal = 2;
            }
            else if (m_currentScore >= silver)
            {
                retVal = 1;
            }
            return retVal;
        }
    }

    public void usedBoostersCount(int boosterIndex) {
        // Maps mask bits to counters: 1 horizontal, 2 vertical, 4 converter, 8 moves, 16 bomber,
        // 32 cross, 64 multiple-ingredient converter, 128 pest buster, 256 extra match and 1024
        // diagonal; 2048 and 4096 both count as magical hat.
        if ((boosterIndex & 1) != 0) {
            m_totalHorizontalBoosterUsedInThisMove++;
        }
        if ((boosterIndex & 64) != 0) {
            m_totalMultipleIngredientConverterBoosterUsedInThisMove++;
        }
        if ((boosterIndex & 2048) != 0) {
            m_totalMagicalHatBoosterUsedInThisMove++;
        }
        if ((boosterIndex & 2) != 0) {
            m_totalVerticalBoosterUsedInThisMove++;
        }
        if ((boosterIndex & 8) != 0) {
            m_totalMovesBoosterUsedInThisMove++;
        }
        if ((boosterIndex & 256) != 0) {
            m_totalExtraMatchBoosterUsedInThisMove++;
        }
        // Bit 512 changes no counter.
        if ((boosterIndex & 512) != 0) {
        }
        if ((boosterIndex & 128) != 0) {
            m_totalPestBusterBoosterUsedInThisMove++;
        }
        if ((boosterIndex & 16) != 0) {
            m_totalBomberBoosterUsedInThisMove++;
        }
        if ((boosterIndex & 4) != 0) {
            m_totalConverterBoosterUsedInThisMove++;
        }
        if ((boosterIndex & 32) != 0) {
            m_totalCrossBoosterUsedInThisMove++;
        }
        if ((boosterIndex & 1024) != 0) {
            m_totalDiagonalBoosterUsedInThisMove++;
        }
        if ((boosterIndex & 4096) != 0) {
            m_totalMagicalHatBoosterUsedInThisMove++;
        }
    }

    public void userUsedTheBooster(IngredientsType type) {
        // Nothing is recorded once the level-complete view has been shown. The chef list must
        // already be set, since it is read without a null check.
        if (!SharedInstance().LEVEL_COMPLETE_SHOWN) {
            for (int i = 0; i < mCurrentSelectedChefs.Count; i++) {
                // Each selected chef's ingredient type comes from chef data; the first chef whose
                // type matches the booster's type gets the credit.
                IngredientsType ing = (IngredientsType)System.Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(mCurrentSelectedChefs[i], ChefParam.eIngredientType));

                if (ing == type) {
                    // Keyed by the chef id as a string; the first use stores 1.
                    if (mChefBoosterUsed.ContainsKey(mCurrentSelectedChefs[i].ToString())) {
                        int val = mChefBoosterUsed[mCurrentSelectedChefs[i].ToString()];
                        val++;
                        mChefBoosterUsed[mCurrentSelectedChefs[i].ToString()] = val;
                    } else {
                        mChefBoosterUsed.Add(mCurrentSelectedChefs[i].ToString(), 1);
                    }
                    break;
                }
            }
        }
    }

    public bool isItemAlreadySpawnedForTheMove(int move) {

        bool retVal = false;
        // Returns false before any spawn has been recorded.
        if (m_ItemSpawnedForTheMove != null) {
            retVal = m_ItemSpawnedForTheMove.Contains(move);
        }
        return retVal;
    }

    public void updateInGameBoosterCount() {
        m_totalInGameBoosterUsedInThisMove++;
    }

    public bool isBroomStickAlreadySpawnedForTheMove(int move) {
        bool retVal = false;
        if (m_broomStickSpawnedForTheMove != null) {
            retVal = m_broomStickSpawnedForTheMove.Contains(move);
        }
        return retVal;
    }

    public void addItemForTheMove(int move) {

        if (m_ItemSpawnedForTheMove == null) {
            m_ItemSpawnedForTheMove = new List<int>();
        }
        // Keeps each move number at most once.
        if (!m_ItemSpawnedForTheMove.Contains(move)) {
            m_ItemSpawnedForTheMove.Add(move);
        }
    }

    public void addBroomStickForTheMove(int move) {

        if (m_broomStickSpawnedForTheMove == null) {
            m_broomStickSpawnedForTheMove = new List<int>();
        }
        if (!m_broomStickSpawnedForTheMove.Contains(move)) {
            m_broomStickSpawnedForTheMove.Add(move);
        }
    }

    public Dictionary<string, object> INGAME_USAGE {
        get {
            return m_ingameBoosterUsage;
        }
    }

    public int TOTAL_CELL_FALL_COUNT {
        get {
            return mTotalCellFallsCount;
        }
        set {
            mTotalCellFallsCount = value;
        }
    }

    public int totalRecipeRemaining() {
        int retVal = 0;
        // Counts recipes whose health has not yet been drained to zero.
        for (int i = 0; i < mRecipeHealthSequence.Count; i++) {
            if (mRecipeHealthSequence[i] > 0) {
                retVal++;
            }
        }
        return retVal;
    }

    /// <summary>
    /// Counts how many remaining recipes, in order, this score would finish without changing them.
    /// For example, healths 100, 150 and 200 with a score of 300 finish the first two (50 left
    /// over) and stop at 200, giving 2.
    /// </summary>
    public int numberRecipeGetsCompleteByScore(float score) {
        int retVal = 0;
        for (int i = 0; i < mRecipeHealthSequence.Count; i++) {
            if (mRecipeHealthSequence[i] > 0) {
                if (mRecipeHealthSequence[i] <= score) {
                    score -= (float)mRecipeHealthSequence[i];
                    retVal++;
                } else {
                    break;
                }
            }
        }
        return retVal;
    }

    public int TOTAL_RECIPES_COMPLETED_THIS_TURN {
        get {
            return mRecipesCompletedInThisTurn;
        }
    }

    public void updateRecipeCompletedInThisTurn(float score) {
        // Overwrites rather than adds, so the latest score alone decides the count.
        mRecipesCompletedInThisTurn = numberRecipeGetsCompleteByScore(score);
    }

    /// <summary>
    /// Drains hit points across recipes in order. For example, healths 100 and 150 with 120 points
    /// zero the first and leave 130 on the second; a value equal to a recipe's health zeroes that
    /// recipe and stops.
    /// </summary>
    public void removeHealthPointsFromRecipeSequence(float val) {
        for (int i = 0; i < mRecipeHealthSequence.Count; i++) {
            if (mRecipeHealthSequence[i] > 0) {
                if (mRecipeHealthSequence[i] < val) {
                    val -= (float)mRecipeHealthSequence[i];
                    mRecipeHealthSequence[i] = 0;
                } else {
                    mRecipeHealthSequence[i] -= val;
                    break;
                }
            }
        }
    }

    ///<summary>
    ///When the user uses any booster for purchasing, update the game player details
    ///</summary>
    public void updateInGameBoosterDetails(VirtualPurchaseItems item) {
        // Counts uses per purchase item, keyed by the enum name and stored as a boxed int.
        if (m_ingameBoosterUsage == null) {
            m_ingameBoosterUsage = new Dictionary<string, object>();
        }
        string key = item.ToString();
        if (m_ingameBoosterUsage.ContainsKey(key)) {
            // Convert.ToInt32 unboxes the stored object whatever numeric type it holds.
            int val = System.Convert.ToInt32(m_ingameBoosterUsage[key]);
            val++;
            m_ingameBoosterUsage[key] = val;
        } else {
            m_ingameBoosterUsage.Add(key, 1);
        }
    }

    public int getInGameBoosterUsedCount(VirtualPurchaseItems item) {
        int retVal = 0;
        if (m_ingameBoosterUsage != null) {
            string key = item.ToString();
            // Returns 0 for items never used or before any usage was recorded.
            if (m_ingameBoosterUsage.ContainsKey(key)) {
                int val = System.Convert.ToInt32(m_ingameBoosterUsage[key]);
                retVal = val;
            }
        }
        return retVal;
    }

    public int TOTAL_EXTRA_MOVES_PURCHASE_COUNT {
        get {
            return m_extra_moves_purchase_count;
        }
        set {
            m_extra_moves_purchase_count = value;
        }
    }

    private int getIntialItemsORCandiesCountInGrid(bool getItemCount) {
        int retVal = 0;
        // Counts cells in the initial layout whose ingredient is an item type, or candy when
        // getItemCount is false.
        RYCellDetails[,] _cellDetails = RYGridConfigManger.Instance().getIntialCellLayoutForLevel(m_currentLevel);
        if (_cellDetails != null) {
            for (int i = 0; i < RYGridConfigManger.Instance().gridMaxRowCount(m_currentLevel); i++) {
                for (int j = 0; j < RYGridConfigManger.Instance().gridMaxColumnCount(m_currentLevel); j++) {
                    // Any exception from a cell, such as a null entry, is caught and that cell is
                    // skipped.
                    try {
                        if (getItemCount) {
                            if (kItemTypesIngredients.Contains(_cellDetails[i, j].INGREDIENT_TYPE)) {
                                retVal++;
                            }
                        } else {
                            if (this.IsCandyTypeIngredient(_cellDetails[i, j].INGREDIENT_TYPE)) {
                                retVal++;
                            }
                        }
                    }
                    catch (Exception) {

                    }
                }
            }
        }
        return retVal;
    }

    public bool IS_ENCOURAGEMENT_TEXT_SHOWN_FOR_PREVIOUS_MOVE {
        get {
            return mEncouragementTextShownForPrevMove;
        }
        set {
            mEncouragementTextShownForPrevMove = value;
        }
    }

    public int MOVE_AT_WHICH_ENCOURAGEMENT_TEXT_SHOWN {
        get {
            return mEncouragementTextShownAtMove;
        }
        set {
            mEncouragementTextShownAtMove = value;
        }
    }

    public DDAFactors PLAYER_LEVEL_DDA_FACTOR {
        get {
            return mPlayerLevelDDAFactor;
        }
    }

    public AudioClips PREVIOUS_VOICE_OVER {
        get {
            return mPrevVoiceOver;
        }
        set {
            mPrevVoiceOver = value;
        }
    }

    public bool CanShowDummyRecipe {
        get {
            return RYGridConfigManger.Instance().canShowDummyRecipes();
        }
    }

    public int LEVELMAP_LEVEL {
        get {
            return m_levelmapLevel;
        }
        set {
            // Changes are ignored while the special event screen is active, so the level map keeps
            // its earlier level.
            if (!RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN) {
                m_levelmapLevel = value;
            }
        }
    }

    public int CURRENT_LEVEL {
        get {
            return m_currentLevel;
        }

        set {
            // Setting a level resets all per-level state, rebuilds the goal lists and recipe
            // healths from the grid config, and appends synthetic kitchen recipes; the steps
            // depend on each other's order.
            try
            {
                RYRemyExtraDataHolderManager.SharedInstance().LAST_LEVEL_COMPLETED = 0;
                mFriendHigherThanUser = null;
                mRecipeId = -1;
                mOpenedMuseedls = 0;
                mNumberOfToatalMussels = 0;
                mMatchOfLength3 = 0;
                mMatchOfLength4to6 = 0;
                mMatchOfLengthAbove6 = 0;
                mTotalGoalsCompletedForMatchForScore = 0;
                mTotalBlockerDestroyedForScore = 0;
                m_extraLevelEndScore = 0;
                m_extraMoveScore = 0;
                // DDA is applied only when the level set equals the recorded progress count plus
                // one; in every other case the DDA factor is eNone.
                int levelNumber = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
                // A fresh score system per level, which every score method relies on.
                mScoreSys = new RYScoreSystem(RYConfigManager.SharedInstance().GetScoreSystemDetails());
                if (value == levelNumber && RYConfigManager.SharedInstance().IsEnableDDA())
                {
                    //ApplyDDA
                    RYUserConfigManager.SharedInstance().applyDDA(levelNumber);
                    if (RYConfigManager.SharedInstance().IsEnableDDAImpact(value))
                    {
                        mPlayerLevelDDAFactor = RYUserConfigManager.SharedInstance().USER_DDA_FACTOR;
                    }
                    else
                    {
                        mPlayerLevelDDAFactor = DDAFactors.eNone;
                    }
                }
                else
                {
                    mPlayerLevelDDAFactor = DDAFactors.eNone;
                }
                mEncouragementTextShownForPrevMove = false;
                mTotalCellFallsCount = 0;
                m_ConsecutiveCollectionTwice = 0;
                m_availablePositionForCollection = null;
                m_cell_spawned_first_time = false;
                mMagicalHatCurrentSpawnOrder = 0;
                mElgBagSpawnOrder = 0;
                mChocolateCollected = false;
                mRecipeHealthSequence.Clear();
                m_customMaxAttemptsLevel = false;
                // New collections are built rather than cleared, so any reference a caller kept to
                // the old ones keeps its contents.
                m_ingameBoosterUsage = new Dictionary<string, object>();
                m_extra_moves_purchase_count = 0;
                m_disableTouch = false;
                m_currentScore = 0;
                m_itemsFalling = false;
                m_ItemSpawnedForTheMove = new List<int>();
                m_broomStickSpawnedForTheMove = new List<int>();
                // Any running tutorial is ended before the new level's state is built.
                RYTutorialManager.SharedInstance().EndTutorial(false);
                m_movesPurchaseCount = 0;
                mConnectionsMade = new Dictionary<string, int>();
                mChefBoosterUsed = new Dictionary<string, int>();
                m_goldCredited = 0;
                m_starsCredited = 0;
                m_livesCredited = 0;
                // m_currentLevel must be set before the grid config calls below, since they all
                // read it.
                m_currentLevel = value;
                LEVELMAP_LEVEL = value;//Update LevelMap Level COde
                m_totalHitPointsAchieved = 0;
                m_totalMovesMade = 0;
                userMadeFirstMove = false;
                m_totalRemainingHitPoints = 0;
                m_levelCompleteShown = false;
                // Loads the level's config; the config queries that follow return data for this
                // level.
                RYGridConfigManger.Instance().updateDetails(m_currentLevel);
                List<IngredientBlockers> ingBlockersList = RYGridConfigManger.Instance().GetBlockersWhichAreAppearInThisLevel(m_currentLevel);
                mPlantExistInThisLevel = ingBlockersList != null && ingBlockersList.Contains(IngredientBlockers.ePlant);
                // For example, 20 configured moves plus 5 additional gives 25, which also becomes
                // the target moves.
                m_remainingMoves = RYGridConfigManger.Instance().getMovesCountForLevel(m_currentLevel) +
                    RYGridConfigManger.Instance().getAdditionalMovesAfterAttempts();
                // True only when the level has no tutorial or is above level 15, has not been
                // played before, and the configured custom max attempts value is not negative.
                m_customMaxAttemptsLevel = ((RYGridConfigManger.Instance().LevelHasTutorial() && value > 15) || !RYGridConfigManger.Instance().LevelHasTutorial()) && 
                    !RYUserConfigManager.SharedInstance().hasAlreadyPlayedLevel(m_currentLevel) &&
                    RYRalveVioConfigManager.SharedInstance().currentCustomMaxAttempts() >= 0;
                mItemGenerationSequence = RYGridConfigManger.Instance().itemSpawningSequenceForLevel();
                // Remy : cell fall fryday changes.........
                m_currentCellFallCounter = 0;
                // Takes the first fall pattern entry, so the level's pattern list must not be
                // empty; otherwise the catch below absorbs the exception.
                mCurrentCellFallType = RYGridConfigManger.Instance().getCellFallPatternForLevel()[0];
                // To get Items Count
                mInitialItemsCountInGrid = getIntialItemsORCandiesCountInGrid(true);
                mInitialCandiesCountInGrid = getIntialItemsORCandiesCountInGrid(false);

                m_target_moves = m_remainingMoves;
                m_totalRemainingHitPoints = RYGridConfigManger.Instance().GetTargetHitPoint();
                /* Update the grid goals */
                int totalRecipeCount = RYGridConfigManger.Instance().GetTargetRecipeCount();
                List<GoalDetail> goalDetailsX = new List<GoalDetail>();
                List<int> ids = new List<int>();
                ids = RYGridConfigManger.Instance().GetTargetRecipeIds();

                // Recipe ids are repeated round-robin. With dummy recipes the list keeps its own
                // length; otherwise it is stretched to the configured recipe count. For example,
                // ids 5 and 7 with a count of 5 give 5, 7, 5, 7, 5.
                if (CanShowDummyRecipe) {
                    ids = RoundRobinDistribution(ids, ids.Count);
                } else {
                    ids = RoundRobinDistribution(ids, totalRecipeCount);
                }

                if (ids == null) {
                    ids = new List<int>();
                }

                int totalRecipes = ids == null ? 0 : ids.Count;
                int[] recipeHealths = new int[totalRecipes];

                // Each recipe's health is its share of the target hit points, weighted by
                // complexity and rounded so the parts add up to the rounded target.
                recipeHealths = DistributeAsIntegers(ids);

                // Remembers the first recipe's health for the chef-upgrade path.
                if (recipeHealths.Length > 0) {
                    m_receipeHealthAfterChefUpgrade = recipeHealths[0];
                }

                if (m_goalDetailsTemp == null) {
                    m_goalDetailsTemp = new List<GoalDetailTemp>();
                }
                m_goalDetailsTemp.Clear();

                if (ids != null) {
                    for (int i = 0; i < ids.Count; i++) {
                        // With dummy recipes, the recipes appear only in the display list and the
                        // health sequence, so no eRecipe goal exists in m_goalDetails.
                        if (!CanShowDummyRecipe) {
                            GoalDetail goalX = new GoalDetail(GoalType.eRecipe, ids[i], 1, recipeHealths[i]);
                            goalDetailsX.Add(goalX);
                        }
                        GoalDetailTemp recipeGoal = new GoalDetailTemp(GoalType.eRecipe, ids[i], 1, recipeHealths[i]);
                        m_goalDetailsTemp.Add(recipeGoal);
                        // Health is queued in the same order as the recipe goals, which
                        // removeHealthPointsFromRecipeSequence relies on.
                        mRecipeHealthSequence.Add(recipeHealths[i]);
                    }
                }

                List<object> ingredientList = RYGridConfigManger.Instance().getTargetIngredients(CURRENT_LEVEL);
                if (ingredientList != null) {
                    foreach (object obj in ingredientList) {
                        Dictionary<string, object> tempDict = obj as Dictionary<string, object>;
                        goalDetailsX.Add(new GoalDetail(GoalType.eIngredient,
                                                       System.Convert.ToInt32(tempDict["id"]),
                                                       System.Convert.ToInt32(tempDict["count"]), 0));
                    }
                }
                List<object> blockerList = RYGridConfigManger.Instance().getTargetBlockers(CURRENT_LEVEL);
                GridStyle gs = RYGridConfigManger.Instance().getCurrentGridStyle();
                if (blockerList != null) {
                    foreach (object obj in blockerList) {
                        Dictionary<string, object> tempDict = obj as Dictionary<string, object>;
                        // Blocker goals with a count of zero are left out.
                        if (System.Convert.ToInt32(tempDict["count"]) > 0) {
                            IngredientBlockers ib = (IngredientBlockers)System.Convert.ToInt32(tempDict["id"]);
                            // Christmas-style grids map each configured blocker id to its themed
                            // blocker for the level's theme.
                            if (gs == GridStyle.eXMAS)
                                ib = RYGridConfigManger.Instance().getBlockerIdForTheme((IngredientBlockers)System.Convert.ToInt32(tempDict["id"]), RYGridConfigManger.Instance().getGridThemeForLevel(SharedInstance().CURRENT_LEVEL));
                            goalDetailsX.Add(new GoalDetail(GoalType.eBlockers,
                                                           (int)ib,
                                                           System.Convert.ToInt32(tempDict["count"]), 0));
                        }
                    }
                }

                List<object> collectibleList = RYGridConfigManger.Instance().getTargetCollectible(CURRENT_LEVEL);
                if (collectibleList != null) {
                    foreach (object obj in collectibleList) {
                        Dictionary<string, object> tempDict = obj as Dictionary<string, object>;
                        goalDetailsX.Add(new GoalDetail(GoalType.eCollectible,
                                                       System.Convert.ToInt32(tempDict["id"]),
                                                       System.Convert.ToInt32(tempDict["count"]), 0));
                    }
                }

                List<object> hiddenObjectList = RYGridConfigManger.Instance().getTargetHiddenObject(CURRENT_LEVEL);
                if (hiddenObjectList != null) {
                    foreach (object obj in hiddenObjectList) {
                        Dictionary<string, object> tempDict = obj as Dictionary<string, object>;
                        goalDetailsX.Add(new GoalDetail(GoalType.eHiddenObject,
                                                       System.Convert.ToInt32(tempDict["id"]),
                                                       System.Convert.ToInt32(tempDict["count"]), 0));
                    }
                }

                // Clearing the old lists, rather than just replacing them, also empties them for
                // any caller still holding references from GOAL_DETAILS or TARGET_GOALS.
                if (m_goalDetails != null) {
                    m_goalDetails.Clear();
                }

                if (m_intialGoalDetails != null) {
                    m_intialGoalDetails.Clear();
                }

                // The starting list is built from goalDetailsX through RYUtilities.DeepCopy, and
                // the live list takes goalDetailsX itself; both keep the same order, which the
                // index-paired queries need.
                m_intialGoalDetails = RYUtilities.DeepCopy(goalDetailsX);

                m_goalDetails = goalDetailsX;

                // At most one yummy-gummy recipe is added, however many item goals exist, and its
                // health covers all of them.
                bool isItemAdded = false;
                for (int i = 0; i < goalDetailsX.Count; i++) {
                    if (goalDetailsX[i].GOAL_TYPE == GoalType.eIngredient &&
                        goalDetailsX[i].COUNT > 0) {
                        IngredientsType e_type = (IngredientsType)goalDetailsX[i].SubType;
                        if (IsItemTypeIngredient(e_type) && !isItemAdded) {
                            isItemAdded = true;
                            // InitialGoalsCountsForRecipeHealth reads m_goalDetails, so this loop
                            // must run after the goal lists are assigned above.
                            GoalDetailTemp recipeGoal = new GoalDetailTemp(GoalType.eRecipe, ((int)RecipeSubType.eYummyGummy), 1, InitialGoalsCountsForRecipeHealth(GoalType.eIngredient, GoalSubTypeForGoalRecipes.eIngrdientType));
                            m_goalDetailsTemp.Add(recipeGoal);
                            ids.Add((int)RecipeSubType.eYummyGummy);
                        }
                        if (e_type == IngredientsType.eStar) {
                            GoalDetailTemp recipeGoal = new GoalDetailTemp(GoalType.eRecipe, ((int)RecipeSubType.eStars), 1, InitialGoalsCountsForRecipeHealth(GoalType.eIngredient, GoalSubTypeForGoalRecipes.eStars));
                            m_goalDetailsTemp.Add(recipeGoal);
                            ids.Add((int)RecipeSubType.eStars);
                        }
                        // Fruit goals add the tomato-strawberry recipe only in levels that contain
                        // plants.
                        if (mPlantExistInThisLevel && e_type == IngredientsType.eFruits) {
                            GoalDetailTemp recipeGoal = new GoalDetailTemp(GoalType.eRecipe, ((int)RecipeSubType.eTomatoStrawbery), 1, InitialGoalsCountsForRecipeHealth(GoalType.eIngredient, GoalSubTypeForGoalRecipes.eTomatoStrawbery));
                            m_goalDetailsTemp.Add(recipeGoal);
                            ids.Add((int)RecipeSubType.eTomatoStrawbery);
                        }
                    }
                    if (goalDetailsX[i].GOAL_TYPE == GoalType.eBlockers &&
                        goalDetailsX[i].COUNT > 0) {
                        IngredientBlockers bl_type = (IngredientBlockers)goalDetailsX[i].SubType;
                        if (bl_type == IngredientBlockers.eStagnantCounterBlocker ||
                            bl_type == IngredientBlockers.eNormalCounterBlocker ||
                            bl_type == IngredientBlockers.eMovingCounterBlocker) {
                            GoalDetailTemp recipeGoal = new GoalDetailTemp(GoalType.eRecipe, ((int)RecipeSubType.eCupCake), 1, InitialGoalsCountsForRecipeHealth(GoalType.eBlockers, GoalSubTypeForGoalRecipes.eCupCakes));
                            m_goalDetailsTemp.Add(recipeGoal);
                            ids.Add((int)RecipeSubType.eCupCake);
                        }
                        if (bl_type == IngredientBlockers.eCandyBasket) {
                            GoalDetailTemp recipeGoal = new GoalDetailTemp(GoalType.eRecipe, ((int)RecipeSubType.eChocolateBox), 1, InitialGoalsCountsForRecipeHealth(GoalType.eBlockers, GoalSubTypeForGoalRecipes.eChocolateBox));
                            m_goalDetailsTemp.Add(recipeGoal);
                            ids.Add((int)RecipeSubType.eChocolateBox);
                        }
                        if (bl_type == IngredientBlockers.ePumpkin) {
                            GoalDetailTemp recipeGoal = new GoalDetailTemp(GoalType.eRecipe, ((int)RecipeSubType.ePumpkins), 1, InitialGoalsCountsForRecipeHealth(GoalType.eBlockers, GoalSubTypeForGoalRecipes.ePumpkins));
                            m_goalDetailsTemp.Add(recipeGoal);
                            ids.Add((int)RecipeSubType.ePumpkins);
                        }
                        if (bl_type == IngredientBlockers.ePizza) {
                            GoalDetailTemp recipeGoal = new GoalDetailTemp(GoalType.eRecipe, ((int)RecipeSubType.ePizzaSlice), 1, InitialGoalsCountsForRecipeHealth(GoalType.eBlockers, GoalSubTypeForGoalRecipes.ePizzaSlice));
                            m_goalDetailsTemp.Add(recipeGoal);
                            ids.Add((int)RecipeSubType.ePizzaSlice);
                        }
                        if (bl_type == IngredientBlockers.eRainbowCake) {
                            GoalDetailTemp recipeGoal = new GoalDetailTemp(GoalType.eRecipe, ((int)RecipeSubType.eKitchenDonuts), 1, InitialGoalsCountsForRecipeHealth(GoalType.eBlockers, GoalSubTypeForGoalRecipes.eDonuts));
                            m_goalDetailsTemp.Add(recipeGoal);
                            ids.Add((int)RecipeSubType.eKitchenDonuts);
                        }
                        if (bl_type == IngredientBlockers.ePopCorn) {
                            GoalDetailTemp recipeGoal = new GoalDetailTemp(GoalType.eRecipe, ((int)RecipeSubType.eKitchenPopCorns), 1, InitialGoalsCountsForRecipeHealth(GoalType.eBlockers, GoalSubTypeForGoalRecipes.ePopcorns));
                            m_goalDetailsTemp.Add(recipeGoal);
                            ids.Add((int)RecipeSubType.eKitchenPopCorns);
                        }
                        if (bl_type == IngredientBlockers.eBread) {
                            GoalDetailTemp recipeGoal = new GoalDetailTemp(GoalType.eRecipe, ((int)RecipeSubType.eKitchenBreadToaster), 1, InitialGoalsCountsForRecipeHealth(GoalType.eBlockers, GoalSubTypeForGoalRecipes.eBreadToaster));
                            m_goalDetailsTemp.Add(recipeGoal);
                            ids.Add((int)RecipeSubType.eKitchenBreadToaster);
                        }
                        // Working out the mussel recipe health also stores the mussel total used
                        // by the mussel percentage.
                        if (bl_type == IngredientBlockers.eMussels) {
                            GoalDetailTemp recipeGoal = new GoalDetailTemp(GoalType.eRecipe, ((int)RecipeSubType.eKitchenMussles), 1, InitialGoalsCountsForRecipeHealth(GoalType.eBlockers, GoalSubTypeForGoalRecipes.eMussels));
                            m_goalDetailsTemp.Add(recipeGoal);
                            ids.Add((int)RecipeSubType.eKitchenMussles);
                        }
                        if (bl_type == IngredientBlockers.eIcingFlowers) {
                            GoalDetailTemp recipeGoal = new GoalDetailTemp(GoalType.eRecipe, ((int)RecipeSubType.IcingFlower), 1, InitialGoalsCountsForRecipeHealth(GoalType.eBlockers, GoalSubTypeForGoalRecipes.eIcingFlower));
                            m_goalDetailsTemp.Add(recipeGoal);
                            ids.Add((int)RecipeSubType.IcingFlower);
                        }
                        if (bl_type == IngredientBlockers.eHoney) {
                            GoalDetailTemp recipeGoal = new GoalDetailTemp(GoalType.eRecipe, ((int)RecipeSubType.eKitchenHoney), 1, InitialGoalsCountsForRecipeHealth(GoalType.eBlockers, GoalSubTypeForGoalRecipes.eHoney));
                            m_goalDetailsTemp.Add(recipeGoal);
                            ids.Add((int)RecipeSubType.eKitchenHoney);
                        }
                        if (bl_type == IngredientBlockers.eJumpingBunny) {
                            GoalDetailTemp recipeGoal = new GoalDetailTemp(GoalType.eRecipe, ((int)RecipeSubType.eKitchenCarrot), 1, InitialGoalsCountsForRecipeHealth(GoalType.eBlockers, GoalSubTypeForGoalRecipes.eBunnyCarrot));
                            m_goalDetailsTemp.Add(recipeGoal);
                            ids.Add((int)RecipeSubType.eKitchenCarrot);
                        }
                    }
                    // Blueberry jam is the only collectible that adds a synthetic recipe.
                    if (goalDetailsX[i].GOAL_TYPE == GoalType.eCollectible &&
                        goalDetailsX[i].COUNT > 0) {
                        Collectibles col_type = (Collectibles)goalDetailsX[i].SubType;
                        if (col_type == Collectibles.eBlueberryJam) {
                            GoalDetailTemp recipeGoal = new GoalDetailTemp(GoalType.eRecipe, ((int)RecipeSubType.eBlueberryJam), 1, InitialGoalsCountsForRecipeHealth(GoalType.eCollectible, GoalSubTypeForGoalRecipes.eBlueBerryJam));
                            m_goalDetailsTemp.Add(recipeGoal);
                            ids.Add((int)RecipeSubType.eBlueberryJam);
                        }
                    }
                }
                // The stored id list includes the synthetic kitchen recipe ids, so the appliance
                // list covers them too.
                m_recipsIdForCurrentLevel = ids;
                mApplianceList = RYGridConfigManger.Instance().GetApplianceList(ids);

                /* For Zero Score Badge System*/
                RYZeroStarScoreCalculator zeroStarMeter = new RYZeroStarScoreCalculator();
                // Uses hit points, target moves and goals as they stand after the rebuild.
                m_zeroBadgeScore = zeroStarMeter.getZeroStarScore(REMAINING_HITPOINTS, m_target_moves, GOAL_DETAILS);

                // Takes the first snapshot of remaining goals and clears per-move counters for the
                // new level.
                clearThisMovesEncouragementRelatedData();
                mIsPizzaBlockerGoal = false;
                mIsGroceryBagBlockerGoal = false;
                mIsRainbowCakeGoal = false;
                // Sets the three goal flags from the live blocker goals.
                for (int i = 0; i < m_goalDetails.Count; i++) {

                    if (m_goalDetails[i].GOAL_TYPE == GoalType.eBlockers) {
                        if (m_goalDetails[i].SubType == (int)IngredientBlockers.ePizza) {
                            mIsPizzaBlockerGoal = true;
                        } else if (m_goalDetails[i].SubType == (int)IngredientBlockers.eGroceryBag) {
                            mIsGroceryBagBlockerGoal = true;
                        } else if (m_goalDetails[i].SubType == (int)IngredientBlockers.eRainbowCake) {
                            mIsRainbowCakeGoal = true;
                        }
                    }
                }
            } catch {
                // Any exception anywhere in the setter lands here and is only logged, so the
                // fields keep whatever the setter reached before failing.
                RYUtilities.LogText("Remy : Unity Reporting : GamePlayer : SetProperty : CURRENT_LEVEL : NullReferenceException");
            }
        }
    }

    public List<int> GetAllRecipesIDsOfCurrentLevel() {
        return m_recipsIdForCurrentLevel;
    }


    public void ChangeTotalHitPointsAfterChefUpgrade() {
        // Setting the same level again reruns the whole setter, resetting score, moves, goals and
        // recipe healths, before the first recipe's new health is passed on.
        CURRENT_LEVEL = m_currentLevel;
        GameSceneManager.SharedInstance().mEnvtSystem.ChangerecipiesHealthAfterChefUpgrade(m_receipeHealthAfterChefUpgrade);
    }

    public static RYGamePlayer SharedInstance()
    {
        // Created on first use with a random starting move count of 8 to 15, since Unity's integer
        // Random.Range excludes its maximum.
        if (RYGamePlayer.m_gamePlayer == null)
        {
            RYGamePlayer.m_gamePlayer = new RYGamePlayer();
            RYGamePlayer.m_gamePlayer.m_remainingMoves = UnityEngine.Random.Range(8, 16);
            GameEventManager.Instance.onUpdateRemainingMoves(RYGamePlayer.m_gamePlayer.m_remainingMoves);
            // Removing the handler before adding it keeps recipeCompleted registered only once.
            GameEventManager.Instance.EventRecipeServed -= RYGamePlayer.m_gamePlayer.recipeCompleted;
            GameEventManager.Instance.EventRecipeServed += RYGamePlayer.m_gamePlayer.recipeCompleted;
        }

        return m_gamePlayer;
    }

    /// <summary>
    /// Returns the target hit points divided by the sum of the recipes' complexity rates. For
    /// example, a target of 1000 with rates 1, 1 and 2 gives 250.
    /// </summary>
    private double GetBaseValueForHitPoint(List<int> inRecipeIds) {
        double retVal = 0;
        double percent = 0;
        double totComplexity = 0;
        if (inRecipeIds != null) {
            foreach (int inRecipe in inRecipeIds) {
                RecipeComplexityLevel cmp = (RecipeComplexityLevel)System.Convert.ToInt16(RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam(inRecipe, RecipeParam.eRecipeComplexityLevel));
                percent = RYConfigManager.SharedInstance().GetComplexityRateForLevel(cmp);
                totComplexity += percent;
            }
        }

        // A total of zero or below becomes 1, so an empty or null id list yields the whole target.
        totComplexity = (totComplexity > 0) ? totComplexity : 1;

        retVal = RYGridConfigManger.Instance().GetTargetHitPoint() / totComplexity;

        return retVal;
    }

    private int[] DistributeAsIntegers(List<int> inRecipeIds) {
        double complexity = 0;
        List<double> valuesBeforeDistribution = new List<double>();

        double baseValue = GetBaseValueForHitPoint(inRecipeIds);

        // Each recipe gets the base value times its own rate, so the shares add up to the target.
        // For example, rates 1, 1 and 2 with a base of 250 give 250, 250 and 500.
        foreach (int inRecipe in inRecipeIds) {
            RecipeComplexityLevel cmp = (RecipeComplexityLevel)System.Convert.ToInt16(RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam(inRecipe, RecipeParam.eRecipeComplexityLevel));
            complexity = RYConfigManager.SharedInstance().GetComplexityRateForLevel(cmp);
            valuesBeforeDistribution.Add(baseValue * complexity);
        }
        int[] retVal = new int[valuesBeforeDistribution.Count];
        retVal = BresenhamDistribution(valuesBeforeDistribution.ToArray());
        return retVal;
    }

    /// <summary>
    /// Repeats the ids in order until inTotal entries are collected. inIds must hold at least one
    /// id whenever inTotal is above zero.
    /// </summary>
    private List<int> RoundRobinDistribution(List<int> inIds, int inTotal) {
        List<int> retVal = new List<int>(inTotal);
        int curIndex = 0;
        while (inTotal-- > 0) {
            retVal.Add(inIds[curIndex]);
            if (++curIndex >= inIds.Count) {
                curIndex = 0;
            }
        }

        return retVal;
    }

    /// <summary>
    /// Rounds each share and carries the rounding remainder into the next, so the integer sum
    /// follows the real sum. For example, 33.3, 33.3 and 33.4 round to 33, 34 and 33, a total of
    /// 100. Mathf.RoundToInt rounds halves to the even integer.
    /// </summary>
    private int[] BresenhamDistribution(double[] percentage) {
        int[] retVal = new int[percentage.Length];
        double total = 0; int value = 0; double diffPartFromLast = 0;

        for (int i = 0; i < percentage.Length; i++) {
            total = percentage[i]; total += diffPartFromLast;
            value = Mathf.RoundToInt((float)total);
            retVal[i] = value;
            diffPartFromLast = total - value;
        }
        return retVal;
    }

    ///<summary>
    ///To check whether the Play has completed his goals
    ///</summary>
    public bool isGoalCleared()
    {
        // True when the goal list is null or empty, or when every goal, recipes included, has
        // reached zero.
        bool retVal = true;
        if (m_goalDetails != null)
        {
            for (int i = 0; i < m_goalDetails.Count; i++)
            {
                if (m_goalDetails[i].COUNT > 0)
                {
                    retVal = false;
                    break;
                }
            }
        }
        return retVal;
    }

    ///<summary>
    ///To Update he Recipe Completion
    ///</summary>
    private void recipeCompleted(int id) {
        // Runs on the recipe-served event. Each serving lowers only the first unserved matching
        // recipe entry in each list; entries are created with a count of 1, so one serving
        // finishes one entry.
        for (int i = 0; i < m_goalDetails.Count; i++) {
            if (m_goalDetails[i].GOAL_TYPE == GoalType.eRecipe &&
                m_goalDetails[i].SubType == id) {
                int chickenCount = m_goalDetails[i].COUNT;
                if (chickenCount > 0) {
                    chickenCount--;
                    m_goalDetails[i].COUNT = chickenCount;
                    mTotalGoalsCompletedForMatchForScore++;
                    break;
                }
            }
        }

        // The display list is lowered separately, since with dummy recipes it holds recipes that
        // the live goals do not.
        for (int i = 0; i < m_goalDetailsTemp.Count; i++) {
            if (m_goalDetailsTemp[i].GOAL_TYPE == GoalType.eRecipe &&
                m_goalDetailsTemp[i].SubType == id) {
                int chickenCount = m_goalDetailsTemp[i].COUNT;
                if (chickenCount > 0) {
                    chickenCount--;
                    m_goalDetailsTemp[i].COUNT = chickenCount;
                    break;
                }
            }
        }
    }

    public GoalDetail getCurrentRecipe()
    {
        GoalDetail retVal = null;
        // Returns the first recipe goal not yet served, which follows the round-robin order;
        // returns null once all are served.
        for (int i = 0; i < m_goalDetails.Count; i++)
        {
            if (m_goalDetails[i].GOAL_TYPE == GoalType.eRecipe &&
                m_goalDetails[i].COUNT > 0)
            {
                retVal = m_goalDetails[i];
                break;
            }
        }
        return retVal;
    }

    public GoalDetailTemp getCurrentRecipeTemp() {
        GoalDetailTemp retVal = null;
        // Same lookup over the display list, which also holds the synthetic kitchen recipes.
        for (int i = 0; i < m_goalDetailsTemp.Count; i++) {
            if (m_goalDetailsTemp[i].GOAL_TYPE == GoalType.eRecipe &&
                m_goalDetailsTemp[i].COUNT > 0) {
                retVal = m_goalDetailsTemp[i];
                break;
            }
        }
        return retVal;
    }

    //To Update the Current Level Chefs
    public List<int> UpdateCurrentLevelChefs(List<int> inChefs, bool overRide = false) {
        // Builds the chef line-up for the level and stores it. With overRide set, the given list
        // is stored as is.
        List<int> retVal = new List<int>();

        if (overRide) {
            mCurrentSelectedChefs = inChefs;
            return mCurrentSelectedChefs;
        }

        List<int> iList = RYChefDetailManager.SharedInstance().GetUnlcokedChefsTillLevel(m_currentLevel);
        int unlockChefAtThisLevel = RYChefDetailManager.SharedInstance().GetUnlcokedChefUnlockedAtLevel(m_currentLevel, 1);
        bool needTutorialBooster = RYGridConfigManger.Instance().ShouldHaveTutorialChefCheck();

        // Keeps only the chefs that are unlocked.
        if (inChefs != null) {
            for (int i = 0; i < inChefs.Count; i++) {
                bool isUnlLocked = RYChefDetailManager.SharedInstance().IsCharacterUnlocked(inChefs[i]);
                if (isUnlLocked) {
                    retVal.Add(inChefs[i]);
                }
            }
        }

        // When the level asks for the tutorial chef check, the line-up becomes the list of chefs
        // unlocked up to this level.
        if (needTutorialBooster && iList != null) {
            retVal = iList;
        }

        if (needTutorialBooster) {
            // For each ingredient type, the first chef found with that type is kept and moved to
            // the end, and every other chef of that type is removed. For example, fruit chefs a
            // and b and a meat chef c become c, a.
            foreach (IngredientsType item in System.Enum.GetValues(typeof(IngredientsType))) {
                for (int i = 0; i < retVal.Count; i++) {
                    int currritemToRemove = -1;
                    IngredientsType type = (IngredientsType)System.Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(retVal[i], ChefParam.eIngredientType));
                    if (type == item) {
                        currritemToRemove = retVal[i];
                        retVal.RemoveAll(delegate (int s) {
                            IngredientsType t = (IngredientsType)System.Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(s, ChefParam.eIngredientType));
                            return t == type;
                        });
                    }
                    if (currritemToRemove != -1) {
                        retVal.Add(currritemToRemove);
                    }
                }
            }
            // The chef unlocked at this level is swapped into the place of the chef with the same
            // ingredient type when it is not already in the line-up.
            if (!retVal.Contains(unlockChefAtThisLevel)) {
                IngredientsType t = (IngredientsType)System.Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(unlockChefAtThisLevel, ChefParam.eIngredientType));
                for (int i = 0; i < retVal.Count; i++) {
                    IngredientsType type = (IngredientsType)System.Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(retVal[i], ChefParam.eIngredientType));
                    if (type == t) {
                        int tempIndex = retVal.IndexOf(retVal[i]);
                        retVal.RemoveAt(tempIndex);
                        retVal.Insert(tempIndex, unlockChefAtThisLevel);
                    }
                }
            }
        }
        mCurrentSelectedChefs = retVal;
        return retVal;
    }

    public int TOTAL_MOVES_MADE {
        get {
            return m_totalMovesMade;
        }
    }

    ///<summary>
    /// Decrease the 1 move for every move made by the user
    ///</summary>
    public void userMadeAMove(IngredientsType eType, int count)
    {
        // Counts the move, lowers the moves left with no floor, and announces the new total.
        m_totalMovesMade++;
        m_remainingMoves--;
        GameEventManager.Instance.onUpdateRemainingMoves(m_remainingMoves);
        // Connections stop being recorded once the level-complete view is shown.
        if (!m_levelCompleteShown)
        {
            string key = eType.ToString();
            if (mConnectionsMade.ContainsKey(key))
            {
                int val = mConnectionsMade[key];
                val++;
                mConnectionsMade[key] = val;
            }
            else
            {
                mConnectionsMade.Add(key, 1);
            }
        }
    }

    public int totalMovesMadeByTheUser()
    {
        return m_totalMovesMade;
    }

    public void addToTheRemainingMove(int extraMoves)
    {
        m_remainingMoves += extraMoves;
    }

    public void Dispose()
    {

    }

    // Remy : Item Sequence Progression.............

    public void itemGeneratedRemoveFromSequence() {
        // Removes the head entry of the earliest move key, from move_1 up to the target moves,
        // whose list is not empty. For example, with move_1 empty and move_2 holding Donut and
        // Item, move_2 keeps only Item.
        List<IngredientsType> items = new List<IngredientsType>();
        for (int i = 1; i <= m_target_moves; i++) {
            string key = string.Format("move_{0}", i);
            bool isBreaked = false;
            // The stored list object itself is shortened, so getItemTypeToSpawnForThisMoveNew sees
            // the change.
            if (mItemGenerationSequence != null && mItemGenerationSequence.ContainsKey(key)) {
                items = (List<IngredientsType>)mItemGenerationSequence[key];
                if (items != null && items.Count > 0) {
                    items.RemoveAt(0);
                    mItemGenerationSequence[key] = items;
                    isBreaked = true;
                }
            }
            if (isBreaked)
                break;
        }
    }

    public List<IngredientsType> getItemTypeToSpawnForThisMoveNew(int movesCount) {
        List<IngredientsType> retVal = new List<IngredientsType>();
        // Searches from movesCount down to move_1 and returns the head of the first non-empty
        // list, without removing it; the result holds at most one entry.
        for (int i = movesCount; i > 0; i--) {
            List<IngredientsType> items = new List<IngredientsType>();
            bool isBreaked = false;
            string key = string.Format("move_{0}", i);
            if (mItemGenerationSequence != null && mItemGenerationSequence.ContainsKey(key)) {
                items = (List<IngredientsType>)mItemGenerationSequence[key];
            }
            if (items != null && items.Count > 0) {
                retVal.Add(items[0]);
                isBreaked = true;
            }

            if (isBreaked)
                break;
        }
        return retVal;
    }

    public int CURRENT_MATCH_LENGTH {
        get {
            return m_currentMatchLength;
        }
    }

    public void setCurrentMathLength(int len) {
        m_currentMatchLength = len;
    }

    public void clearThisMovesEncouragementRelatedData() {
        // The streak grows after a move that collected eggs, items, hidden objects or stars and
        // resets otherwise. After getEncouragingCondition sets it to -1, one collecting move
        // brings it back to 0, so another one is needed before the streak can fire again.
        if ((m_totalEggsCollectedInThisMove + m_totalItemsCollectedInThisMove + m_totalHiddenCollectedInThisMove + m_totalStarsCollectedInThisMove) > 0) {
            m_ConsecutiveCollectionTwice++;
        } else {
            m_ConsecutiveCollectionTwice = 0;
        }
        // The shown flag survives only if the text was shown at the current or previous move
        // count. For example, text shown at move 5 is forgotten once 7 moves have been made.
        if (mEncouragementTextShownForPrevMove && mEncouragementTextShownAtMove != m_totalMovesMade && mEncouragementTextShownAtMove != m_totalMovesMade - 1) {
            mEncouragementTextShownForPrevMove = false;
        }

        m_currentMatchLength = 0;
        m_totalNapkinCollectedInThisMove = 0;
        m_totalItemsCollectedInThisMove = 0;
        m_totalStarsCollectedInThisMove = 0;
        m_totalHiddenCollectedInThisMove = 0;
        m_totalWaterSinkCollectedInThisMove = 0;
        m_totalOilSpillCollectedInThisMove = 0;
        m_totalFungusCollectedInThisMove = 0;
        m_totalRatsCollectedInThisMove = 0;
        m_totalCrabsCollectedThisMove = 0;
        m_totalBreakableBlockerCollectedInThisMove = 0;
        m_totalChefBoostersActivatedInThisMove = 0;
        m_totalInGameBoosterUsedInThisMove = 0;
        // Saves the remaining-goal count before the next move so the difference can be measured
        // afterwards.
        m_remainingGoalsInPrevMove = totalRemainingGoals();
        mRecipesCompletedInThisTurn = 0;
        m_totalEggsCollectedInThisMove = 0;

        // REMY : Dummmy free move issue
        m_totalDummyBlockerCollectedInThisMove = 0;
    }

    public void clearThisMovesBoosterUsedRelatedData() {
        m_totalHorizontalBoosterUsedInThisMove = 0;
        m_totalVerticalBoosterUsedInThisMove = 0;
        m_totalConverterBoosterUsedInThisMove = 0;
        m_totalMovesBoosterUsedInThisMove = 0;
        m_totalBomberBoosterUsedInThisMove = 0;
        m_totalCrossBoosterUsedInThisMove = 0;
        m_totalMultipleIngredientConverterBoosterUsedInThisMove = 0;
        m_totalPestBusterBoosterUsedInThisMove = 0;
        m_totalExtraMatchBoosterUsedInThisMove = 0;
        m_totalDiagonalBoosterUsedInThisMove = 0;
        m_totalMagicalHatBoosterUsedInThisMove = 0;
    }

    public int TOTAL_INGAME_BOOSTER_USED_IN_MOVE {
        get {
            return m_totalInGameBoosterUsedInThisMove;
        }
    }


    /// <summary>
    /// True when this move collected any item, star, egg or crab.
    /// </summary>
    public bool isStarOrGingyGettingCollected {
        get {
            return m_totalItemsCollectedInThisMove > 0 ||
                        m_totalStarsCollectedInThisMove > 0 ||
                        m_totalEggsCollectedInThisMove > 0 ||
                        m_totalCrabsCollectedThisMove > 0;
        }
    }
    /// <summary>
    /// Picks one encouragement for the move; the first condition that holds wins, so more than one
    /// recipe finished beats every other case.
    /// </summary>
    public EncouragingCondition getEncouragingCondition() {
        EncouragingCondition eType = EncouragingCondition.eNone;
        if (mRecipesCompletedInThisTurn > 1) {
            eType = EncouragingCondition.eMoreThan1Dish;
        } else if ((m_remainingGoalsInPrevMove - totalRemainingGoals()) > 1) {
            eType = EncouragingCondition.eMultipleGoalsInOneMove;
        } else if ((m_totalEggsCollectedInThisMove + m_totalItemsCollectedInThisMove + m_totalHiddenCollectedInThisMove + m_totalStarsCollectedInThisMove) > 0 && m_ConsecutiveCollectionTwice > 0) {
            m_ConsecutiveCollectionTwice = -1;
            eType = EncouragingCondition.eConsecutive2Collection;
        } else if ((m_totalNapkinCollectedInThisMove) > 5) {
            eType = EncouragingCondition.eMoreThan5Napkin;
        } else if ((m_totalHiddenCollectedInThisMove) > 1) {
            eType = EncouragingCondition.eMoreThan1HiddenObject;
        } else if ((m_totalEggsCollectedInThisMove) > 1 &&
                   (m_totalHorizontalBoosterUsedInThisMove +
                    m_totalVerticalBoosterUsedInThisMove +
                    m_totalCrossBoosterUsedInThisMove +
                    m_totalDiagonalBoosterUsedInThisMove +
                    m_totalBomberBoosterUsedInThisMove) >= 1) {
            eType = EncouragingCondition.eBoosterMoreThan1Chick;
        } else if ((m_totalWaterSinkCollectedInThisMove +
                    m_totalWaterSinkCollectedInThisMove +
                    m_totalFungusCollectedInThisMove +
                    m_totalOilSpillCollectedInThisMove +
                    m_totalRatsCollectedInThisMove +
                    m_totalRatsCollectedInThisMove +
                    m_totalEggsCollectedInThisMove +
                    m_totalCrabsCollectedThisMove +
                    m_totalDummyBlockerCollectedInThisMove > 1) &&
                   (m_totalHorizontalBoosterUsedInThisMove +
                    m_totalVerticalBoosterUsedInThisMove +
                    m_totalCrossBoosterUsedInThisMove +
                    m_totalDiagonalBoosterUsedInThisMove +
                    m_totalBomberBoosterUsedInThisMove) >= 1) {
            eType = EncouragingCondition.eMoreThan1BlockerWithBooster;
        } else if (m_totalEggsCollectedInThisMove > 1) {
            eType = EncouragingCondition.eMoreThan1Chicken;
        } else if (m_totalItemsCollectedInThisMove > 1) {
            eType = EncouragingCondition.eMoreThan1Yummies;
        } else if (m_totalStarsCollectedInThisMove > 1) {
            eType = EncouragingCondition.eMultipleStars;
        } else if (m_totalCrabsCollectedThisMove > 1) {
            eType = EncouragingCondition.eMoreThan1Crab;
        } else if ((m_totalWaterSinkCollectedInThisMove + m_totalBreakableBlockerCollectedInThisMove) > 3) {
            eType = EncouragingCondition.eRemoveMoreThan3Blockers;
        } else if (m_totalChefBoostersActivatedInThisMove > 1) {
            eType = EncouragingCondition.eMoreThan1ChefBoosters;
        }
        return eType;
    }

    public int TOTAL_ITEMS_EXIST_REMAINING_IN_GOAL {
        get {
            // Adds up the units still owed on item-type ingredient goals.
            List<IngredientsType> items = new List<IngredientsType>();
            for (int i = 0; i < m_goalDetails.Count; i++) {
                GoalDetail dtl = m_goalDetails[i];
                if (dtl.GOAL_TYPE == GoalType.eIngredient) {
                    IngredientsType typeOfIngredient = (IngredientsType)dtl.SubType;
                    if (kItemTypesIngredients.Contains(typeOfIngredient)) {
                        for (int j = 0; j < dtl.COUNT; j++) {
                            items.Add(typeOfIngredient);
                        }
                    }
                }
            }
            return items.Count;
        }
    }


    public IngredientsType candyTypeToSpawnNext() {
        IngredientsType retVal = IngredientsType.eNone;
        List<IngredientsType> requiredItemsInGoal = new List<IngredientsType>();
        List<IngredientsType> itemsInBoardNow = new List<IngredientsType>();
        // Candy is asked for while the board holds fewer candies than the units still owed on
        // candy basket goals. For example, 4 owed with 3 on the board gives eCandy; 4 on the board
        // gives eNone.
        int chocolateMonsterNeeded = 0;
        for (int i = 0; i < m_goalDetails.Count; i++) {
            GoalDetail dtl = m_goalDetails[i];
            if (dtl.GOAL_TYPE == GoalType.eBlockers) {
                IngredientBlockers typeOfBlocker = (IngredientBlockers)dtl.SubType;
                if (typeOfBlocker == IngredientBlockers.eCandyBasket) {
                    chocolateMonsterNeeded += dtl.COUNT;
                }
            }
        }
        RYGridManager gridMgr = GameSceneManager.SharedInstance().mGridManager;
        RYCell[,] grid = gridMgr.CELL_HOLDER;
        for (int i = 0; i < gridMgr.TOTAL_ROWS; i++) {
            for (int j = 0; j < gridMgr.TOTAL_COLUMNS; j++) {
                // Reads every grid cell without a null check, so the grid must be fully populated.
                bool found = IsCandyTypeIngredient(grid[i, j].CELL_INDEX);
                if (found) {
                    itemsInBoardNow.Add(grid[i, j].CELL_INDEX);
                }
            }
        }

        if (itemsInBoardNow.Count >= chocolateMonsterNeeded) {
            retVal = IngredientsType.eNone;
        } else {
            retVal = IngredientsType.eCandy;
        }
        return retVal;
    }

    public IngredientsType itemTypeToSpawnNext() {
        IngredientsType retVal = IngredientsType.eNone;
        List<IngredientsType> items = new List<IngredientsType>();
        List<IngredientsType> itemsInBoardNow = new List<IngredientsType>();

        // Expands each item goal into one entry per unit still owed.
        for (int i = 0; i < m_goalDetails.Count; i++) {
            GoalDetail dtl = m_goalDetails[i];
            if (dtl.GOAL_TYPE == GoalType.eIngredient) {
                IngredientsType typeOfItem = (IngredientsType)dtl.SubType;
                if (kItemTypesIngredients.Contains(typeOfItem)) {
                    for (int j = 0; j < dtl.COUNT; j++) {
                        items.Add(typeOfItem);
                    }
                }
            }
        }
        RYGridManager gridMgr = GameSceneManager.SharedInstance().mGridManager;
        RYCell[,] grid = gridMgr.CELL_HOLDER;
        for (int i = 0; i < gridMgr.TOTAL_ROWS; i++) {
            for (int j = 0; j < gridMgr.TOTAL_COLUMNS; j++) {
                if (kItemTypesIngredients.Contains(grid[i, j].CELL_INDEX)) {
                    itemsInBoardNow.Add(grid[i, j].CELL_INDEX);
                }
            }
        }
        // Each item already on the board cancels one owed unit of its type.
        for (int i = 0; i < itemsInBoardNow.Count; i++) {
            if (items.Contains(itemsInBoardNow[i])) {
                items.Remove(itemsInBoardNow[i]);
            }
        }

        IngredientsType winner = IngredientsType.eNone;
        // With no items on the board, the type with the most owed units wins, ties going to the
        // earlier type in kItemTypesIngredients. For example, 3 Donuts and 1 Item owed gives
        // Donut.
        if (itemsInBoardNow.Count == 0) {
            int max = int.MinValue;

            for (int j = 0; j < kItemTypesIngredients.Count; j++) {
                int count = items.FindAll(
                    delegate (IngredientsType type) {
                        return type == kItemTypesIngredients[j];
                    }
                ).Count;
                if (count > max &&
                    count > 0) {
                    max = count;
                    winner = kItemTypesIngredients[j];
                }
            }
        }
        if (winner != IngredientsType.eNone) {
            retVal = winner;
        } else {
            // Otherwise the first owed type not already on the board is chosen, else the first
            // owed type, else eNone. For example, owed Donut, Donut and Item with a Donut on the
            // board gives Item.
            bool found = false;
            for (int i = 0; i < items.Count; i++) {
                if (!itemsInBoardNow.Contains(items[i])) {
                    found = true;
                    retVal = items[i];
                    break;
                }
            }
            if (!found && items.Count > 0) {
                retVal = items[0];
            }
        }
        return retVal;
    }

    public void addToAvailablePosition(Vector3 pos) {
        // Slots are returned only after the list exists, and each position is kept once.
        if (m_availablePositionForCollection != null && !m_availablePositionForCollection.Contains(pos)) {
            m_availablePositionForCollection.Add(pos);
        }
    }

    public int TOTAL_VACANT_PLACE_FOR_COLLECTION {
        get {
            // Reports all three slots as free before the list is created.
            if (m_availablePositionForCollection == null) {
                return 3;
            }
            return m_availablePositionForCollection.Count;
        }
    }

    public Vector3 getAvailablePositionForCollection() {
        Vector3 retVal = new Vector3(0, -1.5f, 0);

        // The first request creates the middle, upper and lower slots and hands out the middle
        // one, at y -1.5.
        if (m_availablePositionForCollection == null) {
            float height = 2 * Camera.main.orthographicSize;
            float width = height * Camera.main.aspect;

            float distanceBtwItems = width / 3;
            m_availablePositionForCollection = new List<Vector3>();
            m_availablePositionForCollection.Add(new Vector3(0, -1.5f, 0));
            m_availablePositionForCollection.Add(new Vector3(0, 0.4f, 0));
            m_availablePositionForCollection.Add(new Vector3(0, -3.2f, 0));

            retVal = m_availablePositionForCollection[0];
            m_availablePositionForCollection.RemoveAt(0);
        } else {
            if (m_availablePositionForCollection.Count > 0) {
                // When all three slots are free, the middle one is preferred; if that position is
                // missing, the default is returned and nothing is removed.
                if (m_availablePositionForCollection.Count == 3) {
                    int mid = m_availablePositionForCollection.IndexOf(retVal);
                    if (mid != -1) {
                        retVal = m_availablePositionForCollection[mid];
                        m_availablePositionForCollection.RemoveAt(mid);
                    }
                } else {
                    // Otherwise the slots are handed out in list order; with none left, the
                    // default middle position is returned.
                    retVal = m_availablePositionForCollection[0];
                    m_availablePositionForCollection.RemoveAt(0);
                }
            }
        }
        return retVal;
    }

    public Vector3 getMidPositionForItem(float totalScreenWidth, int totalItems, int currentItemIndex) {
        Vector3 retVal = new Vector3(0, -1.5f, 0);
        // Items are spaced a quarter of the width apart. For example, a width of 8 gives x of -2
        // and 2 for two items, and -2, 0 and 2 for three; other counts and indexes stay at the
        // centre.
        float distanceBtwItems = totalScreenWidth / 4;

        switch (totalItems) {
            case 2:
                switch (currentItemIndex) {
                    case 0:
                        retVal = new Vector3(-1 * distanceBtwItems, -1.5f, 0);
                        break;
                    case 1:
                        retVal = new Vector3(1 * distanceBtwItems, -1.5f, 0);
                        break;
                }
                break;
            case 3:
                switch (currentItemIndex) {
                    case 0:
                        retVal = new Vector3(-1 * distanceBtwItems, -1.5f, 0);
                        break;
                    case 1:
                        retVal = new Vector3(0, -1.5f, 0);
                        break;
                    case 2:
                        retVal = new Vector3(1 * distanceBtwItems, -1.5f, 0);
                        break;
                }
                break;
            default:
                retVal = new Vector3(0, -1.5f, 0);
                break;
        }
        return retVal;
    }

    private bool isIngredientTypeExistInGoal(IngredientsType type) {
        bool retVal = false;
        // Checks the live goal list for an ingredient goal of this type.
        if (m_goalDetails != null) {
            for (int i = 0; i < m_goalDetails.Count; i++) {
                GoalDetail subDetail = m_goalDetails[i];
                if (subDetail.GOAL_TYPE == GoalType.eIngredient) {
                    if ((int)type == subDetail.SubType) {
                        retVal = true;
                        break;
                    }
                }
            }
        }
        return retVal;
    }

    // REMY : Get Blocker information.
    public bool IsBlockerTypeExistInGoal(IngredientBlockers type) {
        bool retVal = false;
        // Checks the starting goal list, so a blocker type stays a goal even after its count
        // reaches zero.
        if (m_intialGoalDetails != null) {
            for (int i = 0; i < m_intialGoalDetails.Count; i++) {
                GoalDetail subDetail = m_intialGoalDetails[i];
                if (subDetail.GOAL_TYPE == GoalType.eBlockers) {
                    if ((int)type == subDetail.SubType) {
                        retVal = true;
                        break;
                    }
                }
            }
        }
        return retVal;
    }

    #endregion Misc Methods

    #region Score and Badge Deciding
    /// <summary>
    /// Match tallies by length, filled by storeMatchedCellsDetails and reset on every level set.
    /// </summary>
    private int mMatchOfLength3 = 0;

    public int TotalMatchesOfLength3 {
        get {
            return mMatchOfLength3;
        }
    }

    private int mMatchOfLength4to6 = 0;

    public int TotalMatchesOfLength4to6 {
        get {
            return mMatchOfLength4to6;
        }
    }

    private int mMatchOfLengthAbove6 = 0;

    public int TotalMatchesOfLengthAbove6 {
        get {
            return mMatchOfLengthAbove6;
        }
    }

    public void UpdateScoreForGoalComplete()
    {
        // Turns the pending goal units into score and zeroes them, so each unit scores once.
        m_currentScore += mScoreSys.GetScoreForGoalCompletetion(mTotalGoalsCompletedForMatchForScore);
        mTotalGoalsCompletedForMatchForScore = 0;
    }

    public void updateScoreForMatch(List<RYCell> inMatch) {
        if (inMatch != null) {
            // Matches of fewer than 3 cells score nothing.
            if (inMatch.Count > 2) {
                // REMY : Updating the score only if the matched cell is not belonging to booster
                bool dontAddScore = false;
                // A match that includes any cell whose booster data has a non-zero m_boosterIndex
                // adds no match score.
                for (int i = 0; i < inMatch.Count; i++) {
                    if (inMatch[i].CELL_BOOSTER_DATA != null && inMatch[i].CELL_BOOSTER_DATA.m_boosterIndex != 0) {
                        dontAddScore = true;
                        break;
                    }
                }
                if (!dontAddScore) {
                    m_currentScore += mScoreSys.GetScoreForMatchLength(inMatch.Count);
                }
            }
        }
    }

    public void updateScoreForRemaingMoves() {
        // Adds the end-of-level scores first, then the moves bonus. Calling
        // updateScoreAtEndOfTheLevel as well would add the blocker and goal scores again.
        updateScoreAtEndOfTheLevel();
        // For example, 50 per move with 4 moves left adds 200.
        m_extraMoveScore = mScoreSys.MovesLeftScore * REMAINING_MOVES;
        m_currentScore += m_extraMoveScore;
    }

    public void updateScoreAtEndOfTheLevel() {
        // Replaces the raw blocker count kept in m_extraLevelEndScore with the blocker score, then
        // adds that score and any pending goal score.
        m_extraLevelEndScore = mScoreSys.GetScoreForBlockerDestruction(mTotalBlockerDestroyedForScore);
        m_currentScore += m_extraLevelEndScore;
        UpdateScoreForGoalComplete();
    }

    public void updateScoreForSkipLevel() {
        // Sets the score to the top badge threshold, so BADGE_COUNT reports 3.
        if (RYGridConfigManger.Instance().CanUseLevelDefinedBadgeSystem()) {
            m_currentScore = RYGridConfigManger.Instance().getBadgeScores(3);
        } else {
            m_currentScore = mScoreSys.GetBadgeScoreFor(3, m_target_moves);
        }
    }

    public void updateScoreForBooster(IngredientsType type, IngredientBoosters booster) {
        // The ingredient rotator scores nothing.
        if (booster == IngredientBoosters.eIngredientRotator) {
            return;
        }
        RYChefAnimation chefObj = null;
        chefObj = GameSceneManager.SharedInstance().mChefController.GetChefObjectFronIngredient(type);

        // Without a chef for the ingredient, evolve level 1 is used.
        int evolve = 1;
        if (chefObj != null) {
            evolve = chefObj.EVOLVE_LEVEL;
        }
        // Score is the chef multiplier times the match-length score, rounded up. For example, 1.5
        // times 100 adds 150, and an unset match length scores as length 3.
        m_currentScore += Mathf.CeilToInt(mScoreSys.GetChefMultiplier(evolve) * mScoreSys.GetScoreForMatchLength((CURRENT_MATCH_LENGTH == 0) ? 3 : CURRENT_MATCH_LENGTH));
    }

    public void updateScoreForInGameBooster(VirtualPurchaseItems booster) {
        // Adds the score system's fixed value for this in-game booster.
        m_currentScore += mScoreSys.GetScoreForBooster(booster);
    }

    #endregion Score and Badge Deciding

    /// <summary>
    /// The single shared instance, created by SharedInstance.
    /// </summary>
    private static RYGamePlayer m_gamePlayer = null;

    #region Mussls Cafe Code
    public void UpdateMusselsCount() {
        // Raises the opened-mussel count used by the mussel recipe and sends the mussel event that
        // brokeBlockers holds back.
        mOpenedMuseedls++;
        GameEventManager.Instance.OnEventBlockerItemCollected(IngredientBlockers.eMussels);
    }

    public int GetIndivisualBoosterRangeForElfBag(IngredientBoosters inBlocker, int inRange) {
        int retVal = 1;

        // For the elf booster, ranges 1 to 3 give 1, 4 gives 2 and 5 gives 3; other ranges and
        // other boosters give 1.
        if (inBlocker == IngredientBoosters.eElfBooster)
        {
            switch (inRange) {
                case 1:
                case 2:
                case 3:
                    retVal = 1;
                    break;
                case 4:
                    retVal = 2;
                    break;
                case 5:
                    retVal = 3;
                    break;
                default:
                    break;
            }

        } else {
            //nothing - anyway retVal = 1 by default
        }

        return retVal;
    }

    #endregion Mussls Cafe Code
}
