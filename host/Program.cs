using System;
using System.IO;

namespace Host
{
    /// <summary>
    /// Starts the game from its first scene, then reads commands (wait, click, show, quit) from
    /// standard input. With no input left, it keeps running frames until it is stopped.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 5055;
            string data = Path.Combine(Path.GetTempPath(), "game-host");
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                if (args[i] == "--data") data = args[i + 1];
            }
            Game game = Game.Start(data, port);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!game.Execute(line, Console.Out))
                {
                    return 0;
                }
            }
            while (true)
            {
                game.Wait(1f / 30f);
                System.Threading.Thread.Sleep(33);
            }
        }
    }
}
