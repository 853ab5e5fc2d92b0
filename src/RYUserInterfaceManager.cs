/*
 * Keeps a stack of screens and pop-ups on one canvas, with the topmost entry being the active UI,
 * and a pool of reusable instances looked up by UserInterfaceStates. DisplayUserInterface takes an
 * instance from the pool, or instantiates a Resources prefab, then pushes it through CallDispaly.
 * The ClosePreviousUI and ClosingTopMostUI coroutines pop entries and then deactivate or destroy
 * them. mAnimationStatus blocks overlapping opens. mExitAnimationStatus holds closing coroutines
 * until an exit animation ends. The same component also queues achievement panels, refreshes the
 * cached crew message count and maps the Escape key to the current UI's back action.
 */
using System ;
using System.Collections ;
using System.Collections.Generic ;
using System.Linq ;

using UnityEngine ;
using UnityEngine.UI ;
using UnityEngine.EventSystems ;

using Remy ;
using Remy.UserInterface ;
using Remy.Matches;

using ZaldaLia.ClanSystem ;

public class RYUserInterfaceManager : MonoBehaviour
{
	/// <summary>
	/// Full-screen blocker that CallDispaly places just under the newest UI, so input and visuals
	/// behind it are covered; its Image colour sets the dimming.
	/// </summary>
	[ SerializeField ] private GameObject		mEventBlocker ;
	[ SerializeField ] private Image			mEventBlockerImage ;
	[ SerializeField ] private GameObject		mPopUpBackground ;
	[ SerializeField ] private RYUserInterface[]mUserIntefaceObjects ;
	[ SerializeField ] private RYUserInterface[]mPreLoadedUIs ;
	[ SerializeField ] private EventSystem		mEventSystem ;
	[ SerializeField ] private GameObject		mCommonSplashScreen ;
	[ SerializeField ] private RYAchievementPanel	ryAchievementPanel;
	[ SerializeField ] private RectTransform mSplashScreenLoadingText;
	/// <summary>
	/// FIFO queue of pending achievement panels; only the head entry is on screen at any time.
	/// </summary>
	List<AchievedPanelDataStruct> achievementPanelDataList = new List<AchievedPanelDataStruct>();
	/// <summary>
	/// Index 0 of the stack is the bottom screen and the last index is the top, so this returns the
	/// most recently pushed UI, or null when the stack is empty.
	/// </summary>
	public RYUserInterface CURRENT_UI => mUserInterfaceStacks.Count > 0 ? mUserInterfaceStacks[mUserInterfaceStacks.Count - 1] : null ;
	public EventSystem EVENT_SYSTEM => mEventSystem ;
	public Image EVENT_BLOCKER_IMAGE => mEventBlockerImage ;
	public bool UI_ANIMATION_STATUS
	{
		get{ return mAnimationStatus ;}
		set{ mAnimationStatus = value ;}
	}
	public bool UI_EXIT_ANIMATION_STATUS
	{
		get{ return mExitAnimationStatus ;}
		set{ mExitAnimationStatus = value ;}
	}

	private List< RYUserInterface > mUserInterfaceStacks ;
	private List< RYUserInterface > mPooledUIObjects ;

	private static RYUserInterfaceManager mGlobalRef ;

	private bool	mAnimationStatus ;
	private bool	mExitAnimationStatus ;

	public RYTutorialInterface mTutorials ;
	public RYSimpleDialogue mSimpleDialogue ;
	public RYProgressUI mProgressEditUI ;
	#region Monobehavior Functions
	/// <summary>
	/// The static reference and both lists must exist before OnLaunch runs, because OnLaunch
	/// immediately displays the splash screen through them.
	/// </summary>
	void Awake()
	{
		mGlobalRef = this ;

		mUserInterfaceStacks = new List< RYUserInterface >();
		mPooledUIObjects = new List< RYUserInterface >();
		
		OnLaunch();
	}

	#endregion

