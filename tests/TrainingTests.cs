/*
 * Plays each training through GameHost commands such as touch, key, face, turn, walk and wait, and
 * checks coins, HUD texts, the results file and the block-progress file. Begin creates a fresh
 * data folder and host and takes the player from the start menu to a started level; FinishBlock
 * then goes through the results screen and the tips back to the start menu. Coins are read from
 * the current session between steps, so each assertion shows which action earned or cost a coin.
 * The waits are amounts of game time given to the demo, preview and between-round phases.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

// each training played through the host's commands, as a user plays it
public class TrainingTests
{
	static GameHost Begin(string training, int level, params TrainingVariant[] variants)
	{
		TestScene.NewDataFolder();
		// Passing no variants hands the host null, so it uses its default training list.
		var game = new GameHost(Application.dataPath, variants.Length == 0 ? null : variants);
		StartTraining(game, training, level);
		return game;
	}

	/// <summary>
	/// Reads the running session, so this is valid only while a training is started.
	/// </summary>
	static int Coins { get { return App.model.currentSession.inventoryCoins; } }
	/// <summary>
	/// Skip(1) drops the CSV header, leaving one line for each round played or aborted.
	/// </summary>
	static string[] Results() { return File.ReadAllLines(DirectoryHandler.ResultsFile).Skip(1).ToArray(); }

	// the results screen, its button to the training's tips and theirs to the start menu
	static void FinishBlock(GameHost game, int[] points, string tip)
	{
		Assert.True(Shown("ResultMenu"));
		// For points {10, 10, 10} this expects "Overzicht:\n Ronde 1: 10 punten\n Ronde 2: 10
		// punten\n Ronde 3: 10 punten\n\n".
		Assert.Equal("Overzicht:\n" + string.Concat(points.Select((p, i) => string.Format(" Ronde {0}: {1} punten\n", i + 1, p))) + "\n",
			Text("ResultMenu/ResultPanel/Message"));
		Run(game, "click ResultMenu/Button");
		Assert.StartsWith(tip, Text("PostTrainingTips/TipsPanel/InsertTip1"));
		Run(game, "click PostTrainingTips/Button");
		Assert.True(Shown("StartMenu"));
	}

	/// <summary>
	/// A failed block shows one of these motivating texts at random, so tests check membership in
	/// the set.
	/// </summary>
	static readonly string[] FailureTexts = { "Goed geprobeerd! Het lijkt altijd onmogelijk, totdat het gedaan is!",
		"Blijf oefenen! Het is de tegenwind die de vlieger doet stijgen", "Met oefening zal ook dit lukken, geef niet op!", "Dit onderdeel is nog wat lastig. Blijf oefenen!",
		"Als u blijft oefenen zal dit onderdeel lukken!", "Goed geprobeerd! Blijf zo door gaan!", "Goed geprobeerd! Al doende leert men!",
		"Bijna! Als u oefent zal dit onderdeel ook lukken!", "Ga zo door, met meer oefening komt u er wel!" };

	static void PointAtTheEntrance(GameHost game)
	{
		// Facing the entrance exactly, the first Space measures with zero deviation and the second
		// Space confirms the re-orientation and frees the player again.
		Run(game, "touch MeasuringPoint", "face Ego_Ori_OrientationPoint", "key Space", "key Space");
	}

	[Fact]
	public void OrientationPlaysToTheResults()
	{
		var game = Begin("Orientation", 1);
		for (int round = 0; round < 3; round++)
		{
			Assert.Equal("Onthoud de locatie van de Ingang. Behoud uw richtingsgevoel", GameObject.Find("OriText").GetComponent<Text>().text);
			Assert.Equal("NoLandMark Orientation 1." + (round + 1), Text("GameHUD/ProgressLabel"));
			// Five exact pointings at 2 coins each make the 10 coins of the round.
			for (int i = 0; i < 5; i++) PointAtTheEntrance(game);
			Assert.Equal(10, Coins);
			Run(game, "touch Ender", "wait 4");
		}
		Assert.All(Results(), line => Assert.StartsWith("EgoOrientation,0,0,", line));
		// Exact pointing throughout gives a mean deviation of 0 in the last round's details.
		Assert.Contains("MeanPointingDev = 0;", Results()[2]);
		// The result bar fills over game time; after 26 s it is full for this all-perfect block.
		Run(game, "wait 26");
		Assert.InRange(GameObject.Find("Canvas/ResultMenu/ResultPanel/ResultGraph/ResultBar").GetComponent<Image>().fillAmount, 0.999f, 1.003f);
		Assert.True(Shown("ResultMenu/ResultPanel/ResultGraph/Godrays"));
		// A full score unlocks level 2 and plays the win tune.
		Assert.Equal("2", Text("ResultMenu/ResultPanel/ResultGraph/CurrentLevel"));
		Assert.EndsWith("U heeft een niveau vrijgespeeld!", Text("ResultMenu/ResultPanel/MotivatingTxt"));
		Assert.Contains(Object.FindObjectOfType<AudioSystem>().GetComponent<AudioSource>().played, c => c.name == "GameWin");
		Assert.Equal(",10,10,", Results()[2].Substring(Results()[2].IndexOf(",10,10,"), 7));
		FinishBlock(game, new[] { 10, 10, 10 }, "<b>Tip 1:</b> Zoals in de training");
		// Orientation is the first of the six progress values, and one level done writes 1 there.
		Assert.Equal("1,0,0,0,0,0", File.ReadAllText(DirectoryHandler.BlockProgressFile));
		// Challenge index 0 is Orientation; the block counted one start and some play time.
		Assert.Equal(1, App.service.analytics.GetChallengeAnalytics(0).StartCount);
		Assert.True(App.service.analytics.GetChallengeAnalytics(0).PlayTime > 0);
	}

	[Fact]
	public void OrientationCoinsFollowThePointingAngle()
	{
		var game = Begin("Orientation", 1);
		Run(game, "touch MeasuringPoint");
		Assert.Equal("Wijs naar de ingang en druk op SPATIE", GameObject.Find("OriText").GetComponent<Text>().text);
		// Pointing 40 degrees off earns 1 coin, where exact pointing earns 2.
		Run(game, "face Ego_Ori_OrientationPoint", "turn 40", "key Space", "wait 0.05");
		Assert.Equal(1, Coins);
		// The material of the first wall is checked while it fades.
		var walls = Object.FindObjectOfType<OriManager>().wallMaterials[0];
		Assert.InRange(walls.color.a, 0.5f, 0.99f); // the walls fade to transparent
		Assert.Equal("U kunt zich nu heroriënteren. Wijs precies naar de ingang en druk nogmaals op SPATIE", GameObject.Find("OriText").GetComponent<Text>().text);
		Run(game, "key Space");
		Assert.Equal(OriManager.OriState.Measure2, OriManager.gamestate); // re-orienting needs 25 degrees or less
		Run(game, "wait 0.5");
		// After 0.5 s the fade settles at alpha 0.45.
		Assert.Equal(0.45f, walls.color.a);
		// Turning back 30 of the 40 degrees leaves 10 degrees off, within the 25 allowed, so the
		// state returns to Free.
		Run(game, "turn -30", "key Space", "wait 0.1");
		Assert.Equal(OriManager.OriState.Free, OriManager.gamestate);
		// At 90 degrees off no coin is earned and the player stays in re-orientation.
		Run(game, "touch MeasuringPoint", "face Ego_Ori_OrientationPoint", "turn 90", "key Space");
		Assert.Equal(1, Coins);
		Assert.Equal(OriManager.OriState.Measure2, OriManager.gamestate);
		Run(game, "face Ego_Ori_OrientationPoint", "key Space", "wait 0.1", "touch MeasuringPoint", "face Ego_Ori_OrientationPoint", "turn -20", "key Space");
		// At 20 degrees off the pointing earns the full 2 coins, so the total goes from 1 to 3.
		Assert.Equal(3, Coins);
		Run(game, "face Ego_Ori_OrientationPoint", "key Space", "wait 0.1", "touch MeasuringPoint", "face Ego_Ori_OrientationPoint", "turn 60", "key Space");
		Assert.Equal((3, OriManager.OriState.Measure2), (Coins, OriManager.gamestate)); // 60 degrees and more: no coin
	}

	[Fact]
	public void NavigationPlaysToTheResults()
	{
		var game = Begin("Navigation", 1);
		for (int round = 0; round < 3; round++)
		{
			Assert.True(Shown("DemoHUD/noLM_uitleg") && !Shown("DemoHUD/LM_uitleg"));
			// The demo is over within 27 s; two coins and the finish end the round.
			Run(game, "wait 27", "touch Coin", "touch Coin", "touch Finish");
			Assert.Equal(2, Coins);
			Run(game, "wait 4");
		}
		// Each line holds the round digit, the time, 2 coins, 2, no landmarks and no dead ends.
		Assert.All(Results(), line => Assert.Matches("^EgoNavigation,0,0,\\d,[0-9.]+,2,2,.*LandMarks = off;\tNrofDeadEnds = 0;", line));
		FinishBlock(game, new[] { 2, 2, 2 }, "<b>Tip 1:</b> Goed navigeren begint met een goede voorbereiding. Beslis");
	}

	[Fact]
	public void NavigationDeadEndCostsACoinButNotBelowZero()
	{
		var game = Begin("Navigation", 1);
		Run(game, "wait 27", "touch Coin");
		var deadEnds = GameObject.FindGameObjectsWithTag("WrongWay").Select(d => d.name).ToArray();
		// The map has two dead ends tagged WrongWay, with names ending in 0 and 1.
		Assert.Equal(new[] { "0", "1" }, deadEnds.Select(n => n.Substring(1)).OrderBy(n => n));
		Run(game, "touch " + deadEnds[0]);
		// The first dead end takes away the coin just collected, and the second cannot push the
		// count below zero.
		Assert.Equal(0, Coins);
		Run(game, "touch " + deadEnds[1], "touch Finish");
		Assert.Equal(0, Coins);
		Assert.Contains("NrofDeadEnds = 2;", App.model.currentSession.roundDetails);

		// a block without coins ends in the texts for a failure and the loss tune
		Run(game, "wait 4", "wait 27", "touch Finish", "wait 4", "wait 27", "touch Finish", "wait 5");
		// Setting isReset makes the results screen choose its text again; 40 tries must give more
		// than four distinct texts, all from the failure set.
		var texts = Enumerable.Range(0, 40).Select(i => { ResultsUI.isReset = true; Run(game, "wait 0.05"); return Text("ResultMenu/ResultPanel/MotivatingTxt"); }).Distinct().ToList();
		Assert.True(texts.Count > 4 && texts.All(FailureTexts.Contains));
		Assert.Contains(Object.FindObjectOfType<AudioSystem>().GetComponent<AudioSource>().played, c => c.name == "GameLoss");
	}

	[Fact]
	public void LandmarksShowsThePreviewThenRebuildsTheScrambledRoute()
	{
		var game = Begin("Landmarks", 1, TrainingVariant.EgoCentric);
		for (int round = 0; round < 3; round++)
		{
			Assert.True(Shown("DemoHUD/LM_uitleg") && !Shown("DemoHUD/noLM_uitleg"));
			var demo = GameObject.FindGameObjectsWithTag("EgoSeq");
			Assert.All(GameObject.Find("EgoDecisions").GetComponentsInChildren<Renderer>().Where(r => r.name == "Landmark"),
				r => Assert.StartsWith("Landmarks/Egocentric_DecisionPoint/Landmark_Rect", r.sharedMaterial.mainTexture.name));
			Run(game, "wait 29");
			Assert.True(Shown("GameHUD"));
			// The demo blocks tagged EgoSeq are destroyed after the 29 s preview, and 8 new ones
			// are built for the scrambled route.
			Assert.All(demo, block => Assert.True(block == null));
			Assert.Equal(8, GameObject.FindGameObjectsWithTag("EgoSeq").Length);
			Run(game, "touch Coin", "touch Coin", "touch Finish", "wait 4");
		}
		Assert.All(Results(), line => Assert.Matches("^EgoNavigationLandmarks,0,0,\\d,[0-9.]+,2,2,.*LandMarks = on;.*DemoEnvironment = ", line));
		FinishBlock(game, new[] { 2, 2, 2 }, "<b>Tip 1:</b> Navigeren begint met een goede voorbereiding.");
	}

	static GameObject Room(System.Func<GameObject, bool> which)
	{
		// The first Room_ object in the scene that passes the test.
		return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).First(g => g.name.StartsWith("Room_") && which(g));
	}
	/// <summary>
	/// A room is the target when its Target_Location child is active.
	/// </summary>
	static bool IsTarget(GameObject room) { return room.transform.Find("Target_Location").gameObject.activeSelf; }
	static bool IsRoadBlock(GameObject room)
	{
		var landmark = room.transform.Find("Landmark").GetComponent<Renderer>();
		// A room is a road block when its active landmark shows a texture whose name ends in
		// RoadBlock.
		return landmark.gameObject.activeSelf && landmark.sharedMaterial.mainTexture != null && landmark.sharedMaterial.mainTexture.name.EndsWith("RoadBlock");
	}

	[Fact]
	public void MapUsePlaysToTheResults()
	{
		var game = Begin("Map use", 1, TrainingVariant.AlloCentric);
		var minimap = App.controller.minimapCamera;
		// A grid of size n has n*n room hitboxes and its round starts with n+3 coins, one of which
		// is lost on touching the target. For size 3 that is 9 rooms and 6 coins, leaving 5.
		foreach (var size in new[] { 3, 3, 4 })
		{
			Assert.True(Shown("GameHUD/MapUseText/MapUseTextA") && minimap.gameObject.activeSelf && minimap.rect.height == 0.5f);
			Assert.Equal(size * size, Object.FindObjectsOfType<Transform>().Count(t => t.name == "RoomHitbox"));
			Assert.Equal(size + 3, Coins);
			Run(game, "touch " + Room(IsTarget).name + "/RoomHitbox");
			Assert.Equal(size + 2, Coins);
			Run(game, "wait 4");
		}
		// The two 3-grid rounds write ",5,3," and the 4-grid round writes ",6,3,".
		Assert.Equal(new[] { ",5,3,", ",5,3,", ",6,3," }, Results().Select(l => l.Substring(l.IndexOf(",5,3,") >= 0 ? l.IndexOf(",5,3,") : l.IndexOf(",6,3,"), 5)));
		FinishBlock(game, new[] { 5, 5, 6 }, "<b>Tip 1:</b> Goed navigeren begint met een goede voorbereiding. Plan");
	}

	[Fact]
	public void MapUseModesFollowTheLevel()
	{
		TestScene.NewDataFolder();
		// A fourth progress value of 8 makes Map use levels 4 and 7 clickable.
		DirectoryHandler.UpDateBP("0,0,0,8,0,0");
		var game = new GameHost(Application.dataPath, new[] { TrainingVariant.AlloCentric });
		Run(game, "click Training", "click Map use", "click 4", "click Start", "wait 0.2");
		Assert.True(Shown("GameHUD/MapUseText/MapUseTextB") && !Shown("GameHUD/MapUseText/MapUseTextA"));
		// At level 4 the player's start icon is not carried along as a child of the player.
		Assert.Null(GameHost.Player.transform.Find("Start_Location")); // the player's start icon stays behind
		Run(game, "key Escape", "click PauseMenu/PauseMenuPanel/ContentPanel/Paused_toMenu");
		Run(game, "click Training", "click Map use", "click 7", "click Start", "wait 0.2");
		// Level 7 first shows the map full screen, then hides the minimap once its start button is
		// pressed.
		Assert.True(Shown("MinimapMenu") && App.controller.minimapCamera.rect.height == 1f);
		Run(game, "click MinimapMenu/MinimapPanel/StartButton");
		Assert.True(Shown("GameHUD") && !App.controller.minimapCamera.gameObject.activeSelf);
	}

	[Fact]
	public void MapUseRoomCostsOneCoinAndARoadBlockTwo()
	{
		var game = Begin("Map use", 1, TrainingVariant.AlloCentric);
		var roadBlock = Room(IsRoadBlock);
		// A road block costs two coins, from 6 to 4, and disables its own hitbox, so a second
		// touch is refused.
		Run(game, "touch " + roadBlock.name + "/RoomHitbox");
		Assert.Equal(4, Coins);
		Assert.Equal(roadBlock.name + "/RoomHitbox has no enabled collider", game.Execute("touch " + roadBlock.name + "/RoomHitbox"));
		// Any other room that is not the target and still has an enabled hitbox costs one coin.
		Run(game, "touch " + Room(r => !IsTarget(r) && !IsRoadBlock(r) && r.transform.Find("RoomHitbox").GetComponent<Collider>().enabled).name + "/RoomHitbox");
		Assert.Equal(3, Coins);
	}

	/// <summary>
	/// Visiting a bumper means touching it and then pressing Space.
	/// </summary>
	static void Visit(GameHost game, string bumper) { Run(game, "touch " + bumper, "key Space"); }

	[Fact]
	public void ConfigurationPlaysToTheResults()
	{
		var game = Begin("Configuration", 1);
		for (int round = 0; round < 3; round++)
		{
			// The map screen comes first in every round, without the goal text in its legend.
			Assert.True(Shown("MinimapMenu") && !Shown("MinimapMenu/Legend/GoalText"));
			Run(game, "click Start");
			Assert.Equal("Loop naar de 1e locatie en druk op spatie", Text("GameHUD/MiniInstructions/CorsiTxt"));
			Visit(game, "Bumper1");
			Assert.Equal("Loop naar de 2e locatie en druk op spatie", Text("GameHUD/MiniInstructions/CorsiTxt"));
			Visit(game, "Bumper2");
			Assert.Equal(2, Coins);
			Run(game, "wait 1");
			// One second after the last bumper, the between-rounds screen names the round just
			// completed.
			Assert.Equal("Ronde " + (round + 1) + " voltooid!", Text("BetweenGames/RondeText"));
			Run(game, "wait 3");
		}
		// Each line holds 2 coins, 2, and an environment string of nine characters drawn from 1, 2
		// and x.
		Assert.All(Results(), line => Assert.Matches("^AlloOrientationConfiguration,0,0,\\d,[0-9.]+,2,2,.*Environment = [12x]{9};", line));
		FinishBlock(game, new[] { 2, 2, 2 }, "<b>Tip 1:</b> Wanneer u een route aflegt");
	}

	[Fact]
	public void ConfigurationWrongPillarCostsACoin()
	{
		var game = Begin("Configuration", 1);
		Run(game, "click Start");
		Visit(game, "Bumper2");
		// The coins never drop below zero after wrong visits.
		Assert.Equal(0, Coins);
		Visit(game, "Bumper1");
		Visit(game, "BumperX");
		Assert.Equal(0, Coins);
		Visit(game, "Bumper1");
		Assert.Equal(0, Coins);
		// After the out-of-order visits the order counter stands at 1, and the correct Bumper2
		// that follows gives 1 coin and ends the round.
		Assert.Equal(1, Controller.CurrentOrder);
		Visit(game, "Bumper2");
		Assert.Equal(1, Coins);
		Assert.True(App.controller.BetweenRounds);
	}

	static float TargetDistance()
	{
		return Vector3.Distance(GameObject.Find("Target_Location").transform.position, GameHost.Player.transform.position);
	}

	/// <summary>
	/// Formats with the invariant culture so the walk command always gets a decimal point.
	/// </summary>
	static string Walk(float meters) { return "walk " + meters.ToString(System.Globalization.CultureInfo.InvariantCulture); }

	[Fact]
	public void DistalPlaysToTheResults()
	{
		var game = Begin("Distal", 1, TrainingVariant.AlloCentric);
		for (int round = 0; round < 3; round++)
		{
			Assert.True(Shown("MinimapMenu"));
			Assert.Equal(3, GameObject.FindGameObjectsWithTag("LocalLM").Length);
			Run(game, "click Start", "face Target_Location");
			Assert.True(Shown("GameHUD/DistanceBar"));
			var distance = TargetDistance();
			Run(game, Walk(distance / 2));
			// Halfway along the straight line, the distance bar reads about 0.87.
			Assert.InRange(GameObject.Find("Canvas/GameHUD/DistanceBar").GetComponent<Image>().fillAmount, 0.86f, 0.89f);
			// Stopping one meter short of the target still ends the round with both coins.
			Run(game, Walk(distance / 2 - 1));
			Assert.Equal(2, Coins);
			Run(game, "wait 4");
		}
		Assert.All(Results(), line => Assert.Matches("^AlloOrientationDistal,0,0,\\d,[0-9.]+,2,2,.*NrofLocalLMs= 3;.*MinimalPath = ", line));
		FinishBlock(game, new[] { 2, 2, 2 }, "<b>Tip 1:</b> Wanneer u in een onbekende omgeving komt");
	}

	[Fact]
	public void DistalPenaltiesAtTwiceAndFourTimesTheShortestPath()
	{
		var game = Begin("Distal", 1, TrainingVariant.AlloCentric);
		// Turned 180 degrees, the player walks directly away from the target, calling the shortest
		// distance d.
		Run(game, "click Start", "face Target_Location", "turn 180");
		var distance = TargetDistance();
		var marker = GameObject.Find("LocationShowIcon");
		// After 2d + 1 meters the walk passes twice the shortest path and one coin is lost, but
		// the marker has not moved yet.
		Run(game, Walk(2 * distance + 1));
		Assert.Equal(1, Coins);
		Assert.NotEqual(GameObject.Find("Target_Location").transform.position, marker.transform.position);
		// A further 2d makes 4d + 1, past four times the path: the second coin goes, and the
		// marker moves onto the target.
		Run(game, Walk(2 * distance));
		Assert.Equal(0, Coins);
		Assert.Equal(GameObject.Find("Target_Location").transform.position, marker.transform.position);
		Assert.True(Controller.PercentageOfPath <= 0);
		Run(game, "face Target_Location", Walk(TargetDistance() - 1), "wait 4");
		// the next round starts its distance from zero: walked straight, it keeps its 2 coins
		Run(game, "click Start", "face Target_Location");
		Run(game, Walk(TargetDistance() - 1));
		Assert.Equal(2, Coins);
	}

	[Fact]
	public void NextLevelUnlocksAtThreeQuartersOfTheCoinsAndLastsToTheNextStart()
	{
		var game = Begin("Configuration", 1);
		foreach (var wrong in new[] { true, false, false })
		{
			Run(game, "click Start");
			// The wrong bumper and the repeated Bumper1 in the first round leave it with 1 coin.
			if (wrong) Visit(game, "BumperX");
			Visit(game, "Bumper1");
			if (wrong) Visit(game, "Bumper1");
			Visit(game, "Bumper2");
			Run(game, "wait 4");
		}
		// 1 + 2 + 2 of 6 coins: 83 %
		FinishBlock(game, new[] { 1, 2, 2 }, "<b>Tip 1:</b>");
		// Configuration's progress value goes from 0 to 1.
		Assert.Equal("0,0,0,0,1,0", File.ReadAllText(DirectoryHandler.BlockProgressFile));

		// A new host on the same folder reads that progress back, opening level 2 only.
		game = new GameHost(Application.dataPath);
		Run(game, "click Training", "click Configuration");
		Assert.True(App.ui.LevelButtons[1].interactable && !App.ui.LevelButtons[2].interactable);
		Run(game, "click 2", "click Start", "wait 0.2");
		for (int round = 0; round < 3; round++)
		{
			Run(game, "click Start");
			// Level 2 has three bumpers; each round is played with Bumper3 pressed twice.
			Visit(game, "Bumper1"); Visit(game, "Bumper2"); Visit(game, "Bumper3");
			Visit(game, "Bumper3");
			Run(game, "wait 4");
		}
		// 2 + 2 + 2 of 9 coins: 67 %, the level stays
		Assert.Equal(",2,3,", Results().Last().Substring(Results().Last().IndexOf(",2,3,"), 5));
		Assert.Contains("Uw score wordt bepaald", Text("ResultMenu/ResultPanel/MotivatingTxt"));
		// Once the result animation is over, the level stays at 2 with a failure text and the loss
		// tune, and the progress file is unchanged.
		Run(game, "wait 20");
		Assert.Equal("2", Text("ResultMenu/ResultPanel/ResultGraph/CurrentLevel"));
		Assert.Contains(Text("ResultMenu/ResultPanel/MotivatingTxt"), FailureTexts);
		Assert.Contains(Object.FindObjectOfType<AudioSystem>().GetComponent<AudioSource>().played, c => c.name == "GameLoss");
		Assert.Equal("0,0,0,0,1,0", File.ReadAllText(DirectoryHandler.BlockProgressFile));
	}

	[Fact]
	public void PauseResumeAndBackToTheMenuAbortsAndLogs()
	{
		var game = Begin("Configuration", 1);
		Run(game, "click Start", "key Escape");
		// Pausing sets the time scale to 0, and resuming sets it back to 1.
		Assert.True(Shown("PauseMenu") && Time.timeScale == 0);
		Assert.Equal("Denk terug aan de plattegrond. Waar bent u nu?", Text("PauseMenu/Advice/Content/MenuTip1"));
		Run(game, "click Hervatten");
		Assert.True(Shown("GameHUD") && Time.timeScale == 1);
		Visit(game, "Bumper1");
		Run(game, "key Escape", "click Naar menu");
		Assert.True(Shown("StartMenu"));
		// Leaving for the menu unloads the training scene.
		Assert.False(UnityEngine.SceneManagement.SceneManager.GetSceneByName("Landmark_Corsi").IsValid());
		Run(game, "wait 2");
		// The aborted round is still written, with the one coin it had earned.
		Assert.Matches("^AlloOrientationConfiguration,0,0,0,[0-9.]+,1,2,", Results().Single());
		StartTraining(game, "Configuration", 1);
		Run(game, "click Start");
		Visit(game, "Bumper1");
		// A new start begins the round from zero coins, so one correct visit gives exactly 1.
		Assert.Equal(1, Coins);
	}

	[Fact]
	public void RestartPlaysTheRoundAgainAndAbortLeavesThePreview()
	{
		var game = Begin("Navigation", 1);
		Run(game, "wait 27", "touch Coin", "click Opnieuw");
		// Opnieuw logs round 0 a second time, resets the coins and shows the demo again.
		Assert.Equal(2, game.Log.Count(l => l == "Navigate EgoNavigation block 0 round 0"));
		Assert.Equal(0, Coins);
		Assert.True(Shown("DemoHUD"));
		Run(game, "click Stoppen");
		Assert.True(Shown("TrainingSelect"));
		Assert.Null(GameObject.Find("PreviewCamera"));
		// After Stoppen, 30 s of game time do not bring the round back, and two result lines
		// exist: one for the restart and one for the stop.
		Run(game, "wait 30");
		Assert.True(Shown("TrainingSelect"));
		Assert.Equal(2, Results().Length);
	}
}
