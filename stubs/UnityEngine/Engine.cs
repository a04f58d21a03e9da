// Stand-in for the Unity engine (written here, not Unity's code): time, input, screen, application,
// saved values, resources, physics queries and the plain components. Nothing is drawn and no sound plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum KeyCode { None, Escape, Home, Menu, LeftArrow, RightArrow }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum ScreenOrientation { Unknown, Portrait, LandscapeLeft }
	public enum RuntimePlatform { WindowsEditor, WindowsPlayer, IPhonePlayer, Android }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// This returns the raw frame time, unlike Unity, which smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
	}

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int fingerId;
		public int tapCount;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static float horizontal;
		internal static bool fire1;
		internal static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get { return touchList; } }
		public static int touchCount { get { return touchList.Length; } }

		public static Touch GetTouch(int index)
		{
			return touchList[index];
		}

		public static bool GetButtonDown(string buttonName)
		{
			return buttonName == "Fire1" && fire1;
		}

		/// <summary>A key is pressed for the one frame that the host gives it.</summary>
		public static bool GetKey(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetKeyDown(string name)
		{
			return GetKeyDown(name == "left" ? KeyCode.LeftArrow : name == "right" ? KeyCode.RightArrow : KeyCode.None);
		}

		public static float GetAxis(string axisName)
		{
			return axisName == "Horizontal" ? horizontal : 0;
		}
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
		public static ScreenOrientation orientation;
		public static int sleepTimeout;
		public static bool showCursor = true;
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;

		/// <summary>The level is loaded at the end of the frame, through the host.</summary>
		public static void LoadLevel(string name)
		{
			Console.WriteLine("Application.LoadLevel(" + name + ")");
			Host.levelAsked = name;
			Host.pending = name;
		}

		public static void Quit()
		{
			Console.WriteLine("Application.Quit()");
			Host.quit = true;
		}
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		internal static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}
	}

	/// <summary>The art is not in the repository: every path gives a blank texture of that name.</summary>
	public static class Resources
	{
		/// <summary>
		/// Every call makes a new texture, even for a path with nothing behind it; Unity returns
		/// null there.
		/// </summary>
		public static Object Load(string path)
		{
			Texture2D t = new Texture2D();
			t.name = path;
			return t;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Runtime.Raycast(ray.origin, ray.direction, out hitInfo, distance);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Runtime.Raycast(origin, direction, out hitInfo, distance);
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public static Texture2D whiteTexture { get { return (Texture2D)Resources.Load("white"); } }
	}

	public class GUISkin : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);

		public Material()
		{
		}

		public Material(Material source)
		{
			mainTexture = source.mainTexture;
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	/// <summary>A box the size of the object's scale.</summary>
	public class Collider : Component
	{
		internal readonly int id = Runtime.NextColliderId();
		public bool enabled = true;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		/// <summary>
		/// In this stub the call plays nothing and makes no object, unlike Unity, which creates a
		/// temporary object at the position that plays the clip and then removes itself.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}
	}

	public class Animation : Behaviour
	{
		/// <summary>The clip last played, for the host to read.</summary>
		public string played;

		public void Play(string animation)
		{
			played = animation;
		}
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	/// <summary>Its screen rectangle is its position in viewport units plus the pixel inset.</summary>
	public class GUITexture : Behaviour
	{
		public Rect pixelInset;

		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height).Contains(screenPosition);
		}
	}

	/// <summary>An orthographic camera looking along +z; its view is orthographicSize high each way from its position.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 10;

		internal float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject g in Runtime.objects)
				{
					if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() != null)
					{
						return g.GetComponent<Camera>();
					}
				}
				return null;
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / (2 * halfWidth) + 0.5f, (position.y - c.y) / (2 * orthographicSize) + 0.5f, position.z - c.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 c = transform.position;
			Ray ray = new Ray();
			ray.origin = new Vector3(c.x + (position.x / Screen.width - 0.5f) * 2 * halfWidth, c.y + (position.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z);
			ray.direction = new Vector3(0, 0, 1);
			return ray;
		}
	}
}