	/// <summary>
	/// Fills the pool before opening the splash screen, so a preloaded splash instance is found
	/// instead of a prefab being loaded.
	/// </summary>
	void OnLaunch()
	{

		if (RYUtilities.IsDeviceIPhoneX())
		{
			// Setting both corner offsets to the same vector moves the rect up by 145 units
			// relative to its anchors without changing its size.
			mSplashScreenLoadingText.offsetMax = new Vector2 (0, 145f);
			mSplashScreenLoadingText.offsetMin= new Vector2 (0, 145f);
		}
		RYUtilities.PAUSED_FROM_OS = false ;
		PreLoadUIs();
		DisplayUserInterface( Remy.UserInterface.UserInterfaceStates.SplashScreen );
		
		CheckForUtilityFeatures();
		
		PlayerPrefs.SetInt("enable_gc_login", 1);
	}
	void CheckForUtilityFeatures()
	{
		RYAnalyticsEventManager.SharedInstance().TriggerSessionstartEvent();
		bool isReferFriendEnable = RYUtilityManagerController.ShouldEnableReferFriend();
		if(isReferFriendEnable)
		{
			RYReferralLinkManager.SharedInstance().InitializeReferralLink(null);
		}
	}

	/// <summary>
	/// Instantiates all preloaded ui objects so that opening can be faster
	/// </summary>
	void PreLoadUIs()
	{
		// Adds the serialized references to the pool as they are, without instantiating them, so
		// lookups return these existing scene objects.
		for( int i = 0; i < mPreLoadedUIs.Length; i++ )
		{
			mPooledUIObjects.Add( mPreLoadedUIs[i] );
		}
	}
	
	public static RYUserInterfaceManager SharedInstance()
	{
		return( mGlobalRef );
	}

