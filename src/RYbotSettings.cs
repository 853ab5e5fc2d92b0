using UnityEngine;

/// <summary>
/// The component on the auto-play bot's object that holds its settings.
/// </summary>
public class RYbotSettings : MonoBehaviour
{
}
