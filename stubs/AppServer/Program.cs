// Stand-in for the app's server, as a console program: AppServer [port] [rootFolder].
using System;
using System.IO;
using System.Threading;

namespace AppServer
{
    public static class Program
    {
        /// <summary>
        /// Defaults: port 8787 (the one the shipped ServerConfig.txt names) and the root folder
        /// shipped next to the program. Runs until Ctrl+C.
        /// </summary>
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8787;
            string root = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "root");
            if (!Directory.Exists(root))
            {
                Console.Error.WriteLine("no root folder: " + root);
                return 1;
            }
            using (ManualResetEvent stop = new ManualResetEvent(false))
            using (Server server = new Server(root, port))
            {
                server.Log = Console.Out;
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                Console.WriteLine("[AppServer] serving {0} at {1} (Ctrl+C stops)", Path.GetFullPath(root), server.Url);
                stop.WaitOne();
            }
            return 0;
        }
    }
}
