using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// a fresh engine and data folder for a test, as a new start of the game
static class TestScene
{
	public static string NewDataFolder()
	{
		// The folder name is unique per call, so results and progress files from an earlier test
		// are never read.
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

	// each command carried out, with nothing to say back
	public static void Run(GameHost game, params string[] commands)
	{
		// Execute answers with an empty string on success; any other answer is the host's message
		// and fails the test.
		foreach (var command in commands) Assert.Equal("", game.Execute(command));
	}

	// from the start menu to a started training at that level
	public static void StartTraining(GameHost game, string training, int level)
	{
		Run(game, "click Training", "click " + training, "click " + level, "click Start", "wait 0.2");
	}

	// the messages logged from now on
	public static List<string> Logs()
	{
		var logs = new List<string>();
		// The handler stays attached, so only messages logged after this call reach the list.
		Application.logMessageReceived += (message, stack, type) => logs.Add(message);
		return logs;
	}

	// a page or element under the main Canvas that is shown, and its text
	public static bool Shown(string path) { return GameObject.Find("Canvas/" + path) != null; }
	/// <summary>
	/// GameObject.Find skips inactive objects, so Shown is false for a hidden page and Text throws
	/// on one.
	/// </summary>
	public static string Text(string path) { return GameObject.Find("Canvas/" + path).GetComponent<Text>().text; }

	// the names on the training list's buttons
	public static string[] TrainingList()
	{
		return GameObject.Find("Canvas/TrainingSelect/TrainingButtons").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
	}
}
