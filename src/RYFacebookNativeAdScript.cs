using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A native ad cell among the achievement cells: shows the ad's icon and cover and registers its button for impressions.
/// </summary>
public class RYFacebookNativeAdScript : MonoBehaviour
{
	[ SerializeField ] private Image	mIconImage ;
	[ SerializeField ] private Image	mCoverImage ;
	[ SerializeField ] private Button	mCallToActionButton ;

	public void InitilizeCell( RYNativeAdsLoadandCache inAdsHolder )
	{
		if( inAdsHolder == null )
		{
			gameObject.SetActive( false );
			return ;
		}
		mIconImage.sprite = inAdsHolder.m_iconImages ;
		mCoverImage.sprite = inAdsHolder.m_coverImages ;
		inAdsHolder.ChangeImpressionData( mCallToActionButton );
	}
}
