using TextFx;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hint panel of the game play screen: the hint picture, the chef who gives it and its text.
/// </summary>
public class RYHintUITemplate : MonoBehaviour
{
	public RectTransform			mIngredientHintHolder ;
	public Image					mChefimage ;
	public RectTransform			mBgHolder ;
	public TextMeshProUGUI			mDescriptionText ;
	public TextFxTextMeshProUGUI	mDescriptionTextFx ;
	public Image					mBulbImageImage ;

	[ SerializeField ] private GameObject mTryAgainHeader ;
	[ SerializeField ] private GameObject mHintHeader ;

	/// <summary>
	/// The header says "try again" when the hint comes after a failed try, else it is the plain hint header.
	/// </summary>
	public void TryAgainClick( bool inIsTryAgain )
	{
		mTryAgainHeader.SetActive( inIsTryAgain );
		mHintHeader.SetActive( !inIsTryAgain );
	}
}
