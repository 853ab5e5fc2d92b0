/*
 * Runs the dialog where the player picks friends to ask for lives. Each time the entry animation
 * starts, InitializeScreen resets the UI. It then checks the network and a daily request counter
 * kept in PlayerPrefs, fetches friends, and builds one selectable cell per friend.
 * CheckSelectedCells and RemoveSelectAllTick move m_removedTickCount, the number of unticked
 * cells, so the "selected/total" text and the send button stay in step. OnClickSend gathers the
 * ticked cells, requests gifts, removes the sent cells and raises the daily counter. All cells are
 * destroyed when the exit animation completes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Remy;
using Remy.UserInterface;

public class RYUIScreenAskForLives : RYUserInterface
{

	[SerializeField] private TextMeshProUGUI m_friendsCountText;
	[SerializeField] private RYUIScreenFriendsDetailCell m_friendsDetailCellPrefab;
	[SerializeField] private RectTransform m_friendCellParentPanel;
	[SerializeField] private Image m_sendButtonImage;
	[SerializeField] private Button m_sendButton;
	[SerializeField] private Material m_grayScaleMaterial;
	[SerializeField] private GameObject m_selectAllTick;
	[SerializeField] private ScrollRect m_scrollRect;
	[SerializeField] private Image m_allFriendsButtonImage;
	[SerializeField] private Image m_gameFriendsButtonImage;
	[SerializeField] private GameObject m_loadingObj;
	[SerializeField] private GameObject m_mainLoadingObj;
	[SerializeField] private Sprite m_tabActive;
	[SerializeField] private Sprite m_tabInActive;
	[SerializeField] private Image m_titlePanelImage;
	[SerializeField] private Image m_BGPanelImage;
	[SerializeField] private TextMeshProUGUI m_flyerText;
	[Header("Localization_Text")]
	[SerializeField] private TextMeshProUGUI m_titleText;
	[SerializeField] private TextMeshProUGUI m_titleText1;
	[SerializeField] private TextMeshProUGUI m_allFriendsText;
	[SerializeField] private TextMeshProUGUI m_gameFriendsText;
	[SerializeField] private TextMeshProUGUI m_sendText;
	[SerializeField] private TextMeshProUGUI m_limitReachedDescText;
	[SerializeField] private TextMeshProUGUI m_selectAllText;
	[SerializeField] private TextMeshProUGUI m_friendsSelectedText;

	/// <summary>
	/// Only OnClickSelectAll reads this, and InitializeScreen sets it to true.
	/// </summary>
	private bool m_canShowFriends = false;
	private bool m_isSelectAll = false;
	/// <summary>
	/// Count of unticked cells; the shown count is list size minus this. For example, 5 cells with
	/// 2 unticked shows "3/5".
	/// </summary>
	private int m_removedTickCount = 0;
	/// <summary>
	/// True while a gift request is in flight. It blocks back, select all and send.
	/// </summary>
	private bool m_isLoadingEnabled = false;
	/// <summary>
	/// Mirrors the main spinner. InitializeScreen skips the whole fetch while it is true, so
	/// reopening during a fetch starts no second one.
	/// </summary>
	private bool m_isServerRequestOnProgrss = false;
	private Vector3 m_initialFlyTextPos;
	/// <summary>
	/// Stops AnimateComingSoon from restarting the flyer while a fade is still running.
	/// </summary>
	private bool m_tweenPlaying;
	private List<RYUIScreenFriendsDetailCell> m_friendsDetailCellList = new List<RYUIScreenFriendsDetailCell> ();
    public eResponseStatus m_status;

	/// <summary>
	/// Resets all selection state to "everything selected" before any cells exist. Then,
	/// asynchronously, it either builds cells or shows one of three messages in
	/// m_limitReachedDescText, hiding the count texts in each message case.
	/// </summary>
	private void InitializeScreen ()
	{
		RYLocalizationManager.SharedInstance ().SetTextMat (m_titleText, FontMatType.eTitleMat);
		m_titlePanelImage.sprite = RYCellDisplayManager.SharedInstance ().GetUITitlePanlelSprite (false);
		m_BGPanelImage.sprite = RYCellDisplayManager.SharedInstance ().GetUIBGPanelSprite (false);
		m_canShowFriends = true;
		m_isSelectAll = true;
		m_selectAllTick.SetActive (true);
		m_removedTickCount = 0;
		m_allFriendsButtonImage.sprite = m_tabActive;
		m_gameFriendsButtonImage.sprite = m_tabInActive;
		m_titleText.text = RYLocalizationManager.SharedInstance ().getLocalizedString ("ask_for_lives");
		m_titleText1.text = RYLocalizationManager.SharedInstance ().getLocalizedString ("ask_for_lives");
		m_allFriendsText.text = RYLocalizationManager.SharedInstance ().getLocalizedString ("game_friends");
		m_gameFriendsText.text = RYLocalizationManager.SharedInstance ().getLocalizedString ("game_friends");
		m_sendText.text = RYLocalizationManager.SharedInstance ().getLocalizedString ("send");
		m_selectAllText.text = RYLocalizationManager.SharedInstance().getLocalizedString("select_all");
		m_friendsSelectedText.text = RYLocalizationManager.SharedInstance().getLocalizedString("friends_selected");
		m_flyerText.text = RYLocalizationManager.SharedInstance().getLocalizedString("request_sent");
		EnableLoading (false);
		EnableSendButton (false);
		m_limitReachedDescText.gameObject.SetActive (false);
		m_friendsSelectedText.gameObject.SetActive (false);
		m_friendsCountText.gameObject.SetActive (false);
		m_initialFlyTextPos = m_flyerText.transform.position;
		m_tweenPlaying = false;
		// Zero alpha keeps the flyer text hidden until a successful send animates it.
		ColorTweenUpdate(0);
		// Without this guard, a reopen during a pending fetch would start a second network check.
		if (!m_isServerRequestOnProgrss) {
			EnableMainLoading (true);
			StartCoroutine (RYServerInterface.SharedInstance ().CheckForInternet ((bool isNetworkAvailable) => {
				if (isNetworkAvailable) {
					// The counter is compared with <=, so with a maximum of 5 the counts 0 through
					// 5 still fetch and 6 shows the no-friends message.
					if(PlayerPrefs.GetInt("today_askfriend_count",0) <= RYConfigManager.SharedInstance().GetMaxAskFriends())
					{
					FetchFriends ((bool response, List<FBFriendInfoDetails> friendsDetail) => {
						EnableMainLoading (false);
						if (response) {
							// A successful fetch that returns no valid friends shows the limit
							// description instead of an empty list.
							if(friendsDetail.Count == 0)
							{
								EnableSendButton (false);
								RemoveSelectAllTick ();
								m_limitReachedDescText.gameObject.SetActive (true);
								m_limitReachedDescText.text = RYLocalizationManager.SharedInstance().getLocalizedString("askfriends_limit_desc");
								m_friendsSelectedText.gameObject.SetActive(false);
								m_friendsCountText.gameObject.SetActive(false);
							}
							else
							{
								m_limitReachedDescText.gameObject.SetActive (false);
								CreateFreindsCell (friendsDetail);
								EnableSendButton (true);
								m_friendsCountText.gameObject.SetActive(true);
								m_friendsSelectedText.gameObject.SetActive(true);
							}
						} else {
							EnableMainLoading (false);
							EnableSendButton (false);
							RemoveSelectAllTick ();
							m_limitReachedDescText.gameObject.SetActive (true);
							m_limitReachedDescText.text = RYLocalizationManager.SharedInstance().getLocalizedString("no_network_desc");
							m_friendsSelectedText.gameObject.SetActive(false);
							m_friendsCountText.gameObject.SetActive(false);
						}
					});
					}
					else
					{
						EnableMainLoading (false);
						EnableSendButton (false);
						RemoveSelectAllTick ();
						m_limitReachedDescText.gameObject.SetActive (true);
						m_limitReachedDescText.text = RYLocalizationManager.SharedInstance().getLocalizedString("askfriends_nofriends_desc");
						m_friendsSelectedText.gameObject.SetActive(false);
						m_friendsCountText.gameObject.SetActive(false);
					}
				} else {
					EnableMainLoading (false);
					EnableSendButton (false);
					RemoveSelectAllTick ();
					m_limitReachedDescText.gameObject.SetActive (true);
					m_limitReachedDescText.text = RYLocalizationManager.SharedInstance().getLocalizedString("no_network_desc");
					m_friendsSelectedText.gameObject.SetActive(false);
					m_friendsCountText.gameObject.SetActive(false);
				}
			}));
		}
	}

	/// <summary>
	/// On failure dataFriends stays null, so the handler receives (false, null); callers must test
	/// the flag before using the list. On success the raw list is passed through GetValidFriendList
	/// first.
	/// </summary>
	private void FetchFriends (System.Action<bool, List<FBFriendInfoDetails>> completionHandler)
	{
		List<FBFriendInfoDetails> dataFriends = null;
		RYFacebookManager.SharedInstance ().GetUserFriends ((bool status, List<FBFriendInfoDetails> resp) => {
			if (status) {
				dataFriends = RYSocialItemManager.SharedInstance ().GetValidFriendList (resp);
			}
			completionHandler (status, dataFriends);
		});
	}

	/// <summary>
	/// Initialization runs on every opening, so each visit fetches fresh friends.
	/// </summary>
	public override void OnDialogueEntryAnimationStarted ()
	{
		RYUserInterfaceManager.SharedInstance ().mTutorials.CloseTutorials ();
		InitializeScreen ();
		base.OnDialogueEntryAnimationStarted ();
	}

	public override void OnDialogueExitAnimationCompleted ()
	{
		base.OnDialogueExitAnimationCompleted ();
		// Destroying cells after exit means the next opening rebuilds them from a new fetch.
		ClearAllFriendsCell ();
	}

	public override void OnBackButtonClick ()
	{
		// Back is ignored while a send is pending, so the callback never runs against a closed
		// dialog.
		if (!m_isLoadingEnabled) {
			base.OnBackButtonClick ();
		}
	}

	/// <summary>
	/// A disabled button is shown by the grayscale material; null restores the image's default
	/// material.
	/// </summary>
	private void EnableSendButton (bool enable)
	{
		try {
			m_sendButton.enabled = enable;
			m_sendButtonImage.material = (enable) ? null : m_grayScaleMaterial;
		} catch {
			
		}
	}

	/// <summary>
	/// Clears old cells first, then builds one cell per friend under the panel. Each cell gets this
	/// screen, its ID and its name. All cells start selected, so the count text shows "N/N".
	/// </summary>
	private void CreateFreindsCell (List<FBFriendInfoDetails> friendListDetail)
	{
		ClearAllFriendsCell ();
		m_scrollRect.enabled = false;
		// Removing before adding keeps a single subscription across repeated openings, so each
		// picture is assigned once.
		RYFacebookManager.SharedInstance ().OnProfilePicReceivedDelegate -= AssignProfilePics;
		RYFacebookManager.SharedInstance ().OnProfilePicReceivedDelegate += AssignProfilePics;
		// The scroll rect stays disabled while cells are added and is re-enabled after the loop.
		for (int i = 0; i < friendListDetail.Count; i++) {
			RYUIScreenFriendsDetailCell socialFriendsInfoCellReference = Instantiate (m_friendsDetailCellPrefab);
			socialFriendsInfoCellReference.transform.position = m_friendCellParentPanel.position;
			socialFriendsInfoCellReference.transform.SetParent (m_friendCellParentPanel);
			socialFriendsInfoCellReference.transform.localScale = Vector3.one;
			m_friendsDetailCellList.Add (socialFriendsInfoCellReference);
			socialFriendsInfoCellReference.InitializeCell (this, friendListDetail [i].mFbID, friendListDetail [i].mFullName);
		}
		m_scrollRect.enabled = true;
		m_friendsCountText.text = string.Format("{0}/{0}",m_friendsDetailCellList.Count,m_friendsDetailCellList.Count);
	}

	/// <summary>
	/// Destroys every cell and empties the list. It leaves the scroll rect disabled;
	/// CreateFreindsCell turns it back on.
	/// </summary>
	private void ClearAllFriendsCell ()
	{
		m_scrollRect.enabled = false;
		if (m_friendsDetailCellList != null) {
			for (int i = m_friendsDetailCellList.Count - 1; i >= 0; i--) {
				Destroy (m_friendsDetailCellList [i].gameObject);
			}
			m_friendsDetailCellList.Clear ();
		}
	}

	/// <summary>
	/// DOKill stops any earlier rotation before a new one starts, so infinite loops never stack.
	/// The spinner turns a relative -360 degrees each second, forever.
	/// </summary>
	private void EnableMainLoading (bool enable)
	{
		m_isServerRequestOnProgrss = enable;
		if (m_mainLoadingObj != null) {
			m_mainLoadingObj.SetActive (enable);
			m_mainLoadingObj.transform.DOKill ();
			if (enable) {
				m_mainLoadingObj.transform.DORotate (new Vector3 (0f, 0f, -360f), 1f, RotateMode.Fast).SetRelative ().SetLoops (-1);
			}
		}
	}

	/// <summary>
	/// Called when a profile picture arrives. It gives the texture to every cell whose FB_ID equals
	/// the given ID and ignores null IDs.
	/// </summary>
	private void AssignProfilePics (string inFbId, Texture2D inPic)
	{
		if (m_friendsDetailCellList != null) {
			if (m_friendsDetailCellList.Count > 0) {
				for (int i = 0; i < m_friendsDetailCellList.Count; i++) {
					RYUIScreenFriendsDetailCell friendsCellInfo = m_friendsDetailCellList [i];
					if (friendsCellInfo != null && inFbId != null && inFbId.Equals (friendsCellInfo.FB_ID)) {
						friendsCellInfo.OnProfilePictureArrived (inPic);
					}
				}
			}
		}
	}

	/// <summary>
	/// The spinner replaces the send label on the button. Like EnableMainLoading, it kills the old
	/// tween before starting a new one.
	/// </summary>
	private void EnableLoading (bool enable)
	{
		m_isLoadingEnabled = enable;
		m_sendText.gameObject.SetActive (!enable);
		m_loadingObj.SetActive (enable);
		m_loadingObj.transform.DOKill ();
		if (enable) {
			m_loadingObj.transform.DORotate (new Vector3 (0f, 0f, -360f), 1f, RotateMode.Fast).SetRelative ().SetLoops (-1);
		}
	}

	/// <summary>
	/// Handles one cell being ticked again. When the unticked count reaches zero, the select-all
	/// tick returns. For example, 5 cells with 1 unticked becomes 0, the tick shows and the text
	/// reads "5/5". Send is enabled because at least one cell is now selected.
	/// </summary>
	public void CheckSelectedCells ()
	{
		--m_removedTickCount;
		if (m_removedTickCount <= 0) {
			m_removedTickCount = 0;
			m_selectAllTick.SetActive (true);
			m_isSelectAll = true;
		}
		EnableSendButton (true);
		m_friendsCountText.text = string.Format("{0}/{1}",(m_friendsDetailCellList.Count-m_removedTickCount),m_friendsDetailCellList.Count);
	}

	/// <summary>
	/// Handles one cell being unticked and disables send once every cell is unticked. For example,
	/// 3 cells with the third untick gives 3 &gt;= 3, so send turns off. It also clears the
	/// select-all tick on the message paths.
	/// </summary>
	public void RemoveSelectAllTick ()
	{
		m_selectAllTick.SetActive (false);
		m_isSelectAll = false;
		m_removedTickCount++;
		m_friendsCountText.text = string.Format("{0}/{1}",(m_friendsDetailCellList.Count-m_removedTickCount),m_friendsDetailCellList.Count) ;
		if (m_removedTickCount >= m_friendsDetailCellList.Count) {
			EnableSendButton (false);
		} else {
			EnableSendButton (true);
		}
	}

	/// <summary>
	/// Flips between all selected and none selected, and sets the unticked count to the full list
	/// size or to zero to match. It does nothing before friends load, while sending, or with an
	/// empty list.
	/// </summary>
	public void OnClickSelectAll ()
	{
		if (m_canShowFriends) {
			if (!m_isLoadingEnabled) {
				if (m_friendsDetailCellList != null && m_friendsDetailCellList.Count > 0) {
					m_isSelectAll = !m_isSelectAll;
					m_selectAllTick.SetActive (m_isSelectAll);
					m_removedTickCount = (!m_isSelectAll) ? m_friendsDetailCellList.Count : 0;
					for (int i = 0; i < m_friendsDetailCellList.Count; i++) {
						m_friendsDetailCellList [i].SelectCell (m_isSelectAll);
					}
					EnableSendButton (m_isSelectAll);
					m_friendsCountText.text = string.Format("{0}/{1}",(m_isSelectAll)? m_friendsDetailCellList.Count.ToString():"0",m_friendsDetailCellList.Count);
				}
			}
		}
	}

	/// <summary>
	/// Collects the selected cells' indices in ascending order, with their IDs and names. It sends
	/// one life request to them after a network check, and only on success updates the list and the
	/// daily counter.
	/// </summary>
	public void OnClickSend ()
	{
        List<int> mListIndex = new List<int>();
        Dictionary<string, string> mFbIDFbName = new Dictionary<string, string>();
        List<string> mFbID = new List<string>();

		if (!m_isLoadingEnabled) {

			for (int i = 0; i < m_friendsDetailCellList.Count; i++) {
				if (m_friendsDetailCellList [i].IS_SELECTED) {
                    mListIndex.Add(i);
                    // Dictionary.Add throws if two selected cells share an FB_ID.
                    mFbIDFbName.Add(m_friendsDetailCellList[i].FB_ID, m_friendsDetailCellList[i].FB_NAME);
                    mFbID.Add(m_friendsDetailCellList [i].FB_ID);
				}
			}
			// With nothing selected, no request or spinner starts.
			if (mListIndex.Count > 0) {
				EnableLoading (true);
				StartCoroutine (RYServerInterface.SharedInstance ().CheckForInternet ((bool networkAvailable) => {
					if (networkAvailable) {
                        RYSocialItemManager.SharedInstance().RequestGifts(mFbIDFbName, SocialItem.eLifes, 1, (bool response) => {
							EnableLoading (false);
                            if(response)
                            {
                                // When every cell was selected, the whole list is cleared and the
                                // request-sent message replaces it.
                                if (mListIndex.Count == m_friendsDetailCellList.Count)
                                {
                                    ClearAllFriendsCell();
                                    RemoveSelectAllTick();
                                    m_limitReachedDescText.gameObject.SetActive(true);
									m_limitReachedDescText.text = RYLocalizationManager.SharedInstance().getLocalizedString("askfriends_limit_desc_requestsent");
									m_friendsSelectedText.gameObject.SetActive(false);
									m_friendsCountText.gameObject.SetActive(false);
                                }
                                else
                                {
                                    // Indices are removed from highest to lowest so the ones still
                                    // pending keep their positions. For [1, 3], removing 3 first
                                    // leaves index 1 valid; removing 1 first would shift 3 to 2.
                                    for(int j = mListIndex.Count - 1; j >= 0; j--)
                                    {
                                        RYUIScreenFriendsDetailCell mObject = m_friendsDetailCellList[mListIndex[j]];
                                        m_friendsDetailCellList.RemoveAt(mListIndex[j]);
                                        Destroy(mObject.gameObject);
										m_friendsCountText.text = string.Format("{0}/{1}","0",m_friendsDetailCellList.Count) ;
                                        AnimateComingSoon();
                                    }
                                }

                                // The push notification result is only logged and does not affect
                                // the UI.
                                RYServerInterface.SharedInstance().SendPushNotificationMessage(Remy.MessageID.eFriendRequestedForLife, mFbID, null, null, (RYServerResponse resp) =>
                                {
                                    if (resp.m_status == eResponseStatus.Success)
                                    {
                                        RYUtilities.LogText("RYSocialItemManager: Special event LeaderBoard Sent");
                                    }
                                    else
                                    {
                                        RYUtilities.LogText("RYSocialItemManager: Special event Set LeaderBoard failed");
                                    }
                                });
								// The dictionary keys are the requested IDs, saved so they can be
								// recorded as already asked.
								List<string> tempRequestedUserId = new List<string>(mFbIDFbName.Keys);

                                RYUserConfigManager.SharedInstance().SaveRequestedUserId(tempRequestedUserId, false);
								
								// This is the counter that InitializeScreen compares with the
								// maximum on the next opening.
								PlayerPrefs.SetInt("today_askfriend_count",PlayerPrefs.GetInt("today_askfriend_count",0) + 1);
                                RYAnalyticsEventManager.SharedInstance().FacebookGiftSent();
								// Send stays off until a later tick change calls
								// CheckSelectedCells or RemoveSelectAllTick.
								EnableSendButton (false);
                            }
						});
					} else {
						DisplayNoNetworkDialogue ();
						EnableLoading (false);
					}
				}));
			}
		}
	}

	/// <summary>
	/// Passes localization keys, not text, to the shared simple dialogue.
	/// </summary>
	void DisplayNoNetworkDialogue ()
	{
		Dictionary<string, object> dictionaryData = new Dictionary<string, object> ();
		dictionaryData ["alert_type"] = SimpleAlertTypes.eNoNetwork;
		dictionaryData ["title"] = "no_network_title";
		dictionaryData ["desc"] = "no_network_desc";
		RYUserInterfaceManager.SharedInstance ().mSimpleDialogue.DisplaySimpleDialogue (dictionaryData);
	}

	/// <summary>
	/// Only swaps the tab sprites; the cell list is left unchanged.
	/// </summary>
	public void OnClickAllFriends ()
	{
		m_allFriendsButtonImage.sprite = m_tabActive;
		m_gameFriendsButtonImage.sprite = m_tabInActive;
	}

	public void OnClickGameFriends ()
	{
		m_allFriendsButtonImage.sprite = m_tabInActive;
		m_gameFriendsButtonImage.sprite = m_tabActive;
	}

	/// <summary>
	/// Moves the flyer from y -500 to 0 over 2 seconds while its alpha fades from 1 to 0 over 3
	/// seconds with InExpo. It stays mostly visible until near the end. It is called once per
	/// removed cell, but the flag lets only one run at a time.
	/// </summary>
	private void AnimateComingSoon ()
	{
		if (!m_tweenPlaying) {
			m_tweenPlaying = true;
			m_flyerText.transform.localPosition=new Vector3(0,-500,0f);
			ColorTweenUpdate (1);
			m_flyerText.transform.DOLocalMoveY (0, 2);
			m_flyerText.DOFade (0, 3).SetEase (Ease.InExpo).OnComplete (ColorTweenComplete);
		}
	}

	/// <summary>
	/// Sets white text with the given alpha.
	/// </summary>
	void ColorTweenUpdate (float val)
	{
		m_flyerText.color = new Color (1, 1, 1, val);
	}

	void ColorTweenComplete ()
	{
		m_tweenPlaying = false;
	}
}
