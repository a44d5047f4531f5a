// Host (plays Unity's part, not the game's code): starts the game on the Unity stand-in, runs its frames at a fixed
// frame time and carries out the typed commands (clicks, typing, keys, walking and turning, touching, finding, the screen).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

namespace Host
{
	/// <summary>
	/// One instance is one start of the game. Execute is the entry point for commands, and the
	/// command helpers find what they act on by name in the current scene, not through fields of
	/// the instance.
	/// </summary>
	public class GameHost
	{
		/// <summary>
		/// This is the host whose Log receives Debug messages. Each constructor overwrites it, so
		/// only the most recently constructed host collects output.
		/// </summary>
		static GameHost current;
		public readonly List<string> Log = new List<string>();

		static GameHost()
		{
			// The static constructor subscribes once per process, and the handler reads current at
			// call time. Messages logged while no host exists are dropped.
			Application.logMessageReceived += (message, stack, type) => { if (current != null) current.Log.Add(message); };
		}

		/// <summary>A new start of the game: the main scene loaded, its Awake and Start run.</summary>
		public GameHost(string dataFolder, TrainingVariant[] variants = null, string serverUrl = null)
		{
			// The order matters here. Engine and the game's static fields are reset, and the
			// variants and application values are set, before the scenes are registered and the
			// main scene loads. Static state from an earlier host in the same process would
			// otherwise carry over.
			current = this;
			Engine.Reset();
			App.service = null; App.ui = null; App.controller = null;
			App.model = new Model();
			ResultsUI.isReset = true;
			Controller.CurrentOrder = 0;
			// If no variants are given, only NoLandMark is used.
			MockDataService.TRAINING_VARIANTS = variants ?? new[] { TrainingVariant.NoLandMark };
			Application.productName = "Navigatietraining";
			Application.version = "1.0";
			// The data folder is made absolute, so Application.dataPath does not depend on the
			// current directory.
			Application.dataPath = System.IO.Path.GetFullPath(dataFolder);
			Engine.RegisterScene(MainScene.Name, () => MainScene.Build(serverUrl));
			TrainingScenes.Register();
			Engine.LoadMainScene(MainScene.Name);
			// Two frames are stepped before the constructor returns, so the first command sees the
			// scene after those updates.
			Frames(2);
		}

		public bool Quit { get { return Application.isQuitting; } }

		public static void Frames(int count) { while (count-- > 0) Engine.Step(); }
		/// <summary>
		/// The frame count is the ceiling of seconds divided by the frame time, minus a small
		/// tolerance, with a minimum of one. With a frame time of 0.02, a wait of 0.1 gives 5
		/// frames; the 1e-4 keeps float error like 5.0000001 from becoming 6. A wait of 0 or less
		/// still steps one frame.
		/// </summary>
		public static void Wait(float seconds) { Frames(Mathf.Max(1, (int)Math.Ceiling(seconds / Engine.frameTime - 1e-4))); }

		static Transform Canvas { get { return GameObject.Find("Canvas").transform; } }

		/// <summary>
		/// Instances get "(Clone)" appended to the prefab name, here the FPSController prefab that
		/// MainScene builds.
		/// </summary>
		public static GameObject Player { get { return GameObject.Find("FPSController(Clone)"); } }

		// by its path under the Canvas, as GameObject.Find finds it, or the visible button whose text is the label
		static GameObject FindTarget(string what)
		{
			// Lookups are tried in order: first a path under Canvas, then a global name, then a
			// button label. When several buttons share a label, LastOrDefault returns the last one
			// in hierarchy order.
			var underCanvas = Canvas.Find(what);
			if (underCanvas != null) return underCanvas.gameObject;
			var found = GameObject.Find(what);
			if (found != null) return found;
			return Canvas.GetComponentsInChildren<Button>()
				.Where(b => b.GetComponentInChildren<Text>() != null && b.GetComponentInChildren<Text>().text == what)
				.Select(b => b.gameObject).LastOrDefault();
		}

