using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game keeps its save paths in static fields set on first use, so the whole test process
/// uses one data folder, emptied before each test.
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
	}

	public static string File(string name) { return Path.Combine(Data, name); }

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
		Player.Reset();
		return new GameHost(new Settings { Data = Data, Fast = fast, Scene = scene });
	}

	/// <summary>Boots and waits in the main menu until it has faded in.</summary>
	public static GameHost MainMenu()
	{
		GameHost host = Boot();
		host.Execute("wait 6.5");
		return host;
	}
}
