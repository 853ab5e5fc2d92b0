using System;
using System.Collections.Generic;
using Remy;

/// <summary>
/// The score rules of a level, read from the game config's "score_system" section (defaults where a key is missing):
/// points per chopped cell with a bonus for long chains, per goal unit completed, per blocker broken, per move left,
/// per in-game booster, the chef's multiplier by evolution, and the badge thresholds per target move.
/// </summary>
public class RYScoreSystem
{
	private readonly Dictionary<string, object> mDetails;

	public RYScoreSystem(Dictionary<string, object> inDetails)
	{
		mDetails = inDetails ?? new Dictionary<string, object>();
	}

	private float value(string inKey, float inDefault)
	{
		object found;
		if (mDetails.TryGetValue(inKey, out found) && found != null)
		{
			try { return Convert.ToSingle(found); }
			catch (Exception) { }
		}
		return inDefault;
	}

	private float listValue(string inKey, int inIndex, float inDefault)
	{
		object found;
		List<object> list = mDetails.TryGetValue(inKey, out found) ? found as List<object> : null;
		if (list == null || list.Count == 0)
			return inDefault;
		inIndex = Math.Max(0, Math.Min(inIndex, list.Count - 1));
		try { return Convert.ToSingle(list[inIndex]); }
		catch (Exception) { return inDefault; }
	}

	public int MovesLeftScore
	{
		get { return (int)value("moves_left", 500f); }
	}

	public int GetScoreForMatchLength(int inLength)
	{
		float perCell = value("per_cell", 60f);
		float longChainBonus = value("long_chain_bonus_per_cell", 20f);
		int extra = Math.Max(0, inLength - 3);
		return (int)(inLength * perCell + extra * extra * longChainBonus);
	}

	public int GetScoreForGoalCompletetion(int inGoalUnits)
	{
		return (int)(inGoalUnits * value("per_goal", 100f));
	}

	public int GetScoreForBlockerDestruction(int inBlockers)
	{
		return (int)(inBlockers * value("per_blocker", 50f));
	}

	public int GetScoreForBooster(VirtualPurchaseItems inBooster)
	{
		return (int)value("booster." + inBooster.ToString(), value("per_booster", 200f));
	}

	public float GetChefMultiplier(int inEvolveLevel)
	{
		return listValue("chef_multipliers", inEvolveLevel - 1, 1f + 0.25f * Math.Max(0, inEvolveLevel - 1));
	}

	/// <summary>Score needed for a badge (1 silver, 2 gold, 3 platinum) on a level of inTargetMoves moves.</summary>
	public int GetBadgeScoreFor(int inBadge, int inTargetMoves)
	{
		float[] defaults = new float[] { 300f, 450f, 600f };
		int index = Math.Max(1, Math.Min(inBadge, 3)) - 1;
		return (int)(listValue("badge_per_move", index, defaults[index]) * Math.Max(1, inTargetMoves));
	}
}
