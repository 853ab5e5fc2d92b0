using System;
using System.IO;
using Xunit;
using ZaldaLia.ClanSystem;

public class CrewTests : GameTest
{
	void PlayInFolder(string inScriptName)
	{
		// Each script gets its own data folder, so the two players keep separate saved state.
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(mDataPath, inScriptName));
		Seed("level15");
		Restart();
		Play(inScriptName);
	}

	[Fact]
	public void ACrewCreatedByOnePlayerIsJoinedByAnotherWhoSeesItsChat()
	{
		StartServer();
		PlayInFolder("crew_create.txt");
		Assert.True(ClanManager.Instance.IsMemberOfClan);

		// The second player, in another folder, must see the crew and chat made by the first.
		PlayInFolder("crew_join.txt");

		Assert.Equal("Spice Squad", ClanManager.Instance.ClanName);
		Assert.Equal(new[] { "Hello crew!", "Hi Alice!" }, Array.ConvertAll(ClanManager.Instance.CachedMessages, m => m.Message));
	}
}
