using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.UI;
using Elevator.Behaviours;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// the components that scenes hold, each on a GameObject, driven by frames and its messages as a scene drives it
public class ComponentTests
{
	/// <summary>
	/// Every object gets a RectTransform ahead of the asked components, as UI elements carry one.
	/// SetParent with false keeps the local position, so a localPosition set afterwards is relative
	/// to the parent.
	/// </summary>
	static GameObject New(string name, Transform parent, params System.Type[] components)
	{
		var go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	[Fact]
	public void TypedParticipantNameCreatesTheParticipantFileThatWriteLineAppendsTo()
	{
		var game = new GameHost(TestScene.NewDataFolder());
		Assert.Equal("", game.Execute("type StartMenu/ParticipantName Piet"));
		// The file name joins a fixed prefix with the typed name.
		var file = Path.Combine(Application.dataPath, "Output", "Bsc17Piet.txt");
		Assert.StartsWith("PPT\tDate\tTask\tRound\tBlock\tLevel\tTimetoEnd\t", File.ReadAllLines(file)[0]);
		// Logging stays off after typing a name; WriteLine still appends to the participant file.
		Assert.Equal(0, Log.allowedtoLog);
		CreateFile.WriteLine("Piet\t10-12\tNavigation");
		Assert.Equal("Piet\t10-12\tNavigation", File.ReadAllLines(file).Last());
		// Typing the same name again neither truncates the file nor writes a second header line.
		Assert.Equal("", game.Execute("type StartMenu/ParticipantName Piet"));
		Assert.Equal("Piet\t10-12\tNavigation", File.ReadAllLines(file).Last());
		Assert.Single(File.ReadAllLines(file), l => l.StartsWith("PPT\t"));
	}

	[Fact]
	public void UISystemShowsHintsMessagesPauseAndTheCoinFlyingToTheTotal()
	{
		UISystem ui = null;
		GameObject score = null;
		TestScene.Load(() =>
		{
			ui = new GameObject("UISystem").AddComponent<UISystem>();
			ui.inputInfo = New("InputInfo", null, typeof(Text));
			ui.message = New("Message", null, typeof(Text));
			ui.pauseObj = New("Pause", null);
			ui.score = score = New("Score", null);
			New("Total", score.transform, typeof(Text));
			New("Coin", score.transform, typeof(Text));
			New("Target", score.transform).transform.localPosition = new Vector3(100, 0, 0);
			New("Source", score.transform);
		});
		ui.UpdateInputInfoText(UISystem.TextType.LOCK_TEXT);
		Assert.Equal("Press Space Bar To Lock The Angle", ui.inputInfo.GetComponent<Text>().text);
		ui.DisplayMessage(UISystem.GAMEPLAY_MESSAGE.ADJUST_ORIENTATION);
		Assert.Equal("Adjust Orientation Towards The Target Perfectly!", ui.message.GetComponent<Text>().text);
		// The message hides five seconds after it is shown, which falls between frame 99 and frame
		// 101.
		GameHost.Frames(99);
		Assert.True(ui.message.activeSelf);
		GameHost.Frames(2);
		Assert.False(ui.message.activeSelf);
		ui.DisplayMessage(UISystem.GAMEPLAY_MESSAGE.MEASURING_AREA);
		GameHost.Frames(60);
		// A new message restarts the timer: 120 frames after the first message the text still
		// shows, only 60 after the last.
		ui.DisplayMessage(UISystem.GAMEPLAY_MESSAGE.MOVE_TEXT);
		GameHost.Frames(60);
		Assert.True(ui.message.activeSelf); // five seconds from the last message

		ui.PauseScreen();
		Assert.True(ui.IsPauseScreenON && ui.pauseObj.activeSelf);
		ui.ResumeButtonClicked();
		Assert.False(ui.IsPauseScreenON || ui.pauseObj.activeSelf);

		ui.UpdateCoinText(2, 7);
		// Children keep their creation order, so index 0 is Total and index 1 is Coin.
		var coin = score.transform.GetChild(1).gameObject;
		Assert.Equal("2+", coin.GetComponent<Text>().text);
		// After 5 frames the coin has moved toward Target at x = 100. By frame 11 it is hidden and
		// the total shows the second argument.
		GameHost.Frames(5);
		Assert.True(coin.activeSelf && coin.transform.localPosition.x > 0);
		GameHost.Frames(6);
		Assert.False(coin.activeSelf);
		Assert.Equal("Total Coins: 7", score.transform.GetChild(0).GetComponent<Text>().text);
	}

	static AudioSystem Audio()
	{
		var audio = new GameObject("AudioSystem", typeof(AudioSource)).AddComponent<AudioSystem>();
		// Each public AudioClip field gets a clip named after that field, so Played lists field
		// names.
		foreach (var f in typeof(AudioSystem).GetFields().Where(f => f.FieldType == typeof(AudioClip))) f.SetValue(audio, new AudioClip { name = f.Name });
		return audio;
	}
	static string[] Played(AudioSystem audio) { return audio.GetComponent<AudioSource>().played.Select(c => c.name).ToArray(); }

	[Fact]
	public void AudioSystemPlaysTheAskedTuneOnceAndStops()
	{
		AudioSystem audio = null;
		TestScene.Load(() => audio = Audio());
		// The played list opens with oneCoin before any tune is asked.
		GameHost.Frames(1);
		AudioSystem.PlayTune = "GameWin";
		GameHost.Frames(3);
		Assert.Equal(new[] { "oneCoin", "GameWin" }, Played(audio));
		Assert.True(audio.GetComponent<AudioSource>().isPlaying);
		// The word "stop" stops playback and does not name a clip.
		AudioSystem.PlayTune = "stop";
		GameHost.Frames(1);
		Assert.False(audio.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void ProgressBarsFillToTheScoreWithTunesAtTheSteps()
	{
		AudioSystem audio = null;
		ProgressBarRun bar = null;
		SingleProgressBarRun single = null;
		TestScene.Load(() =>
		{
			audio = Audio();
			bar = New("Bar", null, typeof(Image), typeof(ProgressBarRun)).GetComponent<ProgressBarRun>();
			bar.ProgressBarObject = bar.GetComponent<Image>();
			// A score of 50 fills the bar to 0.5; the range allows a small overshoot of the last
			// step.
			bar.display_Score = 50;
			single = New("Single", null, typeof(Image), typeof(SingleProgressBarRun)).GetComponent<SingleProgressBarRun>();
			single.ProgressBarObject = single.GetComponent<Image>();
			single.ProgressBarObject.fillAmount = 0;
			single.display_Score = 74;
		});
		// The flag is static and outlives other tests, so it is set here explicitly.
		SingleProgressBarRun.SingleProgressBarActive = false;
		GameHost.Frames(200);
		Assert.InRange(bar.ProgressBarObject.fillAmount, 0.5f, 0.503f);
		Assert.Equal(new[] { "oneCoin", "s1", "s2", "s3" }, Played(audio));
		// While the flag is off, the single bar does not move at all.
		Assert.Equal(0, single.ProgressBarObject.fillAmount);

		SingleProgressBarRun.SingleProgressBarActive = true;
		GameHost.Frames(300);
		Assert.InRange(single.ProgressBarObject.fillAmount, 0.74f, 0.743f);
		// The single bar's fill of 0.74 goes one step further than 0.5, so it adds s4.
		Assert.Equal(new[] { "oneCoin", "s1", "s2", "s3", "s1", "s2", "s3", "s4" }, Played(audio));
	}

	[Fact]
	public void MouseListenersFireUnlessThePointerIsOverUI()
	{
		EventSystem events = null;
		MouseListeners mouse = null;
		TestScene.Load(() =>
		{
			events = new GameObject("EventSystem", typeof(EventSystem)).GetComponent<EventSystem>();
			mouse = new GameObject("Clickable", typeof(Collider), typeof(MouseListeners)).GetComponent<MouseListeners>();
		});
		var fired = new List<string>();
		mouse.onClick.AddListener(() => fired.Add("click"));
		mouse.onMouseDown.AddListener(() => fired.Add("down"));
		mouse.onMouseUp.AddListener(() => fired.Add("up"));
		mouse.onDownEnter.AddListener(() => fired.Add("enter"));
		// Without a held button, OnMouseEnter fires nothing.
		foreach (var message in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton", "OnMouseEnter" }) mouse.gameObject.SendMessage(message);
		// With the left button held, entering fires onDownEnter.
		Input.mouseButtons[0] = true;
		mouse.gameObject.SendMessage("OnMouseEnter");
		Assert.Equal(new[] { "down", "up", "click", "enter" }, fired);

		// Over the UI, none of the four messages fires.
		events.pointerOverUI = true;
		foreach (var message in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton", "OnMouseEnter" }) mouse.gameObject.SendMessage(message);
		// With a touch module the UI check follows the touches: a touch over the UI blocks, and no
		// touch lets the click through.
		events.currentInputModule = events.gameObject.AddComponent<TouchInputModule>();
		Input.mouseButtons[0] = false;
		Input.touches = new[] { new Touch { fingerId = 3 } };
		mouse.gameObject.SendMessage("OnMouseUpAsButton");
		Assert.Equal(4, fired.Count);
		Input.touches = new Touch[0];
		mouse.gameObject.SendMessage("OnMouseUpAsButton");
		Assert.Equal("click", fired.Last());
		Input.touches = new[] { new Touch { fingerId = 3 } };
		events.pointerOverUI = false;
		// With a touch present and the pointer off the UI, enter fires although the mouse button
		// is up.
		mouse.gameObject.SendMessage("OnMouseEnter");
		Input.touches = new Touch[0];
		Assert.Equal("enter", fired.Last());
	}

	[Fact]
	public void OriUITextsFollowTheMeasuringState()
	{
		GameObject text = null, bar = null;
		TestScene.Load(() =>
		{
			text = New("OriText", null, typeof(Text));
			bar = New("OriTextBar", null, typeof(Image));
			new GameObject("OriUI", typeof(OriUI));
		});
		OriManager.gamestate = OriManager.OriState.Free;
		GameHost.Frames(1);
		Assert.Equal("Onthoud de locatie van de Ingang. Behoud uw richtingsgevoel", text.GetComponent<Text>().text);
		OriManager.gamestate = OriManager.OriState.InitiateMeasure;
		GameHost.Frames(1);
		Assert.Equal("Wijs naar de ingang en druk op SPATIE", text.GetComponent<Text>().text);
		OriManager.gamestate = OriManager.OriState.Measure2;
		GameHost.Frames(1);
		Assert.StartsWith("U kunt zich nu heroriënteren.", text.GetComponent<Text>().text);
		OriManager.gamestate = OriManager.OriState.FinishMeasure;
		GameHost.Frames(1);
		Assert.Equal("", text.GetComponent<Text>().text);
		Assert.False(bar.activeSelf);
		// The game state is static; it is reset so later tests start in Free.
		OriManager.gamestate = OriManager.OriState.Free;
	}

	[Fact]
	public void MenuSidebarSetsTheActiveAndDefaultButtonLooks()
	{
		TestScene.Load(() => { });
		var sidebar = new GameObject("MenuSidebar").AddComponent<MenuSidebar>();
		sidebar.BtnActiveImage = new Sprite { name = "active" };
		sidebar.BtnDefaultImage = new Sprite { name = "default" };
		sidebar.BtnActiveTextColor = new Color(1, 0.5f, 0);
		sidebar.BtnDefaultTextColor = Color.black;
		// Each button holds a child named "Text", which the sidebar finds to colour.
		foreach (var name in new[] { "Training", "Educatie", "Hulp" })
		{
			var button = New(name, sidebar.transform, typeof(Image));
			New("Text", button.transform, typeof(Text));
		}
		sidebar.TrainingMenu = sidebar.transform.GetChild(0).gameObject;
		sidebar.EducatieMenu = sidebar.transform.GetChild(1).gameObject;
		sidebar.HulpMenu = sidebar.transform.GetChild(2).gameObject;

		sidebar.SetButtonActive(sidebar.EducatieMenu);
		Assert.Equal("active", sidebar.EducatieMenu.GetComponent<Image>().sprite.name);
		Assert.Equal(new Color(1, 0.5f, 0), sidebar.EducatieMenu.transform.Find("Text").GetComponent<Text>().color);
		sidebar.ResetAllButtons();
		Assert.All(new[] { sidebar.TrainingMenu, sidebar.EducatieMenu, sidebar.HulpMenu }, b =>
			Assert.Equal(("default", Color.black), (b.GetComponent<Image>().sprite.name, b.transform.Find("Text").GetComponent<Text>().color)));
	}

	[Fact]
	public void SceneBehavioursRotateOrientDestroyAndReport()
	{
		var logs = TestScene.Logs();
		Rotator rotator = null;
		GameObject oriented = null, collider = null;
		TestScene.Load(() =>
		{
			rotator = new GameObject("Rotator").AddComponent<Rotator>();
			rotator.speed = 90;
			oriented = new GameObject("Oriented", typeof(RandomOrientationOnAwake));
			new GameObject("Placeholder", typeof(DestroyOnAwake));
			collider = new GameObject("Bumper", typeof(PlayerCollision));
		});
		// DestroyOnAwake removes its object before Load returns.
		Assert.Null(GameObject.Find("Placeholder"));
		Assert.Contains("Destroyed", logs);
		GameHost.Frames(20);
		// At speed 90, twenty frames turn the object 90 degrees about y.
		Assert.InRange(rotator.transform.eulerAngles.y, 89.9f, 90.1f);
		var euler = oriented.transform.rotation.eulerAngles;
		// The random orientation turns only about y: x and z stay zero while the rotation is not
		// the identity.
		Assert.True(euler.x < 0.01f && euler.z < 0.01f && oriented.transform.rotation.w != 1);

		var player = new GameObject("FPSController(Clone)", typeof(Collider));
		collider.SendMessage("OnCollisionEnter", new Collision { collider = new GameObject("Other", typeof(Collider)).GetComponent<Collider>() });
		// Only a collider on the object named FPSController(Clone) counts as a hit.
		Assert.DoesNotContain("bumper1hit", logs);
		collider.SendMessage("OnCollisionEnter", new Collision { collider = player.GetComponent<Collider>() });
		Assert.Contains("bumper1hit", logs);
	}

	[Fact]
	public void UIAdapterFindsInstantiatesClicksTriggersAndDims()
	{
		var logs = TestScene.Logs();
		TestScene.Load(() => { });
		var canvas = New("Canvas", null, typeof(Canvas));
		var page = New("Page", canvas.transform);
		New("Title", page.transform, typeof(Text));
		var button = New("Button", page.transform, typeof(Image), typeof(Button));
		New("Text", button.transform, typeof(Text));
		var prefab = Engine.Prefab("Item", typeof(RectTransform), typeof(Image));

		object clicked = null;
		var ui = new UIAdapter { transform = (RectTransform)canvas.transform, context = new UIContext { audioClick = sound => clicked = sound } };
		ui["Page/Title"].text.text = "Resultaten";
		Assert.Equal("Resultaten", page.transform.Find("Title").GetComponent<Text>().text);
		// A path that is not found gives a null transform and a log line instead of throwing.
		Assert.Null(ui["Page/Missing"].transform);
		Assert.Contains("UIAdapter cannot find element Page/Missing", logs);
		Assert.Equal(new[] { "Title", "Button" }, ui["Page"].children().Select(c => c.transform.name));
		Assert.Same(page.transform, ui["Page"].instantiate(prefab).transform.parent);

		int actions = 0;
		ui["Page/Button"].onClick(() => actions++, "select");
		// A second onClick replaces the first listener, so only the +10 runs, and the given sound
		// plays once.
		ui["Page/Button"].onClick(() => actions += 10, "select");
		button.GetComponent<Button>().onClick.Invoke();
		Assert.Equal((10, (object)"select"), (actions, clicked));
		clicked = null;
		// Without a sound name, the click plays nothing.
		ui["Page/Button"].onClick(() => actions++);
		button.GetComponent<Button>().onClick.Invoke();
		Assert.Equal((11, (object)null), (actions, clicked));

		var events = new List<string>();
		ui["Page/Button"].onEnter(() => events.Add("enter"));
		ui["Page/Button"].onDown(() => events.Add("down"));
		ui["Page/Button"].onUp(() => events.Add("up"));
		var trigger = button.GetComponent<EventTrigger>();
		trigger.OnPointerDown(null);
		trigger.OnPointerEnter(null);
		trigger.OnPointerExit(null);
		// Exit has no handler and up is not sent, so only down and enter appear, in the order they
		// were sent.
		Assert.Equal(new[] { "down", "enter" }, events);

		ui["Page/Button"].dimmed = true;
		// Dimming halves the alpha; undimming restores plain white.
		Assert.Equal(0.5f, button.GetComponent<Image>().color.a);
		ui["Page/Button"].dimmed = false;
		Assert.Equal(Color.white, button.GetComponent<Image>().color);
	}
}
