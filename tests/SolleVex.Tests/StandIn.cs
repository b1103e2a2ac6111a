using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using CanvasApi = CanvasServer.CanvasServer;

namespace SolleVex.Tests
{
    internal static class StandIn
    {
        /// <summary>Starts the Canvas API stand-in with its sample data on a free loopback port.</summary>
        internal static CanvasApi Start(int pageSize = 20)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            CanvasApi server = new CanvasApi(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleData"), port, pageSize);
            server.Start();
            return server;
        }
    }
}
