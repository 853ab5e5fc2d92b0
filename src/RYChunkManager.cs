using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Remy;
using Remy.UserInterface;

/// <summary>
/// The level map's world: one chunk of 20 levels per city (prefab "LevelMap/Chunk_&lt;city&gt;" or "LevelMap/Chunk",
/// each with its RYChunkController) laid one after the other, the glow that marks the player's level and moves
/// to a newly reached level, the timed gift and pay gate markers on their levels, and the levels of Facebook friends.
/// </summary>
public class RYChunkManager : MonoBehaviour
{
	#region FIELDS

	private const int kLevelsInOneChunk = 20;
	private const float kChunkLength = 40f;
	private const float kGlowMoveSeconds = 1f;

	private static RYChunkManager mGlobalRef;

	private List<RYChunkController> mChunks = new List<RYChunkController>();
	private GameObject mLevelGlow;
	private GameObject mGiftIcon;
	private GameObject mFriendPictures;
	private Dictionary<int, GameObject> mPlayGateSprites = new Dictionary<int, GameObject>();
	private int mBuiltUnlockLevel = -1;
	private int mPointerLevel = 1;
	private bool mIsOpeningWorld = false;
	private float mLastCameraZ = float.NaN;

	#endregion

	#region INSTANCE

	public static RYChunkManager SharedInstance()
	{
		if (mGlobalRef == null)
		{
			GameObject manager = new GameObject("RYChunkManager");
			mGlobalRef = manager.AddComponent<RYChunkManager>();
		}
		return mGlobalRef;
	}

	private void Awake()
	{
		if (mGlobalRef == null)
		{
			mGlobalRef = this;
		}
	}

	private void OnDestroy()
	{
		if (mGlobalRef == this)
		{
			mGlobalRef = null;
		}
	}

	private void LateUpdate()
	{
		Camera camera = Camera.main;
		if (camera == null || mChunks.Count == 0)
		{
			return;
		}
		float cameraZ = camera.transform.position.z;
		if (cameraZ != mLastCameraZ)
		{
			mLastCameraZ = cameraZ;
			foreach (RYChunkController chunk in mChunks)
			{
				if (chunk != null)
				{
					chunk.AdjustLevelCellSize(cameraZ);
				}
			}
		}
	}

	#endregion

	#region WORLD

	/// <summary>
	/// Builds the chunks up to the player's level (again when the progress moved on), places the glow and markers, then calls back.
	/// </summary>
	public IEnumerator StartGame(Action<bool> inCallback)
	{
		int unlockLevel = GetUnlockedLevel();
		if (unlockLevel != mBuiltUnlockLevel)
		{
			DestroyChunks();
			int lastChunk = Math.Min(getChunkIndex(unlockLevel), GetChunkCount() - 1);
			for (int i = 0; i <= lastChunk; i++)
			{
				RYChunkController chunk = CreateChunk(i, unlockLevel);
				if (chunk != null)
				{
					mChunks.Add(chunk);
				}
				yield return null;
			}
			mBuiltUnlockLevel = unlockLevel;
		}
		EnsureMarkers();
		mPointerLevel = RYUserConfigManager.SharedInstance().animateLevelCell() ? Math.Max(1, unlockLevel - 1) : unlockLevel;
		mLevelGlow.transform.position = GetLevelPosition(mPointerLevel);
		List<int> payGates = RYPayGateManager.SharedInstance().PayGateLevel();
		foreach (int level in new List<int>(mPlayGateSprites.Keys))
		{
			if (!payGates.Contains(level) || RYPayGateManager.SharedInstance().isPaygateUnlocked(level))
			{
				Destroy(mPlayGateSprites[level]);
				mPlayGateSprites.Remove(level);
			}
		}
		EventAfterGiftClameClosed();
		UpdateFbData();
		yield return null;
		if (inCallback != null)
		{
			inCallback(true);
		}
	}

	public int getChunkIndex(int inLevel)
	{
		return Math.Max(0, inLevel - 1) / kLevelsInOneChunk;
	}

	/// <summary>
	/// Stops the map's running animations; with inRebuild the chunks are built again at the next StartGame.
	/// </summary>
	public void ResetValues(bool inRebuild = true)
	{
		StopAllCoroutines();
		mIsOpeningWorld = false;
		if (mLevelGlow != null)
		{
			mLevelGlow.transform.DOKill();
		}
		if (mGiftIcon != null)
		{
			mGiftIcon.transform.DOKill();
		}
		if (mFriendPictures != null)
		{
			mFriendPictures.transform.DOKill();
		}
		if (inRebuild)
		{
			DestroyChunks();
			mBuiltUnlockLevel = -1;
		}
	}

