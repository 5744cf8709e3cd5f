using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>Boots on new save data, which setUp may change, with courses up to c open and
	/// tipsSeen tips already seen, and starts course c (0-based) from the course screen.</summary>
	static GameHost Race(int course = 5, int tipsSeen = 4, Action setUp = null)
	{
		GameHost host = Game.Boot();
		CXMLManager.SetOptionData(Define.OPTIONTYPE_TIPPLAY, tipsSeen);
		CXMLManager.SetOptionData(Define.OPTIONTYPE_LASTCOURSEID, course);
		if (setUp != null)
			setUp();
		host.Execute("wait 6.5");
		host.Execute("tap Start");
		host.Execute("wait 3");
		host.Execute("tap " + course.ToString("00") + "Panel");
		host.Execute("tap Start");
		host.Execute("wait 3.5");
		Assert.Contains("scene GameScene_" + course.ToString("00"), host.Execute("show"));
		return host;
	}

	static GameManager Manager(int course = 5)
	{
		return GameObject.Find("GameManager" + course).GetComponent<GameManager>();
	}

	/// <summary>Runs frames until the race reaches state, at most 60 s.</summary>
	static void Until(GameHost host, GAME_STATE state, int course = 5)
	{
		for (int i = 0; i < 3000 && Manager(course).m_eGameState != state; i++)
			host.Run(1);
		Assert.Equal(state, Manager(course).m_eGameState);
	}

	/// <summary>Runs the race to its end, through the replay, until the results show.</summary>
	static void Results(GameHost host, int course = 5)
	{
		Until(host, GAME_STATE.REPLAY, course);
		Until(host, GAME_STATE.FINISH, course);
		host.Execute("wait 0.1");
	}

	static string Line(string screen, string name)
	{
		foreach (string line in screen.Split('\n'))
			if (line.Trim().StartsWith(name + " "))
				return line;
		return null;
	}

	static float Speed(int course = 5)
	{
		return Manager(course).m_trsMove.GetComponent<Rigidbody>().velocity.magnitude;
	}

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
		GameHost host = Race(setUp: () => SaveBest(5, 9000, 2000, 4000, 6000));
		string init = host.Execute("show");
		Assert.Contains("Level1 [m_texLevel[6]]", init);
		Assert.Contains("Text00 \"Best\"", init);
		Assert.Contains("Text01 \"00:09.000\"", init);
		Until(host, GAME_STATE.COUNT);
		int coins = CXMLManager.GetCoin();
		string count = host.Execute("show");
		Assert.Contains("CountDown [Count3]", count);
		Assert.Contains("audio Sound0: SOUND_TIME", count);
		host.Execute("wait 2.1");
		Assert.Contains("CountDown [Count1]", host.Execute("show"));
		host.Execute("wait 1");
		Assert.Contains("SOUND_TIME2", host.Execute("show"));
		Until(host, GAME_STATE.PLAY);
		string play = host.Execute("show");
		Assert.Contains("Text33 \"Start Speed\"", play);
		Assert.Matches("Text34 \"[0-9]+\\.[0-9]+ Km\"", play);
		Assert.Contains("HandBreak [HandBreak.off]", play);
		host.Execute("hold ArrowLeft 0.3");
		string turned = host.Execute("show");
		Assert.DoesNotContain("Text37 \"00.00\"", turned);
		Assert.NotEqual(Line(play, "Text23"), Line(turned, "Text23"));
		Assert.NotEqual(Line(play, "Text24"), Line(turned, "Text24"));
		host.Execute("wait 0.7");
		string split = host.Execute("show");
		Assert.Matches("Text29 \"-[0-9.]+\" red", split);
		Until(host, GAME_STATE.REPLAY);
		// The stars, the finish and the track's first coin (the turn takes the sled off the others).
		Assert.Equal(coins + 3 * 60 + Define.Finish_Point[5] + 1, CXMLManager.GetCoin());
		Assert.Equal(6, CXMLManager.GetOptionData().m_nLastCourseID);
		Results(host);
		string result = host.Execute("show");
		Assert.Contains("ResultResultStar [Star3]", result);
		Assert.Matches("Text06 \"00:0[0-9].[0-9]{3}\" yellow", result);
		Assert.Contains("Text08 \"1\"", result);
	}

	[Fact]
	public void SplitIsAgainstTheServerBestWhenThereIsOne()
	{
		GameHost host = Race(setUp: () => SaveBest(5, 9000, 100, 4000, 6000));
		GameObject.Find("DataManager").GetComponent<DataManager>().m_alTopRecord.Add(new CServerRank(5, "Top", 8000, 5000, 6000, 7000, 8, 3, 0, 1));
		Until(host, GAME_STATE.PLAY);
		Assert.Contains("Text30 \"WB\" red", host.Execute("show"));
		host.Execute("wait 1");
		Assert.Matches("Text29 \"-[0-9]\\.[0-9]{3}\" red", host.Execute("show"));
	}

	[Fact]
	public void PauseResumesAtTheSameSpeedAndStopEndsInTheFailResult()
	{
		GameHost host = Race();
		Until(host, GAME_STATE.PLAY);
		host.Execute("wait 1");
		float speed = Speed();
		host.Execute("key P");
		string paused = host.Execute("show");
		Assert.Contains("PauseContinue [PauseContinue]", paused);
		host.Execute("wait 1");
		Assert.Equal(GAME_STATE.PAUSE, Manager().m_eGameState);
		host.Execute("tap PauseContinue");
		Assert.Equal(GAME_STATE.PLAY, Manager().m_eGameState);
		Assert.InRange(Speed(), speed, speed + 5f);
		host.Execute("wait 0.6");
		host.Execute("tap PauseBtn");
		host.Execute("wait 0.6");
		host.Execute("tap PauseStop");
		host.Execute("wait 0.1");
		string fail = host.Execute("show");
		Assert.Contains("CourseFail [CourseFail.stop]", fail);
		Assert.Contains("SOUND_COURSEFAIL", fail);
	}

	[Fact]
	public void BrakingToAStopAfterAContinuePointOffersAContinueAtMostTwice()
	{
		GameHost host = Race();
		Until(host, GAME_STATE.PLAY);
		host.Execute("wait 2.1");
		host.Execute("hold HandBreak 2");
		Assert.Contains("PauseContinue [PauseContinue]", host.Execute("show"));
		host.Execute("tap PauseContinue");
		Assert.Contains("Text24 \"+1.000\" yellow", host.Execute("show"));
		Assert.InRange(Manager().m_trsMove.position.y, -SceneTable.Course[7].depth - 10f, -SceneTable.Course[7].depth + 5f);
		host.Execute("wait 2.1");
		host.Execute("hold HandBreak 2");
		Assert.Equal(GAME_STATE.PAUSE, Manager().m_eGameState);
		host.Execute("tap PauseContinue");
		host.Execute("wait 2.1");
		host.Execute("hold HandBreak 2");
		Assert.Equal(GAME_STATE.FINISH, Manager().m_eGameState);
		string fail = host.Execute("show");
		Assert.Contains("CourseFail [CourseFail]", fail);
		Assert.DoesNotContain("PauseContinue", fail);
	}

	[Fact]
	public void CameraButtonSwitchesTheModeAndSavesIt()
	{
		GameHost host = Race();
		int mode = CXMLManager.GetOptionData().m_nCameraMode;
		Until(host, GAME_STATE.PLAY);
		host.Execute("wait 0.6");
		host.Execute("tap CameraMode");
		Assert.Equal(1 - mode, CXMLManager.GetOptionData().m_nCameraMode);
		Assert.Contains("nCameraMode=\"" + (1 - mode) + "\"", File.ReadAllText(Game.File("_BobsleighXOptionData.xml")));
	}

	[Fact]
	public void UnseenTipsPauseTheRacePageByPageAndAreNotShownAgain()
	{
		GameHost host = Race(tipsSeen: 1);
		Until(host, GAME_STATE.PAUSE);
		Assert.Contains("Text35 \"" + Define.TIPDATA02_01.Replace("\n", "\\n") + "\"", host.Execute("show"));
		Assert.Equal(2, CXMLManager.GetOptionData().m_nTipPlay);
		host.Execute("tap TipNext");
		Assert.Contains(Define.TIPDATA02_02.Substring(0, 40), host.Execute("show"));
		host.Execute("wait 0.1");
		host.Execute("tap TipNext");
		host.Execute("wait 0.1");
		host.Execute("tap TipNext");
		Assert.Equal(GAME_STATE.PLAY, Manager().m_eGameState);
		Until(host, GAME_STATE.PAUSE);
		Assert.Contains(Define.TIPDATA03_01.Substring(0, 40), host.Execute("show"));
		host.Execute("tap TipNext");
		Until(host, GAME_STATE.PAUSE);
		host.Execute("tap TipNext");
		Until(host, GAME_STATE.REPLAY);
		Assert.Equal(4, CXMLManager.GetOptionData().m_nTipPlay);
	}

	[Fact]
	public void ReplayPlaysAfterTheFinishAgainOnRequestAndCanBeSkipped()
	{
		GameHost host = Race();
		Until(host, GAME_STATE.REPLAY);
		host.Execute("wait 4.5");
		Assert.Contains("ExitMode [ExitMode]", host.Execute("show"));
		Until(host, GAME_STATE.FINISH);
		host.Execute("tap Replay");
		Until(host, GAME_STATE.REPLAY);
		host.Execute("wait 4.5");
		host.Execute("key Escape");
		Results(host);
		Assert.Contains("Text06 ", host.Execute("show"));
	}

	[Fact]
	public void RestartSpendsATicketUnlessTheCourseHasAMembership()
	{
		GameHost host = Race();
		int tickets = CXMLManager.GetTicketNo();
		Results(host);
		host.Execute("tap Restart");
		Assert.Equal(tickets - 1, CXMLManager.GetTicketNo());
		host.Execute("wait 3");
		Assert.Equal(GAME_STATE.READY, Manager().m_eGameState);

		CXMLManager.SetMembership(5);
		Results(host);
		host.Execute("tap Restart");
		Assert.Equal(tickets - 1, CXMLManager.GetTicketNo());
	}

	[Fact]
	public void ResultsLeadBackToTheCourseScreenOrOnToTheNextCourse()
	{
		GameHost host = Race();
		Results(host);
		host.Execute("tap NextLevel");
		host.Execute("wait 3");
		Assert.Contains("scene GameScene_06", host.Execute("show"));
		Results(host, 6);
		host.Execute("tap SceneExit");
		host.Execute("wait 3");
		Assert.Contains("scene 4_CourseScene", host.Execute("show"));
	}

	[Fact]
	public void TestSceneSetsUpTheSaveDataAddsCoinsAndRacesItsCourse()
	{
		Game.ClearData();
		GameHost host = Game.Start("TestScene");
		Assert.True(File.Exists(Game.File("_BobData.dat")));
		Assert.Equal(1100, CXMLManager.GetCoin());
		host.Execute("wait 1");
		Assert.Contains("Level1 [m_texLevel[3]]", host.Execute("show"));
		Until(host, GAME_STATE.PLAY, 2);
	}
}
