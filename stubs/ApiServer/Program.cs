// Stand-in for the maker's web API and its relay to the marketplace, neither of which is in this
// code. It serves the API paths that ServerConfig, Feed_Log, Report_Log, Feed_Exception and
// Report_Exception call, and the relay paths that MwsServer calls, on the prefix given on its
// command line. Its users come from an XML data file; what it is sent is kept in memory while it
// runs, and the records it receives are appended to a log file.
// Usage: ApiServer.exe <prefix, e.g. http://127.0.0.1:8085/> <users.xml> <log file>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    [XmlRoot("Users")]
    public class UserList
    {
        [XmlElement("User")]
        public List<User> Items = new List<User>();
    }

    public class User
    {
        public string UserId, MarketplaceId, MerchantId, MwsAuthToken, ZaikokunMail, Mail;
        public bool HideDialog, Enable, IsZaikokun;
        [XmlElement("Feed")]
        public List<Feed> Feeds = new List<Feed>();
        [XmlElement("Report")]
        public List<Report> Reports = new List<Report>();
        [XmlElement("Wait")]
        public List<Wait> Waits = new List<Wait>();
        [XmlIgnore]
        public Dictionary<string, int> Intervals = new Dictionary<string, int>();
        [XmlIgnore]
        public Dictionary<string, DateTime> LastCalls = new Dictionary<string, DateTime>();
    }

    public class Feed
    {
        [XmlAttribute] public string FeedType, DispName;
    }

    public class Report
    {
        [XmlAttribute] public string ReportType, DispName;
        [XmlAttribute] public DateTime LastDateTime, StartDateTime;
    }

    public class Wait
    {
        [XmlAttribute] public string ApiSection;
        [XmlAttribute] public int Seconds;
    }

    internal class Program
    {
        private static List<User> users;
        private static string logFile;
        private static int nextId = 10001;
        private static readonly Dictionary<string, JObject> submissions = new Dictionary<string, JObject>();
        private static readonly Dictionary<string, JObject> reportRequests = new Dictionary<string, JObject>();
        private static readonly string[] upperStatusPaths = {
            "/api/amazon/user/controller", "/api/amazon/feed/type/user", "/api/amazon/report/type/user",
            "/api/amazon/zaikokun/controller", "/api/amazon/feed/log", "/api/amazon/report/log", "/api/amazon/report/exception",
            "/api/amazon/feed/exception" };

        private static void Main(string[] args)
        {
            using (var reader = new StreamReader(args[1]))
            {
                users = ((UserList)new XmlSerializer(typeof(UserList)).Deserialize(reader)).Items;
            }
            logFile = args[2];
            var listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("listening on " + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                int code = 200;
                string reply;
                try
                {
                    reply = Handle(context.Request, ref code);
                }
                catch (Exception ex)
                {
                    code = 500;
                    reply = ex.Message;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = code;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static string Handle(HttpListenerRequest request, ref int code)
        {
            string path = request.Url.AbsolutePath;
            string text;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                text = reader.ReadToEnd();
            }
            var body = JsonConvert.DeserializeObject<JObject>(text, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
            User user = users.FirstOrDefault(u => u.UserId == (string)body["UserId"]);
            JToken reply;
            if (!path.StartsWith("/api/amazon/"))
            {
                reply = Relay(path, body, user);
            }
            else if (user == null || request.Headers["authorization"] != AuthKey(user))
            {
                code = 401;
                reply = path == "/api/amazon/report/auto/datetime/setting" ? (JToken)false : Status(path, "NG");
            }
            else
            {
                reply = Api(path, text, body, user);
            }
            if (reply == null)
            {
                code = 404;
                return "";
            }
            return JsonConvert.SerializeObject(reply, new JsonSerializerSettings { DateFormatHandling = DateFormatHandling.MicrosoftDateFormat });
        }

        private static string AuthKey(User user)
        {
            using (var sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(user.MarketplaceId + ":" + user.MerchantId));
                return string.Concat(hash.Select(b => b.ToString("X2")));
            }
        }

        private static JObject Status(string path, string status)
        {
            return new JObject { [upperStatusPaths.Contains(path) ? "Status" : "status"] = status };
        }

        private static JToken Api(string path, string text, JObject body, User user)
        {
            JObject ok = Status(path, "OK");
            string type = (string)body["Type"];
            Report report = user.Reports.FirstOrDefault(r => r.ReportType == (string)(body["ReportType"] ?? body["value"]));
            switch (path)
            {
                case "/api/amazon/user/controller":
                    ok["HideDialog"] = user.HideDialog;
                    ok["Enable"] = user.Enable;
                    ok["IsZaikokun"] = user.IsZaikokun;
                    return ok;
                case "/api/amazon/feed/type/user":
                    ok["Values"] = new JArray(user.Feeds.Select(f => new JObject { ["FeedType"] = f.FeedType, ["DispName"] = f.DispName }));
                    return ok;
                case "/api/amazon/report/type/user":
                    ok["Values"] = new JArray(user.Reports.Select(r => new JObject { ["ReportType"] = r.ReportType, ["DispName"] = r.DispName }));
                    return ok;
                case "/api/amazon/report/type/name":
                    if (report == null) return Status(path, "NG");
                    ok["value"] = report.DispName;
                    return ok;
                case "/api/amazon/report/type/controller":
                    if (report == null) return Status(path, "NG");
                    if (type == "UPDATE")
                    {
                        report.LastDateTime = DateTime.Parse((string)body["LastDateTime"]);
                        report.StartDateTime = DateTime.Parse((string)body["StartDateTime"]);
                    }
                    ok["Name"] = report.ReportType;
                    ok["LastDateTime"] = report.LastDateTime;
                    ok["StartDateTime"] = report.StartDateTime;
                    return ok;
                case "/api/amazon/report/auto/datetime/setting":
                    if (report == null) return false;
                    report.StartDateTime = (DateTime)body["StartDateTime"];
                    return true;
                case "/api/amazon/report/type/auto":
                    string reportType = (string)body["ReportType"];
                    int interval;
                    if (type == "SET") user.Intervals[reportType] = (int)body["interval"];
                    if (!user.Intervals.TryGetValue(reportType, out interval)) return Status(path, "NG");
                    if (type == "DEL") user.Intervals.Remove(reportType);
                    ok["interval"] = interval;
                    return ok;
                case "/api/amazon/report/auto/setting":
                    ok["Settings"] = JObject.FromObject(user.Intervals);
                    return ok;
                case "/api/amazon/zaikokun/controller":
                    if (type == "UPDATE") user.ZaikokunMail = (string)body["ZaikokunMail"];
                    ok["ZaikokunMail"] = user.ZaikokunMail;
                    return ok;
                case "/api/amazon/user/mail/controller":
                    if (type == "UPDATE") user.Mail = (string)body["Mail"];
                    ok["mail"] = user.Mail;
                    return ok;
                case "/api/amazon/controller":
                    string section = (string)body["ApiSection"];
                    Wait wait = user.Waits.FirstOrDefault(w => w.ApiSection == section);
                    DateTime last;
                    double waitTime = 0;
                    if (wait != null && user.LastCalls.TryGetValue(section, out last))
                    {
                        waitTime = Math.Max(0, Math.Ceiling(wait.Seconds - (DateTime.Now - last).TotalSeconds));
                    }
                    user.LastCalls[section] = DateTime.Now;
                    ok["waitTime"] = (int)waitTime;
                    return ok;
                case "/api/amazon/feed/log":
                case "/api/amazon/report/log":
                case "/api/amazon/report/exception":
                case "/api/amazon/feed/exception":
                    File.AppendAllText(logFile, path + " " + text.Trim() + Environment.NewLine);
                    return ok;
            }
            return null;
        }

        private static JToken Relay(string path, JObject body, User user)
        {
            var reply = new JObject { ["Status"] = "NG", ["Xml"] = null, ["Contents"] = null };
            if (user == null || (string)body["MarketplaceId"] != user.MarketplaceId || (string)body["MerchantId"] != user.MerchantId
                || (string)body["MwsAuthToken"] != user.MwsAuthToken)
            {
                return reply;
            }
            JObject found;
            switch (path)
            {
                case "/api/SubmitFeedRequest":
                    found = new JObject { ["UserId"] = user.UserId, ["FeedSubmissionId"] = (nextId++).ToString(), ["FeedType"] = body["FeedType"],
                        ["Data"] = Encoding.UTF8.GetString(Convert.FromBase64String((string)body["Data"])) };
                    submissions[(string)found["FeedSubmissionId"]] = found;
                    reply["Xml"] = new XElement("SubmitFeedResult", FeedInfo(found)).ToString();
                    break;
                case "/api/GetFeedSubmissionList":
                    reply["Xml"] = new XElement("GetFeedSubmissionListResult",
                        submissions.Values.Where(s => (string)s["UserId"] == user.UserId).Select(FeedInfo)).ToString();
                    break;
                case "/api/GetFeedSubmissionResult":
                    if (!submissions.TryGetValue((string)body["FeedSubmissionId"] ?? "", out found) || (string)found["UserId"] != user.UserId) return reply;
                    int records = Math.Max(0, ((string)found["Data"]).Split('\n').Count(l => l.Trim().Length > 0) - 3);
                    reply["Contents"] = "Feed Processing Summary:\r\n\tNumber of records processed\t\t" + records
                        + "\r\n\tNumber of records successful\t\t" + records + "\r\n\r\n"
                        + "original-record-number\tsku\terror-code\terror-type\terror-message\r\n";
                    break;
                case "/api/RequestReport":
                    found = new JObject { ["UserId"] = user.UserId, ["ReportRequestId"] = (nextId++).ToString(), ["ReportType"] = body["ReportType"],
                        ["StartDate"] = body["StartDate"], ["EndDate"] = body["EndDate"], ["GeneratedReportId"] = (nextId++).ToString() };
                    reportRequests[(string)found["ReportRequestId"]] = found;
                    reply["Xml"] = new XElement("RequestReportResult", ReportInfo(found)).ToString();
                    break;
                case "/api/GetReportRequestList":
                    reply["Xml"] = new XElement("GetReportRequestListResult",
                        reportRequests.Values.Where(r => (string)r["UserId"] == user.UserId).Select(ReportInfo)).ToString();
                    break;
                case "/api/GetReport":
                    found = reportRequests.Values.FirstOrDefault(r => (string)r["UserId"] == user.UserId && (string)r["GeneratedReportId"] == (string)body["ReportId"]);
                    if (found == null) return reply;
                    reply["Contents"] = "report-type\tstart-date\tend-date\r\n" + found["ReportType"] + "\t" + found["StartDate"] + "\t" + found["EndDate"] + "\r\n";
                    break;
                default:
                    return null;
            }
            reply["Status"] = "OK";
            return reply;
        }

        /// <summary>
        /// Every feed is reported _DONE_ from the moment it is submitted. GetFeedSubmissionResult
        /// counts each non-blank line past the first three as processed and successful. The
        /// marketplace instead processes a feed over time and reports failed records in its result.
        /// </summary>
        private static XElement FeedInfo(JObject submission)
        {
            return new XElement("FeedSubmissionInfo",
                new XElement("FeedSubmissionId", (string)submission["FeedSubmissionId"]),
                new XElement("FeedType", (string)submission["FeedType"]),
                new XElement("FeedProcessingStatus", "_DONE_"));
        }

        /// <summary>
        /// A report request gets its GeneratedReportId and _DONE_ at once, and GetReport returns
        /// only its type and dates. The marketplace gives that id only once the report has been
        /// generated.
        /// </summary>
        private static XElement ReportInfo(JObject request)
        {
            return new XElement("ReportRequestInfo",
                new XElement("ReportRequestId", (string)request["ReportRequestId"]),
                new XElement("ReportType", (string)request["ReportType"]),
                new XElement("StartDate", (string)request["StartDate"]),
                new XElement("EndDate", (string)request["EndDate"]),
                new XElement("ReportProcessingStatus", "_DONE_"),
                new XElement("GeneratedReportId", (string)request["GeneratedReportId"]));
        }
    }
}
