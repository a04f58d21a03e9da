using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene in static state, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes and drives them through the engine stand-in's host entry point.</summary>
static class Play
{
	public const float Frame = 0.02f;

	public static void Open(string scene, params object[] prefs)
	{
		Scenes.Register();
		Host.Reset(3);
		if (FB.IsLoggedIn)
		{
			FB.Logout();
		}
		for (int i = 0; i < prefs.Length; i += 2)
		{
			PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
		}
		Host.Load(scene);
		Host.Step(Frame);
	}

	public static void Run(float seconds)
	{
		Host.Run(seconds, Frame);
	}

	public static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	public static Transform Man { get { return Find("Man").transform; } }
	public static MonoBehaviour Controller { get { return Find("Man").GetComponent<MonoBehaviour>(); } }

	/// <summary>Runs while holding the player still at a point, and at an HP when one is given.</summary>
	public static void Hold(Vector3 at, float seconds, int hp = 0)
	{
		for (int i = (int)System.Math.Round(seconds / Frame); i > 0; i--)
		{
			Man.position = at;
			Set(Controller, "moveDir", Vector3.zero);
			if (hp > 0)
			{
				Set(Controller, "pHp", hp);
			}
			Host.Step(Frame);
		}
	}

	/// <summary>Holds the player 4 units left of the target at its height and attacks with the left key.</summary>
	public static void Attack(Transform target, int times)
	{
		for (int i = 0; i < times; i++)
		{
			Hold(target.position + new Vector3(-4, 0, 0), Frame, 25);
			Host.Press(KeyCode.LeftArrow);
			Hold(target.position + new Vector3(-4, 0, 0), 0.14f, 25);
		}
	}

	public static object Get(object o, string field)
	{
		return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
	}

	public static void Set(object o, string field, object value)
	{
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
	}

	public static void Click(string name)
	{
		Host.Click(Camera.main.WorldToScreenPoint(Find(name).transform.position));
		Host.Step(Frame);
	}

	/// <summary>Clicks the GUI button of that label drawn in the last frame; false when there is none.</summary>
	public static bool Button(string label)
	{
		GUIItem b = Drawn("Button", label);
		if (b == null)
		{
			return false;
		}
		Host.Click(new Vector2(b.rect.x + b.rect.width / 2, Screen.height - b.rect.y - b.rect.height / 2));
		Host.Step(Frame);
		return true;
	}

	/// <summary>The first thing of that kind drawn in the last frame whose text, without its tags, is the given one.</summary>
	public static GUIItem Drawn(string kind, string text)
	{
		foreach (GUIItem item in Host.gui)
		{
			if (item.kind == kind && Plain(item.text) == text)
			{
				return item;
			}
		}
		return null;
	}

	public static List<string> Texts(string kind)
	{
		List<string> texts = new List<string>();
		foreach (GUIItem item in Host.gui)
		{
			if (item.kind == kind)
			{
				texts.Add(Plain(item.text));
			}
		}
		return texts;
	}

	/// <summary>The HP figure drawn in the bar.</summary>
	public static int Hp()
	{
		return int.Parse(Texts("Box")[0]);
	}

	/// <summary>The colour of the last full-screen fade drawn in the last frame.</summary>
	public static Color Fade()
	{
		Color color = new Color();
		foreach (GUIItem item in Host.gui)
		{
			if (item.kind == "DrawTexture" && item.text == "white")
			{
				color = item.color;
			}
		}
		return color;
	}

	/// <summary>Puts the object on the player for one frame.</summary>
	public static void Bump(Transform t)
	{
		t.position = Man.position;
		Host.Step(Frame);
	}

	public static Transform Spawn(Transform prefab)
	{
		Transform t = (Transform)Object.Instantiate(prefab, new Vector3(0, 300, 0), Quaternion.identity);
		Host.Step(Frame);
		return t;
	}

	public static string Texture(GameObject g)
	{
		return g.renderer.material.mainTexture.name;
	}

	public static string Plain(string text)
	{
		return text == null ? null : Regex.Replace(text, "<[^>]*>", "");
	}

	public static void Touch(string guiTexture)
	{
		GameObject g = Find(guiTexture);
		Rect inset = g.guiTexture.pixelInset;
		Host.Touch(new Vector2(g.transform.position.x * Screen.width + inset.x + inset.width / 2, inset.y + inset.height / 2));
	}
}
