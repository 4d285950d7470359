// Stand-in for the Unity engine: the UI widgets (UnityEngine.UI) and the event system (UnityEngine.EventSystems).
namespace UnityEngine
{
	public class RectTransform
	{
		public Vector2 sizeDelta;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		[System.NonSerialized] public RectTransform rectTransform = new RectTransform();
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Slider : Behaviour
	{
		public float value;
	}

	public class Button : Behaviour
	{
		public Image image => GetComponent<Image>();
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current = new EventSystem();
		// The host's part: nothing is under the pointer or selected unless it says so.
		public bool pointerOverGameObject;
		public GameObject currentSelectedGameObject;
		public bool IsPointerOverGameObject() => pointerOverGameObject;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		internal static System.Collections.Generic.Dictionary<string, System.Action> scenes = new System.Collections.Generic.Dictionary<string, System.Action>();
		internal static string activeScene = "";

		// The host's part: what the editor's scene file would hold, built in code.
		public static void Register(string name, System.Action build) => scenes[name] = build;

		public static Scene GetActiveScene() => new Scene { name = activeScene };
		public static void LoadScene(string name) => EngineHost.LoadScene(name);
		public static AsyncOperation LoadSceneAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { scene = name };
			EngineHost.asyncOperations.Add(op);
			return op;
		}
		// Loading a scene ends the old one, so unloading it needs nothing more here.
		public static AsyncOperation UnloadSceneAsync(string name) => new AsyncOperation { isDone = true, progress = 1f };
	}
}
