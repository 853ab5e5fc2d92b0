/*
 * Keeps one list of reusable effect components per requested type and hands out a free one, or
 * makes a new one when none is free. A piece counts as free while its GameObject is switched off.
 * GetAvailableAnimation switches it on when handing it out, and only switching it off again makes
 * it reusable. New pieces come from the first prefab in mPiecePrefabs that carries the type, else
 * from a bare GameObject with the component added. poolAllPieces fills the pool ahead of time only
 * for listed types without such a prefab, clearPool destroys everything, and the typed getters all
 * delegate to GetAvailableAnimation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pool of effect pieces the board plays (blasts, splashes, collections, flying items...). A piece is free again once it
/// has switched its own GameObject off at the end of its animation.
/// </summary>
public class RYPiecesMechanism : MonoBehaviour
{
	[SerializeField] private GameObject[] mPiecePrefabs = new GameObject[0];
	/// <summary>
	/// How many pieces poolAllPieces makes for each listed type that no prefab carries.
	/// </summary>
	[SerializeField] private int mPiecesPooledAtStart = 3;

	/// <summary>
	/// Keyed by the type passed to GetAvailableAnimation, so one component class requested as a
	/// base type and as its own type is pooled in two separate lists.
	/// </summary>
	private readonly Dictionary<Type, List<Component>> mPool = new Dictionary<Type, List<Component>>();

	/// <summary>
	/// The eight types poolAllPieces may fill ahead of play; every other type is only created on
	/// request.
	/// </summary>
	private static readonly Type[] kPiecesPooledAtStart = new Type[]
	{
		typeof(RYFireBlast), typeof(RYSplashesNew), typeof(RYFlashEffectPiece), typeof(RYEachCellblastEffect),
		typeof(RYIngredientCutPieces), typeof(RYIngridientPiece), typeof(RYScoreAnimation), typeof(RYDustEffect)
	};

	#region Pool
	public T GetAvailableAnimation<T>() where T : Component
	{
		List<Component> pieces;
		if (!mPool.TryGetValue(typeof(T), out pieces))
		{
			pieces = new List<Component>();
			mPool[typeof(T)] = pieces;
		}
		// Destroyed pieces compare equal to null under Unity's object equality and are dropped
		// before the search.
		pieces.RemoveAll(p => p == null);
		for (int i = 0; i < pieces.Count; i++)
		{
			// activeSelf ignores parents, so only the piece's own switch decides whether it is
			// free; the first free one in list order is reused.
			if (!pieces[i].gameObject.activeSelf)
			{
				pieces[i].gameObject.SetActive(true);
				return (T)pieces[i];
			}
		}
		// With no free piece the pool grows by one, and the new piece is handed out already
		// active.
		T piece = createPiece<T>();
		pieces.Add(piece);
		return piece;
	}

	private T createPiece<T>() where T : Component
	{
		GameObject prefab = null;
		// When several prefabs carry T, the first one in the array is used.
		for (int i = 0; mPiecePrefabs != null && i < mPiecePrefabs.Length && prefab == null; i++)
		{
			if (mPiecePrefabs[i] != null && mPiecePrefabs[i].GetComponent<T>() != null)
			{
				prefab = mPiecePrefabs[i];
			}
		}
		// Without a matching prefab the piece is an empty GameObject named after T, with only T
		// added below.
		GameObject pieceObject = prefab != null ? Instantiate(prefab) : new GameObject(typeof(T).Name);
		// Passing true keeps the instance's world position rather than taking on the pool object's
		// offset.
		pieceObject.transform.SetParent(transform, true);
		pieceObject.SetActive(true);
		T piece = pieceObject.GetComponent<T>();
		if (piece == null)
		{
			piece = pieceObject.AddComponent<T>();
		}
		return piece;
	}

	/// <summary>
	/// Tops the list up to inCount and never shrinks it, so a second call with the same count adds
	/// nothing. Pieces are made switched off so they count as free at once.
	/// </summary>
	private void preparePieces(Type inType, int inCount)
	{
		List<Component> pieces;
		if (!mPool.TryGetValue(inType, out pieces))
		{
			pieces = new List<Component>();
			mPool[inType] = pieces;
		}
		while (pieces.Count < inCount)
		{
			GameObject pieceObject = new GameObject(inType.Name);
			pieceObject.SetActive(false);
			pieceObject.transform.SetParent(transform, true);
			pieces.Add(pieceObject.AddComponent(inType));
		}
	}

	/// <summary>
	/// A type that some prefab carries is skipped, because bare pieces pooled for it would be
	/// handed out instead of prefab copies. Running this again adds nothing for types already
	/// filled.
	/// </summary>
	public void poolAllPieces()
	{
		for (int i = 0; i < kPiecesPooledAtStart.Length; i++)
		{
			bool hasPrefab = false;
			for (int p = 0; mPiecePrefabs != null && p < mPiecePrefabs.Length; p++)
			{
				hasPrefab |= mPiecePrefabs[p] != null && mPiecePrefabs[p].GetComponent(kPiecesPooledAtStart[i]) != null;
			}
			if (!hasPrefab)
			{
				preparePieces(kPiecesPooledAtStart[i], mPiecesPooledAtStart);
			}
		}
	}

	/// <summary>
	/// Destroys pieces in use as well as free ones. Unity carries out Destroy at the end of the
	/// frame, and the emptied map makes the next request create fresh pieces.
	/// </summary>
	public void clearPool()
	{
		foreach (List<Component> pieces in mPool.Values)
		{
			for (int i = 0; i < pieces.Count; i++)
			{
				if (pieces[i] != null)
				{
					Destroy(pieces[i].gameObject);
				}
			}
		}
		mPool.Clear();
	}
	#endregion

	#region Pieces
	/// <summary>
	/// Each getter hands out a pooled piece of its type through GetAvailableAnimation and adds
	/// nothing else.
	/// </summary>
	public RYEachCellblastEffect getCellBlastEffect() { return GetAvailableAnimation<RYEachCellblastEffect>(); }
	public RYFireBlast getAvailableBlastPiece() { return GetAvailableAnimation<RYFireBlast>(); }
	public RYSplashesNew getAvailableSplashesNewPiece() { return GetAvailableAnimation<RYSplashesNew>(); }
	public RYFlashEffectPiece getAvailableFlashEffectPiece() { return GetAvailableAnimation<RYFlashEffectPiece>(); }
	public RYDustEffect getAvailableDustEffect() { return GetAvailableAnimation<RYDustEffect>(); }
	public RYSpiralEffect getAvailableSpiralEffect() { return GetAvailableAnimation<RYSpiralEffect>(); }
	public RYIceCubeEffect getAvailableIceCubeEffect() { return GetAvailableAnimation<RYIceCubeEffect>(); }
	public RYHudEffect getAvailableHudEffect() { return GetAvailableAnimation<RYHudEffect>(); }
	public RYTextEffect getAvailableTextEffect() { return GetAvailableAnimation<RYTextEffect>(); }
	public RYBoosterParticle getAvailableBoosterParticleEffect() { return GetAvailableAnimation<RYBoosterParticle>(); }
	public RYMultipleIngredientBoosterEffect getAvailableMultipleIngredientConverterEffectPiece() { return GetAvailableAnimation<RYMultipleIngredientBoosterEffect>(); }
	public RYPestBusterCenterParticle getAvailablePestBusterCenterParticle() { return GetAvailableAnimation<RYPestBusterCenterParticle>(); }
	public RYPestBusterParticle getAvailablePestBusterParticle() { return GetAvailableAnimation<RYPestBusterParticle>(); }
	public RYComboMultiplierPiece getAvailableComboMultiplierPiece() { return GetAvailableAnimation<RYComboMultiplierPiece>(); }
	public RYScoreAnimation getAvailableScoreAnimationPieces() { return GetAvailableAnimation<RYScoreAnimation>(); }
	public RY3MovesPiece getAvailable3MovesBoosterPiece() { return GetAvailableAnimation<RY3MovesPiece>(); }
	public RYColorBombLine getAvailableColorBombLine() { return GetAvailableAnimation<RYColorBombLine>(); }
	public RYMagicWand getAvailableMagicWand() { return GetAvailableAnimation<RYMagicWand>(); }
	public RYSpatula getAvailableSpatula() { return GetAvailableAnimation<RYSpatula>(); }
	public RYPopperItemFall getAvailablePopperPiece() { return GetAvailableAnimation<RYPopperItemFall>(); }
	public RYCandyTrail getAvailableCandyTrail() { return GetAvailableAnimation<RYCandyTrail>(); }
	public RYCharcoalPiece getAvailableCharcoalPiece() { return GetAvailableAnimation<RYCharcoalPiece>(); }
	public RYIngredientSeed getAvailableIngredientSeed() { return GetAvailableAnimation<RYIngredientSeed>(); }
	public RYBroomStick getAvailableBroomStick() { return GetAvailableAnimation<RYBroomStick>(); }
	public RYBlockerPieces getAvailableBlockerPiece() { return GetAvailableAnimation<RYBlockerPieces>(); }
	public RYPizzaPiece getAvailablePizzaPiece() { return GetAvailableAnimation<RYPizzaPiece>(); }
	public RYRainboCakePiece getAvailableRainbowCakePiece() { return GetAvailableAnimation<RYRainboCakePiece>(); }

	public RYIngredientCutPieces getAvailableIngredientCutPieces(RYCell inCell)
	{
		return placedAt(GetAvailableAnimation<RYIngredientCutPieces>(), inCell);
	}

	public RYIngridientPiece getAvailableIngridientPiece(RYCell inCell)
	{
		return placedAt(GetAvailableAnimation<RYIngridientPiece>(), inCell);
	}

	/// <summary>
	/// Copies the cell's world position and local scale onto the piece. With a null cell the piece
	/// stays wherever it last was, at its last scale.
	/// </summary>
	private static T placedAt<T>(T inPiece, RYCell inCell) where T : Component
	{
		if (inCell != null)
		{
			inPiece.transform.position = inCell.transform.position;
			inPiece.transform.localScale = inCell.transform.localScale;
		}
		return inPiece;
	}
	#endregion

	#region Collections
	/// <summary>
	/// Goal collection pieces go through the same pool, one list per requested type.
	/// </summary>
	public RYStarCollection getAvailableStarCollection() { return GetAvailableAnimation<RYStarCollection>(); }
	public RYCupCakeCollection getAvailableCupCake() { return GetAvailableAnimation<RYCupCakeCollection>(); }
	public RYBasketCollection getAvailableBasket() { return GetAvailableAnimation<RYBasketCollection>(); }
	public RYCandyCollection getAvailableCandyCollection() { return GetAvailableAnimation<RYCandyCollection>(); }
	public RYChickeEggCollection getAvailableChickenEgg() { return GetAvailableAnimation<RYChickeEggCollection>(); }
	public RYGenericGoalCollection getAvailableGenericCollection() { return GetAvailableAnimation<RYGenericGoalCollection>(); }
	public RYWobblyJellyCollection getAvailableWobblyJellyCollection() { return GetAvailableAnimation<RYWobblyJellyCollection>(); }
	public RYItemCollection getAvailableItemPiece() { return GetAvailableAnimation<RYItemCollection>(); }
	public RYGroceryBagCollection getAvailableGroceryBag() { return GetAvailableAnimation<RYGroceryBagCollection>(); }
	public RYIcingFlowerCollection GetAvailableIcingFlowers() { return GetAvailableAnimation<RYIcingFlowerCollection>(); }
	#endregion
}
