using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Net;
using MarketplaceWebService;
using MarketplaceWebService.Model;

namespace MWS_Library
{
    /// <summary>
    /// Report_Exception.
    /// </summary>
    public class Report_Exception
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
        public Report_Exception(
            string paramUid
            , string paramUserId
            , string paramPerformer
            , string paramMachineInfo
            , string paramMarketplaceId
            , string paramMerchantId)
        {
            // The values are stored as given; the nested record replaces any null with "".
            this.RequestUid = paramUid;
            this.UserId = paramUserId;
            this.Performer = paramPerformer;
            this.MachineInfo = paramMachineInfo;
            this.MarketplaceId = paramMarketplaceId;
            this.MerchantId = paramMerchantId;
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

        /// <summary>  An exception record. </summary>
        [DataContract]
        private class ExceptionRecord
        {
            /// <summary>  Gets or sets the request uid. </summary>
            [DataMember]
            private string RequestUid
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the user identifier. </summary>
            [DataMember]
            private string UserId
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the performer. </summary>
            [DataMember]
            private string Performer
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the information describing the machine. </summary>
            [DataMember]
            private string MachineInfo
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the name of the exec. </summary>
            [DataMember]
            private string ExecName
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the error code. </summary>
            [DataMember]
            private string ErrorCode
            {
                get;
                set;
            }

            /// <summary>  Gets or sets a message describing the error. </summary>
            [DataMember]
            private string ErrorMessage
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the http status code. </summary>
            [DataMember]
            private string HttpStatusCode
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the type of the error. </summary>
            [DataMember]
            private string ErrorType
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the identifier of the request. </summary>
            [DataMember]
            private string RequestId
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the XML. </summary>
            [DataMember]
            private string Xml
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the metadata. </summary>
            [DataMember]
            private string Metadata
            {
                get;
                set;
            }

            /// <summary>  Constructor. </summary>
            public ExceptionRecord()
            {
                Initializer();
            }

            /// <summary>  Initializes this object. </summary>
            void Initializer()
            {
                RequestUid = "";
                UserId = "";
                Performer = "";
                MachineInfo = "";
                ExecName = "";
                ErrorCode = "";
                ErrorMessage = "";
                HttpStatusCode = "";
                ErrorType = "";
                RequestId = "";
                Xml = "";
                Metadata = "";
            }

            /// <summary>  - Constructor. </summary>
            public ExceptionRecord(
                string paramUid
                , string paramUserId
                , string paramPerformer
                , string paramMachineInfo
                , string paramExecName
                , string paramErrorCode
                , string paramErrorMessage
                , System.Net.HttpStatusCode paramHttpStatusCode
                , string paramErrorType
                , string paramRequestId
                , string paramXml
                , MarketplaceWebService.Model.ResponseHeaderMetadata paramMetadata)
            {
                // Initializer gives every field "" first; only non-null arguments replace it,
                // after their backslashes are doubled.
                Initializer();
                if (paramUid != null) { RequestUid = Escape(paramUid); }
                if (paramUserId != null) { UserId = Escape(paramUserId); }
                if (paramPerformer != null) { Performer = Escape(paramPerformer); }
                if (paramMachineInfo != null) { MachineInfo = Escape(paramMachineInfo); }
                if (paramExecName != null) { ExecName = Escape(paramExecName); }
                if (paramErrorCode != null) { ErrorCode = Escape(paramErrorCode); }
                if (paramErrorMessage != null) { ErrorMessage = Escape(paramErrorMessage); }
                // The enum name is sent, for example "InternalServerError", not the numeric code.
                HttpStatusCode = Escape(paramHttpStatusCode.ToString());
                if (paramErrorType != null) { ErrorType = Escape(paramErrorType); }
                if (paramRequestId != null) { RequestId = Escape(paramRequestId); }
                if (paramXml != null) { Xml = Escape(paramXml); }
                if (paramMetadata != null) { Metadata = Escape(paramMetadata.ToString()); }
            }

            /// <summary>  Escape. </summary>
            ///
            /// <param name="value">  The value. </param>
            ///
            /// <returns>  The escaped return value. </returns>
            private string Escape(string value)
            {
                // This doubles every backslash, so a\b becomes a\\b before JSON encoding.
                return value.Replace("\\", "\\\\");
            }
        }

        /// <summary>  Adds a. </summary>
        ///
        /// <param name="execName">  Name of the exec. </param>
        /// <param name="ex">        The exception. </param>
        public void Add(string execName, MarketplaceWebServiceException ex)
        {
            ServerConfig sender = new ServerConfig();
            ExceptionRecord ex_record = new ExceptionRecord(
                RequestUid, UserId, Performer, MachineInfo, execName,
                ex.ErrorCode, ex.Message, ex.StatusCode, ex.ErrorType, ex.RequestId, ex.XML, ex.ResponseHeaderMetadata);
            string url = MWS_Config.Config.ServiceMethod + MWS_Config.Config.ServiceHost + "/api/amazon/report/exception";
            string auth_key = sender.MakeAuthKey(MarketplaceId, MerchantId);

            // OBJECT ==> JSON
            string jsonDocument;
            using (MemoryStream memoryStream = new MemoryStream())
            using (StreamReader sr = new StreamReader(memoryStream))
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(ExceptionRecord));
                serializer.WriteObject(memoryStream, ex_record);
                // The position is rewound after writing so the reader sees the serialized bytes.
                memoryStream.Position = 0;
                jsonDocument = sr.ReadToEnd();
            }
            sender.ToApi(url, auth_key, jsonDocument);
        }
    }
}
