// The host's part (stands in for the Unity player): starts the game as Unity would, then runs frames in
// real time at EngineHost.FrameTime and, between frames, the commands typed on standard input (see
// Commands.cs). Usage: dotnet run --project stubs/Player -- [START], START being a scene name
// (Assets/Scenes/START.view) or a MonoBehaviour class name; the default is the scene "login".
// It ends on `quit`, on Application.Quit, or when the input ends and its commands have run.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Player
{
    static class Program
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double nextFrame;

        static void Main(string[] args)
        {
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();
            Commands.Wait = seconds => EngineHost.Run(seconds, Pace);
            EngineHost.Start(args.Length > 0 ? args[0] : "login");
            while (true)
            {
                EngineHost.Frame();
                Pace();
                if (EngineHost.QuitRequested || lines.TryTake(out string line) && !Commands.Run(line, Console.Out) || lines.IsCompleted)
                    break;
            }
            EngineHost.Quit();
        }

        /// <summary>After a frame: a pause until the next frame is due in real time.</summary>
        static void Pace()
        {
            nextFrame += EngineHost.FrameTime * 1000;
            double late = clock.Elapsed.TotalMilliseconds;
            if (nextFrame > late)
                Thread.Sleep((int)(nextFrame - late));
            else
                nextFrame = late;
        }
    }
}
