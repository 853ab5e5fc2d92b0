using UnityEngine;

/// <summary>
/// The medals (badges) won on one level, shown above its cup on the level map.
/// </summary>
public class RYLevelMapMedals : MonoBehaviour
{
	[ SerializeField ] private GameObject[] mMedals ;

	public void SetMedalCount( int inCount )
	{
		for( int i = 0; mMedals != null && i < mMedals.Length; i++ )
		{
			mMedals[ i ].SetActive( i < inCount );
		}
	}
}
