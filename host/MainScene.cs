// Host (plays Unity's part, not the game's code): builds the main scene's objects as Unity would load the scene.
// Engine scenes are not written: only the objects and names that the scripts read, with blank placeholders for art.
using System;
using System.Linq;
using Common.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

namespace Host
{
	/// <summary>
	/// GameHost registers Build as the main scene's builder and passes it the server URL.
	/// </summary>
	public static class MainScene
	{
		public const string Name = "MainScene";

		// an object under parent at the path, with the missing objects on the way (UI objects have a RectTransform)
		public static GameObject At(Transform parent, string path, params Type[] components)
		{
			// Each path segment is looked up under the current parent with Transform.Find and
			// reused if present. Missing segments are created with a RectTransform. The extra
			// components are added only when the final object is newly created, so a second call
			// on an existing path adds nothing.
			var parts = path.Split('/');
			GameObject go = null;
			for (int i = 0; i < parts.Length; i++)
			{
				// With a null parent nothing is looked up, so each segment becomes a new root
				// object.
				var existing = parent == null ? null : parent.Find(parts[i]);
				if (existing != null) go = existing.gameObject;
				else
				{
					// SetParent with false keeps the local values, not the world position.
					go = new GameObject(parts[i], i == parts.Length - 1 ? new[] { typeof(RectTransform) }.Concat(components).ToArray() : new[] { typeof(RectTransform) });
					if (parent != null) go.transform.SetParent(parent, false);
				}
				parent = go.transform;
			}
			return go;
		}

		public static Text Text(Transform parent, string path, string text = "")
		{
			var t = At(parent, path, typeof(Text)).GetComponent<Text>();
			t.text = text;
			return t;
		}

		public static Button Button(Transform parent, string path, string label)
		{
			var b = At(parent, path, typeof(Image), typeof(Button));
			// The label sits in a child named "Text", which is where FindTarget and Screen read
			// button labels.
			Text(b.transform, "Text", label);
			return b.GetComponent<Button>();
		}

		static Image Image(Transform parent, string path) { return At(parent, path, typeof(Image)).GetComponent<Image>(); }

		// blank placeholders for every Sprite and AudioClip field left empty
		static void Placeholders(object component)
		{
			// GetFields without flags returns public fields. Only Sprite and AudioClip fields that
			// are still null get a blank object named after the field; fields already set are
			// kept.
			foreach (var f in component.GetType().GetFields())
			{
				if (f.GetValue(component) != null) continue;
				if (f.FieldType == typeof(Sprite)) f.SetValue(component, new Sprite { name = f.Name });
				if (f.FieldType == typeof(AudioClip)) f.SetValue(component, new AudioClip { name = f.Name });
			}
		}

