/*
 * Shows the special event leaderboard for a Facebook-logged-in player: a header row for the
 * player, then ranked rows built from the server response. InitializeScreen fills the header and
 * starts DisplayLeaderBoard. That method checks the network, requests entries and either merges
 * the player into them by score or falls back to a single row for the player. Profile pictures
 * arrive later through OnProfilePicReceivedDelegate and go to the header or to cells whose FB_ID
 * matches. Rows are tracked in m_friendsDetailCellList and destroyed before a rebuild or when the
 * exit animation completes.
 */
using DG.Tweening;
using Facebook.Unity;
using Remy.UserInterface;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RYSpecialEventLeaderBoard : RYUserInterface
{
    [SerializeField]
    private RYSpecialEventLEaderBoardCell m_friendsDetailCellPrefab = null;
    [SerializeField]
    private RectTransform m_friendCellParentPanel = null;
    [SerializeField]
    private GameObject m_mainLoadingObj = null;
    [SerializeField]
    private Image m_profilePicOfCurrentUser = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI m_userScoreOfCurrentUser = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI m_playerNameOfCurrentUser = null;
    /// <summary>
    /// Facebook id shown in the header row, exposed through FB_ID.
    /// </summary>
    private string m_id;
    /// <summary>
    /// Every row instantiated by this screen, kept so they can be destroyed together and searched
    /// when a picture arrives.
    /// </summary>
    private List<RYSpecialEventLEaderBoardCell> m_friendsDetailCellList = new List<RYSpecialEventLEaderBoardCell>();

    public string FB_ID
    {
        get
        {
            return m_id;
        }
    }

    /// <summary>
    /// Tutorials are closed and the screen is populated before the base entry handling runs.
    /// </summary>
    public override void OnDialogueEntryAnimationStarted()
    {
        RYUserInterfaceManager.SharedInstance().mTutorials.CloseTutorials();
        InitializeScreen();
        base.OnDialogueEntryAnimationStarted();
    }

    public override void OnDialogueExitAnimationCompleted()
    {
        base.OnDialogueExitAnimationCompleted();
        ClearAllFriendsCell();
    }

    /// <summary>
    /// Without a Facebook login no rows are built and only the loading spinner is hidden.
    /// </summary>
    private void InitializeScreen()
    {
        if (RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN)
        {
            EnableMainLoading(true);
            InitializeCellForCurrentUser(new RYLeaderboardFriendInfo(RYFacebookManager.SharedInstance().CurrentUser.mFbID, RYFacebookManager.SharedInstance().CurrentUser.mFirstName, RYGamePlayer.SharedInstance().SCORE));
            DisplayLeaderBoard();
        }
        else
        {
            EnableMainLoading(false); 
        }
    }

    /// <summary>
    /// Removing then adding the handler keeps one subscription across repeated showings. The name
    /// becomes the localized "you" when the id belongs to the logged-in user. The picture requested
    /// at the end is delivered through the delegate.
    /// </summary>
    public void InitializeCellForCurrentUser(RYLeaderboardFriendInfo leaderbordFriendInfo)
    {
        RYFacebookManager.SharedInstance().OnProfilePicReceivedDelegate -= AssignProfilePicsForCurrentUser;
        RYFacebookManager.SharedInstance().OnProfilePicReceivedDelegate += AssignProfilePicsForCurrentUser;
        m_playerNameOfCurrentUser.text = leaderbordFriendInfo.GetName;
        m_userScoreOfCurrentUser.text = leaderbordFriendInfo.GetScore.ToString("n0");
        m_id = leaderbordFriendInfo.GetFbId;
        if (RYFacebookManager.SharedInstance().CurrentUser != null && m_id == RYFacebookManager.SharedInstance().CurrentUser.mFbID)
        {
            m_playerNameOfCurrentUser.text = RYLocalizationManager.SharedInstance().getLocalizedString("you");
        }
        RYFacebookManager.SharedInstance().GetFacebookProfilePic(m_id);
    }

    /// <summary>
    /// Builds a sprite covering the whole texture with a centred pivot.
    /// </summary>
    public void OnProfilePictureArrived(Texture2D image)
    {
        if (m_profilePicOfCurrentUser != null)
        {
            Sprite sprite = Sprite.Create(image, new Rect(0.0f, 0.0f, image.width, image.height), new Vector2(0.5f, 0.5f));
            m_profilePicOfCurrentUser.sprite = sprite;
        }
    }

    /// <summary>
    /// The spinner stays up during the network check. A failed request, an empty list or no network
    /// all fall back to AddUserCell. A non-empty list is copied before CreateMessageCell edits it,
    /// so the response list itself is left unchanged.
    /// </summary>
    private void DisplayLeaderBoard()
    {
        RYFacebookManager.SharedInstance().OnProfilePicReceivedDelegate -= AssignProfilePics;
        RYFacebookManager.SharedInstance().OnProfilePicReceivedDelegate += AssignProfilePics;
        EnableMainLoading(true);
        StartCoroutine(RYServerInterface.SharedInstance().CheckForInternet((bool isNetworkAvailable) =>
        {
            if (isNetworkAvailable)
            {
                EnableMainLoading(false);
                RYSocialItemManager.SharedInstance().GetSpecialEventLeaderBoard((bool response, List<RYLeaderboardFriendInfo> friendInfo) =>
                {
                    if (!response)
                    {
                        AddUserCell();
                    }
                    else
                    {
                        if (friendInfo.Count > 0)
                        {
                            CreateMessageCell(new List<RYLeaderboardFriendInfo>(friendInfo));
                        }
                        else
                        {
                            AddUserCell();
                        }
                    }
                });
            }
            else
            {
                AddUserCell();
            }
        }));

        
    }

    /// <summary>
    /// Fallback: one row for the logged-in player with rank 1 and the local score.
    /// </summary>
    private void AddUserCell()
    {
        if (RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN && RYFacebookManager.SharedInstance().CurrentUser != null)
        {
            RYSpecialEventLEaderBoardCell tempFriendsNodeCell = Instantiate(m_friendsDetailCellPrefab);
            tempFriendsNodeCell.transform.position = m_friendCellParentPanel.position;
            tempFriendsNodeCell.transform.SetParent(m_friendCellParentPanel);
            tempFriendsNodeCell.transform.localScale = Vector3.one;
            m_friendsDetailCellList.Add(tempFriendsNodeCell);
            tempFriendsNodeCell.InitializeCell(new RYLeaderboardFriendInfo(RYFacebookManager.SharedInstance().CurrentUser.mFbID, RYFacebookManager.SharedInstance().CurrentUser.mFirstName, RYGamePlayer.SharedInstance().SCORE), 1);
        }
    }

    /// <summary>
    /// The insertion logic treats entries as ordered by descending score. The player's entry is
    /// moved only when its stored score is below the local score: it is removed and reinserted
    /// before the first lower score. Example: scores 900, 500 (player), 300 with a local score of
    /// 700 become 900, 700, 300. A player absent from the list is inserted before the first lower
    /// score, or appended.
    /// </summary>
    private void CreateMessageCell(List<RYLeaderboardFriendInfo> leaderbordFriendInfo)
    {
        ClearAllFriendsCell();
        string currentUserFbId = RYFacebookManager.SharedInstance().CurrentUser.mFbID;
        int totalFriendCount = leaderbordFriendInfo.Count;
        int positionIndexOfCurrentPlayer = -1;
        bool isPlayerFoundInTheDictionary = false;
        int previousRank = RYGamePlayer.SharedInstance().USER_PREV_INDEX;
        int currentIndex = -1;

        ///Check for the current player if he is in the dictionary


        for (int i = 0; i < totalFriendCount; i++)
        {
          
            if (leaderbordFriendInfo[i].GetFbId == currentUserFbId)
            {
                // A stored score equal to or above the local score leaves the entry where it is.
                if (leaderbordFriendInfo[i].GetScore < RYGamePlayer.SharedInstance().SCORE)
                {
                    positionIndexOfCurrentPlayer = i;
                }
                isPlayerFoundInTheDictionary = true;
                break;
            }
        }

        RYLeaderboardFriendInfo userInfo = new RYLeaderboardFriendInfo(currentUserFbId, RYFacebookManager.SharedInstance().CurrentUser.mFirstName, RYGamePlayer.SharedInstance().SCORE);
        if (positionIndexOfCurrentPlayer != -1)  //Player was found in the dictionary
        {
            /// his store is greater than previous store. So we need to replace
            for (int i = 0; i < totalFriendCount; i++)
            {
                if (leaderbordFriendInfo[i].GetScore < RYGamePlayer.SharedInstance().SCORE)
                {
                    // The loop index cannot pass the old index, because the old entry itself
                    // already scores below the local score, so the insert position stays in range
                    // after the removal.
                    leaderbordFriendInfo.RemoveAt(positionIndexOfCurrentPlayer);
                    if (leaderbordFriendInfo.Count > 0)
                    {
                        leaderbordFriendInfo.Insert(i, userInfo);
                    }
                    else
                    {
                        leaderbordFriendInfo.Add(userInfo);
                    }
                    break;
                }
            }
        }
        else if (!isPlayerFoundInTheDictionary)
        {
            ///user not found. Append last approproate position.
            for (int i = 0; i < totalFriendCount; i++)
            {
                if (leaderbordFriendInfo[i].GetScore < RYGamePlayer.SharedInstance().SCORE)
                {
                    if (leaderbordFriendInfo.Count > 0)
                    {
                        leaderbordFriendInfo.Insert(i, userInfo);
                    }
                    else
                    {
                        leaderbordFriendInfo.Add(userInfo);
                    }
                    isPlayerFoundInTheDictionary = true;
                    break;
                }
            }
            if (!isPlayerFoundInTheDictionary)
            {
                leaderbordFriendInfo.Add(userInfo);
            }
        }
        // Recounted because the list may have grown by one.
        totalFriendCount = leaderbordFriendInfo.Count;

        ///Create the friends cell       
        for (int i = 0; i < totalFriendCount; i++)
        {
            RYSpecialEventLEaderBoardCell tempFriendsNodeCell = Instantiate(m_friendsDetailCellPrefab);
            tempFriendsNodeCell.transform.position = m_friendCellParentPanel.position;
            tempFriendsNodeCell.transform.SetParent(m_friendCellParentPanel);
            tempFriendsNodeCell.transform.localScale = Vector3.one;
            m_friendsDetailCellList.Add(tempFriendsNodeCell);
            // Ranks are the 1-based list positions.
            tempFriendsNodeCell.InitializeCell(leaderbordFriendInfo[i], i + 1);
        }

        // The player's entry is always in the list at this point, whether kept, moved or inserted,
        // so currentIndex ends non-negative.
        for (int i = 0; i < leaderbordFriendInfo.Count; i++)
        {
            if (leaderbordFriendInfo[i].GetFbId == currentUserFbId)
            {
                currentIndex = i;
                break;
            }
        }

        // Compares the new index with USER_PREV_INDEX. When the new index is lower and the player
        // is not last, the entry just below is stored as FRIEND_HIGHER_SCORE. Example: index 1,
        // previous rank 3 and four entries store entry 2 with rank 2.
        if (currentIndex < previousRank && currentIndex != (leaderbordFriendInfo.Count - 1))
        {
            RYGamePlayer.SharedInstance().FRIEND_HIGHER_SCORE = leaderbordFriendInfo[currentIndex + 1];
            RYGamePlayer.SharedInstance().FRIEND_HIGHER_SCORE_RANK = currentIndex + 1;
            RYGamePlayer.SharedInstance().USER_HIGHER_SCORE = new RYLeaderboardFriendInfo(currentUserFbId, RYFacebookManager.SharedInstance().CurrentUser.mFirstName, RYGamePlayer.SharedInstance().SCORE);
        }
    }

    /// <summary>
    /// Destroys each row's game object and empties the list, so later picture callbacks no longer
    /// reach those rows.
    /// </summary>
    private void ClearAllFriendsCell()
    {
        if (m_friendsDetailCellList != null)
        {
            for (int i = 0; i < m_friendsDetailCellList.Count; i++)
            {
                Destroy(m_friendsDetailCellList[i].gameObject);
            }
            m_friendsDetailCellList.Clear();
        }
    }

    /// <summary>
    /// Only pictures for the logged-in user's id reach the header.
    /// </summary>
    private void AssignProfilePicsForCurrentUser(string inFbId, Texture2D inPic)
    {
        string currentUserFbId = RYFacebookManager.SharedInstance().CurrentUser.mFbID;
        if (inFbId == currentUserFbId)
        {
            OnProfilePictureArrived(inPic);
        }
    }

    /// <summary>
    /// Delivers a picture to every row with the same FB_ID; a null id matches no row.
    /// </summary>
    private void AssignProfilePics(string inFbId, Texture2D inPic)
    {

        if (m_friendsDetailCellList != null && m_friendsDetailCellList.Count > 0)
        {
            for (int i = 0; i < m_friendsDetailCellList.Count; i++)
            {
                RYSpecialEventLEaderBoardCell leaderboardCell = m_friendsDetailCellList[i];
                if (leaderboardCell != null && inFbId != null && inFbId.Equals(leaderboardCell.FB_ID))
                {
                    leaderboardCell.OnProfilePictureArrived(inPic);
                }
            }
        }
    }
    /// <summary>
    /// DOKill stops any earlier spin so loops don't stack. When enabled, the spinner turns a
    /// relative -360 degrees per second, looping forever.
    /// </summary>
    private void EnableMainLoading(bool enable)
    {
        m_mainLoadingObj.SetActive(enable);
        m_mainLoadingObj.transform.DOKill();
        if (enable)
        {
            m_mainLoadingObj.transform.DORotate(new Vector3(0, 0, -360), 1, RotateMode.Fast).SetRelative().SetLoops(-1);
        }
    }

    public void OnClickBackButton()
    {
        OnBackButtonClick();
    }
}
