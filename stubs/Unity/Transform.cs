// Stand-in for the Unity engine (not Unity's code): Transform and RectTransform. Scale is kept but not applied to world positions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			var pos = position; var rot = rotation;
			if (parentTransform != null) parentTransform.children.Remove(this);
			else if (gameObject.scene != null) gameObject.scene.roots.Remove(gameObject);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			gameObject.MoveToScene(p != null ? p.gameObject.scene : gameObject.scene);
			if (worldPositionStays) { position = pos; rotation = rot; }
			if (gameObject.activeInHierarchy) Engine.AwakeTree(gameObject);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// a child by name, or a path of names separated by '/'
		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				Transform next = null;
				foreach (var c in t.children) if (c.name == part && !c.destroyed) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }

		internal IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return gameObject;
			foreach (var c in children.ToArray())
				foreach (var go in c.SelfAndDescendants()) yield return go;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		/// <summary>
		/// Unity's rect depends on pivot and anchors; this one assumes a centred pivot with
		/// sizeDelta as the full size.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
		public void GetWorldCorners(Vector3[] corners)
		{
			// Unity's GetWorldCorners applies rotation and scale; these corners only offset the
			// world position by half of sizeDelta.
			var p = position;
			corners[0] = p + new Vector3(-sizeDelta.x / 2, -sizeDelta.y / 2, 0);
			corners[1] = p + new Vector3(-sizeDelta.x / 2, sizeDelta.y / 2, 0);
			corners[2] = p + new Vector3(sizeDelta.x / 2, sizeDelta.y / 2, 0);
			corners[3] = p + new Vector3(sizeDelta.x / 2, -sizeDelta.y / 2, 0);
		}
	}
}
