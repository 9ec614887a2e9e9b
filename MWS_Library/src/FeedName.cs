/*
 * Plain data shapes for feed and report type lists. FeedName and ReportName each pair a type code
 * with a display name. FeedNames and ReportNames wrap an array of them together with a status
 * string, matching a collection reply. Nothing here validates values, so any property can stay
 * null.
 */
namespace MWS_Library
{
    /// <summary>
    /// フィードネームクラス
    /// </summary>
    public class FeedName
    {
        /// <summary>
        /// Backing field for FeedType. The accessors below store and return it unchanged, with no
        /// trimming or checks.
        /// </summary>
        private string feedType;
        public string FeedType
        {
            get
            {
                return this.feedType;
            }
            set
            {
                this.feedType = value;
            }
        }

        private string dispName;
        public string DispName
        {
            get
            {
                return this.dispName;
            }
            set
            {
                this.dispName = value;
            }
        }
    }

    /// <summary>
    /// フィードネームクラスJSONコレクション
    /// </summary>
    public class FeedNames
    {
        /// <summary>
        /// 正否ステータス
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// フィードネームクラスコレクション
        /// </summary>
        public FeedName[] Values { get; set; }
    }

    /// <summary>
    /// レポートネームクラスJSONコレクション
    /// </summary>
    public class ReportNames
    {
        /// <summary>
        /// スタータス
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// Holds whatever array was assigned. It stays null until set, so callers iterating it must
        /// handle null.
        /// </summary>
        public ReportName[] Values { get; set; }
    }

    /// <summary>
    /// レポートネームクラス
    /// </summary>
    public class ReportName
    {
        /// <summary>
        /// Same pattern as FeedName: a type code plus display name, with accessors that only store
        /// and return values.
        /// </summary>
        private string reportType;
        public string ReportType
        {
            get { return this.reportType;  }
            set { this.reportType = value;  }
        }

        private string dispName;
        public string DispName
        {
            get { return this.dispName;  }
            set { this.dispName = value;  }
        }
    }
}
