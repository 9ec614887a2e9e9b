using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

namespace MWS_Library
{
    /// <summary>
    /// Report_Log.
    /// </summary>
    public class Report_Log
    {
        /// <summary>  Constructor. </summary>
        ///
        /// <param name="paramUid">          Unique identifier of the parameter row. </param>
        /// <param name="paramUserId">       Identifier for the parameter user. </param>
        /// <param name="paramPerformer">    The parameter performer. </param>
        /// <param name="paramMachineInfo">  Information describing the parameter machine. </param>
        /// <param name="paramMarketplaceId">
        /// Identifier for the parameter marketplace.
        /// </param>
        /// <param name="paramMerchantId">    The parameter merchant id. </param>
        /// <param name="paramReportType">Type of the parameter report.</param>
        /// <param name="paramStartDateTime">The parameter start date time.</param>
        /// <param name="paramEndDateTime">The parameter end date time.</param>
        public Report_Log(
            string paramUid
            , string paramUserId
            , string paramPerformer
            , string paramMachineInfo
            , string paramMarketplaceId
            , string paramMerchantId
            , string paramReportType
            , DateTime paramStartDateTime
            , DateTime paramEndDateTime)
        {
            // Every value from the constructor is stored as given, with no null check; LogRecord
            // later turns null strings into empty ones.
            this.RequestUid = paramUid;
            this.UserId = paramUserId;
            this.Performer = paramPerformer;
            this.MachineInfo = paramMachineInfo;
            this.MarketplaceId = paramMarketplaceId;
            this.MerchantId = paramMerchantId;
            this.ReportType = paramReportType;
            // StartDateTime and EndDateTime are sent in the "yyyy/MM/dd HH:mm:ss" form, so any
            // DateTime is accepted here, including DateTime.MinValue.
            this.StartDateTime = paramStartDateTime;
            this.EndDateTime = paramEndDateTime;
        }

        /// <summary>  Gets or sets the request uid. </summary>
        ///
        /// <value>  The request uid. </value>
        public string RequestUid
        {
            get;
            set;
        }

        /// <summary>  Gets or sets the user identifier. </summary>
        ///
        /// <value>  The identifier of the user. </value>
        public string UserId
        {
            get;
            set;
        }

        /// <summary>  Gets or sets the performer. </summary>
        ///
        /// <value>  The performer. </value>
        public string Performer
        {
            get;
            set;
        }

        /// <summary>  Gets or sets the information describing the machine. </summary>
        ///
        /// <value>  Information describing the machine. </value>
        public string MachineInfo
        {
            get;
            set;
        }

        /// <summary>  Gets or sets the identifier of the marketplace. </summary>
        ///
        /// <value>  The identifier of the marketplace. </value>
        public string MarketplaceId
        {
            get;
            set;
        }

        /// <summary>  Gets or sets the identifier of the merchant. </summary>
        ///
        /// <value>  The identifier of the merchant. </value>
        public string MerchantId
        {
            get;
            set;
        }

        /// <summary>Gets or sets the type of the report.</summary>
        /// <value>The type of the report.</value>
        public string ReportType { get; set; }

        /// <summary>Gets or sets the start date time.</summary>
        /// <value>The start date time.</value>
        public DateTime StartDateTime { get; set; }

        /// <summary>Gets or sets the end date time.</summary>
        /// <value>The end date time.</value>
        public DateTime EndDateTime { get; set; }

        /// <summary>  A log record. </summary>
        [DataContract]
        private class LogRecord
        {
            /// <summary>  Constructor. </summary>
            public LogRecord()
            {
                // Starting every field at an empty string means the serializer writes "" and never
                // null for a field that was not set.
                Initializer();
            }

            /// <summary>  Initializes this object. </summary>
            private void Initializer()
            {
                // Initializer does not set ReportType, StartDateTime or EndDateTime, so they stay
                // null until Write assigns them after construction.
                this.RequestUid = "";
                this.UserId = "";
                this.Performer = "";
                this.MachineInfo = "";
                this.Type = "";
                this.ExecName = "";
                this.Message = "";
                this.ReportRequestId = "";
                this.GeneratedReportId = "";
                this.OutFile = "";
                this.DateTime = "";
            }

