/*
 * Builds one chunk of a level map and then scales its cells as the camera moves. SetChunkData
 * gives each cell its global level number, an unlock sprite if unlocked, and a flag for the latest
 * unlocked level. AdjustLevelCellSize takes the camera z position and scales each cell, its number
 * label and its medal by distance. It also passes the latest unlocked cell's scale to the chunk
 * manager for its glow. SetChunkData must run first, because it fills the controller array that
 * GetLevelCell reads.
 */
using System ;
using UnityEngine;
using TMPro;

public class RYChunkController : MonoBehaviour
{
    /// <summary>
    /// Paired with totalLevelNo by index; both need at least totalLevelsInOneChunk entries.
    /// </summary>
    [SerializeField]
    private GameObject[] totalLevels;
    [SerializeField]
    private GameObject[] totalLevelNo;
    [SerializeField]
    private GameObject parentMedalCanvas;

    /* Canvas stuff level son cloud*/
    [SerializeField]
    private GameObject particalCloud;
    [SerializeField]
    private GameObject normalCloud;

    [SerializeField]
    private GameObject[] m_animating_Obj_PartSystm;

    /// <summary>
    /// Full scale used on all three axes for cells nearer than the scaling range.
    /// </summary>
    float initialZPos = 1.1f;
    RYLevelController[] mController;

    /// <summary>
    /// One-based position in this chunk of the latest unlocked level. It stays -1 when that level
    /// lies in another chunk, which skips the glow update.
    /// </summary>
    private int currentLocalLevel = -1;


    /// <summary>
    /// Both branches show the normal cloud and hide the particle cloud; only the animated objects
    /// differ, hidden on low-end devices.
    /// </summary>
    private void InitializeChunkElements()
    {
        if (RYUtilities.IS_LOW_END)
        {
            if (particalCloud != null)
            {
                particalCloud.SetActive(false);
                normalCloud.SetActive(true);
            }
            for(int i=0; i< m_animating_Obj_PartSystm.Length; i++)
            {
                m_animating_Obj_PartSystm[i].SetActive(false);
            }
        }
        else
        {
            if (particalCloud != null)
            {
                particalCloud.SetActive(false);
                normalCloud.SetActive(true);
            }
            for (int i = 0; i < m_animating_Obj_PartSystm.Length; i++)
            {
                m_animating_Obj_PartSystm[i].SetActive(true);
            }
        }
    }

    public void SetChunkData(int chunkIndex,int lastUnlockLevel,int totalLevelsInOneChunk,Sprite unlockSprite) 
    {
        InitializeChunkElements();
        mController = new RYLevelController[totalLevelsInOneChunk];
        for (int i = 0; i < totalLevelsInOneChunk; i++)
        {
            // Global number: with chunkIndex 2 and 10 levels per chunk, i = 0 gives level 21.
            int local_LevelNo = i + 1 + (chunkIndex * totalLevelsInOneChunk);
            // A null sprite leaves the cell looking locked.
            Sprite thisLevelSprite = null;
            bool IS_CURRENT_CUP_LEVEL = false;

            // check if this level is unlock or not 
            if(local_LevelNo <= lastUnlockLevel) {
                thisLevelSprite = unlockSprite;

                // check if it's current cup level 
                if(local_LevelNo == lastUnlockLevel) {
                    IS_CURRENT_CUP_LEVEL = true;
                    // For lastUnlockLevel 23 in chunk 2 of size 10, this gives local level 3.
                    int localLevel = lastUnlockLevel - (chunkIndex * totalLevelsInOneChunk);
                    currentLocalLevel = localLevel;
                }
            }
            mController[i] = totalLevels[i].GetComponent<RYLevelController>();
            TextMeshProUGUI levelNoText = totalLevelNo[i].GetComponent<TextMeshProUGUI>();

            mController[i].SetLevelData(local_LevelNo, thisLevelSprite, IS_CURRENT_CUP_LEVEL, lastUnlockLevel, levelNoText,parentMedalCanvas.transform);

        }
        
    }

    //returns levels 3d position
    public Vector3 GetLevelPossition(int LevelNo)
    {
        //make sure LevelNumber cant be less then 1
        if (LevelNo < 1)
        {
            // Clamped only from below; a number past the array length throws.
            LevelNo = 1;
        }
        return totalLevels[LevelNo - 1].transform.position;

    }

    //returns the level's controller
    public RYLevelController GetLevelCell(int LevelNo)
    {
        // make sure that level number is valid
        if (LevelNo < 1)
        {
            LevelNo = 1;
        }
        return mController[LevelNo - 1];
    }

    public void AdjustLevelCellSize(float camZPos)
    {
        // Cells between 14 and 26 units ahead of the camera shrink linearly.
        float start = camZPos + 14;
        float end = camZPos + 26;
        for (int i = 0; i < totalLevels.Length; i++)
        {
            bool isNearLevel = SetSize(start, end, i);
            // currentLocalLevel is one-based while i is zero-based.
            if (currentLocalLevel > 0 && currentLocalLevel-1 == i )
            {
                RYChunkManager.SharedInstance().SetGlowSize(totalLevels[i].transform.localScale, isNearLevel);
            }
        }
    }

    bool SetSize(float start, float end, int i)
    {
        float levelZpos = totalLevels[i].transform.position.z;

        bool isNearLevel = false;
        RYLevelMapMedals medal = totalLevels[i].GetComponent<RYLevelController>().getMedalObj();
        
        if (levelZpos < start)
        {
            totalLevels[i].transform.localScale = new Vector3(initialZPos, initialZPos, initialZPos);
            totalLevelNo[i].transform.localScale = new Vector3(initialZPos, initialZPos, initialZPos);
            if (medal != null)
                medal.transform.localScale = new Vector3(initialZPos, initialZPos, initialZPos);
            // Cells more than 10 units before the range also report as near.
            if (levelZpos < start - 10)
            {
                isNearLevel = true;
            }
        }
        else if (levelZpos > end)
        {
            totalLevels[i].transform.localScale = Vector3.zero;
            totalLevelNo[i].transform.localScale = Vector3.zero;
            if (medal != null)
                medal.transform.localScale = Vector3.zero;
            isNearLevel = true;
        }
        else
        {
            // Range size of our Linear Equation
            float equal_scale_unit = end - start;
            //Re adjusting the levelZpos with our start position
            float rearranged_current_scale = levelZpos - start;
            //Simple Linear equation that is responsible for lerp mechanic
            float levelScale = 100 - (rearranged_current_scale * 100 / equal_scale_unit);
            // Under 25 percent, meaning more than 9 units past start, the cell is hidden outright.
            if (levelScale < 25)
            {
                totalLevels[i].transform.localScale = Vector3.zero;
                totalLevelNo[i].transform.localScale = Vector3.zero;
                if (medal != null)
                    medal.transform.localScale = Vector3.zero;
            }
            else
            {
                // The 75 percent example gives 75 * 1.1 / 100 = 0.825.
                float factor = (levelScale * initialZPos) / 100;
                totalLevels[i].transform.localScale = new Vector3(factor, factor, factor);
                totalLevelNo[i].transform.localScale = new Vector3(factor, factor, factor);
                if (medal != null)
                    medal.transform.localScale = new Vector3(factor, factor, factor);
            }
        }

        return isNearLevel;
    }
}
