/*
 * Dresses one kitchen set from outside calls: appliance sprites, flame, wall and two shelves of
 * items. Every renderer or flame object that is missing when first touched is created as a child,
 * so setters work even on a set with unassigned fields. The flame's first local position is kept
 * as its home, and every reposition is measured from it. Sorting orders are laid out by
 * setAllOrderLayer, and shelf items can carry a Spine child that StartItemAnimation plays once.
 */
using Spine.Unity;
using UnityEngine;

/// <summary>
/// One kitchen set of the gameplay kitchen: the appliance (base, centre, top) on which the recipe cooks, its flame,
/// the shelf items left and right, and the wall behind it. RYEnvtSystem dresses it for each recipe.
/// </summary>
public class RYKitchenSetManager : MonoBehaviour
{
	#region VARIABLES

	/// <summary>
	/// Each shelf array is grown to at least this many slots, so indices 0 to 5 always work; an
	/// index past the array's length throws.
	/// </summary>
	private const int kItemsPerSide = 6 ;
	/// <summary>
	/// setAllOrderLayer stacks from this value: wall 0, base 2, centre 3, top 4, every shelf item
	/// 5.
	/// </summary>
	private const int kBaseOrder = 2 ;
	private const float kFlameAdjustOffset = 0.3f ;

	[ SerializeField ] private SpriteRenderer		mAppliancesBase ;
	[ SerializeField ] private SpriteRenderer		mAppliancesCenter ;
	[ SerializeField ] private SpriteRenderer		mAppliancesTop ;
	[ SerializeField ] private GameObject			mFlame ;
	[ SerializeField ] private SpriteRenderer		mBgWall ;
	[ SerializeField ] private SpriteRenderer[]		mLeftItems ;
	[ SerializeField ] private SpriteRenderer[]		mRightItems ;

	private int			mMaxHealth ;
	private bool		mIsLastRecipe ;
	/// <summary>
	/// Captured once, on the first FLAME access, before any reposition can move the flame.
	/// </summary>
	private Vector3		mFlameHomePosition ;
	private bool		mFlameHomeKnown ;

	#endregion

	#region PARTS

	/// <summary>
	/// The slot is passed by ref so a newly made renderer is written back into the field or array
	/// element. Unity's null check also treats a destroyed renderer as missing, so a new child
	/// replaces it.
	/// </summary>
	private SpriteRenderer Part( ref SpriteRenderer inPart, string inName )
	{
		if( inPart == null )
		{
			GameObject part = new GameObject( inName );
			part.transform.SetParent( transform, false );
			inPart = part.AddComponent< SpriteRenderer >();
		}
		return inPart ;
	}

	private SpriteRenderer Item( bool inLeft, int inIndex )
	{
		SpriteRenderer[] items = inLeft ? mLeftItems : mRightItems ;
		// A missing or short array is replaced by a 6-slot copy that keeps existing entries. The
		// field is reassigned because items is only a local reference.
		if( items == null || items.Length < kItemsPerSide )
		{
			SpriteRenderer[] grown = new SpriteRenderer[ kItemsPerSide ];
			if( items != null )
			{
				items.CopyTo( grown, 0 );
			}
			items = grown ;
			if( inLeft )
			{
				mLeftItems = items ;
			}
			else
			{
				mRightItems = items ;
			}
		}
		// Passing the array element by ref stores the created renderer in the shelf array.
		return Part( ref items[ inIndex ], ( inLeft ? "LeftItem_" : "RightItem_" ) + inIndex );
	}

	private GameObject FLAME
	{
		get
		{
			if( mFlame == null )
			{
				mFlame = new GameObject( "Flame" );
				mFlame.transform.SetParent( transform, false );
			}
			if( !mFlameHomeKnown )
			{
				mFlameHomePosition = mFlame.transform.localPosition ;
				mFlameHomeKnown = true ;
			}
			return mFlame ;
		}
	}

	#endregion

	#region APPLIANCE

	public void setAppliancesBase( Sprite inSprite )
	{
		Part( ref mAppliancesBase, "AppliancesBase" ).sprite = inSprite ;
	}

	/// <summary>
	/// The centre (the hob); null when the recipe stands on the bare appliance.
	/// </summary>
	public void setAppliancesCenter( Sprite inSprite )
	{
		SpriteRenderer center = Part( ref mAppliancesCenter, "AppliancesCenter" );
		center.sprite = inSprite ;
		// Only the centre hides itself on a null sprite; base and top stay as they are.
		center.gameObject.SetActive( inSprite != null );
	}

	public void setAppliancesTop( Sprite inSprite )
	{
		Part( ref mAppliancesTop, "AppliancesTop" ).sprite = inSprite ;
	}

	/// <summary>
	/// The centre is left untouched here. resetApplFalse brings back base and top but not the
	/// flame, which needs SetActiveFlame.
	/// </summary>
	public void setApplFalse()
	{
		Part( ref mAppliancesBase, "AppliancesBase" ).gameObject.SetActive( false );
		Part( ref mAppliancesTop, "AppliancesTop" ).gameObject.SetActive( false );
		FLAME.SetActive( false );
	}

	public void resetApplFalse()
	{
		Part( ref mAppliancesBase, "AppliancesBase" ).gameObject.SetActive( true );
		Part( ref mAppliancesTop, "AppliancesTop" ).gameObject.SetActive( true );
	}

