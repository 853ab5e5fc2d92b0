using System;
using System.Collections.Generic;
using DG.Tweening;
using Remy;
using UnityEngine;

/// <summary>
/// The stack of chef cards of one ingredient on the in-game team selection: the top card is the chef that cooks;
/// shuffling brings the next chef of the stack on top.
/// </summary>
public class RYCardsStack : MonoBehaviour
{
	#region VARIABLES

	private const float kShuffleDuration = 0.3f ;
	private const float kSpreadOffset = 12f ;
	private const float kSpreadDuration = 0.3f ;

	[ SerializeField ] private RYCardUI[] mCardViews ;

	private readonly List< RYChefCard > mCards = new List< RYChefCard >();
	private int		mUnlockedCount ;
	private bool	mIsLocked ;
	private bool	mIsShuffling ;

	#endregion

	#region PROPERTIES

	/// <summary>
	/// The chef on top of the stack; -1 when the stack holds no chef of the player's.
	/// </summary>
	public int SELECTED_CHEF_ID { get { return mIsLocked || mUnlockedCount == 0 || mCards.Count == 0 ? -1 : mCards[ 0 ].CHEF_ID ; } }

	/// <summary>
	/// How many chefs the player can pick from in this stack.
	/// </summary>
	public int TOTAL_CARDS { get { return mUnlockedCount ; } }

	public bool SHUFFLING { get { return mIsShuffling ; } }

	private RYCardUI[] CARD_VIEWS
	{
		get
		{
			if( mCardViews == null || mCardViews.Length == 0 )
			{
				mCardViews = GetComponentsInChildren< RYCardUI >( true );
			}
			return mCardViews ;
		}
	}

	#endregion

	/// <summary>
	/// Fills the stack: inCards in order (the chosen chef first), inUnlockedCount of them the player's;
	/// inResetFlag 1 gathers the cards before they show; a locked stack shows its card greyed.
	/// </summary>
	public void IntializeStack( List< RYChefCard > inCards, int inUnlockedCount, IngredientsType inIngredient, int inResetFlag, bool inIsLocked, bool inIsFromGamePlay )
	{
		mCards.Clear();
		if( inCards != null )
		{
			mCards.AddRange( inCards );
		}
		mUnlockedCount = inUnlockedCount ;
		mIsLocked = inIsLocked ;
		for( int i = 0; i < CARD_VIEWS.Length; i++ )
		{
			CARD_VIEWS[ i ].SetIsFromGamePlay( inIsFromGamePlay );
		}
		if( inResetFlag == 1 )
		{
			clubAllCards();
		}
		RefreshCards();
	}

	/// <summary>
	/// The next chef comes on top; inOnShuffled gets its id.
	/// </summary>
	public void Shuffle( Action< int > inOnShuffled )
	{
		if( mIsShuffling || mUnlockedCount < 2 || CARD_VIEWS.Length == 0 )
		{
			return ;
		}
		mIsShuffling = true ;
		Transform top = CARD_VIEWS[ 0 ].transform ;
		Vector3 home = top.localPosition ;
		top.DOKill();
		top.DOLocalMoveY( home.y + 200f, kShuffleDuration * 0.5f ).SetLoops( 2, LoopType.Yoyo ).OnComplete( () =>
		{
			top.localPosition = home ;
			RYChefCard first = mCards[ 0 ];
			mCards.RemoveAt( 0 );
			mCards.Insert( mUnlockedCount - 1, first );
			RefreshCards();
			mIsShuffling = false ;
			if( inOnShuffled != null )
			{
				inOnShuffled( SELECTED_CHEF_ID );
			}
		} );
	}

	public void clubAllCards()
	{
		for( int i = 0; i < CARD_VIEWS.Length; i++ )
		{
			CARD_VIEWS[ i ].transform.DOKill();
			CARD_VIEWS[ i ].transform.localPosition = Vector3.zero ;
		}
	}

	public void spreadAllCards()
	{
		for( int i = 0; i < CARD_VIEWS.Length; i++ )
		{
			CARD_VIEWS[ i ].transform.DOKill();
			CARD_VIEWS[ i ].transform.DOLocalMove( new Vector3( 0f, -i * kSpreadOffset, 0f ), kSpreadDuration );
		}
	}

	public void UpdateChefLevelText()
	{
		for( int i = 0; i < CARD_VIEWS.Length && i < mCards.Count; i++ )
		{
			CARD_VIEWS[ i ].UpdateChefLevel( mCards[ i ] );
		}
	}

	private void RefreshCards()
	{
		for( int i = 0; i < CARD_VIEWS.Length; i++ )
		{
			bool hasCard = i < mCards.Count ;
			CARD_VIEWS[ i ].gameObject.SetActive( hasCard );
			if( hasCard )
			{
				CARD_VIEWS[ i ].updateCard( mCards[ i ], mIsLocked || i >= mUnlockedCount );
			}
		}
	}
}
