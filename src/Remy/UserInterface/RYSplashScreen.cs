/*
 * Runs the splash screen once its entry animation finishes. It shows one localized loading tip,
 * picked by a 1-based position read from player prefs, and writes the shown position and its
 * 0-based index back to prefs. A coroutine then does startup work over several frames, turning on
 * loading blocks 7, 8 and 9 in turn, and ends by showing the level map. Unlocked chefs and one
 * locked chef per ingredient type get their skeleton data loaded at once. A second coroutine loads
 * every chef, one per frame.
 */
using Remy.SpineController;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Remy.UserInterface
{
	public class RYSplashScreen : RYUserInterface
	{
		[SerializeField]
		private GameObject[] m_LoadingBlocks;

		[SerializeField]
		private TMPro.TextMeshProUGUI m_loadingText;

		private List<string> loadTextStrings = new List<string>();

		/// <summary>
		/// Tip setup and the startup coroutine begin only after the base completion handler runs.
		/// </summary>
		public override void OnDialogueEntryAnimationCompleted()
		{
			base.OnDialogueEntryAnimationCompleted();
			InitializeTexts();
			StartCoroutine(displayLevelMap());
		}

		private void InitializeTexts()
		{
			loadTextStrings = RYConfigManager.SharedInstance().GetLoadTexts();
			// This is the 1-based position of the tip to show. GetInt returns 0 when the key is
			// absent, and 0 matches no position in the loop below, so the text ends up empty.
			int tipNumber = PlayerPrefs.GetInt("LoadFirst");
			int tipIndex = 0;
			if (loadTextStrings != null && loadTextStrings.Count != 0)
			{
				if (tipNumber == 1)
				{
					m_loadingText.text = RYLocalizationManager.SharedInstance().getLocalizedString(loadTextStrings[tipNumber - 1]);
					tipIndex = tipNumber - 1;
					PlayerPrefs.SetInt("LoadSecond", tipNumber);
					tipNumber++;
				}
				else if (tipNumber < loadTextStrings.Count + 1)
				{
					// Example with 5 tips and a stored 3: i reaches 3, the text becomes tip index
					// 2, LoadSecond is set to 3 and loaded_tip to 2.
					for (int i = 1; i < loadTextStrings.Count + 1; i++)
					{
						if (i == tipNumber)
						{
							m_loadingText.text = RYLocalizationManager.SharedInstance().getLocalizedString(loadTextStrings[i - 1]);
							tipIndex = i - 1;
							PlayerPrefs.SetInt("LoadSecond", tipNumber);
							tipNumber++;
							break;
						}
						m_loadingText.text = string.Empty;
					}
				}
				else
				{
					// Positions past the end wrap to the first tip. LoadSecond is written after
					// the increment, so it still holds the 1-based position, 1.
					tipNumber = 0;
					m_loadingText.text = RYLocalizationManager.SharedInstance().getLocalizedString(loadTextStrings[tipNumber]);
					tipIndex = tipNumber;
					tipNumber++;
					PlayerPrefs.SetInt("LoadSecond", tipNumber);
				}
			}
			else if (m_loadingText != null)
			{
				m_loadingText.text = string.Empty;
			}
			// Written on every path, and it stays 0 when no tip was shown.
			PlayerPrefs.SetInt("loaded_tip", tipIndex);
		}

		private IEnumerator displayLevelMap()
		{
			RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_signaturetune_01);
			// m_LoadingBlocks needs at least 10 entries for indexes 7 to 9.
			m_LoadingBlocks[7].SetActive(value: true);
			// Yielding one frame lets the newly activated block render before the next batch of
			// work.
			yield return null;
			RYChefDetailManager.SharedInstance().GenerateUpgradeCurrencyRequirement();
			RYUtilityManagerController.ChefTutorialCheck();
			m_LoadingBlocks[8].SetActive(value: true);
			yield return null;
			loadChefs();
			// This runs alongside the current coroutine, loading one chef per frame, so the level
			// map may be shown before it finishes.
			StartCoroutine(preloadChefSpines());
			m_LoadingBlocks[9].SetActive(value: true);
			yield return null;
			bool onlineMode = RYConfigManager.SharedInstance().checkForOnlineSupport();
			if (onlineMode)
			{
				RYServerInterface.SharedInstance().CheckRepetiveNetwork();
			}
			// Stores the current notification permission as 1 or 0 under push_enabled.
			if (RYPushNotificationManager.isNotificationsEnabled())
			{
				PlayerPrefs.SetInt("push_enabled", 1);
			}
			else
			{
				PlayerPrefs.SetInt("push_enabled", 0);
			}
			RYAnalyticsEventManager.SharedInstance().SplashLoadingOnce(flag: true);
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.LevelMap, null);
		}

		private IEnumerator preloadChefSpines()
		{
			List<int> chefIds = RYChefDetailManager.SharedInstance().GetAllChefIds();
			for (int i = 0; i < chefIds.Count; i++)
			{
				// Forces each chef's skeleton data to load, one chef per frame, to spread the
				// cost.
				RYSpineAnimationController.SharedInstance().GetChefSpineAnimationAsset((ChefType)chefIds[i]).GetSkeletonData(quiet: false);
				yield return null;
			}
			yield return null;
		}

		private void loadChefs()
		{
			List<int> allChefIds = RYChefDetailManager.SharedInstance().GetAllChefIds();
			List<int> unlockedChefIds = new List<int>();
			if (allChefIds != null)
			{
				for (int i = 0; i < allChefIds.Count; i++)
				{
					if (RYChefDetailManager.SharedInstance().IsCharacterUnlocked(allChefIds[i]))
					{
						unlockedChefIds.Add(allChefIds[i]);
					}
				}
			}
			// Unlocked chefs are loaded right away, within this frame.
			for (int j = 0; j < unlockedChefIds.Count; j++)
			{
				RYSpineAnimationController.SharedInstance().GetChefSpineAnimationAsset((ChefType)unlockedChefIds[j]).GetSkeletonData(quiet: false);
			}
			List<int> lockedChefIds = new List<int>();
			if (allChefIds != null)
			{
				for (int k = 0; k < allChefIds.Count; k++)
				{
					if (!RYChefDetailManager.SharedInstance().IsCharacterUnlocked(allChefIds[k]))
					{
						lockedChefIds.Add(allChefIds[k]);
					}
				}
			}
			List<int> chefIdsToPreload = new List<int>();
			IngredientsType[] ingredientTypes = new IngredientsType[5]
			{
				IngredientsType.eMeat,
				IngredientsType.eFruits,
				IngredientsType.eVeggies,
				IngredientsType.eMilkProducts,
				IngredientsType.eSpices
			};
			for (int l = 0; l < ingredientTypes.Length; l++)
			{
				List<int> lockedChefIdsOfIngredient = new List<int>();
				for (int m = 0; m < lockedChefIds.Count; m++)
				{
					IngredientsType ingredientsType = (IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(lockedChefIds[m], ChefParam.eIngredientType));
					if (ingredientsType == ingredientTypes[l])
					{
						lockedChefIdsOfIngredient.Add(lockedChefIds[m]);
					}
				}
				// Ingredient types with no locked chefs add nothing to the preload list.
				if (lockedChefIdsOfIngredient.Count > 0)
				{
					int chefIdToPreload = lockedChefIdsOfIngredient[lockedChefIdsOfIngredient.Count - 1];
					// Picks one locked chef for this ingredient. Each chef, from the last one
					// down, is compared with every earlier one, and the last earlier chef found
					// with a lower unlock level wins. For example, unlock levels 5, 3, 7 in list
					// order select the chef at level 5. If no earlier chef has a lower level, the
					// last chef in the list stays selected.
					for (int chefIndex = lockedChefIdsOfIngredient.Count - 1; chefIndex >= 0; chefIndex--)
					{
						IngredientsType chefIngredientType = (IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(lockedChefIdsOfIngredient[chefIndex], ChefParam.eIngredientType));
						int chefUnlockLevel = Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(lockedChefIdsOfIngredient[chefIndex], ChefParam.eChefUnlockLevel));
						for (int otherChefIndex = chefIndex - 1; otherChefIndex >= 0; otherChefIndex--)
						{
							IngredientsType otherChefIngredientType = (IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(lockedChefIdsOfIngredient[otherChefIndex], ChefParam.eIngredientType));
							int otherChefUnlockLevel = Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(lockedChefIdsOfIngredient[otherChefIndex], ChefParam.eChefUnlockLevel));
							if (chefIngredientType == otherChefIngredientType && otherChefUnlockLevel < chefUnlockLevel)
							{
								chefIdToPreload = lockedChefIdsOfIngredient[otherChefIndex];
							}
						}
					}
					chefIdsToPreload.Add(chefIdToPreload);
				}
			}
			for (int n = 0; n < chefIdsToPreload.Count; n++)
			{
				RYSpineAnimationController.SharedInstance().GetChefSpineAnimationAsset((ChefType)chefIdsToPreload[n]).GetSkeletonData(quiet: false);
			}
		}
	}
}
