/*
 * Holds read-only metadata for one asset bundle: its identifier, bundle type, download URL and
 * size, all set once by the constructor and exposed through getter-only properties.
 */
using UnityEngine;

public class RYAssetData {
    private RemyAssetBundle mAssetBundleId;
    private RemyAssetBundleType mAssetType;
    private string mUrl;
    private float mBundleSize;

    public RYAssetData (RemyAssetBundle inBundle, RemyAssetBundleType inType, string inUrl, float bundleSize)
    {
        mAssetBundleId = inBundle;
        mAssetType = inType;
        mUrl = inUrl;
        mBundleSize = bundleSize;
    }

    public RemyAssetBundle BUNDLE_ID { get { return mAssetBundleId; } }
    public RemyAssetBundleType BUNDLE_TYPE { get { return mAssetType; } }
    public string BUNDLE_URL { get { return mUrl; } }
    public float BUNDLE_SIZE { get { return mBundleSize; } }
}
