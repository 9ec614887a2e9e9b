/*
 * Holds a process-wide table of integer values, one per remote API operation name, under
 * Throttle.IdleTime. The fields are public, static and writable rather than const or readonly, so
 * any code can change a value at runtime and every later reader sees the new one.
 */
namespace MWS_Library
{
    public static class Throttle
    {
        /// <summary>
        /// Nothing in this class reads or enforces these values; they mean something only to code
        /// that consults them.
        /// </summary>
        public static class IdleTime
        {
            public static int SubmitFeed = 120;
            public static int GetFeedSubmissionList = 45;
            public static int GetFeedSubmissionListByNextToken = 2;
            public static int GetFeedSubmissionCount = 45;
            public static int CancelFeedSubmissions = 45;
            public static int GetFeedSubmissionResult = 60;
            public static int RequestReport = 60;
            public static int GetReportRequestList = 45;
            public static int GetReportRequestListByNextToken = 2;
            public static int GetReportRequestCount = 45;
            public static int CalcelReportRequests = 45;
            public static int GetReportList = 45;
            public static int GetReportListByNextToken = 2;
            public static int GetReportCount = 45;
            public static int GetReport = 60;
            public static int ManageReportSchedule = 45;
            public static int GetReportScheduleList = 45;
            public static int GetReportScheculeListByNextToken = 2;
            public static int GetReportScheduleCount = 45;
            public static int UpdateReportAcknowledgements = 45;
            public static int ListOrders = 60;
            /// <summary>
            /// ListOrdersByNextToken and ListMarketplaceParticipationsByNextToken keep their base
            /// operation's 60, while the other ByNextToken entries are 2.
            /// </summary>
            public static int ListOrdersByNextToken = 60;
            public static int GetOrder = 60;
            public static int ListOrderItems = 2;
            public static int ListOrderItemsByNextToken = 2;
            /// <summary>
            /// At 300, GetServiceStatus has the largest value in the table.
            /// </summary>
            public static int GetServiceStatus = 300;
            public static int Fulfillment = 1;
            public static int ListMatchingProducts = 5;
            public static int GetMatchingProduct = 5;
            public static int GetMatchingProductForld = 2;
            /// <summary>
            /// The pricing and offer-listing lookups all use 1, the smallest value here, which
            /// Fulfillment also has.
            /// </summary>
            public static int GetCompetitivePricingForSKU = 1;
            public static int GetCompetitivePricingForASING = 1;
            public static int GetLowestOfferListingsForSKU = 1;
            public static int GetLowestOfferListingsForASIN = 1;
            public static int GetMyPriceForSKU = 1;
            public static int GetMyPriceForASIN = 1;
            public static int GetProductCategoriesForSKU = 5;
            public static int GetProductCategoriesForASIN = 5;
            public static int ListMarketplaceParticipations = 60;
            public static int ListMarketplaceParticipationsByNextToken = 60;
        }
    }
}
