/*
 * Sends log and error entries for one feed context to a web API as JSON. The constructor fixes the
 * context (request id, user, performer, machine, marketplace, merchant and feed type). Each
 * LogWrite or ErrorWrite overload passes null for the arguments it lacks and ends in Write, and
 * the two families differ only in the type string "log" or "error". Write stamps the local time,
 * serializes a LogRecord and hands it to ServerConfig.ToApi with an auth key built from the
 * marketplace and merchant ids.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;

namespace MWS_Library
{
    /// <summary>
    /// MWSFeedのログクラス
    /// </summary>
    /// 

    public class Feed_Log
    {
        //リクエストごとに割り当てられるUID
        //ログイン時に発行、アプリケーション終了するまで使われる
        public string RequestUid { get; set; }
        //ユーザID
        public string UserId { get; set; }
        //実行者
        public string Performer { get; set; }
        //作業端末のマシン情報
        public string MachineInfo { get; set; }

        public string MarketplaceId { get; set; }
        public string MerchantId { get; set; }
        public string FeedType { get; set; }

        public Feed_Log(string Uid,string UserId,string Performer,string MachineInfo,string MarketplaceId,string MerchantId,string FeedType)
        {
            RequestUid = Uid;
            this.UserId = UserId;
            this.Performer = Performer;
            this.MachineInfo = MachineInfo;
            this.MarketplaceId = MarketplaceId;
            this.MerchantId = MerchantId;
            this.FeedType = FeedType;
        }
        public void LogWrite(object obj, MethodBase method, string message)
        {
            LogWrite(obj, method, message, null);
        }

        public void LogWrite(object obj, MethodBase method, string message, string InFile)
        {
            LogWrite(obj, method, message, InFile, null);
        }

        public void LogWrite(object obj, MethodBase method, string message, string InFile, string FeedSubmissionId)
        {
            Write("log", obj, method, message, InFile, FeedSubmissionId);
        }

        public void ErrorWrite(object obj, MethodBase method, string message)
        {
            ErrorWrite(obj, method, message, null);
        }

        public void ErrorWrite(object obj, MethodBase method, string message, string InFile)
        {
            ErrorWrite(obj, method, message, InFile, null);
        }

        public void ErrorWrite(object obj, MethodBase method, string message, string InFile, string FeedSubmissionId)
        {
            Write("error", obj, method, message, InFile, FeedSubmissionId);
        }

        /// <summary>
        /// LOG書き込み本体
        /// </summary>
        /// <param name="type"></param>
        /// <param name="obj"></param>
        /// <param name="method"></param>
        /// <param name="message"></param>
        private void Write(string type, object obj, MethodBase method, string message, string InFile, string FeedSubmissionId)
        {
            /* server configure instantiate. */
            ServerConfig serverConfig = new ServerConfig();

            //jsonで送信
            string execName = obj.GetType().FullName + "::" + method.Name;
            // Local wall-clock time to the second, in 24-hour form and without a time zone offset.
            string nowDt = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // ExecName reads as Namespace.Type::Method from the caller's runtime type and the
            // given method.
            Feed_Log.LogRecord record = new LogRecord(this.RequestUid, this.UserId, this.Performer, this.MachineInfo, type, execName, message, InFile, FeedSubmissionId, nowDt);
            // FeedType is set separately because the LogRecord constructor has no parameter for
            // it; Initializer does not touch it either, so a null FeedType stays null in the JSON,
            // unlike the other fields.
            record.FeedType = this.FeedType;
            // The endpoint is the configured scheme and host joined with the fixed feed log path.
            var url = MWS_Config.Config.ServiceMethod + MWS_Config.Config.ServiceHost + "/api/amazon/feed/log";
            //JSONをPost通信でWebApiに飛ばすときのパラメータ、ヘッダー作成。
            string authKey = serverConfig.MakeAuthKey(MarketplaceId, MerchantId);
            string postData;
            // The serializer writes UTF-8 JSON into the memory stream, and the reader turns those
            // bytes back into the string that is posted.
            using (var ms = new MemoryStream())
            using (var sr = new StreamReader(ms))
            {
                var jsonSerializer = new DataContractJsonSerializer(typeof(Feed_Log.LogRecord));
                jsonSerializer.WriteObject(ms, record);
                // Rewind after writing; otherwise ReadToEnd starts at the end and returns an empty
                // string.
                ms.Position = 0;
                postData = sr.ReadToEnd();
            }
            // The URL, the auth key and the JSON body go to ServerConfig, which performs the call.
            serverConfig.ToApi(url, authKey, postData);
        }

        /// <summary>
        /// Only members marked DataMember are serialized, each under its property name as the JSON
        /// key, e.g. "Type":"log".
        /// </summary>
        [DataContract]
        private class LogRecord
        {
            [DataMember]
            public string RequestUid { get; set; }
            [DataMember]
            public string UserId { get; set; }
            [DataMember]
            public string Performer { get; set; }
            [DataMember]
            public string MachineInfo { get; set; }
            [DataMember]
            public string FeedType { get; set; }
            [DataMember]
            public string Type { get; set; }
            [DataMember]
            public string ExecName { get; set; }
            [DataMember]
            public string Message { get; set; }
            [DataMember]
            public string InFile { get; set; }
            [DataMember]
            public string FeedSubmissionId { get; set; }
            [DataMember]
            public string DateTime { get; set; }

            /// <summary>
            /// The parameterless form leaves every field except FeedType as an empty string.
            /// </summary>
            public LogRecord()
            {
                Initializer();
            }
            private void Initializer()
            {
                this.RequestUid = "";
                this.UserId = "";
                this.Performer = "";
                this.MachineInfo = "";
                this.Type = "";
                this.ExecName = "";
                this.Message = "";
                this.InFile = "";
                this.FeedSubmissionId = "";
                this.DateTime = "";
            }
            public LogRecord(string RequestUid, string UserId, string Performer, string MachineInfo, string Type, string ExecName, string Message, string InFile, string FeedSubmissionId, string DateTime)
            {
                // Start from empty strings, then copy only the non-null arguments, so a null
                // InFile or FeedSubmissionId from the shorter overloads is sent as "" rather than
                // null.
                Initializer();
                if (RequestUid != null) this.RequestUid = RequestUid;
                if (UserId != null) this.UserId = UserId;
                if (Performer != null) this.Performer = Performer;
                if (MachineInfo != null) this.MachineInfo = MachineInfo;
                if (Type != null) this.Type = Type;
                if (ExecName != null) this.ExecName = ExecName;
                if (Message != null) this.Message = Message;
                if (InFile != null) this.InFile = InFile;
                if (FeedSubmissionId != null) this.FeedSubmissionId = FeedSubmissionId;
                if (DateTime != null) this.DateTime = DateTime;
            }
            private string Escape(string value)
            {
                return value.Replace("\\", "\\\\");
            }

        }
    }
}