	/// <summary>
	/// Whether the world of that level is being opened (the map then takes no taps).
	/// </summary>
	public bool CheckForNewWorldOpen(int inLevel)
	{
		return mIsOpeningWorld && getChunkIndex(inLevel) >= mChunks.Count - 1;
	}

	/// <summary>
	/// Moves the glow to the player's level: along the path when a level was just reached (then the team selection
	/// opens by itself), else straight there; the level map takes taps again once it is done.
	/// </summary>
	public void UpdateLevelPointer()
	{
		StopCoroutine("MoveLevelPointer");
		StartCoroutine("MoveLevelPointer");
	}

	private IEnumerator MoveLevelPointer()
	{
		EnsureMarkers();
		int target = GetUnlockedLevel();
		bool animate = RYUserConfigManager.SharedInstance().animateLevelCell() && mPointerLevel != target;
		RYUserConfigManager.SharedInstance().setAnimateLevelCell(false);
		if (animate)
		{
			if (getChunkIndex(target) >= mChunks.Count && getChunkIndex(target) < GetChunkCount())
			{
				mIsOpeningWorld = true;
				RYChunkController chunk = CreateChunk(getChunkIndex(target), target);
				if (chunk != null)
				{
					mChunks.Add(chunk);
				}
				yield return null;
				mIsOpeningWorld = false;
			}
			mLevelGlow.transform.DOKill();
			bool moved = false;
			mLevelGlow.transform.DOMove(GetLevelPosition(target), kGlowMoveSeconds).OnComplete(() => moved = true);
			yield return new WaitUntil(() => moved || mLevelGlow == null);
		}
		else if (mLevelGlow != null)
		{
			mLevelGlow.transform.position = GetLevelPosition(target);
		}
		mPointerLevel = target;
		RYLevelMapScreen levelMap = GetLevelMap();
		if (levelMap != null)
		{
			levelMap.PointerMoveCompleted();
			if (animate)
			{
				levelMap.glowMoveAnimationCompleted();
			}
		}
	}

	/// <summary>
	/// The glow takes the size of the current level's cell, and hides while that cell is out of view.
	/// </summary>
	public void SetGlowSize(Vector3 inScale, bool inIsOutOfView)
	{
		EnsureMarkers();
		mLevelGlow.transform.localScale = inScale;
		mLevelGlow.SetActive(!inIsOutOfView);
	}

	#endregion

	#region GIFTS, GATES AND FRIENDS

