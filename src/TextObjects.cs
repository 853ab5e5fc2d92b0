/*
 * Serializable pair of TextMeshPro labels, assigned in the Inspector together.
 */
using UnityEngine;
using TMPro;

[System.Serializable]
public class TextObjects
{
    [SerializeField]
    public TextMeshProUGUI mStarRequired;
    [SerializeField]
    public TextMeshProUGUI mLevelPassDesc;
}
