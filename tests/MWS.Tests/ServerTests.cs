/*
 * Calls ServerConfig and the MwsServer relay against the running API server, then checks both the
 * returned objects and the state the server keeps between calls. Most writes are read back through
 * a separate getter, which shows the server stored the value and did not just echo it. Settings,
 * intervals, mail addresses and wait timers persist across tests, and the tests run one at a time
 * because TestPaths turns off parallelization for the assembly. Unknown keys, types and ids are
 * expected to come back as status NG or false, not as exceptions.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using MarketplaceWebService;
using MarketplaceWebService.Model;
using MWS_Library;
using Xunit;

namespace MWS.Tests
{
    /// <summary>
    /// Through the library's clients against the stand-in API server that run-tests.sh starts
    /// with stubs/ApiServer/users.xml.
    /// </summary>
    public class ServerTests
    {
        /// <summary>
        /// The user, market and merchant that the server knows. Token is passed to every MwsServer
        /// relay call.
        /// </summary>
        private const string User = "user1", Market = "MARKET1", Merchant = "MERCHANT1", Token = "token1";
        private const string Listings = "_GET_FLAT_FILE_OPEN_LISTINGS_DATA_", Orders = "_GET_FLAT_FILE_ORDERS_DATA_";
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets a new client, while the
        /// server's data stays shared.
        /// </summary>
        private readonly ServerConfig server = new ServerConfig();

        [Fact]
        public void UserAndAuthorisationLookups()
        {
            AmazonUserResult user = server.GetAmazonUserInfo(User, Market, Merchant);
            Assert.Equal("OK", user.Status);
            Assert.True(user.HideDialog && user.Enable && user.IsZaikokun);
            // Feed types come back in the order A, B.
            Assert.Equal(new[] { "A", "B" }, server.GetUserFeedAuth(User, Market, Merchant).Values.Select(f => f.FeedType));
            Assert.Contains(server.GetUserReportAuth(User, Market, Merchant).Values, r => r.ReportType == Orders && r.DispName == "注文レポート");
            Assert.Equal("注文レポート", server.GetReportType(User, Market, Merchant, Orders).value);
            // An unknown report type yields NG instead of throwing.
            Assert.Equal("NG", server.GetReportType(User, Market, Merchant, "_UNKNOWN_").status);
        }

        [Fact]
        public void RefusedKeyGivesStatusNG()
        {
            // A market the server has no entry for gives NG and a null Values, with no exception.
            FeedNames refused = new ServerConfig(2, 10).GetUserFeedAuth(User, "OTHER", Merchant);
            Assert.Equal("NG", refused.Status);
            Assert.Null(refused.Values);
        }

        [Fact]
        public void ApiCallIsRetriedAfterAConnectionError()
        {
            // Binding to port 0 lets the OS pick a free port; stopping the probe frees it for
            // HttpListener. Nothing listens there for the first 300 ms, so early attempts fail to
            // connect.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            // Starts listening only after the delay, answers exactly one request with a fixed JSON
            // body and closes the response.
            Task late = Task.Run(() =>
            {
                Thread.Sleep(300);
                listener.Start();
                HttpListenerContext context = listener.GetContext();
                byte[] reply = Encoding.UTF8.GetBytes("{\"Status\":\"OK\"}");
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            });
            // With these constructor arguments, ToApi has to keep trying past the 300 ms gap; it
            // returns the response body as text.
            Assert.Equal("{\"Status\":\"OK\"}", new ServerConfig(10, 200).ToApi(url, "key", "{}"));
            // Wait rethrows any failure from the background listener, so a broken reply fails the
            // test.
            late.Wait();
            listener.Close();
        }

        [Fact]
        public void ReportSettingsAreUpdatedAndReset()
        {
            var last = new DateTime(2026, 6, 1, 1, 2, 3);
            var start = new DateTime(2026, 6, 2, 4, 5, 6);
            // The result echoes the name and last time; the start time is checked through a
            // separate read.
            ReportSetting updated = server.UpdateReportSetting(User, Market, Merchant, Listings, last, start);
            Assert.Equal("OK", updated.status);
            Assert.Equal(Listings, updated.Name);
            Assert.Equal(last, updated.LastDateTime);
            Assert.Equal(start, server.GetReportSetting(User, Market, Merchant, Listings).StartDateTime);

            var reset = new DateTime(2026, 7, 8, 9, 10, 0);
            // Reset changes the stored start time and returns true only for a report type the
            // server knows.
            Assert.True(server.ResetAmazonStoreDatetimeInfo(User, Market, Merchant, Listings, reset));
            Assert.Equal(reset, server.GetReportSetting(User, Market, Merchant, Listings).StartDateTime);
            Assert.False(server.ResetAmazonStoreDatetimeInfo(User, Market, Merchant, "_UNKNOWN_", reset));
            Assert.Equal("NG", server.GetReportSetting(User, Market, Merchant, "_UNKNOWN_").status);

            // The interval appears in the Settings dictionary, keyed by report type.
            server.SetAutoConfig(User, Market, Merchant, Orders, 90);
            Assert.Equal(90, server.GetAmazonAutoSetting(User, Market, Merchant).Settings[Orders]);
        }

        [Fact]
        public void AutoRunIntervalsAreSetReadAndRemoved()
        {
            // SetAutoConfig returns the stored interval. After a removal, reading gives NG, and
            // removing again also gives NG.
            Assert.Equal(45, server.SetAutoConfig(User, Market, Merchant, Listings, 45).interval);
            AmazonAutoResult stored = server.GetAutoConfig(User, Market, Merchant, Listings);
            Assert.Equal("OK", stored.status);
            Assert.Equal(45, stored.interval);
            Assert.Equal("OK", server.RemoveAutoConfig(User, Market, Merchant, Listings).status);
            Assert.Equal("NG", server.GetAutoConfig(User, Market, Merchant, Listings).status);
            Assert.Equal("NG", server.RemoveAutoConfig(User, Market, Merchant, Listings).status);
        }

        [Fact]
        public void MailAddressesAreUpdatedAndRead()
        {
            // The update returns the address it stored, and the read returns the same one.
            Assert.Equal("stock2@example.com", server.UpdateZaikokunMail(User, Market, Merchant, "stock2@example.com"));
            Assert.Equal("stock2@example.com", server.GetZaikokunMail(User, Market, Merchant));
            Assert.Equal("user2@example.com", server.UpdateUserMailConfig(User, Market, Merchant, "user2@example.com").mail);
            AmazonUserMailResult mail = server.GetUserMailConfig(User, Market, Merchant);
            Assert.Equal("OK", mail.status);
            Assert.Equal("user2@example.com", mail.mail);
        }

        [Fact]
        public void WaitTimeCountsFromThePreviousCallOfTheSection()
        {
            // The first call of a section starts its timer. An immediate second GetReport call
            // reports the remaining wait, and the 58 to 60 range allows for time passing and
            // rounding. ListOrders calls report 0, so waits depend on the section.
            server.GetWaitTime("uid", User, Market, Merchant, "GetReport");
            AmazonControllerResult again = server.GetWaitTime("uid", User, Market, Merchant, "GetReport");
            Assert.Equal("OK", again.status);
            Assert.InRange(again.waitTime, 58, 60);
            server.GetWaitTime("uid", User, Market, Merchant, "ListOrders");
            Assert.Equal(0, server.GetWaitTime("uid", User, Market, Merchant, "ListOrders").waitTime);
        }

        [Fact]
        public void FeedIsSubmittedListedAndItsResultRead()
        {
            string file = Path.Combine(TestPaths.NewFolder(), "Stock_1.txt");
            // Shift-JIS text with three header lines and two data rows, SKU1 and SKU2; the result
            // report counts those 2 records.
            File.WriteAllText(file, "TemplateType=Offer\r\n商品管理番号\t数量\r\nsku\tquantity\r\nSKU1\t1\r\nSKU2\t2\r\n", Encoding.GetEncoding("shift_jis"));
            var relay = new MwsServer();
            MwsServer.JsonResult submitted = relay.SubmitFeedRequest(User, Market, Merchant, "A", file, Token);
            Assert.Equal("OK", submitted.Status);
            // Counts this process's file descriptors that point at the file, so 0 means the relay
            // closed it after sending.
            Assert.Equal(0, TestPaths.OpenHandles(file));
            // The id from the submit response must appear in the submission list.
            string id = XElement.Parse(submitted.Xml).Descendants("FeedSubmissionId").Single().Value;
            Assert.Contains(id, XElement.Parse(relay.GetFeedSubmissionList(User, Market, Merchant, Token).Xml).Descendants("FeedSubmissionId").Select(e => e.Value));

            string report = relay.GetFeedSubmissionResult(User, Market, Merchant, Token, id).Contents;
            Assert.Contains("Number of records processed\t\t2", report);
            // Splitting on CRLF, the fifth line of the result report is the header of the error
            // table.
            Assert.Equal("original-record-number\tsku\terror-code\terror-type\terror-message", report.Split(new[] { "\r\n" }, StringSplitOptions.None)[4]);
            // An id of 0 and a wrong token each give NG.
            Assert.Equal("NG", relay.GetFeedSubmissionResult(User, Market, Merchant, Token, "0").Status);
            Assert.Equal("NG", relay.GetFeedSubmissionList(User, Market, Merchant, "wrong token").Status);
        }

        [Fact]
        public void ReportIsRequestedListedAndFetched()
        {
            var relay = new MwsServer();
            MwsServer.JsonResult requested = relay.RequestReport(User, Market, Merchant, Orders, "2026-01-01T00:00:00", "2026-01-31T00:00:00", Token);
            Assert.Equal("OK", requested.Status);
            string id = XElement.Parse(requested.Xml).Descendants("ReportRequestId").Single().Value;
            // The list entry for this request supplies the GeneratedReportId that GetReport takes,
            // not the request id.
            XElement listed = XElement.Parse(relay.GetReportRequestList(User, Market, Merchant, Token).Xml)
                .Elements("ReportRequestInfo").Single(e => e.Element("ReportRequestId").Value == id);
            string generated = listed.Element("GeneratedReportId").Value;

            string contents = relay.GetReport(User, Market, Merchant, generated, Token).Contents;
            // The returned report contains the type and both dates, separated by tabs.
            Assert.Contains(Orders + "\t2026-01-01T00:00:00\t2026-01-31T00:00:00", contents);
            Assert.Equal("NG", relay.GetReport(User, Market, Merchant, "0", Token).Status);
        }

        [Fact]
        public void LogAndExceptionRecordsReachTheApi()
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            // Each writer posts one record to the API, which appends one line per request to
            // api.log: the path, then JSON.
            var feedLog = new Feed_Log("uid-feed", User, "tester", "machine", Market, Merchant, "A");
            feedLog.LogWrite(this, method, "feed message", "in.txt", "F1");
            feedLog.ErrorWrite(this, method, "feed error");
            var reportLog = new Report_Log("uid-report", User, "tester", "machine", Market, Merchant, Orders, new DateTime(2026, 1, 1), new DateTime(2026, 1, 31));
            reportLog.LogWrite(this, method, "report message", "R1", "G1", "out.txt");
            reportLog.ErrorWrite(this, method, "report error");
            var ex = new MarketplaceWebServiceException("throttled", HttpStatusCode.ServiceUnavailable, "RequestThrottled", "Sender",
                "REQ1", "<Error/>", new ResponseHeaderMetadata("REQ1", "2026-12-13T00:00:00Z"));
            new Feed_Exception("uid-feed-ex", User, "tester", "machine", Market, Merchant).Add("FeedRun", ex);
            new Report_Exception("uid-report-ex", User, "tester", "machine", Market, Merchant).Add("ReportRun", ex);

            string[] lines = File.ReadAllLines(TestPaths.ApiLog);
            // Takes the last line for a uid, so for uid-feed it is the ErrorWrite record, which
            // carries Type error. Last throws if no line matches.
            Func<string, string> record = uid => lines.Last(l => l.Contains("\"RequestUid\":\"" + uid + "\""));
            Assert.StartsWith("/api/amazon/feed/log ", record("uid-feed"));
            Assert.Contains("\"Type\":\"error\"", record("uid-feed"));
            Assert.Contains(lines, l => l.Contains("\"Message\":\"feed message\"") && l.Contains("\"FeedSubmissionId\":\"F1\"") && l.Contains("\"FeedType\":\"A\""));
            Assert.StartsWith("/api/amazon/report/log ", record("uid-report"));
            // Dates are sent as yyyy/MM/dd HH:mm:ss, and the slashes are escaped in the JSON.
            Assert.Contains(lines, l => l.Contains("\"Message\":\"report message\"") && l.Contains("\"GeneratedReportId\":\"G1\"") && l.Contains("\"StartDateTime\":\"2026\\/01\\/01 00:00:00\""));
            Assert.StartsWith("/api/amazon/feed/exception ", record("uid-feed-ex"));
            Assert.StartsWith("/api/amazon/report/exception ", record("uid-report-ex"));
            // Both exception writers send the error code, the status code name and the metadata as
            // RequestId and Timestamp in one string.
            foreach (string uid in new[] { "uid-feed-ex", "uid-report-ex" })
            {
                Assert.Contains("\"ErrorCode\":\"RequestThrottled\"", record(uid));
                Assert.Contains("\"HttpStatusCode\":\"ServiceUnavailable\"", record(uid));
                Assert.Contains("\"Metadata\":\"RequestId: REQ1, Timestamp: 2026-12-13T00:00:00Z\"", record(uid));
            }
        }
    }
}
