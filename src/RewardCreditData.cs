using UnityEngine;

/// <summary>
/// The curves that turn a reward's progress into the gold bars or stars it credits.
/// </summary>
[System.Serializable]
public class RewardCreditData
{
	/// <summary>
	/// Linear from (0,0) to (1,1), so by default progress 0.5 credits 0.5.
	/// </summary>
	public AnimationCurve goldRewardCurve = AnimationCurve.Linear( 0f, 0f, 1f, 1f );
	/// <summary>
	/// Same default as the gold curve; each curve can be edited on its own.
	/// </summary>
	public AnimationCurve starRewardCurve = AnimationCurve.Linear( 0f, 0f, 1f, 1f );
}
