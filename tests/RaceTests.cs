/*
 * Runs races through Game.Race, which starts course 5 by default from the course screen, then
 * steps single frames with Game.Until to reach each GAME_STATE before reading the screen dump, the
 * wallet accessors or the game manager's fields. Helpers read the sled's speed from its rigidbody,
 * save a best rank with its check times, and push the race past a named zone while paging through
 * any tip pause. Several cases carry on after the results through Restart or NextLevel, so the
 * ticket count and membership set earlier in a case affect what follows.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

public class RaceTests
{
	static float Speed(int course = 5)
	{
		// Speed is the magnitude of the moving sled's rigidbody velocity, in the game's units per
		// second.
		return Game.Manager(course).m_trsMove.GetComponent<Rigidbody>().velocity.magnitude;
	}

	/// <summary>
	/// The record and each check time are milliseconds: a record of 9000 shows as "00:09.000".
	/// </summary>
	static void SaveBest(int course, int record, params int[] checks)
	{
		CCourseRankData best = new CCourseRankData { m_nCourseID = course, m_szName = "Best", m_nRecord = record, m_nGainStar = 2 };
		foreach (int check in checks)
			best.m_vecTime.Add(check);
		CXMLManager.SaveRank(best);
	}

	[Fact]
	public void RaceCountsDownStartsFinishesUnlocksAndShowsTheResults()
	{
		GameHost host = Game.Race(setUp: () => SaveBest(5, 9000, 2000, 4000, 6000));
		string init = host.Execute("show");
		Assert.Contains("Level1 [m_texLevel[6]]", init);
		Assert.Contains("Text00 \"Best\"", init);
		Assert.Contains("Text01 \"00:09.000\"", init);
		// Coins are taken at COUNT, so the later sum counts only what the race itself paid.
		Game.Until(host, GAME_STATE.COUNT);
		int coins = CXMLManager.GetCoin();
		string count = host.Execute("show");
		Assert.Contains("CountDown [Count3]", count);
		Assert.Contains("audio Sound0: SOUND_TIME", count);
		// Count3 shows at COUNT, and 2.1 s later Count1.
		host.Execute("wait 2.1");
		Assert.Contains("CountDown [Count1]", host.Execute("show"));
		host.Execute("wait 1");
		Assert.Contains("SOUND_TIME2", host.Execute("show"));
		Game.Until(host, GAME_STATE.START);
		host.Run(3);
		// The live clock keeps the zero that leads its milliseconds, and draws its last digit.
		Assert.Matches("Text24 \"00:00\\.0[1-9][0-8]\"", host.Execute("show"));
		Game.Until(host, GAME_STATE.PLAY);
		string play = host.Execute("show");
		Assert.Contains("Text33 \"Start Speed\"", play);
		Assert.Matches("Text34 \"[0-9]+\\.[0-9]+ Km\"", play);
		// A whole speed keeps its digits.
		Assert.Equal("100.00", Define.ParseSpeedToString(100f));
		Assert.Contains("HandBreak [HandBreak.off]", play);
		// Holding left for 0.3 s turns the sled; the speed and clock lines must both have moved on
		// from their PLAY values.
		host.Execute("hold ArrowLeft 0.3");
		string turned = host.Execute("show");
		Assert.DoesNotContain("Text37 \"00.00\"", turned);
		string speed = Game.Line(turned, "Text23"), clock = Game.Line(turned, "Text24");
		Assert.Matches("Text23 \"[0-9]+\\.[0-9]{2}\"", speed);
		Assert.Matches("Text24 \"00:00\\.[0-9]{3}\"", clock);
		Assert.NotEqual(Game.Line(play, "Text23"), speed);
		Assert.NotEqual(Game.Line(play, "Text24"), clock);
		host.Execute("wait 0.7");
		string split = host.Execute("show");
		// Against the saved best's check times this split is negative and shown in red.
		Assert.Matches("Text29 \"-[0-9.]+\" red", split);
		Game.Until(host, GAME_STATE.REPLAY);
		// The stars, the finish and the track's first coin (the turn takes the sled off the others).
		Assert.Equal(coins + 3 * 60 + Define.Finish_Point[5] + 1, CXMLManager.GetCoin());
		// Finishing course 5 opens course 6 by setting the last course ID to 6.
		Assert.Equal(6, CXMLManager.GetOptionData().m_nLastCourseID);
		Game.Results(host);
		string result = host.Execute("show");
		Assert.Contains("ResultResultStar [Star3]", result);
		Assert.Matches("Text06 \"00:0[0-9].[0-9]{3}\" yellow", result);
		Assert.Contains("Text08 \"1\"", result);
	}

	[Fact]
	public void SplitIsAgainstTheServerBestWhenThereIsOne()
	{
		GameHost host = Game.Race(setUp: () => SaveBest(5, 9000, 100, 4000, 6000));
		// The server record is added after the race scene loads and before PLAY, so the split is
		// measured against it and marked "WB".
		GameObject.Find("DataManager").GetComponent<DataManager>().m_alTopRecord.Add(new CServerRank(5, "Top", 8000, 5000, 6000, 7000, 8, 3, 0, 1));
		Game.Until(host, GAME_STATE.PLAY);
		Assert.Contains("Text30 \"WB\" red", host.Execute("show"));
		host.Execute("wait 1");
		Assert.Matches("Text29 \"-[0-9]\\.[0-9]{3}\" red", host.Execute("show"));
	}

	/// <summary>Runs the race past the named zone, turning any tip's pages, and gives the split shown.</summary>
	static float SplitPast(GameHost host, string zone)
	{
		// The sled moves down, to negative y; the loop stops once it is 10 units past the zone's
		// depth.
		float depth = Array.Find(SceneTable.Course, c => c.name == zone).depth + 10f;
		while (Game.Manager().m_trsMove.position.y > -depth)
		{
			// A tip pause stops the race; TipNext is tapped after a short wait, once per page,
			// until play resumes.
			if (Game.Manager().m_eGameState == GAME_STATE.PAUSE)
			{
				host.Execute("wait 0.1");
				host.Execute("tap TipNext");
			}
			host.Run(1);
		}
		// The split is the text between the first pair of quotes, and a leading minus parses as
		// negative.
		return float.Parse(Game.Line(host.Execute("show"), "Text29").Split('"')[1]);
	}

	[Fact]
	public void SplitsReadTheRaceClockDuringAStarsTimeFlash()
	{
		// The tips' pauses fall in the stars' flashes on the first run only.
		GameHost host = Game.Race(tipsSeen: 1, setUp: () => SaveBest(5, 9000, 2000, 4000, 6000));
		float first = SplitPast(host, "GameTip_04");
		Game.Results(host);
		host.Execute("tap Restart");
		host.Execute("wait 3");
		// The second run has no tip pauses, yet its split lands within 0.05 s of the first, so the
		// pauses did not reach the split.
		Assert.InRange(SplitPast(host, "GameTip_04"), first - 0.05f, first + 0.05f);
	}

	[Fact]
	public void PauseResumesAtTheSameSpeedAndStopEndsInTheFailResult()
	{
		GameHost host = Game.Race();
		// P pauses only a race in play: the countdown goes on.
		Game.Until(host, GAME_STATE.COUNT);
		host.Execute("key P");
		Assert.Equal(GAME_STATE.COUNT, Game.Manager().m_eGameState);
		Game.Until(host, GAME_STATE.PLAY);
		host.Execute("wait 1");
		// Speed is taken after a second of play to compare with it after the pause.
		float speed = Speed();
		host.Execute("key P");
		string paused = host.Execute("show");
		Assert.Contains("PauseContinue [PauseContinue]", paused);
		host.Execute("wait 1");
		Assert.Equal(GAME_STATE.PAUSE, Game.Manager().m_eGameState);
		host.Execute("tap PauseContinue");
		Assert.Equal(GAME_STATE.PLAY, Game.Manager().m_eGameState);
		// After Continue the speed is at least what it was, and at most 5 above it.
		Assert.InRange(Speed(), speed, speed + 5f);
		host.Execute("wait 0.6");
		host.Execute("tap PauseBtn");
		host.Execute("wait 0.6");
		host.Execute("tap PauseStop");
		host.Execute("wait 0.1");
		string fail = host.Execute("show");
		// Stopping from the pause menu ends in the fail result with the .stop state.
		Assert.Contains("CourseFail [CourseFail.stop]", fail);
		Assert.Contains("SOUND_COURSEFAIL", fail);
	}

	[Fact]
	public void BrakingToAStopAfterAContinuePointOffersAContinueAtMostTwice()
	{
		GameHost host = Game.Race();
		Game.Until(host, GAME_STATE.PLAY);
		host.Execute("wait 2.1");
		// Two seconds of brake 2.1 s into play bring the sled to a stop past a continue point, and
		// the race offers Continue.
		host.Execute("hold HandBreak 2");
		Assert.Contains("PauseContinue [PauseContinue]", host.Execute("show"));
		host.Execute("tap PauseContinue");
		// Continuing adds a 1.000 s penalty, shown as "+1.000" in yellow.
		Assert.Contains("Text24 \"+1.000\" yellow", host.Execute("show"));
		// The sled is put back near course zone 7's depth, between 10 below it and 5 above it.
		Assert.InRange(Game.Manager().m_trsMove.position.y, -SceneTable.Course[7].depth - 10f, -SceneTable.Course[7].depth + 5f);
		host.Execute("wait 2.1");
		host.Execute("hold HandBreak 2");
		Assert.Equal(GAME_STATE.PAUSE, Game.Manager().m_eGameState);
		host.Execute("tap PauseContinue");
		host.Execute("wait 2.1");
		host.Execute("hold HandBreak 2");
		// The third stop is one past the two continues allowed, so the race ends as a fail with no
		// Continue offered.
		Assert.Equal(GAME_STATE.FINISH, Game.Manager().m_eGameState);
		string fail = host.Execute("show");
		Assert.Contains("CourseFail [CourseFail]", fail);
		Assert.DoesNotContain("PauseContinue", fail);
	}

	[Fact]
	public void CameraButtonSwitchesTheModeAndSavesIt()
	{
		GameHost host = Game.Race();
		int mode = CXMLManager.GetOptionData().m_nCameraMode;
		Game.Until(host, GAME_STATE.PLAY);
		host.Execute("wait 0.6");
		host.Execute("tap CameraMode");
		// The mode flips between 0 and 1 and is written to the option file at once.
		Assert.Equal(1 - mode, CXMLManager.GetOptionData().m_nCameraMode);
		Assert.Contains("nCameraMode=\"" + (1 - mode) + "\"", File.ReadAllText(Game.Saved("OptionData.xml")));
	}

	[Fact]
	public void UnseenTipsPauseTheRacePageByPageAndAreNotShownAgain()
	{
		GameHost host = Game.Race(tipsSeen: 1);
		Game.Until(host, GAME_STATE.PAUSE);
		// The dump shows newlines as \n, so the tip text is escaped the same way to match.
		Assert.Contains("Text35 \"" + Define.TIPDATA02_01.Replace("\n", "\\n") + "\"", host.Execute("show"));
		// The tip count rises to 2 as soon as the tip shows.
		Assert.Equal(2, CXMLManager.GetOptionData().m_nTipPlay);
		host.Execute("tap TipNext");
		Assert.Contains(Define.TIPDATA02_02.Substring(0, 40), host.Execute("show"));
		host.Execute("wait 0.1");
		host.Execute("tap TipNext");
		host.Execute("wait 0.1");
		host.Execute("tap TipNext");
		// The tip has three pages; the third TipNext returns the race to PLAY.
		Assert.Equal(GAME_STATE.PLAY, Game.Manager().m_eGameState);
		Game.Until(host, GAME_STATE.PAUSE);
		Assert.Contains(Define.TIPDATA03_01.Substring(0, 40), host.Execute("show"));
		host.Execute("tap TipNext");
		Game.Until(host, GAME_STATE.PAUSE);
		host.Execute("tap TipNext");
		Game.Until(host, GAME_STATE.REPLAY);
		// Two more one-page tips follow, and the count ends at 4, so none of them shows again.
		Assert.Equal(4, CXMLManager.GetOptionData().m_nTipPlay);
	}

	[Fact]
	public void ReplayPlaysAfterTheFinishAgainOnRequestAndCanBeSkipped()
	{
		GameHost host = Game.Race();
		Game.Until(host, GAME_STATE.REPLAY);
		host.Execute("wait 4.5");
		// Four and a half seconds into the replay an ExitMode button shows.
		Assert.Contains("ExitMode [ExitMode]", host.Execute("show"));
		Game.Until(host, GAME_STATE.FINISH);
		host.Execute("tap Replay");
		Game.Until(host, GAME_STATE.REPLAY);
		host.Execute("wait 4.5");
		// Escape during the replay ends it, and the results with their time line follow.
		host.Execute("key Escape");
		Game.Results(host);
		Assert.Contains("Text06 ", host.Execute("show"));
	}

	[Fact]
	public void RestartSpendsATicketUnlessTheCourseHasAMembership()
	{
		GameHost host = Game.Race();
		int tickets = CXMLManager.GetTicketNo();
		Game.Results(host);
		host.Execute("tap Restart");
		// The ticket is spent at the Restart tap, before the race scene reloads.
		Assert.Equal(tickets - 1, CXMLManager.GetTicketNo());
		host.Execute("wait 3");
		Assert.Equal(GAME_STATE.READY, Game.Manager().m_eGameState);

		// With course 5's membership bought, the next Restart costs nothing.
		CXMLManager.SetMembership(5);
		Game.Results(host);
		host.Execute("tap Restart");
		Assert.Equal(tickets - 1, CXMLManager.GetTicketNo());
	}

	[Fact]
	public void ResultsLeadBackToTheCourseScreenOrAfterAFinishOnToTheNextCourseForATicket()
	{
		GameHost host = Game.Race();
		Game.Results(host);
		// The ticket count is set to exactly zero.
		CXMLManager.SetTicketValue(-CXMLManager.GetTicketNo());
		// With no ticket, NextLevel reloads the same course, GameScene_05.
		host.Execute("tap NextLevel");
		host.Execute("wait 3");
		Assert.Contains("scene GameScene_05", host.Execute("show"));
		CXMLManager.SetTicketValue(1);
		host.Execute("tap NextLevel");
		// One ticket is spent, and course 6 becomes the selected course.
		Assert.Equal(0, CXMLManager.GetTicketNo());
		Assert.Equal(6, CXMLManager.m_nSelCourseID);
		host.Execute("wait 3");
		Assert.Contains("scene GameScene_06", host.Execute("show"));
		// Membership 7 makes the next course free, so only the fail after a stop can keep
		// NextLevel on course 6.
		CXMLManager.SetMembership(7);
		Game.Until(host, GAME_STATE.PLAY, 6);
		host.Execute("wait 0.6");
		host.Execute("tap PauseBtn");
		host.Execute("wait 0.6");
		host.Execute("tap PauseStop");
		host.Execute("wait 0.1");
		host.Execute("tap NextLevel");
		host.Execute("wait 3");
		// After a stop, NextLevel reloads course 6 instead of moving on to 7.
		Assert.Contains("scene GameScene_06", host.Execute("show"));
		host.Execute("tap SceneExit");
		host.Execute("wait 3");
		Assert.Contains("scene 4_CourseScene", host.Execute("show"));
	}

	[Fact]
	public void TestSceneSetsUpTheSaveDataAddsCoinsAndRacesItsCourse()
	{
		Game.ClearData();
		// TestScene is started directly on an empty folder, without the loading scene.
		GameHost host = Game.Start("TestScene");
		Assert.True(File.Exists(Game.File("_BobData.dat")));
		// The scene adds 1000 to the new player's 100 coins.
		Assert.Equal(1100, CXMLManager.GetCoin());
		host.Execute("wait 1");
		Assert.Contains("Level1 [m_texLevel[3]]", host.Execute("show"));
		// Its course is index 2, so the manager looked up is GameManager2.
		Game.Until(host, GAME_STATE.PLAY, 2);
	}
}
