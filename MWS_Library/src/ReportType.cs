/*
 * Defines two plain holders. ReportType keeps one public static string per report type, each a
 * verbatim literal whose text is exactly the field's own name. Rows is a [Serializable] record of
 * public fields: seven strings, a System.Drawing Color (the reason for that using directive) and a
 * bool. Its parameterless constructor sets nothing, so new Rows() leaves every string null, color
 * at default(Color) and buttonenable false until a caller assigns them.
 */
using System;
using System.Drawing;

namespace MWS_Library
{
    /// <summary>
    /// ReportType.
    /// </summary>
    class ReportType
    {
        /// <summary>
        /// ReportType has no access modifier and so is internal to this assembly. Its fields are
        /// static but neither const nor readonly: code in the assembly can reassign them. Because
        /// they are not constants they also cannot be switch case labels, so callers must compare
        /// them with string equality.
        /// </summary>
        public static string _GET_FLAT_FILE_OPEN_LISTINGS_DATA_ = @"_GET_FLAT_FILE_OPEN_LISTINGS_DATA_";

        /// <summary>
        /// The plain listings value below is a prefix of this BACK_COMPAT value and of the LITE and
        /// LITER values. StartsWith("_GET_MERCHANT_LISTINGS_DATA_") therefore returns true for all
        /// four, so only whole-string comparison picks one.
        /// </summary>
        public static string _GET_MERCHANT_LISTINGS_DATA_BACK_COMPAT_ = @"_GET_MERCHANT_LISTINGS_DATA_BACK_COMPAT_";

        public static string _GET_MERCHANT_LISTINGS_DATA_ = @"_GET_MERCHANT_LISTINGS_DATA_";

        public static string _GET_MERCHANT_LISTINGS_DATA_LITE_ = @"_GET_MERCHANT_LISTINGS_DATA_LITE_";

        /// <summary>
        /// Differs from the LITE value only by the trailing R before the last underscore.
        /// "_GET_MERCHANT_LISTINGS_DATA_LITE" is a prefix of this text, and trimming underscores
        /// still leaves the two distinct.
        /// </summary>
        public static string _GET_MERCHANT_LISTINGS_DATA_LITER_ = @"_GET_MERCHANT_LISTINGS_DATA_LITER_";

        public static string _GET_CONVERGED_FLAT_FILE_SOLD_LISTINGS_DATA_ = @"_GET_CONVERGED_FLAT_FILE_SOLD_LISTINGS_DATA_";

        /// <summary>
        /// The cancelled and defect values are separate strings and do not contain each other.
        /// </summary>
        public static string _GET_MERCHANT_CANCELLED_LISTINGS_DATA_ = @"_GET_MERCHANT_CANCELLED_LISTINGS_DATA_";
        public static string _GET_MERCHANT_LISTINGS_DEFECT_DATA_ = @"_GET_MERCHANT_LISTINGS_DEFECT_DATA_";
       
        public static string _GET_FLAT_FILE_ACTIONABLE_ORDER_DATA_ = @"_GET_FLAT_FILE_ACTIONABLE_ORDER_DATA_";
        /// <summary>
        /// This value, the flat-file orders value and the pending orders value all end in
        /// "_ORDERS_DATA_". A suffix test would match all three, so exact equality is needed to
        /// tell them apart.
        /// </summary>
        public static string _GET_ORDERS_DATA_ = @"_GET_ORDERS_DATA_";

        public static string _GET_FLAT_FILE_ORDERS_DATA_ = @"_GET_FLAT_FILE_ORDERS_DATA_";
        public static string _GET_CONVERGED_FLAT_FILE_ORDER_REPORT_DATA_ = @"_GET_CONVERGED_FLAT_FILE_ORDER_REPORT_DATA_";

        /// <summary>
        /// These three values and the order-date flat-file value cover the four combinations of
        /// FLAT_FILE or XML with BY_LAST_UPDATE or BY_ORDER_DATE. Each combination has its own
        /// field.
        /// </summary>
        public static string _GET_FLAT_FILE_ALL_ORDERS_DATA_BY_LAST_UPDATE_ = @"_GET_FLAT_FILE_ALL_ORDERS_DATA_BY_LAST_UPDATE_";

        public static string _GET_FLAT_FILE_ALL_ORDERS_DATA_BY_ORDER_DATE_ = @"_GET_FLAT_FILE_ALL_ORDERS_DATA_BY_ORDER_DATE_";
        public static string _GET_XML_ALL_ORDERS_DATA_BY_LAST_UPDATE_ = @"_GET_XML_ALL_ORDERS_DATA_BY_LAST_UPDATE_";
        public static string _GET_XML_ALL_ORDERS_DATA_BY_ORDER_DATE_ = @"_GET_XML_ALL_ORDERS_DATA_BY_ORDER_DATE_";

