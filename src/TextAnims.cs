/*
 * Collects TextMeshPro labels and images for a header and two stats, cooking speed and power, each
 * with label and value text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[System.Serializable]

public class TextAnims
{
    [SerializeField]
    public TextMeshProUGUI mMainHeader;
    [SerializeField]
    public TextMeshProUGUI mCookingSpeedText;
    [SerializeField]
    public TextMeshProUGUI mCookingSpeedValue;
    [SerializeField]
    public TextMeshProUGUI mPowerText;
    [SerializeField]
    public TextMeshProUGUI mPowerValue;
    /// <summary>
    /// One Image per stat, matching the pairs above.
    /// </summary>
    [SerializeField]
    public Image mBoosetAnimPower;
    [SerializeField]
    public Image mBoosetAnimSpeed;
}
