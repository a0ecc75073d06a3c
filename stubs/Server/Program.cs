// Stand-in for the game's servers: the console program. Usage: dotnet run --project stubs/Server [-- ASSETS_DIR]
// (default: the repository's Assets/). It serves until it reads `quit` or is stopped; with its input
// ended (started in the background) it serves on until it is killed.
using System;
using System.Threading;

namespace BuYu.Server
{
    static class Program
    {
        static void Main(string[] args)
        {
            GameServer server = new GameServer();
            server.Start(ServerSettings.Load(args.Length > 0 ? args[0] : null));
            string line;
            while ((line = Console.ReadLine()) == null || line.Trim() != "quit")
            {
                if (line == null)
                    Thread.Sleep(Timeout.Infinite);
            }
            server.Stop();
        }
    }
}
