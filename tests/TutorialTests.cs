/*
 * Drives the tutorial and preview scenes through the game host and checks lesson flow, help
 * pauses, the run recorder and the data loaders. Lessons are stepped by waiting with Game.Until
 * for TutorialManager to pause and then tapping NextStep. Each pause is checked against the replay
 * frame just before its help's zone step. Some tests run code under the de-DE culture, which
 * writes decimals with a comma, to show that saving and loading XML numbers does not depend on the
 * current culture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	static GameHost Tutorial()
	{
		GameHost host = Game.MainMenu();
		host.Execute("tap Tutorial");
		// 3.5 s covers the scene change from the main menu to the lesson list.
		host.Execute("wait 3.5");
		return host;
	}

	static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>A blinking element (on or off for 0.5 s at a time) is on in some of five looks
	/// 0.3 s apart and off in others.</summary>
	static void Blinks(GameHost host, string name)
	{
		// The five looks 0.3 s apart span 1.2 s, which is longer than one 0.5 s phase. A blinking
		// element is therefore seen both on and off, while a steady one gives 0 or 5 and fails
		// InRange.
		int on = 0;
		for (int i = 0; i < 5; i++)
		{
			// The leading spaces and the trailing bracket tie the match to an element with exactly
			// this name, not to one whose name merely ends with it.
			if (host.Execute("show").Contains("  " + name + " ["))
				on++;
			host.Execute("wait 0.3");
		}
		Assert.InRange(on, 1, 4);
	}

	static T InCommaCulture<T>(Func<T> run)
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE formats 1.5 as "1,5", so any code that formats or parses numbers with the current
		// culture behaves differently here. The finally block restores the culture even if run
		// throws.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { return run(); }
		finally { CultureInfo.CurrentCulture = culture; }
	}

	static string HelpText(int index)
	{
		// Index 21 reads the constant STRING_EXPDATA2_1. Any other index n reads STRING_EXPDATAn,
		// fetched from Define by reflection.
		return (string)typeof(Define).GetField(index == 21 ? "STRING_EXPDATA2_1" : "STRING_EXPDATA" + index).GetValue(null);
	}

	[Fact]
	public void TutorialMenuRunsALessonWithPausedExplanationsAndGoesBackToIt()
	{
		GameHost host = Tutorial();
		string menu = host.Execute("show");
		string[] titles = { "Game UI & Start", "Speed Acceleration", "Curve Course Control", "S Type Course Control", "Balance Control" };
		for (int i = 1; i <= 5; i++)
		{
			Assert.Contains("0" + i + "Run [0" + i + "Run]", menu);
			Assert.Contains("RunText" + i + " \"Run\"", menu);
			Assert.Contains("Title" + i + " \"" + titles[i - 1] + "\"", menu);
		}
		Assert.Contains("ExitText \"Back\"", menu);

		host.Execute("tap 01Run");
		host.Execute("wait 1.5");
		Assert.Contains("CountDown [Count3]", host.Execute("show"));
		host.Execute("wait 3.6");
		string help = host.Execute("show");
		// Show output escapes newlines as backslash-n, so the expected text is escaped the same
		// way.
		Assert.Contains("ExplainText \"" + Define.STRING_EXPDATA0.Replace("\n", "\\n") + "\"", help);
		Assert.Contains("NextText \"Continue\"", help);
		Assert.Contains("ExitMode [ExitMode]", help);
		Blinks(host, "HelpFootHit");
		TutorialManager manager = Find<TutorialManager>("TutorialManager");
		Assert.True(manager.m_isPause);
		host.Execute("tap NextStep");
		Assert.False(manager.m_isPause);
		Assert.DoesNotContain("ExplainText", host.Execute("show"));
		// Each Until returns once the lesson pauses or stops replaying. The loop taps NextStep at
		// every pause and ends when m_isReplaying turns false.
		for (Game.Until(host, () => manager.m_isPause || !manager.m_isReplaying); manager.m_isReplaying; Game.Until(host, () => manager.m_isPause || !manager.m_isReplaying))
			host.Execute("tap NextStep");
		host.Execute("wait 1.1");
		string back = host.Execute("show");
		Assert.Contains("Title1 \"Game UI & Start\"", back);
		Assert.Contains("audio BGM: BGM_LOBY volume 0.4 loop", back);

		host.Execute("tap 02Run");
		host.Execute("wait 1.5");
		Assert.True(manager.m_isReplaying);
		// Escape during a lesson stops the replay at once, and 1.1 s later the lesson list is
		// back.
		host.Execute("key Escape");
		Assert.False(manager.m_isReplaying);
		host.Execute("wait 1.1");
		Assert.Contains("Title2 \"Speed Acceleration\"", host.Execute("show"));
		host.Execute("tap Exit");
		host.Execute("wait 3");
		Assert.Contains("scene 2_MainScene", host.Execute("show"));

		// Escape in the first lesson's countdown leaves the scene, and the countdown with it.
		host.Execute("tap Tutorial");
		host.Execute("wait 3.5");
		host.Execute("tap 01Run");
		host.Execute("wait 1.5");
		host.Execute("key Escape");
		host.Execute("wait 3");
		string left = host.Execute("show");
		Assert.Contains("scene 2_MainScene", left);
		// DisplaySpeed is absent after leaving, which shows the race display left together with
		// the countdown.
		Assert.DoesNotContain("DisplaySpeed", left);
	}

	[Fact]
	public void EachLessonPausesAtEachHelpStepInOrder()
	{
		GameHost host = Tutorial();
		TutorialManager manager = Find<TutorialManager>("TutorialManager");
		UITutorial ui = Find<UITutorial>("UITutorial");
		Transform sled = Find<GameManager>("GameManager0").m_trsMove;
		for (uint kind = 1; kind <= 5; kind++)
		{
			Vector3[] frames = XMLPlayData.LoadFileData(kind).Cast<ReplayData>().Select(d => d.m_v3ReplayPosition).ToArray();
			// GetTutorialHelpData takes no lesson number, so it is read right after
			// LoadFileData(kind) for each lesson.
			TutorialHelpData[] helps = XMLPlayData.GetTutorialHelpData().Cast<TutorialHelpData>().ToArray();
			Assert.True(helps.Length >= 3);
			host.Execute("tap 0" + kind + "Run");
			// The screen fades for 2 s, and takes no taps meanwhile.
			host.Execute("wait 2.1");
			foreach (TutorialHelpData help in helps)
			{
				Game.Until(host, () => manager.m_isPause);
				// Paused before its zone step plays: the sled stands at the frame before it.
				Assert.Equal(frames[System.Math.Max(help.m_nZoneStep - 1, 0)], sled.position);
				Assert.Equal(HelpText(help.m_nTextIndex), ui.m_sptExplainText.Text);
				// An empty image name means the step has no hint to check.
				foreach (string hint in new[] { help.m_strHelpImage1, help.m_strHelpImage2 }.Where(h => h != ""))
					Blinks(host, hint);
				host.Execute("tap NextStep");
			}
			// INIT_VIEW marks the end of the lesson. The 1.1 s wait lets the list return before
			// the next lesson is tapped.
			Game.Until(host, () => manager.m_eTutoState == TUTO_STATE.INIT_VIEW);
			host.Execute("wait 1.1");
		}
	}

	[Fact]
	public void PreviewCountsDownPlaysItsRunAndReturnsToTheList()
	{
		GameHost host = Game.MainMenu();
		host.Execute("tap Preview");
		host.Execute("wait 3.5");
		string list = host.Execute("show");
		Assert.Contains("ViewText \"Preview\"", list);
		for (int d = 1; d <= 5; d++)
			Assert.Contains(d + "_Text \"Complete the course " + d + " \"", list);
		Assert.Contains("ExitText \"Back\"", list);

		host.Execute("tap 3_Review");
		// 3.2 s after the tap, the course scene is up and counting down.
		host.Execute("wait 3.2");
		string count = host.Execute("show");
		Assert.Contains("scene ReviewScene_02", count);
		Assert.Contains("CountDown [Count", count);
		Transform sled = Find<GameManager>("GameManager2").m_trsMove;
		host.Execute("wait 2.8");
		// 6 s after the tap, the sled has run below y -20 and the exit button is shown.
		Assert.True(sled.position.y < -20f);
		Assert.Contains("ExitMode [ExitMode]", host.Execute("show"));
		// Nine seconds later the run is over, the preview list is back, and the run sound has
		// stopped.
		host.Execute("wait 9");
		string back = host.Execute("show");
		Assert.Contains("scene 6_ReviewScene", back);
		Assert.DoesNotContain("SOUND_BOBRUN", back);

		host.Execute("tap 5_Review");
		host.Execute("wait 5.5");
		Assert.Contains("scene ReviewScene_04", host.Execute("show"));
		// Tapping ExitMode leaves a running preview for the list.
		host.Execute("tap ExitMode");
		host.Execute("wait 3");
		Assert.Contains("scene 6_ReviewScene", host.Execute("show"));
		host.Execute("tap 1_Review");
		host.Execute("wait 3.4");
		Assert.Contains("CountDown [Count", host.Execute("show"));
		host.Execute("key Escape");
		host.Execute("wait 3");
		string left = host.Execute("show");
		Assert.Contains("scene 6_ReviewScene", left);
		Assert.DoesNotContain("DisplaySpeed", left);
		// A second Escape, this time from the list, returns to the main menu.
		host.Execute("key Escape");
		host.Execute("wait 3");
		Assert.Contains("scene 2_MainScene", host.Execute("show"));
	}

	[Fact]
	public void RecorderSavesFullAndPartialRunsUnderPersistentResources()
	{
		Game.ClearData();
		GameHost host = Game.Start("TestScene");
		CXMLManager.SetOptionData(Define.OPTIONTYPE_TIPPLAY, 4);
		GameManager manager = Find<GameManager>("GameManager2");
		Game.Until(host, () => manager.m_eGameState == GAME_STATE.COUNT);
		host.Execute("wait 0.5");
		// F6 during the countdown writes the full recording _Full_2_0.xml with GameState 1.
		host.Execute("key F6");
		string full = File.ReadAllText(Game.File("Resources/_Full_2_0.xml"));
		Assert.Contains("GameState=\"1\"", full);
		string part = InCommaCulture(() =>
		{
			// F7 and F8, pressed 0.3 s apart under de-DE, write a part recording of 10 to 19
			// frames. The file must still contain no commas.
			host.Execute("key F7");
			host.Execute("wait 0.3");
			host.Execute("key F8");
			return File.ReadAllText(Game.File("Resources/_Part_2_0.xml"));
		});
		Assert.Matches("<ReplayData Count=\"1[0-9]\">", part);
		Assert.DoesNotContain(",", part);
		// Bundled as it is, with no help entries yet, the part loads as a lesson.
		string bundle = Application.ResourcesFolder;
		// Pointing the resources folder at the saved files makes LoadFileData(0) read the part.
		// The finally block restores the bundled folder.
		Application.ResourcesFolder = Game.File("Resources");
		try { Assert.NotEmpty(XMLPlayData.LoadFileData(0)); }
		finally { Application.ResourcesFolder = bundle; }
		host.Execute("key F5");
		Game.Until(host, () => manager.m_eGameState == GAME_STATE.FINISH);
		// The finished run is written as _Full_2_1.xml, the next index after _Full_2_0. It appears
		// between 1.9 and 2.1 s after FINISH.
		host.Execute("wait 1.9");
		Assert.False(File.Exists(Game.File("Resources/_Full_2_1.xml")));
		host.Execute("wait 0.2");
		string run = File.ReadAllText(Game.File("Resources/_Full_2_1.xml"));
		Assert.Contains("GameState=\"2\"", run);
		Assert.Contains("GameState=\"4\"", run);
	}

	[Fact]
	public void BundledRunsGhostsAndCoinsLoadTheSameUnderACommaDecimalCulture()
	{
		Tutorial();
		Func<List<float>> load = () =>
		{
			List<float> values = new List<float>();
			foreach (ReplayData d in XMLPlayData.LoadFileData(1000).Cast<ReplayData>().Concat(new XMLRacingData().LoadFileData(0, 1).Cast<ReplayData>()))
				values.AddRange(new[] { d.m_v3ReplayPosition.y, d.m_rotReplayRotation.z, d.m_fDistance, d.m_fSpeed });
			foreach (CoinData c in XMLPlayData.LoadCoinData())
				values.AddRange(new[] { c.m_v3Position.y, c.m_rotRotation.z });
			return values;
		};
		// The values loaded under the current culture and under de-DE must be equal, which fails
		// if any number is parsed in a culture-dependent way.
		Assert.Equal(load(), InCommaCulture(load));
	}

	[Fact]
	public void RecordersWithoutTheirFolderSaveNothingAndTheRaceGoesOn()
	{
		Game.ClearData();
		GameHost host = Game.Start("TestScene");
		CXMLManager.SetOptionData(Define.OPTIONTYPE_TIPPLAY, 4);
		// With Resources deleted, every recorder save in the race has no folder to write to.
		// Console.Error is captured to check that no exception is logged.
		Directory.Delete(Game.File("Resources"));
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		// Game.Results plays the race through with argument 2. The finally block restores the
		// error writer.
		try { Game.Results(host, 2); }
		finally { Console.SetError(error); }
		Assert.DoesNotContain("Exception", log.ToString());
		// The recorders must not create the folder again.
		Assert.False(Directory.Exists(Game.File("Resources")));
	}
}
