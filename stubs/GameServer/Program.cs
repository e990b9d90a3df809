// Stand-in for the game's PHP server: the console entry point. Port from the first argument,
// else env GAME_SERVER_PORT, else 8085.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			Server server = new Server();
			server.Start(string.IsNullOrEmpty(port) ? 8085 : int.Parse(port));
			Console.WriteLine("Game server on http://127.0.0.1:{0}/", server.Port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
