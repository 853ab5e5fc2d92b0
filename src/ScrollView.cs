using System.Collections.Generic;
using FancyScrollView;
using UnityEngine;

/// <summary>
/// The in-game booster scroll view of the game play screen: one RYInGameUI cell for each unlocked booster.
/// </summary>
public class ScrollView : FancyScrollView< CellData, ScrollViewContext >
{
	#region VARIABLES

	[ SerializeField ] private ScrollPositionController mScrollPositionController ;

	private readonly List< RYInGameUI > mCells = new List< RYInGameUI >();
	private bool mIsScrolling ;

	#endregion

	/// <summary>
	/// A tap selects a booster only while the view stands still.
	/// </summary>
	public bool IsScrollingAllowed { get { return mIsScrolling ; } }

	/// <summary>
	/// Falls back to a ScrollPositionController on the same object when none is set in the
	/// inspector. Without either, the callbacks are never registered, and mIsScrolling is then
	/// never set.
	/// </summary>
	private void Awake()
	{
		if( mScrollPositionController == null )
		{
			mScrollPositionController = GetComponent< ScrollPositionController >();
		}
		if( mScrollPositionController != null )
		{
			mScrollPositionController.OnUpdatePosition( OnScrollPositionChanged );
			mScrollPositionController.OnItemSelected( OnItemSelected );
		}
	}

	/// <summary>
	/// The cells that show a booster, in the order of the boosters; the list fills as the view makes its cells.
	/// </summary>
	public List< RYInGameUI > getList()
	{
		return mCells ;
	}

	public void UpdateData( List< CellData > inData, ScrollViewContext inContext )
	{
		// A null list is treated as empty, so cellData.Count below is always valid.
		cellData = inData ?? new List< CellData >();
		SetContext( inContext );
		if( mScrollPositionController != null )
		{
			mScrollPositionController.SetDataCount( cellData.Count );
		}
		UpdateContents();
		// Runs after UpdateContents so the list holds the cells just laid out.
		SyncCells();
	}

	public void UpdateSelection( int inIndex )
	{
		// With no context set, the call is dropped and the position does not move.
		if( context == null )
		{
			return ;
		}
		context.SelectedIndex = inIndex ;
		if( mScrollPositionController != null )
		{
			// The controller animates over 0.35 and reports positions back. Without a controller,
			// the view jumps straight to the index.
			mScrollPositionController.ScrollTo( inIndex, 0.35f );
		}
		else
		{
			UpdatePosition( inIndex );
		}
		SyncCells();
	}

	public void ResetScrollView()
	{
		if( mScrollPositionController != null )
		{
			mScrollPositionController.JumpTo( 0 );
		}
		mIsScrolling = false ;
		if( context != null )
		{
			context.SelectedIndex = 0 ;
		}
		UpdatePosition( 0f );
		SyncCells();
	}

	private void OnScrollPositionChanged( float inPosition )
	{
		// Every reported position counts as scrolling until the controller reports a selection.
		mIsScrolling = true ;
		UpdatePosition( inPosition );
		SyncCells();
	}

	private void OnItemSelected( int inIndex )
	{
		mIsScrolling = false ;
		if( context != null )
		{
			context.SelectedIndex = inIndex ;
		}
	}

	private void SyncCells()
	{
		mCells.Clear();
		for( int i = 0; i < cells.Count; i++ )
		{
			RYInGameUI cell = cells[ i ] as RYInGameUI ;
			// Cells whose DataIndex is negative are left out of the list.
			if( cell != null && cell.DataIndex >= 0 )
			{
				mCells.Add( cell );
			}
		}
		// With items 0 to 4 shown, getList()[0] holds item 0 whatever order cells has.
		mCells.Sort( ( RYInGameUI inFirst, RYInGameUI inSecond ) => inFirst.DataIndex.CompareTo( inSecond.DataIndex ) );
	}
}
