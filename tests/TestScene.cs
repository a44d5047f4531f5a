using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// a fresh engine and data folder for a test, as a new start of the game
static class TestScene
{
	public static string NewDataFolder()
	{
		var folder = Path.Combine(Path.GetTempPath(), "navtest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		Application.printLog = false;
		Engine.Reset();
		Application.dataPath = folder;
		return folder;
	}

	// loads a scene holding what build creates, with its Awake calls
	public static void Load(Action build)
	{
		Engine.Reset();
		Engine.RegisterScene("TestScene", build);
		Engine.LoadMainScene("TestScene");
	}

	public static void Frames(int count)
	{
		while (count-- > 0) Engine.Step();
	}
}
