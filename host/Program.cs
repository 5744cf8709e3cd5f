// The host, the start: the program that stands in for the Unity player (see GameHost.cs).
using System;
using System.IO;

namespace Host
{
	/// <summary>
	/// The start: dotnet run --project host -- [--data DIR] [--server ADDRESS] [--script FILE]
	/// [--scene NAME] [--fast] [--develop]. Commands come one a line from stdin or the script.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			Settings settings = new Settings();
			string script = null;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
				case "--data": settings.Data = args[++i]; break;
				case "--server": settings.Server = args[++i]; break;
				case "--script": script = args[++i]; break;
				case "--scene": settings.Scene = args[++i]; break;
				case "--fast": settings.Fast = true; break;
				case "--develop": settings.Develop = true; break;
				default:
					Console.Error.WriteLine("unknown option " + args[i]);
					return 2;
				}
			}
			GameHost host = new GameHost(settings);
			TextReader input = script != null ? new StreamReader(script) : Console.In;
			string line;
			while (!host.Ended && (line = input.ReadLine()) != null)
				Console.Write(host.Execute(line));
			host.End();
			return 0;
		}
	}
}
