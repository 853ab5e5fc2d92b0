using UnityEngine;

/// <summary>
/// Where one frame lies in a sprite sheet.
/// </summary>
public class _SpriteDataModel
{
	public struct textureData
	{
		public string	name ;
		public Rect		rect ;
		public Vector2	pivot ;
	}
}
