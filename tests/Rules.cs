/*
 * Checks the rules the stage flows rest on: which world buttons open from saved progress, HP and
 * time changes per pickup and hit, and saves that keep a larger stored value. It also covers
 * depth-driven spawning in stage two, boss phases, the counted touches of the octopus girl, and
 * each pause button. Tests read private fields through Play.Get and send messages directly, so the
 * field and message names must match the scene scripts.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class Rules
{
	private static bool Open(string button)
	{
		// Reads the private buttonOpen flag of the first MonoBehaviour on the named button. A
		// missing button or field throws instead of returning false.
		return (bool)Play.Get(Play.Find(button).GetComponent<MonoBehaviour>(), "buttonOpen");
	}

	[Fact]
	public void WorldButtonsOpenByTheSavedProgress()
	{
		Play.Open("StageSelect", "HightStage", 2, "St2_Mamed1", 3, "St2_Mamed2", 4, "StageGirl3", 1);
		Assert.True(Open("Button_1_2"));
		Assert.False(Open("Button_1_3"));
		Assert.False(Open("Button_2_1"));
		Assert.True(Open("Button_2_3"));
		Assert.True(Open("Button_3_1"));
		Assert.Equal("Icon_Aqua1", Play.Find("Button_3_1").renderer.material.mainTexture.name);
		Assert.Equal("Icon_Mamed0", Play.Find("Button_2_3").renderer.material.mainTexture.name);
		Assert.False(Open("Button_3_3"));
		Assert.True(Open("Button_4_1"));
		Assert.False(Open("Button_5_1"));
		Assert.True(Open("Button_5_2"));
		// Clicking a locked button requests no level. After 20 s the locked one plays Ani_Shake
		// and the open one plays Ani_Open.
		Play.Click("Button_1_3");
		Assert.Null(Host.levelAsked);
		Play.Run(20);
		Assert.Equal("Ani_Shake", Play.Find("Button_1_3").animation.played);
		Assert.Equal("Ani_Open", Play.Find("Button_1_2").animation.played);
		Play.Click("Button_1_2");
		Assert.Equal("Stage_1", Host.levelAsked);
		Assert.NotNull(Play.Find("StageSelect"));
	}

	[Fact]
	public void StageTwoPickupsAndHitsChangeHpAndTime()
	{
		Play.Open("Stage_2", "currentStage", 1);
		StageMan_2 stage = (StageMan_2)Play.Controller;
		// HP trace: 20, +5 ManEye = 25, bird -3 = 22, the same flipped bird 0, bbocka -5 = 17,
		// jewel +5 = 22, gift +3 = 25, a second gift still 25, airJoss -7 = 18, then each
		// downMonster -7: 11, 4, dead.
		Play.Hold(new Vector3(0, 5, 0), 0.1f);
		Assert.Equal(20, Play.Hp());
		stage.ManEye.gameObject.SetActive(true);
		Play.Run(Play.Frame);
		Play.Bump(stage.ManEye);
		Assert.Equal(25, Play.Hp());
		Transform bird = Play.Spawn(stage.bird);
		Play.Bump(bird);
		Assert.Equal(22, Play.Hp());
		Assert.Equal(180, bird.eulerAngles.z);
		Play.Bump(bird);
		Assert.Equal(22, Play.Hp());
		Play.Bump(stage.Mon_bbocka);
		Assert.Equal(17, Play.Hp());
		// The box is 192 pixels wide at 25 HP, so at 17 HP it is 192 * 17 / 25 = 130.56 wide.
		Assert.Equal(192 * 17 / 25f, Play.Drawn("Box", "17").rect.width, 3);
		// The second label holds the time: the jewel adds 4 and the gift 3 more.
		int time = int.Parse(Play.Texts("Label")[1]);
		Play.Bump(stage.jewelry);
		Assert.Equal(22, Play.Hp());
		Assert.Equal(time + 4, int.Parse(Play.Texts("Label")[1]));
		Play.Bump(Play.Spawn(stage.gift));
		Assert.Equal(25, Play.Hp());
		Assert.Equal(time + 7, int.Parse(Play.Texts("Label")[1]));
		Play.Bump(Play.Spawn(stage.gift));
		Assert.Equal(25, Play.Hp());
		Play.Bump(Play.Spawn(stage.Mon_Joss.GetComponent<Mon_Joss>().airJoss));
		Assert.Equal(18, Play.Hp());
		Play.Bump(Play.Spawn(stage.downMonster));
		Assert.Equal(11, Play.Hp());
		Play.Bump(Play.Spawn(stage.downMonster));
		Assert.Equal(4, Play.Hp());
		Play.Bump(Play.Spawn(stage.downMonster));
		// At zero HP the box is no longer drawn, the player shows manJSkel_1, and Replay appears
		// 2.1 s later.
		Assert.Empty(Play.Texts("Box"));
		Assert.Equal("manJSkel_1", Play.Texture(Play.Find("Man")));
		Play.Run(2.1f);
		Assert.NotNull(Play.Drawn("Button", "Replay"));
	}

	[Fact]
	public void StageTwoGoalWithoutTheJewelAndWithNoSavedStage()
	{
		// No saved currentStage: stage 0, whose goal is where the player starts.
		Play.Open("Stage_2");
		// The player shows OTL within 0.2 s, standing 4 units right of Stage2Girl.
		Play.Run(0.2f);
		Assert.Equal("OTL", Play.Texture(Play.Find("Man")));
		Assert.Equal(Play.Find("Stage2Girl").transform.position.x + 4, Play.Man.position.x);
		Play.Hold(Vector3.zero, 0.2f);
		Assert.Equal(0, Play.Man.position.x);
		Play.Run(2.1f);
		// Stage 0 saves nothing. Axis input at the end menu asks for Stage_2, and three seconds
		// later Quit ends the application.
		Assert.False(Host.prefs.ContainsKey("St2_Mamed0"));
		Assert.NotNull(Play.Drawn("Button", "Replay"));
		Host.axis = 1;
		Play.Run(Play.Frame);
		Host.axis = 0;
		Assert.Equal("Stage_2", Host.levelAsked);
		Play.Run(3);
		Assert.True(Play.Button("Quit"));
		Assert.True(Host.quit);
	}

	[Fact]
	public void StageTwoKissEndingKeepsAHigherSavedValue()
	{
		// A saved 3 survives the kiss ending that would otherwise store 1.
		Play.Open("Stage_2", "currentStage", 1, "St2_Mamed1", 3);
		Play.Hold(Play.Find("jewelry").transform.position, 0.1f);
		Play.Hold(Play.Find("item_mamedW").transform.position, 0.1f);
		Play.Hold(Play.Find("sGoal").transform.position, 0.04f);
		Play.Run(9);
		Assert.Equal(3, Host.prefs["St2_Mamed1"]);
		Assert.Null(Play.Drawn("Button", "Replay"));
	}

	[Fact]
	public void StageTwoGiftRowsFollowTheDepthTable()
	{
		Play.Open("Stage_2", "currentStage", 9);
		// Each depth is held 10 s at HP 20. Gifts at x 4.5 form rows only at -290 and then -510.
		Play.Hold(new Vector3(0, -200, 0), 10, 20);
		Play.Hold(new Vector3(0, -260, 0), 10, 20);
		Play.Hold(new Vector3(0, -420, 0), 10, 20);
		List<float> rows = new List<float>();
		foreach (GameObject gift in Host.All("gift(Clone)"))
		{
			if (gift.transform.position.x == 4.5f)
			{
				rows.Add(gift.transform.position.y);
			}
		}
		Assert.Equal(new List<float> { -290, -510 }, rows);
	}

	[Fact]
	public void StageTwoSouvenirBranchesComeOnlyWithDepth()
	{
		Play.Open("Stage_2", "currentStage", 9);
		int shallow = 0;
		int deep = 0;
		// The loop takes 300 one-frame steps down to y -897. Each branch_1 is counted and then
		// destroyed, so no later frame counts it twice.
		for (int y = 0; y > -900; y -= 3)
		{
			Play.Hold(new Vector3(20, y, 0), Play.Frame, 20);
			foreach (GameObject b in Host.All("branch(Clone)"))
			{
				Texture texture = b.renderer.material.mainTexture;
				if (texture != null && texture.name == "branch_1")
				{
					if (b.transform.position.y > -250)
					{
						shallow++;
					}
					else
					{
						deep++;
					}
					Object.Destroy(b);
				}
			}
		}
		Assert.Equal(0, shallow);
		Assert.True(deep > 0);
	}

	[Fact]
	public void BossHitPointsFastModeAndHiddenObstacles()
	{
		Play.Open("Stage_3", "currentStage", 10);
		// After 4 s, 24 attacks leave tutos in status 2, and one more moves it to 3.
		Play.Hold(new Vector3(-5, 8, 0), 4, 25);
		MonoBehaviour tutos = Play.Find("tutos").GetComponent<St3_Tutos>();
		Play.Attack(tutos.transform, 24);
		Assert.Equal(2, Play.Get(tutos, "status"));
		Play.Attack(tutos.transform, 1);
		Assert.Equal(3, Play.Get(tutos, "status"));
		bool spread = false;
		// Over 150 frames, some octo_att must fly at exactly 40 degrees.
		for (int i = 0; i < 150; i++)
		{
			Play.Hold(new Vector3(-5, 8, 0), Play.Frame, 25);
			foreach (GameObject shot in Host.All("octo_att(Clone)"))
			{
				spread |= shot.transform.eulerAngles.z == 40;
			}
		}
		Assert.True(spread);
		// DeadCheck sets fHp to 15, and 15 attacks then bring status 8. Four seconds later
		// St2_Mamed10 is 3 and the three bongs are gone.
		tutos.SendMessage("DeadCheck", SendMessageOptions.RequireReceiver);
		Assert.Equal(15, Play.Get(tutos, "fHp"));
		Play.Attack(tutos.transform, 15);
		Assert.Equal(8, Play.Get(tutos, "status"));
		Play.Hold(new Vector3(-5, 8, 0), 4, 25);
		Assert.Equal(3, Host.prefs["St2_Mamed10"]);
		Assert.Null(Play.Find("St3_bong1"));
		Assert.Null(Play.Find("St3_bong2"));
		Assert.Null(Play.Find("St3_bong3"));

		Play.Open("Stage_3", "currentStage", 10);
		Play.Hold(new Vector3(-5, 8, 0), 4, 25);
		tutos = Play.Find("tutos").GetComponent<St3_Tutos>();
		// In a fresh run DeadCheck alone advances the boss: two calls give status 3 and a third
		// gives status 8.
		tutos.SendMessage("DeadCheck", SendMessageOptions.RequireReceiver);
		tutos.SendMessage("DeadCheck", SendMessageOptions.RequireReceiver);
		Assert.Equal(3, Play.Get(tutos, "status"));
		tutos.SendMessage("DeadCheck", SendMessageOptions.RequireReceiver);
		Assert.Equal(8, Play.Get(tutos, "status"));
	}

	[Fact]
	public void StageFourOctoGirlClearsOnTheThirdCountedTouch()
	{
		Play.Open("Stage_4", "currentStage", 7);
		StageMan_4 stage = (StageMan_4)Play.Controller;
		// Stage 7 shows daccoGirl first. Touching the panel shows octoGirl without saving.
		Assert.True(stage.daccoGirl.activeSelf);
		Assert.False(stage.octoGirl.activeSelf);
		Play.Hold(Play.Find("Scan_panel(Clone)").transform.position, 0.1f);
		Assert.True(stage.octoGirl.activeSelf);
		Assert.False(Host.prefs.ContainsKey("St2_Mamed7"));
		MonoBehaviour girl = stage.octoGirl.GetComponent<St4_octopus>();
		// MoveReset sets movePoint and moveStart. The loop runs until moveStart clears, at most
		// 150 frames, and the girl must stop within 5 units of the target.
		girl.transform.position = new Vector3(40, 40, 0);
		girl.SendMessage("MoveReset", SendMessageOptions.RequireReceiver);
		Vector3 target = (Vector3)Play.Get(girl, "movePoint");
		for (int i = 0; i < 150 && (bool)Play.Get(girl, "moveStart"); i++)
		{
			Play.Hold(new Vector3(0, 300, 0), Play.Frame, 20);
		}
		Assert.InRange(Vector3.Distance(girl.transform.position, target), 0, 5);
		Play.Hold(new Vector3(0, 300, 0), 0.26f, 20);
		girl.SendMessage("MoveReset", SendMessageOptions.RequireReceiver);
		Play.Hold(new Vector3(0, 300, 0), 1.84f, 20);
		Assert.Equal("octopus_Move1", Play.Texture(girl.gameObject));
		// Touches lower pHp from 3 to 2, 1 and 0. A touch 0.5 s after the first leaves it at 2,
		// while 1.6 s gaps count.
		for (int touch = 1; touch <= 3; touch++)
		{
			Play.Hold(girl.transform.position, 0.04f, 20);
			Assert.Equal(3 - touch, Play.Get(girl, "pHp"));
			Play.Hold(new Vector3(0, 300, 0), touch == 1 ? 0.5f : 1.6f, 20);
			if (touch == 1)
			{
				Play.Hold(girl.transform.position, 0.04f, 20);
				Assert.Equal(2, Play.Get(girl, "pHp"));
				Play.Hold(new Vector3(0, 300, 0), 1.6f, 20);
			}
		}
		// One second after the third counted touch, St2_Mamed7 is 4.
		Play.Run(1);
		Assert.Equal(4, Host.prefs["St2_Mamed7"]);
	}

	[Fact]
	public void PauseButtonsReplayListAndExit()
	{
		// Each button gets a freshly paused stage. Replay asks for Stage_4 and list asks for
		// StageSelect, both with timeScale back at 1. Exit asks for no level, leaves timeScale
		// other than 1, and quits.
		string[] buttons = { "Pause_replay", "Pause_list", "Pause_exit" };
		string[] levels = { "Stage_4", "StageSelect", null };
		for (int i = 0; i < buttons.Length; i++)
		{
			Play.Open("Stage_4", "currentStage", 1);
			Host.Press(KeyCode.Escape);
			Play.Run(Play.Frame);
			Play.Click(buttons[i]);
			Assert.Equal(levels[i], Host.levelAsked);
			Assert.Equal(i < 2, Time.timeScale == 1);
			Assert.Equal(i == 2, Host.quit);
		}
	}

	[Fact]
	public void StageFiveSavesTheHighScoreOnce()
	{
		Play.Open("Stage_5", "currentStage", 1, "HighScore", 10);
		// Climbing to 30 and then dropping to -40 ends the run. Within 0.1 s HighScore holds 29 to
		// 30, above the saved 10.
		Play.Hold(new Vector3(0, 30, 0), 0.2f);
		Play.Man.position = new Vector3(0, -40, 0);
		Play.Run(0.1f);
		Assert.InRange(Host.prefs["HighScore"], 29, 30);
		// With the pref reset to 0, three more seconds must leave it at 0, which shows the score
		// is written once.
		PlayerPrefs.SetInt("HighScore", 0);
		Play.Run(3);
		Assert.Equal(0, Host.prefs["HighScore"]);
		Assert.NotNull(Play.Drawn("Button", "Replay"));
	}
}
