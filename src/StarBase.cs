/*
 * Groups Inspector-assigned references for one star display, so a parent component can expose them
 * as a single nested field.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class StarBase
{
    [SerializeField]
    public GameObject mTargetObject;
    [SerializeField]
    public CanvasGroup mPanelHolder;
    /// <summary>
    /// A SpriteRenderer, drawn outside the Canvas, unlike the UI Image used for the tick.
    /// </summary>
    [SerializeField]
    public SpriteRenderer mStarImage;
    [SerializeField]
    public ParticleSystem mStarEffectParticle;
    [SerializeField]
    public Image mTickImg;
    [SerializeField]
    public TextMeshProUGUI mLeftSkillCount;
    [SerializeField]
    public TextMeshProUGUI mRightSkillCount;
}
