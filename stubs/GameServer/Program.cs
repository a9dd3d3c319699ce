// Runs the server stand-in on its own: dotnet run --project stubs/GameServer -- --data DIR --port N
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = DefaultData();
            int port = 0;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
                else
                {
                    Console.Error.WriteLine("usage: GameServer [--data DIR] [--port N]");
                    return 2;
                }
            }
            if (!Directory.Exists(data))
            {
                Console.Error.WriteLine("no data folder: " + data);
                return 2;
            }

            object gate = new object();
            StandInServer server = StandInServer.Start(data, port, line =>
            {
                lock (gate) Console.WriteLine(line);
            });
            Console.WriteLine("[Server] listening on " + server.Url + " data " + Path.GetFullPath(data));
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) =>
            {
                e.Cancel = true;
                done.Set();
            };
            done.Wait();
            server.Stop();
            return 0;
        }

        // The data folder beside GameServer.csproj, found from where the program was built.
        private static string DefaultData()
        {
            for (string dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
            {
                if (File.Exists(Path.Combine(dir, "GameServer.csproj"))) return Path.Combine(dir, "data");
            }
            return "data";
        }
    }
}
