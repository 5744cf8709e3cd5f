/*
 * Checks that CXMLManager.Init takes the wallet from its saved data rather than from its static
 * fields. It also checks that Init keeps the tickets of a wallet saved without the auto-start
 * attributes, and that it writes a new wallet when the file cannot be parsed.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;

public class SaveDataTests
{
	[Fact]
	public void InitReadsTheSavedWalletBack()
	{
		Game.ClearData();
		CXMLManager.Init();
		// The fields are zeroed between the two Init calls, so the asserted 100 coins, 5 tickets
		// and "05555" can only come from what the first Init saved.
		CXMLManager.m_nCoinValue = 0;
		CXMLManager.m_nTicket = 0;
		CXMLManager.m_strSlotBob = "00000";
		CXMLManager.Init();
		Assert.Equal(100, CXMLManager.GetCoin());
		Assert.Equal(5, CXMLManager.GetTicketNo());
		Assert.Equal("05555", CXMLManager.m_strSlotBob);
	}

	[Fact]
	public void InitKeepsAnOlderWalletsTicketsAndWritesAnUnreadableOneAnew()
	{
		Game.ClearData();
		CXMLManager.Init();
		// A wallet from before auto-start: two tickets, the last used just now.
		XmlElement data = (XmlElement)CXMLManager.m_xmlOptionDoc2.GetElementsByTagName("ImportData")[0];
		data.RemoveAttribute("AutoStartBuy");
		data.RemoveAttribute("AutoStart");
		data.SetAttribute("Ticket", "2");
		data.SetAttribute("EndTime", DateTime.Now.ToOADate().ToString());
		CXMLManager.SetCoin(0);
		CXMLManager.m_nTicket = 5;
		CXMLManager.Init();
		Assert.Equal(2, CXMLManager.GetTicketNo());
		Assert.Contains("Ticket=\"2\"", Game.Wallet());

		// An unreadable wallet, read by a new process.
		File.WriteAllText(Game.File("_BobData.dat"), "garbage");
		// A fresh XmlDocument drops the in-memory wallet, so the next Init has to read the garbage
		// file itself, as a new process would.
		CXMLManager.m_xmlOptionDoc2 = new XmlDocument();
		CXMLManager.Init();
		CXMLManager.SetCoin(-50);
		Assert.Contains("Point=\"50\"", Game.Wallet());
	}
}
