/*
 * Drives a hosted race through GameHost text commands and checks the results screen, the coin
 * wallet, and the saved rank and coin files. The static helpers write rank rows straight through
 * CXMLManager and read them back. This lets a test seed a course in the setUp callback of
 * Game.Race and later compare the on-screen list with the stored group. Assertions match
 * substrings of the "show" dump. In that dump a quoted value follows a widget name, and a
 * bracketed state such as ".armed" or ".nouse" follows a button.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>Coins on the track, results and rankings, record registration, the
/// coin recorder, and the local rank list's rules.</summary>
public class ResultTests
{
	/// <summary>
	/// Every seeded row carries the same three-entry m_vecTime list, so rows differ only in course,
	/// name, record and bob kind.
	/// </summary>
	static void SaveRank(int course, string name, int record, byte bob)
	{
		CCourseRankData rank = new CCourseRankData { m_nCourseID = course, m_szName = name, m_nRecord = record, m_bBobKind = bob };
		rank.m_vecTime.AddRange(new[] { 1, 2, 3 });
		CXMLManager.SaveRank(rank);
	}

	/// <summary>
	/// Joins a course's rank group as "name:record" pairs in stored order; tests pass bob 5 when
	/// they expect rows of every bob kind back.
	/// </summary>
	static string Names(int course, byte bob)
	{
		return string.Join(" ", CXMLManager.GetCourseRankGroup(course, bob).Cast<CCourseRankData>().Select(r => r.m_szName + ":" + r.m_nRecord));
	}

	/// <summary>
	/// Reads the whole saved rank file as text so tests can inspect names and element counts
	/// directly.
	/// </summary>
	static string RankFile { get { return File.ReadAllText(Game.Saved("SaveData.xml")); } }

	[Fact]
	public void CoinsOnTheTrackPayOneEachFlyAwayHideAfterASecondAndGoAtTheFinish()
	{
		GameHost host = Game.Race();
		GameObject control = GameObject.Find("CoinControl");
		// Picks the coin with the greatest y, found before PLAY starts; the test then watches only
		// this one.
		CoinTrigger first = control.GetComponentsInChildren<CoinTrigger>().OrderByDescending(c => c.transform.position.y).First();
		Game.Until(host, GAME_STATE.PLAY);
		int wallet = CXMLManager.GetCoin();
		// Steps one frame at a time, capped at 500 frames, until this coin's animation becomes
		// Fly, so the checks below see the moment of pickup.
		for (int i = 0; i < 500 && first.m_clsAni.m_szCurAniName != "Fly"; i++)
			host.Run(1);
		string taken = host.Execute("show");
		// One pickup adds exactly one: the HUD's Text27, the coin sound and the saved Point value
		// all show wallet + 1.
		Assert.Contains("Text27 \"" + (wallet + 1) + "\"", taken);
		Assert.Contains("SOUND_COINGAIN", taken);
		Assert.Contains("Point=\"" + (wallet + 1) + "\"", Game.Wallet());
		// Right after pickup the mesh stays visible while the shadow is already hidden.
		Assert.True(first.m_meshRender.enabled);
		Assert.False(first.m_meshRenderShadow.enabled);
		// The mesh still shows at 0.96 s and is gone with the collider at 1.0 s, pinning the hide
		// to one second.
		host.Execute("wait 0.96");
		Assert.True(first.m_meshRender.enabled);
		host.Execute("wait 0.04");
		Assert.False(first.m_meshRender.enabled || first.m_clsCollider.enabled);
		Game.Until(host, GAME_STATE.FINISH);
		// At the finish only the child named Coin remains, even when inactive children are
		// counted.
		Assert.Equal("Coin", Assert.Single(control.GetComponentsInChildren<CoinTrigger>(true)).name);
		Assert.Equal(wallet + 4 + 3 * 60 + Define.Finish_Point[5], CXMLManager.GetCoin());
	}

	[Fact]
	public void ResultsPageTheLocalRanksEightARowFilterThemByBobAndOfferRestartOnlyWithATicket()
	{
		// Seeds ten rows on course 5 with records 10000 to 19000 and bob kinds alternating 0 and
		// 1. Setting tickets to -4 leaves Restart unusable.
		GameHost host = Game.Race(setUp: () =>
		{
			for (int i = 0; i < 10; i++)
				SaveRank(5, "P" + i, 10000 + i * 1000, (byte)(i % 2));
			CXMLManager.SetTicketValue(-4);
		});
		string page1 = Game.Results(host);
		Assert.Contains("Text08 \"1\"", page1);
		Assert.Contains("Text10 \"----\"", page1);
		// Record 10000 is shown as 00:10.000, so records are milliseconds formatted as mm:ss.mmm.
		Assert.Contains("Rank0 \"1\"", page1);
		Assert.Contains("Name0 \"P0\"", page1);
		Assert.Contains("Result0 \"00:10.000\"", page1);
		Assert.Contains("Name7 \"P7\"", page1);
		// The first page holds eight rows (Name0 to Name7) with the local list and the all-bob
		// filter armed; the server list and RankUp are unusable.
		Assert.Contains("LocalRankBtn [LocalRankBtn.armed]", page1);
		Assert.Contains("ServerRankBtn [ServerRankBtn.nouse]", page1);
		Assert.Contains("5_BobKind [5_BobKind.armed]", page1);
		Assert.Contains("RankUpBtn [RankUpBtn.nouse]", page1);
		Assert.Contains("RankDownBtn [RankDownBtn]", page1);
		Assert.Contains("Restart [Restart.nouse]", page1);

		// Paging down shows the last two of ten rows numbered from 9, and RankDown turns unusable
		// because no further page exists.
		host.Execute("tap RankDownBtn");
		string page2 = host.Execute("wait 0.1") + host.Execute("show");
		Assert.Contains("Rank0 \"9\"", page2);
		Assert.Contains("Name1 \"P9\"", page2);
		Assert.DoesNotContain("Name2 ", page2);
		Assert.Contains("RankDownBtn [RankDownBtn.nouse]", page2);
		host.Execute("wait 0.1");
		host.Execute("tap RankUpBtn");
		Assert.Contains("Name7 \"P7\"", host.Execute("show"));

		host.Execute("wait 0.1");
		// Bob 1 keeps only the odd rows P1, P3, P5, P7 and P9 renumbered 1 to 5, so P9 is Rank4
		// "5" and no Name5 exists.
		host.Execute("tap 1_BobKind");
		string bob1 = host.Execute("wait 0.1") + host.Execute("show");
		Assert.Contains("1_BobKind [1_BobKind.armed]", bob1);
		Assert.Contains("Name0 \"P1\"", bob1);
		Assert.Contains("Rank4 \"5\"", bob1);
		Assert.Contains("Name4 \"P9\"", bob1);
		Assert.DoesNotContain("Name5 ", bob1);

		// After tickets rise to 1, passing through the point dialog rebuilds the page: the list is
		// back to all bobs from P0 and Restart is usable.
		CXMLManager.SetTicketValue(1);
		host.Execute("tap PointInfoBtn");
		Assert.Contains("PointOK [PointOK]", host.Execute("show"));
		host.Execute("tap PointOK");
		string back = host.Execute("wait 0.1") + host.Execute("show");
		Assert.DoesNotContain("PointOK", back);
		Assert.Contains("Name0 \"P0\"", back);
		Assert.Contains("Restart [Restart]", back);
	}

	[Fact]
	public void RegTakesATypedNameWithoutSpacesSavesTheRecordAndTheNameCancelSavesNothing()
	{
		// A single seeded row with record 2000 stays ahead of this run, which Text08 then shows as
		// 2.
		GameHost host = Game.Race(setUp: () =>
		{
			SaveRank(5, "Old", 2000, 0);
			CXMLManager.SetTicketValue(-4);
		});
		string result = Game.Results(host);
		Assert.Contains("Text08 \"2\"", result);
		// Takes the displayed race time from the first quoted value on the Text06 line, to match
		// it against the saved row later.
		string time = result.Split('\n').First(l => l.Contains("Text06 ")).Split('"')[1];
		host.Execute("tap RegRecord");
		host.Execute("wait 0.1");
		string dialog = host.Execute("show");
		// With no earlier name entered, the box starts with User.
		Assert.Contains("TextArea \"User\"", dialog);
		Assert.Contains("RankRegOK [RankRegOK]", dialog);
		// Cancelling closes the dialog, leaves Restart and the server list unusable, and writes
		// nothing, so the group still holds only Old.
		host.Execute("tap RankRegCancle");
		string cancelled = host.Execute("wait 0.1") + host.Execute("show");
		Assert.DoesNotContain("RankRegOK", cancelled);
		Assert.Contains("Restart [Restart.nouse]", cancelled);
		Assert.Contains("ServerRankBtn [ServerRankBtn.nouse]", cancelled);
		Assert.Equal("Old:2000", Names(5, 5));

		host.Execute("wait 0.1");
		host.Execute("tap RegRecord");
		// Spaces are dropped and the name is cut to eight characters: "Ann Lee Smithers" becomes
		// AnnLeeSm.
		host.Execute("type Ann Lee Smithers");
		host.Execute("wait 0.1");
		Assert.Contains("TextArea \"AnnLeeSm\"", host.Execute("show"));
		CXMLManager.SetTicketValue(1);
		// Confirming lists the row second behind Old with the displayed time and disables
		// RegRecord. It also stores the name both in the rank file and as szLastInputName in
		// OptionData.xml.
		host.Execute("tap RankRegOK");
		string saved = host.Execute("show");
		Assert.Contains("Name1 \"AnnLeeSm\"", saved);
		Assert.Contains("Result1 \"" + time + "\"", saved);
		Assert.Contains("RegRecord [RegRecord.nouse]", saved);
		Assert.Contains("szName=\"AnnLeeSm\"", RankFile);
		Assert.Contains("szLastInputName=\"AnnLeeSm\"", File.ReadAllText(Game.Saved("OptionData.xml")));

		// After Restart, the dialog is prefilled with the last saved name instead of User.
		host.Execute("tap Restart");
		Game.Results(host);
		host.Execute("tap RegRecord");
		host.Execute("wait 0.1");
		Assert.Contains("TextArea \"AnnLeeSm\"", host.Execute("show"));
	}

	[Fact]
	public void OnlineResultsShowMyRanksAndTheBonusAndRegistrationUploadsTheRecordAndCreditsIt()
	{
		// The race runs against the Online server with frames at normal pace, since fast is false.
		using (Online online = new Online())
		{
			Game.ClearData();
			GameHost host = online.Host = Game.Start("TestScene", fast: false);
			CXMLManager.SetOptionData(Define.OPTIONTYPE_TIPPLAY, 4);
			host.Execute("wait 3");
			Assert.True(NetManager._IsNetworkOK());
			Game.Until(host, GAME_STATE.FINISH, 2);
			host.Execute("wait 0.5");
			Game.Until(host, GAME_STATE.REPLAY, 2);
			host.Execute("wait 4.5");
			host.Execute("key Escape");
			string result = Game.Results(host, 2);
			// Text09 and Text10 both show 1, and the pending bonus in Text14 is Rank_Point[0]
			// drawn in blue.
			Assert.Contains("Text09 \"1\"", result);
			Assert.Contains("Text10 \"1\"", result);
			Assert.Contains("Text14 \"" + Define.Rank_Point[0] + "\" blue", result);
			int wallet = CXMLManager.GetCoin();

			// Before any upload the server list is empty: no Name0 row, and the loading indicator
			// is off after 0.5 s.
			host.Execute("tap ServerRankBtn");
			host.Execute("wait 0.5");
			string empty = host.Execute("show");
			Assert.Contains("ServerRankBtn [ServerRankBtn.armed]", empty);
			Assert.Contains("RankLoading [RankLoading.off]", empty);
			Assert.DoesNotContain("Name0 ", empty);

			// A cancelled registration credits nothing. The confirmed one lists Ace first, adds
			// Rank_Point[0] to both Text16 and the stored coins, and zeroes Text14.
			host.Execute("tap RegRecord");
			host.Execute("tap RankRegCancle");
			host.Execute("wait 0.1");
			Assert.Equal(wallet, CXMLManager.GetCoin());
			host.Execute("tap RegRecord");
			host.Execute("type Ace");
			host.Execute("wait 0.1");
			host.Execute("tap RankRegOK");
			host.Execute("wait 0.5");
			string listed = host.Execute("show");
			Assert.Contains("Name0 \"Ace\"", listed);
			Assert.Contains("Text16 \"" + (wallet + Define.Rank_Point[0]) + "\"", listed);
			Assert.Contains("Text14 \"0\"", listed);
			Assert.Equal(wallet + Define.Rank_Point[0], CXMLManager.GetCoin());
		}
	}

	[Fact]
	public void HoldingSpaceInPlayRecordsACoinEveryHalfSecondWrittenAtTheFinish()
	{
		Game.ClearData();
		GameHost host = Game.Start("TestScene");
		CXMLManager.SetOptionData(Define.OPTIONTYPE_TIPPLAY, 4);
		Game.Until(host, GAME_STATE.PLAY, 2);
		// Holding Space for 1.1 s records at 0, 0.5 and 1.0 s, giving Count 3 with entries up to
		// Data_2.
		host.Execute("hold Space 1.1");
		// The coin file does not exist during play; it is written only once the finish is reached.
		string file = Path.Combine(Game.Data, "Resources", "_Coin_2_0.xml");
		Assert.False(File.Exists(file));
		Game.Until(host, GAME_STATE.FINISH, 2);
		host.Execute("wait 0.1");
		string coins = File.ReadAllText(file);
		Assert.Contains("<ReplayData Count=\"3\">", coins);
		Assert.Contains("<Data_2 PositionX=", coins);
	}

	[Fact]
	public void SaveRankInsertsInTimeOrderBeforeAnEqualTimeAndKeepsAHundredRows()
	{
		Game.ClearData();
		CXMLManager.Init();
		// An equal time is inserted before the existing row: D, saved after B with 2000, lands
		// ahead of it.
		SaveRank(3, "C", 3000, 0);
		SaveRank(3, "A", 1000, 0);
		SaveRank(3, "B", 2000, 0);
		SaveRank(3, "D", 2000, 0);
		Assert.Equal("A:1000 D:2000 B:2000 C:3000", Names(3, 5));
		// Four rows plus 97 Z rows already pass 100, so the cap trims the tail. E's 500 still goes
		// to the top and the count stays 100.
		for (int i = 0; i < 97; i++)
			SaveRank(3, "Z", 9000, 0);
		SaveRank(3, "E", 500, 0);
		Assert.Equal(100, CXMLManager.GetCourseRankGroup(3, 5).Count);
		Assert.StartsWith("E:500 A:1000 D:2000 B:2000 C:3000 Z:9000", Names(3, 5));
		Assert.Equal(1500, RankFile.Split("<Level_").Length - 1);
	}
}
