// Stand-in for the Unity engine (not Unity's code): components and assets that keep what is set on them.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class TextAsset : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue = 2000;
		public Dictionary<string, float> floats = new Dictionary<string, float>();
		public HashSet<string> keywords = new HashSet<string>();
		public Dictionary<string, string> overrideTags = new Dictionary<string, string>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			renderQueue = source.renderQueue;
			floats = new Dictionary<string, float>(source.floats);
			keywords = new HashSet<string>(source.keywords);
			overrideTags = new Dictionary<string, string>(source.overrideTags);
		}
		public void SetFloat(string prop, float value) { floats[prop] = value; }
		public float GetFloat(string prop) { float v; return floats.TryGetValue(prop, out v) ? v : 0f; }
		public void EnableKeyword(string keyword) { keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
		public void SetOverrideTag(string tag, string value) { overrideTags[tag] = value; }
		public string GetTag(string tag, bool searchFallbacks) { string v; return overrideTags.TryGetValue(tag, out v) ? v : ""; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		/// <summary>
		/// Unity's material getter gives back a per-renderer copy of the shared material; this stub
		/// returns sharedMaterial itself, so edits reach every renderer that shares it.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;
		public float depth;
	}

	public class Canvas : Behaviour
	{
		public float scaleFactor = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;
		/// <summary>What PlayOneShot played, in order.</summary>
		public List<AudioClip> played = new List<AudioClip>();
		/// <summary>
		/// Unity's PlayOneShot leaves clip unchanged; this stub sets clip and isPlaying, only
		/// records the clip and ignores volumeScale.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { played.Add(clip); this.clip = clip; isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		/// <summary>The triggers set, in order.</summary>
		public List<string> triggers = new List<string>();
		public void SetTrigger(string name) { triggers.Add(name); }
	}
}
