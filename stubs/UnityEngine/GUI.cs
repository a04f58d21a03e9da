// Stand-in for the Unity engine (written here, not Unity's code): the immediate-mode GUI, kept as a record of
// what each frame drew, and the host's side of the engine: frames, input and scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>One thing OnGUI drew: its kind (Label, Box, Button, Window, DrawTexture, ScrollView), rectangle, text or texture name, and colour.</summary>
	public class GUIItem
	{
		public string kind;
		public Rect rect;
		public string text;
		public Color color;
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		internal static List<GUIItem> drawn = new List<GUIItem>();
		internal static bool clicked;
		internal static Vector2 click;
		public static GUISkin skin;
		public static Color color = Color.white;

		internal static void Begin()
		{
			drawn = new List<GUIItem>();
			color = Color.white;
		}

		private static void Add(string kind, Rect rect, string text)
		{
			GUIItem item = new GUIItem();
			item.kind = kind;
			item.rect = rect;
			item.text = text;
			item.color = color;
			drawn.Add(item);
		}

		public static void Label(Rect position, string text)
		{
			Add("Label", position, text);
		}

		public static void Box(Rect position, string text)
		{
			Add("Box", position, text);
		}

		/// <summary>True for the first button drawn under this frame's click; the click is then used up.</summary>
		public static bool Button(Rect position, string text)
		{
			Add("Button", position, text);
			if (clicked && position.Contains(click))
			{
				clicked = false;
				return true;
			}
			return false;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Add("Window", clientRect, text);
			func(id);
			return clientRect;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Add("DrawTexture", position, image == null ? null : image.name);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Add("ScrollView", position, null);
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}
	}

	/// <summary>The host's side of the engine, for the example and the tests: scenes, frames, input and what came out.</summary>
	public static class Host
	{
		/// <summary>Scene builders by level name.</summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		/// <summary>The last level that the game asked for.</summary>
		public static string levelAsked;
		public static bool quit;
		internal static string pending;

		public static List<GUIItem> gui { get { return GUI.drawn; } }
		public static IDictionary<string, int> prefs { get { return PlayerPrefs.values; } }
		public static float axis { set { Input.horizontal = value; } }

		/// <summary>The active objects of that name.</summary>
		public static List<GameObject> All(string name)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in Runtime.objects)
			{
				if (g.name == name && g.activeInHierarchy)
				{
					found.Add(g);
				}
			}
			return found;
		}

		/// <summary>Forgets the scene, the saved values, the time and the input.</summary>
		public static void Reset(int seed)
		{
			Runtime.Clear();
			PlayerPrefs.values.Clear();
			Random.source = new System.Random(seed);
			Time.time = 0;
			Time.timeScale = 1;
			Input.horizontal = 0;
			Input.touchList = new Touch[0];
			Application.platform = RuntimePlatform.WindowsPlayer;
			GUI.drawn = new List<GUIItem>();
			levelAsked = null;
			pending = null;
			quit = false;
		}

		/// <summary>Replaces the scene with the one of that name, then wakes it; a name with no scene changes nothing.</summary>
		public static bool Load(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Console.WriteLine("Level '" + name + "' is not in this build.");
				return false;
			}
			Runtime.Clear();
			Runtime.loading = true;
			build();
			Runtime.loading = false;
			foreach (GameObject g in Runtime.objects.ToArray())
			{
				Runtime.Wake(g);
			}
			return true;
		}

		public static void Step(float dt)
		{
			Runtime.Frame(dt);
			Input.down.Clear();
			Input.fire1 = false;
			GUI.clicked = false;
			if (pending != null)
			{
				string name = pending;
				pending = null;
				Load(name);
			}
		}

		public static void Run(float seconds, float dt)
		{
			for (int i = (int)Math.Round(seconds / dt); i > 0; i--)
			{
				Step(dt);
			}
		}

		/// <summary>The key is down for the next frame.</summary>
		public static void Press(KeyCode key)
		{
			Input.down.Add(key);
		}

		/// <summary>A click at a screen point (origin at the bottom left) on the next frame, for Fire1 and for the GUI.</summary>
		public static void Click(Vector2 screenPoint)
		{
			Input.mousePosition = screenPoint;
			Input.fire1 = true;
			GUI.clicked = true;
			GUI.click = new Vector2(screenPoint.x, Screen.height - screenPoint.y);
		}

		/// <summary>Touches held at these screen points until the next call.</summary>
		public static void Touch(params Vector2[] points)
		{
			Input.touchList = new Touch[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				Input.touchList[i].position = points[i];
				Input.touchList[i].fingerId = i;
				Input.touchList[i].tapCount = 1;
				Input.touchList[i].phase = TouchPhase.Stationary;
			}
		}
	}
}
