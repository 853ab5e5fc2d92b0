/*
 * Answers tutorial lookups from config that is keyed first by a UserInterfaceStates value as a
 * decimal string, then by tutorial id as a string, each tutorial being a dictionary of named
 * params. The singleton keeps the config dictionary it read on first use, and UpdateTutorialConfig
 * re-reads it. Public methods find a tutorial id for a level and move, a booster or a blocker, map
 * an id back to its state, or build an RYTutorialDetail with defaults for missing params. Every
 * param read goes through GetTutorialParamValue, which turns a TutorialParam into its config key
 * with GetKetFromParam.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Remy;
using Remy.Scenes;
using Remy.UserInterface;
using Remy.Constants;

/// <summary>
/// Each member is turned into a config key by GetKetFromParam, which has a case for all fifteen.
/// </summary>
public enum TutorialParam {
	eTutType,
	eTutForceType,
	eTutRequireGesture,
	eTutTitle,
	eTutDescription,
	eTutImage,
	eRequireChef,
	etutLevelNo,
	eTutChefAlignment,
	eTutTextAlignment,
	eTutNexIdParam,
	eTutMatchCells,
	eTutMatchOnMove,
	eChefId,
	mReverseMatch
}

public class RYTutorialDetailsManager
{
	private static RYTutorialDetailsManager mGlobalRef = null;
	/// <summary>
	/// Top-level map: key is the state's int value as a string, value is expected to be a
	/// Dictionary of tutorials keyed by id string.
	/// </summary>
	private Dictionary<string,object> mTutorialDetails;

	private RYTutorialDetailsManager()
	{
		mTutorialDetails = RYConfigManager.SharedInstance().TutorialDetails;
	}

	public static RYTutorialDetailsManager SharedInstance()
	{
		if(mGlobalRef == null)
			mGlobalRef = new RYTutorialDetailsManager();
		return mGlobalRef;
	}

	/// <summary>
	/// Returns null if the config is missing, the state has no entry, or the entry is not a
	/// Dictionary; for example a state whose int value is 5 is looked up under "5".
	/// </summary>
	private Dictionary<string, object> GetTutorialForUserInterface(UserInterfaceStates inState)
	{
		int tutKey = (int)inState;

		Dictionary<string, object> interfaceTutorials = null;
		interfaceTutorials = (mTutorialDetails != null) &&
			mTutorialDetails.ContainsKey (tutKey.ToString()) ?
			mTutorialDetails [tutKey.ToString()] as Dictionary<string,object> : null;
		return interfaceTutorials;
	}


	/// <summary>
	/// Scans every tutorial of the state and keeps the highest numeric id whose lvl_no equals
	/// inLevel; for ids "12" and "15" both at level 3 the result is 15. A missing lvl_no counts as
	/// level 0, and -1 means no match or NoState.
	/// </summary>
	public int GetLastTutorialIdForLevel(int inLevel, UserInterfaceStates inUI)
	{
		int outLastId = -1;
		UserInterfaceStates interfaceState = inUI;
		Dictionary<string, object> attributeValues = GetTutorialForUserInterface(interfaceState);


		if ((interfaceState != UserInterfaceStates.NoState) && attributeValues != null) {

			foreach (KeyValuePair<string,object> detail in attributeValues) {
				// Tutorial keys must be numeric strings; Convert.ToInt32 throws on any other key.
				object levelNoObj = GetTutorialParamValue (interfaceState,TutorialParam.etutLevelNo,System.Convert.ToInt32(detail.Key));
				int tutLevelNo = (levelNoObj != null)?System.Convert.ToInt32 (levelNoObj) : 0;

				if (inLevel == tutLevelNo) {
					int index = System.Convert.ToInt32(detail.Key);
					if (outLastId < index) {
						outLastId = index;
					}
				}
			}


		}
		return outLastId;
	}

	/// <summary>
	/// Expects the state to have a tutorial table; every caller here checks that before calling.
	/// Returns null when the id is absent, its entry is not a Dictionary or the key is absent.
	/// </summary>
	private object GetTutorialParamValue(UserInterfaceStates inState, TutorialParam inParam,int inTutID)
	{
		object outParam = null;

		Dictionary<string, object> attributeValues = GetTutorialForUserInterface(inState);

		Dictionary<string, object> tutDetails = attributeValues.ContainsKey(inTutID.ToString()) ?
			attributeValues [inTutID.ToString()] as Dictionary<string,object> : null;
		string keyForParam = GetKetFromParam(inParam);

		if((tutDetails != null) && (keyForParam != null)
			&& tutDetails.ContainsKey(keyForParam)
		)
		{
			outParam = (tutDetails != null && tutDetails.ContainsKey(keyForParam))?tutDetails[keyForParam]:null;

		}
		return outParam;
	}

	/// <summary>
	/// Returns -1 when the state table, the id or its lvl_no is missing.
	/// </summary>
	public int GetLevelNumberForTutorial(UserInterfaceStates inUIState,int inTutId)
	{
		int outLevelNo = -1;

		Dictionary<string, object> attributeValues = GetTutorialForUserInterface(inUIState);

		if(attributeValues != null && attributeValues.ContainsKey(inTutId.ToString()))
		{
			object obj = GetTutorialParamValue(inUIState,TutorialParam.etutLevelNo,inTutId);
			outLevelNo = (obj != null)?System.Convert.ToInt32(obj):-1;

		}
		return outLevelNo;
	}

	/// <summary>
	/// Returns null for a param without a case.
	/// </summary>
	private string GetKetFromParam(TutorialParam inParam)
	{
		string key = null;
		switch (inParam) {
		case TutorialParam.eTutNexIdParam:
			key = "next_id";
			break;
		case TutorialParam.eTutDescription:
			key = "tut_desc";
			break;
		case TutorialParam.eTutChefAlignment:
			key = "chef_alignment";
			break;
		case TutorialParam.eTutTextAlignment:
			key = "text_alignment";
			break;
		case TutorialParam.eTutForceType:
			key = "force_type";
			break;
		case TutorialParam.eTutImage:
			key = "tut_image";
			break;
		case TutorialParam.etutLevelNo:
			key = "lvl_no";
			break;
		case TutorialParam.eTutMatchCells:
			key = "match_cells";
			break;
		case TutorialParam.eTutMatchOnMove:
			key = "on_move";
			break;
		case TutorialParam.eTutRequireGesture:
			key = "require_gesture";
			break;
		case TutorialParam.eTutTitle:
			key = "tut_title";
			break;
		case TutorialParam.eTutType:
			key = "tut_type";
			break;
		case TutorialParam.eRequireChef:
			key = "require_chef";
			break;
		case TutorialParam.eChefId:
			key = "chef_id";
			break;
		case TutorialParam.mReverseMatch:
			key = "enable_reverse_match";
			break;
		}
		return key;
	}

	/// <summary>
	/// Returns the first tutorial, in dictionary enumeration order, whose lvl_no equals inLevel and
	/// on_move equals inOnMove, missing values counting as 0; -1 if none matches.
	/// </summary>
	public int CheckIfTutorialAvailbale(UserInterfaceStates inState,int inLevel,int inOnMove = 0)
	{
		int outTutId = -1;
		bool shouldCheck = true;

		// For these gameplay states, tutorials the user already completed are not skipped by id;
		// the repetitive check below gates them instead.
		if(inState == UserInterfaceStates.GameScene ||
			inState == UserInterfaceStates.TeamSelectionWithGoal ||
			inState == UserInterfaceStates.TeamSelectionInGameplay
		)
		{
			shouldCheck = false;
		}

		Dictionary<string, object> attributeValues = GetTutorialForUserInterface(inState);
		if(attributeValues != null)
		{
			foreach (KeyValuePair<string,object> detail in attributeValues)
			{
				Dictionary<string,object> rawTutDetails = detail.Value as Dictionary<string,object>;
				bool skimThroughAllLevels = true;
				if(inState == UserInterfaceStates.GameScene ||
					inState == UserInterfaceStates.TeamSelectionWithGoal ||
					inState == UserInterfaceStates.TeamSelectionInGameplay
				)
				{
					try 
					{
						// When the grid config says the tutorial is not repetitive, every tutorial
						// is skipped once the current level's tutorial is marked complete.
						skimThroughAllLevels = RYGridConfigManger.Instance().IsTutorialRepetitive ();
					}
					catch 
					{	// Avoinding error while tutorial generating
						skimThroughAllLevels = false;
					}

				}

				{

					// For other states, completed tutorials are skipped; keys go through ToInt16,
					// so ids must lie between -32768 and 32767.
					if(shouldCheck &&  RYUserConfigManager.SharedInstance().HasCompletedTutorial(Convert.ToInt16(detail.Key))) {
						continue;
					}

					// This checks RYGamePlayer's current level, not inLevel.
					if(!skimThroughAllLevels && RYUserConfigManager.SharedInstance().IsTutorialCompletedForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL)) {
						continue;
					}

				}



				object obj = GetTutorialParamValue(inState,TutorialParam.etutLevelNo,Convert.ToInt16(detail.Key));
				object onMoveObj = GetTutorialParamValue(inState,TutorialParam.eTutMatchOnMove,Convert.ToInt16(detail.Key));
				int tutLevelNo = (obj != null)?System.Convert.ToInt32(obj):0;
				int tutOnMoveValue = (onMoveObj != null)?System.Convert.ToInt32(onMoveObj):0;
				// With inLevel 4 and inOnMove 0, a tutorial with lvl_no 4 and no on_move matches.
				if(inLevel == tutLevelNo && inOnMove == tutOnMoveValue)
				{
					outTutId = Convert.ToInt16(detail.Key);
					break;
				}
			}
		}

		return outTutId;
	}

	/// <summary>
	/// The id is the state's and booster's int values joined as digits: state 3 with booster 12
	/// gives "312". Returns that id if the state table holds it, else -1, without checking the
	/// level.
	/// </summary>
	public int CheckForBoosterTutorials(UserInterfaceStates inState,IngredientBoosters inBooster)
	{
		int tutKeyBooster = -1;

		Dictionary<string, object> attributeValues = GetTutorialForUserInterface(inState);

		string tutKey = ((int)inState).ToString() + ((int)inBooster).ToString();
		// Convert.ToInt32 throws if the joined digits exceed the int range.
		int tutKeyValue = Convert.ToInt32(tutKey);
		if((attributeValues != null) && attributeValues.ContainsKey(tutKey))
		{
			tutKeyBooster = tutKeyValue;
		}
		return tutKeyBooster;
	}

	/// <summary>
	/// Uses the same joined-digit id as boosters, but returns it only when its lvl_no equals the
	/// player's current level; a missing lvl_no reads as -1.
	/// </summary>
	public int CheckForBlockerTutorials(UserInterfaceStates inState,IngredientBlockers inBlocker)
	{
		int tutKeyBlocker = -1;

		string tutKey = ((int)inState).ToString() + ((int)inBlocker).ToString();
		int tutKeyValue = Convert.ToInt32(tutKey);

		Dictionary<string, object> attributeValues = GetTutorialForUserInterface(inState);

		if((attributeValues != null) && attributeValues.ContainsKey(tutKey))
		{
			object obj = GetTutorialParamValue(inState,TutorialParam.etutLevelNo,tutKeyValue);
			int tutLevel = (obj != null)?System.Convert.ToInt32(obj):-1;
			if(tutLevel == RYGamePlayer.SharedInstance().CURRENT_LEVEL)
			{
				tutKeyBlocker = tutKeyValue;
			}
		}

		return tutKeyBlocker;
	}

	public UserInterfaceStates GetUserInterfaceForTutorial(int tutId)
	{
		UserInterfaceStates outState = UserInterfaceStates.NoState;

		// States are tried in enum declaration order and the first table holding the id wins;
		// NoState is returned if none does.
		foreach(UserInterfaceStates tutState in System.Enum.GetValues(typeof(UserInterfaceStates)))
		{
			Dictionary<string, object> attributeValues = GetTutorialForUserInterface(tutState);

			if(attributeValues != null && attributeValues.ContainsKey(tutId.ToString())) 
			{
				outState = tutState;
				break;
			}

		}

		return outState;
	}

	/// <summary>
	/// Returns null when the state or id is missing. Missing params default to: next id 0, level
	/// -1, type and force type 0, gesture and chef required, empty title and description, image -1,
	/// chef alignment 0, text alignment -1, chef id 201, reverse match on.
	/// </summary>
	public RYTutorialDetail GetTutorialDetails(UserInterfaceStates inState,int tutID)
	{
		RYTutorialDetail outDetails = null;

		Dictionary<string, object> attributeValues = GetTutorialForUserInterface(inState);
		if((attributeValues != null) && attributeValues.ContainsKey(tutID.ToString()))
		{
			object obj = GetTutorialParamValue(inState,TutorialParam.eTutNexIdParam,tutID);
			int tutNextId = (obj != null)?System.Convert.ToInt32(obj):0;

			obj = GetTutorialParamValue(inState,TutorialParam.etutLevelNo,tutID);
			int tutLevelNo = (obj != null)?System.Convert.ToInt32(obj):-1;

			obj = GetTutorialParamValue(inState,TutorialParam.eTutType,tutID);
			TutorialType tutType = (TutorialType)((obj != null)?System.Convert.ToInt32(obj):0);

			obj = GetTutorialParamValue(inState,TutorialParam.eTutForceType,tutID);
			MandatoryLevel mandLevel = (MandatoryLevel)((obj != null)?System.Convert.ToInt32(obj):0);

			obj = GetTutorialParamValue(inState,TutorialParam.eTutRequireGesture,tutID);
			// Stored ints become booleans, any nonzero value giving true, and a missing value
			// reads as 1, giving true.
			bool tutIsRequireGesture = System.Convert.ToBoolean((obj != null)?System.Convert.ToInt32(obj):1);

			obj = GetTutorialParamValue(inState,TutorialParam.eTutTitle,tutID);
			string tutTitle = (obj != null)?obj.ToString():string.Empty;


			obj = GetTutorialParamValue(inState,TutorialParam.eTutDescription,tutID);
			string tutDesc = (obj != null)?obj.ToString():string.Empty;

			// Only for tutorial 121 is the description localized and used as a format string, with
			// the localized "android" string put at {0}; every other description stays
			// unlocalized.
			if(tutID == 121)
			{
				tutDesc = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString(tutDesc), RYLocalizationManager.SharedInstance().getLocalizedString("android"));
			}

			obj = GetTutorialParamValue(inState,TutorialParam.eTutImage,tutID);
			int tutImageId = (obj != null)?System.Convert.ToInt32(obj):-1;

			obj = GetTutorialParamValue(inState,TutorialParam.eRequireChef,tutID);
			bool tutRequireChef = System.Convert.ToBoolean((obj != null)?System.Convert.ToInt32(obj):1);

			obj = GetTutorialParamValue(inState,TutorialParam.eTutChefAlignment,tutID);
			TutorialPositions tutChefAlignment = (TutorialPositions)((obj != null)?System.Convert.ToInt32(obj):0);

			obj = GetTutorialParamValue(inState,TutorialParam.eTutTextAlignment,tutID);
			Positions tutTxtAlignment = (Positions)((obj != null)?System.Convert.ToInt32(obj):-1);

			obj = GetTutorialParamValue(inState,TutorialParam.eTutMatchCells,tutID);
			// Null when the value is missing or not a List<object>.
			List<object> tutMatchCellData = obj as List<object>;

			obj = GetTutorialParamValue(inState,TutorialParam.eChefId,tutID);
			int chefId = (obj != null)?System.Convert.ToInt32(obj):201;

			obj = GetTutorialParamValue (inState, TutorialParam.mReverseMatch, tutID);
			bool reverseMatch = System.Convert.ToBoolean((obj != null) ? System.Convert.ToInt32 (obj) : 1);

			outDetails = new RYTutorialDetail(tutID,tutMatchCellData,tutNextId,tutLevelNo,tutType,mandLevel,tutIsRequireGesture,tutTitle,tutDesc,tutImageId,tutChefAlignment,tutTxtAlignment,tutRequireChef,chefId,reverseMatch);
		}

		return outDetails;
	}


	/// <summary>
	/// Replaces the cached dictionary so later lookups see the current config.
	/// </summary>
	public void UpdateTutorialConfig()
	{
		mTutorialDetails = RYConfigManager.SharedInstance().TutorialDetails;
	}
}
