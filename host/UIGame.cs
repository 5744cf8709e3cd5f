// Part of the host, the start: stands in for the part of the loading scene's file that holds
// UIGame, the race's kept interface.
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class SceneTable
	{
		/// <summary>
		/// UIGame: UIControl and the race's panels, kept for the whole run. Its buttons can only aim
		/// at UIGame itself, where UIControl forwards them; the race polls the others.
		/// </summary>
		static GameObject UIGame()
		{
			// Each panel below is created with uiGame as its parent, which the closing loop over
			// uiGame.transform relies on to start them all hidden.
			GameObject uiGame = Obj("UIGame");
			UIControl ui = Add<UIControl>(uiGame);
			ui.m_Skin = new GUISkin { name = "m_Skin" };
			// The two text arrays run in parallel: Text fills slot i of both with the same label
			// and its GameObject. Thirty-nine slots cover indices 0 to 38, and the indices no
			// panel claims (11, 13 and 31) are filled by the loop near the end, so no slot stays
			// null.
			ui.m_stTextList = new SpriteText[39];
			ui.m_objTextList = new GameObject[39];
			ui.m_texLevel = Arts("m_texLevel", 10);
			ui.m_texRoadSign = Arts("m_texRoadSign", 21);
			ui.m_texBobImage = Arts("m_texBobImage", 5);
			ui.m_texBobIcon = Arts("m_texBobIcon", 5);
			ui.m_texDevice = Arts("m_texDevice", 2);
			ui.m_texShadowPos = Arts("m_texShadowPos", 5);
			ui.m_texFoot = Arts("m_texFoot", 4);
			// One material per bob kind, five like the bob image and icon arrays, each named with
			// its index, e.g. m_matBobFront[2].
			ui.m_matBobFront = new Material[5];
			for (int i = 0; i < 5; i++)
				ui.m_matBobFront[i] = new Material { name = "m_matBobFront[" + i + "]" };

			// Pre-race panel: course number, local best (texts 0-3) and server best (4-5).
			GameObject init = ui.m_objPlayInit = Obj("UIPlayInit", uiGame);
			// InitBack is a backdrop with no target or method; its hover and armed slots are given
			// the InitBack.empty and InitBack.review pictures instead of pressed looks.
			ui.m_ubInitBack = Button("InitBack", init, 400, 240, 500, 300, null, null, 0f);
			ui.m_ubInitBack.m_Textures.hover = Art("InitBack.empty");
			ui.m_ubInitBack.m_Textures.armed = Art("InitBack.review");
			ui.m_objLevel1 = Image("Level1", init, 400, 110, 40, 40).gameObject;
			ui.m_objLevel21 = Image("Level21", init, 420, 110, 40, 40).gameObject;
			ui.m_objLevel22 = Image("Level22", init, 380, 110, 40, 40).gameObject;
			ui.m_objLocal = Obj("Local", init);
			// Texts 0-3 sit in one row at y 180 (x 250, 400, 520, 600) under Local, so
			// deactivating m_objLocal takes the whole local line away at once; LocalEmpty covers
			// the same area at y 200.
			Text(ui, 0, ui.m_objLocal, 250, 180);
			Text(ui, 1, ui.m_objLocal, 400, 180);
			Text(ui, 2, ui.m_objLocal, 520, 180);
			Text(ui, 3, ui.m_objLocal, 600, 180);
			// With star true the stars are named LocalStar rather than LocalResultStar; y 200 puts
			// the icons just under the texts.
			RankIcons(ui.m_objLocal, "Local", 200, true);
			ui.m_objLocalEmpty = Button("LocalEmpty", init, 400, 200, 300, 40, null, null, 0.5f).gameObject;
			ui.m_objWorld = Obj("World", init);
			Text(ui, 4, ui.m_objWorld, 250, 280);
			Text(ui, 5, ui.m_objWorld, 400, 280);
			RankIcons(ui.m_objWorld, "World", 300, true);
			ui.m_objWorldEmpty = Obj("WorldEmpty", init);
			ui.m_ubWorldEmpty = Button("WorldEmptyText", ui.m_objWorldEmpty, 400, 300, 300, 40, null, null, 0.5f);
			ui.m_ubWorldEmpty.m_Textures.armed = Art("WorldEmptyText.loading");

			// Progress bar (390..730 at y 30), with the continue marks and the ghost's shadow.
			GameObject distance = ui.m_objDistance = Obj("UIDistance", uiGame);
			// Centred at 560 and 340 wide, the bar runs from 560-170=390 to 560+170=730, which is
			// why BobPosition and ShadowPosition both start at x 390, the bar's left end.
			Image("DistanceBar", distance, 560, 30, 340, 10);
			ui.m_ubBobPosition = Button("BobPosition", distance, 390, 30, 16, 16, null, null, 2f);
			// The continue marks start at x -1000, far left of the 800-wide design screen, so they
			// are out of sight until moved onto the bar.
			ui.m_ubContinueChk1 = Button("ContinueChk1", distance, -1000, 30, 10, 16, null, null, 1.5f);
			ui.m_ubContinueChk2 = Button("ContinueChk2", distance, -1000, 30, 10, 16, null, null, 1.5f);
			// ShadowPos is a direct child of uiGame, not of UIDistance, so the ghost mark can be
			// shown or hidden apart from the bar.
			ui.m_objShadowPos = Obj("ShadowPos", uiGame);
			ui.m_ubShadowPosition = Button("ShadowPosition", ui.m_objShadowPos, 390, 30, 16, 16, null, null, 1.8f);

			// The countdown: its four textures are 3, 2, 1 and GO.
			GameObject count = ui.m_objPlayCount = Obj("UIPlayCount", uiGame);
			ui.m_ubCountDown = Button("CountDown", count, 400, 240, 100, 100, null, null, 3f);
			ui.m_ubCountDown.m_Textures.normal = Art("Count3");
			ui.m_ubCountDown.m_Textures.hover = Art("Count2");
			ui.m_ubCountDown.m_Textures.armed = Art("Count1");
			ui.m_ubCountDown.m_Textures.nouse = Art("CountGO");

			GameObject start = ui.m_objPlayStart = Obj("UIPlayStart", uiGame);
			// FootHit shares 700,400 and 120x120 with HandBreak in UIPlayControl. The tutorial's
			// hint table (SceneTable.Hints) points HelpFootHit and HelpHandBreak at that spot, and
			// its arrow, pause, camera and distance hints at the controls below, so moving a
			// control here means moving its hint too.
			ui.m_ubFootHit = Button("FootHit", start, 700, 400, 120, 120, null, null, 2f);

			// Race controls: brake, left, right (polled by GameManager), pause and camera (polled by
			// UIControl), the gyro phone and the sled seen from the front with its crash flashes.
			GameObject control = ui.m_objPlayControl = Obj("UIPlayControl", uiGame);
			ui.m_ubHandBreak = Button("HandBreak", control, 700, 400, 120, 120, null, null, 2f);
			ui.m_ubArrowLeft = Button("ArrowLeft", control, 80, 400, 120, 120, null, null, 2f);
			ui.m_ubArrowRight = Button("ArrowRight", control, 240, 400, 120, 120, null, null, 2f);
			ui.m_ubHandBreak.m_Textures.nouse = Art("HandBreak.off");
			ui.m_ubArrowLeft.m_Textures.armed = Art("ArrowLeft.down");
			ui.m_ubArrowRight.m_Textures.armed = Art("ArrowRight.down");
			ui.m_ubPauseBtn = Button("PauseBtn", control, 760, 30, 60, 50, null, null, 2f);
			ui.m_ubCameraMode = Button("CameraMode", control, 690, 30, 60, 50, null, null, 2f);
			ui.m_objPhoneGyro = Image("PhoneGyro", control, 400, 420, 60, 60).gameObject;
			ui.m_objBobFront = Obj("BobFront", control);
			Add<MeshRenderer>(ui.m_objBobFront);
			ui.m_objBobFrontChar = Obj("BobFrontChar", ui.m_objBobFront);
			ui.m_objCrashTop = Image("CrashTop", control, 400, 300, 60, 20).gameObject;
			ui.m_objCrashLeft = Image("CrashLeft", control, 360, 330, 20, 60).gameObject;
			ui.m_objCrashRight = Image("CrashRight", control, 440, 330, 20, 60).gameObject;

			// Race texts: speed 23, time 24, best-time label 25, best 29 with WB/LB 30, start speed
			// 33-34, angles 36-37, and the flashing frames behind them and the road signs.
			GameObject text = ui.m_objPlayText = Obj("UIPlayText", uiGame);
			// Each frame button is placed on the text it backs: DisplaySpeed with 23 at 100,30,
			// DisplayTime with 24 at 260,30, RankTime with 25 at 180,75, BestRankTime with 29 at
			// 260,75, and RotDisplay, 150 wide so spanning 25 to 175, behind both angle texts at x
			// 80 and 140.
			ui.m_ubDisplaySpeed = Button("DisplaySpeed", text, 100, 30, 150, 40, null, null, 0.5f);
			ui.m_ubDisplayTime = Button("DisplayTime", text, 260, 30, 150, 40, null, null, 0.5f);
			ui.m_ubBestRankTime = Button("BestRankTime", text, 260, 75, 150, 40, null, null, 0.5f);
			ui.m_ubRankTime = Button("RankTime", text, 180, 75, 60, 40, null, null, 0.5f);
			ui.m_ubRotDisplay = Button("RotDisplay", text, 100, 120, 150, 40, null, null, 0.5f);
			Text(ui, 23, text, 100, 30);
			Text(ui, 24, text, 260, 30);
			Text(ui, 25, text, 180, 75);
			Text(ui, 29, text, 260, 75);
			Text(ui, 30, text, 340, 75);
			Text(ui, 33, text, 400, 180);
			Text(ui, 34, text, 400, 210);
			Text(ui, 36, text, 80, 120);
			Text(ui, 37, text, 140, 120);
			// Each road sign image sits in its own holder object, so one sign can be hidden while
			// the other stays.
			ui.m_objRoadSign1 = Obj("RoadSign1", text);
			ui.m_ubRoadSign1 = Button("RoadSignImage1", ui.m_objRoadSign1, 560, 120, 60, 60, null, null, 0.5f);
			ui.m_objRoadSign2 = Obj("RoadSign2", text);
			ui.m_ubRoadSign2 = Button("RoadSignImage2", ui.m_objRoadSign2, 630, 120, 60, 60, null, null, 0.5f);

			// Coins on the track: total 27 and the notice 28.
			GameObject coins = ui.m_objCoinInfo = Obj("UICoinInfo", uiGame);
			Image("CoinIcon", coins, 40, 75, 30, 30);
			Text(ui, 27, coins, 80, 75);
			Text(ui, 28, coins, 400, 150);

			// Results: success (time 6, max speed 7, ranks 8-10) or fail, eight rank rows, the rank
			// kind and bob filters, and the coin totals (gained 14, total 16).
			GameObject finish = ui.m_objFinish = Obj("UIFinish", uiGame);
			// ResultBack covers nearly the whole 800x480 screen, 780x460 at the centre, behind the
			// results.
			ui.m_ubResultBack = Button("ResultBack", finish, 400, 240, 780, 460, null, null, 0f);
			ui.m_objResultSuccess = Obj("ResultSuccess", finish);
			Text(ui, 6, ui.m_objResultSuccess, 120, 60);
			Text(ui, 7, ui.m_objResultSuccess, 120, 90);
			Text(ui, 8, ui.m_objResultSuccess, 120, 120);
			Text(ui, 9, ui.m_objResultSuccess, 120, 150);
			Text(ui, 10, ui.m_objResultSuccess, 120, 180);
			RankIcons(ui.m_objResultSuccess, "Result", 210, false);
			ui.m_objResultFail = Obj("ResultFail", finish);
			ui.m_ubCourseFail = Button("CourseFail", ui.m_objResultFail, 120, 120, 200, 80, null, null, 0.5f);
			ui.m_ubCourseFail.m_Textures.armed = Art("CourseFail.stop");
			// The bottom row steps by 100 (x 60, 160, 260, 360, 460) with 90-wide buttons, leaving
			// 10 between; texts 12, 15, 32 and 26 sit on the centres of SceneExit, RegRecord,
			// Replay and Restart.
			ui.m_ubExitBtn = Button("SceneExit", finish, 60, 440, 90, 50, uiGame, "SceneExit", 1f);
			Text(ui, 12, finish, 60, 440);
			ui.m_ubRegButton = ButtonWithStates("RegRecord", finish, 160, 440, 90, 50, uiGame, "RegRecord", 1f);
			Text(ui, 15, finish, 160, 440);
			ui.m_ubReplayBtn = Button("Replay", finish, 260, 440, 90, 50, uiGame, "Replay", 1f);
			Text(ui, 32, finish, 260, 440);
			// Restart alone gets a holder, m_objRestartBtn, so it can be hidden while the rest of
			// the row stays.
			ui.m_objRestartBtn = Obj("RestartBtn", finish);
			ui.m_ubRestartBtn = ButtonWithStates("Restart", ui.m_objRestartBtn, 360, 440, 90, 50, uiGame, "Restart", 1f);
			Text(ui, 26, finish, 360, 440);
			Button("NextLevel", finish, 460, 440, 90, 50, uiGame, "NextLevel", 1f);
			ui.m_ubLocalRankBtn = ButtonWithStates("LocalRankBtn", finish, 330, 40, 100, 40, uiGame, "LocalRankBtn", 1f);
			ui.m_ubWorldRankBtn = ButtonWithStates("ServerRankBtn", finish, 440, 40, 100, 40, uiGame, "ServerRankBtn", 1f);
			ui.m_ubRankKind = new CUIBase[6];
			for (int i = 0; i < 6; i++)
				ui.m_ubRankKind[i] = ButtonWithStates(i + "_BobKind", finish, 530 + i * 45, 40, 40, 40, uiGame, "BobKindSelect", 1f);
			ui.m_ubRankUpBtn = ButtonWithStates("RankUpBtn", finish, 760, 100, 40, 40, uiGame, "RankUpBtn", 1f);
			ui.m_ubRankDownBtn = ButtonWithStates("RankDownBtn", finish, 760, 380, 40, 40, uiGame, "RankDownBtn", 1f);
			ui.m_ubRankLoading = Button("RankLoading", finish, 540, 240, 60, 60, null, null, 1.2f);
			ui.m_ubRankLoading.m_Textures.armed = Art("RankLoading.wait");
			ui.m_ubRankLoading.m_Textures.nouse = Art("RankLoading.off");
			ui.m_oaRankData = new GameObject[8];
			// Eight rows at y 100+35i, from 100 to 345, lie between RankUpBtn at y 100 and
			// RankDownBtn at y 380. Each row's children carry the row number in their names
			// (Rank3, Name3, Result3, Row3Flag), so names stay distinct across rows.
			for (int i = 0; i < 8; i++)
			{
				GameObject row = ui.m_oaRankData[i] = Obj("RankRow" + i, finish);
				float y = 100 + i * 35;
				Label("Rank" + i, row, 330, y);
				Label("Name" + i, row, 420, y);
				Label("Result" + i, row, 560, y);
				RankIcons(row, "Row" + i, y, false);
			}
			ui.m_objPointInfo = Obj("PointInfo", finish);
			Button("PointInfoBtn", ui.m_objPointInfo, 620, 440, 90, 50, uiGame, "PointInfo", 1f);
			Text(ui, 14, ui.m_objPointInfo, 680, 400);
			Text(ui, 16, ui.m_objPointInfo, 760, 400);

			// Registration: the name is typed into GUI.TextArea (UIControl.OnGUI).
			GameObject reg = ui.m_objRegDlg = Obj("UIRegDlg", uiGame);
			Image("RegBack", reg, 400, 240, 400, 260);
			Button("RankRegOK", reg, 340, 320, 100, 50, uiGame, "RankRegOK", 5f);
			// Text 17 labels OK; texts 18 and 19 are the dialog's two lines at y 150 and 170.
			Text(ui, 17, reg, 340, 320);
			Button("RankRegCancle", reg, 460, 320, 100, 50, uiGame, "RankRegCancle", 5f);
			Text(ui, 18, reg, 400, 150);
			Text(ui, 19, reg, 400, 170);

			GameObject pause = ui.m_objPause = Obj("UIPause", uiGame);
			ui.m_ubPauseBack = Button("PauseBack", pause, 400, 240, 300, 200, null, null, 4f);
			ui.m_ubPauseContinue = Button("PauseContinue", pause, 340, 260, 100, 50, null, null, 5f);
			ui.m_ubPauseStop = Button("PauseStop", pause, 460, 260, 100, 50, null, null, 5f);

			GameObject tip = ui.m_objGameTip = Obj("UIGameTip", uiGame);
			ui.m_ubTipBack = Button("TipBack", tip, 400, 240, 500, 240, null, null, 4f);
			ui.m_ubTipNext = Button("TipNext", tip, 560, 330, 100, 50, uiGame, "TipNext", 5f);
			Text(ui, 35, tip, 400, 220);

			GameObject point = ui.m_objPointDlg = Obj("UIPointDlg", uiGame);
			Image("PointBack", point, 400, 240, 500, 300);
			Button("PointOK", point, 400, 350, 100, 50, uiGame, "PointOK", 5f);
			Text(ui, 38, point, 400, 350);

			// Replay: the fade, the blinking replay mark and the skip button.
			ui.m_objChangeScreen = Obj("ChangeScreen", uiGame);
			// The fade is a full-screen 800x480 button centred at 400,240.
			ui.m_ubChangeScreen = Button("ChangeScreenFade", ui.m_objChangeScreen, 400, 240, 800, 480, null, null, 6f);
			// Only the GameObject of ReplayDisplay is kept; as a direct child of uiGame it is
			// hidden with the panels at the end.
			ui.m_objReplayDisplay = Button("ReplayDisplay", uiGame, 400, 110, 100, 40, null, null, 1f).gameObject;
			ui.m_objExitMode = Obj("ExitModeSet", uiGame);
			ui.m_ubExitMode = Button("ExitMode", ui.m_objExitMode, 740, 440, 100, 50, uiGame, "ExitMode", 5f);

			// The exit dialog of the main menu (texts 20-22).
			GameObject exitDlg = ui.m_objExitDlg = Obj("UIExitDlg", uiGame);
			Image("ExitBack", exitDlg, 400, 240, 400, 240);
			Button("ExitCancel", exitDlg, 320, 300, 120, 50, uiGame, "ClearExitDlg", 5f);
			Button("ExitOK", exitDlg, 480, 300, 120, 50, uiGame, "ExitOK", 5f);
			Text(ui, 20, exitDlg, 400, 200);
			Text(ui, 21, exitDlg, 320, 300);
			Text(ui, 22, exitDlg, 480, 300);

			// The unclaimed slots (11, 13 and 31) get labels at the centre with uiGame as parent.
			// This must run before the loop below, so these labels are among the direct children
			// it hides.
			for (int i = 0; i < ui.m_stTextList.Length; i++)
				if (ui.m_stTextList[i] == null)
					Text(ui, i, uiGame, 400, 240);
			// Every direct child starts inactive, panels and loose items alike, so nothing of
			// UIGame shows until a panel is turned on.
			foreach (Transform panel in uiGame.transform)
				panel.gameObject.SetActive(false);
			return uiGame;
		}

		static void Text(UIControl ui, int index, GameObject parent, float x, float y)
		{
			// The name is the index in two digits, e.g. index 7 gives Text07 and 23 gives Text23;
			// the label and its GameObject go into the same slot of both arrays.
			ui.m_stTextList[index] = Label("Text" + index.ToString("00"), parent, x, y);
			ui.m_objTextList[index] = ui.m_stTextList[index].gameObject;
		}

		/// <summary>The icons a rank line shows, found by the names Star, Device, Flag and BobKind.</summary>
		static void RankIcons(GameObject parent, string prefix, float y, bool star)
		{
			// The icons stand in a row at the line's y: stars at x 600 (60 wide), then flag 640,
			// bob kind 680 and device 720, each 30 wide. The prefix keeps names distinct, e.g.
			// WorldFlag or Row5Device.
			Button(prefix + "Flag", parent, 640, y, 30, 20, null, null, 0.5f);
			Button(prefix + "BobKind", parent, 680, y, 30, 20, null, null, 0.5f);
			Button(prefix + "Device", parent, 720, y, 30, 20, null, null, 0.5f);
			// With star false the suffix is ResultStar, so the results line's stars are named
			// ResultResultStar.
			CUIBase stars = Button(prefix + (star ? "Star" : "ResultStar"), parent, 600, y, 60, 20, null, null, 0.5f);
			// The four texture slots hold 0 to 3 stars, one picture per state, as the countdown's
			// slots hold 3, 2, 1 and GO.
			stars.m_Textures.normal = Art("Star0");
			stars.m_Textures.hover = Art("Star1");
			stars.m_Textures.armed = Art("Star2");
			stars.m_Textures.nouse = Art("Star3");
		}
	}
}
