/*
 * Checks the menus of a game started without a data server: the start menu and its version text,
 * the sidebar pages and their back buttons, the training list for each variant, the states of the
 * level buttons from stored block progress, starting a chosen block, logout and quit. Each test
 * starts a GameHost on a new data folder, and the variants passed in choose which trainings are
 * listed.
 */
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

public class MenuTests
{
	/// <summary>
	/// With no variants the host shows the default list of Configuration, Navigation and
	/// Orientation.
	/// </summary>
	static GameHost Start(TrainingVariant[] variants = null) { return new GameHost(TestScene.NewDataFolder(), variants); }

	[Fact]
	public void StartUpShowsTheStartMenuWithTheAppVersion()
	{
		var game = Start();
		Assert.Contains("StartMenu/AppVersion: Navigatietraining v1.0", game.Execute("screen"));
		Assert.False(Shown("LoginMenu"));
	}

	[Fact]
	public void SidebarOpensItsPagesAndTheirBackButtonsReturn()
	{
		var game = Start();
		// Execute returns an empty string when a command succeeds and a message when it does not,
		// as the locked-button test shows.
		Assert.Equal("", game.Execute("click Educatie"));
		Assert.True(Shown("EducatieMenu") && !Shown("StartMenu"));
		game.Execute("click EducatieMenu/Education_Panel/MenuPanelTitle/BackButton");
		Assert.True(Shown("StartMenu"));
		game.Execute("click Hulp");
		Assert.True(Shown("HulpMenu"));
		game.Execute("click HulpMenu/Hulp_Panel/MenuPanelTitle/BackButton");
		Assert.True(Shown("StartMenu"));
		game.Execute("click Training");
		Assert.True(Shown("TrainingSelect") && Shown("BaseMenu"));
	}

	[Fact]
	public void TrainingListShowsTheTrainingsOfTheUsersVariants()
	{
		var game = Start();
		game.Execute("click Training");
		Assert.Equal(new[] { "Configuration", "Navigation", "Orientation" }, TrainingList());

		game = Start(new[] { TrainingVariant.AlloCentric });
		game.Execute("click Training");
		Assert.Equal(new[] { "Distal", "Configuration", "Map use" }, TrainingList());
	}

	[Fact]
	public void LevelButtonsAreOpenCurrentOrLockedByProgressAndALockedOneDoesNotStart()
	{
		TestScene.NewDataFolder();
		// The progress is written before the host starts so that it is read at start-up; in these
		// tests the fifth value belongs to Configuration.
		DirectoryHandler.UpDateBP("0,0,0,0,2,0");
		var game = new GameHost(Application.dataPath);
		game.Execute("click Training");
		game.Execute("click Configuration");
		var levels = App.ui.LevelButtons;
		// With progress 2, level 2 is open and dimmed to alpha .65, level 3 is the current level
		// at full alpha, and level 4 is locked and white.
		Assert.True(levels[1].interactable && levels[1].GetComponent<Image>().color.a == .65f);
		Assert.True(levels[2].interactable && levels[2].GetComponent<Image>().color.a == 1f);
		Assert.True(!levels[3].interactable && levels[3].GetComponent<Image>().color == Color.white);

		// The host refuses a click on a locked button, and no session is created.
		Assert.Equal("button 4 is not interactable", game.Execute("click 4"));
		Assert.True(Shown("Training_Difficulty") && !Shown("TaskInstructionsMenu"));
		Assert.Null(App.model.currentSession);
	}

	[Fact]
	public void StartButtonStartsTheChosenTrainingAtTheChosenBlock()
	{
		TestScene.NewDataFolder();
		DirectoryHandler.UpDateBP("0,0,0,0,2,0");
		var game = new GameHost(Application.dataPath);
		foreach (var command in new[] { "click Training", "click Configuration", "click 3" }) game.Execute(command);
		Assert.Contains("Bestudeer de plattegrond goed", game.Execute("screen"));
		game.Execute("click Start");
		game.Execute("wait 0.2");
		// Level 3 starts block index 2, counting from zero.
		Assert.Equal(2, App.model.currentSession.blockIndex);
		Assert.Contains("Navigate AlloOrientationConfiguration block 2 round 0", game.Log);
		Assert.True(UnityEngine.SceneManagement.SceneManager.GetSceneByName("Landmark_Corsi").isLoaded);
	}

	[Fact]
	public void LogoutShowsTheLoginPage()
	{
		var game = Start();
		game.Execute("click Uitloggen");
		Assert.True(Shown("LoginMenu") && !Shown("StartMenu"));
	}

	[Fact]
	public void AfsluitenEndsTheHost()
	{
		var game = Start();
		Assert.False(game.Quit);
		// The Afsluiten button sets Quit on the host and does not close the process.
		game.Execute("click Afsluiten");
		Assert.True(game.Quit);
	}
}
