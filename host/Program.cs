// dotnet run --project host -- SCENE: starts the scene and reads commands from standard input, one a line.
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With no argument or an unknown scene name, the available scene names are printed and
            // the program exits with 1 before any GameHost is made.
            if (args.Length == 0 || !GameHost.HasScene(args[0]))
            {
                Console.WriteLine((args.Length == 0 ? "no scene named" : "unknown scene '" + args[0] + "'") +
                    "; the scenes are: " + string.Join(", ", GameHost.SceneNames));
                return 1;
            }
            var host = new GameHost();
            host.Start(args[0]);
            string line;
            // Quit is tested before each read, so a command that sets it ends the loop without
            // waiting for another line; end of input (ReadLine returning null) also ends it.
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                // An exception from one command is printed, and the loop goes on to the next line.
                try { host.Execute(line, Console.Out); }
                catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            }
            // Both quitting and reaching end of input exit with 0; only quitting prints "quit".
            if (host.Quit) Console.WriteLine("quit");
            return 0;
        }
    }
}
