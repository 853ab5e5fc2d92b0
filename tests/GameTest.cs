using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string mDataPath;

	protected GameTest()
	{
		mDataPath = Path.Combine(Path.GetTempPath(), "remy-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(mDataPath);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", mDataPath);
		EngineLoop.Reset();
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		try { Directory.Delete(mDataPath, true); } catch (IOException) { }
	}
}
