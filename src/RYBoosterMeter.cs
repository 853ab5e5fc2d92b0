using UnityEngine;

/// <summary>
/// The progress bars of the game play screen that fill towards a chef's booster.
/// </summary>
public class RYBoosterMeter : MonoBehaviour
{
}