		static string PathOf(Transform t)
		{
			// Recurses up to the root, giving for example "Canvas/StartMenu/AppVersion".
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}

		/// <summary>Carries out one command line; returns what it prints besides the Debug output.</summary>
		public string Execute(string line)
		{
			// Splitting with a limit of 2 keeps the spaces inside the argument, so "type SomeField
			// two words" passes "SomeField two words" on whole. A blank line yields no parts and
			// prints nothing.
			var parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return "";
			var arg = parts.Length > 1 ? parts[1].Trim() : "";
			// Only FormatException is caught, which Number raises for text that is not an
			// invariant-culture float. Any other exception leaves Execute.
			try
			{
				switch (parts[0].ToLowerInvariant())
				{
					case "click": return Click(arg);
					case "type": return Type(arg);
					case "key":
						KeyCode key;
						// Key names are matched case-insensitively against KeyCode, so "key
						// escape" works. The press is followed by one frame.
						if (!Enum.TryParse(arg, true, out key)) return "unknown key " + arg;
						Input.PressKey(key);
						Frames(1);
						return "";
					case "wait": Wait(Number(arg)); return "";
					case "walk": return Walk(Number(arg));
					case "turn": return Turn(Number(arg));
					case "face": return Face(arg);
					case "touch": return Touch(arg);
					case "find": return Find(arg);
					case "screen": return Screen();
					case "quit": Application.Quit(); return "";
					default: return "unknown command " + parts[0];
				}
			}
			catch (FormatException) { return "not a number: " + arg; }
		}

		/// <summary>
		/// The invariant culture always reads "1.5" with a point, whatever the system locale.
		/// </summary>
		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static string Click(string what)
		{
			var target = FindTarget(what);
			var button = target == null ? null : target.GetComponent<Button>();
			// Checks run in order: no Button, inactive, not interactable. Each produces its own
			// message and no frame is stepped.
			if (button == null) return "no button " + what;
			if (!button.isActiveAndEnabled) return "button " + what + " is not active";
			if (!button.interactable) return "button " + what + " is not interactable";
			// Null event data is passed. An exception from a click listener goes to
			// Debug.LogException, and so into Log, and the frame still runs.
			try { button.OnPointerClick(null); }
			catch (Exception e) { Debug.LogException(e); }
			Frames(1);
			return "";
		}

		static string Type(string arg)
		{
			// The first word names the field, so its path cannot contain spaces. The rest is the
			// text, or empty if there is none.
			var parts = arg.Split(new[] { ' ' }, 2);
			var target = FindTarget(parts[0]);
			var field = target == null ? null : target.GetComponent<InputField>();
			if (field == null || !field.isActiveAndEnabled) return "no input field " + parts[0];
			field.text = parts.Length > 1 ? parts[1] : "";
			// After the text is set, onEndEdit is invoked with it, as when a user finishes
			// editing.
			try { field.onEndEdit.Invoke(field.text); }
			catch (Exception e) { Debug.LogException(e); }
			Frames(1);
			return "";
		}

		static FirstPersonController Controls()
		{
			var player = Player;
			return player == null ? null : player.GetComponent<FirstPersonController>();
		}

		// forward (or back) through FirstPersonController's Vertical axis, frame by frame
		static string Walk(float meters)
		{
			var fps = Controls();
			if (fps == null) return "no player";
			// step is the distance covered per frame at walk speed. Each frame sets the axis to
			// the fraction of a step still wanted. With speed 5 and a frame time of 0.02, step is
			// 0.1; "walk 0.25" runs frames at axis 1, 1 and 0.5, then one frame at 0. A negative
			// distance uses a negative axis.
			var step = fps.m_WalkSpeed * Engine.frameTime;
			var left = Math.Abs(meters);
			// The tolerance stops float leftovers from adding a frame. A distance of 0 steps only
			// the final frame at axis 0.
			while (left > 1e-4f)
			{
				var part = Math.Min(step, left);
				Input.SetAxis("Vertical", Math.Sign(meters) * part / step);
				Frames(1);
				left -= part;
			}
			Input.SetAxis("Vertical", 0);
			Frames(1);
			return "";
		}