	public void SetActiveFlame( bool inActive )
	{
		FLAME.SetActive( inActive );
	}

	/// <summary>
	/// Raises the flame for the recipes that stand higher on the hob, or puts it back.
	/// </summary>
	public void FlameReposition( bool inAdjust )
	{
		GameObject flame = FLAME ;
		// The offset is applied to the home position rather than added to the current one, so
		// repeated calls don't stack. For example, home (0, 1, 0) becomes (0, 1.3, 0) when
		// adjusted and goes back to (0, 1, 0) otherwise.
		flame.transform.localPosition = mFlameHomePosition + ( inAdjust ? new Vector3( 0f, kFlameAdjustOffset, 0f ) : Vector3.zero );
	}

	public void setAllOrderLayer()
	{
		Part( ref mBgWall, "BgWall" ).sortingOrder = 0 ;
		Part( ref mAppliancesBase, "AppliancesBase" ).sortingOrder = kBaseOrder ;
		Part( ref mAppliancesCenter, "AppliancesCenter" ).sortingOrder = kBaseOrder + 1 ;
		Part( ref mAppliancesTop, "AppliancesTop" ).sortingOrder = kBaseOrder + 2 ;
		for( int i = 0; i < kItemsPerSide; i++ )
		{
			Item( true, i ).sortingOrder = kBaseOrder + 3 ;
			Item( false, i ).sortingOrder = kBaseOrder + 3 ;
		}
	}

	public int GetTopApplinceOrder()
	{
		return Part( ref mAppliancesTop, "AppliancesTop" ).sortingOrder ;
	}

	public SpriteRenderer getBgWallSpriteRenderer()
	{
		return Part( ref mBgWall, "BgWall" );
	}

	#endregion

	#region RECIPE

	public void SetMaxHealth( int inHealth )
	{
		mMaxHealth = inHealth ;
	}

	/// <summary>
	/// The hit points the recipe on this set needs (at least 1).
	/// </summary>
	public int GetMaxHealth()
	{
		// An unset or non-positive value reads as 1; for example, 0 gives 1.
		return Mathf.Max( 1, mMaxHealth );
	}

	public void SetAsLastRecipe( bool inIsLast )
	{
		mIsLastRecipe = inIsLast ;
	}

	public bool IsLastRecipe()
	{
		return mIsLastRecipe ;
	}

	#endregion

	#region ITEMS

	public void setLeftItemSprite( int inIndex, Sprite inSprite )
	{
		SetItem( Item( true, inIndex ), inSprite );
	}

	public void setRightItemSprite( int inIndex, Sprite inSprite )
	{
		SetItem( Item( false, inIndex ), inSprite );
	}

	public void setLeftItemPossition( int inIndex, Vector3 inLocalPosition )
	{
		Item( true, inIndex ).transform.localPosition = inLocalPosition ;
	}

	public void setRightItemPossition( int inIndex, Vector3 inLocalPosition )
	{
		Item( false, inIndex ).transform.localPosition = inLocalPosition ;
	}

	/// <summary>
	/// Gives a shelf item its spine (null: a still item).
	/// </summary>
	public void setItemAnimation( int inIndex, SkeletonDataAsset inAnimation, bool inLeft )
	{
		GameObject item = Item( inLeft, inIndex ).gameObject ;
		// Inactive children are searched too, so a Spine child disabled earlier is reused instead
		// of a second one being added.
		SkeletonAnimation skeleton = item.GetComponentInChildren< SkeletonAnimation >( true );
		if( inAnimation == null )
		{
			if( skeleton != null )
			{
				skeleton.ClearState();
				skeleton.enabled = false ;
			}
			return ;
		}
		if( skeleton == null )
		{
			GameObject spine = new GameObject( "Spine" );
			spine.transform.SetParent( item.transform, false );
			skeleton = spine.AddComponent< SkeletonAnimation >();
		}
		skeleton.enabled = true ;
		skeleton.skeletonDataAsset = inAnimation ;
		// Rebuilds the skeleton from the newly assigned asset, replacing any previous one.
		skeleton.Initialize( true );
	}

	public void StartItemAnimation()
	{
		// Only active children are found, and only enabled skeletons play, once on track 0.
		foreach( SkeletonAnimation skeleton in GetComponentsInChildren< SkeletonAnimation >() )
		{
			if( skeleton.enabled )
			{
				skeleton.AnimationState.SetAnimation( 0, "animation", false );
			}
		}
	}

	public void resetAnimation()
	{
		// Inactive children are included, so disabled skeletons are cleared too.
		foreach( SkeletonAnimation skeleton in GetComponentsInChildren< SkeletonAnimation >( true ) )
		{
			skeleton.ClearState();
		}
	}

	public void SetActiveStatusOfItems( bool inActive )
	{
		for( int i = 0; i < kItemsPerSide; i++ )
		{
			// An item shows only when activation is asked for and it has a sprite; empty slots
			// stay hidden.
			Item( true, i ).gameObject.SetActive( inActive && Item( true, i ).sprite != null );
			Item( false, i ).gameObject.SetActive( inActive && Item( false, i ).sprite != null );
		}
	}

	private static void SetItem( SpriteRenderer inItem, Sprite inSprite )
	{
		inItem.sprite = inSprite ;
		// A null sprite hides the item, so clearing a slot also removes it from view.
		inItem.gameObject.SetActive( inSprite != null );
	}

	#endregion
}
