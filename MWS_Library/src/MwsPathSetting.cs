namespace MWS_Library
{
    /// <summary>
    /// MWSPATHクラス
    /// </summary>
    public class MwsPathSetting
    {
        /// <summary>
        /// Report PATH Member
        /// </summary>
        public string ReportPath { get; set; }

        /// <summary>
        /// Feed Path Member
        /// </summary>
        public string FeedPath { get; set; }

        public MwsPathSetting()
        {
        }
    }
}
