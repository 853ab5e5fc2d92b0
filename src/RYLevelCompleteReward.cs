/*
 * Flies a pooled reward sprite from the moves counter to a target point. moveTo marks the item
 * busy, stores the callback and its value, and starts the tween. On arrival, moved calls the
 * callback with that value, then hides the item and frees it for reuse.
 */
using UnityEngine;
using Remy;
using DG.Tweening;

public class RYLevelCompleteReward : MonoBehaviour
{
	//
	// Variables:
	//

	System.Action<int> m_completeCallback;
	[SerializeField]
	public
	SpriteRenderer m_sprite;
	bool m_isInUse = false;
	float m_totalFlyTime = 0.5f;
	int m_completeCallbackValue = -1;
	[SerializeField]
	private TrailRenderer m_trail;

	//
	// Methods:
	//

	public bool isAvailable ()
	{
		return !m_isInUse;
	}

	public void updateSprite (IngredientBoosters booster, IngredientsType type)
	{
		// Star ingredients show a goal sprite from the current level's set, and other types show
		// their booster sprite.
		if (type == IngredientsType.eStar) {
			m_sprite.sprite = RYCellDisplayManager.SharedInstance ().getGoalSprites (GoalType.eIngredient, 6, RYGridConfigManger.Instance ().getCurrentLevelIngredientSet ());
		} else {
			m_sprite.sprite = RYCellDisplayManager.SharedInstance ().getBoosterSprite (booster, type, RYGridConfigManger.Instance ().getCurrentLevelIngredientSet ());
		}
	}

	public void moveTo (Vector3 pos, System.Action<int> callback = null, int callbackValue = -1, bool canStop = false)
	{
		if (canStop == false) {
			if (m_trail != null) {
				m_trail.sortingOrder = 30;
			}
		} else {
			if (m_trail != null) {
				m_trail.sortingOrder = 0;
			}
		}
		pos.z = -1;
		// Stops any iTween animation still running on this object before the DOTween flight
		// starts.
		iTween.Stop (this.gameObject);
		gameObject.SetActive (true);
		gameObject.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
		m_isInUse = true;
		m_completeCallbackValue = callbackValue;
		m_completeCallback = callback;
		// Start point used when the moves position cannot be read.
		Vector3 movesTarget = new Vector3 (1.8f, 4.5f, 0);
		try{
			movesTarget = GameSceneManager.SharedInstance ().GAME_PLAY_SCREEN.getMovesPosition ();
		}
		catch{

		}
		gameObject.transform.position = movesTarget;

        transform.DOMove(pos, m_totalFlyTime).SetId(gameObject).OnComplete(moved);
	}

	void moved ()
	{
		if (m_completeCallback != null) {
			m_completeCallback (m_completeCallbackValue);
			// The callback is cleared after it runs, so each flight reports at most once.
			m_completeCallback = null;
		}
		m_isInUse = false;
		gameObject.SetActive (false);
	}
}
