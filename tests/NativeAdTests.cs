/*
 * Replays the ads_native example script up to its own ad-button click, then clicks that button
 * itself and checks that the ad pop-up opens, closes back to the map, and that the button returns
 * to unit scale.
 */
using System;
using System.IO;
using System.Linq;
using Remy.UserInterface;
using UnityEngine;
using Xunit;

public class NativeAdTests : GameTest
{
	[Fact]
	public void TheMapsNativeAdButtonOpensTheAdAndItsCloseGoesBackToTheMap()
	{
		Launch();
		// Lines are trimmed, blank and # lines are skipped, and the replay stops before the button
		// click; a failing command fails the test with that line as the message.
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "examples", "ads_native.txt")).Select(l => l.Trim()).TakeWhile(l => l != "click mNativeAdsButton"))
		{
			if (line.Length > 0 && !line.StartsWith("#"))
			{
				Assert.True(Program.Execute(line), line);
			}
		}
		GameObject button = GameObject.Find("mNativeAdsButton");
		Assert.True(button != null && button.activeInHierarchy);

		Program.Execute("click mNativeAdsButton");
		Assert.True(EngineLoop.RunUntil(() => RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.AdsDisplayPopUp) != null, 5f));
		EngineLoop.Run(3f);
		Program.Execute("click CloseButton");

		Assert.True(EngineLoop.RunUntil(() => RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.AdsDisplayPopUp) == null && LevelMapShown(), 10f));
		// The button must get back to its resting scale once the map is shown again.
		Assert.True(EngineLoop.RunUntil(() => button.transform.localScale == Vector3.one, 5f));
	}
}
