using UnityEngine;

/// <summary>
/// A pattern of kitchen sets: where each kitchen stand lies and the tint of its corner of the kitchen.
/// </summary>
public class SetManager : MonoBehaviour
{
	public Transform[]	kitchensets ;
	public Color[]		colorList ;
}
