/*
 * Spawns large blocker objects from a per-cell layout and answers lookups over them.
 * createLargeBlockerLayout calls createLargeBlockerObject for each cell that has details. Details
 * whose UNIQUE_ID is already spawned are skipped, so cells sharing an ID produce one object,
 * placed from the first such cell in row-major order. mLargeBlockerObjects stays null until the
 * first blocker exists, and every query treats null as no blockers.
 */
using System.Collections.Generic;
using UnityEngine;

public class RYGridLargeBlockerManager : MonoBehaviour
{
    [SerializeField]
    private GameObject pLargeBlockerPrefab;
    /// <summary>
    /// Null before any blocker is created; CurrentLargeBlockerLayout hands out this same reference.
    /// </summary>
    private List<RYLargeBlocker> mLargeBlockerObjects;

    private int mTotalRows;
    private int mTotalColumns;


    /// <summary>
    /// True when the list is null, empty, or every blocker reports ANIMATION_COMPLETED; the scan
    /// stops at the first incomplete one.
    /// </summary>
    public bool allLargeBlockerCellsAnimationCompleted()
    {
        bool completed = true;
        if (mLargeBlockerObjects != null)
        {
            for (int i = 0; i < mLargeBlockerObjects.Count; i++)
            {
                if (!mLargeBlockerObjects[i].ANIMATION_COMPLETED)
                {
                    completed = false;
                    break;
                }
            }
        }
        return completed;
    }

    /// <summary>
    /// Drops earlier references by nulling the list. With a null cellLayout nothing is created, and
    /// cells with null details are skipped.
    /// </summary>
    public void createLargeBlockerLayout(RYCell[,] cells, RYLargeBlockerDetails[,] cellLayout, int rowCount,
                                            int columnCount, float startx, float starty, float baseHeight)
    {
        mTotalRows = rowCount;
        mTotalColumns = columnCount;
        mLargeBlockerObjects = null;

        for (int i = 0; i < rowCount; i++)
        {
            for (int j = 0; j < columnCount; j++)
            {

                if (cellLayout != null)
                {
                    RYLargeBlockerDetails details = cellLayout[i, j];
                    if (details != null)
                    {
                        // Column pitch is baseHeight * 1.1098901 and row pitch is baseHeight. With
                        // baseHeight 1, cell (1, 3) maps to (startx + 3.33, starty - 1) before
                        // getFinalPosition shifts it.
                        Vector3 position = new Vector3(startx + (baseHeight + baseHeight * 11.098901f/ 100f) * j, starty - baseHeight * 1f * i);
                        createLargeBlockerObject(details, position, baseHeight);

                    }
                }
            }
        }
    }

    /// <summary>
    /// Most listed types shift half a width right and half a height down. eJamJarStack depends on
    /// its size: eTwoThree shifts a full width right, eThreeTwo a full height down, and other sizes
    /// use the half shifts. From (0,0) with width 1.11 and height 1, eTwoThree gives (1.11, -0.5).
    /// Unlisted types stay at the cell position.
    /// </summary>
    Vector3 getFinalPosition(Remy.IngredientBlockers type, Remy.LargeBlockerSize blckSize, Vector3 intialPos, float width, float height)
    {
        Vector3 finalPosition = intialPos;
        switch (type)
        {
            case Remy.IngredientBlockers.ePizza:
                finalPosition.y -= height / 2f;
                finalPosition.x += width / 2f;
                break;
            case Remy.IngredientBlockers.eRainbowCake:
                finalPosition.y -= height / 2f;
                finalPosition.x += width / 2f;
                break;
            case Remy.IngredientBlockers.eEssenceBottle:
                finalPosition.y -= height / 2f;
                finalPosition.x += width / 2f;
                break;
            case Remy.IngredientBlockers.eJamJarStack:
                switch (blckSize)
                {
                    case Remy.LargeBlockerSize.eTwoTwo:
                        finalPosition.y -= height / 2f;
                        finalPosition.x += width / 2f;
                        break;
                    case Remy.LargeBlockerSize.eTwoThree:
                        finalPosition.y -= height / 2f;
                        finalPosition.x += width;
                        break;
                    case Remy.LargeBlockerSize.eThreeTwo:
                        finalPosition.y -= height;
                        finalPosition.x += width / 2f;
                        break;
                    default:
                        finalPosition.y -= height / 2f;
                        finalPosition.x += width / 2f;
                        break;
                }
                break;
            case Remy.IngredientBlockers.eGroceryBag:
                finalPosition.y -= height / 2f;
                finalPosition.x += width / 2f;
                break;
            case Remy.IngredientBlockers.eJamJarQueue:
                finalPosition.y -= height / 2f;
                finalPosition.x += width / 2f;
                break;
            case Remy.IngredientBlockers.eIcingFlowers:
                finalPosition.y -= height / 2f;
                finalPosition.x += width / 2f;
                break;
        }
        return finalPosition;
    }

    /// <summary>
    /// Sets the destruction flag on every spawned blocker; does nothing when none exist.
    /// </summary>
    public void setBlockerDestructionForAllBlockers(bool val)
    {
        if (mLargeBlockerObjects != null)
        {
            for (int i = 0; i < mLargeBlockerObjects.Count; i++)
            {
                mLargeBlockerObjects[i].ENABLE_BLOCKER_DESTRUCTION = val;
            }
        }
    }

