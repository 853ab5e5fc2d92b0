/*
 * Asset that maps each chef type to its portrait sprite through a list edited in the inspector.
 */
using System.Collections.Generic;
using Remy;
using UnityEngine;

/// <summary>
/// The portrait of every chef (Chef_Sprites/All_Chef_Sprites).
/// </summary>
public class RYAllChefsSpriteScriptableObject : ScriptableObject
{
	[System.Serializable]
	public class ChefSprite
	{
		public ChefType	mChef ;
		public Sprite	mSprite ;
	}

	public List< ChefSprite > mChefSprites = new List< ChefSprite >();

	public Sprite GetSpriteForChef( ChefType inChef )
	{
		// Find stops at the first match, so if a chef appears twice the first entry wins; a chef
		// with no entry yields null.
		ChefSprite found = mChefSprites.Find( ( ChefSprite inEntry ) => inEntry.mChef == inChef );
		return found != null ? found.mSprite : null ;
	}
}
