using UnityEngine;

public class RYSwapperButton : MonoBehaviour {

	
	public void onSwapperButtonClick(){
		SelreBexceneManager.SharedInstance().mGridManager.GRID_PLAY_STATE = Remy.GridGamePlayState.eSwapperSelected;
	}
}
