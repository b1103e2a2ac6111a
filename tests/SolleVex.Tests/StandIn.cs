using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using CanvasApi = CanvasServer.CanvasServer;
using Excel = Microsoft.Office.Interop.Excel;

namespace SolleVex.Tests
{
    internal static class StandIn
    {
        /// <summary>
        /// Starts the Canvas API stand-in with its sample data on a free loopback port; with dee, on a copy of
        /// it that adds dee+ops@example.com, whose password p&amp;ss+w#rd holds the characters a query reserves.
        /// </summary>
        internal static CanvasApi Start(int pageSize = 20, bool dee = false)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleData");
            if (dee)
            {
                string copy = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
                Array.ForEach(Directory.GetFiles(data), file => File.Copy(file, Path.Combine(copy, Path.GetFileName(file))));
                XElement users = XElement.Load(Path.Combine(copy, "users.xml"));
                users.Add(new XElement("User", new XAttribute("Name", "dee+ops@example.com"), new XAttribute("Password", "p&ss+w#rd"), new XAttribute("Excel", "true")));
                users.Save(Path.Combine(copy, "users.xml"));
                data = copy;
            }
            CanvasApi server = new CanvasApi(data, port, pageSize);
            if (dee)
            {
                Directory.Delete(data, true);
            }
            server.Start();
            return server;
        }

        /// <summary>
        /// A service at address that takes each request and never answers, so that a job calling it
        /// runs until it is cancelled; Pending tells that a request has come.
        /// </summary>
        internal static TcpListener Silent(out string address)
        {
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            address = string.Format("http://127.0.0.1:{0}/", ((IPEndPoint)silent.LocalEndpoint).Port);
            return silent;
        }

        /// <summary>A started add-in on the workbook, logged in as ann (or the user given) at the stand-in as the Settings dialog leaves it.</summary>
        internal static ThisAddIn LogIn(CanvasApi server, Excel.Workbook workbook, string username = "ann@example.com", string password = "secret1")
        {
            ThisAddIn addIn = new ThisAddIn { Application = workbook.Application };
            addIn.Start();
            CanvasApplication.ConfigurationStore.Activate();
            CanvasApplication.ApplicationSettingsStore.Activate();
            CanvasApplication.ApplicationRequestsHistory.Activate();
            CanvasApplication.Configuration.DefaultCredentialSet.Username = username;
            CanvasApplication.Configuration.DefaultCredentialSet.Password = password;
            CanvasApplication.Configuration.BaseCanvasAPIURL = server.Address;
            CanvasApplication.Configuration.IsActivated = true;
            CanvasApplication.ConfigurationStore.Write(CanvasApplication.Configuration);
            return addIn;
        }

        /// <summary>A sheet of the workbook named name, the rows typed in as a user enters them.</summary>
        internal static Excel.Worksheet Sheet(Excel.Workbook workbook, string name, params string[][] rows)
        {
            Excel.Worksheet sheet = workbook.Worksheets.Add(After: workbook.Worksheets[workbook.Worksheets.Count]);
            sheet.Name = name;
            for (int r = 0; r < rows.Length; r++)
            {
                for (int c = 0; c < rows[r].Length; c++)
                {
                    sheet.Cells[r + 1, c + 1].Value2 = rows[r][c];
                }
            }
            return sheet;
        }

        /// <summary>
        /// The job of a dialog closed while it ran goes on: a line it logs reaches the dialog's
        /// progress handler, as when a request not bound to the dialog's cancel answers (called here,
        /// not on a pool thread, so that what it throws fails the test), and Excel's window handles
        /// for two seconds what the job queues.
        /// </summary>
        internal static void AfterClose(Progress<StatusProgressAsync> progress)
        {
            EventHandler<StatusProgressAsync> handler = (EventHandler<StatusProgressAsync>)typeof(Progress<StatusProgressAsync>).GetField("ProgressChanged", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(progress);
            handler(progress, new StatusProgressAsync { LogMessage = new Log { LogLevel = Log.LogLevels.INFO, Message = "Departments Response received" } });
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// A dialog of type T closed with its Cancel button while the service, at the address that start
        /// is handed, has not answered the job that start begins; the job's end then finds it closed.
        /// </summary>
        internal static void CloseWhileWaiting<T>(Action open, Action<T, string> start) where T : Form
        {
            TcpListener silent = Silent(out string address);
            Progress<StatusProgressAsync> progress = null;
            Drive<T>(open, async dialog =>
            {
                start(dialog, address);
                while (!silent.Pending()) await System.Threading.Tasks.Task.Delay(50);
                progress = CanvasApplication.ProgressStatusProgressAsync;
                Control<Button>(dialog, "btnCancel").PerformClick();
            }, captions => false);
            AfterClose(progress);
            silent.Stop();
        }

        /// <summary>A control of the dialog, found by its field's name.</summary>
        internal static T Control<T>(Form dialog, string name)
        {
            return (T)dialog.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
        }

        /// <summary>
        /// A dialog of type T as a user works it: open shows it, act fills it and clicks once it shows,
        /// each message box is answered with answer, and the dialog is closed when no box is open and
        /// done says so of the captions, or after 30 s. Gives the message boxes' captions.
        /// </summary>
        internal static List<string> Drive<T>(Action open, Action<T> act, Func<List<string>, bool> done, DialogResult answer = DialogResult.OK) where T : Form
        {
            List<string> captions = new List<string>();
            int ticks = 0;
            using (Timer driver = new Timer { Interval = 100 })
            {
                driver.Tick += (sender, e) =>
                {
                    List<Form> forms = Application.OpenForms.Cast<Form>().ToList();
                    T dialog = forms.OfType<T>().FirstOrDefault();
                    foreach (Form box in forms.Where(form => form != dialog))
                    {
                        captions.Add(box.Text);
                        box.DialogResult = answer;
                    }
                    if (dialog != null && ticks++ == 0)
                    {
                        act(dialog);
                    }
                    else if (dialog != null && forms.Count == 1 && (done(captions) || ticks > 300))
                    {
                        dialog.Close();
                    }
                };
                driver.Start();
                open();
            }
            return captions;
        }
    }
}
