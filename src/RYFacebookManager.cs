/*
 * Handles Facebook login, the current user's details, friends, profile pictures, sharing and
 * invites through the Facebook Unity SDK, from a singleton component that is created on first use.
 * Awake starts SDK initialisation, and resuming the app starts it again. Once the SDK is ready,
 * each run checks the app link, activates the app and fetches the user's details. A login request
 * stores the caller's callback, and TriggerLoginCallback fires it once with the outcome of
 * OnSuccessfulLogin or GetMyDetails and then clears it. Profile pictures are downloaded by
 * coroutine, cached per ID and announced through OnProfilePicReceivedDelegate, while a successful
 * share or invite adds to the user's social activity counts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Remy;
using Facebook;
using Facebook.Unity;

public class RYFacebookManager : MonoBehaviour
{
	private static RYFacebookManager mGlobalRef;
	// Properties
	private FacebookUserDetails mCurrentUser;
	/// <summary>
	/// Read permissions requested by LoginWithReadPermission.
	/// </summary>
	private List<string> mReadPermissionList = new List<string>()
	{
		"public_profile",
		"email",
		"user_friends",
		"user_gender",
	};
	/// <summary>
	/// Downloaded profile textures keyed by Facebook ID. A second download for the same ID
	/// overwrites its entry, and GetFacebookProfilePic answers from here without a new request.
	/// </summary>
	private Dictionary<string, Texture2D> mCachedFbPics = new Dictionary<string, Texture2D>();
	/// <summary>
	/// Holds the texture from the most recent successful download, shared by all DownloadProfilePic
	/// runs.
	/// </summary>
	private Texture2D mFbProfilePic = null;

	// Login callback
	private System.Action<bool, FacebookUserDetails> mLoginCallback = null;
	// Delegates
	public delegate void OnFBProfilePicFetched(string fbId, Texture2D texture);
	/// <summary>
	/// Raised with the ID and texture both for cache hits and for finished downloads.
	/// </summary>
	public event OnFBProfilePicFetched OnProfilePicReceivedDelegate;

	public FacebookUserDetails CurrentUser
	{
		get
		{
			return mCurrentUser;
		}
	}

    public void MacOSCheckValidityOfLogin()
    {
    }

	/// <summary>
	/// On first use this creates a new child GameObject under the persistent utility controller
	/// root and adds this component. AddComponent runs Awake, which starts SDK initialisation.
	/// </summary>
	public static RYFacebookManager SharedInstance()
	{
		if(mGlobalRef == null)
		{
			//check if object is present in scene if not create one as component of RYUtilityManagerControllerGameObj
			GameObject rootPersist = RYUtilityManagerController.GetController();
			GameObject lNewChild = new GameObject("RYFacebookManager");
			lNewChild.transform.SetParent(rootPersist.transform);
			mGlobalRef = lNewChild.AddComponent<RYFacebookManager>();
		}
		return mGlobalRef;
	}

	void Awake()
	{
		InitializeFacebookSDK();
	}
	#region BASIC FACEBOOK
	/// <summary>
	/// When the SDK is already initialised, the app link check, activation and detail fetch run at
	/// once. Otherwise the same three steps run in the Init completion callback, so they only run
	/// once initialisation has finished.
	/// </summary>
	void InitializeFacebookSDK()
	{
		 
		if(FB.IsInitialized)
		{
			FB.GetAppLink(DeepLinkCallback);
			RYUtilities.LogText("RYFacebookManager: Already Initialized Activating The App");
            FB.ActivateApp();
			GetMyDetails();
		}
		else
		{
			RYUtilities.LogText("RYFacebookManager: Calling Facebook Init");
			FB.Init(() =>
			{
				FB.GetAppLink(DeepLinkCallback);
				FB.ActivateApp();
				GetMyDetails();
			});
		}
	}
    public void GetDetailsForGameroom()
     {
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // pauseStatus is false on resume, so coming back to the app repeats the deep link check
        // and the detail fetch.
        if (!pauseStatus)
        {
            InitializeFacebookSDK();
        }
    }

    public bool IS_FB_LOGGEDIN
	{
		get
		{
			return FB.IsLoggedIn;
		}
	}

	public void LoginWithReadPermission(System.Action<bool, FacebookUserDetails> inCallback)
	{
			// On low-end devices the pause-from-OS flag is set before the login UI takes focus.
			if (RYUtilities.IS_LOW_END) 
			{
				RYUtilities.PAUSED_FROM_OS = true;
			}

		// When already logged in, the callback is neither stored nor called. A null callback
		// leaves any earlier stored callback in place.
		if(IS_FB_LOGGEDIN == false)
		{
			RYUtilities.LogText("Calling Facebook Loggin");
			FB.LogInWithReadPermissions(mReadPermissionList, OnSuccessfulLogin);
									 
			if(inCallback != null)
			{
				mLoginCallback = inCallback;
			}
		}
		else
		{
			RYUtilities.LogText("Already LoggedIn to FaceBook");
		}
	}

	/// <summary>
	/// Worked example with a Url whose Query is "?id=42&amp;target_url=x". Splitting on
	/// "&amp;target_url" gives "?id=42", splitting that on "?id=" gives "42", and that converts to
	/// 42. A missing "?id=" or a non-numeric ID throws, and the catch only logs it.
	/// </summary>
	private void DeepLinkCallback(IAppLinkResult result)
	{
		if (!string.IsNullOrEmpty(result.Url))
		{
			try
			{
				string searchFor = "&target_url";
                searchFor = "&target_url";
                 
                 
                var u = new System.Uri(result.Url);
                string[] pick = u.Query.Split(new string[] { searchFor }, System.StringSplitOptions.None);
				int link_id = System.Convert.ToInt32(pick[0].Split(new string[] { "?id=" }, System.StringSplitOptions.None)[1]);
				 
				CheckIfDeeplinkOfferDisplay(link_id, null);

				RYUtilities.LogText("DeepLinkCallback URL ---------> " + result.Url);
			}

			catch
			{
				RYUtilities.LogText("DeepLinkCallback URL ---------> Exception");
			}
		}
		else
		{
			RYUtilities.LogText("DeepLinkCallback Error---------> "+result.Error);
		}
	}

	public void CheckIfDeeplinkOfferDisplay(int inDeeplinkId, System.Action<bool> inCallback)
	{
		// Only a successful response holding an "offer_data" dictionary shows the reward dialogue
		// and stores the ID under "deepLink_id". Every other branch reports false. The success
		// path does not call inCallback.
		RYServerInterface.SharedInstance().CheckForDeepLinkOffer (inDeeplinkId, (RYServerResponse resp) =>
		{

			if(resp.m_status == eResponseStatus.Success)
			{
				if(resp.m_data != null)
				{
					Dictionary<string, object> tmpDictRes = resp.m_data as Dictionary<string,object> ;
					if( tmpDictRes != null && tmpDictRes.ContainsKey("offer_data") )
					{
						Dictionary<string, object> tmpDict = tmpDictRes["offer_data"] as Dictionary<string, object>;
						if( tmpDict != null )
						{
							PlayerPrefs.SetInt("deepLink_id", inDeeplinkId);
							RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplayDeeplinkRewardDialogue(tmpDict);
						}
						else if(inCallback != null) 
						{
							inCallback(false);
						}
					}
					else if(inCallback != null) 
					{
						inCallback(false);
					}
				}
				else if(inCallback != null) 
				{
					inCallback(false);
				}
			}
			else if(inCallback != null) 
			{
				inCallback(false);
			}
		});
	}

 

	/// <summary>
	/// When not logged in, nothing happens and inCompletion is never called. On Android and iOS
	/// this asks the Graph API for up to 5000 friends. On other platforms three fixed entries are
	/// returned at once.
	/// </summary>
	public void GetUserFriends(System.Action<bool, List<FBFriendInfoDetails> > inCompletion)
	{
		List<FBFriendInfoDetails> retVal = new List<FBFriendInfoDetails>();
		if(IS_FB_LOGGEDIN)
		{
			// Limit the number of friends that are returned
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				FB.API("me/friends?limit=5000", HttpMethod.GET, delegate (IGraphResult response) 
				{
					if(string.IsNullOrEmpty(response.Error) == false)
					{
						RYUtilities.LogText("RYFacebookManager: Received error in response");
						RYUtilities.LogText(response.Error);
						if(inCompletion != null)
						{
							inCompletion(false, null);
						}
						return;
					}
					
					if(response.Cancelled == true)
					{
						RYUtilities.LogText("RYFacebookManager: Action was denied or cancelled");
						if(inCompletion != null)
						{
							inCompletion(false, null);
						}
						return;
					}
					
					// When the result dictionary is null or empty, inCompletion is not called at
					// all; only the count is logged below.
					if(RYUtilities.isGameObjectNull(response.ResultDictionary) == false && response.ResultDictionary.Count != 0)
					{
						RYUtilities.LogText("RYFacebookManager: Friends Received from Facebook");
						Dictionary<string, object> lDatafriends = response.ResultDictionary as Dictionary<string, object>;
						List<object> lData = lDatafriends["data"] as List<object>;

						if(lData.Count != 0)
						{
							foreach(object entry in lData)
							{
								Dictionary<string, object> row = entry as Dictionary<string, object>;

								// Logs every field of each friend entry.
								foreach(KeyValuePair<string, object> d in entry as Dictionary<string, object>)
								{
									RYUtilities.LogText("Key: " + d.Key + " Value " + d.Value.ToString());
								}
								string lId = null;
								string lName = null;
								if(row != null)
								{
									if(row.ContainsKey("name"))
									{
										lName  = row["name"].ToString();
									}

									if(row.ContainsKey("id"))
									{
										lId  = row["id"].ToString();
										// Each friend ID also starts a profile picture fetch,
										// which is served from the cache or downloaded.
										GetFacebookProfilePic(lId);
									}
								}
								// Entries missing either an id or a name are dropped.
								if(lId != null && lName != null)
								{
									try
									{
										// A multi-word name keeps only its first word, so "Ana
										// Lee" becomes "Ana". A one-word name is kept whole.
										string[] lFirstName = lName.Split(' ');
										if (lFirstName != null && lFirstName.Length > 1) 
										{
											retVal.Add(new FBFriendInfoDetails(lId, lFirstName [0]));
										} 
										else
										{
											retVal.Add(new FBFriendInfoDetails(lId, lName));
										}
									}
									catch
									{
										retVal.Add(new FBFriendInfoDetails(lId, lName));
									}
								}
							}
						}
						if(inCompletion != null)
						{
							inCompletion(true, retVal);
						}
					}
					if (retVal.Count > 0)
					{
						RYUtilities.LogText (string.Format("{0} Friends Play Remy",retVal.Count));
					}
                    else
					{
                        RYUtilities.LogText("RYLevelMapScreen: No friends Play Remy");
                    }
					 
				});
			}
			else
			{
				retVal.Add(new FBFriendInfoDetails("100000000000001", "Sample Friend"));
				retVal.Add(new FBFriendInfoDetails("100000000000002", "Demo"));
				retVal.Add(new FBFriendInfoDetails("100000000000003", "Tester"));

				if(inCompletion != null)
				{
					inCompletion(true, retVal);
				}
			}
		}
	}

	// Using this API to share some content
	public void ShareLinkWithImage(string inLinkToShare, System.Action<bool> inCallback, string inTitle, string inDescription)
	{
		// Title, description and link go into the share page URL without escaping, and then the
		// whole string is escaped with EscapeUriString. The same URI is passed as both the content
		// link and the photo.
		string lEncryptedQuote = string.Format("http://www.share-host.example/rustleup/remy_share/index.php?title={0}&desc={1}&url={2}&&scrape=true", inTitle, inDescription, inLinkToShare);

		lEncryptedQuote = System.Uri.EscapeUriString(lEncryptedQuote);

		// When not logged in, nothing is shared and inCallback is not called.
		if (IS_FB_LOGGEDIN) 
		{
			FB.ShareLink(new System.Uri(lEncryptedQuote), inTitle, inDescription, new System.Uri(lEncryptedQuote), delegate (IShareResult response) 
			{
				if(string.IsNullOrEmpty(response.Error) == false)
				{
					RYUtilities.LogText("RYFacebookManager:Share Link Image Received error in response" + response.Error);
					RYUtilities.LogText(response.Error);
					if(inCallback != null)
					{
						inCallback(false);
					}
					return;
				}
				
				if(response.Cancelled == true)
				{
					RYUtilities.LogText("RYFacebookManager:Share Link Image Action was denied or cancelled");
					if(inCallback != null)
					{
						inCallback(false);
					}
					return;
				}
				RYUtilities.LogText("RYFacebookManager:Share Link Image Success" );
				if(inCallback != null)
				{
					inCallback(true);
				}
				// The share count is updated only on success, after the callback has run.
				RYUserConfigManager.SharedInstance().SetSocialActivitiesCount(SocialActivities.eShares);

			});
		}
	}

	public void FacebookShareOpenGraphStory(string inPhotoURL, System.Action<bool> inCallback,string inParamTitle,string inParamDesc,FbShareOpenGraphType graphType)
	{

		try
		{
			// Without publish_actions this first requests it. PublishOpenGraphStoryUsingAPI then
			// runs in that login callback whatever the login result. The catch covers only
			// exceptions thrown before the asynchronous callbacks run.
			if(CanPublishContents() == false)
			{
				FB.LogInWithPublishPermissions(new List<string>() {"publish_actions"}, (response) => 
				{
					PublishOpenGraphStoryUsingAPI(inPhotoURL,inParamTitle,inParamDesc,inCallback,graphType);
				});
			}
			else
			{
				PublishOpenGraphStoryUsingAPI(inPhotoURL,inParamTitle,inParamDesc,inCallback,graphType);
			}
		}
		catch
		{
		
		}
	}

	public void PublishOpenGraphStoryUsingAPI(string inPhotoURL, string inParamTitle, string inParamDesc, System.Action<bool> inCallback,FbShareOpenGraphType graphType)
	{
		string lEncryptedQuote = string.Format("http://www.share-host.example/rustleup/remy_share/index.php?title={0}&desc={1}&url={2}&&scrape=true",inParamTitle,inParamDesc,inPhotoURL);
		
		lEncryptedQuote = System.Uri.EscapeUriString(lEncryptedQuote);
		// graphType is set to eVictory before use, so the POST goes to the eVictory path under the
		// "victory" key whatever the caller passes.
		graphType = Remy.FbShareOpenGraphType.eVictory;
		var lPaybackgame = new Dictionary<string,string>();
		// The Graph API parameters are the object URL keyed by GetOGType, plus explicit-share and
		// feed-story flags.
		lPaybackgame.Add(GetOGType(graphType),lEncryptedQuote);
		lPaybackgame.Add("fb:explicitly_shared","true");
		lPaybackgame.Add("no_feed_story","false");

		FB.API(GetAPIpath(graphType), HttpMethod.POST, (result) =>
		{
			// With a null inCallback the result is ignored entirely, including the share count.
			if (inCallback != null)
			{
				if(string.IsNullOrEmpty(result.Error) == false)
				{
					RYUtilities.LogText("error" + result.Error);
					inCallback(false);
				}
				else if (result.Cancelled == true)
				{
					RYUtilities.LogText("canceled");
					inCallback(false);
				}
				else 
				{
					RYUtilities.LogText("Sucess Share");
					inCallback(true);
					RYUserConfigManager.SharedInstance().SetSocialActivitiesCount(SocialActivities.eShares);
				}
			}
		}, lPaybackgame);

	}

	// Checks whether the given permission has been granted
	public bool HasGrantedPermission(string inPermission)
	{
		// Looks for an exact match in the current access token's permissions. Returns false when
		// there is no token or no permission list.
		bool grantStatus = false;
		if(AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.Permissions != null)
		{
			foreach (string perm in AccessToken.CurrentAccessToken.Permissions) 
			{
				if(inPermission == perm)
				{
					grantStatus = true;
					break;
				}
			}
		}
		return grantStatus;
	}

	// To be called when we created our own object and want to create a share button out of it.
	public bool CanPublishContents()
	{
		// True only when publish_actions has been granted.
		if(HasGrantedPermission("publish_actions") == false)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	private string GetOGObjectType(FbShareOpenGraphType graphType)
	{
		// Maps the share type to an Open Graph object type. Values not listed fall back to the
		// achievement type.
		switch(graphType)
		{
		case FbShareOpenGraphType.eAchievement:
				return "game.achievement";

			case FbShareOpenGraphType.eGame:
				return "game";

			case FbShareOpenGraphType.eVictory:
				return "games.victory";

		
		}

		return "game.achievement";
	}

	private string GetObjectAPIpath(FbShareOpenGraphType graphType)
	{
		// Graph path of the object endpoint for the share type, with the achievement path as the
		// default.
		switch(graphType)
		{
		case FbShareOpenGraphType.eAchievement:
				return "/me/objects/game.achievement";

			case FbShareOpenGraphType.eGame:
				return "/me/objects/game";

			case FbShareOpenGraphType.eVictory:
				return "/me/objects/games.victory";
		}

		return "/me/objects/game.achievement";
	}

	private string GetOGType(FbShareOpenGraphType graphType)
	{
		// Parameter key that carries the object URL in PublishOpenGraphStoryUsingAPI, with
		// "achievement" as the default.
		switch(graphType)
		{
			case FbShareOpenGraphType.eAchievement:
				return "achievement";
			
			case FbShareOpenGraphType.eGame:
				return "game";
			
			case FbShareOpenGraphType.eVictory:
				return "victory";
		}

		return "achievement";
	}

	private string GetAPIpath(FbShareOpenGraphType graphType)
	{
		// Action path that PublishOpenGraphStoryUsingAPI posts to, with the achievement action as
		// the default.
		switch(graphType)
		{
			case FbShareOpenGraphType.eAchievement:
				return "/me/games.achieves";
			
			case FbShareOpenGraphType.eGame:
                return "/me/games.plays";

			case FbShareOpenGraphType.eVictory:
				return "/me/games.celebrate";
		}

		return "/me/games.achieves";
	}

	// @ Feeds Type Sharing : To be used when we don't have any link or data saved to be shared on Facebook
	// We can share any link from game as Campaign / LINK Shared Parameters
	public void FeedShare(string inLinkToShare, string inTitle, string inCaption, string inDescription, string inPhotoURL, System.Action<bool> inCallback)
	{
		// Title and description are escaped here and then escaped again with the whole URL below.
		// The once-escaped title and description are also what FeedShare receives.
		inTitle = WWW.EscapeURL(inTitle);
		inDescription = WWW.EscapeURL(inDescription);

		string lEncryptedQuote = string.Format("http://www.share-host.example/rustleup/remy_share/index.php?title={0}&desc={1}&url={2}&&scrape=true",inTitle, inDescription, inPhotoURL);

		lEncryptedQuote = System.Uri.EscapeUriString(lEncryptedQuote);

		// When not logged in, nothing is shared and inCallback is not called. inPhotoURL is passed
		// unescaped into the Uri constructor.
		if (IS_FB_LOGGEDIN) 
		{
			FB.FeedShare(string.Empty,  
				         new System.Uri(lEncryptedQuote),
						 inTitle, inCaption, inDescription, new System.Uri(inPhotoURL), 
				         string.Empty, delegate (IShareResult response) 
			{
				if(string.IsNullOrEmpty(response.Error) == false)
				{
					RYUtilities.LogText("RYFacebookManager:FeedShare Received error in response");
					RYUtilities.LogText(response.Error);
					if(inCallback != null)
					{
						inCallback(false);
					}
					return;
				}
				
				if(response.Cancelled == true)
				{
					RYUtilities.LogText("RYFacebookManager:FeedShare Action was denied or cancelled");
					if(inCallback != null)
					{
						inCallback(false);
					}
					return;
				}
				RYUtilities.LogText("RYFacebookManager:FeedShare Success" );
				if(inCallback != null)
				{
					inCallback(true);
				}
				RYUserConfigManager.SharedInstance().SetSocialActivitiesCount(SocialActivities.eShares);
			});
		}
	}

	public void InviteFriends(System.Action<bool, int> inCompletion)
	{
		if(IS_FB_LOGGEDIN == true)
		{
			// Title and message come from the same localization key. The request allows at most 30
			// recipients.
			string lTitle = RYLocalizationManager.SharedInstance().getLocalizedString("fb_app_request_message");
			string lMessage = RYLocalizationManager.SharedInstance().getLocalizedString("fb_app_request_message");
			FB.AppRequest(lTitle, null,  null, null, 30, string.Empty, lMessage, 
				delegate (IAppRequestResult response) 
			{
				RYUtilities.LogText("RYFacebookManager:InviteFriends Received error : " + response.Error);
				RYUtilities.LogText("RYFacebookManager:InviteFriends Received Cancelled : " + response.Cancelled);
				RYUtilities.LogText("RYFacebookManager:InviteFriends Received RawResult : " + response.RawResult);

				if (string.IsNullOrEmpty (response.Error) == false) 
				{
					RYUtilities.LogText ("RYFacebookManager:InviteFriends Received error in response");
					RYUtilities.LogText (response.Error);
					if (inCompletion != null) 
					{
						inCompletion (false, 0);
					}
					return;
				} 
				
				if (response.Cancelled == true) 
				{
					RYUtilities.LogText ("RYFacebookManager:InviteFriends Action was denied or cancelled");
					if (inCompletion != null) 
					{
						inCompletion (false, 0);
					}
					return;
				}
				
				// Success needs a non-empty result dictionary. The count passed to inCompletion is
				// always 0, and the invite count is updated only on success.
				if (RYUtilities.isGameObjectNull (response.ResultDictionary) == false && response.ResultDictionary.Count != 0) 
				{
					Dictionary<string, object> lData = response.ResultDictionary as Dictionary<string, object>;
					if (lData != null) 
					{
						if (inCompletion != null) 
						{
							inCompletion (true, 0);
						}
						RYUserConfigManager.SharedInstance ().SetSocialActivitiesCount (SocialActivities.eInvites);
					} 
					else if (inCompletion != null) 
					{
						inCompletion (false, 0);
					}
				} 
				else if (inCompletion != null) 
				{
					inCompletion (false, 0);
				}
			});
		}
	}

	#endregion

	#region PRIVATE & LOGIN STUFF    
	void OnSuccessfulLogin(ILoginResult inDataReceived)
	{
		// Errors and cancellations fire the stored login callback with false.
		if(string.IsNullOrEmpty(inDataReceived.Error) == false)
		{
			RYUtilities.LogText("RYFacebookManager:OnSuccessfulLogin Received error in response");
			RYUtilities.LogText(inDataReceived.Error);
			TriggerLoginCallback(false);
			return;
		}
		
		if(inDataReceived.Cancelled == true)
		{
			RYUtilities.LogText("RYFacebookManager:OnSuccessfulLogin Action was denied or cancelled");
			TriggerLoginCallback(false);
			return;
		}
		
		// When the result dictionary is empty, no callback fires and the stored callback stays
		// pending.
		if(RYUtilities.isGameObjectNull(inDataReceived.ResultDictionary) == false && inDataReceived.ResultDictionary.Count != 0)
		{
			RYUtilities.LogText("RYFacebookManager: OnSuccessfulLogin Response received from Facebook");
			Dictionary<string, object> lData = inDataReceived.ResultDictionary as Dictionary<string, object>;
			
			foreach(KeyValuePair<string, object> d in lData)
			{
				// Every field is logged except the access token's value.
				if(d.Key == "access_token")
				{
					RYUtilities.LogText("Key: " + d.Key + " Value <hidden>");
					continue;
				}
				RYUtilities.LogText("Key: " + d.Key + " Value " + d.Value.ToString());
			}
			
			// The token and user ID are saved to PlayerPrefs. GetMyDetails then fires the login
			// callback with the fetched user.
			PlayerPrefs.SetString("fb_access_token", lData["access_token"].ToString());
			PlayerPrefs.SetString("fb_user_id", lData["user_id"].ToString());
			
			GetMyDetails();
		}
	}
	
	/// <summary>
	/// Runs after SDK initialisation and after a login. When not logged in it does nothing, so a
	/// stored login callback stays pending.
	/// </summary>
	void GetMyDetails()
	{
		if(IS_FB_LOGGEDIN == true)
		{
			FB.API("me?fields=id,first_name,last_name,gender,email", HttpMethod.GET, delegate(IGraphResult response)
			{
				if(string.IsNullOrEmpty(response.Error) == false)
				{
					RYUtilities.LogText("RYFacebookManager: GetMyDetails Received error in response");
					RYUtilities.LogText(response.Error);
					TriggerLoginCallback(false);
					return;
				}
				
				if(response.Cancelled == true)
				{
					RYUtilities.LogText("RYFacebookManager:GetMyDetails Action was denied or cancelled");
					TriggerLoginCallback(false);
					return;
				}
				
				if(RYUtilities.isGameObjectNull(response.ResultDictionary) == false && response.ResultDictionary.Count != 0)
				{
					RYUtilities.LogText("RYFacebookManager:GetMyDetails Response received from Facebook");
					Dictionary<string, object> lData = response.ResultDictionary as Dictionary<string, object>;
					
					foreach(KeyValuePair<string, object> d in lData)
					{
						RYUtilities.LogText("Key: " + d.Key + " Value " + d.Value.ToString());
					}
					
					mCurrentUser = new FacebookUserDetails();
					
					// Fields missing from the response become empty strings instead of null.
					mCurrentUser.mFbID = (lData.ContainsKey("id")) ? lData["id"].ToString() : string.Empty;
					mCurrentUser.mFirstName = (lData.ContainsKey("first_name")) ? lData["first_name"].ToString() : string.Empty;
					mCurrentUser.mLastName = (lData.ContainsKey("last_name")) ? lData["last_name"].ToString() : string.Empty;
					mCurrentUser.mGender = (lData.ContainsKey("gender")) ? lData["gender"].ToString() : string.Empty;
					
					GetFacebookProfilePic(mCurrentUser.mFbID);
					
					PlayerPrefs.SetString("first_name", mCurrentUser.mFirstName);
					
					// The login callback fires only after mCurrentUser is filled in. The friend
					// fetch that follows passes no completion and serves only to start profile
					// picture fetches.
					TriggerLoginCallback(true);
					GetUserFriends(null);
				}
			});
		}
	}
	
	/// <summary>
	/// Clearing the callback after the call means each login request is answered at most once, even
	/// though GetMyDetails also runs after initialisation.
	/// </summary>
	void TriggerLoginCallback(bool status)
	{
		if(mLoginCallback != null)
		{
			mLoginCallback(status, mCurrentUser);
			mLoginCallback = null;
		}
	}
	
	IEnumerator DownloadProfilePic(string inFbID)
	{
		// Requests a 200x200 picture for the given ID.
		string imageURL = "https://graph.facebook.com/" + inFbID + "/picture?width=200&height=200";
		
		WWW imageFetcher = new WWW(imageURL);
		
		yield return imageFetcher;

		// On failure nothing is cached, but the event below still fires, carrying whatever
		// mFbProfilePic holds.
		if(string.IsNullOrEmpty(imageFetcher.error) == false)
		{
			RYUtilities.LogText("Profile Pic: Download Error " + imageFetcher.error);
		}
		else
		{
			mFbProfilePic = imageFetcher.texture;
			mFbProfilePic.filterMode = FilterMode.Bilinear; // Applied bilinear filtering to the downloaded texture
			
			if(mCachedFbPics.ContainsKey(inFbID))
			{
				mCachedFbPics[inFbID] = mFbProfilePic;
			}
			else
			{
				mCachedFbPics.Add(inFbID, mFbProfilePic);
			}
		}
		
		if(OnProfilePicReceivedDelegate != null)
		{
			OnProfilePicReceivedDelegate(inFbID,mFbProfilePic);
		}
	}

	public void GetFacebookProfilePic(string inID)
	{

		// Does nothing when not logged in. A cache hit raises the event synchronously. Two
		// requests for one ID made before the first download ends both download, and the later one
		// overwrites the cache entry.
		if(IS_FB_LOGGEDIN == true)
		{
			if(mCachedFbPics.ContainsKey(inID) == true)
			{
				RYUtilities.LogText("Profile Pic Already Cached");
				if(OnProfilePicReceivedDelegate != null)
				{
					OnProfilePicReceivedDelegate(inID, mCachedFbPics[inID]);
				}
			}
			else
			{
				StartCoroutine(DownloadProfilePic(inID));
			}
		}
	}
	
	public void FacebookLogout(System.Action<bool> inComplete)
	{
		// When already logged out, inComplete is never called.
		if(FB.IsLoggedIn == true)
		{
			FB.LogOut();
			StartCoroutine(CheckForSuccussfulLogout(inComplete));
		}
	}
	
	IEnumerator CheckForSuccussfulLogout(System.Action<bool> inComplete)
	{
		// Checks again every 0.1 seconds by starting a new coroutine each time, until the SDK
		// reports logged out. It then clears the user and the saved token and ID, resets
		// "sync_continue_clicked" to 0 and reports true. It never reports false.
		if(FB.IsLoggedIn == true)
		{
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(CheckForSuccussfulLogout(inComplete));
		}
		else
		{
			RYUtilities.LogText("RYFacebookManager: Facebook logged out");
			mCurrentUser = null;
			
			PlayerPrefs.DeleteKey("fb_access_token");
			PlayerPrefs.DeleteKey("fb_user_id");
			
			PlayerPrefs.SetInt ("sync_continue_clicked", 0);
			
			if(inComplete != null)
			{
				inComplete(true);
			}
		}
	}
	#endregion
}
