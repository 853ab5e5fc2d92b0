using System;
using System.Collections.Generic;
using Remy;

/// <summary>
/// The repeat-cycle ingredient balancing of a level: failed attempts run in cycles ("triangles") of the level's max attempts; inside a cycle
/// the spawn distribution moves from the initial towards the final one and the goal-percentage cap for dropping target ingredients rises
/// from the initial to the final drop; each new cycle starts its drop higher, and from the configured triangle on the final layout loads.
/// </summary>
public class RYRepeatCycleDistribution
{
	private int mTriangleNoForFinalLayout;
	private int mCycleLength;
	private float mInitialDrop;
	private float mIncreaseInitialDropBy;
	private float mFinalDrop;
	private float[] mInitialDistribution;
	private float[] mInitialDistributionAfterMax;
	private float[] mFinalDistribution;
	private List<CellFallTypes> mCellFallPattern;

	public RYRepeatCycleDistribution(int inTriangleNoForFinalLayout, int inMaxAttempts, float inInitialDrop, float inIncreaseInitialDropBy, float inFinalDrop,
		float[] inInitialDistribution, float[] inInitialDistributionAfterMax, float[] inFinalDistribution, List<CellFallTypes> inCellFallPattern)
	{
		mTriangleNoForFinalLayout = Math.Max(inTriangleNoForFinalLayout, 1);
		mCycleLength = Math.Max(inMaxAttempts, 1);
		mInitialDrop = inInitialDrop;
		mIncreaseInitialDropBy = inIncreaseInitialDropBy;
		mFinalDrop = inFinalDrop;
		mInitialDistribution = inInitialDistribution ?? new float[] { 0.2f, 0.2f, 0.2f, 0.2f, 0.2f };
		mInitialDistributionAfterMax = inInitialDistributionAfterMax ?? mInitialDistribution;
		mFinalDistribution = inFinalDistribution ?? mInitialDistribution;
		mCellFallPattern = inCellFallPattern ?? new List<CellFallTypes>();
	}

	/// <summary>
	/// The cycle (0-based) an attempt falls in.
	/// </summary>
	public int GetCurrentTriangleIndex(int inAttempt)
	{
		return Math.Max(inAttempt, 0) / mCycleLength;
	}

	private float GetProgressInTriangle(int inAttempt)
	{
		return mCycleLength <= 1 ? 1f : (Math.Max(inAttempt, 0) % mCycleLength) / (float)(mCycleLength - 1);
	}

	public bool CanLoadFinalLayout(int inAttempt)
	{
		return GetCurrentTriangleIndex(inAttempt) + 1 >= mTriangleNoForFinalLayout;
	}

	/// <summary>
	/// The first attempt, from this one on, that plays the final layout and distribution.
	/// </summary>
	public int GetNextAttemptForFinalDistibution(int inAttempt)
	{
		return Math.Max(Math.Max(inAttempt, 0), (mTriangleNoForFinalLayout - 1) * mCycleLength);
	}

	/// <summary>
	/// The goal-completion percentage from which target ingredients stop being favoured in this attempt.
	/// </summary>
	public float GetPercentageCapWhereDropHasToBeMade(int inAttempt)
	{
		float start = Math.Min(mInitialDrop + GetCurrentTriangleIndex(inAttempt) * mIncreaseInitialDropBy, Math.Max(mFinalDrop, mInitialDrop));
		return start + (mFinalDrop - start) * GetProgressInTriangle(inAttempt);
	}

	/// <summary>
	/// The spawn distribution of this attempt, indexed by ingredient type (index 0, no ingredient, stays 0).
	/// </summary>
	public float[] getPercentageDistributionByRepeatTraingle(BalancinMethods inMethod, int inAttempt)
	{
		float[] start = CanLoadFinalLayout(inAttempt) ? mInitialDistributionAfterMax : mInitialDistribution;
		float progress = inMethod == BalancinMethods.eMoves ? 0f : GetProgressInTriangle(inAttempt);
		int count = Math.Min(start.Length, mFinalDistribution.Length);
		float[] retVal = new float[count + 1];
		float total = 0f;
		for (int i = 0; i < count; i++)
		{
			retVal[i + 1] = start[i] + (mFinalDistribution[i] - start[i]) * progress;
			total += retVal[i + 1];
		}
		if (total > 0f)
		{
			for (int i = 1; i <= count; i++)
			{
				retVal[i] /= total;
			}
		}
		return retVal;
	}
}