            /// <summary>  - Constructor. </summary>
            ///
            /// <param name="RequestUid">       The request uid. </param>
            /// <param name="UserId">           Identifier for the user. </param>
            /// <param name="Performer">        The performer. </param>
            /// <param name="MachineInfo">      Information describing the machine. </param>
            /// <param name="Type">             The type. </param>
            /// <param name="ExecName">         Name of the exec. </param>
            /// <param name="Message">          The message. </param>
            /// <param name="ReportRequestId">  Identifier for the report request. </param>
            /// <param name="GeneratedReportId">     Identifier for the generated report. </param>
            /// <param name="OutFile">          Name of the out file. </param>
            /// <param name="DateTime">         The date time. </param>
            public LogRecord(
                string RequestUid
                , string UserId
                , string Performer
                , string MachineInfo
                , string Type
                , string ExecName
                , string Message
                , string ReportRequestId
                , string GeneratedReportId
                , string OutFile
                , string DateTime)
            {
                // Initializer runs first so that each null argument leaves its field as "" and not
                // null; only non-null arguments overwrite the default.
                Initializer();
                if (RequestUid != null)
                {
                    this.RequestUid = RequestUid;
                }
                if (UserId != null)
                {
                    this.UserId = UserId;
                }
                if (Performer != null)
                {
                    this.Performer = Performer;
                }
                if (MachineInfo != null)
                {
                    this.MachineInfo = MachineInfo;
                }
                if (Type != null)
                {
                    this.Type = Type;
                }
                if (ExecName != null)
                {
                    this.ExecName = ExecName;
                }
                if (Message != null)
                {
                    this.Message = Message;
                }
                if (ReportRequestId != null)
                {
                    this.ReportRequestId = ReportRequestId;
                }
                if (GeneratedReportId != null)
                {
                    this.GeneratedReportId = GeneratedReportId;
                }
                if (OutFile != null)
                {
                    this.OutFile = OutFile;
                }
                if (DateTime != null)
                {
                    this.DateTime = DateTime;
                }
            }

            /// <summary>  Gets or sets the request uid. </summary>
            ///
            /// <value>  The request uid. </value>
            [DataMember]
            public string RequestUid
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the user identifier. </summary>
            ///
            /// <value>  The identifier of the user. </value>
            [DataMember]
            public string UserId
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the performer. </summary>
            ///
            /// <value>  The performer. </value>
            [DataMember]
            public string Performer
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the information describing the machine. </summary>
            ///
            /// <value>  Information describing the machine. </value>
            [DataMember]
            public string MachineInfo
            {
                get;
                set;
            }

            /// <summary>Gets or sets the type of the report.</summary>
            /// <value>The type of the report.</value>
            [DataMember]
            public string ReportType
            {
                // ReportType, StartDateTime and EndDateTime are left out of the constructor; Write
                // sets them from the outer Report_Log before serializing.
                get;
                set;
            }

            /// <summary>Gets or sets the start date time.</summary>
            /// <value>The start date time.</value>
            [DataMember]
            public string StartDateTime
            {
                get;
                set;
            }

            /// <summary>Gets or sets the end date time.</summary>
            /// <value>The end date time.</value>
            [DataMember]
            public string EndDateTime
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the type. </summary>
            ///
            /// <value>  The type. </value>
            [DataMember]
            public string Type
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the name of the exec. </summary>
            ///
            /// <value>  The name of the exec. </value>
            [DataMember]
            public string ExecName
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the message. </summary>
            ///
            /// <value>  The message. </value>
            [DataMember]
            public string Message
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the identifier of the report request. </summary>
            ///
            /// <value>  The identifier of the report request. </value>
            [DataMember]
            public string ReportRequestId
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the identifier of the generated report. </summary>
            ///
            /// <value>  The identifier of the generated report. </value>
            [DataMember]
            public string GeneratedReportId
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the name of the out file. </summary>
            ///
            /// <value>  The name of the out file. </value>
            [DataMember]
            public string OutFile
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the date time. </summary>
            ///
            /// <value>  The date time. </value>
            [DataMember]
            public string DateTime
            {
                // This holds the send time as already-formatted text, for example "2024-03-05
                // 14:07:09", and not as a DateTime value.
                get;
                set;
            }

            /// <summary>  Escape. </summary>
            ///
            /// <param name="value">  The value. </param>
            ///
            /// <returns>  The escaped string. </returns>
            private string Escape(string value)
            {
                // Every backslash is doubled, so C:\out becomes C:\\out. The LogRecord constructor
                // does not call this method, so log fields keep their backslashes as given.
                return value.Replace("\\", "\\\\");
            }
        }
        
        /// <summary>  Logs. </summary>
        ///
        /// <param name="obj">     The object. </param>
        /// <param name="method">  The method. </param>
        /// <param name="message"> The message. </param>
        public void LogWrite(object obj, MethodBase method, string message)
        {
            // The shorter overloads pass null for each missing identifier; LogRecord turns those
            // nulls into "".
            LogWrite(obj, method, message, null);
        }

        /// <summary>  Logs. </summary>
        ///
        /// <param name="obj">               The object. </param>
        /// <param name="method">            The method. </param>
        /// <param name="message">           The message. </param>
        /// <param name="ReportRequestId">  Identifier for the report request. </param>
        public void LogWrite(object obj, MethodBase method, string message, string ReportRequestId)
        {
            LogWrite(obj, method, message, ReportRequestId, null);
        }

        /// <summary>Logs the write.</summary>
        /// <param name="obj">The obj.</param>
        /// <param name="method">The method.</param>
        /// <param name="message">The message.</param>
        /// <param name="ReportRequestId">Identifier for the report request.</param>
        /// <param name="GeneratedReportId">Identifier for the generated report.</param>
        public void LogWrite(object obj, MethodBase method, string message, string ReportRequestId, string GeneratedReportId)
        {
            LogWrite(obj, method, message, ReportRequestId, GeneratedReportId, null);
        }

