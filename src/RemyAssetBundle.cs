/// <summary>
/// Asset bundle ids: eNone (0), then five bundles named After100 through After500.
/// </summary>
public enum RemyAssetBundle
{
    eNone = 0,
    eAssetBundleAfter100,
    eAssetBundleAfter180,
    eAssetBundleAfter300,
    eAssetBundleAfter380,
    eAssetBundleAfter500
}
