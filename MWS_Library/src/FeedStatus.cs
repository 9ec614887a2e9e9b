// 概要    ：取得-返信情報を管理します。
// ----------------------------------------------------------
// ・XMLの保存場所
//	[version][MarketWebServer]\ConfigFiles\FeedStatus.xml
// ----------------------------------------------------------
namespace MWS_Library
{
    /// <summary>
    /// 取得-返信情報を管理します。
    /// </summary>
    public class FeedStatus
    {
        /// <summary>
        /// FeedSubmissionId。
        /// </summary>
        public string FeedSubmissionId { get; set; }
        /// <summary>
        /// 取得開始日時。
        /// </summary>
        public string StartDt { get; set; }
        /// <summary>
        /// 取得終了日時。
        /// </summary>
        public string EndDt { get; set; }
        /// <summary>
        /// 更新日時。
        /// </summary>
        public string UpdateDt { get; set; }
        /// <summary>
        /// ダウンロードファイル名。
        /// </summary>
        public string HistoryFile { get; set; }
    }

}
