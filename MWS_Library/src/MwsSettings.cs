/*
 * Configuration shapes for XML serialization. MwsSetting holds one account's ids, keys, directory
 * and proxy values, and MwsSettings lists them.
 */
using System.Xml.Serialization;

namespace MWS_Library
{
    /// <summary>
    /// MWS設定ファイルクラス
    /// </summary>
    public class MwsSetting
    {
        public string UserId { get; set; }
        public string MerchantId { get; set; }
        public string MarketPlaceId { get; set; }
        public string AccessKey { get; set; }
        public string SecretKey { get; set; }
        public string DirPath { get; set; }
        public bool Proxy { get; set; }
        public string ProxyHost { get; set; }
        public string ProxyPort { get; set; }
        public string MwsAuthToken { get; set; }

        public MwsSetting()
        {
        }
    }

    /// <summary>
    /// MWS設定ファイルからMWS設定クラスを参照するためのコレクションクラス
    /// </summary>
    public class MwsSettings
    {
        /// <summary>
        /// ArrayList is untyped, so XmlArrayItem tells XmlSerializer that each element is an
        /// MwsSetting.
        /// </summary>
        [XmlArrayItem(typeof(MwsSetting))]
        public System.Collections.ArrayList Items;

        public MwsSettings()
        {
            // Starting with an empty list means a new instance serializes with no items rather
            // than a null Items.
            Items = new System.Collections.ArrayList();
        }
    }
}
