// Host (plays Unity's part, not the game's code): the training scenes' builders. Engine scenes are not written:
// only the objects, names, tags and components that Controller, OriManager and OriUI read, placed so that the
// code's own geometry works (corridor pieces 4 m long, exits at their "Attach" points), no art.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class TrainingScenes
	{
		/// <summary>
		/// Position and yaw are local to the parent, and the only rotation is about y. With no
		/// parent the object is a root.
		/// </summary>
		static GameObject Obj(string name, Transform parent, Vector3 position, float yaw = 0, params Type[] components)
		{
			var go = new GameObject(name, components);
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = position;
			go.transform.localRotation = Quaternion.Euler(0, yaw, 0);
			return go;
		}

		/// <summary>
		/// The collider is made a trigger, and the tag defaults to "Untagged".
		/// </summary>
		static GameObject Trigger(string name, Transform parent, Vector3 position, string tag = "Untagged")
		{
			var go = Obj(name, parent, position, 0, typeof(Collider));
			go.GetComponent<Collider>().isTrigger = true;
			go.tag = tag;
			return go;
		}

		/// <summary>
		/// Each painted object gets its own Material, named after the object.
		/// </summary>
		static GameObject Painted(string name, Transform parent, Vector3 position, string tag = "Untagged")
		{
			var go = Obj(name, parent, position, 0, typeof(Renderer));
			go.GetComponent<Renderer>().sharedMaterial = new Material { name = name };
			go.tag = tag;
			return go;
		}

		static GameObject Prefab(string name, string tag = "Untagged")
		{
			var go = Engine.Prefab(name);
			go.tag = tag;
			return go;
		}

		/// <summary>
		/// Every training scene adds its own "Main Camera".
		/// </summary>
		static void Camera() { new GameObject("Main Camera", typeof(Camera)); }

		public static void Register()
		{
			Engine.RegisterScene("Egocentic_DecisionPoint", DecisionPoint);
			Engine.RegisterScene("Egocentric_Orientation_Loadout", Orientation);
			Engine.RegisterScene("Landmark_Corsi", Corsi);
			// The three Distal scenes differ only in arena radius: 18, 19 and 20 m.
			Engine.RegisterScene("Allocentric_Distal_s", () => Distal(18));
			Engine.RegisterScene("Allocentric_Distal_m", () => Distal(19));
			Engine.RegisterScene("Allocentric_Distal_l", () => Distal(20));
			for (int n = 3; n <= 6; n++)
			{
				// The copy matters because a C# for loop shares one variable across iterations.
				// Capturing n would make every map-use scene build 7×7 rooms, the value n has
				// after the loop.
				int size = n;
				Engine.RegisterScene("Allocentric-Mapuse-" + n + "x" + n, () => MapUse(size));
			}
		}

		// Navigation and Landmarks: the route is composed from these pieces; junction exits Attach1 left, Attach2 right
		static void DecisionPoint()
		{
			Camera();
			var decisions = new GameObject("EgoDecisions", typeof(EgoDecisions)).GetComponent<EgoDecisions>();

			var start = Prefab("Start", "EgoSeq");
			// Waypoints are at an eye height of 1.6 m. The start piece's exit is 2 m ahead.
			Obj("Waypoint", start.transform, new Vector3(0, 1.6f, 0));
			Obj("Start_Location", start.transform, new Vector3(0, 0, 0));
			Obj("Attach1", start.transform, new Vector3(0, 0, 2));
			decisions.startPrefab = start;

			var straight = Prefab("Straight", "EgoSeq");
			Obj("Waypoint", straight.transform, new Vector3(0, 1.6f, 2));
			// A straight piece is 4 m long, with its coin trigger halfway at 2 m.
			Trigger("Coin", straight.transform, new Vector3(0, 0, 2));
			Obj("Attach1", straight.transform, new Vector3(0, 0, 4));
			decisions.straightPrefab = straight;

			var junction = Prefab("Junction", "EgoSeq");
			Obj("Waypoint", junction.transform, new Vector3(0, 1.6f, 2));
			Painted("Landmark", junction.transform, new Vector3(0, 2, 4));
			// The exits sit 2 m to each side of the centre and are turned −90° and +90°, so a
			// piece attached there continues to the left or to the right.
			Obj("Attach1", junction.transform, new Vector3(-2, 0, 2), -90);
			Obj("Attach2", junction.transform, new Vector3(2, 0, 2), 90);
			decisions.junctionPrefab = junction;

			var deadEnd = Prefab("DeadEnd", "EgoSeq");
			foreach (var wall in new[] { "Floor", "WallLeft", "WallRight", "WallEnd", "Ceiling" }) Painted(wall, deadEnd.transform, Vector3.zero);
			// The trigger 1 m into the dead end is tagged "WrongWay".
			Trigger("WrongWay", deadEnd.transform, new Vector3(0, 0, 1), "WrongWay");
			decisions.deadEndPrefab = deadEnd;

			var finish = Prefab("Finish", "EgoSeq");
			Obj("Waypoint", finish.transform, new Vector3(0, 1.6f, 2));
			Painted("Landmark", finish.transform, new Vector3(0, 2, 4));
			Trigger("Finish", finish.transform, new Vector3(0, 0, 2));
			decisions.finishPrefab = finish;
		}

		// Orientation: the corridor starts at the origin facing +z, the entrance behind the start
		static void Orientation()
		{
			Camera();
			var loadout = new GameObject("OriLoadout", typeof(OriLoadout)).GetComponent<OriLoadout>();
			var start = Prefab("OriStart");
			// The player starts 1 m into the start piece, which is 2 m long.
			Obj("PlayerStartLocation", start.transform, new Vector3(0, 0, 1));
			Obj("Attach", start.transform, new Vector3(0, 0, 2));
			loadout.OristartPrefab = start;
			var straight = Prefab("OriStraight");
			Obj("Attach", straight.transform, new Vector3(0, 0, 4));
			loadout.OristraightPrefab = straight;
			var left = Prefab("OriLeft");
			Obj("Attach", left.transform, new Vector3(-2, 0, 2), -90);
			loadout.OriLeftPrefab = left;
			var right = Prefab("OriRight");
			Obj("Attach", right.transform, new Vector3(2, 0, 2), 90);
			loadout.OriRightPrefab = right;
			var measure = Prefab("OriMeasurePoint");
			// The measuring trigger is in the middle of a 4 m piece. The finish piece ends the
			// corridor with the "Ender" trigger and has no exit.
			Trigger("MeasuringPoint", measure.transform, new Vector3(0, 0, 2));
			Obj("Attach", measure.transform, new Vector3(0, 0, 4));
			loadout.OriMeasurePointPrefab = measure;
			var finish = Prefab("OriFinish");
			Trigger("Ender", finish.transform, new Vector3(0, 0, 2));
			loadout.OrifinishPrefab = finish;

			// OriUI updates before OriManager, so that it sees InitiateMeasure before OriManager moves on to Measure1
			new GameObject("OriUI", typeof(OriUI));
			var manager = new GameObject("OriManager", typeof(OriManager)).GetComponent<OriManager>();
			// Two wall materials are given, named "Walls" and "Floor".
			manager.wallMaterials = new[] { new Material { name = "Walls" }, new Material { name = "Floor" } };
			// The pointing stick is a root object. It has an end point 1 m ahead and a hand 0.3 m
			// along.
			var stick = Painted("PointingStick", null, Vector3.zero);
			Obj("StickEnd", stick.transform, new Vector3(0, 0, 1));
			Painted("Hand", stick.transform, new Vector3(0, 0, 0.3f));
			Obj("Ego_Ori_OrientationPoint", null, new Vector3(0, 0, -2));
			// Three arrows tagged "DirectionArrow" sit at z = 0, 4 and 8, one per 4 m piece. The
			// DirectionHider trigger is at z = 3.
			for (int i = 0; i < 3; i++) Painted("DirectionArrow", null, new Vector3(0, 0, 4 * i), "DirectionArrow");
			Trigger("DirectionHider", null, new Vector3(0, 0, 3));

			// The text sits at OriCanvas/OriTextBar/OriText.
			var canvas = new GameObject("OriCanvas", typeof(RectTransform), typeof(Canvas));
			var bar = new GameObject("OriTextBar", typeof(RectTransform), typeof(Image));
			bar.transform.SetParent(canvas.transform, false);
			new GameObject("OriText", typeof(RectTransform), typeof(Text)).transform.SetParent(bar.transform, false);
		}

		// Configuration: nine pillar locations in numPad order (7 8 9 / 4 5 6 / 1 2 3), 8 m apart
		static void Corsi()
		{
			Camera();
			var corsi = new GameObject("Corsi_Init", typeof(Corsi_Init)).GetComponent<Corsi_Init>();
			corsi.CorsiLocs = new Transform[9];
			// i % 3 − 1 gives the columns x = −8, 0, 8, and i / 3 gives the rows z = 0, 8, 16. For
			// example, i = 4 (CorsiLoc5) is the centre at (0, 0, 8), and CorsiLoc1 is bottom left
			// at (−8, 0, 0).
			for (int i = 0; i < 9; i++) corsi.CorsiLocs[i] = Obj("CorsiLoc" + (i + 1), null, new Vector3(8 * (i % 3 - 1), 0, 8 * (i / 3))).transform;
			var orders = new GameObject[10];
			for (int i = 0; i < 10; i++)
			{
				// There are ten pillar prefabs, Order1 to Order9 and then Orderx. Each has a
				// Pillar and a Bumper collider that is not a trigger.
				orders[i] = Prefab(i < 9 ? "Order" + (i + 1) : "Orderx");
				Painted("Pillar", orders[i].transform, Vector3.zero);
				Obj(i < 9 ? "Bumper" + (i + 1) : "BumperX", orders[i].transform, Vector3.zero, 0, typeof(Collider));
			}
			corsi.Order1 = orders[0]; corsi.Order2 = orders[1]; corsi.Order3 = orders[2];
			corsi.Order4 = orders[3]; corsi.Order5 = orders[4]; corsi.Order6 = orders[5];
			corsi.Order7 = orders[6]; corsi.Order8 = orders[7]; corsi.Order9 = orders[8];
			corsi.Orderx = orders[9];
			// The player starts 8 m in front of the bottom row.
			Obj("PlayerStartLocation", null, new Vector3(0, 0, -8));
		}

		// Distal: a round arena of the given radius, landmarks on its edge, start and target pairs across it
		static void Distal(float radius)
		{
			Camera();
			var distal = new GameObject("AlloDistal", typeof(AlloDistal)).GetComponent<AlloDistal>();
			var local = new GameObject[2];
			for (int i = 0; i < local.Length; i++)
			{
				local[i] = Prefab("LocalLandmarks" + (i + 1), "LocalLM_spawner");
				// There are two holders tagged "LocalLM_spawner", each with three landmarks at x =
				// −4, 0 and 4. The first holder's are at z = −2, the second's at z = 1. The same
				// array serves all three arena sizes.
				for (int j = 0; j < 3; j++) Painted("LocalLM" + (j + 1), local[i].transform, new Vector3(4 * j - 4, 0, 3 * i - 2), "LocalLM");
			}
			distal.localLandmarkHolderSmall = distal.localLandmarkHolderMedium = distal.localLandmarkHolderLarge = local;
			distal.landmarkPrefabs = new GameObject[6];
			for (int i = 0; i < 6; i++)
			{
				distal.landmarkPrefabs[i] = Prefab("DistalLandmark" + (i + 1));
				Painted("Model", distal.landmarkPrefabs[i].transform, Vector3.zero);
			}
			distal.landmarkHolders = new Transform[6];
			distal.thumbnailHolders = new Transform[6];
			for (int i = 0; i < 6; i++)
			{
				// Six directions, 60° apart. Each landmark holder stands 10 m beyond the edge, and
				// each thumbnail holder stands on the edge, 50 m up, on layer 8. At radius 18 the
				// holders are at 28 m.
				var direction = Quaternion.Euler(0, 60 * i, 0) * Vector3.forward;
				distal.landmarkHolders[i] = Obj("LandmarkHolder" + (i + 1), null, direction * (radius + 10)).transform;
				distal.thumbnailHolders[i] = Obj("ThumbnailHolder" + (i + 1), null, direction * radius + new Vector3(0, 50, 0)).transform;
				distal.thumbnailHolders[i].gameObject.layer = 8;
			}
			foreach (var side in new[] { "North", "South", "West", "East" }) Obj("ThumbnailHolder-" + side, null, Vector3.zero);
			Painted("LocationShowIcon", null, new Vector3(0, -100, 0));
			for (int i = 0; i < 4; i++)
			{
				var pair = Obj("Targets" + (i + 1), null, Vector3.zero);
				// Four pairs at 20°, 110°, 200° and 290°. The start is radius − 3 out in that
				// direction; the target is radius − 5 out on the opposite side. At radius 20 that
				// is 17 m and 15 m.
				var direction = Quaternion.Euler(0, 90 * i + 20, 0) * Vector3.forward;
				Obj("Start_Location", pair.transform, direction * (radius - 3));
				Obj("Target_Location", pair.transform, direction * -(radius - 5));
			}
		}

		// Map use: size x size rooms 10 m apart, each a root named Room_x_z
		static void MapUse(int size)
		{
			Camera();
			for (int x = 0; x < size; x++)
				for (int z = 0; z < size; z++)
				{
					// Rooms form a grid of 10 m steps. Size 3 gives nine rooms, the last one
					// Room_2_2 at (20, 0, 20). Start and target sit at the room's centre, with a
					// landmark 2 m up and a trigger hitbox.
					var room = Obj("Room_" + x + "_" + z, null, new Vector3(10 * x, 0, 10 * z));
					Obj("Target_Location", room.transform, Vector3.zero);
					Obj("Start_Location", room.transform, Vector3.zero);
					Painted("Landmark", room.transform, new Vector3(0, 2, 0));
					Obj("RoomHitbox", room.transform, Vector3.zero, 0, typeof(Collider)).GetComponent<Collider>().isTrigger = true;
				}
		}
	}
}
