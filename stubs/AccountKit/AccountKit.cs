// Stand-in for the Facebook Account Kit plugin (AccountKitManager): no phone/e-mail login on this machine, so nobody is logged in.
using System;

namespace AccountKitManager
{
    public static class AccountKit
    {
        public static bool IsLoggedIn => false;
        public static void Login(Action<bool, string> callback) => callback?.Invoke(false, null);
        public static void Logout() { }
    }
}
