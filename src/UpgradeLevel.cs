/*
 * Links a scene object and its base image to an integer upgrade level.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UpgradeLevel
{
    [SerializeField]
    public GameObject mGameObject;
    [SerializeField]
    public int mUpgradeLevel;
    [SerializeField]
    public Image mBaseImage;
}
