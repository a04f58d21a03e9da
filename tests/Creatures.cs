/*
 * Drives single creatures, platforms and items in stages two to five, and checks the state each
 * one then shows: tag, scale, texture, collider, position or score text. Each test opens a scene
 * through Play.Open and then switches between two helpers. Play.Hold pins the player, and its HP
 * when one is given, for each 0.02 s frame. Play.Bump moves an object onto the player for one
 * frame. Tests that reopen another scene partway through start from a reset host with only the
 * prefs they pass.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The creatures' and items' own rules (job 13), grouped by where they live.</summary>
public class Creatures
{
	/// <summary>
	/// Holding HP at 20 keeps the player alive through the hits, so only the creatures' own timers
	/// decide what is seen: 0.1 s is five frames and 10 s is 500.
	/// </summary>
	[Fact]
	public void BbockaTurtleAndJossKeepTheirCycles()
	{
		Play.Open("Stage_2", "currentStage", 5);
		StageMan_2 stage = (StageMan_2)Play.Controller;
		Play.Hold(new Vector3(0, -50, 0), 0.1f, 20);
		Transform bbocka = stage.Mon_bbocka;
		Play.Bump(bbocka);
		// One touch grows bbocka to scale 5, swaps its texture and turns its collider off. Ten
		// seconds later it is a dacco at scale 2 with the collider back.
		Assert.Equal(5, bbocka.localScale.x);
		Assert.Equal("bbocka2", Play.Texture(bbocka.gameObject));
		Assert.False(bbocka.collider.enabled);
		Play.Hold(new Vector3(0, -50, 0), 10, 20);
		Assert.Equal("dacco", bbocka.tag);
		Assert.Equal(2, bbocka.localScale.x);
		Assert.True(bbocka.collider.enabled);
		// A touch while it is tagged dacco grows BlackImage to 11 within 0.2 s, and the tag
		// returns to bbocka ten seconds later.
		Play.Bump(bbocka);
		Play.Hold(new Vector3(0, -50, 0), 0.2f, 20);
		Assert.Equal(11, bbocka.GetComponent<Mon_bbocka>().BlackImage.localScale.x);
		Play.Hold(new Vector3(0, -50, 0), 10, 20);
		Assert.Equal("bbocka", bbocka.tag);

		Transform turtle = stage.Mon_turtle;
		Assert.Equal("turtle", turtle.tag);
		float manY = Play.Man.position.y;
		// Bumping the turtle shows a score text between y 0 and 1, retags it crab and drops it 200
		// below the player.
		Play.Bump(turtle);
		List<GameObject> texts = Host.All("txtScore(Clone)");
		Assert.InRange(texts[texts.Count - 1].transform.position.y, 0, 1);
		Assert.Equal("crab", turtle.tag);
		Assert.Equal(manY - 200, turtle.position.y, 0);
		// This Hold passes no HP, so the figure read next is live. Bumping the crab turns it back
		// into a turtle, and two seconds later HP is exactly 2 lower.
		Play.Hold(new Vector3(0, -50, 0), 0.1f);
		int hp = Play.Hp();
		Play.Bump(turtle);
		Assert.Equal("turtle", turtle.tag);
		Play.Hold(new Vector3(0, -50, 0), 2);
		Assert.Equal(hp - 2, Play.Hp());

		// Runs until the clock reads about 22.1 s, however long the steps above took, so the first
		// airJoss is checked at a fixed point of its cycle.
		Play.Hold(new Vector3(0, -50, 0), 22.1f - Time.time, 20);
		Assert.Single(Host.All("airJoss(Clone)"));
		Assert.Equal(-68, Host.All("airJoss(Clone)")[0].transform.position.y, 0);
		Play.Hold(new Vector3(0, -50, 0), 1, 20);
		Assert.Equal(2, Host.All("airJoss(Clone)").Count);
		Play.Hold(new Vector3(0, -50, 0), 1.5f, 20);
		Assert.InRange(stage.Mon_Joss.position.y, -70, -50);
		Play.Hold(new Vector3(0, -50, 0), 2, 20);
		// Joss ends at (-10, 0, -0.1), compared as formatted text so small float noise is
		// absorbed.
		Assert.Equal(new Vector3(-10, 0, -0.1f).ToString(), stage.Mon_Joss.position.ToString());
	}

	[Fact]
	public void BirdsFlyAcrossAndDrop()
	{
		Play.Open("Stage_2", "currentStage", 1);
		StageMan_2 stage = (StageMan_2)Play.Controller;
		// Spawn places the bird at x 0, so an x outside (-10, 10) shows that the bird moved itself
		// to one side in its first frame. Half a second later it is nearer the centre.
		Transform bird = Play.Spawn(stage.bird);
		float x = bird.position.x;
		Assert.True(x < -10 || x >= 10);
		Play.Hold(new Vector3(0, 5, 0), 0.5f);
		Assert.True(x < 0 ? bird.position.x > x : bird.position.x < x);
		// A bumped bird turns upside down, shows a red -1000 and falls more than one unit in 0.5
		// s.
		Play.Bump(bird);
		Assert.Equal(180, bird.eulerAngles.z);
		Assert.Equal("<color=red><size=22>-1000</size></color>", Host.All("txtScore(Clone)")[0].guiText.text);
		float y = bird.position.y;
		Play.Run(0.5f);
		Assert.True(bird.position.y < y - 1);

		Play.Open("Stage_3", "currentStage", 1);
		StageMan_3 stage3 = (StageMan_3)Play.Controller;
		Transform jumping = Play.Spawn(stage3.bird);
		Assert.Equal(0, jumping.eulerAngles.z);
		// In stage three, a player shot placed on the bird flips it within 0.1 s, and no bird
		// clone is left after one second.
		Object.Instantiate(stage3.mamed_Att, jumping.position, Quaternion.identity);
		Play.Run(0.1f);
		Assert.Equal(180, jumping.eulerAngles.z);
		Play.Run(1);
		Assert.Empty(Host.All("bird(Clone)"));
	}

	[Fact]
	public void ItemsAndPlatformsKeepTheirRules()
	{
		Play.Open("Stage_5", "currentStage", 1);
		Transform eye = Play.Find("ManEye").transform;
		Assert.Equal(450, eye.position.y);
		// Holding the player at 470 for 5.1 s lifts ManEye from 450 to 850, and leaves no branch
		// below y 0.
		Play.Hold(new Vector3(0, 470, 0), 5.1f, 20);
		Assert.Equal(850, eye.position.y);
		Assert.Empty(Host.All("branch(Clone)").FindAll(delegate(GameObject b) { return b.transform.position.y < 0; }));

		Play.Open("Stage_4", "currentStage", 1);
		Transform eye4 = ((StageMan_4)Play.Controller).ManEye;
		eye4.gameObject.SetActive(true);
		Play.Run(Play.Frame);
		// The stage four ManEye places itself within -100 to 99 on both axes, and is gone one
		// frame after it is touched.
		Assert.InRange(eye4.position.x, -100, 99);
		Assert.InRange(eye4.position.y, -100, 99);
		Play.Bump(eye4);
		Play.Run(Play.Frame);
		Assert.Null(Play.Find("ManEye"));

		Play.Open("Stage_2", "currentStage", 1);
		Transform set = Play.Spawn(((StageMan_2)Play.Controller).footingBar_Set1);
		Transform footing = Host.All("footing")[0].transform;
		Assert.NotEqual(0, set.position.x);
		string[] wear = { "3_step_1", "3_step_0" };
		// Each 0.1 s stand followed by 0.3 s away wears the footing one step, first 3_step_1 and
		// then 3_step_0. The third stand plays Ani_Footing1, and 1.5 s later one footing remains.
		for (int i = 0; i < 2; i++)
		{
			Play.Hold(footing.position + new Vector3(0, 0.5f, 0), 0.1f, 20);
			Assert.Equal(wear[i], Play.Texture(footing.gameObject));
			Play.Hold(new Vector3(0, 50, 0), 0.3f, 20);
		}
		Play.Hold(footing.position + new Vector3(0, 0.5f, 0), 0.1f, 20);
		Assert.Equal("Ani_Footing1", footing.animation.played);
		Play.Hold(new Vector3(0, 50, 0), 1.5f, 20);
		Assert.Single(Host.All("footing"));

		// A bare object with TestBranch and Test_test ends up at y -0.4 after one second with its
		// texture mirrored on x. JumppingDead removes it within a frame.
		GameObject test = new GameObject("test");
		test.AddComponent<Renderer>();
		test.AddComponent<TestBranch>();
		test.AddComponent<Test_test>();
		Play.Run(1);
		Assert.Equal(-0.4f, test.transform.position.y, 2);
		Assert.Equal(-1, test.renderer.material.mainTextureScale.x);
		test.SendMessage("JumppingDead", SendMessageOptions.RequireReceiver);
		Play.Run(Play.Frame);
		Assert.Null(Play.Find("test"));
	}

	[Fact]
	public void IconGirlsKickMoveOrTurn()
	{
		Play.Open("Stage_4", "currentStage", 1, "StageGirl6", 1);
		Play.Hold(new Vector3(0, 300, 0), 1.1f);
		Transform icon = Play.Find("icon_girl").transform;
		((Transform)Object.Instantiate(icon, new Vector3(0, 300, 0), Quaternion.identity)).GetComponent<Icon_Girl>().GirliconChick(13, 0);
		// Touching the original icon for two frames drops its collider, doubles its scale and
		// shows girl6.
		Play.Hold(icon.position, 0.04f);
		Assert.Null(icon.collider);
		Assert.Equal(2, icon.localScale.x);
		Assert.Equal("girl6", Play.Texture(icon.gameObject));

		Play.Open("Stage_5", "currentStage", 1, "St2_Mamed7", 1);
		Play.Hold(new Vector3(0, 300, 0), 1.1f);
		icon = Play.Find("icon_girl").transform;
		float y = icon.position.y;
		// With St2_Mamed7 saved, two frames of touch retag the icon BIRD and lift it 790 to 800
		// units.
		Play.Hold(icon.position, 0.04f);
		Assert.Equal("BIRD", icon.tag);
		Assert.InRange(icon.position.y, y + 790, y + 800);

		Play.Open("Stage_3", "currentStage", 1, "StageGirl9", 1);
		// After 161 s there is exactly one octo_panel. Touching the icon gives a red fade within a
		// second, and the panel is gone one second after that.
		Play.Hold(new Vector3(-5, 8, 0), 161, 25);
		Assert.Single(Host.All("octo_panel(Clone)"));
		icon = Play.Find("icon_girl").transform;
		Play.Hold(icon.position, 0.04f, 25);
		Play.Hold(new Vector3(-5, 8, 0), 1, 25);
		Color red = Play.Fade();
		Assert.True(red.r > 0.3f && red.g == 0 && red.a > 0.2f);
		Play.Hold(new Vector3(-5, 8, 0), 1, 25);
		Assert.Empty(Host.All("octo_panel(Clone)"));
	}

	[Fact]
	public void StageThreeShotsAndObstaclesLeaveTheScreen()
	{
		Play.Open("Stage_3", "currentStage", 1);
		StageMan_3 stage = (StageMan_3)Play.Controller;
		Host.Press(KeyCode.LeftArrow);
		Play.Hold(new Vector3(-5, 8, 0), Play.Frame);
		Transform shot = Host.All("mamed_Att(Clone)")[0].transform;
		// Two frames after the key press the shot is at x -3.9, while the player is held at -5.
		Play.Hold(new Vector3(-5, 8, 0), Play.Frame);
		Assert.Equal(-3.9f, shot.position.x, 3);
		Play.Hold(new Vector3(-5, 8, 0), 0.3f);
		Assert.Empty(Host.All("mamed_Att(Clone)"));

		Transform att = stage.octo_panel.GetComponent<octo_panel>().octo_att;
		// An octo_att placed at (0, 3) reaches x -1.7 in five frames.
		Transform bullet = (Transform)Object.Instantiate(att, new Vector3(0, 3, 0), Quaternion.identity);
		Play.Hold(new Vector3(-5, 8, 0), 0.1f);
		Assert.Equal(-1.7f, bullet.position.x, 1);
		Play.Hold(new Vector3(-5, 8, 0), 0.4f);
		Assert.Empty(Host.All("octo_att(Clone)"));

		// Steps 0.1 s at a time until a branch exists. The check below pairs branches by list
		// index, so it needs Host.All to keep the same order through that second.
		while (Host.All("branch(Clone)").Count == 0)
		{
			Play.Hold(new Vector3(-5, 8, 0), 0.1f, 25);
		}
		List<float> xs = new List<float>();
		foreach (GameObject b in Host.All("branch(Clone)"))
		{
			xs.Add(b.transform.position.x);
		}
		Play.Hold(new Vector3(-5, 8, 0), 1, 25);
		List<GameObject> branches = Host.All("branch(Clone)");
		for (int i = 0; i < xs.Count; i++)
		{
			// Each branch moves 3 units left per second, so one at 10 ends at 7.
			Assert.Equal(xs[i] - 3, branches[i].transform.position.x, 1);
		}
		Play.Hold(new Vector3(-5, 8, 0), 25, 25);
		for (int i = 1; i <= 3; i++)
		{
			Assert.True(Play.Find("St3_bong" + i).transform.position.x > -25);
		}
	}
}