        /// <summary>  Logs. </summary>
        ///
        /// <param name="obj">               The object. </param>
        /// <param name="method">            The method. </param>
        /// <param name="message">           The message. </param>
        /// <param name="ReportRequestId">  Identifier for the report request. </param>
        /// <param name="GeneratedReportId">     Identifier for the generated report. </param>
        /// <param name="outfile">           The outfile. </param>
        public void LogWrite(object obj, MethodBase method, string message, string ReportRequestId, string GeneratedReportId, string outfile)
        {
            // The type tag "log" is what tells this record apart from the "error" records that
            // ErrorWrite sends to the same endpoint.
            Write("log", obj, method, message, ReportRequestId, GeneratedReportId, outfile);
        }

        /// <summary>  Logs an error. </summary>
        ///
        /// <param name="obj">     The object. </param>
        /// <param name="method">  The method. </param>
        /// <param name="message"> The message. </param>
        public void ErrorWrite(object obj, MethodBase method, string message)
        {
            ErrorWrite(obj, method, message, null);
        }

        /// <summary>  Logs an error. </summary>
        ///
        /// <param name="obj">               The object. </param>
        /// <param name="method">            The method. </param>
        /// <param name="message">           The message. </param>
        /// <param name="ReportRequestId">  Identifier for the report request. </param>
        public void ErrorWrite(object obj, MethodBase method, string message, string ReportRequestId)
        {
            ErrorWrite(obj, method, message, ReportRequestId, null);
        }

        /// <summary>Errors the write.</summary>
        /// <param name="obj">The obj.</param>
        /// <param name="method">The method.</param>
        /// <param name="message">The message.</param>
        /// <param name="ReportRequestId">Identifier for the report request.</param>
        /// <param name="GeneratedReportId">Identifier for the generated report.</param>
        public void ErrorWrite(object obj, MethodBase method, string message, string ReportRequestId, string GeneratedReportId)
        {
            ErrorWrite(obj, method, message, ReportRequestId, GeneratedReportId, null);
        }

        /// <summary>  Logs an error. </summary>
        ///
        /// <param name="obj">               The object. </param>
        /// <param name="method">            The method. </param>
        /// <param name="message">           The message. </param>
        /// <param name="ReportRequestId">  Identifier for the report request. </param>
        /// <param name="GeneratedReportId">     Identifier for the generated report. </param>
        /// <param name="outfile">           The outfile. </param>
        public void ErrorWrite(object obj, MethodBase method, string message, string ReportRequestId, string GeneratedReportId, string outfile)
        {
            // The type tag "error" is the only difference from LogWrite; the record shape and the
            // endpoint are the same.
            Write("error", obj, method, message, ReportRequestId, GeneratedReportId, outfile);
        }

        /// <summary>  Writes. </summary>
        ///
        /// <param name="type">         The type. </param>
        /// <param name="obj">          The object. </param>
        /// <param name="method">       The method. </param>
        /// <param name="message">      The message. </param>
        /// <param name="ReportRequestId">  Identifier for the report request. </param>
        /// <param name="GeneratedReportId">     Identifier for the generated report. </param>
        /// <param name="outfile">      The outfile. </param>
        private void Write(string type, object obj, MethodBase method, string message, string ReportRequestId, string GeneratedReportId, string outfile)
        {
            // A new ServerConfig is created for every write, so each call builds its own auth key
            // and makes its own send.
            ServerConfig sender = new ServerConfig();
            // obj and method must not be null because they are dereferenced here. The result has
            // the form "Namespace.Class::Method", for example "MWS_Library.Foo::Run".
            string execName = obj.GetType().FullName + "::" + method.Name;
            LogRecord lr = new LogRecord(
                RequestUid, UserId, Performer, MachineInfo
                , type, execName
                , message
                , ReportRequestId
                , GeneratedReportId
                , outfile
                , System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                );
            lr.ReportType = this.ReportType;
            lr.StartDateTime = StartDateTime.ToString("yyyy/MM/dd HH:mm:ss");
            lr.EndDateTime = EndDateTime.ToString("yyyy/MM/dd HH:mm:ss");
            string url = MWS_Config.Config.ServiceMethod + MWS_Config.Config.ServiceHost + "/api/amazon/report/log";
            // The auth key is derived from the marketplace and merchant ids of this instance, not
            // from the record's own fields.
            string auth_key = sender.MakeAuthKey(MarketplaceId, MerchantId);

            // OBJECT ==> JSON
            string jsonDocument;
            // The serializer writes into the MemoryStream and the StreamReader reads the same
            // buffer back as text.
            using (MemoryStream memoryStream = new MemoryStream())
            using (StreamReader sr = new StreamReader(memoryStream))
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(LogRecord));
                serializer.WriteObject(memoryStream, lr);
                // The position must be rewound to 0 after writing; without this, ReadToEnd starts
                // at the end and returns an empty string.
                memoryStream.Position = 0;
                jsonDocument = sr.ReadToEnd();
            }
            // The JSON is sent only after the using block has closed the stream, because
            // jsonDocument is already a complete string by then.
            sender.ToApi(url, auth_key, jsonDocument);
        }

    }

}
