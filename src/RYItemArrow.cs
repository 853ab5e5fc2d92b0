/*
 * Loops two arrow sprites so that each slides down and fades out. The top arrow starts one second
 * after the bottom one, so the two pulses are staggered. iTween moves each arrow and tweens a
 * float from 0.8 to 0, and changeAlphaBottom or changeAlphaTop writes each value into that arrow's
 * alpha.
 */
using UnityEngine;
using System.Collections;
using Remy;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;

public class RYItemArrow : MonoBehaviour
{
	//
	// Variables:
	//

	[SerializeField]
	private SpriteRenderer mBottomArrow;
	[SerializeField]
	private SpriteRenderer mTopArrow;

	//
	// Methods:
	//

	private void animateBottomArrow ()
	{
		Hashtable tb = new Hashtable ();
		tb ["time"] = 2f;
		tb ["easetype"] = iTween.EaseType.linear;
		tb ["islocal"] = true;
		tb ["looptype"] = iTween.LoopType.loop;
		// The slide is half this object's local y scale, so with a scale of 2 the arrow moves 1
		// unit down in each 2 second loop.
		tb ["amount"] = new Vector3 (0f, -1 * gameObject.transform.localScale.y / 2, 0f);
		iTween.MoveBy (mBottomArrow.gameObject, tb);

		Hashtable tb1 = new Hashtable ();
		tb1 ["time"] = 1f;
		tb1 ["from"] = 0.8f;
		tb1 ["to"] = 0f;
		tb1 ["looptype"] = iTween.LoopType.loop;
		tb1 ["onupdate"] = "changeAlphaBottom";
		// The update callback is looked up by name on this object, not on the arrow, because
		// changeAlphaBottom is defined on this component.
		tb1 ["onupdatetarget"] = gameObject;
		iTween.ValueTo (mBottomArrow.gameObject, tb1);
	}

	IEnumerator animateTopArrow ()
	{
		yield return new WaitForSeconds (1f);
		Hashtable tb = new Hashtable ();
		tb ["time"] = 2f;
		tb ["easetype"] = iTween.EaseType.linear;
		tb ["islocal"] = true;
		tb ["looptype"] = iTween.LoopType.loop;
		tb ["amount"] = new Vector3 (0f, -1 * gameObject.transform.localScale.y / 2, 0f);
		iTween.MoveBy (mTopArrow.gameObject, tb);

		Hashtable tb1 = new Hashtable ();
		tb1 ["time"] = 1f;
		tb1 ["from"] = 0.8f;
		tb1 ["to"] = 0f;
		tb1 ["looptype"] = iTween.LoopType.loop;
		tb1 ["onupdate"] = "changeAlphaTop";
		tb1 ["onupdatetarget"] = gameObject;
		iTween.ValueTo (mTopArrow.gameObject, tb1);
	}

	public void animateArrow ()
	{
		animateBottomArrow ();
		StartCoroutine (animateTopArrow ());
	}

	void changeAlphaTop (float val)
	{
		Color co = mTopArrow.color;
		// Color is a struct, so it is copied, changed and assigned back to the sprite.
		co.a = val;
		mTopArrow.color = co;
	}

	void changeAlphaBottom (float val)
	{
		Color co = mBottomArrow.color;
		co.a = val;
		mBottomArrow.color = co;
	}

}
