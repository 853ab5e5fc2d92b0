/*
 * Draws the count text one order above the bottle's Spine model, including the text's first child
 * sub-mesh; a missing child or component is ignored.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using Remy;

public class RYIngredientBottle : MonoBehaviour
{
	public cellSpinAnimationModel	spinModel;
	public TextMeshPro 		m_BlockerCountText;

	public void ChangeOrder(int order){

		spinModel.ChangeOrder (order);
		m_BlockerCountText.sortingOrder = order + 1;
		try{
			Transform tr = m_BlockerCountText.transform.GetChild (0);
			if (tr != null) {
				tr.GetComponent<TMP_SubMesh> ().renderer.sortingOrder = order + 1;
			}
		}catch{
		}
	
	}
}
