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
                    catch (Exception) when (!listener.IsListening)
                    {
                        return;
                    }
                    ThreadPool.QueueUserWorkItem(state => Answer(context));
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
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
                if (!new[] { "GET permissions_check", "GET forms.xml", "GET departments.xml", "GET submissions.xml", "POST reference_datas", "POST dispatch_items" }.Contains(route))
                {
                    status = 404;
                    answer = null;
                }
                else if (user == null)
                {
                    answer = Error(1, "Permission denied: unknown user name, or a wrong password or API key.");
                }
                else if (route == "GET permissions_check")
                {
                    bool enabled = query["feature"] == "excel" && (bool?)user.Attribute("Excel") == true;
                    answer = new XElement("CanvasResult", new XElement("Enabled", enabled ? "true" : "false"));
                }
                else if (route == "GET forms.xml")
                {
                    answer = new XElement("CanvasResult", new XElement("Forms",
                        forms.Elements("Form").Where(form => query["name"] == null || (string)form.Element("Name") == query["name"])));
                }
                else if (route == "GET departments.xml")
                {
                    answer = new XElement("CanvasResult", departments);
                }
                else if (route == "GET submissions.xml")
                {
                    answer = Submissions(query);
                }
                else if (route == "POST reference_datas")
                {
                    answer = ReferenceData(query["Department"] ?? "", XElement.Parse(body));
                }
                else
                {
                    answer = Dispatch(XElement.Parse(body));
                    status = answer.Element("Error") == null ? 201 : 200;
                }
            }
            Console.WriteLine("{0} {1} -> {2}", route, query["username"], answer?.Element("Error")?.Element("Description")?.Value ?? status.ToString());
            context.Response.StatusCode = status;
            byte[] bytes = Encoding.UTF8.GetBytes(answer?.ToString() ?? "");
            context.Response.ContentType = "application/xml";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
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
            List<XElement> found = submissions.Elements("Submission")
                .Where(submission => (int)submission.Element("Form").Attribute("Id") == formId)
                .Where(submission => query["begin_second"] == null || Seconds(submission) >= long.Parse(query["begin_second"]))
                .Where(submission => query["end_second"] == null || Seconds(submission) <= long.Parse(query["end_second"]))
                .Where(submission => string.IsNullOrEmpty(query["department"]) || (string)submission.Attribute("Department") == query["department"])
                .OrderBy(Seconds).ToList();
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
