/*
 * Tests drive the menu, level-select, pause, level-end and game-end scenes through a Host, using
 * xUnit. Each test sets static game state in Game, Config, Drag or PlayerPrefs before or after
 * creating a Host. It then loads a scene or sends "click", "drag" and "wait" commands, and checks
 * the report text returned by Run together with the static state afterwards. Stat records are
 * captured by a local StatsServer that collects each line it receives.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Only the tests that start a StatsServer listen here, so any other test finds no server
	/// running.
	/// </summary>
	const string STATS = "http://127.0.0.1:12000/";

	[Fact]
	public void StoredStatsAreSentOnStartAndRemoved()
	{
		List<string> received = new List<string>();
		using (var server = StatsServer.Start(STATS, received.Add))
		{
			Host host = new Host();
			// Records are newline-separated, and each has semicolon-separated fields. The pause
			// test's 1;3 prefix for level 1-3 shows that the first two fields are the set and the
			// level.
			PlayerPrefs.SetString("StatInfoList", "1;2;True\n1;3;False\n");
			Application.LoadLevel("scMenu");
			// The short wait lets the menu send its records before the using block disposes the
			// server.
			host.Wait(0.1f);
		}
		// Each stored record arrives as its own line, in stored order, and the store is emptied
		// afterwards.
		Assert.Equal(new[] { "1;2;True", "1;3;False" }, received);
		Assert.Empty(Config.ReadStatInfo());
	}

	[Fact]
	public void StatsStayWhenTheServerIsDown()
	{
		// With no server started, sending fails, and the record must remain stored.
		Host host = new Host();
		PlayerPrefs.SetString("StatInfoList", "1;2;True\n");
		Application.LoadLevel("scMenu");
		host.Wait(0.1f);
		Assert.Equal(new[] { "1;2;True" }, Config.ReadStatInfo());
	}

	[Fact]
	public void PlayHidesTheAdAndOpensTheSetChooser()
	{
		Host host = new Host();
		Advertisement ad = Play.Get<Advertisement>("Main Camera");
		Assert.StartsWith("scene scMenuSetSelect", host.Run("click btnPlay"));
		Assert.False(ad.Shown);
	}

	[Fact]
	public void QuickCode1231OpensEveryLevel()
	{
		Host host = new Host();
		// The four clicks are sent without waits, which is the quick entry that
		// SlowCodeDoesNothing contrasts with.
		string report = Code(host, 1, 2, 3, 1);
		Assert.Contains("Text: A", report);
		Assert.Equal(1, Config.Cfg.PaidMode);
		// Results is indexed from zero, so [4, 19] is set 5, level 20.
		Assert.Equal(0, Config.Cfg.Results[4, 19]);
	}

	[Fact]
	public void QuickCode3213SendsStatsMarkedForTheDeveloper()
	{
		List<string> received = new List<string>();
		string report;
		using (var server = StatsServer.Start(STATS, received.Add))
		{
			Host host = new Host();
			PlayerPrefs.SetString("StatInfoList", "1;2;True\n");
			report = Code(host, 3, 2, 1, 3);
			host.Wait(0.1f);
		}
		Assert.Contains("Text: D", report);
		// A "d" is appended to the record's last field before it is sent.
		Assert.Equal(new[] { "1;2;Trued" }, received);
	}

	/// <summary>
	/// Only the report of the final click is returned, since that is when the code completes.
	/// </summary>
	static string Code(Host host, params int[] buttons)
	{
		string report = "";
		foreach (int i in buttons)
		{
			report = host.Run("click btnUnlock" + i);
		}
		return report;
	}

	[Fact]
	public void SlowCodeDoesNothing()
	{
		Host host = new Host();
		string report = "";
		foreach (int i in new[] { 1, 2, 3, 1 })
		{
			report = host.Run("click btnUnlock" + i);
			// A 1.2-second pause between clicks is enough to stop the same sequence from counting
			// as a code.
			host.Run("wait 1.2");
		}
		Assert.DoesNotContain("Text: A", report);
		Assert.Equal(0, Config.Cfg.PaidMode);
	}

	[Fact]
	public void DraggingTheSetStripScrollsAndSettlesOnASet()
	{
		// Drag.Position is static and is set before the Host exists, so the strip opens at y -100.
		Drag.Position = -100;
		Host host = new Host();
		host.Run("click btnPlay");
		Transform strip = Play.Get<Drag>("Sets").transform;
		Assert.Equal(-100, strip.position.y);
		Assert.StartsWith("scene scMenuSetSelect", host.Run("drag Set2 0,100"));
		host.Run("wait 3");
		// Dragging by 100 from -100 brings the strip to 0, where it rests once the three seconds
		// pass.
		Assert.Equal(0, strip.position.y);
	}

	[Fact]
	public void ClickingSet3OpensItsLevelChooser()
	{
		Host host = new Host();
		host.Run("click btnPlay");
		Assert.StartsWith("scene scMenuLevelSelect", host.Run("click Set3"));
		// Game.LevelSet counts from 1, while Results counts from 0.
		Assert.Equal(3, Game.LevelSet);
	}

	[Fact]
	public void LevelChooserLocksLevelsAndStartsOpenOnes()
	{
		Host host = new Host();
		Config.Cfg.Results[2, 0] = 12;
		host.Run("click btnPlay");
		string report = host.Run("click Set3");
		ButtonLevel[] buttons = Play.All<ButtonLevel>();
		Assert.Equal(20, buttons.Length);
		// With only set 3, level 1 scored, levels 1 and 2 are open and level 3 is locked.
		Assert.Equal(new[] { false, false, true }, buttons.Take(3).Select(b => b.Locked));
		Assert.Contains("Score: 12", report);
		Assert.StartsWith("scene scMenuLevelSelect", host.Run("click 0,235"));
		Assert.StartsWith("scene scGame", host.Run("click -230,235"));
		Assert.Equal(2, Game.LevelNo);
	}

	[Fact]
	public void PauseStopsTheGameAndContinueResumes()
	{
		Host host = Play.Level(1, 3);
		host.Run("click btnPause");
		host.Run("wait 1");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, Play.Get<MenuPause>("PausePanel").transform.position.y);
		host.Run("click btnContinue");
		Assert.Equal(1, Time.timeScale);
	}

	[Theory]
	[InlineData("btnReplay", "scGame")]
	[InlineData("btnLevels", "scMenuLevelSelect")]
	[InlineData("btnMainMenu", "scMenu")]
	public void PausePanelButtonsStoreStatsAndLeave(string button, string scene)
	{
		Host host = Play.Level(1, 3);
		host.Run("click btnPause");
		host.Run("wait 1");
		// The trailing "\n" pins the exact scene name; without it, "scene scMenu" would also match
		// "scene scMenuLevelSelect".
		Assert.StartsWith("scene " + scene + "\n", host.Run("click " + button));
		Assert.Equal(1, Time.timeScale);
		Assert.StartsWith("1;3;False;", Assert.Single(Config.ReadStatInfo()));
	}

	[Fact]
	public void LevelEndAddsLeftoversToTheCoinsAndKeepsTheRecord()
	{
		Host host = new Host();
		string report = LevelEnd(host, 5);
		// The score is 7 coins + 2 water + 0 wood + 1 coal = 10. The record holds only the 7 coins
		// and replaces the earlier best of 5, which moves the banner to y 300.
		Assert.Contains("ScoreValue: 10", report);
		Assert.Contains("BestScoreValue: 7", report);
		Assert.Equal(7, Config.Cfg.Results[0, 3]);
		Assert.Equal(300, GameObject.Find("NewRecord").transform.position.y);
	}

	[Fact]
	public void FirstCompletionShowsNoRecordBanner()
	{
		Host host = new Host();
		// A best of -1 stands for no earlier completion, so the banner stays at y 1000.
		LevelEnd(host, -1);
		Assert.Equal(7, Config.Cfg.Results[0, 3]);
		Assert.Equal(1000, GameObject.Find("NewRecord").transform.position.y);
	}

	/// <summary>
	/// Level 1-4 ends with 7 coins, 2 water and 1 coal left, over an earlier best.
	/// </summary>
	static string LevelEnd(Host host, int best)
	{
		Game.LevelSet = 1;
		Game.LevelNo = 4;
		Game.Coin = 7;
		Game.LevelEnd_Water = 2;
		Game.LevelEnd_Wood = 0;
		Game.LevelEnd_Coal = 1;
		Config.Cfg.Results[0, 3] = best;
		Application.LoadLevel("scLevelEnd");
		// The long wait lets the end screen reach its final values before the report is taken.
		return host.Run("wait 12");
	}

	[Theory]
	[InlineData(1, 4, "scGame", 1, 5)]
	[InlineData(2, 20, "scMenuSetSelect", 3, 1)]
	[InlineData(5, 20, "scGameEnd", 1, 1)]
	public void NextGoesOnToTheNextLevel(int set, int level, string scene, int nextSet, int nextLevel)
	{
		Host host = new Host();
		Game.LevelSet = set;
		Game.LevelNo = level;
		Application.LoadLevel("scLevelEnd");
		host.Wait(0.1f);
		Assert.StartsWith("scene " + scene + "\n", host.Run("click btnNext"));
		Assert.Equal(nextSet, Game.LevelSet);
		Assert.Equal(nextLevel, Game.LevelNo);
	}

	[Theory]
	[InlineData(1, 20, 2, 0)]
	[InlineData(4, 20, 0, 0)]
	public void ConfigNextLevelMovesOnPastTheLastLevelOfASet(int set, int level, int nextSet, int nextLevel)
	{
		Config.NextLevel(ref set, ref level);
		// Passing the last level of set 1 gives set 2, level 0, and passing set 4 wraps both
		// values to 0.
		Assert.Equal(new[] { nextSet, nextLevel }, new[] { set, level });
	}

	[Fact]
	public void GameEndWinnerPulses()
	{
		Host host = Play.Scene("scGameEnd");
		Transform winner = GameObject.Find("Winner").transform;
		host.Wait(0.5f);
		// The scale reaches about 1.1 at 0.5 s and is back near 1.0 by 1.05 s.
		Assert.Equal(1.1, winner.localScale.x, 0.01);
		host.Wait(0.55f);
		Assert.Equal(1.0, winner.localScale.x, 0.02);
	}
}
