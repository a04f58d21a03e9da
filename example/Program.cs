// The start: a console program that plays the Unity engine's host part for the game's scripts, through the
// engine stand-in. It loads the scene named on the command line, runs frames and takes commands, one a line:
//   pref KEY VALUE   set a saved value (before the first other command, the scene sees it when it loads)
//   platform NAME    WindowsPlayer, Android or IPhonePlayer
//   run SECONDS      run frames of 0.02 s
//   key NAME         press a key for one frame (Escape, LeftArrow, RightArrow)
//   axis VALUE       hold the Horizontal axis at a value
//   click NAME       click at a named object's screen point, for one frame
//   button LABEL     click the GUI button with that label, for one frame
//   touch NAME       hold a touch on a named GUITexture; "touch" alone lets go
//   load SCENE       load a scene
//   where NAME       a named object's position, texture and animation
//   show             what the GUI drew in the last frame, the player's position, the saved values
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Program
{
	private const float Frame = 0.02f;

	public static void Main(string[] args)
	{
		Scenes.Register();
		Host.Reset(1);
		string scene = args.Length > 0 ? args[0] : "StageSelect";
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			string[] word = line.Trim().Split(new char[] { ' ' }, 2);
			string arg = word.Length > 1 ? word[1].Trim() : "";
			if (word[0] == "pref")
			{
				string[] pair = arg.Split(' ');
				PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
				continue;
			}
			if (word[0] == "platform")
			{
				Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), arg);
				continue;
			}
			if (word[0] == "" || word[0].StartsWith("#"))
			{
				continue;
			}
			if (scene != null)
			{
				Host.Load(scene);
				scene = null;
			}
			Command(word[0], arg);
		}
	}

	private static void Command(string command, string arg)
	{
		switch (command)
		{
			case "run":
				Host.Run(float.Parse(arg), Frame);
				break;
			case "key":
				Host.Press((KeyCode)Enum.Parse(typeof(KeyCode), arg));
				Host.Step(Frame);
				break;
			case "axis":
				Host.axis = float.Parse(arg);
				break;
			case "click":
				GameObject target = Named(arg);
				if (target == null)
				{
					return;
				}
				Host.Click(UnityEngine.Camera.main.WorldToScreenPoint(target.transform.position));
				Host.Step(Frame);
				break;
			case "button":
				foreach (GUIItem item in Host.gui)
				{
					if (item.kind == "Button" && item.text == arg)
					{
						Host.Click(new Vector2(item.rect.x + item.rect.width / 2, Screen.height - item.rect.y - item.rect.height / 2));
						Host.Step(Frame);
						return;
					}
				}
				Console.WriteLine("no button " + arg);
				break;
			case "touch":
				GameObject button = GameObject.Find(arg);
				if (button == null || button.guiTexture == null)
				{
					Host.Touch();
					return;
				}
				Rect inset = button.guiTexture.pixelInset;
				Vector3 p = button.transform.position;
				Host.Touch(new Vector2(p.x * Screen.width + inset.x + inset.width / 2, p.y * Screen.height + inset.y + inset.height / 2));
				break;
			case "load":
				Host.Load(arg);
				break;
			case "show":
				Show();
				break;
			case "where":
				GameObject g = Named(arg);
				if (g == null)
				{
					return;
				}
				Material m = g.renderer == null ? null : g.renderer.material;
				Console.WriteLine(arg + " at " + g.transform.position + (m != null && m.mainTexture != null ? " texture " + m.mainTexture.name : "") + (g.animation != null ? " animation " + g.animation.played : ""));
				break;
			default:
				Console.WriteLine("unknown command " + command);
				break;
		}
	}

	private static GameObject Named(string name)
	{
		GameObject g = GameObject.Find(name);
		if (g == null)
		{
			Console.WriteLine("no active object " + name);
		}
		return g;
	}

	private static void Show()
	{
		Console.WriteLine("time " + Time.time.ToString("0.00"));
		foreach (GUIItem item in Host.gui)
		{
			string text = item.text == null ? "" : Regex.Replace(item.text, "<[^>]*>", "");
			Console.WriteLine("  " + item.kind + " " + text + (item.kind == "DrawTexture" ? " " + item.color : ""));
		}
		GameObject man = GameObject.Find("Man");
		if (man != null)
		{
			Console.WriteLine("Man at " + man.transform.position);
		}
		foreach (System.Collections.Generic.KeyValuePair<string, int> pref in Host.prefs)
		{
			Console.WriteLine("  pref " + pref.Key + " = " + pref.Value);
		}
	}
}
