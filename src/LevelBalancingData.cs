using System;
using UnityEngine;

/// <summary>
/// The difficulty curves the grid reads to tune the ingredient fall: by failed attempts, by moves used, and by moves
/// used once the maximum attempts are spent. Each maps progress (0..1) to how far the fall moves from its initial
/// towards its final distribution (0..1).
/// </summary>
[Serializable]
public class LevelBalancingData
{
	public AnimationCurve[] attemptCurve = new AnimationCurve[] { AnimationCurve.Linear(0f, 0f, 1f, 1f) };
	public AnimationCurve[] moveCurve = new AnimationCurve[] { AnimationCurve.Linear(0f, 0f, 1f, 1f) };
	public AnimationCurve[] moveCurveAfterMaxAttempts = new AnimationCurve[] { AnimationCurve.Linear(0f, 0f, 1f, 1f) };
}
