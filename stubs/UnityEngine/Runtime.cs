// Stand-in for the Unity engine (written here, not Unity's code): the frame loop, messages, coroutines,
// cloning and the simple box physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int frame;
		internal float until;
		internal Coroutine inner;
		internal string method;
	}

	internal static class Runtime
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static bool loading;
		private static readonly List<Coroutine> routines = new List<Coroutine>();
		private static readonly List<Coroutine> invokes = new List<Coroutine>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static HashSet<string> contacts = new HashSet<string>();
		private static readonly HashSet<GameObject> seen = new HashSet<GameObject>();
		private static int frame;
		private static int colliderCount;

		internal static void Clear()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
			}
			objects.Clear();
			doomed.Clear();
			routines.Clear();
			invokes.Clear();
			contacts.Clear();
			seen.Clear();
		}

		internal static int NextColliderId()
		{
			return ++colliderCount;
		}

		internal static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a script's method by name; like the engine, an exception is printed and the frame goes on.</summary>
		internal static object Call(MonoBehaviour b, string name, object[] args)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null)
			{
				return null;
			}
			try
			{
				return m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
				return null;
			}
		}

		internal static void Send(GameObject g, string name, object[] args, SendMessageOptions options)
		{
			bool received = false;
			if (g.activeInHierarchy)
			{
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && Find(b.GetType(), name) != null)
					{
						received = true;
						Call(b, name, args);
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Console.WriteLine("SendMessage " + name + " has no receiver!");
			}
		}

		/// <summary>Awake for each script of an active object, and of its active children, that has not woken yet.</summary>
		internal static void Wake(GameObject g)
		{
			if (loading || !g.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake", null);
				}
			}
			foreach (Transform child in g.transform.children.ToArray())
			{
				Wake(child.gameObject);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			c.frame = frame;
			routines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in routines)
			{
				if (c.owner == owner && c.method == name)
				{
					c.done = true;
				}
			}
		}

		internal static void Invoke(MonoBehaviour owner, string name, float time)
		{
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.method = name;
			c.until = Time.time + time;
			invokes.Add(c);
		}

		private static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine != null && c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				more = false;
			}
			if (!more)
			{
				c.done = true;
				return;
			}
			c.frame = frame;
			c.inner = c.routine.Current as Coroutine;
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.until = wait == null ? 0 : Time.time + wait.seconds;
		}

		private static bool Alive(MonoBehaviour b)
		{
			return !b.destroyed && b.gameObject.activeInHierarchy;
		}

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
			{
				if (g.activeInHierarchy)
				{
					foreach (Component c in g.components)
					{
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null && b.enabled && b.awoken)
						{
							list.Add(b);
						}
					}
				}
			}
			return list;
		}

		/// <summary>One frame: Start, triggers, Update, coroutines and invokes, visibility, OnGUI, then the destroys.</summary>
		internal static void Frame(float dt)
		{
			// No FixedUpdate, LateUpdate, OnEnable or OnDisable is called anywhere in this frame,
			// and a coroutine that yields WaitForFixedUpdate resumes one frame later, just as for
			// yield null, unlike Unity.
			frame++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour b in live)
			{
				if (!b.started && Alive(b))
				{
					b.started = true;
					IEnumerator start = Call(b, "Start", null) as IEnumerator;
					if (start != null)
					{
						StartCoroutine(b, start);
					}
				}
			}
			Triggers();
			foreach (MonoBehaviour b in live)
			{
				if (Alive(b) && b.enabled)
				{
					Call(b, "Update", null);
				}
			}
			foreach (Coroutine c in routines.ToArray())
			{
				if (!Alive(c.owner))
				{
					c.done = true;
				}
				else if (!c.done && c.frame < frame && Time.time >= c.until && (c.inner == null || c.inner.done))
				{
					Step(c);
				}
			}
			routines.RemoveAll(delegate(Coroutine c) { return c.done; });
			foreach (Coroutine c in invokes.ToArray())
			{
				if (c.owner.destroyed)
				{
					c.done = true;
				}
				else if (Time.time >= c.until)
				{
					c.done = true;
					Call(c.owner, c.method, null);
				}
			}
			invokes.RemoveAll(delegate(Coroutine c) { return c.done; });
			Visibility();
			GUI.Begin();
			foreach (MonoBehaviour b in Behaviours())
			{
				Call(b, "OnGUI", null);
			}
			Sweep();
		}

		private static void Sweep()
		{
			foreach (Object o in doomed.ToArray())
			{
				GameObject g = o as GameObject;
				Component c = o as Component;
				if (g != null)
				{
					if (g.transform.parent != null)
					{
						g.transform.parent.children.Remove(g.transform);
					}
					Remove(g);
				}
				else if (c != null)
				{
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
			}
			doomed.Clear();
		}

		private static void Remove(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components)
			{
				c.destroyed = true;
			}
			objects.Remove(g);
			foreach (Transform child in g.transform.children)
			{
				Remove(child.gameObject);
			}
		}

		private static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject g in objects)
			{
				Collider c = g.collider;
				if (c != null && c.enabled && g.activeInHierarchy)
				{
					list.Add(c);
				}
			}
			return list;
		}

		private static bool Has(GameObject g, string method)
		{
			foreach (Component c in g.components)
			{
				if (c is MonoBehaviour && Find(c.GetType(), method) != null)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Two boxes, each a centre and a size, overlap on the x-y plane.</summary>
		private static bool Overlap(Vector3 a, Vector3 aSize, Vector3 b, Vector3 bSize)
		{
			return Math.Abs(a.x - b.x) * 2 < Math.Abs(aSize.x) + Math.Abs(bSize.x)
				&& Math.Abs(a.y - b.y) * 2 < Math.Abs(aSize.y) + Math.Abs(bSize.y);
		}

		/// <summary>OnTriggerEnter to the scripts of an object whose collider begins to overlap another.</summary>
		private static void Triggers()
		{
			// Any two enabled colliders whose x-y boxes, built from position and scale, overlap
			// count here, with no trigger flag or Rigidbody needed and no OnTriggerStay or
			// OnTriggerExit sent, unlike Unity's physics.
			List<Collider> all = Colliders();
			HashSet<string> now = new HashSet<string>();
			foreach (Collider a in all)
			{
				if (!Has(a.gameObject, "OnTriggerEnter"))
				{
					continue;
				}
				foreach (Collider b in all)
				{
					if (b.gameObject == a.gameObject || !Overlap(a.transform.position, a.transform.localScale, b.transform.position, b.transform.localScale))
					{
						continue;
					}
					string key = a.id + ":" + b.id;
					now.Add(key);
					if (!contacts.Contains(key) && a.gameObject.activeInHierarchy && !a.destroyed)
					{
						Send(a.gameObject, "OnTriggerEnter", new object[] { b }, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			contacts = now;
		}

		private static void Visibility()
		{
			// Only the main camera's orthographic box is tested, with each object's scale as its
			// size, and no OnBecameVisible is sent; Unity tests renderer bounds against every
			// camera.
			Camera cam = Camera.main;
			if (cam == null)
			{
				return;
			}
			Vector3 view = new Vector3(2 * cam.halfWidth, 2 * cam.orthographicSize, 0);
			foreach (GameObject g in objects.ToArray())
			{
				if (g.renderer == null || !g.activeInHierarchy || !Has(g, "OnBecameInvisible"))
				{
					continue;
				}
				if (Overlap(g.transform.position, g.transform.localScale, cam.transform.position, view))
				{
					seen.Add(g);
				}
				else if (seen.Remove(g))
				{
					Send(g, "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		/// <summary>The nearest enabled collider of an active object that the ray meets; one that holds the origin is not met.</summary>
		internal static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				Vector3 p = c.transform.position;
				Vector3 s = c.transform.localScale;
				float hx = Math.Abs(s.x) / 2;
				float hy = Math.Abs(s.y) / 2;
				float d;
				if (Math.Abs(direction.x) < 1e-6f && Math.Abs(direction.y) < 1e-6f)
				{
					if (Math.Abs(origin.x - p.x) > hx || Math.Abs(origin.y - p.y) > hy || p.z < origin.z)
					{
						continue;
					}
					d = p.z - origin.z;
				}
				else
				{
					// Distance is measured in the x-y plane only, ignoring z, and a ray with no
					// x-y part hits a box holding the origin in x-y at the distance to that box
					// centre's z; Unity's raycast measures along the full 3D direction against the
					// real collider shapes.
					float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
					float near = float.NegativeInfinity;
					float far = float.PositiveInfinity;
					if (!Slab(origin.x, direction.x / len, p.x, hx, ref near, ref far) || !Slab(origin.y, direction.y / len, p.y, hy, ref near, ref far) || near <= 0 || near > far)
					{
						continue;
					}
					d = near;
				}
				if (d <= best && (!found || d < best))
				{
					best = d;
					found = true;
					hit.transform = c.transform;
				}
			}
			return found;
		}

		private static bool Slab(float o, float dir, float centre, float half, ref float near, ref float far)
		{
			if (Math.Abs(dir) < 1e-6f)
			{
				return Math.Abs(o - centre) <= half;
			}
			float t1 = (centre - half - o) / dir;
			float t2 = (centre + half - o) / dir;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return true;
		}

		/// <summary>Copies an object and its children with their components; references inside the copy point at the copy.</summary>
		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject;
			if (source == null)
			{
				source = ((Component)original).gameObject;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.parent = null;
			copy.transform.position = placed ? position : source.transform.position;
			copy.transform.rotation = placed ? rotation : source.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			Wake(copy);
			return map[original];
		}

		private static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.SetActive(source.activeSelf);
			copy.transform.localScale = source.transform.localScale;
			copy.transform.eulerAngles = source.transform.eulerAngles;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (!(c is Transform))
				{
					Component k = (Component)Activator.CreateInstance(c.GetType());
					copy.Attach(k);
					map[c] = k;
				}
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject k = Copy(child.gameObject, map);
				k.transform.parent = copy.transform;
				k.transform.localPosition = child.localPosition;
			}
			return copy;
		}

		private static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
			{
				// Only public instance fields are copied, so private fields marked SerializeField
				// keep the values the new instance was constructed with, unlike Unity's
				// Instantiate.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(source);
					Object o = value as Object;
					if (o != null && map.ContainsKey(o))
					{
						value = map[o];
					}
					f.SetValue(copy, value);
				}
			}
			Renderer r = copy as Renderer;
			if (r != null)
			{
				r.material = new Material(r.material);
			}
		}
	}
}
