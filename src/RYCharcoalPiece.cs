/*
 * Flies a charcoal sprite along a curved path from one point to another with a trailing particle
 * object, then reports completion and hides itself. isAvailable reflects isInUse, which
 * startAnimation sets and waitAndDisable clears 0.3 seconds after the flight ends, so a caller can
 * pick idle pieces for reuse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Remy;

public class RYCharcoalPiece : RYSpineAnimationModel
{
    private bool isInUse;

    private Action<bool> mCompleteCallback;
    public cellSpinAnimationModel m_cellSpinModel;

    [SerializeField]
    private ParticleSystem partSys;

    [SerializeField]
    private GameObject TrailParitcal;

    private GameObject trailEffect;

    public bool isAvailable()
    {
        return !isInUse;
    }

    void OnEnable()
    {
        try
        {
            // Any failure reading the skeleton asset, such as a missing SkeletonAnimation
            // component, is ignored.
            AnimationModel = gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset;
        }
        catch
        {

        }
    }

    public void startAnimation(Vector3 source, Vector3 destination, float time,Action<bool> callback)
    {
        trailEffect = GameObject.Instantiate(TrailParitcal, source, TrailParitcal.transform.rotation);
        var val = RYCellDisplayManager.SharedInstance().getBlockerSkeletonData(IngredientBlockers.eCharcoal);
        gameObject.SetActive(true);

        m_cellSpinModel.setSkeletonAsset(val);
        string tt = "flying";
        m_cellSpinModel.playAnimation(tt,true);
        mCompleteCallback = callback;
        isInUse = true;
        Vector3[] waypoints = new Vector3[3];
        waypoints[0] = source;
        waypoints[2] = destination;
        // The middle waypoint sits halfway between the ends, raised one unit above the higher end;
        // from (0,0,0) to (4,2,0) it becomes (2,3,0), which gives the path its arc.
        waypoints[1] = (waypoints[0] + waypoints[2]) / 2;
        float yValue = waypoints[0].y >waypoints[2].y? waypoints[0].y : waypoints[2].y;
        yValue++;
        waypoints[1].y = yValue;

        gameObject.transform.DOPath(waypoints, time, PathType.CatmullRom, PathMode.Full3D, 10)
                  .OnComplete(onComplete);
        // The trail follows the same path and duration but has no completion handler;
        // waitAndDisable destroys it.
        trailEffect.transform.DOPath(waypoints, time, PathType.CatmullRom, PathMode.Full3D, 10);
    }

    void onComplete()
    {
        partSys.Play(true);
        if(mCompleteCallback!=null)
        {
            // The callback fires before the delay, while the piece is still marked in use.
            mCompleteCallback(true);
        }
        StartCoroutine(waitAndDisable());
    }

    IEnumerator waitAndDisable()
    {
        yield return new WaitForSeconds(0.3f);
        isInUse = false;
        gameObject.SetActive(false);
        GameObject.Destroy(trailEffect);
        // The position goes back to the origin only after the piece is hidden.
        transform.position = Vector3.zero;
    }
}
