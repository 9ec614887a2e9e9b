using System;

namespace MWS_Library
{
    /// <summary>
    /// Report情報パラメータクラス
    /// </summary>
    public class ReportArgs
    {
        /// <summary>
        /// ユーザID
        /// </summary>
        public string UserId { get; set; }
        /// <summary>
        /// 動作モード
        /// </summary>
        public string Mode { get; set; }
        /// <summary>
        /// AWSアクセスキー
        /// </summary>
        public string AccessKeyId { get; set; }
        /// <summary>
        /// SECRET KEY
        /// </summary>
        public string SecretAccessKey { get; set; }
        /// <summary>
        /// MWSリソースID
        /// </summary>
        public string MerchantId { get; set; }
        /// <summary>
        /// MSW市場ID
        /// </summary>
        public string MarketplaceId { get; set; }
        /// <summary>
        /// レポートタイプ
        /// </summary>
        public string ReportType { get; set; }
        /// <summary>
        /// ファイルパス
        /// </summary>
        public string FilePath { get; set; }
        /// <summary>
        /// UID
        /// </summary>
        public string Uid { get; set; }
        /// <summary>
        /// プロキシ使用フラグ
        /// </summary>
        public bool Proxy { get; set; }
        /// <summary>
        /// プロキシホスト
        /// </summary>
        public string ProxyHost { get; set; }
        /// <summary>
        /// プロキシーポート
        /// </summary>
        public int ProxyPort { get; set; }
        /// <summary>
        /// 最終レポートレポート日
        /// </summary>
        public DateTime LastDateTime { get; set; }
        /// <summary>
        /// 当日
        /// </summary>
        public DateTime NowDateTime { get; set; }
        /// <summary>
        /// レポートリクエスト要求ID
        /// </summary>
        public string ReportRequestId { get; set; }
        /// <summary>
        /// レポートリクエスト開始日時
        /// </summary>
        public DateTime StartRequestDateTime { get; set; }
        /// <summary>
        /// レポートリクエスト終了日時
        /// </summary>
        public DateTime EndRequestDateTime { get; set; }
        /// <summary>
        /// ダイアログ非表示フラグ
        /// </summary>
        public bool HideDialog { get; set; }
        /// <summary>
        /// 在庫更新フラグ
        /// </summary>
        public bool IsZaikokun { get; set; }
    }
}
