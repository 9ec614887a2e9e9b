/*
 * Plain data holders with public settable properties for per-user marketplace and merchant
 * configuration, automatic-run settings and status results, with no logic beyond their
 * constructors. Only AmazonAutoSettings creates its collection up front, so the dictionaries in
 * AmazonAutoConfig, AmazonAutoConfigs and AmazonAutoSettingResult stay null until a caller or
 * deserializer assigns them.
 */
using System.Collections.Generic;


namespace MWS_Library
{
    public class AmazonAutoConfig
    {
        public string MarketplaceId { get; set; }
        public string MerchantId { get; set; }
        public Dictionary<string, int> ReportType { get; set; }

        public AmazonAutoConfig()
        {
        }
    }

    public class AmazonAutoConfigs
    {
        public Dictionary<string, AmazonAutoConfig> Users { get; set; }
        public AmazonAutoConfigs()
        {
        }
    }

    public class AmazonAutoResult
    {
        public string status { get; set; }
        public int interval { get; set; }
        public AmazonAutoResult()
        {
        }
    }

    public class AmazonAutoSettings
    {
        /// <summary>
        /// Starts as an empty list from the constructor, so callers can add items without a null
        /// check.
        /// </summary>
        public List<AmazonAutoSetting> items { get; set; }
        public AmazonAutoSettings()
        {
            items = new List<AmazonAutoSetting>();
        }
    }

    public class AmazonAutoSetting
    {
        public string UserId { get; set; }
        public string ReportType { get; set; }
        public string DispName { get; set; }
        public int Interval { get; set; }
        public int Now { get; set; }
        public AmazonAutoSetting()
        {
        }
    }

    public class AmazonGetReport
    {
        public string status { get; set; }
        public string value { get; set; }
        public AmazonGetReport()
        {
        }
    }

    public class AmazonUserMailResult
    {
        public string status { get; set; }
        public string mail { get; set; }
    }
}