	/// <summary>
	/// Opens the ready timed gift of that level; false when the level holds none.
	/// </summary>
	public bool OpenGiftOnThatLevel(int inLevel)
	{
		if (RYGiftManager.SharedInstance().LAST_GIFT_LEVEL != inLevel || !RYGiftManager.SharedInstance().IsTimedGiftBoxIsAvailable())
		{
			return false;
		}
		Dictionary<string, GiftType> giftData = new Dictionary<string, GiftType>();
		giftData.Add(inLevel.ToString(), GiftType.eTimedGift);
		Dictionary<string, object> dataToPass = new Dictionary<string, object>();
		dataToPass.Add("server_config_data", giftData);
		RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.RewardLevelMapScreen, dataToPass);
		return true;
	}

	/// <summary>
	/// Puts the gift icon on the level of the pending timed gift, or hides it once claimed.
	/// </summary>
	public void EventAfterGiftClameClosed()
	{
		EnsureMarkers();
		int giftLevel = RYGiftManager.SharedInstance().LAST_GIFT_LEVEL;
		bool pending = giftLevel > 0 && !RYUserConfigManager.SharedInstance().isGiftClaimedForLevel(GiftType.eTimedGift, giftLevel);
		mGiftIcon.SetActive(pending);
		if (pending)
		{
			mGiftIcon.transform.position = GetLevelPosition(giftLevel);
		}
	}

	/// <summary>
	/// Shows (grows) or hides (shrinks) the gift icon and the friends' pictures.
	/// </summary>
	public void AnimateGiftAndFBpicIcon(bool inShow)
	{
		EnsureMarkers();
		Vector3 scale = inShow ? Vector3.one : Vector3.zero;
		mGiftIcon.transform.DOKill();
		mFriendPictures.transform.DOKill();
		mGiftIcon.transform.DOScale(scale, 0.3f);
		mFriendPictures.transform.DOScale(scale, 0.3f);
	}

	/// <summary>
	/// Marks a pay gate level that is still closed.
	/// </summary>
	public void checkForShowPlayGateSprite(int inLevel)
	{
		if (RYPayGateManager.SharedInstance().isPaygateUnlocked(inLevel))
		{
			if (mPlayGateSprites.ContainsKey(inLevel))
			{
				Destroy(mPlayGateSprites[inLevel]);
				mPlayGateSprites.Remove(inLevel);
			}
			return;
		}
		if (!mPlayGateSprites.ContainsKey(inLevel))
		{
			GameObject gate = new GameObject("PlayGate_" + inLevel);
			gate.transform.SetParent(transform, false);
			mPlayGateSprites[inLevel] = gate;
		}
		mPlayGateSprites[inLevel].transform.position = GetLevelPosition(inLevel);
	}

	/// <summary>
	/// Fetches the levels of the player's Facebook friends and puts their pictures on those levels.
	/// </summary>
	public void UpdateFbData()
	{
		EnsureMarkers();
		if (!RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN)
		{
			ClearFriendPictures();
			return;
		}
		RYSocialItemManager.SharedInstance().GetFriendsLevels((status, friends) =>
		{
			if (!status || friends == null || this == null)
			{
				return;
			}
			ClearFriendPictures();
			foreach (RYFriendLevelInfo friend in friends)
			{
				GameObject picture = new GameObject("FriendPic_" + friend.GetFriendId);
				picture.transform.SetParent(mFriendPictures.transform, false);
				picture.transform.position = GetLevelPosition(friend.GetLevel);
			}
		});
	}

	#endregion

	#region HELPERS

	private static int GetUnlockedLevel()
	{
		int level = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
		int total = RYConfigManager.SharedInstance().getTotalLevelCount();
		return total > 0 ? Math.Min(level, total) : level;
	}

	private static int GetChunkCount()
	{
		int chunks = (int)Math.Ceiling(RYConfigManager.SharedInstance().getTotalLevelCount() / (float)kLevelsInOneChunk);
		int cities = RYConfigManager.SharedInstance().getCitiesDisplayOrder().Count;
		return Math.Max(1, cities > 0 ? Math.Min(chunks, cities) : chunks);
	}

	private RYChunkController CreateChunk(int inIndex, int inUnlockLevel)
	{
		List<int> cities = RYConfigManager.SharedInstance().getCitiesDisplayOrder();
		GameObject prefab = inIndex < cities.Count ? Resources.Load<GameObject>("LevelMap/Chunk_" + cities[inIndex]) : null;
		if (prefab == null)
		{
			prefab = Resources.Load<GameObject>("LevelMap/Chunk");
		}
		if (prefab == null)
		{
			return null;
		}
		GameObject chunkObject = Instantiate(prefab, transform);
		chunkObject.name = "Chunk_" + inIndex;
		chunkObject.transform.localPosition = new Vector3(0f, 0f, inIndex * kChunkLength);
		RYChunkController chunk = chunkObject.GetComponent<RYChunkController>();
		if (chunk != null)
		{
			chunk.SetChunkData(inIndex, inUnlockLevel, kLevelsInOneChunk, null);
		}
		return chunk;
	}

	private void DestroyChunks()
	{
		foreach (RYChunkController chunk in mChunks)
		{
			if (chunk != null)
			{
				Destroy(chunk.gameObject);
			}
		}
		mChunks.Clear();
	}

	/// <summary>
	/// Where a level's cell stands in the world (along the map when its chunk is not built).
	/// </summary>
	private Vector3 GetLevelPosition(int inLevel)
	{
		int chunkIndex = getChunkIndex(inLevel);
		int localLevel = inLevel - chunkIndex * kLevelsInOneChunk;
		if (chunkIndex < mChunks.Count && mChunks[chunkIndex] != null)
		{
			return mChunks[chunkIndex].GetLevelPossition(localLevel);
		}
		return transform.position + new Vector3(0f, 0f, chunkIndex * kChunkLength + localLevel * (kChunkLength / kLevelsInOneChunk));
	}

	private void EnsureMarkers()
	{
		if (mLevelGlow == null)
		{
			mLevelGlow = new GameObject("LevelGlow");
			mLevelGlow.transform.SetParent(transform, false);
		}
		if (mGiftIcon == null)
		{
			mGiftIcon = new GameObject("LevelGift");
			mGiftIcon.transform.SetParent(transform, false);
		}
		if (mFriendPictures == null)
		{
			mFriendPictures = new GameObject("FriendPictures");
			mFriendPictures.transform.SetParent(transform, false);
		}
	}

	private void ClearFriendPictures()
	{
		if (mFriendPictures != null)
		{
			for (int i = mFriendPictures.transform.childCount - 1; i >= 0; i--)
			{
				Destroy(mFriendPictures.transform.GetChild(i).gameObject);
			}
		}
	}

	private static RYLevelMapScreen GetLevelMap()
	{
		RYUserInterface screen = RYUserInterfaceManager.SharedInstance() != null ? RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.LevelMap) : null;
		return screen != null ? screen.GetComponent<RYLevelMapScreen>() : null;
	}

	#endregion
}
