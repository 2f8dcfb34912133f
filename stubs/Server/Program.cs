// Stand-in for the program's servers (not rebuilt): starts the update server on 127.0.0.1 and runs until stdin closes, a "quit" line or Ctrl-C.
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace DalreNoServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8765;
            string clientVersion = "1.0.0";
            long resVersion = 1;
            string luaDir = "DalreNo/Lua";

            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--port":
                        port = int.Parse(value, CultureInfo.InvariantCulture);
                        i++;
                        break;
                    case "--client-version":
                        clientVersion = value;
                        i++;
                        break;
                    case "--res-version":
                        resVersion = long.Parse(value, CultureInfo.InvariantCulture);
                        i++;
                        break;
                    case "--lua":
                        luaDir = value;
                        i++;
                        break;
                    default:
                        Console.Error.WriteLine("usage: Server.exe [--port N] [--client-version V] [--res-version N] [--lua DIR]");
                        return 2;
                }
            }

            if (!Directory.Exists(luaDir) && !Path.IsPathRooted(luaDir))
            {
                luaDir = FromProgramUp(luaDir);
            }

            using (var server = new UpdateServer(port, luaDir, clientVersion, resVersion))
            {
                server.Start();
                Console.WriteLine("listening on " + server.BaseUrl);

                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                var input = new Thread(() =>
                {
                    string line;
                    while ((line = Console.ReadLine()) != null)
                    {
                        if (line.Trim() == "quit")
                        {
                            break;
                        }
                    }
                    stop.Set();
                });
                input.IsBackground = true;
                input.Start();
                stop.WaitOne();
            }
            return 0;
        }

        // A relative directory not found from the current directory is looked for from the program's folder upwards (the repo root).
        private static string FromProgramUp(string relative)
        {
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, relative);
                if (Directory.Exists(candidate))
                {
                    return candidate;
                }
            }
            return relative;
        }
    }
}
