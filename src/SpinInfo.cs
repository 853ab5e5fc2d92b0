/*
 * A spin total with its list of per-item entries, each holding item number, probability and
 * counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpinList
{
    public int mSpinCount;
    public List<SpinInfo> mSpinCounts = new List<SpinInfo>();
}
public class SpinInfo
{
    public int mItemNumber;
    public float mProbability;
    public int mSpinCount;
    public int mItemCount;
}
/// <summary>
/// Mirrors SpinInfo's four fields as object, so any value kind fits.
/// </summary>
public class SpinObjects
{
    public object mItemNumber;
    public object mProbability;
    public object mSpinCount;
    public object mItemCount;
}
