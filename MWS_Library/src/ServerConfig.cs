/*
 * Wraps a JSON-over-HTTP web service: each public method builds a request body, posts it with
 * retries, and turns the reply text into a result object. Every call takes the same path. The URL
 * is Config.ServiceMethod plus Config.ServiceHost plus a fixed route, and MakeAuthKey turns the
 * marketplace and merchant IDs into the authorization header value. ToApi repeats HttpPostJson
 * until it gets an OK status or has used Retry attempts, and a DataContractJsonSerializer reads
 * the returned text. Retry, WaitTime and TimeOut are the only instance state, and every call reads
 * them.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using MWS_Config;

namespace MWS_Library
{
    public class ServerConfig
    {
        #region メンバ

        /// <summary>
        /// リトライ回数
        /// </summary>
        public int Retry { get; set; }

        /// <summary>
        /// 待ち時間
        /// </summary>
        public int WaitTime { get; set; }

        /// <summary>
        /// タイムアウト
        /// </summary>
        public int TimeOut { get; set; }

        /// <summary>
        /// The defaults give 10 attempts, 800 ms pauses and a 5000 ms per-request timeout. If every
        /// attempt times out, ToApi blocks about 10 × 5000 + 9 × 800 = 57,200 ms before the last
        /// attempt's exception reaches the caller, because no pause follows a final attempt that
        /// throws.
        /// </summary>
        public ServerConfig()
        {
            Retry = 10;
            WaitTime = 800;
            TimeOut = 5000;
        }

        /// <summary>
        /// Only the retry count and the pause can be set here; TimeOut stays at 5000 ms. A
        /// paramRetry of 0 or less makes ToApi skip its loop and return null, which every method
        /// here passes to Encoding.UTF8.GetBytes, and that throws ArgumentNullException.
        /// </summary>
        public ServerConfig( int paramRetry, int paramWaitTime )
        {
            Retry = paramRetry;
            WaitTime = paramWaitTime;
            TimeOut = 5000;
        }

        /// <summary>
        /// 自動処理の設定を取得する
        /// </summary>
        /// <param name="UserId">ユーザーID</param>
        /// <param name="MarketplaceId">アマゾンID</param>
        /// <param name="MerchantId">アマゾンID</param>
        /// <param name="ReportType">帳票タイプ</param>
        /// <returns>AmazonAutoResult</returns>
        public AmazonAutoResult GetAutoConfig(string UserId, string MarketplaceId, string MerchantId, string ReportType)
        {
            // GetAutoConfig, SetAutoConfig and RemoveAutoConfig post to this same route; only the
            // Type value in the body (GET, SET or DEL) tells the server which action to take.
            string url = Config.ServiceMethod + Config.ServiceHost + "/api/amazon/report/type/auto";
            // The key depends only on MarketplaceId and MerchantId, so UserId travels in the body
            // and not in the header.
            string auth_key = MakeAuthKey(MarketplaceId, MerchantId);

            JsonGetAutoConfig data = new JsonGetAutoConfig();
            data.UserId = UserId;
            data.Type = "GET";
            data.ReportType = ReportType;

            string message;
            // The StreamReader wraps the same MemoryStream the serializer writes to and reads it
            // with its default UTF-8 encoding, which matches the serializer's output; both are
            // disposed when the block ends.
            using (var stream = new MemoryStream())
            using (var sr = new StreamReader(stream))
            {
                // Initializamos el objeto datacontractjsonserializer...
                DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(JsonGetAutoConfig));

                // Lo serializamos en la secuencia...
                json.WriteObject(stream, data);

                // Reseteamos la posición de secuencia para la altura a partir de su inicio...
                stream.Position = 0;

                // Y leer desde el comienzo de la secuencia...
                message = sr.ReadToEnd();
            }

            // ToApi returns the body of the last attempt whatever its status, so an error body can
            // arrive here and fail the parse below.
            string res = ToApi(url, auth_key, message);

            // The reply is turned back into UTF-8 bytes because ReadObject needs a stream; if
            // ToApi returned null, this line throws before the try block is reached.
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(res)))
            {
                DataContractJsonSerializer dcj = new DataContractJsonSerializer(typeof(AmazonAutoResult));
                try
                {
                    return (AmazonAutoResult)dcj.ReadObject(ms);
                }
                catch ( Exception )
                {
                    // Any parse failure shows the raw reply in a modal message box, which halts
                    // the calling thread until it is dismissed, and the method then returns null;
                    // callers must handle null as well as an AggregateException from ToApi.
                    MessageBox.Show(res);
                }

                return null;
            }
        }

        /// <summary>
        /// 帳票タイプ情報を取得する
        /// </summary>
        /// <param name="UserId">ユーザーID</param>
        /// <param name="MarketplaceId">アマゾンID</param>
        /// <param name="MerchantId">アマゾンID</param>
        /// <param name="value">帳票タイプ</param>
        /// <returns>AmazonGetReport</returns>
        public AmazonGetReport GetReportType(string UserId, string MarketplaceId, string MerchantId, string value)
        {
            // Unlike the auto-config calls, this route takes no Type field; the body carries only
            // UserId and the report type string in a member named value.
            string url = Config.ServiceMethod + Config.ServiceHost + "/api/amazon/report/type/name";
            string auth_key = MakeAuthKey(MarketplaceId, MerchantId);

            JsonGetReportType data = new JsonGetReportType();
            data.UserId = UserId;
            data.value = value;

            string message;
            using (var stream = new MemoryStream())
            using (var sr = new StreamReader(stream))
            {
                // Initializamos el objeto datacontractjsonserializer...
                DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(JsonGetReportType));

                // Lo serializamos en la secuencia...
                json.WriteObject(stream, data);

                // Reseteamos la posición de secuencia para la altura a partir de su inicio...
                stream.Position = 0;

                // Y leer desde el comienzo de la secuencia...
                message = sr.ReadToEnd();
            }

            // Errors are handled as in GetAutoConfig: an unparsable reply is shown in a message
            // box and null is returned.
            string res = ToApi(url, auth_key, message);

            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(res)))
            {
                DataContractJsonSerializer dcj = new DataContractJsonSerializer(typeof(AmazonGetReport));
                try
                {
                    return (AmazonGetReport)dcj.ReadObject(ms);
                }
                catch (Exception)
                {
                    MessageBox.Show(res);
                }

                return null;
            }
        }

        /// <summary>
        /// 自動処理の設定を更新する
        /// </summary>
        /// <param name="UserId">ユーザーID</param>
        /// <param name="MarketplaceId">アマゾンID</param>
        /// <param name="MerchantId">アマゾンID</param>
        /// <param name="ReportType">帳票タイプ</param>
        /// <returns>AmazonAutoResult</returns>
        public AmazonAutoResult SetAutoConfig(string UserId, string MarketplaceId, string MerchantId, string ReportType, int Interval)
        {
            // Same route as GetAutoConfig; the Type SET and the extra interval member distinguish
            // this request.
            string url = Config.ServiceMethod + Config.ServiceHost + "/api/amazon/report/type/auto";
            string auth_key = MakeAuthKey(MarketplaceId, MerchantId);

            JsonSetAutoConfig data = new JsonSetAutoConfig();
            data.UserId = UserId;
            data.Type = "SET";
            data.ReportType = ReportType;
            // The JSON key is the lowercase interval because a DataMember without a Name uses the
            // property name exactly; the value is sent as a JSON number.
            data.interval = Interval;

            string message;
            using (var stream = new MemoryStream())
            using (var sr = new StreamReader(stream))
            {
                // Initializamos el objeto datacontractjsonserializer...
                DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(JsonSetAutoConfig));

                // Lo serializamos en la secuencia...
                json.WriteObject(stream, data);

                // Reseteamos la posición de secuencia para la altura a partir de su inicio...
                stream.Position = 0;

                // Y leer desde el comienzo de la secuencia...
                message = sr.ReadToEnd();
            }

            // Reply handling matches GetAutoConfig, including the message box and the null on a
            // parse failure.
            string res = ToApi(url, auth_key, message);
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(res)))
            {
                DataContractJsonSerializer dcj = new DataContractJsonSerializer(typeof(AmazonAutoResult));

                try
                {
                    return (AmazonAutoResult)dcj.ReadObject(ms);
                }
                catch ( Exception )
                {
                    MessageBox.Show(res);
                }

                return null;
            }
        }

        /// <summary>
        /// Request bodies for the auto-config calls. A DataMember without a Name makes each
        /// property name the JSON key, so renaming a property changes what the server receives.
        /// </summary>
        [DataContract]
        class JsonGetAutoConfig
        {
            [DataMember]
            public string UserId { get; set; }
            [DataMember]
            public string Type { get; set; }
            [DataMember]
            public string ReportType { get; set; }
        }

        [DataContract]
        class JsonSetAutoConfig
        {
            [DataMember]
            public string UserId { get; set; }
            [DataMember]
            public string Type { get; set; }
            [DataMember]
            public string ReportType { get; set; }
            [DataMember]
            public int interval { get; set; }
        }

        /// <summary>
        /// It has the same members as JsonGetAutoConfig, so both produce the same JSON shape and
        /// only the Type value differs.
        /// </summary>
        [DataContract]
        class JsonRemoveAutoConfig
        {
            [DataMember]
            public string UserId { get; set; }
            [DataMember]
            public string Type { get; set; }
            [DataMember]
            public string ReportType { get; set; }
        }

        /// <summary>
        /// The member named value becomes the JSON key value.
        /// </summary>
        [DataContract]
        class JsonGetReportType
        {
            [DataMember]
            public string UserId { get; set; }
            [DataMember]
            public string value { get; set; }
        }

        /// <summary>
        /// 自動処理の設定を破棄する
        /// </summary>
        /// <param name="UserId">ユーザーID</param>
        /// <param name="MarketplaceId">アマゾンID</param>
        /// <param name="MerchantId">アマゾンID</param>
        /// <param name="ReportType">帳票タイプ</param>
        /// <returns>AmazonAutoResult</returns>
        public AmazonAutoResult RemoveAutoConfig(string UserId, string MarketplaceId, string MerchantId, string ReportType)
        {
            // The DEL request reuses the auto route; the returned AmazonAutoResult is parsed the
            // same way as for GET and SET.
            string url = Config.ServiceMethod + Config.ServiceHost + "/api/amazon/report/type/auto";
            string auth_key = MakeAuthKey(MarketplaceId, MerchantId);

            JsonRemoveAutoConfig data = new JsonRemoveAutoConfig();
            data.UserId = UserId;
            data.Type = "DEL";
            data.ReportType = ReportType;

            string message;
            using (var stream = new MemoryStream())
            using (var sr = new StreamReader(stream))
            {
                // Initializamos el objeto datacontractjsonserializer...
                DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(JsonRemoveAutoConfig));

                // Lo serializamos en la secuencia...
                json.WriteObject(stream, data);

                // Reseteamos la posición de secuencia para la altura a partir de su inicio...
                stream.Position = 0;

                // Y leer desde el comienzo de la secuencia...
                message = sr.ReadToEnd();
            }

            string res = ToApi(url, auth_key, message);
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(res)))
            {
                DataContractJsonSerializer dcj = new DataContractJsonSerializer(typeof(AmazonAutoResult));

                try
                {
                    return (AmazonAutoResult)dcj.ReadObject(ms);
                }
                catch ( Exception )
                {
                    MessageBox.Show(res);
                }

                return null;
            }
        }
        #endregion

        /// <summary>
        /// 状態取得
        /// </summary>
        /// <param name="RequestUid">リクエストUID</param>
        /// <param name="UserId">ユーザーID</param>
        /// <param name="MarketplaceId">アマゾンID</param>
        /// <param name="MerchantId">アマゾンID</param>
        /// <param name="ApiSection">APIセクション</param>
        /// <returns>AmazonControllerResult</returns>
        public AmazonControllerResult GetWaitTime(string RequestUid, string UserId, string MarketplaceId, string MerchantId, string ApiSection)
        {
            // Posts RequestUid, UserId and ApiSection to the controller route and returns the
            // reply as an AmazonControllerResult. The only waiting done here is the HTTP round
            // trips and the pauses inside ToApi.
            string url = Config.ServiceMethod + Config.ServiceHost + "/api/amazon/controller";
            string auth_key = MakeAuthKey(MarketplaceId, MerchantId);

            JsonGetWaitTime data = new JsonGetWaitTime();
            data.RequestUid = RequestUid;
            data.UserId = UserId;
            data.ApiSection = ApiSection;

            string message;
            using (var stream = new MemoryStream())
            using (var sr = new StreamReader(stream))
            {
                // Initializamos el objeto datacontractjsonserializer...
                DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(JsonGetWaitTime));

                // Lo serializamos en la secuencia...
                json.WriteObject(stream, data);

                // Reseteamos la posición de secuencia para la altura a partir de su inicio...
                stream.Position = 0;

                // Y leer desde el comienzo de la secuencia...
                message = sr.ReadToEnd();
            }
            string res = ToApi(url, auth_key, message);
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(res)))
            {
                DataContractJsonSerializer dcj = new DataContractJsonSerializer(typeof(AmazonControllerResult));
                try
                {
                    return (AmazonControllerResult)dcj.ReadObject(ms);
                }
                catch ( Exception )
                {
                    // As in the other calls, a reply that does not fit AmazonControllerResult is
                    // shown to the user and null is returned.
                    MessageBox.Show(res);
                }

                return null;
            }
        }

        /// <summary>
        /// 帳票の設定情報を取得する
        /// </summary>
        /// <param name="UserId">ユーザーID</param>
        /// <param name="MarketplaceId">マーケットプレイスID</param>
        /// <param name="MerchantId">マーチャントID</param>
        /// <param name="ReportType">帳票タイプ</param>
        /// <returns></returns>
        public ReportSetting GetReportSetting(string UserId, string MarketplaceId, string MerchantId, string ReportType)
        {
            // Same route as UpdateReportSetting; the Type value GET or UPDATE in the body selects
            // the action.
            string url = Config.ServiceMethod + Config.ServiceHost + "/api/amazon/report/type/controller";
            string auth_key = MakeAuthKey(MarketplaceId, MerchantId);

            // Precondition: UserId and ReportType must contain no double quote, backslash or
            // control character, because they are placed between quotes without JSON escaping.
            string sendString = "{ \"Type\" : \"GET\", \"UserId\" : \"" + UserId + "\", \"ReportType\" : \"" + ReportType + "\" }";

            string line = ToApi(url, auth_key, sendString);
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(line));
            DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(typeof(ReportSetting));
            // There is no try/catch here, so a reply that does not fit ReportSetting throws a
            // SerializationException to the caller instead of showing a message box.
            return (ReportSetting)jsonSerializer.ReadObject(memoryStream);
        }

        /// <summary>
        /// 在庫君の送信先アドレスを更新する
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="MarketplaceId"></param>
        /// <param name="MerchantId"></param>
        /// <param name="ZaikokunMail"></param>
        /// <returns></returns>
        public string UpdateZaikokunMail( string UserId, string MarketplaceId, string MerchantId, string ZaikokunMail)
        {
            // GET and UPDATE for the address share this route; UPDATE sends the new address in
            // ZaikokunMail.
            string url = Config.ServiceMethod + Config.ServiceHost + "/api/amazon/zaikokun/controller";
            string auth_key = MakeAuthKey(MarketplaceId, MerchantId);

            // JsonConvert.ToString wraps each value in quotes and escapes it, so an input of a"b
            // is written as "a\"b" and the body stays valid JSON.
            string sendString = "{ \"UserId\" : " + JsonConvert.ToString( UserId ) + ", \"Type\" : \"UPDATE\", \"ZaikokunMail\" : " + JsonConvert.ToString( ZaikokunMail ) + " }";

            string line = ToApi( url, auth_key, sendString );
            MemoryStream memoryStream = new MemoryStream( Encoding.UTF8.GetBytes( line ) );
            DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer( typeof( ZaikokunMailResult ) );
            // ZaikokunMailResult has no DataContract attribute, so the serializer maps its public
            // read/write properties by name; the reply must use the keys Status and ZaikokunMail.
            ZaikokunMailResult zaikokun = (ZaikokunMailResult)jsonSerializer.ReadObject( memoryStream );

            // Status is compared case-sensitively with OK. Any other value, including a missing
            // one, returns an empty string, so an empty result can mean either failure or an empty
            // stored address.
            if ( zaikokun.Status == "OK" )
            {
                return zaikokun.ZaikokunMail;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 在庫君の送信先アドレスを取得する
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="MarketplaceId"></param>
        /// <param name="MerchantId"></param>
        /// <returns></returns>
        public string GetZaikokunMail( string UserId, string MarketplaceId, string MerchantId )
        {
            string url = Config.ServiceMethod + Config.ServiceHost + "/api/amazon/zaikokun/controller";
            string auth_key = MakeAuthKey( MarketplaceId, MerchantId );

            // UserId is inserted unescaped, with the same precondition as in GetReportSetting.
            string sendString = "{ \"UserId\" : \"" + UserId + "\", \"Type\" : \"GET\" }";

            string line = ToApi( url, auth_key, sendString );
            MemoryStream memoryStream = new MemoryStream( Encoding.UTF8.GetBytes( line ) );
            DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer( typeof( ZaikokunMailResult ) );
            ZaikokunMailResult zaikokun = (ZaikokunMailResult)jsonSerializer.ReadObject( memoryStream );

            if ( zaikokun.Status == "OK" )
            {
                return zaikokun.ZaikokunMail;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Reply shape shared by GetZaikokunMail and UpdateZaikokunMail.
        /// </summary>
        public class ZaikokunMailResult
        {
            public string Status { get; set; }
            public string ZaikokunMail { get; set; }
        }

        /// <summary>
        /// ユーザーの帳票条件情報の登録状況を取得する
        /// </summary>
        /// <param name="UserId">ユーザーID</param>
        /// <param name="MarketplaceId">マーケットプレイスID</param>
        /// <param name="MerchantId">マーチャントID</param>
        /// <returns></returns>
        public ReportNames GetUserReportAuth(string UserId, string MarketplaceId, string MerchantId)
        {
            // The body is only UserId; GetUserFeedAuth sends the same body to the feed route and
            // reads a FeedNames result.
            string url = Config.ServiceMethod + Config.ServiceHost + "/api/amazon/report/type/user";
            string auth_key = MakeAuthKey(MarketplaceId, MerchantId);

            string sendString = "{ \"UserId\" : \"" + UserId + "\" }";

            string line = ToApi(url, auth_key, sendString);
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(line));
            DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(typeof(ReportNames));
            // A reply that does not fit ReportNames throws to the caller.
            return (ReportNames)jsonSerializer.ReadObject(memoryStream);
        }

        /// <summary>
        /// ユーザーのフィード条件情報の登録状況を取得する
        /// </summary>
        /// <param name="UserId">ユーザーID</param>
        /// <param name="MarketplaceId">マーケットプレイスID</param>
        /// <param name="MerchantId">マーチャントID</param>
        /// <returns></returns>
        public FeedNames GetUserFeedAuth(string UserId, string MarketplaceId, string MerchantId)
        {
            string url = Config.ServiceMethod + Config.ServiceHost + "/api/amazon/feed/type/user";
            string auth_key = MakeAuthKey(MarketplaceId, MerchantId);

            string sendString = "{ \"UserId\" : \"" + UserId + "\" }";

            string line = ToApi(url, auth_key, sendString);
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(line));
            DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(typeof(FeedNames));
            return (FeedNames)jsonSerializer.ReadObject(memoryStream);
        }

        /// <summary>
        /// 帳票の設定情報を更新する
        /// </summary>
        /// <param name="UserId">ユーザーID</param>
        /// <param name="MarketplaceId">マーケットプレイスID</param>
        /// <param name="MerchantId">マーチャントID</param>
        /// <param name="ReportType">帳票タイプ</param>
        /// <param name="LastDateTime">最終取得日時</param>
        /// <param name="StartDateTime">取得開始日時</param>
        public ReportSetting UpdateReportSetting(string UserId, string MarketplaceId, string MerchantId, string ReportType, DateTime LastDateTime, DateTime StartDateTime)
        {
            // Same route as GetReportSetting, with Type UPDATE and the two timestamps.
            string url = Config.ServiceMethod + Config.ServiceHost + "/api/amazon/report/type/controller";
            string auth_key = MakeAuthKey(MarketplaceId, MerchantId);

            // Both timestamps use the yyyy/MM/dd HH:mm:ss pattern with InvariantCulture, so the /
            // separator stays a slash whatever the machine's culture. Each DateTime is written as
            // it is, with no time-zone conversion or offset.
            string sendString = "{ \"Type\" : \"UPDATE\", \"UserId\" : \"" + UserId + "\", \"ReportType\" : \"" + ReportType + "\", \"LastDateTime\" : \"" + LastDateTime.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "\", \"StartDateTime\" : \"" + StartDateTime.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "\" }";

            string line = ToApi(url, auth_key, sendString);
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(line));
            DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(typeof(ReportSetting));
            return (ReportSetting)jsonSerializer.ReadObject(memoryStream);
        }

        /// <summary>
        /// ユーザー宛のメイル設定を取得する
        /// </summary>
        /// <param name="UserId">ユーザーID</param>
        /// <param name="MarketplaceId">マーケットプレイスID</param>
        /// <param name="MerchantId">マーチャントID</param>
        /// <returns></returns>
        public AmazonUserMailResult GetUserMailConfig( string UserId, string MarketplaceId, string MerchantId )
        {
            // Both mail methods send a Type-tagged body to UserMailConfigController. This one
            // inserts UserId unescaped, while UpdateUserMailConfig escapes its values with
            // JsonConvert.ToString.
            string sendString = "{\"Type\" : \"GET\", \"UserId\" : \"" + UserId + "\" }";
            return UserMailConfigController( MarketplaceId, MerchantId, sendString );
        }

        /// <summary>
        /// ユーザー宛のメイル設定を更新する
        /// </summary>
        /// <param name="UserId">ユーザーID</param>
        /// <param name="MarketplaceId">マーケットプレイスID</param>
        /// <param name="MerchantId">マーチャントID</param>
        /// <param name="mail">連絡先メイルアドレス</param>
        /// <returns></returns>
        public AmazonUserMailResult UpdateUserMailConfig( string UserId, string MarketplaceId, string MerchantId, string mail )
        {
            string sendString = "{ \"Type\" : \"UPDATE\", \"UserId\" : " + JsonConvert.ToString( UserId ) + ", \"Mail\" : " + JsonConvert.ToString( mail ) + " }";
            return UserMailConfigController( MarketplaceId, MerchantId, sendString );
        }

        /// <summary>
        /// ユーザー宛のメールの設定をする
        /// </summary>
        /// <param name="MarketplaceId">マーケットプレイスID</param>
        /// <param name="MerchantId">マーチャントID</param>
        /// <param name="data">更新用データ</param>
        /// <returns></returns>
        private AmazonUserMailResult UserMailConfigController( string MarketplaceId, string MerchantId, string data )
        {
            // Shared sender for the mail GET and UPDATE bodies: the caller's prebuilt JSON is
            // posted unchanged and the reply is read as AmazonUserMailResult.
            string url = Config.ServiceMethod + Config.ServiceHost + "/api/amazon/user/mail/controller";
            string auth_key = MakeAuthKey( MarketplaceId, MerchantId );

            string line = ToApi( url, auth_key, data );
            MemoryStream memoryStream = new MemoryStream( Encoding.UTF8.GetBytes( line ) );
            DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer( typeof( AmazonUserMailResult ) );
            return (AmazonUserMailResult)jsonSerializer.ReadObject( memoryStream );
        }

        /// <summary>
        /// Amazonユーザ設定情報を取得する
        /// </summary>
        /// <param name="UserId">ユーザーID</param>
        /// <param name="MarketplaceId">マーケットプレイスID</param>
        /// <param name="MerchantId">マーチャントID</param>
        /// <returns></returns>
        public AmazonUserResult GetAmazonUserInfo(string UserId, string MarketplaceId, string MerchantId )
        {
            string url = Config.ServiceMethod + Config.ServiceHost + "/api/amazon/user/controller";
            string auth_key = MakeAuthKey( MarketplaceId, MerchantId );

            // Only UserId is sent; the route is what distinguishes this query from
            // GetAmazonAutoSetting, which sends the same body.
            string sendString = "{ \"UserId\" : \"" + UserId + "\" }";

            string line = ToApi(url, auth_key, sendString);
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(line));
            DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(typeof(AmazonUserResult));
            return (AmazonUserResult)jsonSerializer.ReadObject(memoryStream);
        }

        /// <summary>
        /// Amazon - 自動設定情報を取得する
        /// </summary>
        /// <param name="UserId">ユーザーID</param>
        /// <param name="MarketplaceId">マーケットプレイスID</param>
        /// <param name="MerchantId">マーチャントID</param>
        public AmazonAutoSettingResult GetAmazonAutoSetting( string UserId, string MarketplaceId, string MerchantId )
        {
            string url = Config.ServiceMethod + Config.ServiceHost + "/api/amazon/report/auto/setting";
            string auth_key = MakeAuthKey( MarketplaceId, MerchantId );

            string sendString = "{ \"UserId\" : \"" + UserId + "\" }";

            string line = ToApi(url, auth_key, sendString);
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(line));
            // UseSimpleDictionaryFormat lets dictionary members of the result be read from plain
            // JSON objects such as {"key": value}, instead of the default array of Key and Value
            // entries.
            DataContractJsonSerializerSettings setting = new DataContractJsonSerializerSettings() { UseSimpleDictionaryFormat = true };
            DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(typeof(AmazonAutoSettingResult), setting);
            return (AmazonAutoSettingResult)jsonSerializer.ReadObject(memoryStream);
        }

        /// <summary>
        /// 自動処理に必要な情報をリセットする
        /// </summary>
        /// <param name="UserId">ユーザーID</param>
        /// <param name="MarketplaceId">マーケットプレイスID</param>
        /// <param name="MerchantId">マーチャントID</param>
        /// <param name="ReportType">帳票タイプ</param>
        /// <param name="StartDateTime">取得開始日時</param>
        public bool ResetAmazonStoreDatetimeInfo(string UserId, string MarketplaceId, string MerchantId, string ReportType, DateTime StartDateTime)
        {
            // Unlike the other calls, this one also sends MarketplaceId and MerchantId in the
            // body, in addition to using them for the key.
            string url = Config.ServiceMethod + Config.ServiceHost + "/api/amazon/report/auto/datetime/setting";
            string auth_key = MakeAuthKey( MarketplaceId, MerchantId );

            var result = new UpdateAmazonStoreDatetimeInfo();
            result.UserId = UserId;
            result.MarketplaceId = MarketplaceId;
            result.MerchantId = MerchantId;
            result.ReportType = ReportType;
            result.StartDateTime = StartDateTime;

            // Newtonsoft honors the DataContract attributes, so the five DataMember fields become
            // the keys. IsoDateTimeConverter writes StartDateTime as an ISO 8601 string with a T
            // between date and time, unlike the slash format in UpdateReportSetting.
            string sendString = JsonConvert.SerializeObject( result, new Newtonsoft.Json.Converters.IsoDateTimeConverter() );

            string line = ToApi(url, auth_key, sendString);
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(line));
            DataContractJsonSerializerSettings setting = new DataContractJsonSerializerSettings() { UseSimpleDictionaryFormat = true };
            DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(typeof(bool), setting);
            // The reply must be a bare JSON true or false; any other body throws a
            // SerializationException to the caller.
            return (bool)jsonSerializer.ReadObject(memoryStream);
        }

        /// <summary>
        /// Request body for ResetAmazonStoreDatetimeInfo; the data is carried in public fields, not
        /// properties.
        /// </summary>
        [DataContract]
        public class UpdateAmazonStoreDatetimeInfo
        {
            [DataMember]
            public string UserId;
            [DataMember]
            public string MarketplaceId;
            [DataMember]
            public string MerchantId;
            [DataMember]
            public string ReportType;
            [DataMember]
            public DateTime StartDateTime;
        }

        [DataContract]
        public class UpdateAmazonStoreDatetimeInfoResult
        {
            [DataMember]
            public bool success;
        }

        /// <summary>
        /// Hashes the text MarketplaceId:MerchantId as UTF-8 with SHA-256 and returns 64 uppercase
        /// hex characters for the authorization header. Equal ID pairs always give equal keys, and
        /// a null ID is concatenated as empty text.
        /// </summary>
        public string MakeAuthKey(string MarketplaceId, string MerchantId)
        {
            // アルゴリズムはSHA-256
            using (var hash = new SHA256CryptoServiceProvider())
            {
                // The colon keeps pairs such as (AB, C) and (A, BC) from hashing the same text,
                // since they become AB:C and A:BC.
                string strSource = MarketplaceId + ":" + MerchantId;

                byte[] bsrc = System.Text.Encoding.UTF8.GetBytes(strSource);

                byte[] target = hash.ComputeHash(bsrc);


                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < target.Length; i++)
                {
                    // X2 writes each byte as two uppercase hex digits with a leading zero, so 10
                    // becomes 0A and 255 becomes FF; 32 hash bytes always give 64 characters.
                    sb.AppendFormat("{0:X2}", target[i]);
                }

                return sb.ToString();
            }
        } 

        /// <summary>
        /// TLSの通信を可能にするために、事前処理としておこなう
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="sslPolicyErrors"></param>
        /// <returns></returns>
        private static bool OnRemoteCertificateValidationCallback(
                                Object sender,
                                System.Security.Cryptography.X509Certificates.X509Certificate certificate,
                                System.Security.Cryptography.X509Certificates.X509Chain chain,
                                System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Accepts a certificate only when the platform's own checks reported no error. A name
            // mismatch, an untrusted chain or a missing certificate makes the TLS handshake fail,
            // and PostAsync throws.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// HTTPリクエストを送信する
        /// </summary>
        /// <param name="url"></param>
        /// <param name="auth_key"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task<HttpResponseModel> HttpPostJson( string url, string auth_key, string data )
        {
            // A new HttpClient is created and disposed on each call, so no headers or timeout
            // carry over between requests.
            using (var client = new HttpClient())
            {
                // ServicePointManager settings are process-wide. Each call resets the allowed
                // protocols to TLS 1.1 and 1.2, and replaces the certificate callback, for the
                // whole process; both must be set before PostAsync opens the connection.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                System.Net.ServicePointManager.ServerCertificateValidationCallback
                                       = new RemoteCertificateValidationCallback(OnRemoteCertificateValidationCallback);

                var response = new HttpResponseModel();
                // When a request takes longer than TimeOut milliseconds it is cancelled and
                // PostAsync throws TaskCanceledException, which ToApi sees wrapped in an
                // AggregateException.
                client.Timeout = TimeSpan.FromMilliseconds( TimeOut );
                // The hex key from MakeAuthKey is sent as the whole authorization header value,
                // with no scheme prefix.
                client.DefaultRequestHeaders.Add( "authorization", auth_key );

                // HttpContentクラスを派生したStringContentにする
                var request = new StringContent( data, Encoding.UTF8, "application/json" );

                // POST送信する.
                var result = await client.PostAsync( url, request );

                // A non-success status does not throw here; the status and body are returned so
                // that ToApi can decide whether to retry.
                response.StatusCode = result.StatusCode;
                response.Response = await result.Content.ReadAsStringAsync();
                return response;
            }
        }

        /// <summary>
        /// クラウド処理のWebAPIにPOSTデータを送信する 
        /// </summary>
        /// <param name="url">クラウド処理の URL</param>
        /// <param name="data">POSTデータ</param>
        /// <returns>レスポンスデータ</returns>
        public string ToApi( string url, string auth_key, string data )
        {
            // Starts with StatusCode 0 and a null Response. When an attempt throws and is
            // swallowed, the previous non-OK result stays in place, so the loop pauses and tries
            // again.
            var task = new HttpResponseModel();

            // リトライ処理をおこなう
            for ( int i = 0; i < Retry; ++i )
            {
                // A connection error or timeout is retried like an error status; the last
                // attempt's exception still reaches the caller.
                try
                {
                    // Running HttpPostJson on the thread pool and blocking on Result keeps its
                    // awaits off the caller's synchronization context. A call from the WinForms UI
                    // thread therefore blocks that thread but does not deadlock.
                    task = Task.Run( () =>
                    {
                        return HttpPostJson( url, auth_key, data );
                    } ).Result;
                }
                catch ( AggregateException ) when ( i + 1 < Retry )
                {
                }

                // エラー発生してなかったら処理終了させる
                if ( task.StatusCode == HttpStatusCode.OK )
                {
                    // Only 200 OK ends the loop; other 2xx codes such as 201 or 204 are retried
                    // like errors.
                    break;
                }
                // The pause also follows the final failed attempt. With Retry 3 and replies 500,
                // 500, 200 there are two pauses; three 500 replies give three pauses, 2400 ms at
                // the default 800, before the last 500 body is returned.
                Thread.Sleep( WaitTime );
            }

            // Only the body text is returned and the status code is dropped, so callers must tell
            // success from failure by parsing the text.
            return task.Response;

        }

        /// <summary>
        /// Carries one reply from HttpPostJson to ToApi.
        /// </summary>
        public class HttpResponseModel
        {
            public HttpStatusCode StatusCode { get; set; }
            public string Response { get; set; }
        }

        /// <summary>
        /// Request body for GetWaitTime; the property names are the JSON keys.
        /// </summary>
        [DataContract]
        class JsonGetWaitTime
        {
            [DataMember]
            public string RequestUid { get; set; }
            [DataMember]
            public string UserId { get; set; }
            [DataMember]
            public string ApiSection { get; set; }
        }
    }
}
