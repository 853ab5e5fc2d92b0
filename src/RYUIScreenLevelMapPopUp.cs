using Remy.UserInterface;

/// <summary>
/// A pop-up that the level map's pre-pointer checks open: closing it goes on with the level map's chain.
/// </summary>
public class RYUIScreenLevelMapPopUp : RYUserInterface
{
	protected virtual bool IS_FROM_LEVEL_MAP_CHAIN
	{
		get{ return true ;}
	}

	public override void OnBackButtonClick()
	{
		RYUserInterface levelMap = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy( UserInterfaceStates.LevelMap );
		if( IS_FROM_LEVEL_MAP_CHAIN && levelMap != null )
		{
			levelMap.GetComponent< RYLevelMapScreen >().PrePointerChecks();
		}
		base.OnBackButtonClick();
	}
}
