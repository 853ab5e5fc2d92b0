using DG.Tweening;
using UnityEngine;

/// <summary>
/// The camera that films the kitchen environment behind the board: it stands in front of the current kitchen set,
/// moves to the next set between recipes, pans sideways during cut scenes and comes back to the play position after them.
/// </summary>
public class RYEnvtCamController : MonoBehaviour
{
    #region VARIABLES

    public enum CameraState
    {
        eLevelMap = 0,
        eGamePlay,
        eCutScene
    }

    private const string kCameraObjectName = "EnvtCamera";
    private const float kCutSceneBackOffset = 2f;

    private static RYEnvtCamController mGlobalRef;

    private Camera mCamera;
    private CameraState mCameraState = CameraState.eLevelMap;
    private Vector3 mPlayPosition;
    private Vector3 mInitialPosition;
    private Quaternion mInitialRotation;
    private Tween mPanTween;

    #endregion

    #region SINGLETON

    public static RYEnvtCamController SharedInstance()
    {
        if (mGlobalRef == null)
        {
            mGlobalRef = FindObjectOfType<RYEnvtCamController>();
        }
        if (mGlobalRef == null)
        {
            GameObject cameraObject = new GameObject(kCameraObjectName);
            cameraObject.AddComponent<Camera>();
            mGlobalRef = cameraObject.AddComponent<RYEnvtCamController>();
        }
        return mGlobalRef;
    }

    void Awake()
    {
        mGlobalRef = this;
        mCamera = GetComponent<Camera>();
        if (mCamera == null)
        {
            mCamera = gameObject.AddComponent<Camera>();
        }
        mCamera.orthographic = false;
        mInitialPosition = transform.position;
        mInitialRotation = transform.rotation;
        mPlayPosition = mInitialPosition;
    }

    void OnDestroy()
    {
        if (mGlobalRef == this)
        {
            mGlobalRef = null;
        }
    }

    #endregion

    #region STATE

    /// <summary>
    /// Enters a state; a game that starts with a cut scene puts the camera a little back from the play position first.
    /// </summary>
    public void setCameraState(CameraState inState, bool inIsCutSceneBeforePlay)
    {
        StopCamPan();
        mCameraState = inIsCutSceneBeforePlay && inState == CameraState.eGamePlay ? CameraState.eCutScene : inState;
        mCamera.enabled = mCameraState != CameraState.eLevelMap;
        transform.position = mCameraState == CameraState.eCutScene ? mPlayPosition + Vector3.back * kCutSceneBackOffset : mPlayPosition;
    }

    public void setCameraActiveState(bool inActive)
    {
        mCamera.enabled = inActive && mCameraState != CameraState.eLevelMap;
    }

    public void setEnvtCamPossition(Vector3 inPosition)
    {
        StopCamPan();
        mPlayPosition = inPosition;
        transform.position = mCameraState == CameraState.eCutScene ? inPosition + Vector3.back * kCutSceneBackOffset : inPosition;
    }

    public void ResetEnvtCamera()
    {
        StopCamPan();
        transform.position = mInitialPosition;
        transform.rotation = mInitialRotation;
        mPlayPosition = mInitialPosition;
    }

    /// <summary>
    /// Back to the level map: no pan runs and the camera stops filming.
    /// </summary>
    public void resetValues()
    {
        StopCamPan();
        mCameraState = CameraState.eLevelMap;
        mCamera.enabled = false;
    }

    #endregion

    #region MOVES

    /// <summary>
    /// Moves the camera to the next kitchen set in inDuration seconds; that becomes the play position.
    /// </summary>
    public void startMoveCamera(Vector3 inTarget, float inDuration)
    {
        StopCamPan();
        mPlayPosition = inTarget;
        mPanTween = transform.DOMove(inTarget, inDuration).SetEase(Ease.InOutSine);
    }

    /// <summary>
    /// Slowly pans the camera sideways by inDistance over inDuration seconds while a cut scene plays.
    /// </summary>
    public void StartParallaxEffect(float inDuration, float inDistance)
    {
        StopCamPan();
        mPanTween = transform.DOMove(transform.position + Vector3.right * inDistance, inDuration).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Brings the camera from the cut-scene view back to the play position.
    /// </summary>
    public void ResetCamHintToPlay(float inDuration, Ease inEase)
    {
        StopCamPan();
        mCameraState = CameraState.eGamePlay;
        mPanTween = transform.DOMove(mPlayPosition, inDuration).SetEase(inEase);
    }

    public void StopCamPan()
    {
        if (mPanTween != null)
        {
            mPanTween.Kill();
            mPanTween = null;
        }
    }

    #endregion
}
