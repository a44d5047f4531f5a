/*
 * Unit tests for the model layer, with no menus involved: the JSON reader, mapper and both
 * writers, the random pickers, the default training content, and the local records of block
 * progress, results and analytics. The JSON tests run text to an object tree, then to a typed
 * object and back, and read the log for values that do not fit. The record tests start from a
 * fresh data folder, so the files and stored preferences begin empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Json;
using UnityEngine;
using Xunit;

public class JsonTests
{
	[Fact]
	public void DeserializeReadsObjectsArraysNumbersAndEscapes()
	{
		// The input mixes integers, floats with exponents, string escapes including a surrogate
		// pair, null and a boolean.
		var json = (Dictionary<string, object>)JSON.Deserialize("{\"a\": 12, \"b\": [1, -2, 3.5, 1e5, -2.5E-3], \"c\": \"x\\\"y\\n\\u0041\\ud83d\\ude00\", \"d\": null, \"e\": true}");
		Assert.Equal(12UL, json["a"]);
		// A number keeps the type of its form: a non-negative integer becomes ulong, a negative
		// integer long, and anything with a fraction or an exponent float, so 1e5 comes back as
		// 100000f.
		Assert.Equal(new object[] { 1UL, -2L, 3.5f, 1e5f, -2.5e-3f }, (object[])json["b"]);
		Assert.Equal("x\"y\nA\U0001F600", json["c"]);
		Assert.Null(json["d"]);
		Assert.Equal(true, json["e"]);
		// Run on a task with a 5 s limit, so a parser that loops at the end of the text fails the
		// test instead of hanging it.
		var number = System.Threading.Tasks.Task.Run(() => JSON.Deserialize("42"));
		Assert.True(number.Wait(5000), "a number that ends the text is read");
		Assert.Equal(42UL, number.Result);
	}

	[Fact]
	public void MapFollowsTypeEnumsAndArrays()
	{
		// $type names the class, enums are read from their names, and JSON arrays fill typed
		// arrays, including arrays of nested objects.
		var challenge = JSON.Map<Challenge>(JSON.Deserialize(
			"{\"$type\": \"Challenge\", \"name\": \"Navigation\", \"type\": \"EgoNavigation\", \"trainingVariants\": [\"EgoCentric\", \"NoLandMark\"], \"maps\": [{\"sceneNames\": [\"LL\", \"RR\"], \"minimapCameraSize\": 4}]}"));
		Assert.Equal("Navigation", challenge.name);
		Assert.Equal(ChallengeType.EgoNavigation, challenge.type);
		Assert.Equal(new[] { TrainingVariant.EgoCentric, TrainingVariant.NoLandMark }, challenge.trainingVariants);
		Assert.Equal(new[] { "LL", "RR" }, challenge.maps[0].sceneNames);
		Assert.Equal(4f, challenge.maps[0].minimapCameraSize);

		// what doesn't fit is left out and told in the log, and the rest is mapped
		var logs = TestScene.Logs();
		challenge = JSON.Map<Challenge>(JSON.Deserialize("{\"name\": \"Map use\", \"type\": \"Unknown\", \"maps\": {\"sceneNames\": []}, \"fogNear\": {}}"));
		// The unknown enum name leaves type at the enum's default, EgoOrientation, and a
		// dictionary where an array belongs leaves maps null; name is still set.
		Assert.Equal(("Map use", ChallengeType.EgoOrientation, (MapSet[])null), (challenge.name, challenge.type, challenge.maps));
		Assert.Contains("ChallengeType: Unknown is not a valid value of enum", logs);
		Assert.Contains("MapSet[]: Received unexpected Dictionary", logs);
		Assert.Contains("System.Single: Received unexpected Dictionary", logs);
		// Area has only a getter, so it is skipped with a log message while Side is set to 2.
		Assert.Equal(2, JSON.Map<Square>(JSON.Deserialize("{\"Area\": 4, \"Side\": 2}")).Side);
		// A null value leaves the int at its default, 0.
		Assert.Equal(0, JSON.Map<Square>(JSON.Deserialize("{\"Side\": null}")).Side);
		Assert.Contains("JsonTests+Square: Area cannot be set", logs);
		// verbose: the path of each value mapped
		Assert.Null(JSON.Map<Challenge>(null, true));
		JSON.Map<Challenge>(JSON.Deserialize("{\"name\": \"Map use\"}"), true);
		Assert.Equal(new[] { "/Challenge", "/Challenge:Map use", "/Challenge:Map use/String:Map use" }, logs.Where(l => l.StartsWith("/")));
	}

	/// <summary>
	/// Area is a computed, read-only property; it exists so the mapper must skip it.
	/// </summary>
	class Square { public int Side { get; set; } public int Area { get { return Side * Side; } } }

	[Fact]
	public void SerializeMapsBackToTheSameValues()
	{
		var round = new ChallengeRound { mapSetIndex = 2, param = 5, mapMode = MapMode.SplitscreenHidePlayer };
		var text = JSON.Serialize(round);
		Assert.Contains("\"$type\" : \"ChallengeRound\"", text);
		// Even an object with no fields gets a $type entry.
		Assert.Equal("{\n\t\"$type\" : \"System.Object\"}", JSON.Serialize(new object()));
		var back = JSON.Map<ChallengeRound>(JSON.Deserialize(text));
		Assert.Equal((2, 5, MapMode.SplitscreenHidePlayer), (back.mapSetIndex, back.param, back.mapMode));

		// Written and read under a decimal-comma culture, the value 4.5 still comes back as 4.5,
		// and quote, backslash and newline survive in the string.
		var map = InDutch(() => JSON.Map<MapSet>(JSON.Deserialize(JSON.Serialize(new MapSet { sceneNames = new[] { "a\"b\\c\nd" }, minimapCameraSize = 4.5f }))));
		Assert.Equal(("a\"b\\c\nd", 4.5f), (map.sceneNames.Single(), map.minimapCameraSize));

		var logs = TestScene.Logs();
		var fog = JSON.Map<Challenge>(JSON.Deserialize(JSON.Serialize(new Challenge { fogColor = new Color(0.25f, 0.5f, 0.75f, 1) }))).fogColor;
		Assert.Equal((0.25f, 0.5f, 0.75f, 1f), (fog.r, fog.g, fog.b, fog.a));
		// The Color round-trips through r, g, b and a, with no mapper messages logged.
		Assert.Empty(logs);
	}

	// a culture that writes a decimal comma
	static T InDutch<T>(Func<T> run)
	{
		// Restored in finally, so later tests do not run under nl-NL even if run throws.
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("nl-NL");
		try { return run(); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void SerializeCSharpWritesAnInitializer()
	{
		var block = new ChallengeBlock { rounds = new[] { new ChallengeRound { mapSetIndex = 1, param = 3, mapMode = MapMode.Splitscreen } } };
		// SerializeCSharp writes a one-line C# object initializer for these arguments, with nested
		// arrays typed by their element class.
		Assert.Equal("new ChallengeBlock {rounds = new ChallengeRound[] {new ChallengeRound {mapSetIndex = 1,param = 3,mapMode = MapMode.Splitscreen}}}",
			JSON.SerializeCSharp(block, "", "", 0));
		// Floats get a point and an f suffix whatever the culture, and quotes in strings are
		// escaped.
		Assert.Equal("new MapSet {sceneNames = new string[] {\"a\\\"b\"},minimapCameraSize = 4.5f}",
			InDutch(() => JSON.SerializeCSharp(new MapSet { sceneNames = new[] { "a\"b" }, minimapCameraSize = 4.5f }, "", "", 0)));
	}

	[Fact]
	public void MalformedJsonIsAParseError()
	{
		Assert.Contains("expected key in object", Assert.ThrowsAny<Exception>(() => JSON.Deserialize("{\"a\" 1}")).Message);
		// The error message names the list index at which the input ran out.
		Assert.Contains("unexpected end of file in list at index 2", Assert.ThrowsAny<Exception>(() => JSON.Deserialize("[1,2 ")).Message);
		Assert.Contains("unexpected end of file in object", Assert.ThrowsAny<Exception>(() => JSON.Deserialize("{\"a\":1 ")).Message);
		// A bad token inside a list is also reported as an unexpected end of file, at the index of
		// that token.
		Assert.Contains("unexpected end of file in list at index 1", Assert.ThrowsAny<Exception>(() => JSON.Deserialize("[1, x]")).Message);
		// Run on a task for the same reason as "42": a parser stuck on the dot must not hang the
		// test.
		var dot = System.Threading.Tasks.Task.Run(() => JSON.Deserialize("[.]"));
		Assert.Contains("unexpected end of file in list at index 0", Assert.Throws<AggregateException>(() => dot.Wait(5000)).InnerException.Message);
	}
}

public class RandomizingTests
{
	[Fact]
	public void PickRandomGivesDistinctIndicesOfTheRightCount()
	{
		// Five indices out of eight, each one distinct and between 0 and 7.
		var indices = Randomizing.PickRandomIndices(5, 8);
		Assert.Equal(5, indices.Length);
		Assert.Equal(5, indices.Distinct().Count());
		Assert.All(indices, i => Assert.InRange(i, 0, 7));

		var picked = new[] { "a", "b", "c", "d" }.PickRandom(4);
		// Picking all four items returns each of them once, in some order.
		Assert.Equal(new[] { "a", "b", "c", "d" }, picked.OrderBy(s => s));
	}

	[Fact]
	public void PickIndicesTakesTheSelectionInOrder()
	{
		// The result follows the order of the index list, not the order of the source.
		Assert.Equal(new[] { "c", "a" }, new[] { "a", "b", "c" }.PickIndices(new[] { 2, 0 }));
	}
}

public class GenerateContentTests
{
	[Fact]
	public void DistalBlocksHaveARoundPerMapWithTheirParam()
	{
		var distal = GenerateContent.DefaultContent().challenges.Single(c => c.type == ChallengeType.AlloOrientationDistal);
		// The first distal block has one round for each of maps 0 to 2, each with param 4, and
		// block 8's rounds have param 1.
		Assert.Equal(new[] { 0, 1, 2 }, distal.blocks[0].rounds.Select(r => r.mapSetIndex));
		Assert.All(distal.blocks[0].rounds, r => Assert.Equal(4, r.param));
		Assert.All(distal.blocks[8].rounds, r => Assert.Equal(1, r.param));
	}

	[Fact]
	public void EveryRoundPlaysAMapOfItsChallenge()
	{
		var content = GenerateContent.DefaultContent();
		// The default content covers six distinct challenge types.
		Assert.Equal(6, content.challenges.Select(c => c.type).Distinct().Count());
		foreach (var challenge in content.challenges)
			foreach (var block in challenge.blocks)
				Assert.All(block.rounds, r => Assert.InRange(r.mapSetIndex, 0, challenge.maps.Length - 1));
		// Landmarks plays the scramble at the same index as the demonstrated map
		var landmarks = content.challenges.Single(c => c.type == ChallengeType.EgoNavigationLandmarks);
		// At each index, the scramble holds as many scenes as the map at the same index.
		Assert.Equal(landmarks.maps.Select(m => m.sceneNames.Length), landmarks.scrambles.Select(s => s.scramblesceneNames.Length));
	}
}

public class RecordTests
{
	[Fact]
	public void BlockProgressIsReadBackAtTheNextStart()
	{
		var folder = TestScene.NewDataFolder();
		// The progress is written first, then two of the static fields are zeroed, so the values
		// asserted below can only come from DirectoryHandler reading the file when the scene
		// loads.
		DirectoryHandler.UpDateBP("1,2,0,0,3,0");
		DirectoryHandler.BPelement1 = DirectoryHandler.BPelement5 = 0;
		TestScene.Load(() => new GameObject("DirectoryHandler", typeof(DirectoryHandler)));
		Assert.Equal(new[] { 1, 2, 0, 0, 3, 0 }, new[] { DirectoryHandler.BPelement1, DirectoryHandler.BPelement2, DirectoryHandler.BPelement3,
			DirectoryHandler.BPelement4, DirectoryHandler.BPelement5, DirectoryHandler.BPelement6 });
		// The file keeps the comma-separated text.
		Assert.Equal("1,2,0,0,3,0", File.ReadAllText(Path.Combine(folder, "Output", "BlockProgress.txt")));
	}

	[Fact]
	public void ResultsFileGetsItsHeaderOnce()
	{
		var folder = TestScene.NewDataFolder();
		// The header goes in only when the results file is created; the second write appends under
		// the first line.
		DirectoryHandler.WriteLogData("EgoNavigation,0,0,0,12.5,2,2,x");
		DirectoryHandler.WriteLogData("EgoNavigation,0,0,1,10,1,2,y");
		Assert.Equal(new[] { ResultLog.GetCsvHeader(), "EgoNavigation,0,0,0,12.5,2,2,x", "EgoNavigation,0,0,1,10,1,2,y" },
			File.ReadAllLines(Path.Combine(folder, "Output", "Results.csv")));
	}

	[Fact]
	public void AnalyticsCountsStartsAndPlayTimePerChallengeAndKeepsThem()
	{
		var folder = TestScene.NewDataFolder();
		var analytics = new GameObject("Service").AddComponent<Analytics>();
		// Starts and play time add up per challenge index: index 2 gets 2 starts and 1.5 + 2 = 3.5
		// s, and index 4 gets one start and no play time.
		analytics.SaveChallengeStartCount(2);
		analytics.SaveChallengeStartCount(2);
		analytics.SaveChallengePlayTime(2, 1.5f);
		analytics.SaveChallengePlayTime(2, 2f);
		analytics.SaveChallengeStartCount(4);

		Application.dataPath = folder; // PlayerPrefs read back from the folder
		var landmarks = analytics.GetChallengeAnalytics(2);
		// Index 2 is read back as the EgoNavigationLandmarks challenge.
		Assert.Equal((AnalyticsType.Challenge, (ChallengeType?)ChallengeType.EgoNavigationLandmarks, 2, 3.5f),
			(landmarks.AnalyticsType, landmarks.ChallengeType, landmarks.StartCount, landmarks.PlayTime));
		Assert.Equal((1, 0f), (analytics.GetChallengeAnalytics(4).StartCount, analytics.GetChallengeAnalytics(4).PlayTime));
	}
}
