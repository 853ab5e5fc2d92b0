/*
 * Each cell is set up by InitializeCell, which activates it, selects it and asks RYFacebookManager
 * for the friend's picture; OnProfilePictureArrived shows the picture later. A tap toggles the
 * tick and tells the owning screen: a new selection makes it check the selected cells, a
 * deselection removes its select-all tick.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One friend of the ask-for-lives list: name, picture and a tick the player toggles.
/// </summary>
public class RYUIScreenFriendsDetailCell : MonoBehaviour
{
	#region VARIABLES

	[ SerializeField ] private TextMeshProUGUI	mNameText ;
	[ SerializeField ] private RawImage			mProfilePicture ;
	[ SerializeField ] private GameObject		mSelectedTick ;

	private RYUIScreenAskForLives	mScreen ;
	private string					mFbId ;
	private string					mFbName ;
	private bool					mIsSelected ;

	#endregion

	#region PROPERTIES

	public string FB_ID { get { return mFbId ; } }

	public string FB_NAME { get { return mFbName ; } }

	public bool IS_SELECTED { get { return mIsSelected ; } }

	#endregion

	public void InitializeCell( RYUIScreenAskForLives inScreen, string inFbId, string inFbName )
	{
		mScreen = inScreen ;
		mFbId = inFbId ;
		mFbName = inFbName ;
		mNameText.text = inFbName ;
		gameObject.SetActive( true );
		// New cells start ticked.
		SelectCell( true );
		RYFacebookManager.SharedInstance().GetFacebookProfilePic( mFbId );
	}

	public void SelectCell( bool inSelect )
	{
		mIsSelected = inSelect ;
		mSelectedTick.SetActive( inSelect );
	}

	public void OnClickCell()
	{
		SelectCell( !mIsSelected );
		if( mIsSelected )
		{
			mScreen.CheckSelectedCells();
		}
		else
		{
			mScreen.RemoveSelectAllTick();
		}
	}

	public void OnProfilePictureArrived( Texture2D inPicture )
	{
		// A null picture leaves whatever texture the image already had.
		if( inPicture != null )
		{
			mProfilePicture.texture = inPicture ;
		}
	}
}
