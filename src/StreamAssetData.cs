/*
 * Pairs a loaded AssetBundle with its bundle type. CleanBundle unloads the bundle together with
 * its loaded objects and then clears the reference, so repeated calls do nothing.
 */
using UnityEngine;


public class StreamAssetData{
    private RemyAssetBundleType mType;
    private AssetBundle mBundle;
    public StreamAssetData (RemyAssetBundleType type, AssetBundle bundle)
    {
        mBundle = bundle;
        mType = type;
    }

    public AssetBundle Bundle
    {
        get { return mBundle; }
    }

    public RemyAssetBundleType Type
    {
        get { return mType; }
    }

    public void CleanBundle ()
    {
        if (mBundle != null)
        {
            mBundle.Unload (true);
        }
        mBundle = null;
    }
}
