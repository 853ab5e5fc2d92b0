// Stand-in for the AppsFlyer SDK (AppsFlyerSDK): attribution calls that send nothing.
using System.Collections.Generic;

namespace AppsFlyerSDK
{
    public static class AppsFlyer
    {
        public static void sendEvent(string eventName, Dictionary<string, string> eventValues) { }
    }
}
