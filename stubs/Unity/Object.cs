// Stand-in for the Unity engine (not Unity's code): Object, GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.MoveToScene(Engine.DontDestroyScene);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var go in Engine.ActiveObjects())
				foreach (var c in go.components)
					if (c is T && (!(c is Behaviour) || ((Behaviour)(object)c).enabled)) return (T)(object)c;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.ActiveObjects().SelectMany(go => go.components).OfType<T>().ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			// Unity can clone any Object, such as a Material; here anything that is neither a
			// GameObject nor a Component throws a NullReferenceException.
			var go = original as GameObject ?? (original as Component).gameObject;
			var copy = Engine.Clone(go);
			if (original is GameObject) return (T)(object)copy;
			return (T)(object)copy.components[go.components.IndexOf((Component)(object)original)];
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal SceneData scene;
		bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types) : this(name, Engine.LoadingScene ?? Engine.ActiveSceneData, types) { }
		internal GameObject(string name, SceneData inScene, params Type[] types)
		{
			this.name = name;
			var tt = types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform);
			var t = (Transform)Activator.CreateInstance(tt, true);
			t.gameObject = this;
			components.Add(t);
			MoveToScene(inScene);
			foreach (var type in types) if (type != tt) AddComponent(type);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Scene sceneHandle { get { return scene == null ? new Scene() : new Scene(scene); } }

		internal void MoveToScene(SceneData s)
		{
			if (scene != null) scene.roots.Remove(this);
			if (transform.parent == null && s != null && !s.roots.Contains(this)) s.roots.Add(this);
			foreach (var go in transform.SelfAndDescendants()) go.scene = s;
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value) Engine.AwakeTree(this);
			else foreach (var go in transform.SelfAndDescendants()) foreach (var c in go.components.OfType<MonoBehaviour>()) c.StopAllCoroutines();
		}

		public Component AddComponent(Type type)
		{
			var c = Engine.NewComponent(type, this);
			if (activeInHierarchy && scene != null && scene.loaded) Engine.AwakeComponent(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>()
		{
			foreach (var c in components) if (c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}
		/// <summary>
		/// Unity's parameterless GetComponentInChildren skips inactive children; this stub searches
		/// them too.
		/// </summary>
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(true); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			var all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var res = new List<T>();
			foreach (var go in transform.SelfAndDescendants())
				if (includeInactive || go.activeInHierarchy)
					foreach (var c in go.components) if (c is T && !c.destroyed) res.Add((T)(object)c);
			return res.ToArray();
		}

		// calls the named method on every MonoBehaviour of this object, whatever its access (as Unity's messages)
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(c, methodName, value);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (var root in Engine.LoadedScenes().SelectMany(s => s.roots.ToArray()))
					if (root.name == parts[0] && root.activeSelf)
					{
						var t = root.transform.Find(parts[1]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			return Engine.ActiveObjects().FirstOrDefault(go => go.name == name);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.ActiveObjects().Where(go => go.tag == tag).ToArray(); }
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.ActiveObjects().FirstOrDefault(go => go.tag == tag); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Unity's enabled is a property whose change calls OnEnable or OnDisable; this plain field
		/// runs no callback.
		/// </summary>
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { routine = routine, owner = this };
			coroutines.Add(co);
			Engine.Resume(co);
			return co;
		}
		public void StopAllCoroutines() { foreach (var co in coroutines) co.done = true; coroutines.Clear(); }
		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object waitFor;
		internal float waitUntil;
		internal int waitFrame;
		internal bool done, endOfFrame;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
