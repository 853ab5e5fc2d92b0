/*
 * Drives an in-game debug panel that edits player progress and test switches. OnEnable fills the
 * input fields with default values, colours toggle buttons from PlayerPrefs flags, and shows the
 * A/B test config, the server choice and status lines from RYAnalyticsEventManager. The button
 * handlers flip PlayerPrefs keys and redraw their labels. OnUpdateProgressClicked overwrites gold
 * and star balances, sets every chef's upgrade level from the chosen player level when
 * auto-upgrade is on, and saves the config. Chef selection goes through OnSelectDropDown, which
 * stores an id, and onClickSelectButton, which opens the new-chef screen for that id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Remy;
/// <summary>
/// Holds a level number with its star and gold counts.
/// </summary>
public struct LevelProgress{

	public int level;
	public int stars;
	public int gold;
}

public class RYProgressUI : MonoBehaviour {

	private int starsToCredit = 100000;
	private int goldToCredit = 100000;
	private int startLevel = 99;

	/// <summary>
	/// Chef ids start at 201; OnSelectDropDown maps dropdown index 0 to 201.
	/// </summary>
	private int mChefId = 201;
	public List<ChefType> mChefType;
	public Text mLevelProgress,mStars,mGolds,mConfigEntered,m_currentConfigVersion,isFingerPrintDownloaded, isVersionUpgradeServerEnabled, isVersionUpgradeLocalEnabled
	, isFreeOffers,totalFilesDownloaded,m_filesDownloaded,m_serverAdressText;
	public Image m_backgroundPanel;
	public Text m_churnValue;
	public GameObject mAutoUpgrage,mEndGameAttempt;
	private bool isAutoUpgradeActive;



	void OnEnable () {
		// Both currency fields start at 100000 and the level field at 99.
		mLevelProgress.GetComponent<InputField>().text = startLevel.ToString();
		mGolds.GetComponent<InputField>().text = goldToCredit.ToString();
		mStars.GetComponent<InputField>().text = goldToCredit.ToString();

		// Green marks a flag stored as 1; with no stored value, the default 0 leaves the button
		// colour untouched.
		if( PlayerPrefs.GetInt("autoupgrade",0) == 1 )
		{
			isAutoUpgradeActive = true;
			mAutoUpgrage.GetComponent<Image>().color = new Color(0, 1f, 0);

		}	

		if( PlayerPrefs.GetInt("end_game_attempt",0) == 1 )
		{
			mEndGameAttempt.GetComponent<Image>().color = new Color(0, 1f, 0);

		}	


		mConfigEntered.text = RYUserConfigManager.SharedInstance().GetABTestingConfig().ToString();

		// Clears the first-launch flag every time the panel opens.
		PlayerPrefs.SetInt("IsFirstLaunch", 0);

		// 0, the default, selects Staging with a white panel; anything else selects Testing with
		// cyan. OnClickServerChange keeps the same pairing.
		if( PlayerPrefs.GetInt("test_stage_server_value_editor",0) == 0 )
		{
			m_serverAdressText.text = "Staging";
			m_backgroundPanel.color = Color.white;;
		}
		else 
		{
			m_serverAdressText.text = "Testing";
			m_backgroundPanel.color = Color.cyan;
		}

		setupChurnValue();

		SetUpLogs();
	}

	private void SetUpLogs()
	{
		m_currentConfigVersion.text = "Current Config is : " + RYUserConfigManager.SharedInstance().GetABTestingConfig();
		isFingerPrintDownloaded.text = "Finger print Downloaded : " + RYAnalyticsEventManager.SharedInstance().isFingerPrintDownloaded;
		isVersionUpgradeServerEnabled.text = "Version Upgrade Server : " + RYAnalyticsEventManager.SharedInstance().isVersionUpgradeServerEnabled;
		isVersionUpgradeLocalEnabled.text = "Version Upgrade Local : " + RYAnalyticsEventManager.SharedInstance().isVersionUpgradeLocalEnabled;
		isFreeOffers.text = "Free Offers : " + RYAnalyticsEventManager.SharedInstance().isFreeOffers;
		totalFilesDownloaded.text = "Files Downloaded : " + RYAnalyticsEventManager.SharedInstance().totalFilesDownloaded;
		m_filesDownloaded.text = RYAnalyticsEventManager.SharedInstance().filesDownloadedNames;
	}

	private void AddLevelProgress(int lvl)
	{
		
	}


	public void OnToggleEndGameAttempt()
	{
		// Flips the stored value between 0 and 1, then recolours from the value just written:
		// green for 1, red for 0.
		PlayerPrefs.SetInt ("end_game_attempt", PlayerPrefs.GetInt ("end_game_attempt", 0) == 0 ? 1 : 0);
		if( PlayerPrefs.GetInt("end_game_attempt",0) == 1 )
		{
			mEndGameAttempt.GetComponent<Image>().color = new Color(0, 1f, 0);
			
		}	
		else 
		{
			mEndGameAttempt.GetComponent<Image>().color = new Color(1f, 0, 0);
		}
	}


	public void OnConfigModify()
	{
		int configVersion = PlayerPrefs.GetInt("edited_abtest_config",
		                                       RYUserConfigManager.SharedInstance().GetABTestingConfig());
		// Convert.ToInt16 throws on text that is not a number or lies outside -32768 to 32767. In
		// that case the config is not set and the panel stays open.
		int enteredConfigVersion = Convert.ToInt16(mConfigEntered.text);
		RYUserConfigManager.SharedInstance().SetABTestingConfig(enteredConfigVersion);
		OnCloseClicked();

	}
	public void OnUpdateProgressClicked()
	{

		// Floor for the target level: one past the number of stored progress entries, read before
		// the list is cleared.
		int currentMaxLevel = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
		RYUserConfigManager.SharedInstance().LevelProgress.Clear();	
		string lvlProgress = mLevelProgress.text.ToString();
		int targetTolvl = string.IsNullOrEmpty(lvlProgress) ? 0 : Convert.ToInt32(lvlProgress);
		// The entered level can only raise the target. With 12 stored entries the floor is 13;
		// entering 99 gives 99 and chefs are upgraded for level 98, while entering 5 or leaving
		// the field empty gives 13 and level 12.
		targetTolvl = targetTolvl > currentMaxLevel ? targetTolvl : currentMaxLevel;
		AddLevelProgress(targetTolvl - 1);

		UpgradeAllChefs(targetTolvl -1);

		string gold = mGolds.text.ToString();
		int goldCred= string.IsNullOrEmpty(gold) ? 0 : Convert.ToInt32(gold);
		// Balances are set to the entered amounts, not added to. Non-numeric text makes
		// Convert.ToInt32 throw, which stops the rest of the method.
		RYUserConfigManager.SharedInstance().SetUserBalance (CurrencyType.eGoldBars,goldCred);
		
		string stars = mStars.text.ToString();
		int starsCred= string.IsNullOrEmpty(stars) ? 0 : Convert.ToInt32(stars);
		RYUserConfigManager.SharedInstance().SetUserBalance (CurrencyType.eStars,starsCred);


		// Achievements are rechecked and the config saved only after every value above has been
		// updated.
		RYAchievementManager.SharedInstance ().AchievementCheckForAllAchivements ();
		RYConfigUpdateManager.SharedInstance().SaveUpdatedConfigToFile();
		RYJournalManager.SharedInstance().JournalSetup(true);
	}

	public void OnCloseClicked()
	{
		gameObject.SetActive(false);
	}

	public void OnSelectDropDown(int index)
	{
		mChefId = index + 201;
	}

	public void onClickSelectButton()
	{
		// Ids 202 and 204, which are dropdown indices 1 and 3, do nothing.
		if( mChefId != 204 && mChefId != 202 )
		{
			OnCloseClicked();
			RYChunkManager.SharedInstance().ResetValues();
			RYRemyExtraDataHolderManager.SharedInstance().CONTINUE_BUTTON_NOT_REQUIRED = true;
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface(Remy.UserInterface.UserInterfaceStates.NewChefOpenScreen,mChefId);
		}

	}

	public void onClickAutoUpgradeButton()
	{

	}

	public void OnClickServerChange()
	{
		if( PlayerPrefs.GetInt("test_stage_server_value_editor",0) == 0 )
		{
			PlayerPrefs.SetInt("test_stage_server_value_editor",1);
			m_serverAdressText.text = "Testing";
			m_backgroundPanel.color = Color.cyan;
		}
		else 
		{
			PlayerPrefs.SetInt("test_stage_server_value_editor",0);
			m_serverAdressText.text = "Staging";
			m_backgroundPanel.color = Color.white;;
		}
	}

	public void OnClickChurnChange()
	{
		int value = PlayerPrefs.GetInt("editor_churn_change_factor",0);
		value++;
		
		// Cycles from 0 to 4 and wraps: 4 becomes 5, which resets to 0.
		if( value > 4 )
			value = 0;

		PlayerPrefs.SetInt("editor_churn_change_factor",value);
		setupChurnValue();
	}

	private void setupChurnValue()
	{
		// Values outside 0 to 4 match no case and leave the label unchanged.
		switch ( PlayerPrefs.GetInt("editor_churn_change_factor",0) ) {
		     case 0:	
		          m_churnValue.text = "Non Churner";
				break;
		case 1:	
			m_churnValue.text = "Low Churner";
			break;
		case 2:	
			m_churnValue.text = "Moderate Churner";
			break;
		case 3:	
			m_churnValue.text = "High Churner";
			break;
		case 4:	
			m_churnValue.text = "Full Churnerd";
			break;


		}
	}

	private void UpgradeAllChefs(int userlevel)
	{
		// Chef levels are changed only when the autoupgrade key is 1.
		if( PlayerPrefs.GetInt("autoupgrade",0) != 1 )
			return;
		List<ChefType> allChefsToUpgrade = new List<ChefType>();

		allChefsToUpgrade.Add(ChefType.eLeo);
		allChefsToUpgrade.Add(ChefType.eBob);
		allChefsToUpgrade.Add(ChefType.eLeo);
		allChefsToUpgrade.Add(ChefType.eLily);
		allChefsToUpgrade.Add(ChefType.ePops);
		allChefsToUpgrade.Add(ChefType.eKhufu);
		allChefsToUpgrade.Add(ChefType.eAmy);
		allChefsToUpgrade.Add(ChefType.eCowBoy);
		allChefsToUpgrade.Add(ChefType.eTapDancer);
		allChefsToUpgrade.Add(ChefType.eGrandMa);
		allChefsToUpgrade.Add(ChefType.ePirate);
		allChefsToUpgrade.Add(ChefType.eBallet);
		allChefsToUpgrade.Add(ChefType.eViking);
		allChefsToUpgrade.Add(ChefType.eJake);
		allChefsToUpgrade.Add(ChefType.ePainter);
		allChefsToUpgrade.Add(ChefType.eClown);
		allChefsToUpgrade.Add(ChefType.eHula);
		allChefsToUpgrade.Add(ChefType.eKung_fu_master);
		allChefsToUpgrade.Add(ChefType.eMagician);
		allChefsToUpgrade.Add(ChefType.eNinja);
		allChefsToUpgrade.Add(ChefType.eRockstar);
		allChefsToUpgrade.Add(ChefType.eSumowrestler);
		allChefsToUpgrade.Add(ChefType.eWitch);
		allChefsToUpgrade.Add(ChefType.eMonk);
		allChefsToUpgrade.Add(ChefType.eFootballer);
		allChefsToUpgrade.Add(ChefType.eThaikon);
		allChefsToUpgrade.Add(ChefType.eZombie);
		allChefsToUpgrade.Add(ChefType.eElf);

		for(int index = 0; index < allChefsToUpgrade.Count; index++)
		{
			upgradeChef((int)allChefsToUpgrade[index],userlevel);

		}


	}

	private void upgradeChef(int chefID, int userLevel)
	{
		List<ChefProDetails> chefDetails = new List<ChefProDetails> ();

		// Collects every upgrade step from evolve level 1 to 5 and upgrade level 0 to that evolve
		// level's maximum, inclusive, skipping steps whose threshold is -1.
		for (int evolveLevelIndex = 1; evolveLevelIndex <= 5; evolveLevelIndex++) 
		{
			int maxLevel = RYConfigManager.SharedInstance ().GetMaxUpgradeLevelByEvolveLevel (evolveLevelIndex);
			
			for (int upgradeLevelIndex = 0; upgradeLevelIndex <= maxLevel; upgradeLevelIndex++) 
			{
				int treshOldLevel = Convert.ToInt32 (RYChefDetailManager.SharedInstance ()
			                                     .GetChefUpgradeCardsThrushHold (chefID, upgradeLevelIndex, evolveLevelIndex));
				
				if(treshOldLevel != -1)
				{
					ChefProDetails tempChefDetail = new ChefProDetails(upgradeLevelIndex, evolveLevelIndex, treshOldLevel, chefID);
					chefDetails.Add(tempChefDetail);
				}
				
			}
			
		}

		// The parameters are named in swapped order, so comparing p1 to p2 sorts descending:
		// highest evolve level first, then highest upgrade level.
		chefDetails.Sort(delegate(ChefProDetails p2, ChefProDetails p1) {

			int index = p1.evoLevel.CompareTo(p2.evoLevel);
			if(index == 0)
				index = p1.upLevel.CompareTo(p2.upLevel);

			return index;
		});

		// The first step whose threshold is at or below the player level is the highest one
		// reached, and only that step is saved. With thresholds evo 2 up 0 at 40, evo 1 up 3 at 20
		// and evo 1 up 0 at 0, level 30 saves evo 1 up 3. If no threshold qualifies, nothing is
		// saved.
		for(int index = 0; index < chefDetails.Count; index ++)
		{
			if(chefDetails[index].thresholudLevel <= userLevel)
			{	
				RYUserConfigManager.SharedInstance().SaveChefUpgradeLevel((ChefType)chefID,chefDetails[index].upLevel,chefDetails[index].evoLevel);
				break;
			}

		}

	}

}
