using UnityEngine;

/// <summary>
/// One of the arrows that mark where items leave the board.
/// </summary>
public class RYMoveArrow : MonoBehaviour
{
	[ SerializeField ] private SpriteRenderer mArrowRenderer ;

	public void ChangeSortingOrder( int inOrder )
	{
		if( mArrowRenderer == null )
		{
			mArrowRenderer = GetComponent< SpriteRenderer >();
		}
		if( mArrowRenderer != null )
		{
			mArrowRenderer.sortingOrder = inOrder ;
		}
	}
}