		static string Turn(float degrees)
		{
			if (Controls() == null) return "no player";
			// The turn input is held for exactly one frame and then cleared with a second frame,
			// so it is not applied again.
			Input.SetAxis("Mouse X", degrees);
			Frames(1);
			Input.SetAxis("Mouse X", 0);
			Frames(1);
			return "";
		}

		static string Face(string name)
		{
			var player = Player;
			var target = GameObject.Find(name);
			if (player == null) return "no player";
			if (target == null) return "nothing named " + name;
			var to = target.transform.position - player.transform.position;
			var forward = player.transform.forward;
			// Yaw is measured from +z toward +x, hence Atan2(x, z). Repeat wraps the difference to
			// the range −180 to 180 for the shorter turn. With the target at 170° and forward at
			// −170°, 340 becomes −20.
			var angle = (float)(Math.Atan2(to.x, to.z) - Math.Atan2(forward.x, forward.z)) * 180f / (float)Math.PI;
			return Turn(Mathf.Repeat(angle + 180, 360) - 180);
		}

		// the host's physics part: the player meets the object's collider, sent as OnTriggerEnter to both
		static string Touch(string name)
		{
			var player = Player;
			var target = GameObject.Find(name);
			if (player == null) return "no player";
			if (target == null) return "nothing named " + name;
			var collider = target.GetComponent<Collider>();
			// A disabled collider is refused the same way as a missing one.
			if (collider == null || !collider.enabled) return name + " has no enabled collider";
			// Each side receives the other's collider, as in a trigger contact. One frame follows
			// so the reactions run.
			player.SendMessage("OnTriggerEnter", collider);
			target.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
			Frames(1);
			return "";
		}

		static string Find(string name)
		{
			var player = Player;
			var sb = new StringBuilder();
			// Tag matches and name matches are joined, and Distinct lists an object that matches
			// both only once.
			foreach (var go in GameObject.FindGameObjectsWithTag(name).Concat(UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject)).Distinct())
			{
				sb.AppendFormat("{0} at {1}", PathOf(go.transform), go.transform.position);
				// The distance is printed with one decimal in the invariant culture.
				if (player != null) sb.AppendFormat(CultureInfo.InvariantCulture, ", {0:F1} m from the player", Vector3.Distance(go.transform.position, player.transform.position));
				sb.AppendLine();
			}
			return sb.Length == 0 ? "nothing named " + name : sb.ToString().TrimEnd();
		}

		// the visible texts under the Canvas, path by path
		static string Screen()
		{
			var sb = new StringBuilder();
			// Texts under every Canvas are included, also those a training scene builds. Line
			// breaks are shown as " | ", and a text whose parent button is not interactable is
			// marked "(locked)".
			foreach (var text in UnityEngine.Object.FindObjectsOfType<Canvas>().SelectMany(c => c.GetComponentsInChildren<Text>()))
			{
				var button = text.transform.parent == null ? null : text.transform.parent.GetComponent<Button>();
				sb.AppendFormat("{0}: {1}{2}", PathOf(text.transform).Replace("Canvas/", ""), text.text.Replace("\n", " | "),
					button != null && !button.interactable ? " (locked)" : "").AppendLine();
			}
			// Input fields are read only under the main Canvas and shown in brackets. Their paths
			// always start with "Canvas/", which is cut off.
			foreach (var field in Canvas.GetComponentsInChildren<InputField>())
				sb.AppendFormat("{0}: [{1}]", PathOf(field.transform).Substring("Canvas/".Length), field.text).AppendLine();
			return sb.ToString().TrimEnd();
		}
	}
}
