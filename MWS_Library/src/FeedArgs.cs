/*
 * Carries the settings one feed run needs as plain settable properties: seller credentials and
 * marketplace, the feed type and file, proxy settings, the time window, and the submission id with
 * request start and end times. Nothing here validates or defaults values; DateTime members start
 * at DateTime.MinValue and ProxyPort at 0 until set.
 */
using System;

namespace MWS_Library
{
    public class FeedArgs
    {

        // ユーザーID
        public string UserId { get; set; }
        //  動作モード(L.Live/U.UnitTest)
        public string Mode { get; set; }
        //  MWS认证密钥
        public string AccessKeyId { get; set; }
        public string SecretAccessKey { get; set; }
        public string MerchantId { get; set; }
        public string MarketplaceId { get; set; }

        public string FeedType { get; set; }
        public string FilePath { get; set; }
        public string Uid { get; set; }

        //  接続設定(true:使用 or false:使用しない)
        public bool Proxy { get; set; }
        public string ProxyHost { get; set; }
        public int ProxyPort { get; set; }

        //  前回取得時日時
        //  今回取得时日時
        public DateTime LastDateTime { get; set; }
        public DateTime NowDateTime { get; set; }

        //  Request Response
        public string FeedSubmissionId { get; set; }
        public DateTime StartRequestDateTime { get; set; }
        public DateTime EndRequestDateTime { get; set; }

        //  ダイアログ非表示
        public bool HideDialog { get; set; }
        //임시 프라이스 업로드할때 20개씩 잘라서 올리는 걸 체크하기위한 변수
        public bool IsZaikokun { get; set; }
    }
}
