/*
 * GetFileContent maps "Assets/Resources/..." to the Resources folder beside the test binaries,
 * reads plain paths directly and returns an empty string for a missing file.
 */
using System.IO;
using Xunit;

public class FileTests : GameTest
{
	[Fact]
	public void GetFileContentReadsResourcesAndLocalFiles()
	{
		string shipped = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "Levels", "level_1.json"));
		Assert.Equal(shipped, CFileManager.GetFileContent("Assets/Resources/Levels/level_1.json"));

		string local = Path.Combine(mDataPath, "notes.txt");
		File.WriteAllText(local, "saved text");
		Assert.Equal("saved text", CFileManager.GetFileContent(local));
		Assert.Equal(string.Empty, CFileManager.GetFileContent(Path.Combine(mDataPath, "missing.txt")));
	}
}
