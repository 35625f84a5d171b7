// Stand-in for the game's server: the command line that starts it (see Server.cs).
// GameServer --url http://127.0.0.1:PORT/ [--ver 1] [--notice 0|1|2] [--candy N] [--save FILE]
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] a_args)
        {
            string url = null, ver = "1", save = null;
            int notice = 0, candy = 0;
            for (int i = 0; i + 1 < a_args.Length; i += 2)
            {
                switch (a_args[i])
                {
                    case "--url": url = a_args[i + 1]; break;
                    case "--ver": ver = a_args[i + 1]; break;
                    case "--notice": notice = int.Parse(a_args[i + 1]); break;
                    case "--candy": candy = int.Parse(a_args[i + 1]); break;
                    case "--save": save = a_args[i + 1]; break;
                    default: url = null; i = a_args.Length; break;
                }
            }
            if (url == null || a_args.Length % 2 != 0)
            {
                Console.Error.WriteLine("usage: GameServer --url http://127.0.0.1:PORT/ [--ver 1] [--notice 0|1|2] [--candy N] [--save FILE]");
                return 2;
            }
            Server.Start(url, ver, notice, candy, save);
            Console.WriteLine("GameServer listening on " + url);
            new ManualResetEvent(false).WaitOne(); // until killed
            return 0;
        }
    }
}
