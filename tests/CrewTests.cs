using System;
using System.IO;
using Xunit;
using ZaldaLia.ClanSystem;

public class CrewTests : GameTest
{
	void PlayInFolder(string inScriptName)
	{
		string folder = Path.Combine(mDataPath, inScriptName);
		Directory.CreateDirectory(folder);
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "examples", "saves", "level15")))
		{
			File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
		}
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
		Restart();
		Play(inScriptName);
	}

	[Fact]
	public void ACrewCreatedByOnePlayerIsJoinedByAnotherWhoSeesItsChat()
	{
		StartServer();
		PlayInFolder("crew_create.txt");
		Assert.True(ClanManager.Instance.IsMemberOfClan);

		PlayInFolder("crew_join.txt");

		Assert.Equal("Spice Squad", ClanManager.Instance.ClanName);
		Assert.Equal(new[] { "Hello crew!", "Hi Alice!" }, Array.ConvertAll(ClanManager.Instance.CachedMessages, m => m.Message));
	}
}
