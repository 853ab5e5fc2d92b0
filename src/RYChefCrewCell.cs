using System;
using TMPro;
using UnityEngine;

/// <summary>
/// One row of the chef crew screen's lists (a crew found, a member, a chat message, a leaderboard entry): two texts and
/// an optional button whose action the screen gives.
/// </summary>
public class RYChefCrewCell : MonoBehaviour
{
	#region VARIABLES

	[SerializeField] private TextMeshProUGUI	mTitleText;
	[SerializeField] private TextMeshProUGUI	mDetailText;
	[SerializeField] private GameObject			mButton;
	[SerializeField] private TextMeshProUGUI	mButtonText;

	private Action mOnClick;

	#endregion

	public void Initialize(string inTitle, string inDetail, string inButtonText = null, Action inOnClick = null)
	{
		mTitleText.text = inTitle;
		mDetailText.text = inDetail;
		mOnClick = inOnClick;
		mButton.SetActive(inOnClick != null);
		mButtonText.text = inButtonText ?? string.Empty;
	}

	public void OnClickButton()
	{
		Action onClick = mOnClick;
		mOnClick = null;
		mButton.SetActive(false);
		if (onClick != null)
		{
			onClick();
		}
	}
}
