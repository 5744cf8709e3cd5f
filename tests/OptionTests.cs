/*
 * Opens the options screen from the main menu and checks each toggle three ways: the label in the
 * screen dump, the audio or device line it causes, and the attribute written to the option save
 * file. The Option helper reads that attribute straight from the file's text. One case also quits
 * and starts again on the same data folder to show the saved values come back.
 */
using System.IO;
using Host;
using UnityEngine;
using Xunit;

public class OptionTests
{
	static GameHost Options()
	{
		GameHost host = Game.MainMenu();
		host.Execute("tap Option");
		host.Execute("wait 3");
		return host;
	}

	static string Option(string attribute)
	{
		// Game.Saved gives null unless exactly one file in the data folder ends in OptionData.xml.
		string xml = File.ReadAllText(Game.Saved("OptionData.xml"));
		// Adding the name's length and 2 steps over the = and the opening quote: for nBGM="0", at
		// lands on the 0 and the substring runs to the closing quote.
		int at = xml.IndexOf(attribute + "=\"") + attribute.Length + 2;
		return xml.Substring(at, xml.IndexOf('"', at) - at);
	}

	[Fact]
	public void TogglesRelabelSaveAndApplyAtOnceAndSurviveARestart()
	{
		GameHost host = Options();
		string screen = host.Execute("show");
		Assert.Contains("BGMText \"On\"", screen);
		Assert.Contains("CameraText \"Control Mode\"", screen);
		Assert.Contains("BackText \"Back\"", screen);
		Assert.DoesNotContain("GyroExplain", screen);

		screen = Game.Tap(host, "BGMButton");
		Assert.Contains("BGMText \"Off\"", screen);
		// Music off keeps BGM_LOBY looping at volume 0.
		Assert.Contains("audio BGM: BGM_LOBY volume 0 loop", screen);
		screen = Game.Tap(host, "SoundButton");
		Assert.Contains("EffectText \"Off\"", screen);
		Assert.Contains("audio Sound0: SOUND_BUTTON volume 0", screen);
		Assert.Contains("CameraText \"Real Mode\"", Game.Tap(host, "CameraButton"));
		// All three toggles are already written to the option file before leaving the screen.
		Assert.Equal(new[] { "0", "0", "0" }, new[] { Option("nBGM"), Option("nEffect"), Option("nCameraMode") });

		Game.Tap(host, "BackButton");
		host.Execute("wait 3");
		Assert.Contains("scene 2_MainScene", host.Execute("show"));
		host.End();

		// Game.Start keeps the data folder, unlike Game.Boot, so the saved options load again.
		host = Game.Start();
		host.Execute("wait 6.5");
		host.Execute("tap Option");
		host.Execute("wait 3");
		screen = host.Execute("show");
		Assert.Contains("EffectText \"Off\"", screen);
		Assert.Contains("CameraText \"Real Mode\"", screen);
		// Sound and music are saved off, so the dump has no audio lines at all.
		Assert.DoesNotContain("audio", screen);
		// Music turned on again is only heard once the next scene plays it.
		Assert.DoesNotContain("audio BGM", Game.Tap(host, "BGMButton"));
		Game.Tap(host, "BackButton");
		host.Execute("wait 3");
		// Back in the main menu, the music plays at volume 0.4.
		Assert.Contains("audio BGM: BGM_LOBY volume 0.4 loop", host.Execute("show"));
	}

	[Fact]
	public void ControlModeCyclesThroughTheGyroAxesAndWrapsToButtons()
	{
		GameHost host = Options();
		string[] labels = { "Gyro 1-axis", "Gyro 2-axis", "Gyro 3-axis", "Button" };
		for (int i = 0; i < labels.Length; i++)
		{
			string screen = Game.Tap(host, "ControlButton");
			Assert.Contains("ControlText \"" + labels[i] + "\"", screen);
			// The gyro explanation shows for the three gyro modes and not for Button.
			Assert.Equal(i < 3, screen.Contains("GyroExplain \"To check the phone,"));
			// The saved value follows the label: 1, 2, 3, then (3 + 1) % 4 = 0 for Button.
			Assert.Equal(((i + 1) % 4).ToString(), Option("nControl"));
		}
	}

	[Fact]
	public void PhoneImageFollowsTheTiltOfTheChosenAxis()
	{
		GameHost host = Options();
		// The first tap selects Gyro 1-axis; the phone image starts facing (0, -1, 0).
		Assert.Contains("PhoneStatus [PhoneStatus] facing (0, -1, 0)", Game.Tap(host, "ControlButton"));
		// A tilt on the first axis leaves the image as it was in this mode.
		host.Execute("tilt 5 0 0");
		host.Execute("wait 0.1");
		Assert.Contains("PhoneStatus [PhoneStatus] facing (0, -1, 0)", host.Execute("show"));
		host.Execute("tilt 0 5 0");
		host.Execute("wait 0.1");
		// A tilt of 5 on the second axis turns the image half a quarter turn.
		Assert.Contains("PhoneStatus [PhoneStatus] facing (-0.71, -0.71, 0)", host.Execute("show"));
		host.Execute("tilt 0 -10 0");
		host.Execute("wait 0.1");
		Assert.Contains("PhoneStatus [PhoneStatus] facing (1, 0, 0)", host.Execute("show"));
	}

	[Fact]
	public void OnlyTurningVibrationOnVibratesTheDevice()
	{
		GameHost host = Options();
		// Turning vibration off writes nVibrateMode 1 and sends nothing to the device.
		string off = Game.Tap(host, "CrashButton");
		Assert.Contains("CrashText \"Off Vibration\"", off);
		Assert.DoesNotContain("device", off);
		Assert.Equal("1", Option("nVibrateMode"));
		string on = Game.Tap(host, "CrashButton");
		Assert.Contains("CrashText \"On  Vibration\"", on);
		// Turning it on writes 0 and vibrates the device once.
		Assert.Contains("device Vibrate", on);
		Assert.Equal("0", Option("nVibrateMode"));
	}
}
