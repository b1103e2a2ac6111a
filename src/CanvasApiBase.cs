/*
 * Sends authenticated HTTP requests to a forms server and returns the XML body as a string. Every
 * request method builds its own HttpClient, sets the process-wide TLS protocols and adds the
 * username. It then adds either a password query parameter or a Bearer API-key header, blocks on
 * the task and passes the body through CheckErrors, which pulls the first Error element out of a
 * CanvasResult document. The path comes from the requestUri field, which the caller sets
 * beforehand: getExcelConnectorPermissions, GetForms and GetDepartments append their query to that
 * field, GetSubmissions overwrites it with its own path first, and the two Post methods copy it
 * into a local. Failures surface as CanvasException, except where a method turns them into a
 * returned string.
 */
using SolleVex.Exceptions;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace SolleVex
{
    /** API general methods for Canvas
    *  API Note:  the details of specific calls will be in separate objects derived from this class
    */
    [ComVisible(true),ClassInterface(ClassInterfaceType.AutoDual), Guid("F1A8FC19-00DB-4B33-AEC5-05AB057EF2D8")]
    public class CanvasApiBase : CanvasBase
    {
        /// <summary>
        /// Class-wide log4net logger; only exception messages go here, while request progress and
        /// server errors go to the shared CanvasBase.Logger.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Relative request path, such as "forms.xml", resolved against the BaseAddress built from
        /// each method's url argument. After getExcelConnectorPermissions, GetForms or
        /// GetDepartments it holds the path plus the query, so it has to be set back to the bare
        /// path before the next such call on the same instance.
        /// </summary>
        private string requestUri;
        /// <summary>
        /// Passed as the second argument of each CanvasBase.Logger.Log call in this class;
        /// CanvasFormsData copies its own value into the CanvasPermissions objects it creates.
        /// </summary>
        private Boolean isAsync;

        /* Constructor */
        protected CanvasApiBase()
        {
        }

        public String RequestUri
        {
            get { return requestUri; }
            set { requestUri = value; }
        }
        public Boolean IsAsync
        {
            get 
            {
                return isAsync;
            }
            set
            {
                isAsync = value;
            }
        }

        /// <summary>
        /// Requests RequestUri with the username, the password or Bearer key, and feature=excel,
        /// and returns the raw body. Every failure is caught, logged and turned into the string
        /// "proxyfail": a non-200 status, an error in the body, a timeout or a cancellation.
        /// Callers must therefore compare the result with that value instead of catching
        /// exceptions. Example: user "amy" with an API key appends
        /// "?username=amy&amp;feature=excel" to the path.
        /// </summary>
        public string getExcelConnectorPermissions(string url, string username, string password, CancellationToken cancellationToken, bool useApiKey, string apiKey)
        {
            string result = string.Empty;
            using (HttpClient client = new HttpClient(Configuration.ProxyConfig.GetHttpClientHandler()))
            {
                // ServicePointManager.SecurityProtocol is process-wide, so this assignment also
                // affects every other connection in the application; it has to be set before the
                // request because it governs connections opened afterwards.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                client.BaseAddress = new Uri(url);
                // ParseQueryString on an empty string yields an empty collection whose ToString
                // URL-encodes each value and keeps insertion order, so special characters in the
                // username or password are escaped.
                NameValueCollection parameters = System.Web.HttpUtility.ParseQueryString(string.Empty);

                parameters["username"] = username;

                if (!useApiKey)
                {
                    parameters["password"] = password;
                }
                else if (useApiKey)
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", apiKey);
                }
                parameters["feature"] = "excel";
                // Appends to the field, not to a local copy, so the query stays in RequestUri
                // after the call returns.
                requestUri = requestUri + "?" + parameters.ToString();

                Stopwatch sw = new Stopwatch();
                CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = "Forms Request sent to SelriTec at " + url }, IsAsync);

                sw.Start();
                // Five-minute limit; when it runs out, GetAsync fails and the catch below turns
                // that into "proxyfail".
                TimeSpan timeOut = new TimeSpan(0, 5, 0);
                client.Timeout = timeOut;
                try
                {
                    // .Result blocks the calling thread until the response arrives; faults arrive
                    // wrapped in an AggregateException, and its message is what the catch logs.
                    HttpResponseMessage response = client.GetAsync(requestUri, cancellationToken).Result;
                    sw.Stop();
                    TimeSpan ts = sw.Elapsed;
                    // Elapsed time is shown as hours:minutes:seconds with two-digit fields; for
                    // example, 75 seconds logs as 00:01:15.
                    CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = "Forms Response received from SelriTec (Elapsed time: " + string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds) + ")" }, IsAsync);
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = response.ReasonPhrase }, IsAsync);
                        throw new CanvasException(response.ReasonPhrase);
                    }
                    else
                    {
                        result = response.Content.ReadAsStringAsync().Result;
                        // CheckErrors returns at most one entry, so a 200 response whose body
                        // carries an Error element is still treated as a failure.
                        List<string> ListOfErrors = CheckErrors(result);
                        if (ListOfErrors.Count > 0)
                        {
                            string errorMsg = ListOfErrors.First();
                            CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = errorMsg }, IsAsync);
                            throw new CanvasException(errorMsg);
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Error(e.Message);
                    CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.ERROR, Message = e.Message }, IsAsync);
                    // The CanvasExceptions thrown above also land in this catch, so every failure
                    // path ends with this sentinel instead of an exception.
                    return "proxyfail";
                }
            }
            return result;
        }

        /* Get a Response from server based on a RequestUri */
        public string GetForms(string url, string username, string password, CancellationToken cancellationToken, string department, bool useApiKey, string apiKey, string formName = null)
        {
            // Fetches the form list from RequestUri and returns the raw XML. Unlike
            // getExcelConnectorPermissions, this method catches nothing, so timeouts,
            // cancellation, non-200 statuses and body errors all reach the caller; the last two
            // arrive as CanvasException.
            string result = string.Empty;
              
            using (HttpClient client = new HttpClient(Configuration.ProxyConfig.GetHttpClientHandler()))
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                client.BaseAddress = new Uri(url);
                NameValueCollection parameters = System.Web.HttpUtility.ParseQueryString(string.Empty);

                parameters["username"] = username;

                if (!useApiKey)
                {
                    parameters["password"] = password;
                }
                else
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", apiKey);
                }

                // A null formName leaves the name filter out entirely, while an empty string is
                // still sent as name=.
                if (formName != null)
                {
                    parameters["name"] = formName;
                }


                // A null or empty department sends no department parameter. Both branches
                // URL-encode the value, one through the collection's ToString and the other
                // through HttpUtility.UrlEncode. Example: "R&D" takes the first branch and is sent
                // as department=R%26D, while "Sales" takes the second and is appended as
                // &department=Sales.
                if (!string.IsNullOrEmpty (department))
                {
                    if (department.Contains("&") || department.Contains("#"))
                    {
                        parameters["department"] = department;
                        requestUri = requestUri + "?" + parameters.ToString();
                    }
                    else
                    {
                        requestUri = requestUri + "?" + parameters.ToString() + "&department=" + HttpUtility.UrlEncode(department);
                    }
                    
                }
                else
                {
                    requestUri = requestUri + "?" + parameters.ToString();
                }

                Stopwatch sw = new Stopwatch();
                CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = "Forms Request sent to SelriTec at " + url }, IsAsync);

                sw.Start();
                TimeSpan timeOut = new TimeSpan(0, 5, 0);
                client.Timeout = timeOut;
                // No try block surrounds this call, so a timeout or cancellation escapes from
                // .Result as an AggregateException.
                HttpResponseMessage response = client.GetAsync(requestUri, cancellationToken).Result;
                sw.Stop();
                TimeSpan ts = sw.Elapsed;
                CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = "Forms Response received from SelriTec (Elapsed time: " + string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds) + ")" }, IsAsync);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = response.ReasonPhrase }, IsAsync);
                    throw new CanvasException(response.ReasonPhrase);
                }
                else
                {
                    result = response.Content.ReadAsStringAsync().Result;
                    List<string> ListOfErrors = CheckErrors(result);
                    if (ListOfErrors.Count > 0)
                    {
                        string errorMsg = ListOfErrors.First();
                        CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = errorMsg }, IsAsync);
                        throw new CanvasException(errorMsg);
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// Requests one page of submissions.xml, returns the raw XML and adds the request time to
        /// stats. The query carries the credentials and each entry of
        /// submissionImportPacket.Parameters whose Value is not null, keyed by its
        /// SubmissionParamaters name. It also carries an optional department and, for pages after
        /// the first, a page number.
        /// </summary>
        public string GetSubmissions(string url, string username, string password, CancelAction cancelAction, SubmissionImportPacket submissionImportPacket, Int32 pageNumber, Int32 totalPageNumber, SubmissionRequestStats stats, Boolean isDepartmentEnabled, string departmentName, bool useApiKey, string apiKey)
        {
            string result = string.Empty;
            string resultContent = string.Empty;
            // Overwrites the shared field instead of appending to it, so any path the caller set
            // is ignored and each call starts from a clean path.
            requestUri = "submissions.xml";
            using (HttpClient client = new HttpClient(Configuration.ProxyConfig.GetHttpClientHandler()))
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                client.BaseAddress = new Uri(url);
                NameValueCollection parameters = System.Web.HttpUtility.ParseQueryString(string.Empty);

                parameters["username"] = username;

                if (!useApiKey)
                {
                    parameters["password"] = password;
                }
                else
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", apiKey);
                }

                foreach (SubmissionParamaterField submissionParamaterField in submissionImportPacket.Parameters)
                {
                    if (submissionParamaterField.Value != null)
                    {
                        parameters.Add(submissionParamaterField.SubmissionParamaters.ToString(), submissionParamaterField.Value.ToString());
                    }
                }

                // When departments are enabled the key is always sent, with an empty value if no
                // name is given (department=); when they are disabled, no department key is sent
                // at all.
                if (isDepartmentEnabled)
                {
                    if (!string.IsNullOrEmpty(departmentName))
                    {
                        parameters.Add("department", departmentName);
                    }
                    else
                    {
                        parameters.Add("department", "");
                    }
                }

                // Example: pageNumber 3 adds page=3, while pageNumber 1 or 0 adds nothing.
                if (pageNumber > 1)
                {
                    parameters.Add(SubmissionParamaterField.SubmissionParamaterFields.page.ToString(), pageNumber.ToString());
                }

                requestUri = requestUri + "?" + parameters.ToString();
                try
                {
                    Stopwatch sw = new Stopwatch();
                    // totalPageNumber only shapes the log text; a value of 1 leaves out the "of N"
                    // part.
                    if (totalPageNumber == 1)
                    {
                        CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = "Submission Request (requesting page " + pageNumber + ") sent to SelriTec (" + url + ")" }, IsAsync);
                    }
                    else
                    {
                        CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = "Submission Request (requesting page " + pageNumber + " of " + totalPageNumber + ") sent to SelriTec (" + url + ")" }, IsAsync);
                    }
                    
                    HttpResponseMessage response = new HttpResponseMessage();
                    TimeSpan timeOut = new TimeSpan(0, 5, 0);
                    client.Timeout = timeOut;
                    sw.Start();
                    // Any failure of the request itself, cancellation included, is caught here.
                    // Its elapsed time is still added to TotalCanvasGetSubmissionsMillis, and the
                    // failure is replaced by CanvasException "REQUEST FAILURE".
                    // CountCanvasGetSubmissions is incremented only for requests that returned a
                    // response, whatever its status.
                    try
                    {
                        response = client.GetAsync(requestUri, cancelAction.CancelTokenSource.Token).Result;
                    }
                    catch
                    {
                        sw.Stop();
                        TimeSpan ts1 = sw.Elapsed;
                        stats.TotalCanvasGetSubmissionsMillis += ts1.TotalMilliseconds;
                        throw new CanvasException("REQUEST FAILURE");
                    }
                    sw.Stop();
                    TimeSpan ts = sw.Elapsed;
                    stats.TotalCanvasGetSubmissionsMillis += ts.TotalMilliseconds;
                    stats.CountCanvasGetSubmissions++;

                    // Unlike the other methods, this message uses minutes:seconds:milliseconds,
                    // and milliseconds keep only the two-digit minimum width: 1,250 ms logs as
                    // 00:01:250, and 1,050 ms as 00:01:50.
                    CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = "Submission Response received (received page " + pageNumber + ") from SelriTec (Elapsed time: " + string.Format("{0:00}:{1:00}:{2:00}", ts.Minutes, ts.Seconds, ts.Milliseconds) + ")" }, IsAsync);

                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = response.ReasonPhrase }, IsAsync);
                        throw new CanvasException(response.ReasonPhrase);
                    }
                    else
                    {
                        resultContent = response.Content.ReadAsStringAsync().Result;
                        List<string> ListOfErrors = CheckErrors(resultContent);
                        if (ListOfErrors.Count > 0)
                        {
                            string errorMsg = ListOfErrors.First();
                            CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = errorMsg }, IsAsync);
                            throw new CanvasException(errorMsg);
                        }
                    }
                }
                catch(OperationCanceledException e)
                {
                    log.Error(e.Message);
                }
            }
            return resultContent;
        }

        /// <summary>
        /// Posts uploadXML as UTF-8 application/xml to RequestUri, with the credentials and a
        /// Department parameter in the query, and returns the response body. A non-200 status or an
        /// error in the body is logged and thrown as CanvasException; refPacket is read only to
        /// reword one error.
        /// </summary>
        public string PostReferenceData(string url, string username, string password, string uploadXML, CancellationToken cancellationToken, ReferenceUpdateDataPacket refPacket, string selectedDepartment, bool useApiKey, string apiKey)
        {
            // Copies the field into a local, so the appended query never changes RequestUri and
            // repeated calls on the same instance keep posting to the same path.
            string requestUri = this.requestUri;
            string result = string.Empty;
            using (HttpClient client = new HttpClient(Configuration.ProxyConfig.GetHttpClientHandler()))
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                client.BaseAddress = new Uri(url);

                StringContent content = new StringContent(uploadXML, Encoding.UTF8, "application/xml");

                if (!useApiKey)
                {
                    // Built by hand instead of with a NameValueCollection, so each value is
                    // encoded explicitly with UrlEncode.
                    requestUri +=  string.Format("?username={0}&password={1}", HttpUtility.UrlEncode(username), HttpUtility.UrlEncode(password));
                }
                else
                {
                    requestUri += string.Format("?username={0}", HttpUtility.UrlEncode(username));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", apiKey);
                }

                // do not assign a department if default is selected.
                if (selectedDepartment == "(default)")
                {
                    // The literal "(default)" sends an empty value, giving &Department=. Every
                    // other value goes through UrlEncode; it returns null for null, which
                    // string.Format renders as empty, so a null department also ends up as
                    // &Department=.
                    requestUri += string.Format("&Department={0}", "");
                }
                else
                {
                    requestUri += string.Format("&Department={0}", HttpUtility.UrlEncode(selectedDepartment));
                }
                
                TimeSpan timeOut = new TimeSpan(0, 5, 0);
                client.Timeout = timeOut;
                // There is no elapsed-time logging and no try block, so timeouts and cancellation
                // escape from .Result as AggregateException.
                HttpResponseMessage response = client.PostAsync(requestUri, content, cancellationToken).Result;
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.ERROR, Message = response.ReasonPhrase }, IsAsync);
                    throw new CanvasException(response.ReasonPhrase);
                }
                else
                {       
                    result = response.Content.ReadAsStringAsync().Result;
                    List<string> ListOfErrors = CheckErrors(result);
                    if (ListOfErrors.Count > 0)
                    {
                        string firstError = ListOfErrors.First();
                        
                        // Append error
                        if (refPacket.Append.Value && firstError.Contains("Error Id: 11"))
                        {
                            // Reached only when refPacket.Append is true and the formatted error
                            // contains "Error Id: 11". The raw server text is replaced by this
                            // message, with WorksheetName filling both {0} placeholders.
                            // Append.Value is evaluated only on this error path.
                            firstError = string.Format("SelriTec does not support appending to the {0} reference data table.  You are attempting to append when the {0} reference data table does not exist, or exists but does not support user groups."
                                        , refPacket.WorksheetName);
                        }

                        CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.ERROR, Message = firstError }, IsAsync);
                        throw new CanvasException(firstError);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Posts uploadXML to RequestUri and reports server-side errors as a returned string
        /// instead of an exception. A 200 or 201 response with no Error element returns "OK", and a
        /// body error returns its formatted "Error Id: ... Error Description: ..." text. Only other
        /// statuses throw CanvasException, so callers must test the result for "OK".
        /// </summary>
        public string PostDispatchData(string url, string username, string password, string uploadXML, CancellationToken cancellationToken, bool useApiKey, string apiKey)
        {
            // A local copy, as in PostReferenceData, leaves the field untouched.
            string requestUri = this.requestUri;
            using (HttpClient client = new HttpClient(Configuration.ProxyConfig.GetHttpClientHandler()))
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                client.BaseAddress = new Uri(url);

                StringContent content = new StringContent(uploadXML, Encoding.UTF8, "application/xml");

                if (!useApiKey)
                {
                    requestUri += string.Format("?username={0}&password={1}", HttpUtility.UrlEncode(username), HttpUtility.UrlEncode(password));
                }
                else
                {
                    requestUri += string.Format("?username={0}", HttpUtility.UrlEncode(username));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", apiKey);
                }

                Stopwatch sw = new Stopwatch();
                CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = "Dispatch Request sent to SelriTec (" + url + ")" }, IsAsync);
                TimeSpan timeOut = new TimeSpan(0, 5, 0);
                client.Timeout = timeOut;
                sw.Start();
                HttpResponseMessage response = client.PostAsync(requestUri, content, cancellationToken).Result;
                sw.Stop();
                TimeSpan ts = sw.Elapsed;
                CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = "Dispatch Response received from SelriTec (Elapsed time: " + string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds) + ")" }, IsAsync);
                // Created is accepted alongside OK, while the other methods here require 200.
                if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.Created)
                {
                    CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.ERROR, Message = response.ReasonPhrase }, IsAsync);
                    throw new CanvasException(response.ReasonPhrase);
                }
                else
                {
                    string result = response.Content.ReadAsStringAsync().Result;
                    List<string> ListOfErrors = CheckErrors(result);
                    if (ListOfErrors.Count > 0)
                    {
                        string firstError = ListOfErrors.First();
                        result = firstError;
                        CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.ERROR, Message = firstError }, IsAsync);
                    }
                    else
                    {
                        result = "OK";
                    }
                    return result;
                }
            }
        }

        /* Get a Response from server based on a RequestUri */
        public string GetDepartments(string url, string username, string password, CancelAction cancelAction, bool useApiKey, string apiKey)
        {
            // Fetches the department list from RequestUri and returns the raw body. No timing or
            // Logger entries are written, and no timeout is set, so the HttpClient default of 100
            // seconds applies.
            string result = string.Empty;
            string resultContent = string.Empty;

            using (HttpClient client = new HttpClient(Configuration.ProxyConfig.GetHttpClientHandler()))
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                client.BaseAddress = new Uri(url);
                NameValueCollection parameters = System.Web.HttpUtility.ParseQueryString(string.Empty);

                if (!useApiKey)
                {
                    // Appends to the field itself, as GetForms does, so RequestUri holds the query
                    // after the call.
                    requestUri += string.Format("?username={0}&password={1}", HttpUtility.UrlEncode(username), HttpUtility.UrlEncode(password));
                }
                else
                {
                    requestUri += string.Format("?username={0}", HttpUtility.UrlEncode(username));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", apiKey);
                }

                try
                {
                    HttpResponseMessage response = new HttpResponseMessage();
                    // Request failures, cancellation included, are turned into CanvasException
                    // "REQUEST FAILURE" before the outer handler sees them.
                    try
                    {
                        response = client.GetAsync(requestUri, cancelAction.CancelTokenSource.Token).Result;
                    }
                    catch
                    {
                        throw new CanvasException("REQUEST FAILURE");
                    }                  
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        throw new CanvasException(response.ReasonPhrase);
                    }
                    else
                    {
                        resultContent = response.Content.ReadAsStringAsync().Result;
                        List<string> ListOfErrors = CheckErrors(resultContent);
                        if (ListOfErrors.Count > 0)
                        {
                            throw new CanvasException(ListOfErrors.First());
                        }
                    }
                }
                catch (OperationCanceledException e)
                {
                    log.Error(e.Message);
                }
            }
            return resultContent;
        }

        /// <summary>
        /// Returns the first Error element of a CanvasResult response as "Error Id: {code} Error
        /// Description: {text}", or an empty list. Any exception while parsing or selecting is
        /// logged through log4net and yields the empty list, which is how a clean response is
        /// reported. Such exceptions include First() on a response with no Error element, a body
        /// that is not XML, and a root other than CanvasResult. Example:
        /// &lt;CanvasResult&gt;&lt;Error&gt;&lt;ErrorCode&gt;3&lt;/ErrorCode&gt;&lt;Description&gt;Missing&lt;/Description&gt;&lt;/Error&gt;&lt;/CanvasResult&gt;
        /// gives one entry, "Error Id: 3 Error Description: Missing".
        /// </summary>
        public List<string> CheckErrors(string resultContent)
        {
            List<string> ListOfErrors = new List<string>();
            try
            {
                CanvasError CanvasError = XDocument.Parse(resultContent).Element("CanvasResult").Elements("Error")
                             .Select(node => new CanvasError(
                                    node.Element("ErrorCode").Value, node.Element("Description").Value)
                             ).First();
                ListOfErrors.Add(String.Format(@"Error Id: {0} Error Description: {1}", CanvasError.ErrorCode, CanvasError.ErrorDescription));
            }
            catch (Exception e)
            {
                log.Error(e.Message);
            }
            return ListOfErrors;
        }

        /// <summary>
        /// Invokes handler with this instance as the sender; a null handler, meaning no
        /// subscribers, is skipped.
        /// </summary>
        protected void RaiseEvent(EventHandler handler, EventArgs e)
        {
            if (handler != null)
                handler(this, e);
        }
    }//public class

}
