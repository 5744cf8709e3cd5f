// Stand-in for the game's ranking server, its console: dotnet run --project stubs/GameServer. It
// serves on 127.0.0.1:8200-8202 and reads one command a line:
//   reward COINS TICKETS SLOTS MEMBERSHIP MESSAGE   (SLOTS: 5 digits, AutoStart or -; MEMBERSHIP: 15 x 0/1 or -)
//   reset MESSAGE
//   block
//   quit
using System;
using System.Text.RegularExpressions;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main()
		{
			RankingServer server = new RankingServer { Log = Console.WriteLine };
			server.Start();
			Console.WriteLine("ranking server on 127.0.0.1 ports " + string.Join(", ", RankingServer.Ports));
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] w = line.Trim().Split(new[] { ' ' }, 6, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0)
					continue;
				uint coins, tickets;
				if (w[0] == "reward" && w.Length >= 5 && uint.TryParse(w[1], out coins) && uint.TryParse(w[2], out tickets)
					&& Regex.IsMatch(w[3], "^([0-5]{5}|AutoStart|-)$") && Regex.IsMatch(w[4], "^([01]{15}|-)$"))
					Console.WriteLine("reward sent to " + server.Reward(coins, tickets, Dash(w[3]), Dash(w[4]), w.Length > 5 ? w[5] : "") + " client(s)");
				else if (w[0] == "reset")
					Console.WriteLine("reset sent to " + server.Reset(line.Trim().Substring(5).Trim()) + " client(s)");
				else if (w[0] == "block")
					Console.WriteLine("block sent to " + server.Block() + " client(s)");
				else if (w[0] == "quit")
				{
					server.Stop();
					return 0;
				}
				else
					Console.WriteLine("commands: reward COINS TICKETS SLOTS MEMBERSHIP MESSAGE | reset MESSAGE | block | quit");
			}
			// With no console (started in the background) it serves until it is ended.
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}

		static string Dash(string word) { return word == "-" ? string.Empty : word; }
	}
}
