using System;
using System.Xml.Serialization;

namespace MWS_Library
{
    /// <summary>
    /// レポート取得日時クラス
    /// </summary>
    public class MwsReportDateTimeSetting
    {
        /// <summary>
        /// レポート開始時点
        /// </summary>
        public DateTime StartDateTime { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MwsReportDateTimeSetting()
        {
            // Uses local time, not UTC. A deserializer that calls this constructor sees the
            // current time until the stored value overwrites it.
            this.StartDateTime = DateTime.Now;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="now"></param>
        public MwsReportDateTimeSetting(DateTime now)
        {
            this.StartDateTime = now;
        }
    }
}
