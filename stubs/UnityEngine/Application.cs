// Stand-in for Unity 4's Application, AsyncOperation, Time, Screen, Debug, Resources, TextAsset and
// the yield instructions, as the Android player: not the editor, Android platform, 800x480 screen,
// 50 fixed frames a second.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11
	}

	public enum ThreadPriority
	{
		Low = 0,
		BelowNormal = 1,
		Normal = 2,
		High = 4
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		internal static string s_loadedLevelName = string.Empty;

		/// <summary>The save folder; the host's --data setting.</summary>
		public static string PersistentDataFolder = Path.Combine(Path.GetTempPath(), "game-data");

		/// <summary>The folder that holds Resources/ (the game's bundled TextAssets).</summary>
		public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string persistentDataPath { get { return PersistentDataFolder; } }
		/// <summary>
		/// The folder that holds the program here, unlike Unity on Android, where dataPath is the
		/// path of the installed package.
		/// </summary>
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }
		public static string loadedLevelName { get { return s_loadedLevelName; } }
		public static int targetFrameRate { get; set; }
		public static ThreadPriority backgroundLoadingPriority { get; set; }

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			Player.RequestLoad(levelName, op);
			return op;
		}

		public static void Quit()
		{
			Player.QuitRequested = true;
		}
	}

	public class AsyncOperation
	{
		internal float m_progress;

		public float progress { get { return m_progress; } }
	}

	public static class Time
	{
		/// <summary>
		/// Frame count times the fixed frame time here, so it steps by whole frames, unlike Unity,
		/// whose time follows the real clock.
		/// </summary>
		public static float time { get { return Player.Frame * Player.FrameTime; } }
		public static float deltaTime { get { return Player.FrameTime; } }
		public static float fixedDeltaTime { get { return Player.FrameTime; } }
	}

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
		public static int sleepTimeout { get; set; }
	}

	public static class Debug
	{
		public static void LogWarning(object message)
		{
			Player.Log("Warning: " + message);
		}
	}

	public class TextAsset : Object
	{
		internal string m_text;

		public string text { get { return m_text; } }
	}

	public static class Resources
	{
		/// <summary>Loads Resources/&lt;path&gt;.* as a TextAsset; null when there is none.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Application.ResourcesFolder, path));
			if (!Directory.Exists(dir))
				return null;
			// A type other than TextAsset gives null here even when a file matches, unlike Unity,
			// which loads its other asset types too.
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
				if (systemTypeInstance == typeof(TextAsset))
					return new TextAsset { name = Path.GetFileName(path), m_text = File.ReadAllText(file) };
			return null;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float m_seconds;
		internal float m_until;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame
	{
	}
}
