// Stand-in for the game's servers: the console program. Usage: dotnet run --project stubs/Server [-- ASSETS_DIR]
// (default: the repository's Assets/). It serves until its input ends or reads `quit`.
using System;

namespace BuYu.Server
{
    static class Program
    {
        static void Main(string[] args)
        {
            GameServer server = new GameServer();
            server.Start(ServerSettings.Load(args.Length > 0 ? args[0] : null));
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
            }
            server.Stop();
        }
    }
}