	public void DisplayUserInterface( UserInterfaceStates inUserInterfaceToShow, object inData = null )
	{
		// Acts as a re-entrancy guard: a call made while a display is in progress is dropped.
		// Within this class the flag is cleared only when the lookup fails; otherwise it stays set
		// until it is written through UI_ANIMATION_STATUS.
		if(!mAnimationStatus)
		{
			mAnimationStatus = true;
		}else
			return;
			
		// Input stays off until RemovedUI or the failure branch below turns it back on.
		mEventSystem.enabled = false ;
		RYUserInterface uiInstance = GetPooledUserInterface( inUserInterfaceToShow );
		if( uiInstance == null )
		{
			mAnimationStatus = false;
			mEventSystem.enabled = true;
			return;
		}
		uiInstance.transform.localScale = Vector3.one;
		RYUserInterface currentUI = null ;
		
		if( uiInstance != null )
		{
			mPopUpBackground.SetActive( false );
			currentUI = uiInstance ;
			currentUI.UI_UPDATE_DATA = inData ;
		}
		// A CompleteUI fades every stacked screen and hides the pop-up background. Any other type
		// is treated as a pop-up shown over the current screen with the background on.
		if( currentUI != null && currentUI.UI_TYPE == UserInterfaceType.CompleteUI )
		{
			ResetPreviousScreens();
			CallDispaly( currentUI);
		}else
		{
			mPopUpBackground.SetActive( true );
			CallDispaly( currentUI);
		}
	}
	/// <summary>
	/// The event blocker is moved to the last sibling before the UI is, so the UI is drawn above
	/// the blocker and the blocker is drawn above everything else. Instances that are not marked
	/// SHOULD_DESTROY are added to the pool once, so they are reused on later opens.
	/// </summary>
	void CallDispaly(RYUserInterface currentUI)
	{
		if( currentUI != null )
		{
			UpdatePopUpBgAlpha(0.5882353f);
			currentUI.transform.localScale = Vector3.one;			
			currentUI.ShowDialogue();
			mUserInterfaceStacks.Add( currentUI );

			if( !currentUI.SHOULD_DESTROY && !mPooledUIObjects.Contains( currentUI ) )
			{
				mPooledUIObjects.Add( currentUI );
			}

			mEventBlocker.transform.SetAsLastSibling();
			mEventBlocker.SetActive( true );
			currentUI.transform.SetAsLastSibling(); 
			if(currentUI.CANVAS_ELEMENT != null)
				currentUI.CANVAS_ELEMENT.alpha = 1;
		}
	}
	/// <summary>
	/// With stack [A,B,C] and currentUI C, each pass closes the entry second from the top: B is
	/// removed to give [A,C], then A to give [C], and the loop ends at one entry. With [A,C,X] and
	/// currentUI C, C is removed first and then X above it, leaving [A].
	/// </summary>
	public IEnumerator ClosePreviousUI( RYUserInterface currentUI)
	{
		if( mUserInterfaceStacks != null && mUserInterfaceStacks.Count > 1 )
		{
			while( mUserInterfaceStacks.Count > 1 )
			{
				RYUserInterface ui = mUserInterfaceStacks[ mUserInterfaceStacks.Count - 2 ];

				if( ui != null )
				{
					if(ui.CANVAS_ELEMENT != null)
						ui.CANVAS_ELEMENT.alpha = 0;
					ui.OnCloseButtonClick();
					ui.transform.localScale = Vector3.zero;
					int removeIndex = mUserInterfaceStacks.Count - 2;
					if( mUserInterfaceStacks.Count > removeIndex )
					{
						try{
							mUserInterfaceStacks.RemoveAt( removeIndex );
						}
						catch
						{
							
						}
					}
					
					if( ui != null && currentUI != null && currentUI != ui )
					{								
						// Deactivation waits until mExitAnimationStatus goes false, so the closing
						// UI can finish its exit animation first.
						yield return new WaitUntil(() => { return !mExitAnimationStatus ;});
	
						if( ui.SHOULD_DESTROY )
						{
							ui.gameObject.SetActive( false );
							Destroy( ui.gameObject );
						}else
						{
							ui.gameObject.SetActive( false );
							ui.transform.localScale = Vector3.one;
						}
					}else if(ui != null && currentUI != null && currentUI == ui)
					{
						currentUI.transform.localScale = Vector3.one;
						removeIndex = mUserInterfaceStacks.Count - 1;
						RYUserInterface previousUI = null;
						if( mUserInterfaceStacks.Count > removeIndex )
						{
							try{
								previousUI = mUserInterfaceStacks[ removeIndex ];
							}
							catch
							{
								
							}
						}
						if(previousUI != null)
						{		
							if(previousUI.CANVAS_ELEMENT != null)
								previousUI.CANVAS_ELEMENT.alpha = 0;
							previousUI.OnCloseButtonClick();
							previousUI.transform.localScale = Vector3.zero;

							removeIndex = mUserInterfaceStacks.Count - 1;
							if( mUserInterfaceStacks.Count > removeIndex )
							{
								try{
									mUserInterfaceStacks.RemoveAt( removeIndex );
								}
								catch
								{
									
								}
							}																
							yield return new WaitUntil(() => { return !mExitAnimationStatus ;});
	
							if( previousUI != null )
							{
								if( previousUI.SHOULD_DESTROY )
								{
									previousUI.gameObject.SetActive( false );
									Destroy( previousUI.gameObject );
								}else
								{
									previousUI.gameObject.SetActive( false );
									previousUI.transform.localScale = Vector3.one;
								}
							}
						}
					}
				}
			}
		}else if( mUserInterfaceStacks != null && mUserInterfaceStacks.Count == 1 )
		{
			RYUserInterface ui = mUserInterfaceStacks[ mUserInterfaceStacks.Count - 1 ];

			if( ui != null )
			{
				if(ui.CANVAS_ELEMENT != null)
					ui.CANVAS_ELEMENT.alpha = 0;
				ui.OnCloseButtonClick();

				if( ui.SHOULD_DESTROY )
				{
					ui.gameObject.SetActive( false );
				}
				int removeIndex = mUserInterfaceStacks.Count - 1;
				if( mUserInterfaceStacks.Count > removeIndex )
				{
					try{
						mUserInterfaceStacks.RemoveAt( removeIndex );
					}
					catch
					{
						
					}
				}
				
				if( ui != null && currentUI != null && currentUI != ui )
				{
					ui.transform.localScale = Vector3.zero;
					
					yield return new WaitUntil(() => { return !mExitAnimationStatus ;});

					if( ui.SHOULD_DESTROY )
					{
						ui.gameObject.SetActive( false );
						Destroy( ui.gameObject );
					}else
					{
						ui.gameObject.SetActive( false );
						ui.transform.localScale = Vector3.one;
					}
				}
			}
		}
		
		// PlayerPrefs returns 1 when "IsFirstLaunch" is absent, so unused assets are unloaded only
		// on low-end devices after that key has been set to something other than 1.
		if( RYUtilities.IS_LOW_END && PlayerPrefs.GetInt("IsFirstLaunch",1) != 1)
		{
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Pops only when two or more entries exist, so the last screen is never removed here.
	/// RemovedUI still runs in every case, so input is always re-enabled.
	/// </summary>
	public IEnumerator ClosingTopMostUI()
	{
		mEventSystem.enabled = false ;
		RYUserInterface currentUI = null;
		if(mUserInterfaceStacks.Count > 1)
		{
			RYUserInterface ui = mUserInterfaceStacks[ mUserInterfaceStacks.Count - 1 ];

			if( ui != null )
			{
				if(ui.CANVAS_ELEMENT != null)
					ui.CANVAS_ELEMENT.alpha = 0;
				mUserInterfaceStacks.RemoveAt( mUserInterfaceStacks.Count - 1 );
				if(mUserInterfaceStacks.Count > 0)
					currentUI = mUserInterfaceStacks[ mUserInterfaceStacks.Count - 1 ];

				if(currentUI != null)
				{
					mEventBlocker.transform.SetAsLastSibling();
					currentUI.transform.SetAsLastSibling();

					// The pop-up background stays on only when the newly exposed UI is itself a
					// pop-up.
					if(currentUI.UI_TYPE == UserInterfaceType.CompleteUI)
					{
						mPopUpBackground.SetActive( false );
					}
				}
				if(ui.SHOULD_DESTROY)
					Destroy(ui.gameObject);
				else
				{

					ui.gameObject.SetActive( false );
					ui.transform.localScale = Vector3.one;
				}
			}
		}
		StartCoroutine(RemovedUI());
		yield return null;
	}

	/// <summary>
	/// Re-enables input 0.3 seconds after a close and clears mExitAnimationStatus.
	/// </summary>
	IEnumerator RemovedUI()
	{
		if( RYUtilities.IS_LOW_END && PlayerPrefs.GetInt("IsFirstLaunch",1) != 1)
		{
			Resources.UnloadUnusedAssets();
		}
		yield return new WaitForSeconds(0.3f);
		mExitAnimationStatus = false;
		mEventSystem.enabled = true;
	}

	void ResetPreviousScreens()
	{
		//clear the previous screens
		if( mUserInterfaceStacks != null )
		{
			// Only fades the entries; they stay in the stack until a close coroutine removes them.
			for( int i = 0; i < mUserInterfaceStacks.Count; i++ )
			{
				if( mUserInterfaceStacks[i] != null )
				{
					mUserInterfaceStacks[ i ].CANVAS_ELEMENT.alpha = 0 ;
				}
			}
		}
	}

	public void OnPopUpClosed( RYUserInterface.UserInterfaceCommunicationData inData )
	{
		// Forwards the data to the screen directly beneath the top entry, which is the one that
		// opened the pop-up. Nothing happens with fewer than two entries.
		if( mUserInterfaceStacks.Count > 1 )
		{
			RYUserInterface previousUserInterface = mUserInterfaceStacks[ mUserInterfaceStacks.Count - 2 ];
			previousUserInterface.OnPopUpClosed( inData );
		}
	}

	RYUserInterface GetPooledUserInterface( UserInterfaceStates inUserInterfaceToShow )
	{
		bool poolContains = false;
		RYUserInterface pooledUserInterface = null;

		// Returns the first pooled instance whose UI_STATE matches; later duplicates are never
		// returned.
		foreach( RYUserInterface userInterface in mPooledUIObjects )
		{
			if( userInterface.UI_STATE == inUserInterfaceToShow )
			{
				poolContains = true;
				pooledUserInterface = userInterface;
				break;
			}
		}
		RYUserInterface ui = null ;
		if( !poolContains && pooledUserInterface == null )
		{
			RYUserInterface uiPrefab = null ;
			// The enum name gives the Resources path, so SplashScreen loads
			// "UserInterfaces/SplashScreen". The prefab must carry a RYUserInterface whose
			// UI_STATE matches, or null is returned. New instances are parented under the
			// manager's first child and are only pooled later by CallDispaly.
			GameObject uiObject = Resources.Load("UserInterfaces/" + inUserInterfaceToShow.ToString(), typeof(GameObject))as GameObject ;
			if(uiObject != null)
				uiPrefab = uiObject.GetComponent<RYUserInterface>();
				
			if(uiPrefab != null && uiPrefab.UI_STATE == inUserInterfaceToShow)
			{
				ui = uiPrefab ;
				ui = GameObject.Instantiate(uiPrefab.gameObject).GetComponent<RYUserInterface>();
				ui.transform.SetParent(transform.GetChild( 0 ),false);
			}
		}else if(pooledUserInterface != null)
		{
			ui = pooledUserInterface ;
		}else
		{
			RYUserInterface uiPrefab = null ;
			GameObject uiObject = Resources.Load("UserInterfaces/" + inUserInterfaceToShow.ToString(), typeof(GameObject))as GameObject ;

			if(uiObject != null)
				uiPrefab = uiObject.GetComponent<RYUserInterface>();

			if(uiPrefab.UI_STATE == inUserInterfaceToShow)
			{
				ui = uiPrefab ;
				ui = GameObject.Instantiate(uiPrefab.gameObject).GetComponent<RYUserInterface>();
				ui.transform.SetParent(transform.GetChild( 0 ),false);
			}
		}

		return( ui );
	}

	public void  CloseAnyUI(UserInterfaceStates inState)
	{
		// The break straight after Remove stops the enumeration, so changing the list inside the
		// foreach does not throw. Only the first matching entry is closed.
		foreach ( RYUserInterface userInterface in mUserInterfaceStacks)
		{
			if( userInterface.UI_STATE == inState)
			{
				if(mUserInterfaceStacks.Count > 0 )
				{
					userInterface.OnBackButtonClick();
					mUserInterfaceStacks.Remove(userInterface);
				}				
				break;
			}
		}
	}

	public RYUserInterface GetAnyUSerInterfaceInHierarchy(UserInterfaceStates inState)
	{
		RYUserInterface ui = null;
		// Searches from the bottom of the stack and returns the first match, or null.
		foreach ( RYUserInterface userInterface in mUserInterfaceStacks)
		{
			if( userInterface.UI_STATE == inState)
			{
				if(mUserInterfaceStacks.Count > 0 )
				{
					ui = userInterface;
				}				
				break;
			}
		}
		return ui;
	}

	public void DelayedSafeDisplayUI(UserInterfaceStates inState)
	{

		StartCoroutine(DisplaySafeUI(inState));
	}

	/// <summary>
	/// After the half-second delay the call still goes through DisplayUserInterface's guard, so it
	/// is dropped if a display is in progress at that moment.
	/// </summary>
	IEnumerator DisplaySafeUI(UserInterfaceStates inState)
	{
		yield return new WaitForSeconds(0.5f);
		SharedInstance().DisplayUserInterface(inState);
	}


	/// <summary>
	/// Plays the particle.
	/// </summary>
	/// <returns>The particle.</returns>
	/// <param name="inParticle">In particle.</param>
	/// <param name="inParent">In parent.</param>
	/// <param name="offset">Offset.</param>
	/// <param name="time">Time.</param>
	public GameObject PlayParticle( ParticleSystem inParticle , Transform inParent , Vector3 offset,float time = 1f)
	{
		// The instance is placed at the parent's origin plus offset, and Destroy is scheduled
		// after time seconds (default 1). The returned object stops existing after that.
		ParticleSystem inParticleInst = GameObject.Instantiate(inParticle.gameObject,inParent.transform).GetComponent<ParticleSystem>();
		inParticleInst.transform.localPosition = Vector3.zero + offset;
		inParticleInst.transform.localScale = Vector3.one;
		inParticleInst.transform.localRotation = Quaternion.identity;
		inParticleInst.Play();
		Destroy(inParticleInst.gameObject,time);
        return inParticleInst.gameObject;
	}
	
	public void SetCommonSplashActive( bool isActive )
	{
		// Moved to the last sibling before toggling, so when shown the splash is drawn above every
		// UI.
		mCommonSplashScreen.transform.SetAsLastSibling();
		mCommonSplashScreen.SetActive( isActive );
	}

	public void UpdatePopUpBgAlpha(float inAlpha = 0.5882353f)
	{
		mEventBlockerImage.color = new Color(0f,0f,0f,inAlpha);
	}

	/// <summary>
	/// Returns false as written, so Update never returns early through this check or the next one.
	/// </summary>
	bool CanAllowBackButtonOnLeoTut()
	{
		bool isCanAllow = false;
		return isCanAllow;
	}

	bool CanAllowBackButtonOnBobTut()
	{
		bool isCanAllow = false;
		return isCanAllow;
	}
	/// <summary>
	/// A panel is created only when the queue goes from empty to one entry. Later entries wait
	/// until RemovedAchievementPanel removes the head.
	/// </summary>
	public void CallAchievementPanel(AchievedPanelDataStruct achievementData)
	{
		achievementPanelDataList.Add(achievementData);
		if(achievementPanelDataList.Count == 1)
		{
			CreatePanel(achievementData);
		}
	}
	/// <summary>
	/// Expects a non-empty queue: RemoveAt(0) on an empty list throws ArgumentOutOfRangeException.
	/// </summary>
	public void RemovedAchievementPanel()
	{
		achievementPanelDataList.RemoveAt(0); 
		if(achievementPanelDataList.Count > 0)
		{		
			CreatePanel(achievementPanelDataList[0]);  
		}     
	}
	void CreatePanel(AchievedPanelDataStruct achievementData)
	{
		var achievementPanel = Instantiate(ryAchievementPanel);
		achievementPanel.transform.SetParent(transform);
		achievementPanel.transform.SetAsLastSibling();
		achievementPanel.transform.localScale = Vector3.one;						
		achievementPanel.InitPanel( achievementData);
	}

 	public void displayApplicationQuitDialogue()
    {
        // Builds the keyed arguments DisplaySimpleDialogue receives and plays the dialog open
        // sound.
        Dictionary<string, object> lDictionary = new Dictionary<string, object>();
        lDictionary["alert_type"] = SimpleAlertTypes.eAndroidQuit;
        lDictionary["title"] = "game_quit";
        lDictionary["desc"] = "quit_desc";
        SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(lDictionary);
        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_dialog_open_01);
    }

	/// <summary>
	/// Stops any current pooling and restarts it with the new messages, then polls until processing
	/// ends. The stored count is the cached crew requests plus the heart inbox items; for example,
	/// 3 cached requests and 2 hearts store 5.
	/// </summary>
	private IEnumerator PoolMessages( List<MessageInfo> inMessages )
	{
		RYCrewHelpMessagePooling.Instance.StopProcessing();
		RYCrewHelpMessagePooling.Instance.PoolAllCrewClaimMessages( inMessages );

		while( RYCrewHelpMessagePooling.Instance.IsProcessingMessage )
		{
			yield return RYConstants.kPointTwoSeconds;
		}

		RYCrewHelpMessagePooling.CachedMessageInfo lCachedMessages = RYUserConfigManager.SharedInstance().GetCachedCrewMessages();
		int lMessageCount = ( lCachedMessages != null && lCachedMessages.mCachedRequests != null ) ? lCachedMessages.mCachedRequests.Count : 0;
		lMessageCount += RYUserConfigManager.SharedInstance().GetTotalInboxItemCount( NewInboxItemType.eHearts );

		PlayerPrefs.SetInt( "temp_msg_count", lMessageCount );

		yield break;
	}

	public void GetClaimMessgesForCrew()
	{
		// Every path, including failures and non-members, ends in PoolMessages, so
		// "temp_msg_count" is always recomputed. The server request asks for page 1 with up to
		// 1000 credited-resource messages.
		if( ClanManager.Instance.IsMemberOfClan && ! RYCrewHelpMessagePooling.Instance.IsProcessingMessage )
		{
			ClanManager.Instance.GetMessages( (RequestStatus status , ServerResponseGetMessages response ) => 
			{
				if( status == RequestStatus.eSuccess && response.Status == ServerStatusCode.eOk )
				{
					if( response.Messages != null )
					{
						StartCoroutine( PoolMessages( response.Messages == null ? null : response.Messages.ToList() ));
					}else
					{
						StartCoroutine( PoolMessages( null ));
					}
	
				}else
				{
					StartCoroutine( PoolMessages( null ));
				}
			} , inSearchCount: 1000  , inPageNo: 1 , inMessageType:ChatMessageType.eCreditedResource );
		}else
		{
			StartCoroutine( PoolMessages( null ));
		}

	}

#region KeyEvents

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Space))
		{
			RYConfigManager.SharedInstance().GetChefsForFriendBeaten();
		}
		// Escape triggers the top UI's back action only when the simple dialogue is hidden and no
		// display is in progress. Otherwise it closes the simple dialogue, unless the dialogue's
		// close animation is already running.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(CanAllowBackButtonOnLeoTut()){
				return;
			}

			if(CanAllowBackButtonOnBobTut()){
				return;
			}
			if(CURRENT_UI != null && !mSimpleDialogue.gameObject.activeSelf && !mAnimationStatus)
			{
				CURRENT_UI.OnBackButtonClick();
			}else if(mSimpleDialogue.gameObject.activeSelf && !mSimpleDialogue.CLOSE_ANIM_STATUS)
			{
				mSimpleDialogue.OnCloseButtonClick(true);
			}				
		}
	}
#endregion
}
