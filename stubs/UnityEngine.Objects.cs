// Stand-in for the Unity engine: objects, components, prefabs and their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		string objectName;
		[NonSerialized] internal bool destroyed;
		public virtual string name { get => objectName; set => objectName = value; }

		static Object Alive(Object o) => (object)o == null || o.destroyed ? null : o;
		// Unity's null rules: a destroyed object equals null and is false.
		public static bool operator ==(Object a, Object b) => ReferenceEquals(Alive(a), Alive(b));
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => (object)Alive(o) != null;

		public static void Destroy(Object o, float t = 0f) => EngineHost.Destroy(o, t);
		/// <summary>
		/// Marks the root of the object's hierarchy rather than the object itself; Unity applies
		/// DontDestroyOnLoad only to root objects and warns for a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object o)
		{
			Transform t = (o as GameObject)?.transform ?? (o as Component)?.transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.kept = true;
		}
		/// <summary>
		/// Only a live GameObject can be copied here; Unity also instantiates components and other
		/// assets and returns a copy of the same type.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			if (!(original is GameObject go) || !go) throw new ArgumentException("The Object you want to instantiate is null.");
			return EngineHost.Copy(go);
		}
		/// <summary>
		/// Gives the bare name, where Unity appends the type in parentheses.
		/// </summary>
		public override string ToString() => name;
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool kept, asset;
		bool active = true;
		public Transform transform;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name = "New Game Object") : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if (inScene) EngineHost.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			active = value;
			if (value) EngineHost.Wake(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return default;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour mb) EngineHost.Wake(mb);
			return c;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}
		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components)
				if (c is T x && !c.destroyed) found.Add(x);
			foreach (Transform child in t.children.ToArray()) Collect(child, includeInactive, found);
		}

		// "A/B" finds an active B whose parent is named A.
		public static GameObject Find(string path)
		{
			string[] names = path.Trim('/').Split('/');
			foreach (GameObject go in EngineHost.Objects)
			{
				if (!go.activeInHierarchy || go.name != names[names.Length - 1]) continue;
				Transform t = go.transform;
				int i = names.Length - 2;
				for (; i >= 0; i--)
				{
					t = t.parent;
					if (t == null || t.name != names[i]) break;
				}
				if (i < 0) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		public GameObject gameObject { get => owner; internal set => owner = value; }
		public Transform transform => owner.transform;
		public string tag { get => owner.tag; set => owner.tag = value; }
		public override string name { get => owner.name; set => owner.name = value; }
		public T GetComponent<T>() => owner.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
			set
			{
				if (parentTransform == null) { localPosition = value; return; }
				Vector3 s = parentTransform.lossyScale, d = value - parentTransform.position;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}
		/// <summary>
		/// Always world up, since nothing here has a rotation; in Unity it follows the transform's
		/// rotation.
		/// </summary>
		public Vector3 up => Vector3.up;
		public Transform parent { get => parentTransform; set => SetParent(value); }
		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			position = world;
		}
		/// <summary>
		/// Matches only a direct child's exact name; Unity's Transform.Find also accepts a
		/// slash-separated path.
		/// </summary>
		public Transform Find(string childName) => children.Find(c => c.name == childName);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public float progress;
		public bool isDone;
		public bool allowSceneActivation = true;
		internal string scene;
		internal int frames;
	}

	public class Sprite : Object
	{
		public Sprite() { }
		public Sprite(string name) { this.name = name; }
	}
	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}
	public class RuntimeAnimatorController : Object
	{
		public RuntimeAnimatorController() { }
		public RuntimeAnimatorController(string name) { this.name = name; }
	}
	public class AudioClip : Object
	{
		public float length;
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool playing;
		float playedAt;
		public bool isPlaying => playing && (loop || Time.unscaledTime - playedAt < (clip ? clip.length : 0f));
		public void Play() { playing = true; playedAt = Time.unscaledTime; }
		public void Stop() => playing = false;
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		[NonSerialized] internal Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetFloat(string name, float value) => parameters[name] = value;
		/// <summary>
		/// No state machine runs here, so a trigger stays set; in Unity a transition consumes it.
		/// </summary>
		public void SetTrigger(string name) => parameters[name] = true;
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
	}

	public class Renderer : Behaviour { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public enum SystemLanguage { English, Korean }

	public static class Application
	{
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static bool quitRequested;
		public static void Quit()
		{
			PlayerPrefs.Save();
			quitRequested = true;
		}
		/// <summary>
		/// Prints the address instead of opening it in a browser as Unity does.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// The host's part: what the editor would put under Resources/. A GameObject becomes a prefab.
		public static void Register(string path, Object asset)
		{
			assets[path] = asset;
			if (asset is GameObject go) EngineHost.MakeAsset(go);
		}

		// Art nobody registered comes back as a blank placeholder; a missing prefab is null.
		public static Object Load(string path, Type type)
		{
			if (assets.TryGetValue(path, out Object found) && type.IsInstanceOfType(found)) return found;
			// Unity gives null for any path without an asset of the asked type, not only for
			// prefabs.
			if (type == typeof(GameObject) || !typeof(Object).IsAssignableFrom(type)) return null;
			Object placeholder = (Object)Activator.CreateInstance(type);
			placeholder.name = path;
			assets[path] = placeholder;
			return placeholder;
		}
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();
		// The host's part: a key or button named Escape, Jump or Mouse0 is down for the next frame only.
		public static void Press(string name) => pressed.Add(name);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
		public static bool GetButtonDown(string button) => down.Contains(button);
		public static bool GetMouseButtonDown(int button) => down.Contains("Mouse" + button);
		internal static void BeginFrame() { down = pressed; pressed = new HashSet<string>(); }
		internal static void EndFrame() => down.Clear();
		internal static void Clear() { pressed.Clear(); down.Clear(); }
	}
}
