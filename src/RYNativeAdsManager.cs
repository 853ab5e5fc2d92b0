/*
 * Keeps one native-ad loader per placement ID for three display areas: the achievements screen,
 * the FB inbox and the level map. A lazily created singleton gets a canvas through Initialize,
 * which builds the loaders once and then polls every five seconds. When the configured refresh
 * period in minutes has passed and a gameplay screen is in the UI hierarchy, it destroys and
 * rebuilds all loaders. Callers probe an area with isNativeAdsAvailable, take and advance its
 * rotation index with GetNativeAdsIndex, and fetch that loader with GetNativeAdsDetails. The three
 * rotation indices are shared by the probe and the index getter, so both move the same rotation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Remy.UserInterface;
using Remy;

public class RYNativeAdsManager : MonoBehaviour 
{
	/// <summary>
	/// Set by SharedInstance on its first call and returned on every later call.
	/// </summary>
	private static RYNativeAdsManager mGlobalRef;

	DateTime m_startTime;
	public List<RYNativeAdsLoadandCache> m_nativeAdLoader_Achievements;
	public List<RYNativeAdsLoadandCache> m_nativeAdLoader_FBInbox;
	public List<RYNativeAdsLoadandCache> m_nativeAdLoader_LevelMap;
	TimeSpan m_span;
    
    /// <summary>
    /// Per-area rotation positions, starting at 0. Every increment wraps at the length of the
    /// matching placement array, so each stays in 0 to length-1.
    /// </summary>
    int m_native_Achieve_Index;
    int m_native_FBInbox_Index;
    int m_native_LevelMap_Index;

    /// <summary>
    /// Each array's length sets how many loaders its area gets and where its index wraps. Loaders
    /// are added in array order, so loader i serves placement i.
    /// </summary>
    string[] PlacementID_Achievements = new string[] { 
		"YOUR_PLACEMENT_ID_ACHIEVEMENTS_1",        //Achievements 1
		"YOUR_PLACEMENT_ID_ACHIEVEMENTS_2"         //Achievements 2
    };

    string[] PlacementID_FBInbox = new string[] { 
		"YOUR_PLACEMENT_ID_FBINBOX_1",        //FB Inbox 1
		"YOUR_PLACEMENT_ID_FBINBOX_2"         //FB Inbox 2
    };

    string[] PlacementID_LevelMap = new string[] { 
		"YOUR_PLACEMENT_ID_LEVELMAP_1",        //LevelMap 1
    };
	
	/// <summary>
	/// Lets InitiateNativeAds build loaders and schedule polling only once. A later Initialize call
	/// only swaps the canvas that the next refresh hands to new loaders.
	/// </summary>
	bool IsNativeAdsLoadedOrReady = false;
	Transform m_canvasValue = null;

	public static RYNativeAdsManager SharedInstance()
	{
		if (mGlobalRef == null)
		{
			GameObject controller = RYUtilityManagerController.GetController ();
			GameObject newRef = new GameObject("RYNativeAdsManager");
			newRef.transform.SetParent(controller.transform);
			mGlobalRef = newRef.AddComponent<RYNativeAdsManager>();
		}
		return mGlobalRef;
	}

	public void Initialize(Transform canvas)
	{
		// Must be set before InitiateNativeAds, because RefreshNativeAds passes this canvas's
		// transform to every loader it creates.
		m_canvasValue = canvas;
		InitiateNativeAds ();
	}

	void InitiateNativeAds()
	{
		if (!IsNativeAdsLoadedOrReady) 
		{
			m_startTime = DateTime.UtcNow;
			// The lists are created before RefreshNativeAds, which first destroys and clears
			// whatever they hold.
			m_nativeAdLoader_Achievements = new List<RYNativeAdsLoadandCache> ();
			m_nativeAdLoader_FBInbox = new List<RYNativeAdsLoadandCache> ();
			m_nativeAdLoader_LevelMap = new List<RYNativeAdsLoadandCache> ();

			RefreshNativeAds ();
			IsNativeAdsLoadedOrReady = true;
			// First check runs after 5 seconds, then every 5 seconds. The method is called by its
			// name string, so renaming it stops the refresh.
			InvokeRepeating ("CheckRefreshTimeForNativeAds", 5.0f, 5.0f);
		}
	}

	/// <summary>
	/// Unity defers Destroy until the end of the frame. The null check also skips loaders whose
	/// objects are already destroyed.
	/// </summary>
	private void DestroyNativeAdLoaders(List<RYNativeAdsLoadandCache> loaders)
	{
		foreach (RYNativeAdsLoadandCache loader in loaders)
		{
			if (loader != null)
				Destroy (loader.gameObject);
		}
	}

	void RefreshNativeAds()
	{
		DestroyNativeAdLoaders (m_nativeAdLoader_Achievements);
		DestroyNativeAdLoaders (m_nativeAdLoader_FBInbox);
		DestroyNativeAdLoaders (m_nativeAdLoader_LevelMap);
		m_nativeAdLoader_Achievements.Clear ();
		m_nativeAdLoader_FBInbox.Clear ();
		m_nativeAdLoader_LevelMap.Clear ();

		// Counts the next level as progress entries plus one. For example, 4 entries with a
		// required level of 5 gives 5 >= 5, which is true.
		bool isFullScreenAllow = RYUserConfigManager.SharedInstance().LevelProgress.Count+1 >= RYConfigManager.SharedInstance().GetAdsRequiredLevel(AdsType.eNativeAds);
		
		// Only the first achievements loader waits 1. Every later loader in all three areas gets
		// 0.1, because the value is never reset.
		float startTime = 1;

		for (int i = 0; i < PlacementID_Achievements.Length; i++) 
		{
			GameObject nativeAdObj = new GameObject (string.Format ("NativeAd_Achievement_{0}",i));
			nativeAdObj.transform.SetParent (transform);
			
			RYNativeAdsLoadandCache nativeAd = nativeAdObj.AddComponent<RYNativeAdsLoadandCache> ();
			m_nativeAdLoader_Achievements.Add (nativeAd);
			
			nativeAd.StartNativeAdsDownload (startTime, PlacementID_Achievements[i], m_canvasValue.transform,isFullScreenAllow);
			startTime = 0.1f;
		}

		for (int i = 0; i < PlacementID_FBInbox.Length; i++) 
		{
			GameObject nativeAdObj = new GameObject (string.Format ("NativeAd_FBInbox_{0}",i));
			nativeAdObj.transform.SetParent (transform);

			RYNativeAdsLoadandCache nativeAd = nativeAdObj.AddComponent<RYNativeAdsLoadandCache> ();
			m_nativeAdLoader_FBInbox.Add (nativeAd);

			nativeAd.StartNativeAdsDownload (startTime, PlacementID_FBInbox[i], m_canvasValue.transform,isFullScreenAllow);
		}

		for (int i = 0; i < PlacementID_LevelMap.Length; i++) 
		{
			GameObject nativeAdObj = new GameObject (string.Format ("NativeAd_LevelMap_{0}",i));
			nativeAdObj.transform.SetParent (transform);
			
			RYNativeAdsLoadandCache nativeAd = nativeAdObj.AddComponent<RYNativeAdsLoadandCache> ();
			m_nativeAdLoader_LevelMap.Add (nativeAd);
			
			nativeAd.StartNativeAdsDownload (startTime, PlacementID_LevelMap[i], m_canvasValue.transform,isFullScreenAllow);
		}
    }

    /// <summary>
    /// The timer resets only when a refresh happens. While no gameplay screen exists, the check
    /// keeps passing every 5 seconds, and the refresh runs at the first poll that finds one.
    /// </summary>
    void CheckRefreshTimeForNativeAds()
	{
		m_span = DateTime.UtcNow.Subtract(m_startTime);
		if (m_span.TotalMinutes >= RYConfigManager.SharedInstance ().NativeAdsRefreshRate ()) 
		{
			if (RYUserInterfaceManager.SharedInstance () != null) 
			{
				RYUserInterface gameScene = RYUserInterfaceManager.SharedInstance ().GetAnyUSerInterfaceInHierarchy(Remy.UserInterface.UserInterfaceStates.GameScene);
				if (gameScene != null) 
				{
					RYGamePlayScreen gamescene = gameScene.GetComponent<RYGamePlayScreen> ();
					if (gamescene != null) 
					{
						m_startTime = DateTime.UtcNow;
						RefreshNativeAds ();
					}
				}
			}
		}
	}


	/// <summary>
	/// Checks the area's current loader. If it is not loaded, the index advances one step,
	/// wrapping, and that loader is checked once; the move persists. For example, with two FB
	/// loaders and loader 0 not ready, the index becomes 1 and loader 1's state is returned. With a
	/// single level map placement, the index wraps to 0 and the same loader is checked twice. Any
	/// other area returns false.
	/// </summary>
	public bool isNativeAdsAvailable(AdsDisplayArea adsDisplayArea)
	{
		bool isAdsAvailable = false;

		switch (adsDisplayArea) 
		{
		case AdsDisplayArea.eNativeAdsOnAchievementScreen:
			{
				isAdsAvailable = m_nativeAdLoader_Achievements[m_native_Achieve_Index].isLoadedNativeAd ();

				if (isAdsAvailable == false) 
				{
					m_native_Achieve_Index++;
					if (m_native_Achieve_Index >= PlacementID_Achievements.Length) 
					{
						m_native_Achieve_Index = 0;
					}
					isAdsAvailable = m_nativeAdLoader_Achievements [m_native_Achieve_Index].isLoadedNativeAd();
				}
			}
			break;
		case AdsDisplayArea.eFBMessageInBox:
			{
				isAdsAvailable = m_nativeAdLoader_FBInbox[m_native_FBInbox_Index].isLoadedNativeAd ();

				if (isAdsAvailable == false) 
				{
					m_native_FBInbox_Index++;
					if (m_native_FBInbox_Index >= PlacementID_FBInbox.Length) 
					{
						m_native_FBInbox_Index = 0;
					}
					isAdsAvailable = m_nativeAdLoader_FBInbox [m_native_FBInbox_Index].isLoadedNativeAd();
				}
			}
			break;
		case AdsDisplayArea.eNativeAdsOnLevelMap:
			{
				isAdsAvailable = m_nativeAdLoader_LevelMap[m_native_LevelMap_Index].isLoadedNativeAd ();
				
				if (isAdsAvailable == false) 
				{
					m_native_LevelMap_Index++;
					if (m_native_LevelMap_Index >= PlacementID_LevelMap.Length) 
					{
						m_native_LevelMap_Index = 0;
					}
					isAdsAvailable = m_nativeAdLoader_LevelMap [m_native_LevelMap_Index].isLoadedNativeAd();
				}
			}
			break;
		}
			
		return isAdsAvailable;
	}


	/// <summary>
	/// ad_index must be within the area's list, or the List indexer throws. An area not handled
	/// here returns null.
	/// </summary>
	public RYNativeAdsLoadandCache GetNativeAdsDetails(int ad_index, AdsDisplayArea adsDisplayArea)
	{
		RYNativeAdsLoadandCache nativeAdLoader = null;
		switch (adsDisplayArea) 
		{
		case AdsDisplayArea.eNativeAdsOnAchievementScreen:
			{
				nativeAdLoader = m_nativeAdLoader_Achievements [ad_index];
			}
			break;
		case AdsDisplayArea.eFBMessageInBox:
			{
                   nativeAdLoader = m_nativeAdLoader_FBInbox[ad_index];
			}
			break;
		case AdsDisplayArea.eNativeAdsOnLevelMap:
			{
				nativeAdLoader = m_nativeAdLoader_LevelMap[ad_index];
			}
			break;
		}
		
		return nativeAdLoader;
	}


	/// <summary>
	/// Returns the current index and then advances it with wrap-around. For example, with FB index
	/// 1 of 2 this returns 1 and stores 0. The result fits GetNativeAdsDetails' ad_index.
	/// </summary>
	public int GetNativeAdsIndex(AdsDisplayArea adsDisplayArea)
	{
		int currentIndex = 0;
		switch (adsDisplayArea) 
		{
		case AdsDisplayArea.eNativeAdsOnAchievementScreen:
			{
				currentIndex = m_native_Achieve_Index++;
				if (m_native_Achieve_Index >= PlacementID_Achievements.Length) 
				{
					m_native_Achieve_Index = 0;
				}

			}
			break;
		case AdsDisplayArea.eFBMessageInBox:
			{
				currentIndex = m_native_FBInbox_Index++;
				if (m_native_FBInbox_Index >= PlacementID_FBInbox.Length) 
				{
					m_native_FBInbox_Index = 0;
				}
			}
			break;
		case AdsDisplayArea.eNativeAdsOnLevelMap:
			{
				currentIndex = m_native_LevelMap_Index ++;
				if (m_native_LevelMap_Index >= PlacementID_LevelMap.Length) 
				{
					m_native_LevelMap_Index = 0;
				}
			}
			break;
		}
		
		return currentIndex;
	}
}
