// The host, the start: stands in for the Unity player on the device, running its loop and taking
// the typed commands.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Host
{
	public class Settings
	{
		public string Data;
		public string Server = "127.0.0.1";
		public string Scene = "1_LoadingScene";
		public bool Fast;
		/// <summary>The developer's set-up: the race scenes carry the game's recorders.</summary>
		public bool Develop;
	}

	/// <summary>
	/// Runs the player loop and the typed commands: wait, tap, hold, key, tilt, type, show, quit.
	/// </summary>
	public class GameHost
	{
		readonly Settings m_settings;
		readonly Stopwatch m_clock = Stopwatch.StartNew();

		public bool Ended { get; private set; }

		public GameHost(Settings settings)
		{
			m_settings = settings;
			if (settings.Data != null)
				Application.PersistentDataFolder = settings.Data;
			System.IO.Directory.CreateDirectory(Application.PersistentDataFolder);
			SceneTable.Develop = settings.Develop;
			SceneTable.Register();
			Player.LoadScene(settings.Scene);
			// The game's own server list names a fixed address; the setting points it at this machine.
			for (int i = 0; i < NetManager.m_szIPAddress.Length; i++)
				NetManager.m_szIPAddress[i] = settings.Server;
		}

		/// <summary>Runs one command line and returns what it prints.</summary>
		public string Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || Ended)
				return string.Empty;
			string rest = words.Length > 1 ? words[1] : string.Empty;
			try
			{
				switch (words[0])
				{
				case "wait":
					Run(Seconds(rest));
					return string.Empty;
				case "tap":
					return Press(rest, 0);
				case "hold":
					string[] parts = rest.Split(' ');
					KeyCode held;
					if (ScreenText.FindElement(parts[0]) == null && Enum.TryParse(parts[0], true, out held) && !char.IsDigit(parts[0][0]))
						return HoldKey(held, Seconds(parts[1]));
					return Press(parts[0], Seconds(parts[1]));
				case "key":
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), rest, true);
					Input.PressKey(key);
					Run(1);
					Input.ReleaseKey(key);
					Run(1);
					return string.Empty;
				case "tilt":
					float[] v = rest.Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
					Device.Tilt = new Vector3(v[0], v[1], v[2]);
					return string.Empty;
				case "type":
					GUI.TypedText = rest;
					return string.Empty;
				case "show":
					return ScreenText.Show();
				case "quit":
					End();
					return string.Empty;
				}
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				return "error: " + line.Trim() + ": " + e.Message + "\n";
			}
			return "error: unknown command " + words[0] + "\n";
		}

		static int Seconds(string text)
		{
			return (int)Math.Round(float.Parse(text, CultureInfo.InvariantCulture) / Player.FrameTime);
		}

		string Press(string name, int frames)
		{
			GUIElement element = ScreenText.FindElement(name);
			if (element == null)
				return "error: no element " + name + " on the screen\n";
			Rect r = element.GetScreenRect();
			Vector2 centre = new Vector2(r.x + r.width / 2f, r.y + r.height / 2f);
			Input.Press(centre);
			Run(1);
			for (int i = 0; i < frames && !Ended; i++)
			{
				Input.Press(centre);
				Run(1);
			}
			// The touch ends in the next frame; one touch-free frame follows, so a next tap is a new one.
			Input.Release();
			Run(2);
			return string.Empty;
		}

		/// <summary>Keeps a key down for the frames, then lets it go.</summary>
		string HoldKey(KeyCode key, int frames)
		{
			Input.PressKey(key);
			Run(Math.Max(frames, 1));
			Input.ReleaseKey(key);
			Run(1);
			return string.Empty;
		}

		/// <summary>Runs frames, at the wall clock's pace unless --fast; a quit ends the program.</summary>
		public void Run(int frames)
		{
			long start = m_clock.ElapsedMilliseconds;
			for (int i = 0; i < frames && !Ended; i++)
			{
				if (!m_settings.Fast)
				{
					long due = start + (long)(i * Player.FrameTime * 1000);
					long now = m_clock.ElapsedMilliseconds;
					if (due > now)
						Thread.Sleep((int)(due - now));
				}
				Player.Step();
				if (Player.QuitRequested)
					End();
			}
		}

		/// <summary>The application closes: OnApplicationQuit goes to every script.</summary>
		public void End()
		{
			if (Ended)
				return;
			Ended = true;
			Player.Quit();
		}
	}
}
