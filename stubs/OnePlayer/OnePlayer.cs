// Stand-in for the OnePlayer plugin namespace: a single local player identity.
namespace OnePlayer
{
    public static class OnePlayerInfo
    {
        public static string PlayerId = "local";
    }
}
