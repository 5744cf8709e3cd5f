using System;
using System.IO;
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
		Player.Reset();
	}

	public static string File(string name) { return Path.Combine(Data, name); }
}
