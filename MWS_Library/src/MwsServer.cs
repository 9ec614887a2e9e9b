/*
 * Sends each operation as a JSON POST to a relay host and turns the reply into a JsonResult. Every
 * public operation takes the same path. It copies its arguments into a private DataContract
 * request type and serializes that to a JSON string. It builds the URL from Config.RelayMethod,
 * Config.RelayHost and a fixed /api path, and calls ToServer. It then deserializes the body into
 * JsonResult. ToServer blocks on HttpPostJson, which posts with this instance's TimeOut and
 * returns the body and status code. A body that fails to parse is shown in a message box, and the
 * operation returns null. MakeAuthKey stands apart and only hashes two ids.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.IO;
using System.Windows.Forms;
using MWS_Config;
using System.Net.Http;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Threading.Tasks;
using System.Security.Cryptography;

namespace MWS_Library
{
    /// <summary>
    /// Amazon MWS操作クラス
    /// </summary>
    public class MwsServer
    {
        /// <summary>
        /// リトライ回数。
        /// 未使用
        /// </summary>
        public int Retry { get; set; }

        /// <summary>
        /// リトライ間隔。
        /// 未使用
        /// </summary>
        public int WaitTime { get; set; }

        /// <summary>
        /// タイムアウト値
        /// </summary>
        public int TimeOut { get; set; }

        /// <summary>
        /// HttpPostJson reads TimeOut as milliseconds, so 5000 gives each request a 5 second limit.
        /// </summary>
        public MwsServer()
        {
            Retry = 10;
            WaitTime = 800;
            TimeOut = 5000;
        }

        /// <summary>
        /// TimeOut keeps the same 5000 ms as the parameterless constructor and can be changed
        /// afterwards only through the property.
        /// </summary>
        public MwsServer(int paramRetry, int paramWaitTime)
        {
            Retry = paramRetry;
            WaitTime = paramWaitTime;
            TimeOut = 5000;
        }

        /// <summary>
        /// Plain holder of an error's code, type, message, status code, XML and request id, all as
        /// strings.
        /// </summary>
        public class phpMarketplaceWebServiceException
        {
            public string ErrorCode { get; set; }
            public string ErrorType { get; set; }
            public string Message { get; set; }
            public string StatusCode { get; set; }
            public string XML { get; set; }
            public string RequestId { get; set; }

            public phpMarketplaceWebServiceException()
            {
            }
        }

        /// <summary>
        /// Reply shape shared by every operation. DataMember property names are the JSON keys,
        /// matched case-sensitively. Keys missing from the reply leave the property null.
        /// </summary>
        [DataContract]
        public class JsonResult
        {
            [DataMember]
            public string Status { get; set; }
            [DataMember]
            public string Xml { get; set; }
            [DataMember]
            public string Contents { get; set; }
        }

        /// <summary>
        /// Each private request class below mirrors one operation's arguments. With no Order set,
        /// DataContract writes members alphabetically, e.g.
        /// {"FeedSubmissionId":..,"MarketplaceId":..,"MerchantId":..,"MwsAuthToken":..,"UserId":..},
        /// and a null argument is written as JSON null.
        /// </summary>
        [DataContract]
        private class JsonGetFeedSubmissionResult
        {
            [DataMember]
            public string UserId { get; set; }

            [DataMember]
            public string MarketplaceId { get; set; }

            [DataMember]
            public string MerchantId { get; set; }

            [DataMember]
            public string MwsAuthToken { get; set; }

            [DataMember]
            public string FeedSubmissionId { get; set; }
        }

        [DataContract]
        private class JsonGetFeedSubmissionList
        {
            [DataMember]
            public string UserId { get; set; }

            [DataMember]
            public string MarketplaceId { get; set; }

            [DataMember]
            public string MerchantId { get; set; }

            [DataMember]
            public string MwsAuthToken { get; set; }
        }

        [DataContract]
        private class JsonSubmitFeedRequest
        {
            [DataMember]
            public string UserId { get; set; }

            [DataMember]
            public string MarketplaceId { get; set; }

            [DataMember]
            public string MerchantId { get; set; }

            [DataMember]
            public string FeedType { get; set; }

            [DataMember]
            public string Data { get; set; }

            [DataMember]
            public string MwsAuthToken { get; set; }
        }

        [DataContract]
        private class JsonRequestReport
        {
            [DataMember]
            public string UserId { get; set; }

            [DataMember]
            public string MarketplaceId { get; set; }

            [DataMember]
            public string MerchantId { get; set; }

            [DataMember]
            public string ReportType { get; set; }

            [DataMember]
            public string StartDate { get; set; }

            [DataMember]
            public string EndDate { get; set; }

            [DataMember]
            public string MwsAuthToken { get; set; }
        }

        [DataContract]
        private class JsonGetReportRequestList
        {
            [DataMember]
            public string UserId { get; set; }

            [DataMember]
            public string MarketplaceId { get; set; }

            [DataMember]
            public string MerchantId { get; set; }

            [DataMember]
            public string MwsAuthToken { get; set; }
        }

        [DataContract]
        private class JsonGetReport
        {
            [DataMember]
            public string UserId { get; set; }

            [DataMember]
            public string MarketplaceId { get; set; }

            [DataMember]
            public string MerchantId { get; set; }

            [DataMember]
            public string ReportId { get; set; }

            [DataMember]
            public string MwsAuthToken { get; set; }
        }

        /// <summary>
        /// Asks the relay for one feed submission's result. It returns the parsed reply, or null
        /// when the body cannot be read as JsonResult.
        /// </summary>
        public JsonResult GetFeedSubmissionResult(string UserId, string MarketplaceId, string MerchantId, string MwsAuthToken, string FeedSubmissionId)
        {
            JsonGetFeedSubmissionResult args = new JsonGetFeedSubmissionResult();
            args.UserId = UserId;
            args.MarketplaceId = MarketplaceId;
            args.MerchantId = MerchantId;
            args.MwsAuthToken = MwsAuthToken;
            args.FeedSubmissionId = FeedSubmissionId;

            string argsString;
            // The serializer leaves the stream positioned at its end. Position is reset to 0
            // before the reader reads the JSON back as text; without the reset, ReadToEnd would
            // return an empty string.
            using (MemoryStream stream1 = new MemoryStream())
            {
                using (StreamReader sr = new StreamReader(stream1))
                {
                    var serializer = new DataContractJsonSerializer(typeof(JsonGetFeedSubmissionResult));
                    serializer.WriteObject(stream1, args);
                    stream1.Position = 0;

                    argsString = sr.ReadToEnd();  // here's your data as a string
                }
            }

            // Plain concatenation with no separator added, so RelayMethod and RelayHost together
            // must supply the scheme and host, and the path follows directly.
            string url = Config.RelayMethod + Config.RelayHost + "/api/GetFeedSubmissionResult";

            // Blocks until the POST completes. A timeout or network failure is thrown from
            // ToServer here, outside the try below, so it propagates instead of becoming null.
            string reportJson = ToServer(url, argsString);

            using (MemoryStream stream1 = new MemoryStream(Encoding.UTF8.GetBytes(reportJson)))
            {
                var serializer = new DataContractJsonSerializer(typeof(JsonResult));
                // Only deserialization errors are caught. The raw body is shown to the user, and
                // control falls through to return null.
                try
                {
                    return serializer.ReadObject(stream1) as JsonResult;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(reportJson);
                }
            }

            return null;
        }

        /// <summary>
        /// Same flow as GetFeedSubmissionResult without a submission id, posted to the
        /// GetFeedSubmissionList path.
        /// </summary>
        public JsonResult GetFeedSubmissionList(string UserId, string MarketplaceId, string MerchantId, string MwsAuthToken)
        {
            JsonGetFeedSubmissionList args = new JsonGetFeedSubmissionList();
            args.UserId = UserId;
            args.MarketplaceId = MarketplaceId;
            args.MerchantId = MerchantId;
            args.MwsAuthToken = MwsAuthToken;

            string argsString;
            using (MemoryStream stream1 = new MemoryStream())
            {
                using (StreamReader sr = new StreamReader(stream1))
                {
                    var serializer = new DataContractJsonSerializer(typeof(JsonGetFeedSubmissionList));
                    serializer.WriteObject(stream1, args);
                    stream1.Position = 0;

                    argsString = sr.ReadToEnd();  // here's your data as a string
                }
            }

            string url = Config.RelayMethod + Config.RelayHost + "/api/GetFeedSubmissionList";

            string reportJson = ToServer(url, argsString);

            using (MemoryStream stream1 = new MemoryStream(Encoding.UTF8.GetBytes(reportJson)))
            {
                var serializer = new DataContractJsonSerializer(typeof(JsonResult));
                try
                {
                    return serializer.ReadObject(stream1) as JsonResult;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(reportJson);
                }
            }

            return null;
        }

        /// <summary>
        /// Uploads a feed file. The file's text is decoded, re-encoded as UTF-8, and sent
        /// Base64-encoded in Data alongside the ids and FeedType.
        /// </summary>
        public JsonResult SubmitFeedRequest(string UserId, string MarketplaceId, string MerchantId, string FeedType, string FilePath, string MwsAuthToken)
        {
            JsonSubmitFeedRequest args = new JsonSubmitFeedRequest();
            args.UserId = UserId;
            args.MarketplaceId = MarketplaceId;
            args.MerchantId = MerchantId;
            args.FeedType = FeedType;
            args.MwsAuthToken = MwsAuthToken;

            // The whole file is read into memory, and a missing file throws before any request is
            // made. The file must be Shift_JIS encoded for non-ASCII characters to decode
            // correctly.
            StreamReader fileReader = new StreamReader(FilePath, Encoding.GetEncoding("shift_jis"));
            string strBuffer = fileReader.ReadToEnd();
            fileReader.Close();
            // Example: file text "ab" becomes UTF-8 bytes 61 62, then Base64 "YWI=". Base64
            // carries the bytes intact inside the JSON string.
            args.Data = Convert.ToBase64String(Encoding.UTF8.GetBytes(strBuffer));

            string argsString;
            using (MemoryStream stream2 = new MemoryStream())
            {
                using (StreamReader sr = new StreamReader(stream2))
                {
                    var serializer = new DataContractJsonSerializer(typeof(JsonSubmitFeedRequest));
                    serializer.WriteObject(stream2, args);
                    stream2.Position = 0;

                    argsString = sr.ReadToEnd();  // here's your data as a string
                }
            }

            string url = Config.RelayMethod + Config.RelayHost + "/api/SubmitFeedRequest";

            string reportJson = ToServer(url, argsString);

            using (MemoryStream stream3 = new MemoryStream(Encoding.UTF8.GetBytes(reportJson)))
            {
                var serializer = new DataContractJsonSerializer(typeof(JsonResult));
                try
                {
                    return serializer.ReadObject(stream3) as JsonResult;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(reportJson);
                }
            }

            return null;
        }

        /// <summary>
        /// StartDate and EndDate pass through as given strings. Nothing here parses or checks their
        /// format, so the caller must supply what the relay expects.
        /// </summary>
        public JsonResult RequestReport(string UserId, string MarketplaceId, string MerchantId, string ReportType, string StartDate, string EndDate, string MwsAuthToken)
        {
            JsonRequestReport args = new JsonRequestReport();
            args.UserId = UserId;
            args.MarketplaceId = MarketplaceId;
            args.MerchantId = MerchantId;
            args.ReportType = ReportType;
            args.StartDate = StartDate;
            args.EndDate = EndDate;
            args.MwsAuthToken = MwsAuthToken;

            string argsString;
            using (MemoryStream stream1 = new MemoryStream())
            {
                using (StreamReader sr = new StreamReader(stream1))
                {
                    var serializer = new DataContractJsonSerializer(typeof(JsonRequestReport));
                    serializer.WriteObject(stream1, args);
                    stream1.Position = 0;

                    //here's your data as a string
                    argsString = sr.ReadToEnd();  
                }
            }

            string url = Config.RelayMethod + Config.RelayHost + "/api/RequestReport";

            string reportJson = ToServer(url, argsString);

            using (MemoryStream stream1 = new MemoryStream(Encoding.UTF8.GetBytes(reportJson)))
            {
                var serializer = new DataContractJsonSerializer(typeof(JsonResult));
                try
                {
                    return serializer.ReadObject(stream1) as JsonResult;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(reportJson);
                }
            }

            return null;
        }

        /// <summary>
        /// Same flow as GetFeedSubmissionList, posted to the GetReportRequestList path.
        /// </summary>
        public JsonResult GetReportRequestList(string UserId, string MarketplaceId, string MerchantId, string MwsAuthToken)
        {
            JsonGetReportRequestList args = new JsonGetReportRequestList();
            args.UserId = UserId;
            args.MarketplaceId = MarketplaceId;
            args.MerchantId = MerchantId;
            args.MwsAuthToken = MwsAuthToken;

            string argsString;
            using (MemoryStream stream1 = new MemoryStream())
            {
                using (StreamReader sr = new StreamReader(stream1))
                {
                    var serializer = new DataContractJsonSerializer(typeof(JsonGetReportRequestList));
                    serializer.WriteObject(stream1, args);
                    stream1.Position = 0;

                    // here's your data as a string
                    argsString = sr.ReadToEnd();  
                }
            }

            string url = Config.RelayMethod + Config.RelayHost + "/api/GetReportRequestList";

            string reportJson = ToServer(url, argsString);

            using (MemoryStream stream1 = new MemoryStream(Encoding.UTF8.GetBytes(reportJson)))
            {
                var serializer = new DataContractJsonSerializer(typeof(JsonResult));
                try
                {
                    return serializer.ReadObject(stream1) as JsonResult;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(reportJson);
                }
            }

            return null;
        }

        /// <summary>
        /// Fetches one report by ReportId. The reply is parsed into JsonResult the same way as
        /// every other operation.
        /// </summary>
        public JsonResult GetReport(string UserId, string MarketplaceId, string MerchantId, string ReportId, string MwsAuthToken)
        {
            JsonGetReport args = new JsonGetReport();
            args.UserId = UserId;
            args.MarketplaceId = MarketplaceId;
            args.MerchantId = MerchantId;
            args.ReportId = ReportId;
            args.MwsAuthToken = MwsAuthToken;

            string argsString;
            using (MemoryStream stream1 = new MemoryStream())
            {
                using (StreamReader sr = new StreamReader(stream1))
                {
                    var serializer = new DataContractJsonSerializer(typeof(JsonGetReport));
                    serializer.WriteObject(stream1, args);
                    stream1.Position = 0;

                    // here's your data as a string
                    argsString = sr.ReadToEnd();  
                }
            }

            string url = Config.RelayMethod + Config.RelayHost + "/api/GetReport";

            string reportJson = ToServer(url, argsString);

            using (MemoryStream stream1 = new MemoryStream(Encoding.UTF8.GetBytes(reportJson)))
            {
                var serializer = new DataContractJsonSerializer(typeof(JsonResult));
                try
                {
                    return serializer.ReadObject(stream1) as JsonResult;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(reportJson);
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a key from the two ids: SHA-256 over the UTF-8 bytes of
        /// "MarketplaceId:MerchantId", written as uppercase hex. The 32-byte hash always yields 64
        /// characters, and the same pair always yields the same key.
        /// </summary>
        public string MakeAuthKey(string MarketplaceId, string MerchantId)
        {
            byte[] hashValue;
            byte[] message = Encoding.UTF8.GetBytes(MarketplaceId + ":" + MerchantId);

            //SHA256CryptoServiceProviderクラスを生成してComputeHashメソッドを呼び出し
            SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider();
            hashValue = sha256.ComputeHash(message);

            //ハッシュ値をstringに変換
            StringBuilder strBuilder = new StringBuilder();
            // X2 pads each byte to two uppercase hex digits, e.g. 10 becomes 0A and 255 becomes
            // FF, which keeps the length fixed at twice the byte count.
            for (int i = 0; i < hashValue.Length; i++)
            {
                strBuilder.AppendFormat("{0:X2}", hashValue[i]);
            }

            return strBuilder.ToString();
        }

        /// <summary>
        /// Accepts a server certificate only when no policy error was reported. A name mismatch, an
        /// untrusted chain or a missing certificate each make the connection fail.
        /// </summary>
        private static bool OnRemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        //  HTTP Common Method
        public async Task<HttpResponseModel> HttpPostJson(string url, string data)
        {
            // A new HttpClient is created and disposed on every call, so no connection state
            // carries over between requests.
            using (HttpClient client = new HttpClient())
            {
                // ServicePointManager settings are process-wide, so these assignments, repeated on
                // each call, also govern any other HTTP traffic in the process. Only TLS 1.1 and
                // 1.2 are offered, and certificate checks go through the callback above.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                //  証明書の検証を行う
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(OnRemoteCertificateValidationCallback);

                HttpResponseModel response = new HttpResponseModel();
                //  タイムアウトしてもリトライしない
                client.Timeout = TimeSpan.FromMilliseconds(this.TimeOut);

                StringContent data1 = new StringContent(data, Encoding.UTF8, "application/json");
                // The status code is recorded but not checked. An error status with a body still
                // returns normally, and callers parse that body.
                HttpResponseMessage result = await client.PostAsync(url, data1);
                response.StatusCode = result.StatusCode;
                response.Response = (await result.Content.ReadAsStringAsync());

                return response;
            }
        }

        //  タイムアウトを設けて同期的にリクエストを送信する
        public string ToServer(string url, string data)
        {
            // Task.Run moves the async call onto the thread pool, so waiting on Result does not
            // deadlock against a Windows Forms UI context. The caller still blocks until
            // completion, and failures arrive wrapped in an AggregateException.
            HttpResponseModel response = Task.Run(() =>
            {
                return HttpPostJson(url, data);
            }).Result;

            // Only the body is returned and StatusCode is dropped, so callers can tell an error
            // reply from a success only by its content.
            return response.Response;
        }

        public class HttpResponseModel
        {
            public HttpStatusCode StatusCode { get; set; }
            public string Response { get; set; }
        }
    }
}
