using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>Boots on new save data that setUp may change, and starts course c (0-based) with
	/// tipsSeen tips already seen.</summary>
	static GameHost Race(int course = 5, int tipsSeen = 4, Action setUp = null)
	{
		Game.ClearData();
		CXMLManager.Init();
		CXMLManager.SetOptionData(Define.OPTIONTYPE_TIPPLAY, tipsSeen);
		if (setUp != null)
			setUp();
		GameHost host = Game.Start();
		host.Execute("wait 6.5");
		CXMLManager.m_nSelCourseID = course;
		string scene = "GameScene_" + course.ToString("00");
		LoadingManager.LodingProcess(Application.LoadLevelAsync(scene), scene);
		host.Execute("wait 3");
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
		host.Execute("wait 1");
		string split = host.Execute("show");
		Assert.Matches("Text29 \"-[0-9.]+\" red", split);
		Until(host, GAME_STATE.REPLAY);
		Assert.Equal(coins + 3 * 60 + Define.Finish_Point[5], CXMLManager.GetCoin());
		Assert.Equal(6, CXMLManager.GetOptionData().m_nLastCourseID);
		Until(host, GAME_STATE.FINISH);
		string result = host.Execute("show");
		Console.Error.WriteLine(result);
		Assert.Contains("ResultResultStar [Star3]", result);
		Assert.Matches("Text06 \"00:0[0-9].[0-9]{3}\" yellow", result);
		Assert.Contains("Text08 \"1\"", result);
	}
}
