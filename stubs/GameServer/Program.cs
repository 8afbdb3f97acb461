// Part of the stand-in for the game's account/social server: the console program.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// GameServer [--port N] [--config DIR]. Port 8765 by default, 0 picks a free one; DIR holds the
    /// game's GoodsConfig.xml and SignConfig.xml (default: the repo's Resources/config).
    /// Runs until Ctrl+C or SIGTERM.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8765;
            string config = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port))
                {
                    i++;
                }
                else if (args[i] == "--config" && i + 1 < args.Length)
                {
                    config = args[++i];
                }
                else
                {
                    Console.Error.WriteLine("usage: GameServer [--port N] [--config DIR]");
                    return 2;
                }
            }
            Server server = new Server(config);
            server.Start(port);
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, ctx =>
            {
                ctx.Cancel = true;
                stop.Set();
            }))
            {
                stop.WaitOne();
            }
            server.Stop();
            return 0;
        }
    }
}
