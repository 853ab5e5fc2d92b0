using TMPro;

/// <summary>
/// The booster part of the new chef screen: the chef's booster shown on a grid, its name, range and description.
/// </summary>
[System.Serializable]
public class BoosterPanel
{
	public RYChefUI						mBoosterSpine ;
	public RYSpineGridDemoAnimation		mGridAnim ;
	public TextMeshProUGUI				mCookingSpeedText ;
	public TextMeshProUGUI				mBoosterRange ;
	public TextMeshProUGUI				mBoosterNameText ;
	public TextMeshProUGUI				mBoosterDesc ;
	public TextMeshProUGUI				mChefDesc ;
}
