// Stand-in for Unity's AssetBundle Manager sample (AssetBundles): the platform name used in bundle paths.
namespace AssetBundles
{
    public static class Utility
    {
        public const string AssetBundlesOutputPath = "AssetBundles";
        public static string GetPlatformName() => "Android";
    }
}
