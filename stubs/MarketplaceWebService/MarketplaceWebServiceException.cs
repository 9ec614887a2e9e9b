// Stand-in for the marketplace's web service client library (not served by any registry): only
// the exception and its response metadata that Feed_Exception.Add and Report_Exception.Add read.
using System;
using System.Net;

namespace MarketplaceWebService
{
    /// <summary>
    /// A failed call to the marketplace, filled by whoever throws it.
    /// </summary>
    public class MarketplaceWebServiceException : Exception
    {
        public MarketplaceWebServiceException(string message, HttpStatusCode statusCode, string errorCode, string errorType,
            string requestId, string xml, Model.ResponseHeaderMetadata responseHeaderMetadata)
            : base(message)
        {
            StatusCode = statusCode;
            ErrorCode = errorCode;
            ErrorType = errorType;
            RequestId = requestId;
            XML = xml;
            ResponseHeaderMetadata = responseHeaderMetadata;
        }

        public HttpStatusCode StatusCode { get; private set; }
        public string ErrorCode { get; private set; }
        public string ErrorType { get; private set; }
        public string RequestId { get; private set; }
        public string XML { get; private set; }
        public Model.ResponseHeaderMetadata ResponseHeaderMetadata { get; private set; }
    }
}

namespace MarketplaceWebService.Model
{
    /// <summary>
    /// Headers of the marketplace's reply, written out by ToString.
    /// </summary>
    public class ResponseHeaderMetadata
    {
        private readonly string requestId;
        private readonly string timestamp;

        public ResponseHeaderMetadata(string requestId, string timestamp)
        {
            this.requestId = requestId;
            this.timestamp = timestamp;
        }

        public override string ToString()
        {
            return "RequestId: " + requestId + ", Timestamp: " + timestamp;
        }
    }
}
