// Stand-in for the Stores plugin namespace: the name of the store the build targets.
namespace Stores
{
    public static class StoreSettings
    {
        public static string StoreName = "GooglePlay";
    }
}
