/*
 * Puts the grid into its swapper-selected play state when the button is clicked.
 */
using UnityEngine;

public class RYSwapperButton : MonoBehaviour {

	
	public void onSwapperButtonClick(){
		GameSceneManager.SharedInstance().mGridManager.GRID_PLAY_STATE = Remy.GridGamePlayState.eSwapperSelected;
	}
}
