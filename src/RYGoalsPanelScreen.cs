/*
 * Runs the pre-level goals intro: a panel slides in, shows up to three goal boxes and a heading,
 * then flies the boxes to the game screen's goal positions before sliding out and starting play.
 * initializeGoalPanel has to run first, because it fills the boxes from the player's goal list and
 * moves the panel right by its width. displayGoalPanel then starts the slide-in. Each stage chains
 * to the next through iTween callbacks named by string, so renaming those methods breaks the
 * chain. The skip button and the end of the first box's move both go through onMoveGoalComplete,
 * and its m_isMoveoutCalled flag lets the slide-out start only once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using Remy;

public class RYGoalsPanelScreen : MonoBehaviour
{

//	<!--			UI			-->
	[SerializeField]GameObject m_panel;
	[SerializeField]TextMeshProUGUI m_goalText;
	[SerializeField]GameObject m_goalHolder;
	[SerializeField]GameObject[] m_goalsOrigin;
	/// <summary>
	/// There are three fixed slots. Slot 0 takes the combined recipe goal when one exists;
	/// otherwise the other goals fill the slots from slot 0 in list order.
	/// </summary>
	[SerializeField] UiGoalDetails [] m_goalDetails = new UiGoalDetails[3];

	/// <summary>
	/// Holds the first goal box's scale, captured just before it shrinks, and is used later to
	/// restore all three boxes.
	/// </summary>
	Vector3 initialScale;
	bool m_can_take_skipButton_tap = false;
	/// <summary>
	/// Set once the slide-out has been requested. It blocks a second slide-out and makes
	/// slideInAnimationComplete return early if skip came first.
	/// </summary>
	bool m_isMoveoutCalled = false;
	[SerializeField]Button m_SkipButton;
	
	int m_totalGoals = 0;
	/// <summary>
	/// Holds a different base at each stage: a world position after initialization, the starting
	/// anchored position during slide-in, and the slide-out target during slide-out.
	/// </summary>
	Vector3 goalPanelPos;
	
	
	[System.Serializable]
	public class UiGoalDetails
	{
		[SerializeField] public Image 		m_mainSprite;
		[SerializeField] public Text		    m_goalCount;
		[SerializeField] public GameObject m_parent;
		[SerializeField] public GameObject	m_goalBox;
	}
	public void initializeGoalPanel ()
	{
		m_isMoveoutCalled = false;
		m_can_take_skipButton_tap = false;
		// Stops any leftover heading tween and resets its scale, because scaleDownGoalText leaves
		// the heading at zero scale.
		iTween.Stop(m_goalText.gameObject);
		m_goalText.transform.localScale = new Vector3(1,1,1);
		
		//Deactivate all goals
		for(int i  = 0; i < 3 ; i++)
		{
			m_goalDetails[i].m_goalBox.gameObject.SetActive(false);
		}
		 
		//activate goal panel
		m_panel.gameObject.SetActive(true);
		updateGoals ();
		m_goalText.gameObject.SetActive(false);
		m_goalText.text = RYLocalizationManager.SharedInstance().getLocalizedString("goals");
		
		for(int i  = 0; i < 3 ; i++)
		{
			iTween.Stop(m_goalDetails[i].m_goalBox.gameObject);
		}
		
		m_goalHolder.gameObject.SetActive(true);
		
		m_panel.SetActive(false);
		RectTransform teamRect = m_panel.GetComponent<RectTransform>();
		float distance = teamRect.rect.width;
		m_panel.transform.localPosition = Vector3.zero;
		// Moves the panel right of its parent's origin by its rect width, which is the start point
		// for the slide-in.
		m_panel.transform.position += new Vector3(distance ,0,0);
		goalPanelPos = m_panel.transform.position;
		m_SkipButton.gameObject.SetActive(false);
	}

	void dialogCloseAnimation()
	{
		StartCoroutine(slideInGoalPanel());
	}
	public void displayGoalPanel()
	{
		StartCoroutine(slideInGoalPanel());
	}
	void onMoveGoalComplete ()
	{

		if (m_isMoveoutCalled == false)
		{
			m_isMoveoutCalled = true;
			StartCoroutine(slideOutGoalPanel());
		}
	}

	void scaleDownGoalText ()
	{
		Hashtable argus = new Hashtable();
	    argus["time"] = 0.4f;
	    argus["scale"] = Vector3.zero;
		argus["islocal"] = true;
		argus["easetype"] = iTween.EaseType.easeInBounce;
	    iTween.ScaleTo(m_goalText.gameObject, argus);
	}
	IEnumerator moveGoals ()
	{
		m_isMoveoutCalled = false;
		// Keeps the heading and boxes on screen for 1.6 seconds before they fly to the game
		// screen.
		yield return new WaitForSeconds(1.6f);

		scaleDownGoalText();
		RYGamePlayScreen screen = GameSceneManager.SharedInstance().GAME_PLAY_SCREEN;
		{
			Hashtable tb = new Hashtable();
			tb["time"] = 0.6f;
			tb["position"] = screen.getGoalPosition(0);
			// Only the first box's move reports completion. The other two use the same 0.6 s
			// timing, so all three finish together.
			tb["oncomplete"] = "onMoveGoalComplete";
			tb["oncompletetarget"] = this.gameObject;
			iTween.MoveTo(m_goalDetails[0].m_goalBox, tb);		
		}
		{
			Hashtable tb = new Hashtable();
			tb["time"] = 0.6f;
			initialScale = m_goalDetails[0].m_goalBox.transform.localScale;
		    tb["scale"] = new Vector3(0.6f,0.6f,0.6f);
			tb["islocal"] = true;
		    iTween.ScaleTo(m_goalDetails[0].m_goalBox, tb);
		}

		{
			Hashtable tb = new Hashtable();
			tb["time"] = 0.6f;
			tb["position"] = screen.getGoalPosition(1);
			iTween.MoveTo(m_goalDetails[1].m_goalBox, tb);		
		}
		{
			Hashtable tb = new Hashtable();
			tb["time"] = 0.6f;
		    tb["scale"] = new Vector3(0.6f,0.6f,0.6f);
			tb["islocal"] = true;
		    iTween.ScaleTo(m_goalDetails[1].m_goalBox, tb);
		}

		{
			Hashtable tb = new Hashtable();
			tb["time"] = 0.6f;
			tb["position"] = screen.getGoalPosition(2);
			iTween.MoveTo(m_goalDetails[2].m_goalBox, tb);		
		}
		{
			Hashtable tb = new Hashtable();
			tb["time"] = 0.6f;
		    tb["scale"] = new Vector3(0.6f,0.6f,0.6f);
			tb["islocal"] = true;
		    iTween.ScaleTo(m_goalDetails[2].m_goalBox, tb);
		}	
	}

	IEnumerator punchGoals ()
	{
		Hashtable argus = new Hashtable();
        argus["time"] = 0.8f;
	    argus["amount"] = new Vector3(1f, 1f, 1f);
	    argus["islocal"] = true;
	    // Staggers the boxes by 0.1 s each. Only the first m_totalGoals slots are shown, so unused
	    // slots stay hidden.
	    for(int i = 0; i < m_totalGoals; i++)
	    {
	    	yield return new WaitForSeconds(0.1f);
	    	// Sets the scale to one before the punch so that it starts from full size.
	    	m_goalDetails[i].m_goalBox.transform.localScale = Vector3.one;
	    	m_goalDetails[i].m_goalBox.gameObject.SetActive(true);
	        iTween.PunchScale(m_goalDetails[i].m_goalBox.gameObject, argus);
	    }
	}

	void updateGoals ()
	{
		Color trans = Color.white;
		trans.a = 0;
		List<GoalDetail> goalDetails = RYGamePlayer.SharedInstance().GOAL_DETAILS;
		
		//clear & deactivate all goals
		{
			for(int i = 0; i < 3; i++)
			{
				m_goalDetails[i].m_parent.SetActive(false);
			}
			
			m_totalGoals = 0;
		}
		//update Recipe goal
		{
			// All recipe goals share one box; for example, recipe goals with counts 2 and 3 show
			// as a single box reading 5.
			int totalRecipeGoalCount = 0;
			//count recipe goal total count
			for(int i = 0; i < goalDetails.Count; i++)
			{
				if(goalDetails[i].GOAL_TYPE == GoalType.eRecipe)
				{
					totalRecipeGoalCount +=  goalDetails[i].COUNT;
				}
			}
			
			if(totalRecipeGoalCount > 0)
			{
				m_goalDetails[0].m_parent.SetActive(true);
				m_goalDetails[0].m_mainSprite.sprite = RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eRecipe, 0, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
				m_goalDetails[0].m_mainSprite.transform.parent.gameObject.GetComponent<Image>().enabled = true;
				m_goalDetails[0].m_goalCount.text = totalRecipeGoalCount.ToString();
				m_totalGoals++;
			}
		}
		
		//update normal goals
		for(int i = 0; i < goalDetails.Count; i++)
		{
			// Non-recipe goals with a zero count are skipped and take no slot.
			if(goalDetails[i].COUNT > 0 && goalDetails[i].GOAL_TYPE != GoalType.eRecipe)
			{
				
				m_goalDetails[m_totalGoals].m_parent.SetActive(true);
				m_goalDetails[m_totalGoals].m_mainSprite.sprite = RYCellDisplayManager.SharedInstance().getGoalSprites(goalDetails[i].GOAL_TYPE, goalDetails[i].SubType, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
				m_goalDetails[m_totalGoals].m_goalCount.text = goalDetails[i].COUNT.ToString();
				
				// Collectible goals hide the backing image behind their sprite, and other goal
				// types show it.
				if(goalDetails[i].GOAL_TYPE == GoalType.eCollectible)
				{
					m_goalDetails[m_totalGoals].m_mainSprite.transform.parent.gameObject.GetComponent<Image>().enabled = false;
				}
				else
				{
					m_goalDetails[m_totalGoals].m_mainSprite.transform.parent.gameObject.GetComponent<Image>().enabled = true;
				}
				
				m_totalGoals++;
			}
		}
		
		//update goal positions based on total goals
		if(m_totalGoals == 3)
		{
			// Spreads the boxes symmetrically around the centre: 300 apart for three, at ±150 for
			// two, and centred for one. With zero goals, no box is moved.
			m_goalDetails[0].m_goalBox.transform.localPosition = new Vector3(-300, 0, 0);
			m_goalDetails[1].m_goalBox.transform.localPosition = new Vector3(0, 0, 0);
			m_goalDetails[2].m_goalBox.transform.localPosition = new Vector3(300, 0, 0);
		}
		else if(m_totalGoals == 2)
		{
			m_goalDetails[0].m_goalBox.transform.localPosition = new Vector3(-150, 0, 0);
			m_goalDetails[1].m_goalBox.transform.localPosition = new Vector3(150, 0, 0);
			m_goalDetails[2].m_goalBox.gameObject.SetActive(false);
		}
		else if(m_totalGoals == 1)
		{
			m_goalDetails[0].m_goalBox.transform.localPosition = Vector3.zero;
			m_goalDetails[1].m_goalBox.gameObject.SetActive(false);
			m_goalDetails[2].m_goalBox.gameObject.SetActive(false);
		}
	}
	
	void moveGoalPanel ( float val)
	{	
		RectTransform teamRect = m_panel.GetComponent<RectTransform>();
    	Vector3 newPos = (Vector3)teamRect.anchoredPosition;
    	// Eases from the captured start x to zero; with a start of 800, val 0.5 gives 400 and val
    	// 1 gives 0.
    	newPos.x = goalPanelPos.x - goalPanelPos.x * val;
    	teamRect.anchoredPosition = (Vector2)newPos;
	}
	
	void moveGoalPanelOut (float val)
	{	
		RectTransform teamRect = m_panel.GetComponent<RectTransform>();
    	Vector3 newPos = (Vector3)teamRect.anchoredPosition;
    	// Eases from zero toward the target x; with a target of -1200, val 0.5 gives -600.
    	newPos.x = goalPanelPos.x * val;
    	teamRect.anchoredPosition = (Vector2)newPos;
	}

	void slideInAnimationComplete ()
	{
		// If skip has already started the slide-out, none of the intro animations are started.
		if (m_isMoveoutCalled)
			return;
		Hashtable argus = new Hashtable();
		argus["time"] = 0.8f;
		argus["amount"] = new Vector3(1.0f, 1.0f, 1.0f);
		argus["islocal"] = true;
		m_goalText.gameObject.SetActive(true);
		iTween.PunchScale(m_goalText.gameObject, argus);

		StartCoroutine(punchGoals());
		// moveGoals runs alongside punchGoals, and its 1.6 s wait lets the punches of up to three
		// boxes finish first.
		StartCoroutine(moveGoals());
	}
	void slideOutAnimationComplete ()
	{
		//disappear goal panel and start game
		m_panel.gameObject.SetActive(false);
		// Special-event levels go straight to the chef animation and never show the booster
		// reminder.
		if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
		{
			StartCoroutine(GameSceneManager.SharedInstance().mChefController.PlayChefEnableAnimation());
		}
		else
		{
			// A value of -1 means no booster reminder is pending. A value of 1 picks the color
			// bomb, and any other value falls through to the smasher or swapper choice.
			int presenceValue = PlayerPrefs.GetInt("can_show_boosterReminderDialogue",-1);
			if(presenceValue != -1)
			{
				Dictionary<string,object> userInfo = new Dictionary<string,object>();
				
				if(presenceValue == 1)
				{
					//eColorBomb
					userInfo.Add("booster",Remy.VirtualPurchaseItems.eColorBomb);
					
				}
				else if(PlayerPrefs.GetInt("boosterTurn_may18",0) == 1)
				{
					//eSmasher
					userInfo.Add("booster",Remy.VirtualPurchaseItems.eSmasher);
				}
				else
				{
					//swapper
					userInfo.Add("booster",Remy.VirtualPurchaseItems.eSwapper);
				}
				
				Remy.UserInterface.RYUserInterface.UserInterfaceCommunicationData data = new Remy.UserInterface.RYUserInterface.UserInterfaceCommunicationData(
					Remy.UserInterface.UserInterfaceStates.GameScene,
					Remy.UserInterface.AlertStatus.eNuetral,
					userInfo);
				RYUserInterfaceManager.SharedInstance().DisplayUserInterface(Remy.UserInterface.UserInterfaceStates.LevelFailReminderScreen,data);
				
				// Resets the flag so the reminder is shown only once for each time it is set.
				PlayerPrefs.SetInt("can_show_boosterReminderDialogue",-1);
				RYGamePlayScreen gameScreen = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(
					Remy.UserInterface.UserInterfaceStates.GameScene).gameObject.GetComponent<RYGamePlayScreen>();
				gameScreen.ResetAnimation();
			}
			else
			{
				PlayerPrefs.SetInt("can_show_boosterReminderDialogue",-1);
				StartCoroutine(GameSceneManager.SharedInstance().mChefController.PlayChefEnableAnimation());
			}
		}
	}

	IEnumerator slideOutGoalPanel ()
	{
		m_SkipButton.gameObject.SetActive(false);
		// WaitForSeconds(0) still defers the rest of the slide-out to a later frame.
		yield return new WaitForSeconds(0);
		m_goalHolder.gameObject.SetActive(false);
		RYGamePlayScreen gameScreen = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(Remy.UserInterface.UserInterfaceStates.GameScene).gameObject.GetComponent<RYGamePlayScreen>();
		if(gameScreen!= null)
		{
			gameScreen.setLeftPanelVisibility(true);
		}
		
		// Restores the scale captured before the shrink so the next run starts from it.
		for(int i = 0; i < 3; i++)
		{
			m_goalDetails[i].m_goalBox.transform.localScale = initialScale;
		}
		
		Hashtable tb = new Hashtable();
		tb["time"] = 0.2f;
		tb["easetype"] = iTween.EaseType.linear;
		tb["onupdate"] = "moveGoalPanelOut";
		tb["onupdatetarget"] = this.gameObject;
		tb["from"] = 0.0f;
		tb["to"] = 1.0f;
		tb["oncomplete"] = "slideOutAnimationComplete";
		tb["oncompletetarget"] = this.gameObject;
		
		RectTransform teamRect = m_panel.GetComponent<RectTransform>();
		float distance = teamRect.rect.width;
		goalPanelPos = m_panel.transform.position;
		// The target is 1.5 panel widths left of the current position; for example, a width of 400
		// gives a shift of 600.
		distance = distance * 0.5f + distance;
		goalPanelPos.x -= distance;
		m_panel.SetActive(true);
		
		iTween.ValueTo(m_panel.gameObject, tb);
	}

	IEnumerator slideInGoalPanel ()
	{
		// Skip becomes available as soon as the slide-in starts.
		m_SkipButton.gameObject.SetActive(true);
		m_isMoveoutCalled = false;
		m_can_take_skipButton_tap = true;
		yield return null;
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_goal_panel_sliding_in_01, false, 0.0f, 1.0f, 1.0f);
		Hashtable tb = new Hashtable();
		tb["time"] = 0.25f;
		tb["easetype"] = iTween.EaseType.easeOutExpo;
		tb["onupdate"] = "moveGoalPanel";
		tb["onupdatetarget"] = this.gameObject;
		tb["oncomplete"] = "slideInAnimationComplete";
		tb["oncompletetarget"] = this.gameObject;
		tb["from"] = 0.0f;
		tb["to"] = 1.0f;
		
		// Captures the starting anchored position, which moveGoalPanel eases toward zero.
		goalPanelPos = m_panel.GetComponent<RectTransform>().anchoredPosition;
		
		m_panel.SetActive(true);

		iTween.ValueTo(m_panel.gameObject, tb);
	}

	public void SkipButtonTap ()
	{		
		// The flag lets skip work once per slide-in. Later taps are ignored until slideInGoalPanel
		// sets it again.
		if(m_can_take_skipButton_tap == true)
		{
			{
				m_can_take_skipButton_tap = false;
				onMoveGoalComplete ();
			}
		}
	}
}
