/*
 * Serializable pair of UI Button references, assigned together in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]

public class UIButtons
{
    [SerializeField]
    public Button mUpgradeButton;
    [SerializeField]
    public Button mChefBoxButton;
}
