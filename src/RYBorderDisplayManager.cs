using UnityEngine;

/// <summary>
/// The frame around the board, placed in the game scene beside the grid.
/// </summary>
public class RYBorderDisplayManager : MonoBehaviour
{
}
