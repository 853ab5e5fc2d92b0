using TMPro;
using UnityEngine;

/// <summary>
/// The loading text of the game play screen: the percentage loaded, followed by dots that come and go.
/// </summary>
public class RYLoadingDotAnimation : MonoBehaviour
{
	private const float kDotInterval = 0.3f ;

	[ SerializeField ] private TextMeshProUGUI	mLoadingText ;
	[ SerializeField ] private string			mLoadingTextKey = "loading" ;

	private float	mPercentage ;
	private int		mDotCount ;
	private float	mNextDotTime ;

	public void UpdateLoadingText( float inPercentage )
	{
		mPercentage = inPercentage ;
		Refresh();
	}

	private void Update()
	{
		if( Time.time < mNextDotTime )
		{
			return ;
		}
		mNextDotTime = Time.time + kDotInterval ;
		mDotCount = ( mDotCount + 1 ) % 4 ;
		Refresh();
	}

	private void Refresh()
	{
		mLoadingText.text = string.Format( "{0} {1}%{2}", RYLocalizationManager.SharedInstance().getLocalizedString( mLoadingTextKey ), Mathf.RoundToInt( mPercentage ), new string( '.', mDotCount ) );
	}
}
