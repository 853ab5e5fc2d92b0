/*
 * A scroll view cell for one in-game booster. UpdateContent maps the cell's item id to a booster
 * type, and that type, through VIRTUAL_ITEM, drives the unlock check, the shown count and the item
 * the shop sells. Taps reach OnBooster_PickerClicked, which does one of three things. It toggles
 * an active selection off, clearing a pending swapper first. It opens the booster shop when the
 * count is zero. Otherwise it marks the cell selected and asks the game play screen and scene
 * manager to start that booster. mIsSelected is the only selection state; deSelect clears it,
 * directly or through resetAnimation.
 */
using DG.Tweening;
using FancyScrollView;
using Remy;
using Remy.UserInterface;
using TMPro;
using UnityEngine;

/// <summary>
/// One in-game booster of the game play screen's booster scroll view (picker, colour bomb, swapper, magic wand):
/// shows how many the player has, and selects the booster (or opens its shop when there are none) when tapped.
/// </summary>
public class RYInGameUI : FancyScrollViewCell< CellData, ScrollViewContext >
{
	#region VARIABLES

	private const float kPunchDuration = 0.4f ;

	/// <summary>
	/// Stays eNone until UpdateContent gets one of the four booster ids; VIRTUAL_ITEM maps eNone to
	/// VirtualPurchaseItems.eNone.
	/// </summary>
	public InGameUIDisplay m_currentInGameType = InGameUIDisplay.eNone ;

	[ SerializeField ] private TextMeshProUGUI	mCountText ;
	[ SerializeField ] private GameObject		mLockIcon ;
	[ SerializeField ] private GameObject		mAddIcon ;
	[ SerializeField ] private Animator			mAnimator ;

	private bool mIsSelected ;

	#endregion

	#region PROPERTIES

	public InGameUIDisplay INGAME_BOOSTER_TYPE { get { return m_currentInGameType ; } }

	public bool IS_SELECTED { get { return mIsSelected ; } }

	public bool IS_UNLOCKED { get { return RYUserConfigManager.SharedInstance().isBoosterUnlocked( VIRTUAL_ITEM ); } }

	private VirtualPurchaseItems VIRTUAL_ITEM
	{
		get
		{
			switch( m_currentInGameType )
			{
				// The picker is counted, unlocked and sold as the smasher item.
				case InGameUIDisplay.ePicker:		return VirtualPurchaseItems.eSmasher ;
				case InGameUIDisplay.eColorBomb:	return VirtualPurchaseItems.eColorBomb ;
				case InGameUIDisplay.eSwapper:		return VirtualPurchaseItems.eSwapper ;
				case InGameUIDisplay.eMagicWand:	return VirtualPurchaseItems.eMagicWand ;
				default:							return VirtualPurchaseItems.eNone ;
			}
		}
	}

	/// <summary>
	/// The booster's picture (the screen moves and scales it; its own child holds the count).
	/// </summary>
	private Transform CONTENT
	{
		get
		{
			// A Content child with an Icon child is built when the cell has no children, so child
			// 0 exists after this; existing children are used as they are.
			if( transform.childCount == 0 )
			{
				GameObject content = new GameObject( "Content" );
				content.transform.SetParent( transform, false );
				new GameObject( "Icon" ).transform.SetParent( content.transform, false );
			}
			return transform.GetChild( 0 );
		}
	}

	#endregion

	#region SCROLL VIEW

	private void Awake()
	{
		Transform content = CONTENT ;
		// Content gives itself an Icon child when it has none.
		if( content.childCount == 0 )
		{
			new GameObject( "Icon" ).transform.SetParent( content, false );
		}
	}

	public override void UpdateContent( CellData inData )
	{
		// Ids other than the four boosters leave the previous type in place, so a reused cell
		// keeps its earlier booster.
		switch( (VirtualPurchaseItems)inData.cellID )
		{
			case VirtualPurchaseItems.eSmasher:		m_currentInGameType = InGameUIDisplay.ePicker ; break ;
			case VirtualPurchaseItems.eColorBomb:	m_currentInGameType = InGameUIDisplay.eColorBomb ; break ;
			case VirtualPurchaseItems.eSwapper:		m_currentInGameType = InGameUIDisplay.eSwapper ; break ;
			case VirtualPurchaseItems.eMagicWand:	m_currentInGameType = InGameUIDisplay.eMagicWand ; break ;
		}
		updateInGameBoostersDisplay();
	}

	public override void UpdatePosition( float inPosition )
	{
		// Maps the scroll position to x: 0.5 sits at 0, 0.6 at 100 and 0.4 at -100 local units.
		transform.localPosition = new Vector3( ( inPosition - 0.5f ) * 1000f, 0f, 0f );
	}

	#endregion

	#region DISPLAY

	public void updateInGameBoostersDisplay()
	{
		bool unlocked = IS_UNLOCKED ;
		mLockIcon.SetActive( !unlocked );
		updateInGameBoosterCount();
	}