        public static string _GET_FLAT_FILE_PENDING_ORDERS_DATA_ = @"_GET_FLAT_FILE_PENDING_ORDERS_DATA_";

        public static string _GET_PENDING_ORDERS_DATA_ = @"_GET_PENDING_ORDERS_DATA_";

        public static string _GET_CONVERGED_FLAT_FILE_PENDING_ORDERS_DATA_ = @"_GET_CONVERGED_FLAT_FILE_PENDING_ORDERS_DATA_";

        public static string _GET_SELLER_FEEDBACK_DATA_ = @"_GET_SELLER_FEEDBACK_DATA_";

        /// <summary>
        /// All three settlement values end in "_PAYMENT_SETTLEMENT_DATA_". A suffix test matches
        /// every one of them, so select by exact value.
        /// </summary>
        public static string _GET_FLAT_FILE_PAYMENT_SETTLEMENT_DATA_ = @"_GET_FLAT_FILE_PAYMENT_SETTLEMENT_DATA_";

         public static string _GET_PAYMENT_SETTLEMENT_DATA_ = @"_GET_PAYMENT_SETTLEMENT_DATA_";

        public static string _GET_ALT_FLAT_FILE_PAYMENT_SETTLEMENT_DATA_ = @"_GET_ALT_FLAT_FILE_PAYMENT_SETTLEMENT_DATA_";
        public static string _GET_AMAZON_FULFILLED_SHIPMENTS_DATA_ = @"_GET_AMAZON_FULFILLED_SHIPMENTS_DATA_";
        public static string _GET_FBA_FULFILLMENT_CUSTOMER_SHIPMENT_SALES_DATA_ = @"_GET_FBA_FULFILLMENT_CUSTOMER_SHIPMENT_SALES_DATA_";
        public static string _GET_FBA_FULFILLMENT_CUSTOMER_SHIPMENT_PROMOTION_DATA_ = @"_GET_FBA_FULFILLMENT_CUSTOMER_SHIPMENT_PROMOTION_DATA_";
        public static string _GET_FBA_FULFILLMENT_CUSTOMER_TAXES_DATA_ = @"_GET_FBA_FULFILLMENT_CUSTOMER_TAXES_DATA_";

        public static string _GET_AFN_INVENTORY_DATA_ = @"_GET_AFN_INVENTORY_DATA_";
        public static string _GET_FBA_FULFILLMENT_CURRENT_INVENTORY_DATA_ = @"_GET_FBA_FULFILLMENT_CURRENT_INVENTORY_DATA_";
        public static string _GET_FBA_FULFILLMENT_MONTHLY_INVENTORY_DATA_ = @"_GET_FBA_FULFILLMENT_MONTHLY_INVENTORY_DATA_";
        public static string _GET_FBA_FULFILLMENT_INVENTORY_RECEIPTS_DATA_ = @"_GET_FBA_FULFILLMENT_INVENTORY_RECEIPTS_DATA_";
        /// <summary>
        /// The value keeps the field's spelling, SUMARY with one M. A string built with the two-M
        /// spelling will not compare equal to it.
        /// </summary>
        public static string _GET_FBA_FULFILLMENT_INVENTORY_SUMARY_DATA_ = @"_GET_FBA_FULFILLMENT_INVENTORY_SUMARY_DATA_";
        public static string _GET_FBA_FULFILLMENT_INVENTORY_ADJUSTMENTS_DATA_ = @"_GET_FBA_FULFILLMENT_INVENTORY_ADJUSTMENTS_DATA_";
        public static string _GET_FBA_FULFILLMENT_INVENTORY_HEALTH_DATA_ = @"_GET_FBA_FULFILLMENT_INVENTORY_HEALTH_DATA_";

        /// <summary>
        /// The UNSUPPRESSED and ALL values share the "_GET_FBA_MYI_" prefix and the
        /// "_INVENTORY_DATA_" suffix. Only the middle word separates them.
        /// </summary>
        public static string _GET_FBA_MYI_UNSUPPRESSED_INVENTORY_DATA_ = @"_GET_FBA_MYI_UNSUPPRESSED_INVENTORY_DATA_";
        public static string _GET_FBA_MYI_ALL_INVENTORY_DATA_ = @"_GET_FBA_MYI_ALL_INVENTORY_DATA_";
        public static string _GET_FBA_FULFILLMENT_CROSS_BORDER_INVENTORY_MOVEMENT_DATA_ = @"_GET_FBA_FULFILLMENT_CROSS_BORDER_INVENTORY_MOVEMENT_DATA_";
        public static string _GET_FBA_FULFILLMENT_INBOUND_NONCOMPLIANCE_DATA_ = @"_GET_FBA_FULFILLMENT_INBOUND_NONCOMPLIANCE_DATA_";
        public static string _GET_FBA_HAZMAT_STATUS_CHANGE_DATA_ = @"_GET_FBA_HAZMAT_STATUS_CHANGE_DATA_";

