using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level cup of the level map: its look (locked, played, current), the medals won on it, and the tap that plays it.
/// </summary>
public class RYLevelController : MonoBehaviour
{
	#region VARIABLES

	[ SerializeField ] private SpriteRenderer	mLevelRenderer ;
	[ SerializeField ] private RYLevelMapMedals	mMedalPrefab ;

	private RYLevelMapMedals	mMedal ;
	private int					mLevelNumber ;

	#endregion

	/// <summary>
	/// Sets the level's number and cup sprite; a played level gets its medals under the given parent; a level not yet
	/// reached takes no taps.
	/// </summary>
	public void SetLevelData( int inLevelNumber, Sprite inLevelSprite, bool inIsCurrentLevel, int inLastUnlockedLevel, TextMeshProUGUI inLevelNumberText, Transform inMedalParent )
	{
		mLevelNumber = inLevelNumber ;
		Button button = GetComponent< Button >();
		if( button != null )
		{
			button.interactable = inLevelNumber <= inLastUnlockedLevel ;
		}
		if( inLevelSprite != null )
		{
			mLevelRenderer.sprite = inLevelSprite ;
		}
		if( inLevelNumberText != null )
		{
			inLevelNumberText.text = inLevelNumber.ToString();
		}
		bool isPlayed = inLevelNumber < inLastUnlockedLevel ;
		if( isPlayed && mMedal == null && mMedalPrefab != null )
		{
			mMedal = Instantiate( mMedalPrefab, inMedalParent );
			mMedal.transform.position = transform.position ;
		}
		if( mMedal != null )
		{
			mMedal.gameObject.SetActive( isPlayed );
			mMedal.SetMedalCount( RYUserConfigManager.SharedInstance().getUserBadgeCountForLevel( inLevelNumber ) );
		}
	}

	/// <summary>
	/// The cup's button: the level map hears that this level was chosen.
	/// </summary>
	public void OnClickLevel()
	{
		GameEventManager.Instance.OnLevelPressed( mLevelNumber );
	}

	public RYLevelMapMedals getMedalObj()
	{
		return mMedal ;
	}
}
