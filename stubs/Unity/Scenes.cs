// Stand-in for the Unity engine (not Unity's code): scenes, loaded from the builders the host registers.
using System.Linq;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		readonly SceneData data;
		internal Scene(SceneData data) { this.data = data; }
		public string name { get { return data == null ? null : data.name; } }
		public int buildIndex { get { return data == null ? -1 : data.buildIndex; } }
		public bool isLoaded { get { return data != null && data.loaded; } }
		public bool IsValid() { return data != null && data.loaded; }
		public GameObject[] GetRootGameObjects() { return data == null ? new GameObject[0] : data.roots.ToArray(); }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene(Engine.ActiveSceneData); }
		public static Scene GetSceneByName(string name) { return new Scene(Engine.scenes.FirstOrDefault(s => s.loaded && s.name == name)); }
		/// <summary>
		/// The mode is ignored, while Unity's Single mode unloads the other scenes.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.LoadLater(sceneName); }
		public static bool UnloadScene(int sceneBuildIndex)
		{
			return Engine.Unload(Engine.scenes.FirstOrDefault(s => s.loaded && s.buildIndex == sceneBuildIndex && s != Engine.ActiveSceneData));
		}
	}
}

namespace UnityEngine.Networking { }
namespace SimpleJSON { }
