using UnityEngine;
 
/// <summary>
/// This script can be used to scroll UVs of an object. 
/// The horizontal and vertical scroll rates are taken from a vector2 variable in the inspector. 
/// Also, the name of the texture to be animated is based on the string from the inspector.
/// </summary>
public class ScrollingUVs_Layers : MonoBehaviour {
/// <summary>
/// The UV animation rate. Scrolling speed.
/// </summary>
public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
/// <summary>
/// The texture name. For instance, if there are two texture layers, main and bump, then name of the layer would be "_MainTex" or "_BumpMap".
/// </summary>
public string textureName = "_MainTex";

Vector2 uvOffset = Vector2.zero;
 
void LateUpdate() 
{
	// The offset keeps adding up and never wraps. Scaling by frame time makes the rate per second:
	// a rate of (1,0) gives an offset of (0.5,0) after 0.5 s.
	uvOffset += ( uvAnimationRate * Time.deltaTime );
	if(GetComponent<Renderer>().enabled)
	{
		// This writes to sharedMaterial, so every renderer that uses the same material scrolls
		// along with this one.
		GetComponent<Renderer>().sharedMaterial.SetTextureOffset( textureName, uvOffset );
	}
}
}
