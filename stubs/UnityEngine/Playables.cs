// Stand-in for UnityEngine.Playables: src/ only imports the namespace.

namespace UnityEngine.Playables
{
    public static class PlayableGraphs { }
}
