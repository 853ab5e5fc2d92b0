/*
 * Base for all game tests. Each instance gets its own temporary data folder, passed to the game
 * through an environment variable, and every static field in the game is reset. Helpers launch
 * scene 0, replay example scripts line by line and wait for the board or the map to be ready.
 * Dispose resets the engine, clears the server URL, closes any server and deletes the folder. The
 * assembly attribute runs tests one at a time, because the environment variables and static state
 * are shared by the whole process.
 */
using System;
using System.IO;
using System.Reflection;
using Remy.UserInterface;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string mDataPath;
	System.Net.HttpListener mServer;

	protected GameTest()
	{
		mDataPath = Path.Combine(Path.GetTempPath(), "remy-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(mDataPath);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", mDataPath);
		Restart();
	}

	protected static void Restart()
	{
		EngineLoop.Reset();
		// Puts every static field of the game assembly back to its default value to simulate a
		// fresh process. Constants and readonly fields are skipped, and so are open generic types,
		// whose fields cannot be set.
		foreach (Type type in typeof(RYGamePlayer).Assembly.GetTypes())
		{
			if (type.IsGenericTypeDefinition)
			{
				continue;
			}
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.IsLiteral && !field.IsInitOnly)
				{
					// Value types get a default instance, and reference types get null.
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
			}
			// Rerunning the static constructor restores field initializers that the loop above
			// wiped.
			type.TypeInitializer?.Invoke(null, null);
		}
	}

	/// Starts the server stand-in on a free loopback port and points the game's requests at it.
	protected void StartServer()
	{
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		mServer = GameServerStandIn.Program.Start(port);
		Environment.SetEnvironmentVariable("UNITY_SERVER_URL", "http://127.0.0.1:" + port);
	}

	/// Copies a saved data folder (examples/saves/inSave) into the folder the game reads.
	protected static void Seed(string inSave)
	{
		string folder = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
		Directory.CreateDirectory(folder);
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "examples", "saves", inSave)))
		{
			// Existing files are overwritten, so the seed replaces earlier saves of the same name.
			File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
		}
	}

	protected static void Launch()
	{
		Scenes.Register();
		SceneManager.LoadScene(0);
		// One engine step after loading lets the first scene's objects start.
		EngineLoop.Step();
	}

	protected static RYGridManager Grid => GameSceneManager.SharedInstance().mGridManager;

	protected static bool BoardReady()
	{
		// SharedInstance is checked first because Grid dereferences it. The board counts as ready
		// once its intro is done and it is no longer busy.
		return GameSceneManager.SharedInstance() != null && Grid.m_introCompleted && !Grid.GRID_BUSY && Grid.CELL_HOLDER != null;
	}

	protected static bool LevelMapShown()
	{
		RYUserInterfaceManager manager = RYUserInterfaceManager.SharedInstance();
		// The map has to be in the hierarchy with no animation running, so that clicks on it take
		// effect.
		return manager != null && manager.GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.LevelMap) != null && !manager.UI_ANIMATION_STATUS;
	}

	protected static void Play(string inScriptName)
	{
		string path = Path.Combine(AppContext.BaseDirectory, "examples", inScriptName);
		Launch();
		foreach (string line in File.ReadAllLines(path))
		{
			if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#"))
			{
				Assert.True(Program.Execute(line.Trim()), line);
			}
		}
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		Environment.SetEnvironmentVariable("UNITY_SERVER_URL", null);
		mServer?.Close();
		// A folder that cannot be deleted is left behind rather than failing the test.
		try { Directory.Delete(mDataPath, true); } catch (IOException) { }
	}
}
