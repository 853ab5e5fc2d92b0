// Stand-in for the AppsFlyer SDK (AppsFlyerSDK): attribution calls that send nothing.
using System.Collections.Generic;

namespace AppsFlyerSDK
{
    public static class AppsFlyer
    {
        static readonly string appsFlyerId = System.Guid.NewGuid().ToString("N");
        public static void initSDK(string devKey, string appID, object gameObject = null) { }
        public static void startSDK() { }
        public static void sendEvent(string eventName, Dictionary<string, string> eventValues) { }
        public static void setCustomerUserId(string id) { }
        public static string getAppsFlyerId() => appsFlyerId;
    }
}
