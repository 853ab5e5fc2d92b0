// Stand-in for the Facebook Account Kit plugin (AccountKitManager): src/ only imports the namespace.

namespace AccountKitManager
{
    public static class AccountKit { }
}
