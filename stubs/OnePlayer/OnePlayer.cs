// Stand-in for the OnePlayer plugin namespace: src/ only imports it.

namespace OnePlayer
{
    public static class OnePlayerInfo { }
}
