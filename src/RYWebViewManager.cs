using UnityEngine;

/// <summary>
/// The in-game web view (privacy policy and terms pages); the back key is left to it while a page is shown.
/// </summary>
public class RYWebViewManager
{
    private static RYWebViewManager mGlobalRef;

    private bool mIsWebViewInView;

    public static RYWebViewManager SharedInstance()
    {
        if (mGlobalRef == null)
        {
            mGlobalRef = new RYWebViewManager();
        }
        return mGlobalRef;
    }

    public bool IS_WEBVIEW_IN_VIEW
    {
        get { return mIsWebViewInView; }
    }
}
