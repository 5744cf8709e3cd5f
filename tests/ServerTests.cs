/*
 * Checks the game's link to a ranking server run by the Online fixture. It covers login and the
 * identity it saves, record upload and top-record download, the keep-alive timers, and the Reward,
 * Reset, Block and Stop pushes. LogIn boots or restarts the host at normal pace and waits past the
 * loading screen. Each test then uses timed waits so that replies have arrived before it reads
 * NetManager, CXMLManager or the DataManager object.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The server link (login, records, keep-alive) and the server's pushes, with the ranking server
/// started in this process and frames at the wall clock's pace, since the replies arrive in
/// wall-clock time.
/// </summary>
public class ServerTests
{
	/// <summary>Boots (or starts again on the saved data) and waits until the loading screen has logged in.</summary>
	static void LogIn(Online online, bool clear = true)
	{
		// Ends any earlier host first so only one game talks to the server; clear picks Game.Boot
		// on fresh data, otherwise Game.Start on the saved files.
		if (online.Host != null)
			online.Host.End();
		online.Host = clear ? Game.Boot(fast: false) : Game.Start(fast: false);
		online.Host.Execute("wait 5.3");
		Assert.True(NetManager._IsNetworkOK());
	}

	/// <summary>
	/// Looked up on every access, so it returns the DataManager of whatever scene is loaded at that
	/// moment.
	/// </summary>
	static DataManager Data { get { return GameObject.Find("DataManager").GetComponent<DataManager>(); } }

	static string OptionFile { get { return File.ReadAllText(Game.Saved("OptionData.xml")); } }

	[Fact]
	public void LoginSavesTheIssuedIdentitySendsItAgainGetsTopRecordsAndKeepsAlive()
	{
		using (Online online = new Online())
		{
			LogIn(online);
			string identity = CXMLManager.GetIdentity();
			Assert.NotEmpty(identity);
			Assert.Contains("szIdentity=\"" + identity + "\"", OptionFile);
			Assert.Empty(Data.m_alTopRecord);

			// With the send timer at 29.9 and the receive timer at 100, 0.3 s later the receive
			// timer has restarted below 1, showing a reply came back.
			NetManager.m_fNetSendTime = 29.9f;
			NetManager.m_fNetRecvTime = 100f;
			online.Host.Execute("wait 0.3");
			Assert.True(NetManager.m_fNetRecvTime < 1f);

			// Uploads a record for course 2 and logs in again on saved data; the same identity is
			// kept, and the top record returns with the uploaded fields.
			NetManager._RecordReg("Ace", 2, 41000, 9000, 3, 10000, 20000, 30000, 8, 3);
			LogIn(online, clear: false);
			Assert.Equal(identity, NetManager.m_szIdentity);
			Assert.Contains("szIdentity=\"" + identity + "\"", OptionFile);
			CServerRank top = Data.GetServerTopData(2);
			Assert.Equal("Ace 41000 10000 20000 30000 8 3 3 0", string.Join(" ", top.m_szRegName, top.m_dwRecord, top.m_dwChkTime1,
				top.m_dwChkTime2, top.m_dwChkTime3, top.m_dwNationCode, top.m_dwStarGain, top.m_bBobKind, top.m_bDeviceKind));
			// The course screen's 02 panel shows the downloaded top name.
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
			LogIn(online);
			int coins = CXMLManager.GetCoin(), tickets = CXMLManager.GetTicketNo();
			// The push adds 500 coins and 3 tickets and replaces slot bobs, membership and
			// message; after Start the message box appears between 1.8 and 2.2 s.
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
			// Zeroing the in-memory values and running Init again reloads the saved file, so the
			// reward must already be stored.
			CXMLManager.m_nCoinValue = CXMLManager.m_nTicket = 0;
			CXMLManager.Init();
			Assert.Equal(coins + 500, CXMLManager.GetCoin());
			Assert.Equal(tickets + 3, CXMLManager.GetTicketNo());

			// Reset sets 100 coins, 5 tickets and slot bobs 05555 regardless of what the reward
			// gave.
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
			LogIn(online);
			// After Block the link drops within 1.5 s, and passing the loading screen again to the
			// course scene does not reconnect.
			online.Server.Block();
			online.Host.Execute("wait 1.5");
			Assert.False(NetManager.m_isConnect);
			online.Host.Execute("tap Start");
			online.Host.Execute("wait 3");
			Assert.Contains("scene 4_CourseScene", online.Host.Execute("show"));
			Assert.False(NetManager.m_isConnect);
		}
	}

	[Fact]
	public void AServerThatEndsItsLinkTakesTheGameOffline()
	{
		using (Online online = new Online())
		{
			LogIn(online);
			// Once the server stops, the game reports the network as down within 1 s.
			online.Server.Stop();
			online.Host.Execute("wait 1");
			Assert.False(NetManager._IsNetworkOK());
		}
	}
}
