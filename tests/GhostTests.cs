using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The ghost racer on courses 1-5, and the developer's ghost recorder. The shipped ghost
/// runs were recorded with each ghost's own bob, so the player's bob 4 (the fastest) outruns ghosts
/// 0-3 unless the player brakes. Seed makes the pick ghost 1, the blue one.
/// </summary>
public class GhostTests
{
	const int Seed = 7;

	/// <summary>Boots on new save data with bob 4 owned and selected and the tips seen, and presses
	/// Start on course 1 (index 0), which opens the ghost dialog. A paced set-up runs paced until the
	/// course screen (the loading screen logs in), then unpaced.</summary>
	static GameHost Dialog(Settings settings)
	{
		GameHost host = Game.Course(() =>
		{
			CXMLManager.SetOptionData(Define.OPTIONTYPE_TIPPLAY, 4);
			CXMLManager.m_strSlotBob = "01234";
			CXMLManager.SetSelectBob(4);
		}, settings);
		settings.Fast = true;
		host.Execute("tap Start");
		host.Execute("wait 1.5");
		return host;
	}

	/// <summary>Accepts the challenge and waits until the course has loaded.</summary>
	static void Accept(GameHost host)
	{
		UnityEngine.Random.seed = Seed;
		host.Execute("tap GhostAccept");
		host.Execute("wait 4.6");
		Assert.Contains("scene GameScene_00", host.Execute("show"));
	}

	/// <summary>Runs to the finish and one frame on, where a ghost race pays its win; returns the
	/// coins held at the finish.</summary>
	static int Finish(GameHost host)
	{
		Game.Until(host, GAME_STATE.FINISH, 0);
		int coins = CXMLManager.GetCoin();
		host.Run(1);
		return coins;
	}

	/// <summary>From the results, restarts and runs to the next finish.</summary>
	static void Restart(GameHost host)
	{
		host.Execute("tap Restart");
		host.Execute("wait 3");
		Finish(host);
	}

	[Fact]
	public void AcceptPicksAGhostThatRacesAlongAndFinishingFirstPaysItsReward()
	{
		GameHost host = Dialog(new Settings { Fast = true });
		Assert.Contains("GhostSkip [GhostSkip]", host.Execute("show"));
		UnityEngine.Random.seed = Seed;
		host.Execute("tap GhostAccept");
		host.Execute("wait 0.1");
		string picking = host.Execute("show");
		Assert.Contains("GhostText \"the random selection...\"", picking);
		Assert.Matches("Ghost[0-4] \\[Ghost[0-4].hover\\]", picking);
		Assert.Contains("GhostAccept [GhostAccept.nouse]", picking);
		host.Execute("wait 3");
		Assert.Contains("GhostText \"the Blue-Ghost has been selected as the challenger\" blue", host.Execute("show"));
		host.Execute("wait 1.5");
		Assert.Contains("scene GameScene_00", host.Execute("show"));

		Game.Until(host, GAME_STATE.PLAY, 0);
		host.Execute("wait 1");
		Transform ghost = GameObject.Find("GhostSleigh").transform;
		string recorded = File.ReadAllText(Path.Combine(Application.ResourcesFolder, "_Racing_0_1.xml"));
		Assert.Contains("PositionY=\"" + ghost.position.y + "\"", recorded);
		Assert.Contains("[m_texShadowPos[1]]", Game.Line(host.Execute("show"), "ShadowPosition"));
		host.Execute("key P");
		float y = ghost.position.y;
		string marker = Game.Line(host.Execute("show"), "ShadowPosition");
		host.Execute("wait 1");
		Assert.Equal(y, ghost.position.y);
		Assert.Equal(marker, Game.Line(host.Execute("show"), "ShadowPosition"));
		host.Execute("tap PauseContinue");
		host.Execute("wait 0.2");
		Assert.True(ghost.position.y < y - 10f);
		string moved = Game.Line(host.Execute("show"), "ShadowPosition");
		Assert.Contains("ShadowPosition [m_texShadowPos[1]] at ", moved);
		Assert.NotEqual(marker, moved);

		int coins = Finish(host);
		Assert.Equal(coins + Define.GHOSTWIN_COIN[1], CXMLManager.GetCoin());
		string won = host.Execute("show");
		Assert.Contains("Text28 \"Racing Win +500 coins\"", won);
		Assert.DoesNotContain("ShadowPosition", won);
	}

