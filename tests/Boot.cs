using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts the server stand-in once, on a free loopback port, and the host's first scene in a
    /// fresh data folder.
    /// </summary>
    public static class Boot
    {
        public static readonly int ServerPort = FreePort();
        private static readonly Process server = StartServer(ServerPort);

        public static Host.Game Start(string dataPath = null)
        {
            dataPath = dataPath ?? NewDataPath();
            return Host.Game.Start(dataPath, ServerPort);
        }

        /// <summary>
        /// Starts the host and waits until the splash has entered the market.
        /// </summary>
        public static Host.Game StartMarket(string dataPath = null)
        {
            Host.Game game = Start(dataPath);
            game.Wait(3f);
            return game;
        }

        public static Zaltanix.IdleMarket.Market.MarketModel Market()
        {
            return UnityEngine.Object.FindObjectOfType<Zaltanix.IdleMarket.GameplaySystem>().GetMarketModel();
        }

        public static string NewDataPath()
        {
            return Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static Process StartServer(int port, int clockOffset = 0, string minVersion = "")
        {
            string dll = Path.Combine(AppContext.BaseDirectory, "GameServer.dll");
            Process process = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" " + port + " " + clockOffset + " " + minVersion) { UseShellExecute = false, RedirectStandardOutput = true });
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => process.Kill();
            process.StandardOutput.ReadLine();
            // The server logs each call: the log is drained so that it never blocks the server.
            process.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
            return process;
        }
    }
}
