using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Net;
using System.Windows.Forms;
using MarketplaceWebService;
using MarketplaceWebService.Model;

namespace MWS_Library
{
// brief: フィード用例外処理関連.

    /// <summary>
    /// Feed_Exception.
    /// </summary>
    public class Feed_Exception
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
        public Feed_Exception(
            string paramUid
            , string paramUserId
            , string paramPerformer
            , string paramMachineInfo
            , string paramMarketplaceId
            , string paramMerchantId)
        {
            // The identity and store fields are copied as given; ExceptionRecord replaces any null
            // among them with "".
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
            ///
            /// <value>  The request uid. </value>
            [DataMember]
            private string RequestUid
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the user identifier. </summary>
            ///
            /// <value>  The identifier of the user. </value>
            [DataMember]
            private string UserId
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the performer. </summary>
            ///
            /// <value>  The performer. </value>
            [DataMember]
            private string Performer
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the information describing the machine. </summary>
            ///
            /// <value>  Information describing the machine. </value>
            [DataMember]
            private string MachineInfo
            {
                get;
                set;
            }

            /// <summary>  Gets or sets the name of the exec. </summary>
            ///
            /// <value>  The name of the exec. </value>
            [DataMember]
            private string ExecName
            {
                get; 
                set; 
            }

            /// <summary>  Gets or sets the error code. </summary>
            ///
            /// <value>  The error code. </value>
            [DataMember]
            private string ErrorCode
            {
                get; 
                set; 
            }  

            /// <summary>  Gets or sets a message describing the error. </summary>
            ///
            /// <value>  A message describing the error. </value>
            [DataMember]
            private string ErrorMessage
            {
                get; 
                set; 
            }
            
            /// <summary>  Gets or sets the http status code. </summary>
            ///
            /// <value>  The http status code. </value>
            [DataMember]
            private string HttpStatusCode
            {
                get; 
                set; 
            }  
            
            /// <summary>  Gets or sets the type of the error. </summary>
            ///
            /// <value>  The type of the error. </value>
            [DataMember]
            private string ErrorType
            {
                get;
                set;
            }
            
            /// <summary>  Gets or sets the identifier of the request. </summary>
            ///
            /// <value>  The identifier of the request. </value>
            [DataMember]
            private string RequestId
            {
                get; 
                set; 
            }  
            
            /// <summary>  Gets or sets the XML. </summary>
            ///
            /// <value>  The XML. </value>
            [DataMember]
            private string Xml
            { 
                get; 
                set; 
            }  
            
            /// <summary>  Gets or sets the metadata. </summary>
            ///
            /// <value>  The metadata. </value>
            [DataMember]
            private string Metadata
            {
                get; 
                set; 
            }

            /// <summary>  Constructor. </summary>
            public ExceptionRecord()
            {
                // Every field starts as "", so a value left unset is written as an empty string in
                // the JSON and never as null.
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
            ///
            /// <param name="paramUid">           Unique identifier of the parameter statement. </param>
            /// <param name="paramUserId">        Identifier for the parameter user. </param>
            /// <param name="paramPerformer">     The parameter performer. </param>
            /// <param name="paramMachineInfo">   Information describing the parameter machine. </param>
            /// <param name="paramExecName">      Name of the parameter exec. </param>
            /// <param name="paramErrorCode">     The parameter error code. </param>
            /// <param name="paramErrorMessage">  Message describing the parameter error. </param>
            /// <param name="paramHttpStatusCode">
            /// The parameter http status code.
            /// </param>
            /// <param name="paramErrorType">     Type of the parameter error. </param>
            /// <param name="paramRequestId">     Identifier for the parameter request. </param>
            /// <param name="paramXml">           The parameter XML. </param>
            /// <param name="paramMetadata">      The parameter metadata. </param>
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
                // Initializer runs first so a null argument keeps the "" default; every non-null
                // value then has its backslashes doubled.
                Initializer();
                if (paramUid != null) { RequestUid = Escape(paramUid); }
                if (paramUserId != null) { UserId = Escape(paramUserId); }
                if (paramPerformer != null) { Performer = Escape(paramPerformer); }
                if (paramMachineInfo != null) { MachineInfo = Escape(paramMachineInfo); }
                if (paramExecName != null) { ExecName = Escape(paramExecName); }
                if (paramErrorCode != null) { ErrorCode = Escape(paramErrorCode); }
                if (paramErrorMessage != null) { ErrorMessage = Escape(paramErrorMessage); }
                // The status code is an enum, so it is never null and needs no check. ToString
                // gives its name, for example "BadRequest", not the number 400.
                HttpStatusCode = Escape(paramHttpStatusCode.ToString());
                if (paramErrorType != null) {ErrorType = Escape(paramErrorType); }
                if (paramRequestId != null) { RequestId = Escape(paramRequestId); }
                if (paramXml != null) { Xml = Escape(paramXml); }
                // The metadata object is stored as its ToString text, so what appears here depends
                // on that type's ToString.
                if (paramMetadata != null) { Metadata = Escape(paramMetadata.ToString()); }
            }
            
            /// <summary>  Escape. </summary>
            ///
            /// <param name="value">  The value. </param>
            ///
            /// <returns>  The escaped return value. </returns>
            private string Escape(string value)
            {
                // Each backslash is doubled before serialization, and the serializer escapes it
                // again, so one backslash in the input becomes four characters of JSON text.
                return value.Replace("\\", "\\\\");
            }
        }
        
        /// <summary>  Adds a. </summary>
        ///
        /// <param name="execName">  Name of the exec. </param>
        /// <param name="ex">        The exception. </param>
        public void Add(string execName, MarketplaceWebServiceException ex)
        {
            // ex must not be null because all of its fields are read when the record is built.
            ServerConfig sender = new ServerConfig();
            ExceptionRecord ex_record = new ExceptionRecord(
                RequestUid, UserId, Performer, MachineInfo, execName, 
                ex.ErrorCode, ex.Message, ex.StatusCode, ex.ErrorType, ex.RequestId, ex.XML, ex.ResponseHeaderMetadata);
            string url = MWS_Config.Config.ServiceMethod + MWS_Config.Config.ServiceHost + "/api/amazon/feed/exception";
            string auth_key = sender.MakeAuthKey(MarketplaceId, MerchantId);
            
            // OBJECT ==> JSON
            string jsonDocument;
            using(MemoryStream memoryStream = new MemoryStream())
            using (StreamReader sr = new StreamReader(memoryStream))
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(ExceptionRecord));
                serializer.WriteObject(memoryStream, ex_record);
                // The position is rewound to 0 so that ReadToEnd returns the JSON just written and
                // not an empty string.
                memoryStream.Position = 0;
                jsonDocument = sr.ReadToEnd();
            }
            sender.ToApi(url, auth_key, jsonDocument);
        }
    }
}