		public static void Build(string serverUrl)
		{
			// The root must be named "Canvas", because GameHost finds it by that name.
			var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;

			// menus
			var baseMenu = At(canvas, "BaseMenu");
			var sidebar = At(baseMenu.transform, "MenuSidebar", typeof(MenuSidebar)).GetComponent<MenuSidebar>();
			sidebar.TrainingMenu = Button(sidebar.transform, "Training", "Training").gameObject;
			sidebar.EducatieMenu = Button(sidebar.transform, "Educatie", "Educatie").gameObject;
			sidebar.HulpMenu = Button(sidebar.transform, "Hulp", "Hulp").gameObject;
			sidebar.BtnDefaultTextColor = Color.black;
			sidebar.BtnActiveTextColor = new Color(0.77f, 0.56f, 0f);
			// This runs after the explicit assignments, so only the sidebar's remaining empty
			// Sprite and AudioClip fields are filled.
			Placeholders(sidebar);
			Button(baseMenu.transform, "MainMenuTitle/Afsluiten", "Afsluiten");

			Text(canvas, "StartMenu/AppVersion");
			Button(canvas, "StartMenu/Button_Logout", "Uitloggen");
			At(canvas, "StartMenu/ParticipantName", typeof(InputField), typeof(GetPPname));
			At(canvas, "TrainingSelect/TrainingButtons");
			Button(canvas, "Training_Difficulty/Training_DifficultyPanel/MenuPanelTitle/BackButton", "Terug");
			// Nine buttons, Level1 to Level9, labelled 1 to 9. The array is also handed to
			// AppUI.LevelButtons below.
			var levelButtons = new Button[9];
			for (int i = 0; i < 9; i++)
				levelButtons[i] = Button(canvas, "Training_Difficulty/Training_DifficultyPanel/Levels/Level" + (i + 1), (i + 1).ToString());
			// This prefix is shared by the instruction panel's objects. Each of the three
			// sub-panels gets a text and an image.
			var instructions = "TaskInstructionsMenu/Instruction_MainPanel/";
			Button(canvas, instructions + "MenuPanelTitle/BackButton", "Terug");
			Button(canvas, instructions + "StartButton", "Start");
			Text(canvas, instructions + "Instructions_Goals/Instruction_Dynamic_Goal/Text");
			for (int i = 1; i <= 3; i++)
			{
				Text(canvas, instructions + "Instructions_SubPanels/InstructionPanel" + i + "/Instruct" + i + "/Instruct_Text" + i);
				Image(canvas, instructions + "Instructions_SubPanels/InstructionPanel" + i + "/Image" + i + "/Instruct_Image" + i);
			}
			Button(canvas, "EducatieMenu/Education_Panel/MenuPanelTitle/BackButton", "Terug");
			Button(canvas, "HulpMenu/Hulp_Panel/MenuPanelTitle/BackButton", "Terug");
			Button(canvas, "PauseMenu/PauseMenuPanel/ContentPanel/Paused_Resume", "Hervatten");
			Button(canvas, "PauseMenu/PauseMenuPanel/ContentPanel/Paused_toMenu", "Naar menu");
			for (int i = 1; i <= 3; i++) Text(canvas, "PauseMenu/Advice/Content/MenuTip" + i);
			Button(canvas, "PostTrainingTips/Button", "Verder");
			for (int i = 1; i <= 5; i++) Text(canvas, "PostTrainingTips/TipsPanel/InsertTip" + i);
			Button(canvas, "DemoHUD/AbortButton", "Stoppen");
			Text(canvas, "DemoHUD/LM_uitleg");
			Text(canvas, "DemoHUD/noLM_uitleg");
			Text(canvas, "BetweenGames/RondeText");
			At(canvas, "LoginMenu/LoginPanel/UsernameInputField", typeof(InputField));
			At(canvas, "LoginMenu/LoginPanel/PasswordInputField", typeof(InputField));
			Button(canvas, "LoginMenu/LoginPanel/LoginButton", "Inloggen");
			Text(canvas, "ErrorPanel/Panel/Message");
			Button(canvas, "ErrorPanel/Panel/CloseButton", "Sluiten");

			// results
			var results = At(canvas, "ResultMenu", typeof(ResultsUI)).GetComponent<ResultsUI>();
			Button(canvas, "ResultMenu/Button", "Verder");
			Text(canvas, "ResultMenu/ResultPanel/Title");
			Text(canvas, "ResultMenu/ResultPanel/Message");
			results.CurrentLevel = Text(canvas, "ResultMenu/ResultPanel/ResultGraph/CurrentLevel").gameObject;
			results.ResultBar = Image(canvas, "ResultMenu/ResultPanel/ResultGraph/ResultBar");
			// The result bar starts empty.
			results.ResultBar.fillAmount = 0;
			results.Godrays = Image(canvas, "ResultMenu/ResultPanel/ResultGraph/Godrays");
			results.MotivatingTxt = Text(canvas, "ResultMenu/ResultPanel/MotivatingTxt").gameObject;

			// map and game HUD
			Image(canvas, "MinimapMenu/Legend/StartIcon");
			Text(canvas, "MinimapMenu/Legend/StartText");
			Image(canvas, "MinimapMenu/Legend/GoalIcon");
			Text(canvas, "MinimapMenu/Legend/GoalText");
			Button(canvas, "MinimapMenu/MinimapPanel/StartButton", "Start");
			Text(canvas, "GameHUD/CoinsLabel");
			Text(canvas, "GameHUD/ProgressLabel");
			Image(canvas, "GameHUD/DistanceBar");
			Text(canvas, "GameHUD/GameTipsBackground/GameTipsText");
			Text(canvas, "GameHUD/MapUseText/MapUseTextA");
			Text(canvas, "GameHUD/MapUseText/MapUseTextB");
			Text(canvas, "GameHUD/MiniInstructions/CorsiTxt");
			Button(canvas, "GameHUD/RestartButton", "Opnieuw");

			// prefabs
			var trainingButton = Engine.Prefab("TrainingButton", typeof(RectTransform), typeof(Image), typeof(Button));
			Text(trainingButton.transform, "Text");
			var pointDown = Engine.Prefab("PointDown", typeof(RectTransform));
			foreach (var n in new[] { "PointDown_L", "PointDown_R", "PointDown_M" }) At(pointDown.transform, n, typeof(Animator));
			var pointUp = Engine.Prefab("PointUp", typeof(RectTransform));
			At(pointUp.transform, "Point_Up_image", typeof(Animator));
			var twoPointUp = Engine.Prefab("TwoPointUp", typeof(RectTransform));
			At(twoPointUp.transform, "2Point_Up_image", typeof(Animator));

			// The player prefab carries the DistCalc distance counter and a Collider, which the
			// touch command sends to the touched object.
			var player = Engine.Prefab("FPSController", typeof(FirstPersonController), typeof(DistCalc), typeof(Collider));
			// The camera is a child, so it moves and turns with the player.
			new GameObject("FirstPersonCharacter", typeof(Camera)).transform.SetParent(player.transform, false);

			// scripts
			var minimapCamera = new GameObject("MinimapCamera", typeof(Camera)).GetComponent<Camera>();
			// The camera sits 100 m above the origin. Pitching 90° about x points its forward axis
			// straight down. It starts inactive.
			minimapCamera.transform.position = new Vector3(0, 100, 0);
			minimapCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
			minimapCamera.gameObject.SetActive(false);

			// Controller gets the player prefab, the minimap camera and the Canvas.
			var controller = new GameObject("Controller", typeof(Controller)).GetComponent<Controller>();
			controller.playerPrefab = player;
			controller.minimapCamera = minimapCamera;
			controller.Canvas = canvas.gameObject;

			var appUI = new GameObject("AppUI", typeof(AppUI)).GetComponent<AppUI>();
			appUI.UI_Canvas = canvas.GetComponent<Canvas>();
			appUI.BaseMenu = baseMenu;
			appUI.MenuSidebar = sidebar;
			appUI.TrainingButton_prefab = trainingButton;
			appUI.PointDown_prefab = pointDown;
			appUI.PointUp_prefab = pointUp;
			appUI.TwoPointUp_prefab = twoPointUp;
			appUI.LevelButtons = levelButtons;
			// Placeholders runs last so the prefab and menu fields set above are kept.
			Placeholders(appUI);

			var audio = new GameObject("AudioSystem", typeof(AudioSource), typeof(AudioSystem)).GetComponent<AudioSystem>();
			Placeholders(audio);

			new GameObject("DirectoryHandler", typeof(DirectoryHandler));
			new GameObject("CreateFile", typeof(CreateFile));
			new GameObject("EventSystem", typeof(EventSystem));

			// Both services share the Analytics component on the same object. Without a URL the
			// MockDataService is added; with one, DataService gets the URL as its urlFormat.
			var service = new GameObject("DataService", typeof(Analytics));
			if (serverUrl == null)
				service.AddComponent<MockDataService>().analytics = service.GetComponent<Analytics>();
			else
			{
				var data = service.AddComponent<DataService>();
				data.urlFormat = serverUrl;
				data.analytics = service.GetComponent<Analytics>();
			}
		}
	}
}
