/*
 * Checks that the first launch shows the consent prompt and holds back the map until it is
 * confirmed, stores gdpr_accepted, and that the next launch goes to the map without the prompt.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void FirstLaunchAsksConsentThenReachesTheLevelMapAndTheSecondGoesStraightThere()
	{
		Launch();
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("mPrivacyPolicyConfirmBtn") != null, 20f));
		Assert.False(LevelMapShown());
		Assert.True(Program.Execute("click mPrivacyPolicyConfirmBtn"));
		Assert.True(EngineLoop.RunUntil(LevelMapShown, 60f));
		Assert.Equal(1, PlayerPrefs.GetInt("gdpr_accepted", 0));
		Assert.Equal("SelreBexcene1", SceneManager.GetActiveScene().name);

		Restart();
		Launch();
		Assert.True(EngineLoop.RunUntil(LevelMapShown, 60f));
		// Once the map is shown on the second launch, the consent button must not exist at all.
		Assert.Null(GameObject.Find("mPrivacyPolicyConfirmBtn"));
	}
}
