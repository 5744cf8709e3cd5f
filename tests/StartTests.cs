/*
 * Boots the game in a host driven by text commands (show, wait, tap, key) and checks the scenes,
 * texts and audio lines it reports. The tests cover several stages. Boot creates the save files.
 * Sound settings in the option file apply at boot. The loading screen gives way to the main menu.
 * Menu buttons load their scenes. The exit dialog either blocks the menu until it is cancelled or
 * quits and rewrites the wallet.
 */
using System.IO;
using Host;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootCreatesSaveFilesAndReachesTheMainMenuWithLobbyMusic()
	{
		GameHost host = Game.Boot();
		Assert.NotNull(Game.Saved("OptionData.xml"));
		Assert.True(File.Exists(Game.File("_BobData.dat")));
		Assert.Contains("scene 1_LoadingScene", host.Execute("show"));
		// The two waits bracket the scene change: the game is still loading at 2.9 s and shows the
		// menu by 3.1 s.
		host.Execute("wait 2.9");
		Assert.Contains("scene 1_LoadingScene", host.Execute("show"));
		host.Execute("wait 0.2");
		string screen = host.Execute("show");
		Assert.Contains("scene 2_MainScene", screen);
		Assert.Contains("audio BGM: BGM_LOBY volume 0.4 loop", screen);
	}

	[Fact]
	public void MusicSetOffInTheOptionFileIsAppliedAtBoot()
	{
		// A first boot that is then ended creates the option file, so the off settings written
		// next are what the following Start reads.
		Game.Boot().End();
		CXMLManager.SetOptionData(Define.OPTIONTYPE_BGM, 0);
		CXMLManager.SetOptionData(Define.OPTIONTYPE_EFFECT, 0);
		GameHost host = Game.Start();
		CSoundManager sound = GameObject.Find("SoundManager").GetComponent<CSoundManager>();
		Assert.False(sound.m_isBGM_On);
		Assert.False(sound.m_isSound_On);
		// 6.5 s covers loading and reaching the menu, where the lobby music would otherwise be
		// playing.
		host.Execute("wait 6.5");
		Assert.DoesNotContain("audio", host.Execute("show"));
	}

	[Fact]
	public void LoadingScreenStaysTwoSecondsAndUntilTheOfflineConnectEnds()
	{
		GameHost host = Game.Boot();
		host.Execute("wait 3.1");
		string loading = host.Execute("show");
		Assert.Contains("Loading [m_texLoding", loading);
		Assert.DoesNotContain("1_Text", loading);
		// The Loading overlay is still shown at 4.9 s after boot and is gone by 5.4 s. At 3.1 s no
		// menu text was drawn under it.
		host.Execute("wait 1.8");
		Assert.Contains("Loading [", host.Execute("show"));
		host.Execute("wait 0.5");
		string menu = host.Execute("show");
		Assert.DoesNotContain("Loading [", menu);
		Assert.False(NetManager.m_isConnect);
	}

	[Fact]
	public void MenuStartLoadsTheCourseScreenWithTheButtonSound()
	{
		GameHost host = Game.MainMenu();
		string menu = host.Execute("show");
		Assert.Contains("1_Text \"Start\"", menu);
		Assert.Contains("4_Text \"Option\"", menu);
		host.Execute("tap Start");
		Assert.Contains("audio Sound0: SOUND_BUTTON", host.Execute("show"));
		host.Execute("wait 3");
		Assert.Contains("scene 4_CourseScene", host.Execute("show"));
	}

	[Fact]
	public void ExitDialogCancelRestoresTheMenuAndBlocksItWhileOpen()
	{
		GameHost host = Game.MainMenu();
		host.Execute("key Escape");
		string dialog = host.Execute("show");
		Assert.Contains("Text20 \"Do you want to exit game?\"", dialog);
		Assert.Contains("Text21 \"Cancel\"", dialog);
		// Alpha 0.2 means the menu is drawn dimmed behind the open dialog.
		Assert.Contains("1_Text \"Start\" alpha 0.2", dialog);
		// With the dialog open, taps on every menu button must change nothing: the scene is still
		// 2_MainScene after 3 s.
		foreach (string button in new[] { "Start", "Tutorial", "Preview", "Option" })
			host.Execute("tap " + button);
		host.Execute("wait 3");
		Assert.Contains("scene 2_MainScene", host.Execute("show"));
		host.Execute("tap ExitCancel");
		string menu = host.Execute("show");
		Assert.DoesNotContain("Text20", menu);
		// The trailing newline checks that the Start text no longer carries the alpha suffix.
		Assert.Contains("1_Text \"Start\"\n", menu);
		host.Execute("tap Tutorial");
		host.Execute("wait 3");
		Assert.Contains("scene 5_TutorialScene", host.Execute("show"));
	}

	[Fact]
	public void ExitDialogOkQuitsAndSavesTheEndTime()
	{
		GameHost host = Game.MainMenu();
		host.Execute("key Escape");
		// The wallet bytes are read before OK is tapped, so a difference afterwards proves that
		// quitting wrote the file.
		byte[] wallet = File.ReadAllBytes(Game.File("_BobData.dat"));
		host.Execute("tap ExitOK");
		Assert.True(host.Ended);
		Assert.NotEqual(wallet, File.ReadAllBytes(Game.File("_BobData.dat")));
		// The field is zeroed first, so a positive value after Init can only come from the saved
		// file.
		CXMLManager.m_dbEndTime = 0;
		CXMLManager.Init();
		Assert.True(CXMLManager.m_dbEndTime > 0);
	}
}
