/*
 * Ice overlay on a hidden object, drawn by a Spine model. Awake loads the shared ice skeleton and
 * sets sorting order 4. initialize copies type and count, clears COLLECTED and loops the idle
 * clip. iceRemoveAnimation places an ice-cube effect from the grid's pieces mechanism at the cover
 * and plays the disappear clip.
 */
using Remy;
using UnityEngine;
public class RYIceCover : MonoBehaviour {

	[SerializeField]
	cellSpinAnimationModel  	m_iceCoverSpine;

	HiddenObjectTypes 			mId;
	int 						mCountId;
	bool						mCollected;

	public void Awake(){
		var obj = RYCellDisplayManager.SharedInstance ().getIceSkeletonData ();
		m_iceCoverSpine.setSkeletonAsset (obj);
		bool isCandy = true;
		for(int i=0;i<RYGamePlayer.SharedInstance().GOAL_DETAILS.Count;i++){
			GoalDetail detail = RYGamePlayer.SharedInstance().GOAL_DETAILS[i];
			if (detail.GOAL_TYPE == GoalType.eHiddenObject) {
				HiddenObjectVariations variation = (HiddenObjectVariations)detail.SubType;
				if (variation != HiddenObjectVariations.eCandy) {
					isCandy = false;
				} 
				break;
			}
		}

		m_iceCoverSpine.gameObject.GetComponent<Renderer> ().sortingOrder = 4;

	}
	public void initialize(RYHiddenObjectDetail det){
		mId = det.ID;
		mCollected = false;
		mCountId = det.COUNT;
		updateSpine ();
	}

	public HiddenObjectTypes ID {
		get{ return mId; }
	}

	public int COUNT_ID {
		get { return mCountId; }
	}
	/// <summary>
	/// Writable from outside; this class only resets it, in initialize.
	/// </summary>
	public bool COLLECTED {
		get { return mCollected; }
		set { mCollected = value; }
	}

	public void iceRemoveAnimation(){
		string animation = "ice_disappear";

		RYIceCubeEffect i = GameSceneManager.SharedInstance ().mGridManager.m_piecesMechanism.getAvailableIceCubeEffect ();


		i.gameObject.transform.position = this.gameObject.transform.position;
		i.startAnimation ();

		// When the one-shot disappear clip finishes, the callback switches to the looping "ice"
		// clip.
		m_iceCoverSpine.playAnimation (animation, false, (bool trackIndex) => {
			m_iceCoverSpine.playAnimation ("ice", true);
		});
	}

	void updateSpine(){
		m_iceCoverSpine.gameObject.SetActive (true);
		string animation = "ice_idle";
		m_iceCoverSpine.playAnimation (animation, true);
	}

}