	[Fact]
	public void BrakingLetsTheGhostFinishFirstAndEitherResultReachesTheServerAsPaid400()
	{
		using (Online online = new Online())
		{
			List<string> log = new List<string>();
			online.Server.Log = line => { lock (log) log.Add(line); };
			Settings settings = new Settings();
			GameHost host = online.Host = Dialog(settings);
			Accept(host);
			Game.Until(host, GAME_STATE.PLAY, 0);
			host.Execute("wait 2.1");
			host.Execute("hold HandBreak 0.5");
			Assert.Equal(Finish(host), CXMLManager.GetCoin());
			Assert.DoesNotContain("Racing Win", host.Execute("show"));

			Game.Results(host, 0);
			Restart(host);
			Assert.Contains("Racing Win", host.Execute("show"));
			settings.Fast = false;
			host.Execute("wait 0.5");
			lock (log)
			{
				Assert.Contains(log, line => line.StartsWith("paid event 400 result 1 coins 0 \"User Racing Loss User = 4 Ghost = 1 Course = 0\""));
				Assert.Contains(log, line => line.StartsWith("paid event 400 result 0 coins 500 \"User Racing Win User = 4 Ghost = 1 Course = 0\""));
			}
		}
	}

	[Fact]
	public void SkipRacesAlone()
	{
		GameHost host = Dialog(new Settings { Fast = true });
		host.Execute("tap GhostSkip");
		host.Execute("wait 3");
		Assert.Equal(-1, CXMLManager.m_nRacingID);
		Game.Until(host, GAME_STATE.PLAY, 0);
		host.Execute("wait 1");
		Assert.DoesNotContain("ShadowPosition", host.Execute("show"));
		Finish(host);
		Assert.DoesNotContain("Racing Win", host.Execute("show"));
	}

	[Fact]
	public void TheGhostIsPickedWithWeightsThatDependOnThePlayersBob()
	{
		GameHost host = Dialog(new Settings { Fast = true });
		GameObject manager = GameObject.Find("CourseManager");
		// Per cent per ghost 0-4 for each bob. For bob 3 the code's thresholds after the first
		// (30, 20, 20, 20) leave only ghosts 0 and 4.
		int[][] weights = { new[] { 60, 20, 15, 3, 2 }, new[] { 50, 30, 12, 5, 3 }, new[] { 30, 25, 30, 10, 5 },
			new[] { 30, 0, 0, 0, 70 }, new[] { 20, 20, 20, 20, 20 } };
		UnityEngine.Random.seed = Seed;
		for (int bob = 0; bob < 5; bob++)
		{
			CXMLManager.m_nBobSelect = bob;
			int[] picks = new int[5];
			for (int i = 0; i < 2000; i++)
			{
				manager.SendMessage("GhostAccept", null);
				picks[CXMLManager.m_nRacingID]++;
			}
			for (int ghost = 0; ghost < 5; ghost++)
				Assert.InRange(picks[ghost], weights[bob][ghost] * 20 - 60, weights[bob][ghost] * 20 + 60);
		}
	}

	[Fact]
	public void DeveloperRunAgainstAGhostRecordsItsPlayAndFinishFramesInANewFileEachTimeAndWinsNothing()
	{
		GameHost host = Dialog(new Settings { Fast = true, Develop = true });
		Accept(host);
		Game.Until(host, GAME_STATE.PLAY, 0);
		// The frame on which the race turns to PLAY is recorded too.
		int frames = Game.Until(host, GAME_STATE.FINISH, 0);
		Assert.DoesNotContain("ShadowPosition", host.Execute("show"));
		int coins = CXMLManager.GetCoin();
		// The recording's end is no ghost race's end, nor is the replay's: no win is paid.
		Game.Results(host, 0);
		Assert.Equal(coins, CXMLManager.GetCoin());
		// The bob in the name is the race's, the one selected.
		string file = Game.File("Resources/_Racing_0_4_0.xml");
		string run = File.ReadAllText(file);
		string[] states = File.ReadAllLines(file).Where(line => line.Contains("GameState")).Select(line => line.Split("GameState=\"")[1].Substring(0, 1)).ToArray();
		Assert.Contains("<RacingData Count=\"" + states.Length + "\">", run);
		Assert.Equal(Enumerable.Repeat("3", frames + 1).Append("4"), states);

		Restart(host);
		Assert.True(File.Exists(file.Replace("_0.xml", "_1.xml")));
		Assert.Equal(run, File.ReadAllText(file));
	}
}
