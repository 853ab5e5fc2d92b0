/*
 * Provides a static Log method whose empty body discards every message.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugUtility : MonoBehaviour
{
    public static void Log(string str) {
    }
}