        public static string _GET_FBA_ESTIMATED_FBA_FEES_TXT_DATA_ = @"_GET_FBA_ESTIMATED_FBA_FEES_TXT_DATA_";
        public static string _GET_FBA_REIMBURSEMENTS_DATA_ = @"_GET_FBA_REIMBURSEMENTS_DATA_";
        public static string _GET_FBA_FULFILLMENT_CUSTOMER_RETURNS_DATA_ = @"_GET_FBA_FULFILLMENT_CUSTOMER_RETURNS_DATA_";

        public static string _GET_FBA_FULFILLMENT_CUSTOMER_SHIPMENT_REPLACEMENT_DATA_ = @"_GET_FBA_FULFILLMENT_CUSTOMER_SHIPMENT_REPLACEMENT_DATA_";
        public static string _GET_FBA_RECOMMENDED_REMOVAL_DATA_ = @"_GET_FBA_RECOMMENDED_REMOVAL_DATA_";

        public static string _GET_FBA_FULFILLMENT_REMOVAL_ORDER_DETAIL_DATA_ = @"_GET_FBA_FULFILLMENT_REMOVAL_ORDER_DETAIL_DATA_";

        public static string _GET_FBA_FULFILLMENT_REMOVAL_SHIPMENT_DETAIL_DATA_ = @"_GET_FBA_FULFILLMENT_REMOVAL_SHIPMENT_DETAIL_DATA_";
        public static string _GET_NEMO_MERCHANT_LISTINGS_DATA_ = @"_GET_NEMO_MERCHANT_LISTINGS_DATA_";
        /// <summary>
        /// These six values cover DAILY, WEEKLY and MONTHLY, each with TSV and XML. Period and
        /// format exist only inside the text, so choosing, for example, weekly XML means taking the
        /// fourth of these fields.
        /// </summary>
        public static string _GET_PADS_PRODUCT_PERFORMANCE_OVER_TIME_DAILY_DATA_TSV_ = @"_GET_PADS_PRODUCT_PERFORMANCE_OVER_TIME_DAILY_DATA_TSV_";
        public static string _GET_PADS_PRODUCT_PERFORMANCE_OVER_TIME_DAILY_DATA_XML_ = @"_GET_PADS_PRODUCT_PERFORMANCE_OVER_TIME_DAILY_DATA_XML_";
        public static string _GET_PADS_PRODUCT_PERFORMANCE_OVER_TIME_WEEKLY_DATA_TSV_ = @"_GET_PADS_PRODUCT_PERFORMANCE_OVER_TIME_WEEKLY_DATA_TSV_";
        public static string _GET_PADS_PRODUCT_PERFORMANCE_OVER_TIME_WEEKLY_DATA_XML_ = @"_GET_PADS_PRODUCT_PERFORMANCE_OVER_TIME_WEEKLY_DATA_XML_";
        public static string _GET_PADS_PRODUCT_PERFORMANCE_OVER_TIME_MONTHLY_DATA_TSV_ = @"_GET_PADS_PRODUCT_PERFORMANCE_OVER_TIME_MONTHLY_DATA_TSV_";
        public static string _GET_PADS_PRODUCT_PERFORMANCE_OVER_TIME_MONTHLY_DATA_XML_ = @"_GET_PADS_PRODUCT_PERFORMANCE_OVER_TIME_MONTHLY_DATA_XML_";
        /// <summary>
        /// The remaining values share no prefix beyond "_GET_" with each other.
        /// </summary>
        public static string _GET_FLAT_FILE_SALES_TAX_DATA_ = @"_GET_FLAT_FILE_SALES_TAX_DATA_";
        public static string _GET_WEBSTORE_PRODUCT_CATALOG_ = @"_GET_WEBSTORE_PRODUCT_CATALOG_";
        public static string _GET_XML_BROWSE_TREE_DATA_ = @"_GET_XML_BROWSE_TREE_DATA_";  
    }
    
    /// <summary>  (Serializable) A rows. </summary>
    [Serializable]
    public class Rows
    {
        /// <summary>  The kubun. </summary>
        public string kubun;
        
        /// <summary>  Name of the. </summary>
        public string name;
        
        /// <summary>  The status. </summary>
        public string status;
        
        /// <summary>  The date time. </summary>
        public string startdatetime;
        
        /// <summary>  The date time. </summary>
        public string enddatetime;

        /// <summary>  The update time. </summary>
        public string updatetime;
        
        /// <summary>  The errorpath. </summary>
        public string errorpath;
        
        /// <summary>  The color. </summary>
        public Color color;
        
        /// <summary>  True to buttonenable. </summary>
        public bool buttonenable;

        /// <summary>  The rowid. </summary>
        public string rowid;

        /// <summary>  Initializes this object. </summary>
        public Rows()
        {
        }
    }

}
