/*
 * Serializable set of Inspector-assigned UI references, mostly CanvasGroups, whose alpha and
 * interactivity apply to each panel's whole subtree, so nesting this class exposes them together.
 */
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class RestUIHolder
{
    [SerializeField]
    public CanvasGroup mPowerPanel;
    [SerializeField]
    public CanvasGroup mInfo;
    [SerializeField]
    public CanvasGroup mUpgradeMeterPanel;
    [SerializeField]
    public GameObject mChefLine;
    [SerializeField]
    public CanvasGroup mCardBasePanel;
    [SerializeField]
    public CanvasGroup mBackGroundBg;
    [SerializeField]
    public CanvasGroup mBottom;
    [SerializeField]
    public CanvasGroup mFullUpgrade;
    [SerializeField]
    public CanvasGroup mTextAnimBg;
    [SerializeField]
    public CanvasGroup mHeader;
    [SerializeField]
    public Image mUpgradeButton;

    /// <summary>
    /// Public fields of a serializable class are saved by Unity without the attribute, so this is
    /// assigned like the rest.
    /// </summary>
    public GameObject mGlowList;

}
