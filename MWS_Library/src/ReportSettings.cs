/*
 * Settings and status records for reports, shaped for XML serialization. ReportSettings holds
 * ReportSetting entries keyed by Name, and GetReportSetting finds one by report type. ReportStatus
 * stores a request's ids, dates and history file, all as strings.
 */
using System;
using System.Xml.Serialization;

namespace MWS_Library
{
    /// <summary>
    /// レポート設定ファイルクラス
    /// </summary>
    public class ReportSetting
    {
        /// <summary>
        /// 正否ステータス
        /// </summary>
        public string status { get; set; }

        private string _name;
        /// <summary>
        /// レポートネーム
        /// </summary>
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        private DateTime _lastdatetime;
        /// <summary>
        /// 最終取得日時
        /// </summary>
        public DateTime LastDateTime
        {
            get { return this._lastdatetime; }
            set { this._lastdatetime = value; }
        }

        private DateTime _startdatetime;
        /// <summary>
        /// 取得開始日
        /// </summary>
        public DateTime StartDateTime
        {
            get { return this._startdatetime; }
            set { this._startdatetime = value; }
        }

    }

    /// <summary>
    /// レポート設定ファイルからレポート設定クラスを参照するためのコレクションクラス
    /// </summary>
    public class ReportSettings
    {
        /// <summary>
        /// ArrayList is untyped, so XmlArrayItem tells XmlSerializer that each element is a
        /// ReportSetting.
        /// </summary>
        [XmlArrayItem(typeof(ReportSetting))]
        public System.Collections.ArrayList Items;

        public ReportSettings()
        {
            Items = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Linear scan comparing Name to ReportType with ordinal, case-sensitive equality. With
        /// duplicate names the first entry wins; with no match, or an empty list, it returns null.
        /// </summary>
        public ReportSetting GetReportSetting(string ReportType)
        {
            // The foreach casts each element to ReportSetting, so an item of any other type added
            // to Items throws InvalidCastException here.
            foreach(ReportSetting o in Items)
            {
                if(o.Name == ReportType)
                {
                    return o;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// レポートステータスクラス
    /// </summary>
    public class ReportStatus
    {
        /// <summary>
        /// レポートリクエストID
        /// </summary>
        public string ReportRequestId { get; set; }

        /// <summary>
        /// 抽出開始日
        /// </summary>
        public string StartDt { get; set; }

        /// <summary>
        /// 抽出終了日
        /// </summary>
        public string EndDt { get; set; }

        /// <summary>
        /// 更新日
        /// </summary>
        public string UpdateDt { get; set; }

        /// <summary>
        /// ヒストリーファイル
        /// </summary>
        public string HistoryFile { get; set; }

        /// <summary>
        /// 生成レポートID
        /// </summary>
        public string GeneratedReportId { get; set; }
    } 
}
