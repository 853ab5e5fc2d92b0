/*
 * Drives a team-picking screen with five card stacks, one per ingredient type: the player cycles
 * through chefs for each type, sees each picked chef's hit point value, and can open the chef
 * description screen to evolve or upgrade. Slot index stays fixed throughout: 0 spices, 1 fruits,
 * 2 veggies, 3 milk products, 4 meat, and every per-slot array, card list and PlayerPrefs key
 * follows it. On entry, updateAllSlots fills the per-type card lists and initialises the stacks,
 * and SetCookingSpeedValue fills the labels and buttons; the stacks are then clubbed and spread.
 * Later shuffles and closed popups refresh single slots through SetCookingSpeedValueForChef, which
 * also pushes the slot-ordered team back to RYGamePlayer. Tutorials 402, 404 and 405 lift a
 * button, a card stack or the close button into the tutorial layer and restore each from its saved
 * parent and sibling index, and on exit each stack's selected chef id is written to PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

using Remy;
using Remy.Cook;
using Remy.UserInterface;
using TMPro;
using System.Collections.Generic;

/// <summary>
/// Takes its dialogue lifecycle from RYUserInterface; the entry, popup-closed and exit overrides
/// always reach the base implementation, while OnBackButtonClick reaches it only when neither the
/// card animation nor tutorial 402 blocks the close.
/// </summary>
public class RYTeamSelectionInGameplay : RYUserInterface
{

	#region -------------Private Variables-------------
		/// <summary>
		/// Filled on entry with the level number and deactivated later in the same method.
		/// </summary>
		[SerializeField]
		private TextMeshProUGUI m_levelText;
		[SerializeField]
		private TextMeshProUGUI m_titleText;

		/// <summary>
		/// Colours for a disabled evolve button and its text; the enabled state uses the slot's
		/// m_evolvButtonColor entry with white text.
		/// </summary>
		[SerializeField]
		private Color m_grayColor;
		[SerializeField]
		private Color m_grayColorText;
		/// <summary>
		/// Lifted into the tutorial layer for the close-button step and put back in
		/// OnBackButtonClick while tutorial 405 is current.
		/// </summary>
		[SerializeField]
		private UnityEngine.Transform m_closeButtonTrans;

		/// <summary>
		/// Indexed by slot as the ingredient switches in SetCookingSpeedValue assign it, so the
		/// inspector order of these five-element arrays has to match those switches.
		/// </summary>
		[SerializeField]
		private RYCardsStack[] m_cardStacks = new RYCardsStack[5];
		[SerializeField]
		private Button[] m_evolveButtons = new Button[5];
		[SerializeField]
		private TextMeshProUGUI[] m_cookingSpeecText = new TextMeshProUGUI[5];
		[SerializeField]
		private TextMeshProUGUI[] m_cookingSpeecVal = new TextMeshProUGUI[5];
		[SerializeField]
		private TextMeshProUGUI[] m_evolveText = new TextMeshProUGUI[5];
		/// <summary>
		/// Enabled-state tint of each slot's evolve button.
		/// </summary>
		[SerializeField]
		private Color[] m_evolvButtonColor = new Color[5];

		/// <summary>
		/// Chef id currently shown in each slot, written by SetCookingSpeedValue and
		/// SetCookingSpeedValueForChef. OnClickChefUpgrade opens the description for this id, and
		/// the entries above zero form the team pushed to RYGamePlayer. Slots never filled keep the
		/// default 0.
		/// </summary>
		private int[] m_chefIdsForButton = new int[5];

		/// <summary>
		/// Per-ingredient card lists (veggies, meat, milk products, spices, fruits) filled by
		/// addChefToTheSlot and rotated in updateAllSlots so the player's current chef of that type
		/// sits at index 0 before the list is handed to its stack.
		/// </summary>
		private List<RYChefCard> m_bracolliCardSlot = new List<RYChefCard>();
		private List<RYChefCard> m_meatCardSlot = new List<RYChefCard>();
		private List<RYChefCard> m_cheeseCardSlot = new List<RYChefCard>();
		private List<RYChefCard> m_spiceardSlot = new List<RYChefCard>();
		private List<RYChefCard> m_strawberryCardSlot = new List<RYChefCard>();

		/// <summary>
		/// Transform lifted into the tutorial layer for tutorial 404 and restored in
		/// SetupTutorialClickToCloseButton.
		/// </summary>
		[SerializeField]
		private UnityEngine.Transform m_redCardParent;

		/// <summary>
		/// Input lock. It is set when a stack click begins and cleared in the shuffle callback, or
		/// at once when no shuffle starts. While it is set, back, upgrade and further stack clicks
		/// are ignored.
		/// </summary>
		private bool m_isAnimatingCards;

		/// <summary>
		/// Per-slot group holding the hit point label and value. It is hidden on entry and shown
		/// only for slots that receive a chef, so it needs at least five entries.
		/// </summary>
		[SerializeField]
		private GameObject[] m_cookingTextParentObject;


		/// <summary>
		/// True from the tutorial-402 upgrade click until the next back action. While true, upgrade
		/// and stack clicks are ignored, and closing the chef screen auto-closes this one.
		/// </summary>
		private bool m_chefEvolveTutorial;

		/// <summary>
		/// Each saved parent and sibling-index pair lets a lifted element return to its exact place
		/// in the hierarchy, so the pair has to be recorded before the element is reparented.
		/// </summary>
		private UnityEngine.Transform m_chefUpgradeButtonParent;
		private int m_chefUpgradeButtonSiblingIndex;

		private UnityEngine.Transform m_cardStackRedParent;
		private int m_cardStackRedSiblingIndex;

		private Transform m_closeButtonParent;
		private int m_closeButtonSiblingIndex;
		#endregion

		#region -------------Public Logic Methods-------------
		/// <summary>
		/// Order matters here. Every slot is first reset to hidden, gray and "-:-", so slots that
		/// SetCookingSpeedValue never reaches stay blank. The stacks are clubbed before the delayed
		/// spread, so they open from a closed state.
		/// </summary>
		public override void OnDialogueEntryAnimationStarted()
		{
            m_chefEvolveTutorial = false;

			if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
			{
				int tempLevel = RYGamePlayer.SharedInstance().CURRENT_LEVEL;

				// From the second stage of a special event on, the level counts of earlier stages
				// are subtracted. With CURRENT_LEVEL 10025, 30 levels through the current stage
				// and 20 in the selected stage, tempLevel becomes 10025 - (30 - 20) = 10015, and
				// after the 10000 is taken off the text shows 15.
				if(RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX > 0)
				{
					tempLevel = RYGamePlayer.SharedInstance().CURRENT_LEVEL -(RYSpecialEventDetailManager.SharedInstance().GetTotalLevelCountTillCurrentStage() - RYSpecialEventDetailManager.SharedInstance().GetTotalLevelCountInStage(RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX));
				}
				m_levelText.text=RYLocalizationManager.SharedInstance().getLocalizedString("level")+" "+(tempLevel - 10000);
			}
			else
			{
				m_levelText.text=RYLocalizationManager.SharedInstance().getLocalizedString("level")+" "+RYGamePlayer.SharedInstance().CURRENT_LEVEL;
			
			}
			m_levelText.gameObject.SetActive(false);
			m_titleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("chef_change_evolve_title");
			for(int i = 0; i< 5;i++){
				m_cookingTextParentObject[i].SetActive(false);

				m_cookingSpeecText[i].text = RYLocalizationManager.SharedInstance().getLocalizedString("cooking_speed");
				m_cookingSpeecVal[i].text = "-:-";

				m_evolveText[i].text = RYLocalizationManager.SharedInstance().getLocalizedString("upgrade");
				m_evolveButtons[i].interactable = false;
				m_evolveButtons[i].image.color = m_grayColor;
				m_evolveText[i].color = m_grayColorText;
				m_evolveButtons[i].gameObject.SetActive(false);
			}
			updateAllSlots();
			SetCookingSpeedValue();
			for(int i = 0; i < 5;i++){
				m_cardStacks[i].clubAllCards();
			}
			StartCoroutine(spreadAllTheCardsOfStack());
			base.OnDialogueEntryAnimationStarted();
		}

		/// <summary>
		/// Starts the level's tutorial only on the first failure of a level that has not been
		/// replayed: a failed count of 1 with a replay count of 0 starts it, while a failed count
		/// of 2 does not.
		/// </summary>
		private void CheckForTutorial()
		{
			if(RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL) == 1 && RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL) == 0)
				RYTutorialManager.SharedInstance().InitiateTutorialForLevel(UI_STATE,RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		}

        public override void OnDialogueEntryAnimationCompleted()
        {
		 // CheckForTutorial runs first, so a tutorial it starts for this level can be the one read
		 // back below.
		 CheckForTutorial();
            base.OnDialogueEntryAnimationCompleted();
            //check type of tutorial
            RYTutorialDetail tutorialData = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;

            if(tutorialData != null)
            {
                 if (tutorialData.TUTORIAL_TYPE == TutorialType.eChefEvolvAndUpgradeTutorial)
                {
                    if(tutorialData.TUTORIAL_ID == 402)
                    {
                        int bobsEvolveLevel = RYUserConfigManager.SharedInstance().GetChefEvolveLevel(ChefType.eBob);
                        int bobsUpgradeLevel = RYUserConfigManager.SharedInstance().GetChefUpgradeLevel(ChefType.eBob);
                        // Tutorial 402 is shown only while ChefType.eBob is at evolve level 2 or
                        // lower with upgrade level 0 and the same first-failure, no-replay
                        // condition still holds; otherwise the step is skipped.
                        if (bobsEvolveLevel <= 2 && bobsUpgradeLevel == 0 && RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL) == 1 && RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL) == 0)
                        {
                            RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                            RYUserInterfaceManager.SharedInstance().mTutorials.EnableOverlay(1.0f);
                            // Parent and sibling index are recorded now, before
                            // tutorialDisplayEvolve moves the button a second later, so
                            // OnClickChefUpgrade can put it back.
                            SetUpChefUpgradeButtonTut();
                            StartCoroutine(tutorialDisplayEvolve());
                        }
                        else
                        {
                            RYTutorialManager.SharedInstance().SkipCurrentTutorial();
                        }
                    }
                    else if(tutorialData.TUTORIAL_ID == 404)
                    {
                        // Tutorial 404 completes when a shuffle lands on chef 201 (see
                        // onCardStackClick). If IsSelectedChefLeo already finds 201 as the fruit
                        // chef, the step is not shown, and a second skip call follows for the step
                        // after it.
                        if (!IsSelectedChefLeo())
                        {
                            RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                            RYUserInterfaceManager.SharedInstance().mTutorials.EnableOverlay(1.0f);
                            SetUpChefChangeButtonTut();
                            StartCoroutine(tutorialDisplayChange());
                        }
                        else
                        {
                            RYTutorialManager.SharedInstance().SkipCurrentTutorial();
                            RYTutorialManager.SharedInstance().SkipCurrentTutorial();
                        }
                    }
                }
                
            }


        }


		/// <summary>
		/// Looks only at the first chef in CurrentChefList whose ingredient type is fruits, and
		/// reports whether its id is 201. It returns false when the list has no fruit chef. For
		/// example, in [105, 203, 201] with 203 as the first fruit chef, the result is false even
		/// though 201 is present.
		/// </summary>
		private bool IsSelectedChefLeo()
		{
			bool status = false;
			IngredientsType ingredientType;

			List<int> chefRecepieList = RYGamePlayer.SharedInstance().CurrentChefList;
			for(int i =0; i< chefRecepieList.Count; i ++)
			{
				ingredientType  = (IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(chefRecepieList[i], ChefParam.eIngredientType));
				if(ingredientType == IngredientsType.eFruits)
				{
					if(chefRecepieList[i] == 201)
					{
						status = true;
					}
					break;
				}
			}
			return status;
		}

        /// <summary>
        /// Records where evolve button 2, the veggies slot's button, lives, so it can be restored
        /// once the tutorial has lifted it.
        /// </summary>
        private void SetUpChefUpgradeButtonTut()
        {
			m_chefUpgradeButtonParent = m_evolveButtons[2].transform.parent;
			m_chefUpgradeButtonSiblingIndex = m_evolveButtons[2].transform.GetSiblingIndex();
        }
        /// <summary>
        /// The button stays in its normal layout for one second, then is reparented under the
        /// tutorial object while the hand animation is started with offset (0, -500, 0).
        /// </summary>
        private IEnumerator tutorialDisplayEvolve()
        {
            yield return new WaitForSeconds(1.0f);
			m_evolveButtons[2].transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
            RYUserInterfaceManager.SharedInstance().mTutorials.AnimateHand(new Vector3(0, -500, 0), TutorialHandAnimElements.eChefEvolvChangeBtnTeamSelection, null);
        }

        /// <summary>
        /// Same bookkeeping as SetUpChefUpgradeButtonTut, but for m_redCardParent, which
        /// tutorialDisplayChange lifts and SetupTutorialClickToCloseButton restores.
        /// </summary>
        private void SetUpChefChangeButtonTut()
        {
			m_cardStackRedParent = m_redCardParent.parent;
			m_cardStackRedSiblingIndex = m_redCardParent.GetSiblingIndex();
        }

        /// <summary>
        /// Waits one second before lifting the card stack under the tutorial object and starting
        /// the hand animation with offset (-175, 0, 0).
        /// </summary>
        private IEnumerator tutorialDisplayChange()
        {
            yield return new WaitForSeconds(1.0f);
			m_redCardParent.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
            RYUserInterfaceManager.SharedInstance().mTutorials.AnimateHand(new Vector3(-175, 0, 0), TutorialHandAnimElements.eChefEvolvChangeBtnTeamSelection, null);
        }

        /// <summary>
        /// Called from the shuffle callback once tutorial 404 lands on chef 201. It restores the
        /// lifted card stack, completes the current step and shows the next. It then lifts the
        /// close button in the same way, saving its place first so OnBackButtonClick can restore it
        /// during tutorial 405.
        /// </summary>
        private void SetupTutorialClickToCloseButton()
        {
			m_redCardParent.SetParent(m_cardStackRedParent);
			m_redCardParent.SetSiblingIndex(m_cardStackRedSiblingIndex);
			RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
            RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
			m_closeButtonParent = m_closeButtonTrans.parent;
			m_closeButtonSiblingIndex = m_closeButtonTrans.GetSiblingIndex();
			RYUserInterfaceManager.SharedInstance().mTutorials.EnableOverlay(1.0f);
			m_closeButtonTrans.transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
            RYUserInterfaceManager.SharedInstance().mTutorials.AnimateHand(new Vector3(450, 400, 0), TutorialHandAnimElements.eChefEvolvChangeBtnTeamSelection, null);
        }

		/// <summary>
		/// Acts only when the chef description screen closes. If the returned dictionary has
		/// "Chef_id", that chef's slot is refreshed, and every stack's level text is refreshed
		/// whenever any extra data came back. Hit points are recalculated on every close from that
		/// screen, whether data came back or not.
		/// </summary>
		public override void OnPopUpClosed(UserInterfaceCommunicationData inData)
		{

			if (inData != null)
			{
		        if (inData.mSourceState == UserInterfaceStates.ChefDescriptionScreen)
				{
					if(inData.mOtherData != null)
					{
						Dictionary<string, object> data = inData.mOtherData as Dictionary<string, object>;
						if(data != null && data.ContainsKey("Chef_id"))
						{
							SetCookingSpeedValueForChef(Convert.ToInt32(data["Chef_id"]));
						}
						for(int i = 0; i< 5;i++){
							m_cardStacks[i].UpdateChefLevelText();
						}
					}
					// In the evolve tutorial, this screen is hidden with alpha 0 and closed half a
					// second later through OnBackButtonClick.
					if(m_chefEvolveTutorial)
					{
						CANVAS_ELEMENT.alpha = 0;
						StartCoroutine(DealayedCallForAutoClose());
					}
					RYGamePlayer.SharedInstance().ChangeTotalHitPointsAfterChefUpgrade();
				}
			}
			base.OnPopUpClosed(inData);
		}

		private IEnumerator DealayedCallForAutoClose()
		{
			yield return new WaitForSeconds(0.5f);
			OnBackButtonClick();
		}

		/// <summary>
		/// Ignored while cards are animating. The evolve-tutorial flag is cleared before the
		/// tutorial checks, so it is already false even when tutorial 402 refuses the close.
		/// </summary>
		public override void OnBackButtonClick()
		{
			if(!m_isAnimatingCards)
			{
				m_chefEvolveTutorial = false;

				if(RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null && RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 402)
				{
					return;

				}

				else if(RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null && RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 405)
				{
					// Tutorial 405 ends with this close: the step is marked done, and the close
					// button returns to its saved parent and index before the screen closes.
					RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
					m_closeButtonTrans.transform.SetParent(m_closeButtonParent);
					m_closeButtonTrans.SetSiblingIndex(m_closeButtonSiblingIndex);
				}
				UserInterfaceCommunicationData data = new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral, 1);
				SetPopUpCloseCallbackData(data);
				base.OnBackButtonClick();
			}

		}
		/// <summary>
		/// Runs 0.6 seconds after the entry method clubbed the stacks, then spreads all five.
		/// </summary>
		private IEnumerator spreadAllTheCardsOfStack()
		{
			yield return new WaitForSeconds(0.6f);
			for(int i = 0; i < 5;i++){
				m_cardStacks[i].spreadAllCards();
			}
		}
		/// <summary>
		/// index is a slot index from 0 to 4 and picks the chef id stored by the last slot refresh.
		/// During tutorial 402, the click completes the step, returns evolve button 2 to its saved
		/// place and sets m_chefEvolveTutorial. That flag adds "autoclose_after_evolve" to the
		/// request and makes OnPopUpClosed close this screen afterwards.
		/// </summary>
		public void OnClickChefUpgrade(int index)
		{
			if(!m_isAnimatingCards && !m_chefEvolveTutorial)
			{
				if(RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null && RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 402)
				{
					RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
					m_evolveButtons[2].transform.SetParent(m_chefUpgradeButtonParent);
					m_evolveButtons[2].transform.SetSiblingIndex(m_chefUpgradeButtonSiblingIndex);
					m_chefEvolveTutorial = true;
				}
				GameSceneManager.SharedInstance().mGridManager.GRID_BUSY = true;
				Dictionary<string, object> data = new Dictionary<string, object> ();
				data.Add("chef",m_chefIdsForButton[index]);
				if(m_chefEvolveTutorial)
					data.Add("autoclose_after_evolve",true);
				UserInterfaceCommunicationData dataCom= new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral,data);
				RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.ChefDescriptionScreen,dataCom);
			}
		}

		/// <summary>
		/// The lock is taken first and released on every path: in the shuffle callback when a
		/// shuffle starts, or at once when the stack is already shuffling or holds one card or
		/// none. The callback receives the chef id now on top and refreshes that slot through
		/// SetCookingSpeedValueForChef, which also rewrites the player's team. For example, a fruit
		/// stack of three cards that shuffles to 201 leaves the fruit slot showing 201's hit point.
		/// </summary>
		public void onCardStackClick(int index){
			
			if(!m_isAnimatingCards && !m_chefEvolveTutorial)
			 {
				m_isAnimatingCards = true;

				// The tutorial-404 branch follows the same shuffle rules, but it also raises the
				// team-changed analytics flag, and landing on chef 201 moves on to the
				// close-button step.
				if(RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null && RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 404)
				{	
					if(!m_cardStacks[index].SHUFFLING)
					{
						if(m_cardStacks[index].TOTAL_CARDS > 1)
						{
							m_cardStacks[index].Shuffle(( id ) => {m_isAnimatingCards = false;
								SetCookingSpeedValueForChef(id);
								if(id == 201)
								{
									SetupTutorialClickToCloseButton();
								}
								} );
							RYAnalyticsEventManager.SharedInstance().m_isChefTeamChanged = true;
						}
						else
						{
							m_isAnimatingCards = false;
						}
					}
					else
					{
						m_isAnimatingCards = false;
					}
				}
				else 
				{
					if(!m_cardStacks[index].SHUFFLING)
					{
						if(m_cardStacks[index].TOTAL_CARDS > 1)
						{
							m_cardStacks[index].Shuffle(( id ) => {m_isAnimatingCards = false;
								SetCookingSpeedValueForChef(id);
								} );
						}
						else
						{
							m_isAnimatingCards = false;
						}
					}
					else
					{
						m_isAnimatingCards = false;
					}
				}
			 }
		}

		private List<int> GetListOfValidChefs()
		{
			List<int> chefDIds = new List<int>();
			// In a special event, the event's configured chef types come first, then each unlocked
			// chef that is max-upgraded for the event and not already listed. For example, config
			// types [-1, 12, 40] with qualifying chefs [12, 15] give [12, 40, 15].
			if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
			{
				List<int> unlockedChefId = new List <int>();


				List<int> allChefIds =	RYChefDetailManager.SharedInstance().GetAllChefIds();
				if(allChefIds != null)
				{
					for(int i = 0; i < allChefIds.Count; i ++)
					{
						if(RYChefDetailManager.SharedInstance().IsCharacterUnlocked(allChefIds[i]) && RYChefDetailManager.SharedInstance().IsChefMaxUpgradedForSpecialEvent(allChefIds[i]))
						{
							unlockedChefId.Add(allChefIds[i]);
						}
					}
				}

				// The cast expects eChefDetails to hold a List<object>. Elements that are not
				// dictionaries, and entries whose "chef_type" is -1, add nothing.
				List<object> chefList =	(List<object>)RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eChefDetails);
				int chefSLotCount= chefList.Count;
				Dictionary<string, object> singleData;
				int cheftype = 0;
				List<int> specialChefIds = new List <int>();

				for (int i=0;i<chefSLotCount;i++)
				{
					
					singleData = chefList[i] as Dictionary<string, object>;
					if(singleData != null)
					{
						cheftype = Convert.ToInt32(singleData["chef_type"]);
						if(cheftype != -1)
						{
							specialChefIds.Add(cheftype);
						}

					}
				}

				bool alreadySpecialChef = false;
				for(int i = 0; i < unlockedChefId.Count; i ++)
				{
					alreadySpecialChef = false;
					for(int j = 0;j <specialChefIds.Count;j ++)
					{
						if(unlockedChefId[i] == specialChefIds[j])
						{
							alreadySpecialChef = true;
							break;
						}
					}

					if(!alreadySpecialChef)
					{
						specialChefIds.Add(unlockedChefId[i]);
					}
				}
				chefDIds = specialChefIds;



			}
			else
			{

				List<int> unlockedChefId =	RYChefDetailManager.SharedInstance().GetUnlcokedChefsTillLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
				bool tutorialCheck = RYGridConfigManger.Instance().ShouldHaveTutorialChefCheck();

				List<int> chefReceiList = new List<int>(RYGamePlayer.SharedInstance().CurrentChefList);
				if(chefReceiList != null)
				{
					for (int i = 0; i < chefReceiList.Count; i ++) 
					{
						bool isUnlocked = RYChefDetailManager.SharedInstance().IsCharacterUnlocked(chefReceiList[i]);
						if(isUnlocked)
						{
							chefDIds.Add(chefReceiList[i]);
						}
					}
				}
				
				// For normal levels, the result is the chefs unlocked up to the current level when
				// ShouldHaveTutorialChefCheck is true and fewer than six are unlocked; otherwise
				// it is the copy of CurrentChefList.
				if(tutorialCheck && unlockedChefId != null && unlockedChefId.Count < 6)
				{
					chefDIds = unlockedChefId;
				}
				else
				{
					chefDIds = chefReceiList;

				}
			}

			return chefDIds;
		}

		/// <summary>
		/// Keeps the player's current chefs first, in their own order, then appends each input id
		/// not among them, in input order. For example, current [5, 7] and input [7, 9, 5, 3] give
		/// [5, 7, 9, 3]. An id repeated in the input but absent from the current list is appended
		/// each time it appears.
		/// </summary>
		private List<int> GetSortedChefsData(List<int> chefListData)
		{
			//First add all chefs from current bicep list
			List<int> sortedChefList = RYGamePlayer.SharedInstance().CurrentChefList;
			List<int> distinctChefList = new List<int>();

			int chefCountInside = sortedChefList.Count;
			int chefIdsCount = chefListData.Count;
			
			for(int i = 0; i < chefCountInside; i ++)
			{
				
				distinctChefList.Add(sortedChefList[i]);
			}

			bool isAdded = false;
			for(int i = 0; i < chefIdsCount; i ++)
			{
				isAdded = false;
				for(int j = 0; j < chefCountInside; j ++)
				{
					if(chefListData[i] == sortedChefList[j])
					{
						isAdded = true;
						break;
					}
				}
				
				if(!isAdded)
				{
					distinctChefList.Add(chefListData[i]);
				}
			}
			return distinctChefList;
		}

		/// <summary>
		/// For each chef, finds its slot from its ingredient type, shows its hit point at its
		/// current upgrade and evolve level, and stores its id for the upgrade button. The button
		/// is enabled when the chef is below evolve level 5 and the player has reached the level
		/// where its next upgrade opens. Slots are overwritten in list order, so when two chefs
		/// share a type, the later one stays.
		/// </summary>
		public void SetCookingSpeedValue ()
		{
			List<int> chefData = GetListOfValidChefs();
			List<int> chefDIds = null;

			int chefCount = 0;
			if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
			{
				chefDIds = GetSortedChefsData(chefData);
				chefCount = chefDIds.Count;
				chefCount = chefCount > 5 ? 5 : chefCount;//Only 5 chefs are allows so we need to cap them
			}
			else
			{
				// Only the special-event list is reordered and capped; on normal levels every chef
				// in the list is processed.
				chefDIds = chefData;
				chefCount = chefDIds.Count;
			}
		
			int evolvLevel = 0;
			int upgradeLevel = 0;
			int hitPoint = 0;
			int slotCount = 0;

			for (int i = 0; i < chefCount; i ++) 
			{
				evolvLevel = RYUserConfigManager.SharedInstance().GetChefEvolveLevel((ChefType)chefDIds[i]);
				upgradeLevel = RYUserConfigManager.SharedInstance().GetChefUpgradeLevel((ChefType)chefDIds[i]);
				IngredientsType m_chefType = (IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(chefDIds[i], ChefParam.eIngredientType));

				switch (m_chefType) 
				{
				case IngredientsType.eSpices:
					slotCount = 0;
					break;
				case IngredientsType.eFruits:
					slotCount = 1;
					break;
				case IngredientsType.eVeggies:
					slotCount = 2;
					break;
				case IngredientsType.eMilkProducts:
					slotCount = 3;
					break;
				case IngredientsType.eMeat:
					slotCount = 4;
					break;
				}
				// Convert.ToInt16 requires the hit point to fit in a short and throws
				// OverflowException beyond that range.
				hitPoint = System.Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefUpgradeData(chefDIds[i], ChefParam.eChefHitPoint, upgradeLevel, evolvLevel));
				
				m_cookingTextParentObject[slotCount].SetActive(true);
				m_cookingSpeecVal[slotCount].text = hitPoint.ToString();

				int currentEvolve = RYUserConfigManager.SharedInstance().GetChefEvolveLevel((ChefType)chefDIds[i]);
				bool isMaxEvolved = false;

				if(currentEvolve >= 5)
				{
					isMaxEvolved = true;
				}
				// The entries at [0] and [1] are the next step's evolve number and upgrade level,
				// both passed on to GetChefUpgradeAvailableLevel.
				List<int> nextUpgradeLevels = RYUserConfigManager.SharedInstance().GetChefNextUpgradeLevel((ChefType)chefDIds[i]);

				int nextUpgradeLevel = nextUpgradeLevels[1];
				int evolveNumb = nextUpgradeLevels[0];

				// The player's level is taken as the number of LevelProgress entries plus one.
				// With 12 entries, currentLevel is 13, so an upgrade available at level 10 enables
				// the button, while one at level 15 leaves it gray.
				int currentLevel = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
				int availableLevel = RYChefDetailManager.SharedInstance().GetChefUpgradeAvailableLevel(chefDIds[i], nextUpgradeLevel, evolveNumb);
				

				
				m_chefIdsForButton[slotCount] = chefDIds[i];
				m_evolveButtons[slotCount].gameObject.SetActive(true);
				if(currentLevel >= availableLevel && !isMaxEvolved){
					m_evolveButtons[slotCount].interactable = true;
					m_evolveButtons[slotCount].image.color = m_evolvButtonColor[slotCount];
					m_evolveText[slotCount].color = Color.white;
				}
				else{
					m_evolveButtons[slotCount].interactable = false;
					m_evolveButtons[slotCount].image.color = m_grayColor;
					m_evolveText[slotCount].color = m_grayColorText;
				}


			}
		}

		/// <summary>
		/// Single-slot counterpart of SetCookingSpeedValue, used after a shuffle or a closed chef
		/// screen. It leaves the slot's label group visibility as it is, then rebuilds the team
		/// from m_chefIdsForButton.
		/// </summary>
		public void SetCookingSpeedValueForChef (int chefId)
		{
			int evolvLevel = 0;
			int upgradeLevel = 0;
			int hitPoint = 0;
			int slotCount = 0;

			evolvLevel = RYUserConfigManager.SharedInstance().GetChefEvolveLevel((ChefType)chefId);
			upgradeLevel = RYUserConfigManager.SharedInstance().GetChefUpgradeLevel((ChefType)chefId);
			IngredientsType m_chefType = (IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(chefId, ChefParam.eIngredientType));

			switch (m_chefType) 
			{
			case IngredientsType.eSpices:
				slotCount = 0;
				break;
			case IngredientsType.eFruits:
				slotCount = 1;
				break;
			case IngredientsType.eVeggies:
				slotCount = 2;
				break;
			case IngredientsType.eMilkProducts:
				slotCount = 3;
				break;
			case IngredientsType.eMeat:
				slotCount = 4;
				break;
			}
			hitPoint = System.Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefUpgradeData(chefId, ChefParam.eChefHitPoint, upgradeLevel, evolvLevel));
			
			m_cookingSpeecVal[slotCount].text = hitPoint.ToString();
			m_chefIdsForButton[slotCount] = chefId;

			// The team is rebuilt in slot order from every entry above zero, so slots never filled
			// are left out: ids [0, 201, 33, 0, 58] give [201, 33, 58], which is passed on with
			// the special-event flag.
			List<int> updatedChefList = new List<int>();
			for (int i = 0; i < 5; i ++) 
			{
				if(m_chefIdsForButton[i] > 0)
				{
					updatedChefList.Add(m_chefIdsForButton[i]);
				}
			}
			
			int currentEvolve = RYUserConfigManager.SharedInstance().GetChefEvolveLevel((ChefType)chefId);
			bool isMaxEvolved = false;
			
			if(currentEvolve >= 5)
			{
				isMaxEvolved = true;
			}
			List<int> nextUpgradeLevels = RYUserConfigManager.SharedInstance().GetChefNextUpgradeLevel((ChefType)chefId);
			
			int nextUpgradeLevel = nextUpgradeLevels[1];
			int evolveNumb = nextUpgradeLevels[0];
			
			int currentLevel = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
			int availableLevel = RYChefDetailManager.SharedInstance().GetChefUpgradeAvailableLevel(chefId, nextUpgradeLevel, evolveNumb);
			
			
			
		
			m_evolveButtons[slotCount].gameObject.SetActive(true);
			if(currentLevel >= availableLevel && !isMaxEvolved){
				m_evolveButtons[slotCount].interactable = true;
				m_evolveButtons[slotCount].image.color = m_evolvButtonColor[slotCount];
				m_evolveText[slotCount].color = Color.white;
			}
			else{
				m_evolveButtons[slotCount].interactable = false;
				m_evolveButtons[slotCount].image.color = m_grayColor;
				m_evolveText[slotCount].color = m_grayColorText;
			}
			if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
			{
				RYGamePlayer.SharedInstance().UpdateCurrentLevelChefs(updatedChefList, true);
			}
			else
			{
				RYGamePlayer.SharedInstance().UpdateCurrentLevelChefs(updatedChefList, false);
			}





		}

		#endregion

		#region -------------Private Logic Methods-------------

		/// <summary>
		/// Fills the five per-type card lists, chooses a fallback card for types with no chef,
		/// rotates each list so the player's current chef leads, and initialises every stack. Cards
		/// are appended to whatever the lists already hold, and reset reaches each stack as 1 or 0.
		/// </summary>
		private void updateAllSlots(bool reset=true)
		{
			List<int> allChefIds = RYChefDetailManager.SharedInstance().GetAllChefIds();
			List<int> chefIds = new List<int>();

			List<int> newChefIds = new List<int>();
			if(allChefIds != null)
			{
				for(int i = 0; i < allChefIds.Count; i ++)
				{
					if(RYChefDetailManager.SharedInstance().IsCharacterUnlocked(allChefIds[i]))
					{
						chefIds.Add(allChefIds[i]);
						if(RYChefDetailManager.SharedInstance().IsChefMaxUpgradedForSpecialEvent(allChefIds[i]))
						{
							newChefIds.Add(allChefIds[i]);

						}
					}
				}
			}
			// In a special event, the cards are the event's configured chef types, followed by
			// unlocked chefs max-upgraded for the event that are not already among them;
			// elsewhere, every unlocked chef gets a card.
			if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
			{
				List<object> chefList =	(List<object>)RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eChefDetails);
				int chefSLotCount= chefList.Count;
				Dictionary<string, object> singleData;
				int cheftype = 0;
				List<int> specialChefIds = new List <int>();

				for (int i=0;i<chefSLotCount;i++)
				{

					singleData = chefList[i] as Dictionary<string, object>;
					if(singleData != null)
					{
						cheftype = Convert.ToInt32(singleData["chef_type"]);
						if(cheftype != -1)
						{
							specialChefIds.Add(cheftype);
						}
						
					}
				}

				bool alreadySpecialChef = false;
				for(int i = 0; i < newChefIds.Count; i ++)
				{
					alreadySpecialChef = false;
					for(int j = 0;j <specialChefIds.Count;j ++)
					{
						if(newChefIds[i] == specialChefIds[j])
						{
							alreadySpecialChef = true;
							break;
						}
					}

					if(!alreadySpecialChef)
					{
						specialChefIds.Add(newChefIds[i]);
					}
				}
				for(int i = 0; i < specialChefIds.Count; i ++)
				{

					IngredientsType m_chefType = (IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(specialChefIds[i], ChefParam.eIngredientType));
					addChefToTheSlot(specialChefIds[i], m_chefType);
				}
			}
			else
			{
				for(int i = 0; i < chefIds.Count; i ++)
				{
					
					IngredientsType m_chefType = (IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(chefIds[i], ChefParam.eIngredientType));
					addChefToTheSlot(chefIds[i], m_chefType);
				}
			}
			// Locked chefs supply the fallback card for any ingredient type that ends up with no
			// cards.
			List<int> defaultChef = new List<int>();
			if(allChefIds != null)
			{
				for(int i = 0; i < allChefIds.Count; i ++)
				{
					if(!RYChefDetailManager.SharedInstance().IsCharacterUnlocked(allChefIds[i]))
					{
						defaultChef.Add(allChefIds[i]);
					}
				}
			}

				List<int> lastChefList = new List<int>();

				// This order fixes the lastChefList indexes: 0 meat, 1 fruits, 2 veggies, 3 milk
				// products, 4 spices. The IntializeStack calls below read them that way.
				IngredientsType[] ingrdntTypes ={IngredientsType.eMeat,IngredientsType.eFruits,
									IngredientsType.eVeggies,IngredientsType.eMilkProducts,IngredientsType.eSpices};

				for(int j = 0; j < ingrdntTypes.Length; j ++)
				{
					List<int> tempDefaultList = new List<int>();

					for(int i = 0; i < defaultChef.Count; i ++)
					{
						IngredientsType m_chefType = (IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(defaultChef[i], ChefParam.eIngredientType));
						if(m_chefType == ingrdntTypes[j])
						{
							tempDefaultList.Add(defaultChef[i]);
						}
					}
					// Traced through: with locked chefs [A, B] of one type, the pass for i = 1 may
					// pick A or B, but the final pass for i = 0 has no inner range and sets A. The
					// value kept is therefore the first locked chef of the type in GetAllChefIds
					// order, or -1 when none is locked.
					int tempLastChefId = -1;
					if(tempDefaultList.Count > 0)
					{
						for(int i = tempDefaultList.Count - 1; i >= 0; i --)
						{
							IngredientsType m_chefType = (IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(tempDefaultList[i], ChefParam.eIngredientType));
							int unlockLevel = Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(tempDefaultList[i], ChefParam.eChefUnlockLevel));
							tempLastChefId = tempDefaultList[i];
							for(int z = i - 1; z >= 0; z --)
							{
								IngredientsType m_chefType2 = (IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(tempDefaultList[z], ChefParam.eIngredientType));
								int unlockLevel2 = Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(tempDefaultList[z], ChefParam.eChefUnlockLevel));
								if(m_chefType == m_chefType2 && unlockLevel2 < unlockLevel)
								{
									tempLastChefId = tempDefaultList[z];
								}
							}					
						}
					}
					lastChefList.Add(tempLastChefId);
				}
				if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
				{
					List<int> playerCurrentChefs = RYGamePlayer.SharedInstance().CurrentChefList;
					int playerChefCount = playerCurrentChefs.Count;
					// Each entry starts true per slot, in m_cardStacks order, and turns false for
					// every type the player already has a chef of. The value is passed to that
					// stack's IntializeStack.
					bool[] chefStatusArr = {true,true,true,true,true};
					for (int i = 0; i < playerChefCount; i ++)
					{
						switch ((IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(playerCurrentChefs[i], ChefParam.eIngredientType))) 
						{
						case IngredientsType.eSpices:
							chefStatusArr[0] = false;
							// Rotates the list until the player's chef is at index 0. That chef
							// has to be among the list's cards, since the loop stops only once it
							// reaches the front.
							if(m_spiceardSlot.Count > 0)
							{
								while(m_spiceardSlot[0].CHEF_ID != playerCurrentChefs[i])
								{
									RYChefCard temp = m_spiceardSlot[0];
									m_spiceardSlot.Remove(temp);
									m_spiceardSlot.Add(temp);
								}
							}
							
							break;
						case IngredientsType.eFruits:
							chefStatusArr[1] = false;
							if(m_strawberryCardSlot.Count > 0)
							{
								while(m_strawberryCardSlot[0].CHEF_ID != playerCurrentChefs[i])
								{
									RYChefCard temp = m_strawberryCardSlot[0];
									m_strawberryCardSlot.Remove(temp);
									m_strawberryCardSlot.Add(temp);
								}
							}
							
							break;
						case IngredientsType.eVeggies:
							chefStatusArr[2] = false;
							if(m_bracolliCardSlot.Count > 0)
							{
								while(m_bracolliCardSlot[0].CHEF_ID != playerCurrentChefs[i])
								{
									RYChefCard temp = m_bracolliCardSlot[0];
									m_bracolliCardSlot.Remove(temp);
									m_bracolliCardSlot.Add(temp);
								}
							}
							
							break;
						case IngredientsType.eMilkProducts:
							chefStatusArr[3] = false;
							if(m_cheeseCardSlot.Count > 0)
							{
								while(m_cheeseCardSlot[0].CHEF_ID != playerCurrentChefs[i])
								{
									RYChefCard temp = m_cheeseCardSlot[0];
									m_cheeseCardSlot.Remove(temp);
									m_cheeseCardSlot.Add(temp);
								}
							}
							
							break;
						case IngredientsType.eMeat:
							chefStatusArr[4] = false;
							if(m_meatCardSlot.Count > 0)
							{
								while(m_meatCardSlot[0].CHEF_ID != playerCurrentChefs[i])
								{
									RYChefCard temp = m_meatCardSlot[0];
									m_meatCardSlot.Remove(temp);
									m_meatCardSlot.Add(temp);
								}
							}
							
							break;
						}
					}

					// An empty list is replaced by a one-card list built by createCardById from
					// the type's fallback chef, while the count argument stays the real list
					// count, which is 0 in that case.
					m_cardStacks[4].IntializeStack(m_meatCardSlot.Count>0?m_meatCardSlot:new List<RYChefCard>(){createCardById(lastChefList[0],IngredientsType.eMeat)},m_meatCardSlot.Count,IngredientsType.eMeat,reset?1:0, chefStatusArr[4], true);
					m_cardStacks[1].IntializeStack(m_strawberryCardSlot.Count>0?m_strawberryCardSlot:new List<RYChefCard>(){createCardById(lastChefList[1],IngredientsType.eFruits)},m_strawberryCardSlot.Count,IngredientsType.eFruits,reset?1:0, chefStatusArr[1], true);
					m_cardStacks[2].IntializeStack(m_bracolliCardSlot.Count>0?m_bracolliCardSlot:new List<RYChefCard>(){createCardById(lastChefList[2],IngredientsType.eVeggies)},m_bracolliCardSlot.Count,IngredientsType.eVeggies,reset?1:0, chefStatusArr[2], true);
					m_cardStacks[3].IntializeStack(m_cheeseCardSlot.Count>0?m_cheeseCardSlot:new List<RYChefCard>(){createCardById(lastChefList[3],IngredientsType.eMilkProducts)},m_cheeseCardSlot.Count,IngredientsType.eMilkProducts,reset?1:0, chefStatusArr[3], true);
					m_cardStacks[0].IntializeStack(m_spiceardSlot.Count>0?m_spiceardSlot:new List<RYChefCard>(){createCardById(lastChefList[4],IngredientsType.eSpices)},m_spiceardSlot.Count,IngredientsType.eSpices,reset?1:0, chefStatusArr[0], true);
				}
				else
				{

					// Same front rotation for normal levels, except that here every stack receives
					// false in place of a per-type status.
					List<int> chefReceiList = RYGamePlayer.SharedInstance().CurrentChefList;
					for(int i = 0; i < chefReceiList.Count; i ++)
					{
						switch ((IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(chefReceiList[i], ChefParam.eIngredientType))) 
						{
						case IngredientsType.eMeat:
							if(m_meatCardSlot.Count > 0)
							{
								while(m_meatCardSlot[0].CHEF_ID != chefReceiList[i])
								{
									RYChefCard temp = m_meatCardSlot[0];
									m_meatCardSlot.Remove(temp);
									m_meatCardSlot.Add(temp);
								}
							}
							break;
						case IngredientsType.eVeggies:
							if(m_bracolliCardSlot.Count > 0)
							{
								while(m_bracolliCardSlot[0].CHEF_ID != chefReceiList[i])
								{
									RYChefCard temp = m_bracolliCardSlot[0];
									m_bracolliCardSlot.Remove(temp);
									m_bracolliCardSlot.Add(temp);
								}
							}
							
							break;
						case IngredientsType.eFruits:
							if(m_strawberryCardSlot.Count > 0)
							{
								while(m_strawberryCardSlot[0].CHEF_ID != chefReceiList[i])
								{
									RYChefCard temp = m_strawberryCardSlot[0];
									m_strawberryCardSlot.Remove(temp);
									m_strawberryCardSlot.Add(temp);
								}
							}
							
							break;
						case IngredientsType.eMilkProducts:
							if(m_cheeseCardSlot.Count > 0)
							{
								while(m_cheeseCardSlot[0].CHEF_ID != chefReceiList[i])
								{
									RYChefCard temp = m_cheeseCardSlot[0];
									m_cheeseCardSlot.Remove(temp);
									m_cheeseCardSlot.Add(temp);
								}
							}
							
							break;
						case IngredientsType.eSpices:
							if(m_spiceardSlot.Count > 0)
							{
								while(m_spiceardSlot[0].CHEF_ID != chefReceiList[i])
								{
									RYChefCard temp = m_spiceardSlot[0];
									m_spiceardSlot.Remove(temp);
									m_spiceardSlot.Add(temp);
								}
							}
							
							break;
						}
					}


					m_cardStacks[4].IntializeStack(m_meatCardSlot.Count>0?m_meatCardSlot:new List<RYChefCard>(){createCardById(lastChefList[0],IngredientsType.eMeat)},m_meatCardSlot.Count,IngredientsType.eMeat,reset?1:0, false, true);
					m_cardStacks[1].IntializeStack(m_strawberryCardSlot.Count>0?m_strawberryCardSlot:new List<RYChefCard>(){createCardById(lastChefList[1],IngredientsType.eFruits)},m_strawberryCardSlot.Count,IngredientsType.eFruits,reset?1:0, false, true);
					m_cardStacks[2].IntializeStack(m_bracolliCardSlot.Count>0?m_bracolliCardSlot:new List<RYChefCard>(){createCardById(lastChefList[2],IngredientsType.eVeggies)},m_bracolliCardSlot.Count,IngredientsType.eVeggies,reset?1:0, false, true);
					m_cardStacks[3].IntializeStack(m_cheeseCardSlot.Count>0?m_cheeseCardSlot:new List<RYChefCard>(){createCardById(lastChefList[3],IngredientsType.eMilkProducts)},m_cheeseCardSlot.Count,IngredientsType.eMilkProducts,reset?1:0, false, true);
					m_cardStacks[0].IntializeStack(m_spiceardSlot.Count>0?m_spiceardSlot:new List<RYChefCard>(){createCardById(lastChefList[4],IngredientsType.eSpices)},m_spiceardSlot.Count,IngredientsType.eSpices,reset?1:0, false, true);
				}
			}

		/// <summary>
		/// Builds a card the same way addChefToTheSlot does but returns it without adding it to any
		/// list; here it supplies the fallback cards for empty stacks. Booster codes 0 to 13 map to
		/// IngredientBoosters values, and any other code gives eNone.
		/// </summary>
		private RYChefCard createCardById(int chefId, IngredientsType inType ){
			string chefName = RYChefDetailManager.SharedInstance().GetChefDataFromParam (chefId, ChefParam.eChefName) as string;
			int evolveLevel = RYUserConfigManager.SharedInstance().GetChefEvolveLevel((ChefType)chefId);
			int upgradeLevel = RYUserConfigManager.SharedInstance().GetChefUpgradeLevel((ChefType)chefId);
			int range = RYChefDetailManager.SharedInstance().GetChefUpgradeData(chefId,ChefParam.eBoosterRange,upgradeLevel,evolveLevel);

			IngredientBoosters chefBoosterType;
			switch (Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(chefId, ChefParam.eBoosterType))) {
			case 0:
				chefBoosterType = IngredientBoosters.eNone;
				break;
			case 1:
				chefBoosterType = IngredientBoosters.eHorizontalBooster;
				break;
			case 2:
				chefBoosterType = IngredientBoosters.eVerticalBooster;
				break;
			case 3:
				chefBoosterType = IngredientBoosters.eConverterBooster;
				break;
			case 4:
				chefBoosterType = IngredientBoosters.e3MovesBooster;
				break;
			case 5:
				chefBoosterType = IngredientBoosters.eBomberBooster;
				break;
			case 6:
				chefBoosterType = IngredientBoosters.eCrossBlaster;
				break;
			case 7:
				chefBoosterType = IngredientBoosters.eMultipleIngredientConverter;
				break;
			case 8:
				chefBoosterType = IngredientBoosters.ePestBuster;
				break;
			case 9:
				chefBoosterType = IngredientBoosters.eExtraMatchBooster;
				break;
			case 10:
				chefBoosterType = IngredientBoosters.eIngredientRotator;
				break;
			case 11:
				chefBoosterType = IngredientBoosters.eDiagonalBooster;
				break;
			case 12:
				chefBoosterType = IngredientBoosters.eMagicalHatBooster;
				break;
			case 13:
				chefBoosterType = IngredientBoosters.eElfBooster;
				break;
			default:
				chefBoosterType = IngredientBoosters.eNone;
				break;
			}
			RYChefCard card = new RYChefCard(chefId,RYLocalizationManager.SharedInstance().getLocalizedString(chefName),evolveLevel ,chefBoosterType,inType,range);
			return card;
		}

		/// <summary>
		/// Builds the card from the chef's localized name, current evolve level, booster type, and
		/// booster range at the current upgrade and evolve level, then appends it to the list for
		/// inType. A type outside the five adds nothing.
		/// </summary>
		private void addChefToTheSlot(int chefId, IngredientsType inType, bool lockedChef=false)
		{
			string chefName = RYChefDetailManager.SharedInstance().GetChefDataFromParam (chefId, ChefParam.eChefName) as string;
			int evolveLevel = RYUserConfigManager.SharedInstance().GetChefEvolveLevel((ChefType)chefId);
			int upgradeLevel = RYUserConfigManager.SharedInstance().GetChefUpgradeLevel((ChefType)chefId);
			int range = RYChefDetailManager.SharedInstance().GetChefUpgradeData(chefId,ChefParam.eBoosterRange,upgradeLevel,evolveLevel);

			IngredientBoosters chefBoosterType;
			switch (Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(chefId, ChefParam.eBoosterType))) {
			case 0:
				chefBoosterType = IngredientBoosters.eNone;
				break;
			case 1:
				chefBoosterType = IngredientBoosters.eHorizontalBooster;
				break;
			case 2:
				chefBoosterType = IngredientBoosters.eVerticalBooster;
				break;
			case 3:
				chefBoosterType = IngredientBoosters.eConverterBooster;
				break;
			case 4:
				chefBoosterType = IngredientBoosters.e3MovesBooster;
				break;
			case 5:
				chefBoosterType = IngredientBoosters.eBomberBooster;
				break;
			case 6:
				chefBoosterType = IngredientBoosters.eCrossBlaster;
				break;
			case 7:
				chefBoosterType = IngredientBoosters.eMultipleIngredientConverter;
				break;
			case 8:
				chefBoosterType = IngredientBoosters.ePestBuster;
				break;
			case 9:
				chefBoosterType = IngredientBoosters.eExtraMatchBooster;
				break;
			case 10:
				chefBoosterType = IngredientBoosters.eIngredientRotator;
				break;
			case 11:
				chefBoosterType = IngredientBoosters.eDiagonalBooster;
				break;
			case 12:
				chefBoosterType = IngredientBoosters.eMagicalHatBooster;
				break;
			case 13:
				chefBoosterType = IngredientBoosters.eElfBooster;
				break;
			default:
				chefBoosterType = IngredientBoosters.eNone;
				break;
			}
			RYChefCard card = new RYChefCard(chefId,RYLocalizationManager.SharedInstance().getLocalizedString(chefName),evolveLevel ,chefBoosterType,inType,range);
			switch (inType) {
			case IngredientsType.eFruits:
				m_strawberryCardSlot.Add(card);
				break;
			case IngredientsType.eMeat:
				m_meatCardSlot.Add(card);
				break;
			case IngredientsType.eMilkProducts:
				m_cheeseCardSlot.Add(card);
				break;
			case IngredientsType.eSpices:
				m_spiceardSlot.Add(card);
				break;
			case IngredientsType.eVeggies:
				m_bracolliCardSlot.Add(card);
				break;
			}
		}

		#endregion

		#region ------------Revert Back Chef Selection Over If Not Started Level--------------------
	/// <summary>
	/// Selected chefs are saved before the base exit handling runs.
	/// </summary>
	public override void OnDialogueExitAnimationCompleted(){
		selectedChefs();
		base.OnDialogueExitAnimationCompleted();

	}

	/// <summary>
	/// Writes each stack's SELECTED_CHEF_ID to its slot's PlayerPrefs key. A value of -1 means the
	/// stack has no selection and leaves the stored key unchanged.
	/// </summary>
	void selectedChefs(){
		for(int i = 0; i < 5;i++){
			int selectedChefId = m_cardStacks[i].SELECTED_CHEF_ID;
			if(selectedChefId != -1) {
				switch (i) {
				case 4:
					PlayerPrefs.SetInt("pink_chef",selectedChefId);
					
					break;
				case 2:
					PlayerPrefs.SetInt("green_chef",selectedChefId);
					
					break;
				case 1:
					PlayerPrefs.SetInt("red_chef",selectedChefId);
					break;
				case 3:
					PlayerPrefs.SetInt("yellow_chef",selectedChefId);
				
					break;
				case 0:
					PlayerPrefs.SetInt("brown_chef",selectedChefId);
				
					break;
				default:
					break;
				}			
			}
		}
	}
	#endregion

}
