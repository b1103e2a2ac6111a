// Starts the stand-in for the Canvas API service (see CanvasServer.cs) until the process is stopped.
using System;
using System.Threading;

namespace CanvasServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: CanvasServer <data-folder> <port> [page-size]");
                return 2;
            }
            CanvasServer server = new CanvasServer(args[0], int.Parse(args[1]), args.Length > 2 ? int.Parse(args[2]) : 20);
            server.Start();
            Console.WriteLine("Canvas API stand-in listening on " + server.Address);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
