/*
 * Rebuilds the announcement rows each time the dialogue opens, copying the template row once for
 * each announcement from RYAnnouncementManager and keying the rows by id. It marks every id as
 * viewed and hides the indicator, then asks the server for like counts. The reply fills in each
 * row's Likes text. OnClickLike records the like locally first, sends the ids still waiting to go
 * out, and refreshes the counts whether the send worked or not.
 */
using System;
using System.Collections.Generic;
using Remy;
using Remy.UserInterface;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The announcements from the game server, one row each with its likes; Like sends the player's likes to the server.
/// Opening the screen marks them as seen.
/// </summary>
public class RYUIScreenAnnouncements : RYUserInterface
{
	#region VARIABLES

	[ SerializeField ] private TextMeshProUGUI	mTitleText ;
	[ SerializeField ] private GameObject		mAnnouncementTemplate ;

	/// <summary>
	/// The live rows by announcement id. UpdateLikes walks them.
	/// </summary>
	private readonly Dictionary< ushort, GameObject >	mRows = new Dictionary< ushort, GameObject >();

	#endregion

	public override void OnDialogueEntryAnimationStarted()
	{
		mTitleText.text = RYLocalizationManager.SharedInstance().getLocalizedString( "announcements" );
		// Rows from an earlier opening are destroyed, so reopening does not stack copies.
		foreach( GameObject row in mRows.Values )
		{
			Destroy( row );
		}
		mRows.Clear();
		foreach( Dictionary< string, object > announcement in RYAnnouncementManager.Instance.GetAllAnnoucements())
		{
			// Convert.ToUInt16 throws when the id is outside the ushort range.
			ushort id = Convert.ToUInt16( announcement[ "id" ] );
			// Each copy goes under the template's own parent, so it joins the same list layout.
			GameObject row = Instantiate( mAnnouncementTemplate, mAnnouncementTemplate.transform.parent );
			row.name = "Announcement" + id ;
			row.SetActive( true );
			row.transform.Find( "Title" ).GetComponent< TextMeshProUGUI >().text = announcement.ContainsKey( "title" ) ? announcement[ "title" ].ToString() : string.Empty ;
			row.transform.Find( "Message" ).GetComponent< TextMeshProUGUI >().text = announcement.ContainsKey( "message" ) ? announcement[ "message" ].ToString() : string.Empty ;
			// Each listener captures its own row's id.
			row.transform.Find( "LikeButton" ).GetComponent< Button >().onClick.AddListener( () => OnClickLike( id ));
			mRows[ id ] = row ;
		}
		RYUserConfigManager.SharedInstance().AddViewedAnnouncementIds( RYAnnouncementManager.Instance.GetAllAnnoucementsIds());
		RYAnnouncementManager.Instance.ShowIndicator = false ;
		UpdateLikes();
		base.OnDialogueEntryAnimationStarted();
	}

	private void UpdateLikes()
	{
		RYServerInterface.SharedInstance().GetAnnoucementsLikes( ( RYServerResponse inResponse ) =>
		{
			// A failed or empty reply leaves likes null, so every row shows "0".
			Dictionary< string, object > data = inResponse != null && inResponse.m_status == eResponseStatus.Success ? inResponse.m_data as Dictionary< string, object > : null ;
			Dictionary< string, object > likes = data != null && data.ContainsKey( "likes" ) ? data[ "likes" ] as Dictionary< string, object > : null ;
			foreach( KeyValuePair< ushort, GameObject > row in mRows )
			{
				if( row.Value == null )
				{
					continue ;
				}
				// The server keys like counts by the id's text form.
				string count = likes != null && likes.ContainsKey( row.Key.ToString()) ? likes[ row.Key.ToString() ].ToString() : "0" ;
				string liked = RYUserConfigManager.SharedInstance().isUserLikedAnnoucementId( row.Key ) ? RYLocalizationManager.SharedInstance().getLocalizedString( "announcement_liked" ) : string.Empty ;
				// The count fills the localized format. The "liked" text is added when the player
				// has liked this announcement.
				row.Value.transform.Find( "Likes" ).GetComponent< TextMeshProUGUI >().text = string.Format( RYLocalizationManager.SharedInstance().getLocalizedString( "announcement_likes" ), count ) + liked ;
			}
		});
	}

	public void OnClickLike( ushort inId )
	{
		// A second like on the same announcement is ignored.
		if( RYUserConfigManager.SharedInstance().isUserLikedAnnoucementId( inId ))
		{
			return ;
		}
		RYUserConfigManager.SharedInstance().SetUserReactionForAnnoucementId( inId, true );
		RYServerInterface.SharedInstance().LikedOnAnnoucementsId( RYUserConfigManager.SharedInstance().GetAnnoucementIdsToSendToServer(), ( RYServerResponse inResponse ) =>
		{
			if( inResponse != null && inResponse.m_status == eResponseStatus.Success )
			{
				// The pending ids are marked as sent only when the server accepts them.
				RYUserConfigManager.SharedInstance().AnnoucementIdsUpdatedInServer();
			}
			// Counts are refreshed even after a failed send.
			UpdateLikes();
		});
	}
}
