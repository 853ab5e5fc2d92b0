using UnityEngine.UI;

/// <summary>
/// The backgrounds of the new chef screen that take the colour of the chef's ingredient.
/// </summary>
[System.Serializable]
public class ColorBgs
{
	public Image mCardBasePanel ;
	public Image mUpgradeUIGradientBg ;
}
