using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using CanvasApi = CanvasServer.CanvasServer;
using Excel = Microsoft.Office.Interop.Excel;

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

        /// <summary>A started add-in on the workbook, logged in as ann at the stand-in as the Settings dialog leaves it.</summary>
        internal static ThisAddIn LogIn(CanvasApi server, Excel.Workbook workbook)
        {
            ThisAddIn addIn = new ThisAddIn { Application = workbook.Application };
            addIn.Start();
            CanvasApplication.ConfigurationStore.Activate();
            CanvasApplication.ApplicationSettingsStore.Activate();
            CanvasApplication.ApplicationRequestsHistory.Activate();
            CanvasApplication.Configuration.DefaultCredentialSet.Username = "ann@example.com";
            CanvasApplication.Configuration.DefaultCredentialSet.Password = "secret1";
            CanvasApplication.Configuration.BaseCanvasAPIURL = server.Address;
            CanvasApplication.Configuration.IsActivated = true;
            CanvasApplication.ConfigurationStore.Write(CanvasApplication.Configuration);
            return addIn;
        }
    }
}
