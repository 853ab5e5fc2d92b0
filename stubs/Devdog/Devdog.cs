// Stand-in for Devdog.General: its logger writes through UnityEngine.Debug.
using UnityEngine;

namespace Devdog.General
{
    public static class DevdogLogger
    {
        public static void Log(string message) => Debug.Log(message);
        public static void LogWarning(string message) => Debug.LogWarning(message);
        public static void LogError(string message) => Debug.LogError(message);
    }
}
