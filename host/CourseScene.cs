// Part of the host, the start: stands in for the Unity scene file of 4_CourseScene.
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class SceneTable
	{
		/// <summary>4_CourseScene: the course list, the bob slots, the start gate and the shops.</summary>
		static void CourseScene()
		{
			// Builds the course scene's objects under the names the scripts look for, and fills
			// the CourseManager and UICourse inspector fields. CourseScene makes the manager, the
			// main buttons and the dialogs, and calls CourseList and CourseInfo to fill UICourse's
			// list and info panel. ButtonWithStates wraps Build.Button and adds the hover, armed
			// and nouse placeholders. Each button's message goes either to the manager object or
			// to the UICourse object. Every dialog is built while active and then hidden at the
			// end.
			GameObject manager = Obj("CourseManager");
			CourseManager cm = Add<CourseManager>(manager);
			GameObject course = Obj("UICourse");
			UICourse uc = Add<UICourse>(course);
			cm.m_csUICourse = uc;
			cm.m_objUICourse = course;

			GameObject set = Obj("UISet");
			cm.m_objUISet = set;
			// With no target or message, Button stores an empty message. At z 0 the full-screen
			// background lies behind the buttons, which sit at z 1.
			cm.m_ubMainBackGround = ButtonWithStates("BackGround", set, 400, 240, 800, 480, null, null, 0f);
			ButtonWithStates("Exit", set, 60, 455, 100, 40, manager, "ExitClick");
			Label("ExitText", set, 60, 455);
			// Start sends StartClick to the UICourse object, not to the manager.
			cm.m_ubStart = ButtonWithStates("Start", set, 555, 445, 90, 40, course, "StartClick");
			Label("PlayText", set, 555, 445);

			CourseList(uc, course);
			CourseInfo(uc, course);

			cm.m_objCoinInfo = Obj("DlgCoinInfo");
			ButtonWithStates("PointOK", cm.m_objCoinInfo, 400, 400, 120, 50, manager, "PointOK", 5f);
			cm.m_sptOK = Label("OKText", cm.m_objCoinInfo, 400, 400);

			cm.m_objBuyCoin = Obj("DlgBuyCoin");
			// Both shop grids place six buttons in three columns of 150 px and two rows of 110 px.
			// For example, i = 4 gives x 250 + 150 = 400 and y 170 + 110 = 280.
			int[] packages = { 1000, 2000, 3000, 5000, 10000, 20000 };
			// The last package, F (20000_), is the one that sells auto-start.
			for (int i = 0; i < packages.Length; i++)
				cm.m_ubAutoStartBtn = ButtonWithStates(packages[i] + "_Package", cm.m_objBuyCoin, 250 + 150 * (i % 3), 170 + 110 * (i / 3), 140, 90, manager, "BuyCoin", 5f);
			cm.m_ubAutoStartNotice = ButtonWithStates("AutoStartNotice", cm.m_objBuyCoin, 550, 345, 140, 24, null, null, 5f);
			ButtonWithStates("CoinShopExit", cm.m_objBuyCoin, 700, 60, 60, 60, manager, "DlgCoinShopExit", 5f);

			cm.m_objBuyBob = Obj("DlgBuyBob");
			// Bob 0, the starter, is never sold: the shop's loops skip its slot and null-check the buttons.
			cm.m_ubBobBuyButton = new CUIBase[5];
			// Slot 0 stays null. The buttons run from x 280 (i = 1) to x 640 (i = 4).
			for (int i = 1; i < 5; i++)
				cm.m_ubBobBuyButton[i] = ButtonWithStates(i + "_BuyBob", cm.m_objBuyBob, 160 + 120 * i, 240, 100, 100, manager, "BuyBob", 5f);
			ButtonWithStates("BobShopExit", cm.m_objBuyBob, 700, 60, 60, 60, manager, "DlgBobShopExit", 5f);

			cm.m_objFreePass = Obj("DlgFreePass");
			// Fifteen textures, one for each of the fifteen course panels that CourseList builds.
			cm.m_texFreePassCourse = Arts("m_texFreePassCourse", 15);
			cm.m_ubFreePassCourse = ButtonWithStates("FreePassCourse", cm.m_objFreePass, 400, 200, 200, 120, null, null, 5f);
			cm.m_sptFreePassPrice = Label("FreePassPrice", cm.m_objFreePass, 400, 290);
			cm.m_ubBuyFreePass = ButtonWithStates("BuyFreePass", cm.m_objFreePass, 400, 360, 140, 50, manager, "BuyFreePass", 5f);
			cm.m_ubFreePassExit = ButtonWithStates("FreePassExit", cm.m_objFreePass, 700, 60, 60, 60, manager, "DlgFreePassExit", 5f);

			cm.m_objBuyTicket = Obj("DlgBuyTicket");
			int[] tickets = { 10, 30, 100, 300, 900, 2000 };
			// None of these buttons is kept in a field. All six send BuyTicket and differ only by
			// name.
			for (int i = 0; i < tickets.Length; i++)
				ButtonWithStates(tickets[i] + "_Tickets", cm.m_objBuyTicket, 250 + 150 * (i % 3), 170 + 110 * (i / 3), 140, 90, manager, "BuyTicket", 5f);
			ButtonWithStates("TicketShopExit", cm.m_objBuyTicket, 700, 60, 60, 60, manager, "DlgTicketShopExit", 5f);

			cm.m_objGhostRace = Obj("DlgGhostRace");
			cm.m_ubGhost = new CUIBase[5];
			for (int i = 0; i < 5; i++)
				cm.m_ubGhost[i] = ButtonWithStates("Ghost" + i, cm.m_objGhostRace, 160 + 120 * i, 200, 80, 80, null, null, 5f);
			cm.m_ubGhostText = Label("GhostText", cm.m_objGhostRace, 400, 290);
			cm.m_ubAcceptBtn = ButtonWithStates("GhostAccept", cm.m_objGhostRace, 300, 380, 140, 50, manager, "GhostAccept", 5f);
			// Skip sends GameStart, while Accept sends GhostAccept, both to the manager.
			cm.m_ubSkipBtn = ButtonWithStates("GhostSkip", cm.m_objGhostRace, 500, 380, 140, 50, manager, "GameStart", 5f);

			cm.m_objServerNotice = Obj("ServerMessage");
			cm.m_sptServerText = Label("ServerText", cm.m_objServerNotice, 400, 200);
			ButtonWithStates("ServerMsgOK", cm.m_objServerNotice, 400, 380, 120, 50, manager, "ServerMsgClick", 5f);

			// Built at the scene root with Image, so the notice back is a plain GUITexture with no
			// CUIBase of its own.
			cm.m_objNoticeBack = Image("NoticeBack", null, 400, 240, 500, 80).gameObject;
			cm.m_sptNoticeText = Label("NoticeText", cm.m_objNoticeBack, 400, 240);

			// The dialogs are hidden only after all their children exist, so the scene opens on
			// the course list alone.
			foreach (GameObject dlg in new[] { cm.m_objCoinInfo, cm.m_objBuyCoin, cm.m_objBuyBob, cm.m_objFreePass, cm.m_objBuyTicket, cm.m_objGhostRace, cm.m_objServerNotice, cm.m_objNoticeBack })
				dlg.SetActive(false);
		}

		/// <summary>The right-hand list: a panel and its star icon per course, and the scroll buttons.</summary>
		static void CourseList(UICourse uc, GameObject course)
		{
			uc.m_texCourseImage = Arts("m_texCourseImage", 15);
			uc.m_texStarGain = Arts("m_texStarGain", 5);
			uc.m_objCoursePanel = new GameObject[15];
			for (int i = 0; i < 15; i++)
			{
				// The two-digit id gives names such as Course03 and 03Panel.
				string id = i.ToString("00");
				GameObject panel = uc.m_objCoursePanel[i] = Obj("Course" + id, course);
				// The rows are 60 px apart. Row 14 sits at y 30 + 840 = 870, past the 480 px
				// design height, which is why the list has scroll buttons.
				ButtonWithStates(id + "Panel", panel, 690, 30 + 60 * i, 180, 56, course, "CourseSelect");
				// z 2 puts the star icon above its panel at z 1. It has no message, so it only
				// shows a texture.
				ButtonWithStates(id + "StarGain", panel, 740, 30 + 60 * i, 30, 20, null, null, 2f);
			}
			// In the list's column: a tap left of x 580 restarts the scroll cooldown (UICourse.Update).
			uc.m_ubScrollUp = ButtonWithStates("ScrollUp", course, 775, 20, 40, 40, course, "ScrollUp", 3f);
			// The scroll buttons sit at z 3, above the panels and stars they overlap at the
			// column's right edge.
			uc.m_ubScrollDown = ButtonWithStates("ScrollDown", course, 775, 460, 40, 40, course, "ScrollDown", 3f);
		}

		/// <summary>The selected course's info and records, the bob slots, the coins, tickets and shops.</summary>
		static void CourseInfo(UICourse uc, GameObject course)
		{
			// The course image and the record icons show the nouse texture that UICourse sets on them.
			uc.m_ubCourseImage = ButtonWithStates("CourseImage", course, 300, 70, 200, 110);
			// This is set after ButtonWithStates, because the builder leaves every button usable.
			uc.m_ubCourseImage.m_isNoUse = true;
			uc.m_ubMembership = ButtonWithStates("Membership", course, 460, 30, 80, 30);
			string[] info = { "CourseName", "CourseLength", "CourseGrade", "CoursePoint", "CourseCaution" };
			uc.m_sptCourseInfo = new SpriteText[5];
			for (int i = 0; i < 5; i++)
				uc.m_sptCourseInfo[i] = Label(info[i], course, 470, 60 + 20 * i);

			uc.m_texBobIcon = Arts("m_texBobIcon", 5);
			uc.m_texDevice = Arts("m_texDevice", 2);
			// Four slots: 0 and 1 are the Top and My record groups, and 2 and 3 their "none"
			// images. For example, i = 0 fills [0] with TopRecord and [2] with TopRecordNone, both
			// at y 340.
			uc.m_objRecord = new GameObject[4];
			string[] who = { "Top", "My" };
			for (int i = 0; i < 2; i++)
			{
				float y = 340 + 40 * i;
				GameObject record = uc.m_objRecord[i] = Obj(who[i] + "Record", course);
				string[] icons = { "Flag", "BobKind", "Device" };
				for (int j = 0; j < 3; j++)
					ButtonWithStates(who[i] + icons[j], record, 210 + 35 * j, y, 30, 30).m_isNoUse = true;
				Label(who[i] + "Name", record, 330, y);
				Label(who[i] + "RecordTime", record, 440, y);
				uc.m_objRecord[i + 2] = Image(who[i] + "RecordNone", course, 330, y, 260, 36).gameObject;
			}

			uc.m_texBobNormal = Arts("m_texBobNormal", 5);
			uc.m_texBobClick = Arts("m_texBobClick", 5);
			uc.m_ubBobSelect = new CUIBase[5];
			for (int i = 0; i < 5; i++)
				uc.m_ubBobSelect[i] = ButtonWithStates(i + "BobSlot", course, 230 + 50 * i, 200, 46, 46, course, "BobSelect");
			// The gauge bars have no message and serve only as textures.
			uc.m_ubGaugeBar = new CUIBase[3];
			for (int i = 0; i < 3; i++)
				uc.m_ubGaugeBar[i] = ButtonWithStates("GaugeBar" + i, course, 315, 250 + 25 * i, 215, 16);

			uc.m_sptPoint = Label("Point", course, 90, 25);
			uc.m_sptAdmission = Label("Admission", course, 40, 60);
			uc.m_sptFinish = Label("Finish", course, 130, 60);
			uc.m_ubTicketImage = new CUIBase[6];
			for (int i = 0; i < 6; i++)
				uc.m_ubTicketImage[i] = ButtonWithStates("Ticket" + i, course, 20 + 25 * i, 100, 20, 26);
			// Seven slots: 0 Notice, 1 to 4 the shop texts, 5 StartNotice and 6 TicketTime.
			uc.m_sptPointNotice = new SpriteText[7];
			uc.m_sptPointNotice[6] = Label("TicketTime", course, 90, 130);
			ButtonWithStates("PointSystem", course, 90, 180, 170, 60, course, "PointSystem");
			uc.m_sptPointNotice[0] = Label("Notice", course, 90, 180);
			string[] shops = { "CoinShop", "BobShop", "FreePass", "TicketShop" };
			for (int i = 0; i < 4; i++)
			{
				// Each shop button's message is its own name, sent to the UICourse object.
				ButtonWithStates(shops[i], course, 90, 240 + 40 * i, 160, 36, course, shops[i]);
				uc.m_sptPointNotice[i + 1] = Label(shops[i] + "Text", course, 90, 240 + 40 * i);
			}
			uc.m_ubAutoStart = ButtonWithStates("AutoStart", course, 90, 400, 160, 30, course, "AutoStart");
			uc.m_sptPointNotice[5] = Label("StartNotice", course, 400, 420);
		}

		/// <summary>A CUIBase with a blank placeholder for each of its four state textures.</summary>
		static CUIBase ButtonWithStates(string name, GameObject parent, float x, float y, float w, float h, GameObject target = null, string message = null, float z = 1f)
		{
			// Button already sets the normal texture; this adds the other three, each named after
			// the button plus its state.
			CUIBase ui = Button(name, parent, x, y, w, h, target, message, z);
			ui.m_Textures.hover = Art(name + ".hover");
			ui.m_Textures.armed = Art(name + ".armed");
			ui.m_Textures.nouse = Art(name + ".nouse");
			return ui;
		}
	}
}
