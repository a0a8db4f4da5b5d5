// Stand-in for the game's server (which can't be had here): the standalone start.
//   dotnet run --project stubs/GameServer -- --port 5080      (SERVER_SEED=file answers from another seed file)
using System;
using System.Threading;

namespace GameServerStandIn
{
    internal static class Program
    {
        static int Main(string[] args)
        {
            int port = 5080;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out int p)) { port = p; i++; }
                else
                {
                    Console.Error.WriteLine("usage: GameServer [--port N]");
                    return 2;
                }
            }
            var server = GameServer.Start(port);
            Console.WriteLine("GameServer stand-in listening on " + server.Url + " (Ctrl+C to stop)");
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();
            done.Wait();
            server.Stop();
            return 0;
        }
    }
}
