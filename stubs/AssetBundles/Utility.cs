// Stand-in for Unity's AssetBundle Manager sample (AssetBundles): src/ only imports the namespace.

namespace AssetBundles
{
    public static class Utility { }
}
