// Stand-in for the Singular SDK (SingularSDK): analytics events that go nowhere.
using System.Collections.Generic;

public static class SingularSDK
{
    public static void Event(string name) { }
    public static void Event(Dictionary<string, object> args, string name) { }
}
