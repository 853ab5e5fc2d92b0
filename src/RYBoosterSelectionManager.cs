/*
 * Keeps a reusable pool of RYCircle instances. getAvailableCircle returns the first circle that
 * reports itself available, or instantiates a new one from the prefab. StopAllBoosterSelections
 * stops every pooled circle, and clearCircles drops the list so the next request starts a fresh
 * pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class RYBoosterSelectionManager : MonoBehaviour {
    [SerializeField]
    private RYCircle mCirclePrefab;
    private List<RYCircle> mPooledCircles;

    public void clearCircles()
    {
        mPooledCircles = null;
    }
    public RYCircle getAvailableCircle()
    {
        RYCircle rtn = null;
        if(mPooledCircles == null)
        {
            mPooledCircles = new List<RYCircle>();
        }
        else
        {
            for (int i = 0; i < mPooledCircles.Count; i++)
            {
                if(mPooledCircles[i].isAvailable())
                {
                    rtn = mPooledCircles[i];
                    break;
                }
            }
        }

        if(rtn == null)
        {
            RYCircle newCircle = Instantiate(mCirclePrefab);
            mPooledCircles.Add(newCircle);
            rtn = newCircle;
        }

        // Every returned circle, new or reused, is moved under the current grid, so that grid must
        // exist when this is called.
        rtn.transform.SetParent(GameSceneManager.SharedInstance().mGridManager.m_currentGrid.transform);
        return rtn;
    }
    public void StopAllBoosterSelections()
    {
        if(mPooledCircles != null)
        {
            for (int i = 0; i < mPooledCircles.Count; i++)
            {
                mPooledCircles[i].Stop();
            }
        }
    }
}
