// Runs the game as the Player does, on a fresh data folder per test, and keeps what the game logged.
using System;
using System.Collections.Generic;
using System.IO;
using TabTale;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestHost
{
	public static readonly List<string> Log = new List<string>();
	public static string DataFolder;

	/// <summary>Boots the SDK root with the game's context on a new data folder, then loads the scene (if any) and runs the frames.</summary>
	public static void Start(string scene = null, int frames = 1, string dataFolder = null)
	{
		EngineHost.Reset();
		Log.Clear();
		EngineHost.Output = Log.Add;
		DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		EngineHost.SetDataFolders(Path.Combine(DataFolder, "persistent"), Path.Combine(DataFolder, "cache"));
		Scenes.Fill();
		Scenes.Boot();
		if (scene != null)
		{
			Application.LoadLevel(scene);
		}
		EngineHost.RunFrames(frames);
	}

	/// <summary>Boots again on the same data folder, as a restart of the app would.</summary>
	public static void Restart(string scene = null, int frames = 1)
	{
		Start(scene, frames, DataFolder);
	}

	public static T Get<T>()
	{
		return CCTool.GetInstance<T>();
	}
}
