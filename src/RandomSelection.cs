/*
 * Pairs an integer value with a probability and returns the value through a random pick.
 */
using UnityEngine;
using System;    
struct RandomSelection
{
    private int minValue;
    public float probability;

    public RandomSelection (int minValue,float probability)
    {
        this.minValue = minValue;
        this.probability = probability;
    }

    public int GetValue()
    {
        int[] array = {minValue
        };
        // Integer Range excludes its upper bound, so with Length 1 the index is always 0.
        int inx = UnityEngine.Random.Range(0, array.Length);

        return array[inx];
    }
}
