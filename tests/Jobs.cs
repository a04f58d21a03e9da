/*
 * Walks each stage flow from end to end: world select, stages two to five through to their ending
 * or game over, pause, the Facebook end menu and touch controls. A test opens a scene with chosen
 * prefs and advances time with Play.Run or Play.Hold. It then checks effects outside the scene:
 * saved values in Host.prefs, the level requested in Host.levelAsked, Host.quit, and the GUI items
 * recorded in the last frame.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>One test for each job in shared/JOBS.md, through the scenes that the example builds.</summary>
public class Jobs
{
	[Fact]
	public void WorldSelectOpensOnTheSavedPage()
	{
		// Only savePage is passed, yet HightStage reads 1 right after opening. After 3.2 s the
		// select screen has scrolled to x -30.5 to -30.
		Play.Open("StageSelect", "savePage", 3);
		Assert.Equal(1, Host.prefs["HightStage"]);
		Play.Run(3.2f);
		Assert.InRange(Play.Find("StageSelect").transform.position.x, -30.5f, -30f);
		List<GameObject> birds = Host.All("bird(Clone)");
		Assert.True(birds.Count >= 2);
		float x = birds[0].transform.position.x;
		Play.Run(0.5f);
		Assert.NotEqual(x, birds[0].transform.position.x);
		// Escape on the select screen quits the application.
		Host.Press(KeyCode.Escape);
		Play.Run(Play.Frame);
		Assert.True(Host.quit);
	}

	[Fact]
	public void NextButtonCyclesTheWorlds()
	{
		Play.Open("StageSelect");
		// The girl textures expected for worlds 2 to 7. On the sixth click the title wraps back to
		// titleStage_1.
		string[] girls = { "girlMamed_2", "octopus_title", "rayder_title", "title_manJump", "girl0", "girl0" };
		for (int world = 2; world <= 7; world++)
		{
			Play.Click("NextButton");
			Assert.Equal("titleStage_" + (world == 7 ? 1 : world), Play.Texture(Play.Find("titleImage")));
			Assert.Equal(girls[world - 2], Play.Texture(Play.Find("girlImage")));
			// Each click plays Ani_nextButton2, which returns to Ani_nextButton1 within four
			// seconds. After six clicks the screen is back near x 0.
			Assert.Equal("Ani_nextButton2", Play.Find("NextButton").animation.played);
			Play.Run(4);
			Assert.Equal("Ani_nextButton1", Play.Find("NextButton").animation.played);
		}
		Assert.InRange(Play.Find("StageSelect").transform.position.x, 0, 0.5f);
	}

	[Fact]
	public void AnOpenWorldButtonLoadsItsStage()
	{
		Play.Open("StageSelect", "StageGirl1", 1);
		Play.Click("Button_2_1");
		// Opening a world saves its page and stage as prefs, and the scene then holds a Man with
		// StageMan_2.
		Assert.Equal("Stage_2", Host.levelAsked);
		Assert.Equal(2, Host.prefs["savePage"]);
		Assert.Equal(1, Host.prefs["currentStage"]);
		Assert.NotNull(Play.Find("Man").GetComponent<StageMan_2>());
	}

	[Fact]
	public void StageTwoPlays()
	{
		Play.Open("Stage_2", "currentStage", 1);
		Play.Run(1.02f);
		// One second in, the fade is about half done and the second label reads 37. After 0.8 s
		// more, HP has dropped from 20 to 19 with nothing touched.
		Assert.InRange(Play.Fade().a, 0.45f, 0.55f);
		Assert.Equal("37", Play.Texts("Label")[1]);
		Play.Run(0.8f);
		Assert.Equal(19, Play.Hp());
		Assert.True(Camera.main.transform.position.y < -2);
		// Axis 1 for half a second walks the player past x 1. After 40 s the stage ends on manEnd
		// and offers Replay.
		Host.axis = 1;
		Play.Run(0.5f);
		Host.axis = 0;
		Assert.True(Play.Man.position.x > 1);
		Play.Run(10);
		Assert.True(Host.All("branch(Clone)").Count > 1);
		Assert.True(Host.All("gift(Clone)").Count + Host.All("bird(Clone)").Count + Host.All("footingBar_Set1(Clone)").Count > 0);
		Play.Run(30);
		Assert.Equal("manEnd", Play.Texture(Play.Find("Man")));
		Assert.NotNull(Play.Drawn("Button", "Replay"));
	}

	[Fact]
	public void StageTwoKissEndingStoresTheStage()
	{
		Play.Open("Stage_2", "currentStage", 1);
		// Five frames each on the jewel and item_mamedW, then two on the goal, start the kiss
		// ending. Nine seconds later St2_Mamed1 is 1, there is no Replay, and Stage asks for
		// StageSelect.
		Play.Hold(Play.Find("jewelry").transform.position, 0.1f);
		Play.Hold(Play.Find("item_mamedW").transform.position, 0.1f);
		Play.Hold(Play.Find("sGoal").transform.position, 0.04f);
		Play.Run(9);
		Assert.Equal(1, Host.prefs["St2_Mamed1"]);
		Assert.Null(Play.Find("Stage2Girl"));
		Assert.Null(Play.Drawn("Button", "Replay"));
		Assert.True(Play.Button("Stage"));
		Assert.Equal("StageSelect", Host.levelAsked);
	}

	[Fact]
	public void StageThreePanelsAndOctopusLeadToTheGoal()
	{
		Play.Open("Stage_3", "currentStage", 7);
		// One left press gives exactly one shot, and the right key moves the player more than 3
		// units in 0.2 s.
		Host.Press(KeyCode.LeftArrow);
		Play.Run(Play.Frame);
		Assert.Single(Host.All("mamed_Att(Clone)"));
		float x = Play.Man.position.x;
		Host.Press(KeyCode.RightArrow);
		Play.Run(0.2f);
		Assert.True(Play.Man.position.x > x + 3);
		// A panel has appeared by 72 s. Ten attacks remove it without saving St2_Mamed7.
		Play.Hold(new Vector3(-5, 8, 0), 72, 25);
		Transform panel = Play.Find("octo_panel(Clone)").transform;
		Play.Attack(panel, 10);
		Play.Hold(new Vector3(-5, 8, 0), 1, 25);
		Assert.Null(Play.Find("octo_panel(Clone)"));
		Assert.False(Host.prefs.ContainsKey("St2_Mamed7"));
		Play.Bump(((StageMan_3)Play.Controller).jewelry);
		Play.Hold(new Vector3(-5, 8, 0), 30, 25);
		Transform octopus = Play.Find("Octopus").transform;
		// Fifteen attacks put the octopus in status 3 and 35 more finish it. The save of 3
		// follows, then Quit without Replay.
		Play.Attack(octopus, 15);
		Assert.Equal(3, Play.Get(octopus.GetComponent<St3_Octopus>(), "status"));
		Play.Attack(octopus, 35);
		Play.Hold(new Vector3(-5, 8, 0), 4, 25);
		Assert.Null(Play.Find("Octopus"));
		Assert.Equal(3, Host.prefs["St2_Mamed7"]);
		Play.Run(1);
		Assert.NotNull(Play.Drawn("Button", "Quit"));
		Assert.Null(Play.Drawn("Button", "Replay"));
	}

	[Fact]
	public void StageFourCountsThePanelsUntilTheClear()
	{
		Play.Open("Stage_4", "currentStage", 2);
		StageMan_4 stage = (StageMan_4)Play.Controller;
		List<GameObject> panels = Host.All("Scan_panel(Clone)");
		Assert.Equal(2, panels.Count);
		// The two panels must lie in different cells of the Region grid.
		Assert.NotEqual(Region(panels[0].transform.position), Region(panels[1].transform.position));
		Assert.Equal("140", Play.Texts("Label")[0]);
		Assert.NotNull(Play.Drawn("DrawTexture", "GageHead"));
		Assert.True(stage.dacco2.activeSelf);
		// The first panel swaps dacco2 for dacco1 without saving. The second hides dacco1, and
		// St2_Mamed2 reads 4 three seconds later.
		Play.Hold(panels[0].transform.position, 0.1f);
		Assert.False(stage.dacco2.activeSelf);
		Assert.True(stage.dacco1.activeSelf);
		Play.Run(3);
		Assert.False(Host.prefs.ContainsKey("St2_Mamed2"));
		Play.Hold(panels[1].transform.position, 0.1f);
		Assert.False(stage.dacco1.activeSelf);
		Play.Run(3);
		Assert.Equal(4, Host.prefs["St2_Mamed2"]);
		Assert.Null(Play.Drawn("Button", "Replay"));

		Play.Open("Stage_4", "currentStage", 13);
		Assert.Single(Host.All("Scan_panel(Clone)"));
	}

	/// <summary>
	/// Maps a point to one of nine cells, three columns by three rows split at -45 and 45. For
	/// example, (50, -50) gives 2*3+0 = 6 and (0, 0) gives 4.
	/// </summary>
	private static int Region(Vector3 p)
	{
		return (p.x < -45 ? 0 : p.x > 45 ? 2 : 1) * 3 + (p.y < -45 ? 0 : p.y > 45 ? 2 : 1);
	}

	[Fact]
	public void StageFiveClimbsToTheKiss()
	{
		Play.Open("Stage_5", "currentStage", 1);
		// Twenty steps of 3 units, five frames each, climb to y 57. A branch above 55 shows that
		// branches are made ahead of the player.
		for (float y = 0; y < 60; y += 3)
		{
			Play.Hold(new Vector3(0, y, 0), 0.1f);
		}
		bool above = false;
		foreach (GameObject b in Host.All("branch(Clone)"))
		{
			above |= b.transform.position.y > 55;
		}
		Assert.True(above);
		// At y 60 the stage object sits at 250 with stage_1. Two frames at 500 and then nine
		// seconds give St2_Mamed1 5 and a HighScore of 490 to 500, shown in a label.
		Play.Hold(new Vector3(0, 60, 0), 1.2f);
		Assert.Equal(250, Play.Find("stage").transform.position.y);
		Assert.Equal("stage_1", Play.Texture(Play.Find("stage")));
		Play.Hold(new Vector3(0, 500, 0), 0.04f);
		Play.Run(9);
		Assert.Equal(5, Host.prefs["St2_Mamed1"]);
		Assert.InRange(Host.prefs["HighScore"], 490, 500);
		Assert.NotNull(Play.Drawn("Label", "Sco: " + Host.prefs["HighScore"]));
		Assert.NotNull(Play.Drawn("Button", "Replay"));
	}

	[Fact]
	public void PauseFreezesAndResumes()
	{
		Play.Open("Stage_2", "currentStage", 1);
		Play.Run(0.5f);
		// Escape sets timeScale to 0, and the player's y stays put through a second of steps.
		Host.Press(KeyCode.Escape);
		Play.Run(Play.Frame);
		Assert.Equal(0, Time.timeScale);
		Vector3 at = Play.Man.position;
		Play.Run(1);
		Assert.Equal(at.y, Play.Man.position.y);
		// Pause_play restores timeScale 1, removes paush_main and restarts the player's audio.
		Play.Click("Pause_play");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Play.Find("paush_main"));
		Assert.True(Play.Find("Man").audio.isPlaying);
		Play.Run(0.5f);
		Assert.NotEqual(at.y, Play.Man.position.y);
	}

	[Fact]
	public void FacebookEndMenuListsTheScore()
	{
		// After three seconds the end menu offers Facebook. Logging in lists the local player with
		// the saved 77, one friend and that friend's picture.
		Play.Open("Stage_2", "HighScore", 77);
		Play.Run(3);
		Assert.True(Play.Button("Facebook"));
		Assert.True(FB.IsLoggedIn);
		Play.Run(Play.Frame);
		Assert.NotNull(Play.Drawn("Label", "0.  Local Player"));
		Assert.NotNull(Play.Drawn("Label", "Score: 77"));
		Assert.NotNull(Play.Drawn("Label", "Friends = 1"));
		Assert.NotNull(Play.Drawn("DrawTexture", "/1/picture"));
		// The feed line goes to Console, so the writer is swapped around the press and restored
		// before the checks.
		StringWriter output = new StringWriter();
		TextWriter console = System.Console.Out;
		System.Console.SetOut(output);
		Play.Button("feed");
		System.Console.SetOut(console);
		Assert.Contains("FB.Feed: Checkout my Sea Escape", output.ToString());
		Assert.Contains("challenge_brog=1", output.ToString());
		// LogOut ends the session and brings the Facebook button back.
		Assert.True(Play.Button("LogOut"));
		Play.Run(Play.Frame);
		Assert.False(FB.IsLoggedIn);
		Assert.NotNull(Play.Drawn("Button", "Facebook"));
	}

	[Fact]
	public void TouchButtonsSteerAndAttackOnAPhone()
	{
		Play.Open("Stage_2", "currentStage", 1);
		// The stage is reloaded after the platform switch so it starts with touch buttons.
		// TouchManager then reports the single touch at Input's x.
		Application.platform = RuntimePlatform.Android;
		Host.Load("Stage_2");
		Play.Run(Play.Frame);
		Play.Touch("btnRight2");
		Play.Run(0.3f);
		Assert.True(Play.Man.position.x > 1);
		TouchInfo info = TouchManager.GetTouchInfo();
		Assert.Equal(1, info.touchCount);
		Assert.Equal(Input.GetTouch(0).position.x, info.position.x);
		// In stage three, btnLeft1 followed by Host.Touch() gives one shot.
		Host.Load("Stage_3");
		Play.Touch("btnLeft1");
		Play.Run(0.1f);
		Host.Touch();
		Assert.Single(Host.All("mamed_Att(Clone)"));
	}

	[Fact]
	public void FadesAndShakes()
	{
		Play.Open("Stage_2", "currentStage", 1);
		// The fade is clear by 2.1 s. One frame on bbocka shakes the Sky sideways, and it has
		// settled 0.6 s later.
		Play.Run(2.1f);
		Assert.Equal(0, Play.Fade().a);
		Transform sky = Play.Find("Sky").transform;
		Vector3 rest = sky.localPosition;
		Transform bbocka = Play.Find("Mon_bbocka").transform;
		Play.Hold(bbocka.position, Play.Frame);
		Play.Run(0.1f);
		Assert.NotEqual(rest.x, sky.localPosition.x);
		Play.Run(0.5f);
		Assert.Equal(rest.x, sky.localPosition.x);
		// Once bbocka has turned dacco, touching it fades the screen to about half.
		Play.Run(10);
		Assert.Equal("dacco", bbocka.tag);
		Play.Hold(bbocka.position, Play.Frame);
		Play.Run(0.5f);
		Assert.InRange(Play.Fade().a, 0.4f, 0.6f);
	}
}