    /// <summary>
    /// Returns the first blocker with the matching UNIQUE_ID, or null.
    /// </summary>
    public RYLargeBlocker getLargeBlockerObjectOfID(int id)
    {
        RYLargeBlocker largeBlocker = null;
        if (mLargeBlockerObjects != null)
        {
            for (int i = 0; i < mLargeBlockerObjects.Count; i++)
            {
                if (mLargeBlockerObjects[i].UNIQUE_ID == id)
                {
                    largeBlocker = mLargeBlockerObjects[i];
                    break;
                }
            }
        }
        return largeBlocker;
    }

    void createLargeBlockerObject(RYLargeBlockerDetails details, Vector3 initialPosition, float baseHeight)
    {
        // Cell footprint passed to initialize: the same width and height that getFinalPosition
        // uses.
        Vector2 resize = new Vector2(baseHeight * 1.1098901f, baseHeight);
        bool exist = false;
        if (mLargeBlockerObjects != null)
        {
            for (int i = 0; i < mLargeBlockerObjects.Count; i++)
            {
                if (mLargeBlockerObjects[i].UNIQUE_ID == details.UNIQUE_ID)
                {
                    exist = true;
                    break;
                }
            }
        }
        if (!exist)
        {
            Remy.IngredientBlockers type = details.ID;
            GameObject gameObject = ((GameObject)GameObject.Instantiate(pLargeBlockerPrefab, getFinalPosition(details.ID, details.BLOCKER_SIZE, initialPosition, baseHeight * 1.1098901f, baseHeight), Quaternion.identity));
            // Multiplies the prefab's own scale: 1.8 when RYUtilities.IsDeviceIPhoneX returns
            // true, otherwise 2.0, so a unit-scale prefab ends at 1.8 or 2.
            gameObject.transform.localScale = (RYUtilities.IsDeviceIPhoneX() ? 1.8f : 2.0f) * (gameObject.transform.localScale);
            gameObject.GetComponent<RYLargeBlocker>().initialize(details, resize);

            if (mLargeBlockerObjects == null)
            {
                mLargeBlockerObjects = new List<RYLargeBlocker>();
            }
            mLargeBlockerObjects.Add(gameObject.GetComponent<RYLargeBlocker>());
            gameObject.transform.SetParent(GameSceneManager.SharedInstance().mGridManager.m_currentGrid.transform);
        }
    }

    /// <summary>
    /// Returns the live list, so callers see later additions; it is null before any blocker exists.
    /// </summary>
    public List<RYLargeBlocker> CurrentLargeBlockerLayout()
    {
        return mLargeBlockerObjects;
    }

    /// <summary>
    /// First grocery bag that targets the ingredient and still has STRENGTH above zero; exhausted
    /// bags are passed over, and null means none qualify.
    /// </summary>
    public RYLargeBlocker GetGroceryBagOfCollectibleType(Remy.IngredientsType inType)
    {
        RYLargeBlocker bag = null;
        if (mLargeBlockerObjects != null)
        {
            for (int i = 0; i < mLargeBlockerObjects.Count; i++)
            {
                if (mLargeBlockerObjects[i].LARGE_BLOCKER_TYPE == Remy.IngredientBlockers.eGroceryBag && mLargeBlockerObjects[i].IsTargettedIngredient(inType) && mLargeBlockerObjects[i].STRENGTH > 0)
                {
                    bag = mLargeBlockerObjects[i];
                    break;
                }
            }
        }
        return bag;
    }

    /// <summary>
    /// Same match rule for jam jar stacks; bottlePos comes from the chosen stack and stays
    /// Vector3.zero when none is found.
    /// </summary>
    public RYLargeBlocker GetJamJarStackOfCollectibleType(Remy.IngredientsType inType, out Vector3 bottlePos)
    {
        bottlePos = Vector3.zero;
        RYLargeBlocker bag = null;
        if (mLargeBlockerObjects != null)
        {
            for (int i = 0; i < mLargeBlockerObjects.Count; i++)
            {
                if (mLargeBlockerObjects[i].LARGE_BLOCKER_TYPE == Remy.IngredientBlockers.eJamJarStack && mLargeBlockerObjects[i].IsTargettedIngredient(inType) && mLargeBlockerObjects[i].STRENGTH > 0)
                {
                    bottlePos = mLargeBlockerObjects[i].GetIngredientBottlePosition(inType);
                    bag = mLargeBlockerObjects[i];
                    break;
                }
            }
        }
        return bag;
    }

    /// <summary>
    /// Same match rule for jam jar queues; it logs the targeting check for the match before
    /// returning it.
    /// </summary>
    public RYLargeBlocker GetJamJarQueueCollectableTypes(Remy.IngredientsType inType)
    {
        RYLargeBlocker bag = null;
        if (mLargeBlockerObjects != null)
        {
            for (int i = 0; i < mLargeBlockerObjects.Count; i++)
            {
                if (mLargeBlockerObjects[i].LARGE_BLOCKER_TYPE == Remy.IngredientBlockers.eJamJarQueue && mLargeBlockerObjects[i].IsTargettedIngredient(inType) && mLargeBlockerObjects[i].STRENGTH > 0)
                {
                    RYUtilities.LogText(mLargeBlockerObjects[i].IsTargettedIngredient(inType).ToString());
                    bag = mLargeBlockerObjects[i];
                    break;
                }
            }
        }
        return bag;
    }
}
