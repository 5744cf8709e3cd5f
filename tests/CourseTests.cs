/*
 * Drives the course-selection screen through Game.Course, which empties the data folder, boots,
 * runs an optional set-up before the menu fades in, and taps Start to arrive. Each test then taps,
 * waits and reads the text dump from host.Execute("show"). It checks both that dump and the
 * decrypted wallet string from Game.Wallet, so screen state and saved state are read separately.
 * Commands run frames in the order given, and the wallet and option fields are static, so each
 * case relies on Game.Course resetting them to a new player's values first.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

public class CourseTests
{
	[Fact]
	public void CourseListShowsLocksStarsBestRecordInfoAndScrolls()
	{
		// The set-up runs before the menu's 6.5 s wait, so the saved rank and the last course ID
		// are in place when the course screen builds its panels.
		GameHost host = Game.Course(() =>
		{
			// The record is in milliseconds: 83450 is 1 min 23.450 s, which the screen shows as
			// "01:23.450"; two gained stars select m_texStarGain[2].
			CCourseRankData best = new CCourseRankData { m_nCourseID = 0, m_szName = "Ann", m_nRecord = 83450, m_nGainStar = 2 };
			best.m_vecTime.AddRange(new[] { 0, 0, 0 });
			CXMLManager.SaveRank(best);
			// With last course ID 1, courses 0 and 1 are open: panels 02 and 14 show the .armed
			// state, and tapping 02 gives the lock notice.
			CXMLManager.SetOptionData(Define.OPTIONTYPE_LASTCOURSEID, 1);
		});
		string screen = host.Execute("show");
		// ScrollUp starts in the .nouse state because the list starts at its top.
		foreach (string line in new[] { "00Panel [00Panel.hover]", "01Panel [01Panel]", "02Panel [02Panel.armed]", "14Panel [14Panel.armed]",
			"00StarGain [m_texStarGain[2]]", "01StarGain [m_texStarGain[4]]", "MyName \"Ann\"", "MyRecordTime \"01:23.450\"", "TopRecordNone [",
			"CourseName \"Course 1\"", "CourseLength \"1358\"", "CourseGrade \"10.34\"", "Point \"100\"", "Admission \"Need\"", "Finish \"10\"",
			"CoinShopText \"Package Shop\"", "ScrollUp [ScrollUp.nouse]" })
			Assert.Contains(line, screen);
		// After 0.5 s of ScrollDown the dump carries a position for 01Panel.
		Assert.Contains("01Panel [01Panel] at 690,30 size 180x56", Game.Tap(host, "ScrollDown", 0.5f));
		// The trailing newline pins the line's end, so after ScrollUp the panel line has no
		// position after its state, unlike after ScrollDown.
		Assert.Contains("01Panel [01Panel]\n", Game.Tap(host, "ScrollUp", 0.5f));
		// Course IDs are zero-based and names one-based: panel 02 is "Course 3".
		string locked = Game.Tap(host, "02Panel");
		Assert.Contains("CourseName \"Course 3\"", locked);
		Assert.Contains("StartNotice \"You can start after completing the previous course\"", locked);
		Assert.Contains("Start [Start.nouse]", locked);
		// Ten seconds on, the Notice line differs from the one captured at the tap, so that line
		// changes over time.
		host.Execute("wait 10");
		Assert.NotEqual(Game.Line(locked, "Notice"), Game.Line(host.Execute("show"), "Notice"));
	}

	[Fact]
	public void OwnedSlotSelectsItsBobAndAnEmptySlotCannotBeChosen()
	{
		// In the slot string a 5 marks an empty slot; SetSlotBob fills the first one, so "05555"
		// puts bob 3 in slot 1, as the BobShop case's "01555" shows for bob 1.
		GameHost host = Game.Course(() => CXMLManager.SetSlotBob(3));
		string screen = Game.Tap(host, "1BobSlot");
		Assert.Contains("1BobSlot [m_texBobClick[3]]", screen);
		Assert.Contains("0BobSlot [m_texBobNormal[0]]", screen);
		Assert.Contains("GaugeBar0 [GaugeBar0] at 403.6,250 size 38.7x16", screen);
		// The selection reaches the wallet file at once, without leaving the screen.
		Assert.Contains("BobSelect=\"3\"", Game.Wallet());
		// Slot 2 is still empty, so its button is .nouse and the earlier selection of bob 3
		// stands.
		screen = Game.Tap(host, "2BobSlot");
		Assert.Contains("2BobSlot [2BobSlot.nouse]", screen);
		Assert.Contains("1BobSlot [m_texBobClick[3]]", screen);
		Assert.Contains("BobSelect=\"3\"", Game.Wallet());
	}

	[Fact]
	public void StartSpendsATicketAndCourseOneOpensTheGhostDialog()
	{
		GameHost host = Game.Course();
		// After 0.9 s the ticket display shows Ticket4, and the wallet has gone from the default 5
		// to 4.
		Assert.Contains("Ticket4 [Ticket4] at 555,440 size 5x6.5", Game.Tap(host, "Start", 0.9f));
		Assert.Contains("Ticket=\"4\"", Game.Wallet());
		// Course 0 is the default selection, and its Start opens the ghost dialog instead of a
		// race, so the Start button leaves the dump.
		host.Execute("wait 0.2");
		string ghost = host.Execute("show");
		Assert.Contains("GhostSkip [GhostSkip]", ghost);
		Assert.DoesNotContain("Start [", ghost);
	}

	[Fact]
	public void WithoutTicketsStartIsOffAndALockedCourseSaysSoFirst()
	{
		// SetTicketValue adds to the count: -5 takes the default 5 to 0.
		GameHost host = Game.Course(() => CXMLManager.SetTicketValue(-5));
		string screen = host.Execute("show");
		Assert.Contains("StartNotice \"You do not have a ticket\"", screen);
		Assert.Contains("Start [Start.nouse]", screen);
		// A tap on the .nouse Start changes nothing: two seconds later the scene is the course
		// screen and no ticket went below zero.
		host.Execute("tap Start");
		host.Execute("wait 2");
		Assert.Contains("scene 4_CourseScene", host.Execute("show"));
		Assert.Contains("Ticket=\"0\"", Game.Wallet());
		// Panel 01 is locked and there are no tickets; the lock notice is the one shown.
		Assert.Contains("StartNotice \"You can start after completing the previous course\"", Game.Tap(host, "01Panel"));
	}

	[Fact]
	public void AMembershipOpensItsLockedCourseWithoutTickets()
	{
		// Membership 6 frees course 6 although it is locked and no tickets are held.
		GameHost host = Game.Course(() => { CXMLManager.SetTicketValue(-5); CXMLManager.SetMembership(6); });
		string screen = Game.Tap(host, "06Panel");
		foreach (string line in new[] { "06Panel [06Panel.hover]", "05Panel [05Panel.armed]", "Membership [Membership.hover]", "Admission \"Free\"", "Start [Start]" })
			Assert.Contains(line, screen);
		host.Execute("tap Start");
		host.Execute("wait 4");
		// The race scene loads, and the wallet still holds 0 tickets.
		Assert.Contains("scene GameScene_06", host.Execute("show"));
		Assert.Contains("Ticket=\"0\"", Game.Wallet());
	}

	[Fact]
	public void BelowFiveATicketIsAddedEveryEightMinutesUntilFive()
	{
		// Tickets go from 5 to 4. Game.Course's 6.5 s and 3 s waits use 9.5 s of the 480 s
		// interval, leaving 470.5 s, shown as "7:51" and waited out next.
		GameHost host = Game.Course(() => CXMLManager.SetTicketValue(-1));
		Assert.Contains("TicketTime \"7:51\"", host.Execute("show"));
		host.Execute("wait 470.5");
		string added = host.Execute("show");
		Assert.Contains("Ticket4 [Ticket4.hover]", added);
		Assert.Contains(": SOUND_COINGAIN", added);
		Assert.Contains("Ticket=\"5\"", Game.Wallet());
		host.Execute("wait 2");
		// At five tickets the timer shows FULL instead of a time.
		Assert.Contains("TicketTime \"FULL\"", host.Execute("show"));
		// A further full interval adds nothing above five.
		host.Execute("wait 480");
		Assert.Contains("Ticket=\"5\"", Game.Wallet());
	}

	/// <summary>Dates the last quit back by seconds; setting the coins writes the wallet file.</summary>
	static void EndedSecondsAgo(int seconds)
	{
		// EndTime holds an OLE Automation date, hence ToOADate; only the in-memory document
		// changes here.
		CXMLManager.m_xmlOptionDoc2.GetElementsByTagName("ImportData")[0].Attributes["EndTime"].Value = DateTime.Now.AddSeconds(-seconds).ToOADate().ToString();
		// SetCoin adds its argument, so 0 keeps the coins as they are and only writes the wallet.
		CXMLManager.SetCoin(0);
	}

	[Fact]
	public void BootCatchesUpTicketsFromTheSavedEndTimeUpToFive()
	{
		// 5 - 3 leaves 2 tickets; End quits so the saved end time is the base of the catch-up.
		Game.Course(() => CXMLManager.SetTicketValue(-3)).End();
		// 1000 s holds two 480 s intervals, so boot adds 2 (2 + 2 = 4) and carries 40 s.
		EndedSecondsAgo(1000);
		GameHost host = Game.Start();
		Assert.Contains("Ticket=\"4\"", Game.Wallet());
		host.Execute("wait 6.5");
		host.Execute("tap Start");
		host.Execute("wait 3");
		// 40 s carried plus the 9.5 s of waits leaves 430.5 s of 480, shown as "7:11".
		Assert.Contains("TicketTime \"7:11\"", host.Execute("show"));

		host.End();
		// 1800 s holds three intervals: 4 + 3 would be 7, held at 5.
		EndedSecondsAgo(1800);
		Game.Start();
		Assert.Contains("Ticket=\"5\"", Game.Wallet());
	}

	[Fact]
	public void CoinPackageAsksTheStoreAndAnUnpaidAnswerGrantsNothing()
	{
		GameHost host = Game.Course();
		Assert.Contains("20000_Package [", Game.Tap(host, "CoinShop"));
		string answer = Game.Tap(host, "1000_Package");
		// The tap asks the device to buy, and the request carries 20000.
		Assert.Contains("device buyPoint 20000", answer);
		Assert.Contains("NoticeText \"Buy Package has not been approved\"", answer);
		// With no approval every wallet field keeps the value Game.ClearData gave it.
		Assert.Contains("Point=\"100\" BobSelect=\"0\" BobSlot=\"05555\" Membership=\"000000000000000\" Ticket=\"5\"", Game.Wallet());
	}

	[Fact]
	public void AnApprovedPackageAGrantsTicketsCoinsAndTwoBobs()
	{
		GameHost host = Game.Course();
		Game.Tap(host, "CoinShop");
		// Only the next purchase is approved, so one package tap is granted.
		Device.ApproveNextPurchaseForTest();
		Assert.Contains("NoticeText \"the Package A  has been buy\"", Game.Tap(host, "1000_Package"));
		// Package A adds 10000 coins (100 to 10100) and 100 tickets (5 to 105), and fills empty
		// slots 1 and 2 with bobs 1 and 3.
		Assert.Contains("Point=\"10100\" BobSelect=\"0\" BobSlot=\"01355\" Membership=\"000000000000000\" Ticket=\"105\"", Game.Wallet());
		// The screen's coin count and slots show the grant after the notice's 3 s.
		host.Execute("wait 3");
		string screen = host.Execute("show");
		Assert.Contains("Point \"10100\"", screen);
		Assert.Contains("2BobSlot [m_texBobNormal[3]]", screen);
	}

	[Fact]
	public void BobIsBoughtWithCoins()
	{
		// 1000 added to the default 100 gives 1100; bob 0 is already owned, so the shop offers no
		// button for it.
		GameHost host = Game.Course(() => CXMLManager.SetCoin(1000));
		Assert.DoesNotContain("0_BuyBob", Game.Tap(host, "BobShop"));
		string bought = Game.Tap(host, "1_BuyBob");
		Assert.Contains("NoticeText \"the Blue-Bobsleigh has been buy\"", bought);
		Assert.Contains("1_BuyBob [1_BuyBob.nouse]", bought);
		// Bob 1 cost 1000 of the 1100 coins and took the first empty slot.
		Assert.Contains("Point=\"100\" BobSelect=\"0\" BobSlot=\"01555\"", Game.Wallet());
		string back = Game.Tap(host, "BobShopExit");
		Assert.Contains("1BobSlot [m_texBobNormal[1]]", back);
		Assert.Contains("Point \"100\"", back);
	}

	[Fact]
	public void TooFewCoinsLeadToTheCoinShopAndAnOwnedBobIsRefused()
	{
		GameHost host = Game.Course();
		Game.Tap(host, "BobShop");
		// The default 100 coins are too few for bob 2.
		Assert.Contains("NoticeText \"You do not have enough coins for a buy\"", Game.Tap(host, "2_BuyBob"));
		// Four seconds after the notice the coin shop replaces the bob shop, and the wallet is
		// untouched.
		host.Execute("wait 4");
		string shop = host.Execute("show");
		Assert.Contains("1000_Package [", shop);
		Assert.DoesNotContain("2_BuyBob", shop);
		Assert.Contains("Point=\"100\" BobSelect=\"0\" BobSlot=\"05555\"", Game.Wallet());
		// An owned bob's button is off; behind it the handler refuses too.
		CXMLManager.SetCoin(5000);
		CXMLManager.SetSlotBob(1);
		// SendMessage calls the handler directly with the button's name, passing over the .nouse
		// button.
		GameObject.Find("CourseManager").SendMessage("BuyBob", "1_BuyBob (CUIBase)");
		host.Execute("wait 0.1");
		Assert.Contains("NoticeText \"Already purchased this item\"", host.Execute("show"));
		// Coins stay at 5100 and the slots unchanged after the refusal.
		Assert.Contains("Point=\"5100\" BobSelect=\"0\" BobSlot=\"01555\"", Game.Wallet());
	}

	[Fact]
	public void MembershipIsBoughtWithCoins()
	{
		// 6900 plus the default 100 is exactly the 7000 price, leaving 0 coins after the buy.
		GameHost host = Game.Course(() => CXMLManager.SetCoin(6900));
		Game.Tap(host, "02Panel");
		string dialog = Game.Tap(host, "FreePass");
		Assert.Contains("FreePassCourse [m_texFreePassCourse[2]]", dialog);
		Assert.Contains("FreePassPrice \"7000\"", dialog);
		Assert.Contains("NoticeText \"the Course 3 was issued a lifetime free membership\"", Game.Tap(host, "BuyFreePass"));
		// The membership string has one digit per course; index 2, "Course 3", becomes 1.
		Assert.Contains("Point=\"0\" BobSelect=\"0\" BobSlot=\"05555\" Membership=\"001000000000000\"", Game.Wallet());
	}

	[Fact]
	public void TicketPackIsBoughtWithCoins()
	{
		// 4900 + 100 = 5000, the pack's price here, so coins end at 0 and tickets at 5 + 10 = 15.
		GameHost host = Game.Course(() => CXMLManager.SetCoin(4900));
		Game.Tap(host, "TicketShop");
		Assert.Contains("NoticeText \"10 tickets has been buy\"", Game.Tap(host, "10_Tickets"));
		Assert.Contains("Point=\"0\"", Game.Wallet());
		Assert.Contains("Ticket=\"15\"", Game.Wallet());
		host.Execute("wait 3");
		Assert.Contains("Point \"0\"", host.Execute("show"));
	}

	[Fact]
	public void AutoStartOpensTheCoinShopUntilBoughtThenToggles()
	{
		GameHost host = Game.Course();
		// Without AutoStartBuy the tap shows AutoStartNotice instead of toggling.
		Assert.Contains("AutoStartNotice [AutoStartNotice.hover]", Game.Tap(host, "AutoStart", 0.6f));
		Device.ApproveNextPurchaseForTest();
		Assert.Contains("NoticeText \"the Package F  has been buy\"", Game.Tap(host, "20000_Package"));
		// Package F sets both flags, so auto-start is on at once.
		Assert.Contains("AutoStartBuy=\"1\" AutoStart=\"1\"", Game.Wallet());
		host.Execute("wait 3");
		Assert.Contains("AutoStart [AutoStart.armed]", host.Execute("show"));
		// Once bought, a tap only toggles AutoStart, and the change is saved.
		Assert.Contains("AutoStart [AutoStart]\n", Game.Tap(host, "AutoStart"));
		Assert.Contains("AutoStartBuy=\"1\" AutoStart=\"0\"", Game.Wallet());
	}

	[Fact]
	public void CoinHelpOpensFromTheNoticeAndClosesWithOkOrEscape()
	{
		GameHost host = Game.Course();
		string help = Game.Tap(host, "PointSystem");
		Assert.Contains("OKText \"OK\"", help);
		Assert.DoesNotContain("Start [", help);
		// PointOK closes the help, and the Start button is back in the dump.
		Assert.Contains("Start [", Game.Tap(host, "PointOK"));
		Game.Tap(host, "PointSystem");
		// Escape closes the help and stays on the course screen instead of going back to the menu.
		host.Execute("key Escape");
		host.Execute("wait 3");
		string back = host.Execute("show");
		Assert.Contains("scene 4_CourseScene", back);
		Assert.Contains("Start [", back);
		Assert.DoesNotContain("OKText", back);
	}

	[Fact]
	public void BackOrEscapeReturnsToTheMainMenu()
	{
		GameHost host = Game.Course();
		// Exit goes back to the main menu; the second half shows Escape does the same.
		host.Execute("tap Exit");
		host.Execute("wait 3");
		Assert.Contains("scene 2_MainScene", host.Execute("show"));
		host.Execute("tap Start");
		host.Execute("wait 3");
		host.Execute("key Escape");
		host.Execute("wait 3");
		Assert.Contains("scene 2_MainScene", host.Execute("show"));
	}

	[Fact]
	public void CoinsAndTicketsNeverGoBelowZero()
	{
		// Boot alone is enough here: the wallet accessors need no course screen.
		Game.Boot();
		// The change is relative, so this asks for the current coins minus 500, which would be
		// -500; it is held at 0.
		CXMLManager.SetCoin(-CXMLManager.GetCoin() - 500);
		// A change of -99 from 5 tickets is held at 0 as well.
		CXMLManager.SetTicketValue(-99);
		Assert.Equal(0, CXMLManager.GetCoin());
		Assert.Contains("Point=\"0\"", Game.Wallet());
		Assert.Contains("Ticket=\"0\"", Game.Wallet());
	}
}
