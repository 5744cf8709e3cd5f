using System;
using System.IO;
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
