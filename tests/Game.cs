using System;
using System.IO;
using System.Reflection;
using GameServer;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game keeps its save paths in static fields set on first use, so the whole test process
/// uses one data folder, emptied before each test, and the wallet's static fields go back to a new
/// player's.
/// </summary>
public static class Game
{
	public static readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

	static Game()
	{
		Application.PersistentDataFolder = Data;
	}

	public static void ClearData()
	{
		if (Directory.Exists(Data))
			Directory.Delete(Data, true);
		Directory.CreateDirectory(Data);
		// A new option file takes the identity from here, as from a fresh process.
		CXMLManager.m_clsOptionData = new COptionData();
		Player.Reset();
		// The wallet's fields are static, and a missing save file is written anew from them.
		CXMLManager.m_nCoinValue = 100;
		CXMLManager.m_nTicket = 5;
		CXMLManager.m_nBobSelect = 0;
		CXMLManager.m_strSlotBob = "05555";
		CXMLManager.m_strMembership = "000000000000000";
		CXMLManager.m_bAutoStartBuy = CXMLManager.m_bAutoStart = 0;
		CXMLManager.m_strServerMsg = string.Empty;
	}

	public static string File(string name) { return Path.Combine(Data, name); }

	/// <summary>The save file whose name ends so: OptionData.xml (options) or SaveData.xml (ranks).</summary>
	public static string Saved(string ending)
	{
		string[] files = Directory.GetFiles(Data, "*" + ending);
		return files.Length == 1 ? files[0] : null;
	}

	/// <summary>Starts the program on an empty data folder, frames unpaced unless fast is false
	/// (the server's replies arrive in wall-clock time).</summary>
	public static GameHost Boot(string scene = "1_LoadingScene", bool fast = true)
	{
		ClearData();
		return Start(scene, fast);
	}

	/// <summary>Starts the program again on the data that is there.</summary>
	public static GameHost Start(string scene = "1_LoadingScene", bool fast = true)
	{
		return Start(new Settings { Fast = fast, Scene = scene });
	}

	public static GameHost Start(Settings settings)
	{
		Player.Reset();
		settings.Data = Data;
		return new GameHost(settings);
	}

	/// <summary>Boots and waits in the main menu until it has faded in.</summary>
	public static GameHost MainMenu()
	{
		GameHost host = Boot();
		host.Execute("wait 6.5");
		return host;
	}

	/// <summary>Boots on new save data, which setUp may change, with the settings given (unpaced
	/// by default), and goes from the menu to the course screen.</summary>
	public static GameHost Course(Action setUp = null, Settings settings = null)
	{
		ClearData();
		GameHost host = Start(settings ?? new Settings { Fast = true });
		setUp?.Invoke();
		host.Execute("wait 6.5");
		host.Execute("tap Start");
		host.Execute("wait 3");
		return host;
	}

	/// <summary>Boots on new save data, which setUp may change, with courses up to c open and
	/// tipsSeen tips already seen, and starts course c (0-based) from the course screen: its race
	/// scene loads a second after Start.</summary>
	public static GameHost Race(int course = 5, int tipsSeen = 4, Action setUp = null)
	{
		GameHost host = Course(() =>
		{
			CXMLManager.SetOptionData(Define.OPTIONTYPE_TIPPLAY, tipsSeen);
			CXMLManager.SetOptionData(Define.OPTIONTYPE_LASTCOURSEID, course);
			setUp?.Invoke();
		});
		host.Execute("tap " + course.ToString("00") + "Panel");
		Assert.Contains("scene 4_CourseScene", Tap(host, "Start", 0.9f));
		host.Execute("wait 2.6");
		Assert.Contains("scene GameScene_" + course.ToString("00"), host.Execute("show"));
		return host;
	}

	/// <summary>Taps and lets the frames pass, as a finger lifts before the next tap; returns the screen.</summary>
	public static string Tap(GameHost host, string name, float wait = 0.1f)
	{
		host.Execute("tap " + name);
		host.Execute("wait " + wait.ToString(System.Globalization.CultureInfo.InvariantCulture));
		return host.Execute("show");
	}

	public static GameManager Manager(int course = 5)
	{
		return GameObject.Find("GameManager" + course).GetComponent<GameManager>();
	}

	/// <summary>Runs frames until done, at most 60 s; returns the frames run.</summary>
	public static int Until(GameHost host, Func<bool> done)
	{
		int frames = 0;
		for (; frames < 3000 && !done(); frames++)
			host.Run(1);
		Assert.True(done());
		return frames;
	}

	/// <summary>Runs frames until the race reaches state.</summary>
	public static int Until(GameHost host, GAME_STATE state, int course = 5)
	{
		return Until(host, () => Manager(course).m_eGameState == state);
	}

	/// <summary>Runs the race to its end, through the replay, until the results show them.</summary>
	public static string Results(GameHost host, int course = 5)
	{
		Until(host, GAME_STATE.REPLAY, course);
		Until(host, GAME_STATE.FINISH, course);
		return host.Execute("wait 0.1") + host.Execute("show");
	}

	/// <summary>The screen line of the element name.</summary>
	public static string Line(string screen, string name)
	{
		foreach (string line in screen.Split('\n'))
			if (line.Trim().StartsWith(name + " "))
				return line;
		return null;
	}

	/// <summary>The wallet file, _BobData.dat, as the game's own reader decrypts it.</summary>
	public static string Wallet()
	{
		const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Static;
		object key = typeof(CXMLManager).GetField("m_CryptoProvider", hidden).GetValue(null);
		return (string)typeof(CXMLManager).GetMethod("LoadXmlFromEncryptFile", hidden).Invoke(null, new[] { key });
	}
}

/// <summary>The ranking server, started in this process, and a game; disposing ends the game
/// first, so the client closes its link first.</summary>
public sealed class Online : IDisposable
{
	public readonly RankingServer Server = new RankingServer();
	public GameHost Host;

	public Online() { Server.Start(); }

	public void Dispose()
	{
		if (Host != null)
			Host.End();
		Server.Stop();
	}
}