	public void updateInGameBoosterCount()
	{
		// The object is renamed after its booster type each time the count is refreshed.
		name = m_currentInGameType.ToString();
		int count = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount( VIRTUAL_ITEM );
		// A count of 0 or less shows no number; the add icon appears only then, and only when the
		// booster is unlocked.
		mCountText.text = count > 0 ? count.ToString() : string.Empty ;
		mAddIcon.SetActive( IS_UNLOCKED && count <= 0 );
	}

	public void animateCountOnce()
	{
		// A running punch is completed first, so repeated calls start from the finished scale
		// instead of stacking.
		mCountText.transform.DOKill( true );
		mCountText.transform.DOPunchScale( Vector3.one * 0.5f, kPunchDuration );
	}

	public void animateHintOnBooster()
	{
		CONTENT.DOKill( true );
		// Four yoyo loops grow the icon to 1.15 and back twice, ending at the scale it started
		// from.
		CONTENT.DOScale( Vector3.one * 1.15f, kPunchDuration ).SetLoops( 4, LoopType.Yoyo );
	}

	/// <summary>
	/// Boosters bought or won: the count counts up with a bounce.
	/// </summary>
	public void ShowBoosterAddAnimation( int inAddedCount )
	{
		updateInGameBoosterCount();
		CONTENT.DOKill( true );
		CONTENT.DOPunchScale( Vector3.one * 0.3f, kPunchDuration );
		animateCountOnce();
	}

	public void DisableAnimator()
	{
		mAnimator.enabled = false ;
	}

	public void resetAnimation( bool inCustomCall )
	{
		// Tweens are killed without completing, which is why the scale is set back to 1 by hand.
		CONTENT.DOKill();
		CONTENT.localScale = Vector3.one ;
		CONTENT.gameObject.SetActive( true );
		if( !inCustomCall )
		{
			deSelect();
		}
	}

	#endregion

	#region SELECTION

	/// <summary>
	/// The cell's button: tells the scroll view's owner which cell was tapped.
	/// </summary>
	public void OnClickCell()
	{
		ScrollView view = GetComponentInParent< ScrollView >();
		// The index is this cell's place in the scroll view's list; it is -1 when there is no view
		// or the cell is not listed, and then nothing is reported.
		int index = view != null ? view.getList().IndexOf( this ) : -1 ;
		if( index >= 0 && Context != null && Context.OnSelectedIndexChanged != null )
		{
			Context.OnSelectedIndexChanged( index );
		}
	}

	/// <summary>
	/// The booster is tapped: with boosters left it is selected for use on the board, else its shop opens.
	/// </summary>
	public void OnBooster_PickerClicked()
	{
		RYGamePlayScreen screen = GameSceneManager.SharedInstance() != null ? GameSceneManager.SharedInstance().GAME_PLAY_SCREEN : null ;
		// Taps do nothing while the booster is locked or while another booster is selected.
		if( screen == null || !IS_UNLOCKED || screen.isAnyOtherInGameUISelected( m_currentInGameType ) )
		{
			return ;
		}
		RYGridManager grid = GameSceneManager.SharedInstance().mGridManager ;
		if( mIsSelected )
		{
			// Deselecting the swapper mid-swap needs the grid's consent; once given, the pending
			// selection is cleared and the grid returns to normal play before the cell is
			// deselected.
			if( m_currentInGameType == InGameUIDisplay.eSwapper && grid.GRID_PLAY_STATE == GridGamePlayState.eSwapperSelected )
			{
				if( !grid.canDeselectSwapper() )
				{
					return ;
				}
				grid.resetSwapperSelection();
				grid.GRID_PLAY_STATE = GridGamePlayState.ePlay ;
			}
			deSelect();
			screen.hideBoosterUsageUI();
			return ;
		}
		// With no boosters left, the shop opens for this item and the cell stays unselected.
		if( RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount( VIRTUAL_ITEM ) <= 0 )
		{
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface( UserInterfaceStates.InGameBoosterShop, VIRTUAL_ITEM );
			return ;
		}
		mIsSelected = true ;
		screen.displayBoosterUsageUI( VIRTUAL_ITEM, gameObject );
		switch( m_currentInGameType )
		{
			case InGameUIDisplay.ePicker:		GameSceneManager.SharedInstance().OnPickerClicked(); break ;
			case InGameUIDisplay.eColorBomb:	GameSceneManager.SharedInstance().OnColorBombClicked(); break ;
			case InGameUIDisplay.eSwapper:
				// The swapper also needs an RYSwapperButton on the same object, which is told
				// before the scene manager.
				GetComponent< RYSwapperButton >().onSwapperButtonClick();
				GameSceneManager.SharedInstance().OnSwapperClicked();
				break ;
			case InGameUIDisplay.eMagicWand:	GameSceneManager.SharedInstance().OnMagicWandClicked(); break ;
		}
	}

	public void deSelect()
	{
		mIsSelected = false ;
	}

	#endregion
}
