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

		public override void OnDialogueEntryAnimationCompleted()
		{
			base.OnDialogueEntryAnimationCompleted();
			InitializeTexts();
			StartCoroutine(displayLevelMap());
		}

		private void InitializeTexts()
		{
			loadTextStrings = RYConfigManager.SharedInstance().GetLoadTexts();
			int num = PlayerPrefs.GetInt("LoadFirst");
			int tipIndex = 0;
			if (loadTextStrings != null && loadTextStrings.Count != 0)
			{
				if (num == 1)
				{
					m_loadingText.text = RYLocalizationManager.SharedInstance().getLocalizedString(loadTextStrings[num - 1]);
					tipIndex = num - 1;
					PlayerPrefs.SetInt("LoadSecond", num);
					num++;
				}
				else if (num < loadTextStrings.Count + 1)
				{
					for (int i = 1; i < loadTextStrings.Count + 1; i++)
					{
						if (i == num)
						{
							m_loadingText.text = RYLocalizationManager.SharedInstance().getLocalizedString(loadTextStrings[i - 1]);
							tipIndex = i - 1;
							PlayerPrefs.SetInt("LoadSecond", num);
							num++;
							break;
						}
						m_loadingText.text = string.Empty;
					}
				}
				else
				{
					num = 0;
					m_loadingText.text = RYLocalizationManager.SharedInstance().getLocalizedString(loadTextStrings[num]);
					tipIndex = num;
					num++;
					PlayerPrefs.SetInt("LoadSecond", num);
				}
			}
			else if (m_loadingText != null)
			{
				m_loadingText.text = string.Empty;
			}
			PlayerPrefs.SetInt("loaded_tip", tipIndex);
		}

		private IEnumerator displayLevelMap()
		{
			RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_signaturetune_01);
			m_LoadingBlocks[7].SetActive(value: true);
			yield return null;
			RYChefDetailManager.SharedInstance().GenerateUpgradeCurrencyRequirement();
			RYUtilityManagerController.ChefTutorialCheck();
			m_LoadingBlocks[8].SetActive(value: true);
			yield return null;
			loadChefs();
			StartCoroutine(preloadChefSpines());
			m_LoadingBlocks[9].SetActive(value: true);
			yield return null;
			bool onlineMode = RYConfigManager.SharedInstance().checkForOnlineSupport();
			if (onlineMode)
			{
				RYServerInterface.SharedInstance().CheckRepetiveNetwork();
			}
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
				RYSpineAnimationController.SharedInstance().GetChefSpineAnimationAsset((ChefType)chefIds[i]).GetSkeletonData(quiet: false);
				yield return null;
			}
			yield return null;
		}

		private void loadChefs()
		{
			List<int> allChefIds = RYChefDetailManager.SharedInstance().GetAllChefIds();
			List<int> list = new List<int>();
			if (allChefIds != null)
			{
				for (int i = 0; i < allChefIds.Count; i++)
				{
					if (RYChefDetailManager.SharedInstance().IsCharacterUnlocked(allChefIds[i]))
					{
						list.Add(allChefIds[i]);
					}
				}
			}
			for (int j = 0; j < list.Count; j++)
			{
				RYSpineAnimationController.SharedInstance().GetChefSpineAnimationAsset((ChefType)list[j]).GetSkeletonData(quiet: false);
			}
			List<int> list2 = new List<int>();
			if (allChefIds != null)
			{
				for (int k = 0; k < allChefIds.Count; k++)
				{
					if (!RYChefDetailManager.SharedInstance().IsCharacterUnlocked(allChefIds[k]))
					{
						list2.Add(allChefIds[k]);
					}
				}
			}
			List<int> list3 = new List<int>();
			IngredientsType[] array = new IngredientsType[5]
			{
				IngredientsType.eMeat,
				IngredientsType.eFruits,
				IngredientsType.eVeggies,
				IngredientsType.eMilkProducts,
				IngredientsType.eSpices
			};
			for (int l = 0; l < array.Length; l++)
			{
				List<int> list4 = new List<int>();
				for (int m = 0; m < list2.Count; m++)
				{
					IngredientsType ingredientsType = (IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(list2[m], ChefParam.eIngredientType));
					if (ingredientsType == array[l])
					{
						list4.Add(list2[m]);
					}
				}
				if (list4.Count > 0)
				{
					int value = list4[list4.Count - 1];
					for (int num = list4.Count - 1; num >= 0; num--)
					{
						IngredientsType ingredientsType2 = (IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(list4[num], ChefParam.eIngredientType));
						int num2 = Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(list4[num], ChefParam.eChefUnlockLevel));
						for (int num3 = num - 1; num3 >= 0; num3--)
						{
							IngredientsType ingredientsType3 = (IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(list4[num3], ChefParam.eIngredientType));
							int num4 = Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(list4[num3], ChefParam.eChefUnlockLevel));
							if (ingredientsType2 == ingredientsType3 && num4 < num2)
							{
								value = list4[num3];
							}
						}
					}
					list3.Add(value);
				}
			}
			for (int n = 0; n < list3.Count; n++)
			{
				RYSpineAnimationController.SharedInstance().GetChefSpineAnimationAsset((ChefType)list3[n]).GetSkeletonData(quiet: false);
			}
		}
	}
}
