/// <summary>
/// The bridge to the companion watch app, which pairs only with an iPhone. The game is the Android build: no watch
/// pairs with the device, so there is no watch to hand the device token to.
/// </summary>
public class WatchSDK_UI
{
	private static WatchSDK_UI mGlobalRef;

	public static WatchSDK_UI SharedInstance()
	{
		if (mGlobalRef == null)
		{
			mGlobalRef = new WatchSDK_UI();
		}
		return mGlobalRef;
	}

	public void SendAppleWatchDeviceToken()
	{
	}
}
