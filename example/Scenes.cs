// The scenes of the start: the Unity engine's scenes, prefabs and art are not in the repository, so each scene
// that the code loads is built here in code, in its plainest working form: the objects that the scripts find by
// name, one object for each field that they read, and prefabs (kept under an inactive holder) with the
// components and tags that the code reads.
using System;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Holder for the current scene's prefabs; Camera() replaces it with a fresh inactive object at
	/// the start of every scene, so objects made under it stay out of play until copied, and any
	/// Obj(..., parent: prefabs) call must come after Camera() or it would land under the previous
	/// scene's holder.
	/// </summary>
	private static Transform prefabs;

	public static void Register()
	{
		// Scene names map to builder methods that run when the host loads that name; a name not
		// registered here has no builder.
		Host.scenes["StageSelect"] = StageSelectScene;
		Host.scenes["Stage_2"] = Stage2;
		Host.scenes["Stage_3"] = Stage3;
		Host.scenes["Stage_4"] = Stage4;
		Host.scenes["Stage_5"] = Stage5;
	}

	/// <summary>An object with a renderer, of size (w, h) at local (x, y, z); a collider when solid.</summary>
	private static GameObject Obj(string name, string tag = "Untagged", float w = 1, float h = 1, bool solid = false, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		g.tag = tag;
		// The parent is set before the local position and scale, so x, y and z are taken relative
		// to the parent, or to the world when it is null.
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		// Size goes through the scale because a collider is a box of the object's scale: w 2, h 2
		// gives a 2 by 2 box, and z stays 1.
		g.transform.localScale = new Vector3(w, h, 1);
		g.AddComponent<Renderer>();
		if (solid)
		{
			g.AddComponent<Collider>();
		}
		return g;
	}

	private static GameObject Hidden(string name, string tag = "Untagged", float w = 1, float h = 1, bool solid = false)
	{
		GameObject g = Obj(name, tag, w, h, solid);
		g.SetActive(false);
		return g;
	}

	/// <summary>Sets a script's field by name when the script has one.</summary>
	private static void Set(object script, string field, object value)
	{
		// A script without the field is skipped silently, so the shared Stage<T> can offer fields
		// that only some stage controllers declare.
		FieldInfo f = script.GetType().GetField(field);
		if (f != null)
		{
			// Only this one conversion is made: a GameObject given for a Transform field becomes
			// its transform, and any other mismatch goes to SetValue as it is.
			if (value is GameObject && f.FieldType == typeof(Transform))
			{
				value = ((GameObject)value).transform;
			}
			f.SetValue(script, value);
		}
	}

	/// <summary>Each public field still empty gets a plain object named after it.</summary>
	private static void Wire(MonoBehaviour script)
	{
		// Fields that are already set are kept, so every builder calls Wire last, after its own
		// assignments. Types other than the five handled here, such as numbers and arrays, keep
		// their defaults.
		foreach (FieldInfo f in script.GetType().GetFields())
		{
			if (f.IsStatic || f.GetValue(script) != null)
			{
				continue;
			}
			if (f.FieldType == typeof(AudioClip) || f.FieldType == typeof(GUISkin))
			{
				// AudioClip and GUISkin are made with their parameterless constructors and get the
				// field's name, so a sound or skin can be told apart by name.
				UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(f.FieldType);
				o.name = f.Name;
				f.SetValue(script, o);
			}
			else if (f.FieldType == typeof(GameObject))
			{
				f.SetValue(script, Obj(f.Name));
			}
			else if (f.FieldType == typeof(Transform))
			{
				f.SetValue(script, Obj(f.Name).transform);
			}
			else if (f.FieldType == typeof(GUITexture))
			{
				f.SetValue(script, Obj(f.Name).AddComponent<GUITexture>());
			}
		}
	}

	private static GameObject Camera(float y, float size)
	{
		// Each scene starts here, so this is also where the prefab holder is renewed.
		prefabs = Hidden("Prefabs").transform;
		GameObject cam = Obj("Main Camera", "MainCamera", y: y, z: -10);
		// The half height in world units: size 10 gives a view 20 units high, and on the 640 by
		// 960 screen about 13.3 units wide.
		cam.AddComponent<UnityEngine.Camera>().orthographicSize = size;
		return cam;
	}

	private static void StageSelectScene()
	{
		Camera(0, 10);
		GameObject strip = Obj("StageSelect");
		StageSelect select = strip.AddComponent<StageSelect>();
		// The bird is a prefab under the holder, inactive until copied, and it carries the score
		// text that its copies share.
		select.bird = Obj("bird", "BIRD", 1.5f, 1, false, prefabs);
		select.bird.AddComponent<TestBird>().txtScore = Obj("txtScore", parent: prefabs).AddComponent<GUIText>().transform;
		select.titleImage = Obj("titleImage", y: 7).transform;
		select.girlImage = Obj("girlImage", y: -7).transform;
		// NextButton sits at z -1, in front of the stage buttons, and has a collider so that a
		// click ray can hit it.
		select.nextButton = Obj("NextButton", "NextButton", 2, 1, true, null, 4.5f, -8, -1).transform;
		select.nextButton.gameObject.AddComponent<Animation>();
		// Six world pages 15 units apart, twelve buttons each, named Button_WORLD_NUMBER.
		for (int world = 1; world <= 6; world++)
		{
			for (int n = 1; n <= 12; n++)
			{
				// Three columns 3 units apart and four rows 3 apart, shifted 15 per world. For
				// world 2, button 5: x = 15 + 3 * (4 % 3 - 1) = 15 and y = 5 - 3 * (4 / 3) = 2, so
				// the rows fall at y 5, 2, -1 and -4.
				GameObject b = Obj("Button_" + world + "_" + n, "SelectStage", 2, 2, true, strip.transform, 15 * (world - 1) + 3 * ((n - 1) % 3 - 1), 5 - 3 * ((n - 1) / 3), -1);
				b.AddComponent<Animation>();
				MonoBehaviour button;
				switch (world)
				{
					case 1: button = b.AddComponent<StageButton>(); break;
					case 2: button = b.AddComponent<StageButton_St2>(); break;
					case 3: button = b.AddComponent<StageButton_St3>(); break;
					case 4: button = b.AddComponent<StageButton_St4>(); break;
					case 5: button = b.AddComponent<StageButton_St5>(); break;
					default: button = b.AddComponent<StageButton_St6>(); break;
				}
				// The six button classes are set by field name, so each one gets buttonNum only if
				// it declares it.
				Set(button, "buttonNum", n);
			}
		}
	}

	/// <summary>What every stage has: camera, Sky, Man with the stage's controller, Facebook, pause panel, the
	/// touch buttons, pickups and creatures.</summary>
	private static T Stage<T>(int num, float cameraY, float cameraSize, float manX, float manY) where T : MonoBehaviour, new()
	{
		GameObject cam = Camera(cameraY, cameraSize);
		// The Sky is a child of the camera, so it follows the camera; CameraShake moves only its
		// local offset.
		Obj("Sky", parent: cam.transform, z: 20).AddComponent<CameraShake>();
		GameObject man = Obj("Man", "PlayerMan", 1, 1, true, null, manX, manY);
		man.AddComponent<AudioSource>();
		// The controller sits on Man, so its transform is the player's; Stage5 relies on this when
		// it hands s.transform to Stage.
		T s = man.AddComponent<T>();
		GameObject facebook = Obj("FacebookManager");
		facebook.AddComponent<Game.FBManager>();
		Set(s, "FacebookManager", facebook.transform);
		GameObject pause = Obj("paush_main", parent: cam.transform, z: 5);
		pause.AddComponent<Pause>().StageNum = num;
		string[] buttons = { "Pause_play", "Pause_replay", "Pause_list", "Pause_exit" };
		for (int i = 0; i < buttons.Length; i++)
		{
			// The four pause buttons stack down the panel at y 3, 1, -1 and -3, each with a
			// collider for clicks.
			Obj(buttons[i], "Untagged", 4, 1.5f, true, pause.transform, 0, 3 - 2 * i);
		}
		// The panel is turned off only after its children are built, so all of them start inactive
		// along with it.
		pause.SetActive(false);
		Set(s, "paush_main", pause.transform);
		Set(s, "btnLeft1", Obj("btnLeft1").AddComponent<GUITexture>());
		Set(s, "btnRight2", Obj("btnRight2", x: 0.4f).AddComponent<GUITexture>());

		// One score text, kept under the prefab holder, is shared by the bird and all three
		// creatures.
		Transform txt = Obj("txtScore", parent: prefabs).AddComponent<GUIText>().transform;
		Set(s, "gift", Obj("gift", "Air_1", 1, 1, true, prefabs).transform);
		Set(s, "jumpAir", Obj("jumpAir", parent: prefabs).transform);
		Set(s, "downMonster", Obj("downMonster", "down", 3, 3, true, prefabs).transform);
		GameObject bird = Obj("bird", "BIRD", 1.5f, 1, true, prefabs);
		// Stage 3's bird uses Jumping; every other stage uses TestBird.
		if (num == 3)
		{
			bird.AddComponent<Jumping>().txtScore = txt;
		}
		else
		{
			bird.AddComponent<TestBird>().txtScore = txt;
		}
		Set(s, "bird", bird.transform);
		GameObject branch = Obj("branch", "FootingBar", 3, 0.5f, true, prefabs);
		branch.AddComponent<Footing>();
		Set(s, "branch", branch.transform);
		// Stage 4 has no goal and no jewel of these names: its panels take the tag Jewel.
		if (num != 4)
		{
			// sGoal is passed as a GameObject; Set turns it into its transform when the
			// controller's field is a Transform.
			Set(s, "sGoal", Obj("sGoal", "Goal", 30, 1, true));
			Set(s, "jewelry", Obj("jewelry", "Jewel", 1, 1, true).transform);
			Set(s, "icon_jewelry", Hidden("icon_jewelry").transform);
		}
		GameObject eye = Obj("ManEye", "Item", 1, 1, true);
		if (num == 4)
		{
			eye.AddComponent<St4_Eye>();
		}
		else
		{
			eye.AddComponent<Item_ManEye>();
		}
		Set(s, "ManEye", eye.transform);
		// Stages 3 to 5 have the icon girl.
		if (num != 2)
		{
			// The icon girl starts hidden, so it only appears once a script turns it on.
			GameObject girl = Hidden("icon_girl", "IcGirl", 2, 2, true);
			girl.AddComponent<Icon_Girl>();
			Set(s, "icon_girl", girl);
		}

		// Mon_bbocka starts 100 units up, out of the camera's view.
		GameObject bbocka = Obj("Mon_bbocka", "bbocka", 2, 2, true, null, 0, 100);
		Mon_bbocka b = bbocka.AddComponent<Mon_bbocka>();
		b.txtScore = txt;
		b.BlackImage = Obj("BlackImage", parent: bbocka.transform).transform;
		Set(s, "Mon_bbocka", bbocka.transform);
		GameObject joss = Obj("Mon_Joss", "joss", 2, 2, true, null, -10);
		Mon_Joss j = joss.AddComponent<Mon_Joss>();
		j.txtScore = txt;
		j.airJoss = Obj("airJoss", "joss", 2, 2, true, prefabs).transform;
		Set(s, "Mon_Joss", joss.transform);
		GameObject turtle = Hidden("Mon_turtle", "turtle", 2, 2, true);
		// Hidden takes no position, so the turtle is placed afterwards, hidden and far up at x
		// -10.
		turtle.transform.position = new Vector3(-10, 100, 0);
		turtle.AddComponent<Mon_turtle>().txtScore = txt;
		Set(s, "Mon_turtle", turtle.transform);
		// The controller is returned so each stage builder can add its own fields before calling
		// Wire.
		return s;
	}

	private static void Stage2()
	{
		StageMan_2 s = Stage<StageMan_2>(2, -2, 10, 0, 0);
		// The spawn point rides with the camera, 12 units below its centre.
		Obj("spPoint", parent: UnityEngine.Camera.main.transform, y: -12, z: 10);
		Obj("Stage2Girl", x: 3, y: -2, z: 1);
		GameObject set = Obj("footingBar_Set1", parent: prefabs);
		Transform step = Obj("stepAni", parent: prefabs).transform;
		// i takes only -1 and 1, so the set holds two footings, at x -3 and x 3, sharing one step
		// animation prefab.
		for (int i = -1; i <= 1; i += 2)
		{
			GameObject footing = Obj("footing", "FootingBar", 2.5f, 0.5f, true, set.transform, 3 * i);
			footing.AddComponent<Animation>();
			footing.AddComponent<Footing_2>().stepAni = step;
		}
		s.footingBar_Set1 = set.transform;
		s.item_mamedW = Obj("item_mamedW", "mamedW", 1, 1, true).transform;
		s.icon_mamedW = Hidden("icon_mamedW").transform;
		Wire(s);
	}

	private static void Stage3()
	{
		// The camera starts at y 9 and Man at (-5, 8), higher than on the other stages.
		StageMan_3 s = Stage<StageMan_3>(3, 9, 11, -5, 8);
		s.mamed_Att = Obj("mamed_Att", "Attack", 1, 1, true, prefabs).transform;
		s.mamed_Att.gameObject.AddComponent<St3_mamed_Att>();
		Transform att = Obj("octo_att", "bDMG", 1, 1, true, prefabs).transform;
		att.gameObject.AddComponent<octo_att>();
		GameObject panel = Obj("octo_panel", "Untagged", 3, 3, true, prefabs, 0, 0);
		octo_panel p = panel.AddComponent<octo_panel>();
		p.octo_att = att;
		p.octoEye = Obj("octoEye", parent: panel.transform).transform;
		p.Att_Ipt = Obj("Att_Ipt", parent: panel.transform).transform;
		s.octo_panel = panel.transform;
		// There are three bongs at x -40, -35 and -30, numbered 1 to 3; the octopus gets only the
		// third, while tutos gets all three.
		Transform[] bong = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			bong[i] = Obj("St3_bong" + (i + 1), w: 2, h: 2, x: -40 + 5 * i).transform;
			bong[i].gameObject.AddComponent<St3_bong>().bongNum = i + 1;
		}
		GameObject octopus = Boss("Octopus");
		St3_Octopus o = octopus.AddComponent<St3_Octopus>();
		o.octo_att = att;
		o.Att_Ipt = Obj("Att_Ipt", parent: octopus.transform).transform;
		o.St3_bong = bong[2];
		s.octopus = octopus.transform;
		GameObject tutos = Boss("tutos");
		St3_Tutos t = tutos.AddComponent<St3_Tutos>();
		t.octo_att = att;
		t.Att_Ipt = Obj("Att_Ipt", parent: tutos.transform).transform;
		t.St3_bong1 = bong[0];
		t.St3_bong2 = bong[1];
		t.St3_bong3 = bong[2];
		// StageMan is the Man object, since that is where the controller sits.
		t.StageMan = s.gameObject;
		s.tutos = tutos.transform;
		Wire(s);
	}

	/// <summary>A boss waiting right of the screen, hidden, with its collider off until it comes in.</summary>
	private static GameObject Boss(string name)
	{
		GameObject boss = Hidden(name, "Untagged", 4, 4, true);
		boss.transform.position = new Vector3(12, 8, 0);
		// The collider is turned off after Hidden, so the boss can be neither hit nor clicked
		// until a script turns the collider back on.
		boss.collider.enabled = false;
		return boss;
	}

	private static void Stage4()
	{
		StageMan_4 s = Stage<StageMan_4>(4, 3, 10, 0, 3);
		// The scan panel takes the Jewel tag, because stage 4 has no jewelry object of its own.
		GameObject panel = Obj("Scan_panel", "Jewel", 3, 3, true, prefabs);
		Scan_panel p = panel.AddComponent<Scan_panel>();
		p.octoEye = Obj("octoEye", parent: panel.transform).transform;
		p.Att_Ipt = Obj("Att_Ipt", parent: panel.transform).transform;
		s.Scan_panel = panel.transform;
		s.octoGirl = Hidden("octoGirl", "Untagged", 3, 3, true);
		s.octoGirl.AddComponent<St4_octopus>();
		s.daccoGirl = Hidden("daccoGirl");
		Wire(s);
	}

	private static void Stage5()
	{
		StageMan_5 s = Stage<StageMan_5>(5, 2.1f, 10, 0, 0);
		Obj("spPoint", parent: UnityEngine.Camera.main.transform, y: 12, z: 10);
		// CsBranch is added to the prefab before copying, so every branch copied below carries it
		// too.
		s.branch.gameObject.AddComponent<CsBranch>();
		// The first branches under the climber, up to where the spawning takes over.
		for (float y = -2; y < 14; y += 6.4f)
		{
			// The loop places branches at y -2, 4.4 and 10.8; the next step, 17.2, is past 14, so
			// there are three.
			UnityEngine.Object.Instantiate(s.branch, new Vector3(0, y, 0.3f), Quaternion.identity);
		}
		Obj("Girl", x: -3, y: 5, z: 1);
		Obj("stage", z: 2).AddComponent<Stage>().Man = s.transform;
		// The jewel is moved to y 150, far above the start.
		s.jewelry.position = new Vector3(2, 150, 0);
		Wire(s);
	}
}
