using System;
using System.Collections;
using System.IO;
using System.Linq;
using GameServer;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// J3, J4 and the server's rules, with the ranking server started in this process and frames at
/// the wall clock's pace, since the replies arrive in wall-clock time.
/// </summary>
public class ServerTests
{
	/// <summary>The server and a paced game; disposing ends the game first, so the client closes its link first.</summary>
	sealed class Online : IDisposable
	{
		public readonly RankingServer Server = new RankingServer();
		public GameHost Host;

		public Online() { Server.Start(); }

		/// <summary>Boots (or starts again on the saved data) and waits until the loading screen has logged in.</summary>
		public void LogIn(bool clear = true)
		{
			if (Host != null)
				Host.End();
			Host = clear ? Game.Boot(fast: false) : Game.Start(fast: false);
			Host.Execute("wait 5.3");
			Assert.True(NetManager._IsNetworkOK());
		}

		public void Dispose()
		{
			if (Host != null)
				Host.End();
			Server.Stop();
		}
	}

	static DataManager Data { get { return GameObject.Find("DataManager").GetComponent<DataManager>(); } }

	static string OptionFile { get { return File.ReadAllText(Game.Saved("OptionData.xml")); } }

	[Fact]
	public void LoginSavesTheIssuedIdentitySendsItAgainGetsTopRecordsAndKeepsAlive()
	{
		using (Online online = new Online())
		{
			online.LogIn();
			string identity = CXMLManager.GetIdentity();
			Assert.Contains(identity, online.Server.Issued);
			Assert.Contains("szIdentity=\"" + identity + "\"", OptionFile);
			Assert.Empty(Data.m_alTopRecord);

			NetManager.m_fNetSendTime = 29.9f;
			NetManager.m_fNetRecvTime = 100f;
			online.Host.Execute("wait 0.3");
			Assert.True(NetManager.m_fNetRecvTime < 1f);

			NetManager._RecordReg("Ace", 2, 41000, 9000, 3, 10000, 20000, 30000, 8, 3);
			online.LogIn(clear: false);
			Assert.Equal(identity, NetManager.m_szIdentity);
			Assert.Contains("szIdentity=\"" + identity + "\"", OptionFile);
			CServerRank top = Data.GetServerTopData(2);
			Assert.Equal("Ace 41000 10000 20000 30000 8 3 3 0", string.Join(" ", top.m_szRegName, top.m_dwRecord, top.m_dwChkTime1,
				top.m_dwChkTime2, top.m_dwChkTime3, top.m_dwNationCode, top.m_dwStarGain, top.m_bBobKind, top.m_bDeviceKind));
			online.Host.Execute("tap Start");
			online.Host.Execute("wait 3");
			online.Host.Execute("tap 02Panel");
			Assert.Contains("TopName \"Ace\"", online.Host.Execute("show"));
		}
	}

	[Fact]
	public void RewardPushAddsToTheWalletAndResetPutsItBack()
	{
		using (Online online = new Online())
		{
			online.LogIn();
			int coins = CXMLManager.GetCoin(), tickets = CXMLManager.GetTicketNo();
			online.Server.Reward(500, 3, "01234", "111000000000000", "Thanks");
			online.Host.Execute("wait 0.3");
			Assert.Equal(coins + 500, CXMLManager.GetCoin());
			Assert.Equal(tickets + 3, CXMLManager.GetTicketNo());
			Assert.Equal("01234", CXMLManager.m_strSlotBob);
			Assert.Equal("111000000000000", CXMLManager.m_strMembership);
			Assert.Equal("Thanks", CXMLManager.m_strServerMsg);
			online.Host.Execute("tap Start");
			online.Host.Execute("wait 1.8");
			Assert.DoesNotContain("ServerText", online.Host.Execute("show"));
			online.Host.Execute("wait 0.4");
			Assert.Contains("ServerText \"Thanks\"", online.Host.Execute("show"));
			online.Host.Execute("tap ServerMsgOK");
			online.Host.Execute("wait 0.2");
			Assert.DoesNotContain("ServerText", online.Host.Execute("show"));
			CXMLManager.m_nCoinValue = CXMLManager.m_nTicket = 0;
			CXMLManager.Init();
			Assert.Equal(coins + 500, CXMLManager.GetCoin());
			Assert.Equal(tickets + 3, CXMLManager.GetTicketNo());

			online.Server.Reset("Sorry");
			online.Host.Execute("wait 0.3");
			Assert.Equal(100, CXMLManager.GetCoin());
			Assert.Equal(5, CXMLManager.GetTicketNo());
			Assert.Equal("05555", CXMLManager.m_strSlotBob);
			Assert.Equal("Sorry", CXMLManager.m_strServerMsg);
		}
	}

	[Fact]
	public void BlockDisconnectsAndNoLaterLoadingScreenConnects()
	{
		using (Online online = new Online())
		{
			online.LogIn();
			online.Server.Block();
			online.Host.Execute("wait 1.5");
			Assert.False(NetManager.m_isConnect);
			online.Host.Execute("tap Start");
			online.Host.Execute("wait 3");
			Assert.Contains("scene 4_CourseScene", online.Host.Execute("show"));
			Assert.False(NetManager.m_isConnect);
		}
	}

	/// <summary>Logs in again on a new connection with no identity, so the server issues another
	/// player. The wait lets the closed link's receive callback end before the next link starts.</summary>
	static void NewPlayer(Online online)
	{
		NetManager._ServerDisconnect();
		online.Host.Execute("wait 0.5");
		NetManager._ServerConnect();
		NetManager._ConnectReq(1, "", CXMLManager.GetPhoneIdentity(), 0);
		online.Host.Execute("wait 0.3");
		Assert.True(NetManager._IsNetworkOK());
	}

	static void Register(Online online, string name, uint time, byte bob)
	{
		NetManager._RecordReg(name, 4, time, 9000, 3, 1000, 2000, 3000, 8, bob);
		online.Host.Execute("wait 0.3");
	}

	static string Rows(ArrayList list)
	{
		return string.Join(" ", list.Cast<CServerRank>().Select(r => r.m_szRegName + ":" + r.m_dwRecord + ":" + r.m_bBobKind));
	}

	[Fact]
	public void RankListsAndMyRankAnswerFromEachPlayersBestRecord()
	{
		using (Online online = new Online())
		{
			online.LogIn();
			Register(online, "Ann", 30000, 1);
			NewPlayer(online);
			Register(online, "Bob", 20000, 2);
			NewPlayer(online);
			Register(online, "Cid", 27000, 1);
			Register(online, "Cid", 25000, 1);
			Register(online, "Cid", 26000, 1);

			NetManager._RankListReq(Define.RANKKIND_WORLD, 4, 8);
			NetManager._RankListReq(Define.RANKKIND_NATION, 4, 1);
			online.Host.Execute("wait 0.3");
			Assert.Equal("Bob:20000:2 Cid:25000:1 Ann:30000:1", Rows(Data.m_alRankWorld));
			Assert.Equal("Cid:25000:1 Ann:30000:1", Rows(Data.m_alRankNation));

			// Cid's own best is not counted against the time sent.
			NetManager._MyRankInfo(Define.MYRANK_GAMERESULT, NetManager.m_szIdentity, 4, 26000, 9000, 3, 1);
			online.Host.Execute("wait 0.3");
			Assert.Equal(1u, Data.m_clsMyRank.m_dwNationRank);
			Assert.Equal(2u, Data.m_clsMyRank.m_dwWorldRank);
		}
	}
}
