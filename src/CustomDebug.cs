using UnityEngine;

/// <summary>
/// The game's debug log: messages go to the engine's log.
/// </summary>
public static class CustomDebug
{
	public static void Log(object inMessage)
	{
		Debug.Log(inMessage);
	}
}
