// Stand-in for the Canvas API service, written for this project: the service can't be had here. It
// answers the requests the add-in sends (permissions_check, forms.xml, departments.xml,
// submissions.xml, reference_datas, dispatch_items) in the XML the add-in parses, from the users,
// departments, forms and submissions it loads from a data folder, and keeps in memory the reference
// tables and dispatch items posted to it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace CanvasServer
{
    public class CanvasServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private volatile bool stopped;
        private readonly XElement users;
        private readonly XElement departments;
        private readonly XElement forms;
        private readonly XElement submissions;
        private readonly int pageSize;

        /// <summary>Posted reference tables (List elements) by "department/name"; the default department is "".</summary>
        public Dictionary<string, XElement> ReferenceTables { get; } = new Dictionary<string, XElement>();

        /// <summary>Posted dispatch items (DI elements) in the order they came.</summary>
        public List<XElement> DispatchItems { get; } = new List<XElement>();

        public string Address { get; }

        /// <param name="dataFolder">Holds users.xml, departments.xml, forms.xml and submissions.xml.</param>
        public CanvasServer(string dataFolder, int port, int pageSize = 20)
        {
            users = XElement.Load(Path.Combine(dataFolder, "users.xml"));
            departments = XElement.Load(Path.Combine(dataFolder, "departments.xml"));
            forms = XElement.Load(Path.Combine(dataFolder, "forms.xml"));
            submissions = XElement.Load(Path.Combine(dataFolder, "submissions.xml"));
            this.pageSize = pageSize;
            Address = string.Format("http://127.0.0.1:{0}/", port);
            listener.Prefixes.Add(Address);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (Exception) when (stopped)
                    {
                        return;
                    }
                    ThreadPool.QueueUserWorkItem(state => Answer(context));
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            stopped = true;
            listener.Close();
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string route = request.HttpMethod + " " + request.Url.AbsolutePath.Trim('/');
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            NameValueCollection query = request.QueryString;
            int status = 200;
            XElement answer;
            lock (this)
            {
                XElement user = FindUser(query["username"], query["password"], request.Headers["Authorization"]);
                Func<XElement> handler = Route(route, user, query, body);
                if (handler == null)
                {
                    status = 404;
                    answer = null;
                }
                else if (user == null)
                {
                    answer = Error(1, "Permission denied: unknown user name, or a wrong password or API key.");
                }
                else
                {
                    answer = handler();
                    // The service answers 201 for a dispatch item it created.
                    status = route == "POST dispatch_items" && answer.Element("Error") == null ? 201 : 200;
                }
            }
            Console.WriteLine("{0} {1} -> {2}", route, query["username"], answer?.Element("Error")?.Element("Description")?.Value ?? status.ToString());
            context.Response.StatusCode = status;
            byte[] bytes = Encoding.UTF8.GetBytes(answer?.ToString() ?? "");
            context.Response.ContentType = "application/xml";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>What answers the route, or null for a route the service does not have.</summary>
        private Func<XElement> Route(string route, XElement user, NameValueCollection query, string body)
        {
            switch (route)
            {
                case "GET permissions_check":
                    return () => new XElement("CanvasResult", new XElement("Enabled",
                        query["feature"] == "excel" && (bool?)user.Attribute("Excel") == true ? "true" : "false"));
                case "GET forms.xml":
                    return () => new XElement("CanvasResult", new XElement("Forms",
                        forms.Elements("Form").Where(form => query["name"] == null || (string)form.Element("Name") == query["name"])));
                case "GET departments.xml":
                    return () => new XElement("CanvasResult", departments);
                case "GET submissions.xml":
                    return () => Submissions(query);
                case "POST reference_datas":
                    return () => ReferenceData(query["Department"] ?? "", XElement.Parse(body));
                case "POST dispatch_items":
                    return () => Dispatch(XElement.Parse(body));
                default:
                    return null;
            }
        }

        /// <summary>The user named, when the password or the Bearer API key is theirs; otherwise null.</summary>
        private XElement FindUser(string name, string password, string authorization)
        {
            XElement user = users.Elements("User").FirstOrDefault(candidate => string.Equals((string)candidate.Attribute("Name"), name, StringComparison.OrdinalIgnoreCase));
            if (user == null)
            {
                return null;
            }
            bool passwordMatches = password != null && password == (string)user.Attribute("Password");
            bool apiKeyMatches = authorization != null && authorization == "Bearer " + (string)user.Attribute("ApiKey");
            return passwordMatches || apiKeyMatches ? user : null;
        }

        private static XElement Error(int code, string description)
        {
            return new XElement("CanvasResult", new XElement("Error", new XElement("ErrorCode", code), new XElement("Description", description)));
        }

        /// <summary>Submission date as Unix seconds; dates without a zone are UTC.</summary>
        private static long Seconds(XElement submission)
        {
            DateTime date = DateTime.Parse((string)submission.Element("Date"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
            return new DateTimeOffset(date).ToUnixTimeSeconds();
        }

        /// <summary>The form's submissions in the begin/end second window and the department, oldest first, a page at a time.</summary>
        private XElement Submissions(NameValueCollection query)
        {
            if (!int.TryParse(query["form_id"], out int formId))
            {
                return Error(2, "form_id is required.");
            }
            long begin = query["begin_second"] == null ? long.MinValue : long.Parse(query["begin_second"]);
            long end = query["end_second"] == null ? long.MaxValue : long.Parse(query["end_second"]);
            List<XElement> found = submissions.Elements("Submission")
                .Where(submission => (int)submission.Element("Form").Attribute("Id") == formId)
                .Where(submission => string.IsNullOrEmpty(query["department"]) || (string)submission.Attribute("Department") == query["department"])
                .Select(submission => new { submission, at = Seconds(submission) })
                .Where(dated => dated.at >= begin && dated.at <= end)
                .OrderBy(dated => dated.at).Select(dated => dated.submission).ToList();
            int page = query["page"] == null ? 1 : int.Parse(query["page"]);
            return new XElement("CanvasResult",
                new XElement("TotalPages", Math.Max(1, (found.Count + pageSize - 1) / pageSize)),
                new XElement("CurrentPage", page),
                new XElement("Submissions", found.Skip((page - 1) * pageSize).Take(pageSize)));
        }

        /// <summary>Update replaces the department's table of that name; Append adds rows to it and needs it to exist.</summary>
        private XElement ReferenceData(string department, XElement list)
        {
            string key = department + "/" + (string)list.Attribute("Name");
            if ((string)list.Attribute("Action") == "Append")
            {
                if (!ReferenceTables.TryGetValue(key, out XElement table))
                {
                    return Error(11, "There is no reference data table " + key + " to append to.");
                }
                table.Element("Rows").Add(list.Element("Rows").Elements());
            }
            else
            {
                ReferenceTables[key] = list;
            }
            return new XElement("CanvasResult");
        }

        /// <summary>Keeps the dispatch items when each names a published form and an existing user.</summary>
        private XElement Dispatch(XElement list)
        {
            foreach (XElement item in list.Elements("DI"))
            {
                XElement form = forms.Elements("Form").FirstOrDefault(candidate => (string)candidate.Element("Name") == (string)item.Attribute("FormName"));
                if (form == null || !string.Equals((string)form.Element("Status"), "Published", StringComparison.OrdinalIgnoreCase))
                {
                    return Error(21, "There is no published form " + (string)item.Attribute("FormName") + ".");
                }
                if (!users.Elements("User").Any(user => string.Equals((string)user.Attribute("Name"), (string)item.Attribute("User"), StringComparison.OrdinalIgnoreCase)))
                {
                    return Error(22, "There is no user " + (string)item.Attribute("User") + ".");
                }
            }
            DispatchItems.AddRange(list.Elements("DI"));
            return new XElement("CanvasResult");
        }
    }
}
