using UnityEngine;

/// <summary>
/// The new recipe effect of the game scene: whether it runs, and whether the player skipped it.
/// </summary>
public class RYNewRecipeEffect : MonoBehaviour
{
	public bool mRecipeEffectRunning ;

	public bool IS_SKIP_BUTTON_PRESSED { get; set; }
}
