/*
 * Reads and updates per-report-type time settings in the m_amazon_report_setting table of
 * report.db, creating the table when it is missing. The two Get methods turn each row into a
 * ReportSetting by parsing both stored times with DateTime.Parse. The two Update methods rewrite
 * one time for a name in yyyy-MM-dd HH:mm:ss form. Updates never insert, so a name must already
 * have a row before its times can change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;

namespace MWS_Library
{
    public class AmazonReport_Setting
    {
        private const string DB_NAME = "report.db";
        private const string TABLE_NAME = "m_amazon_report_setting";

        private libSQLite db;

        /// <summary>
        /// The Get methods read column positions 0 to 2 in this order.
        /// </summary>
        private List<string> FieldNames = new List<string> { //カラム名リスト
            "name",
            "lastDateTime",
            "startDateTime"
        };

        /// <summary>
        /// 初期化
        /// </summary>
        public AmazonReport_Setting()
        {
            this.db = new libSQLite(AmazonReport_Setting.DB_NAME, AmazonReport_Setting.TABLE_NAME);
            if (!this.db.ExistsTable())
            {
                this.db.CreateTable(this.FieldNames);
            }
        }

        /// <summary>
        /// レポート設定を全件取得
        /// </summary>
        /// <returns></returns>
        public ReportSettings GetReportSettings()
        {
            ReportSettings reportSettings = new ReportSettings();
            string sql = "SELECT * FROM m_amazon_report_setting";
            SQLiteDataReader sqlDataReader = db.Select(sql);
            while (sqlDataReader.Read())
            {
                // Both time columns must hold parseable text: a NULL reads back as an empty
                // string, DateTime.Parse then throws, and the whole read stops.
                ReportSetting reportSetting = new ReportSetting
                {
                    Name = sqlDataReader.GetValue(0).ToString(),
                    LastDateTime = DateTime.Parse(sqlDataReader.GetValue(1).ToString()),
                    StartDateTime = DateTime.Parse(sqlDataReader.GetValue(2).ToString())
                };
                reportSettings.Items.Add(reportSetting);
            }
            sqlDataReader.Close();
            return reportSettings;
        }

        /// <summary>
        /// レポートサイクルで完了した終了時間を取得
        /// </summary>
        /// <param name="ReportType"></param>
        /// <returns></returns>
        public ReportSetting GetReportSetting(string ReportType)
        {
            ReportSetting reportSetting = null;
            // Single quotes are doubled so the name forms a valid SQL literal; null is treated as
            // an empty string.
            string sql = "SELECT * FROM m_amazon_report_setting WHERE name='" + (ReportType ?? "").Replace("'", "''") + "'";
            SQLiteDataReader sqlDataReader = db.Select(sql);
            // If several rows share the name, the last one read wins; with no match the result
            // stays null.
            while (sqlDataReader.Read())
            {
                reportSetting = new ReportSetting
                {
                    Name = sqlDataReader.GetValue(0).ToString(),
                    LastDateTime = DateTime.Parse(sqlDataReader.GetValue(1).ToString()),
                    StartDateTime = DateTime.Parse(sqlDataReader.GetValue(2).ToString())
                };
            }
            sqlDataReader.Close();
            return reportSetting;
        }

        /// <summary>
        /// Configの最終受信時間を更新する
        /// </summary>
        /// <param name="ReportType"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public bool UpdateReportSettingLastDateTime(string ReportType, DateTime dt)
        {
            // Writes the time as local yyyy-MM-dd HH:mm:ss, the text form that DateTime.Parse
            // reads back in the Get methods.
            string sql = "UPDATE " + AmazonReport_Setting.TABLE_NAME + " SET lastDateTime=@lastDt WHERE name=@reportType";
            db.Update(sql, new Dictionary<string, string> {
                    { "@lastDt", dt.ToString("yyyy-MM-dd HH:mm:ss") },
                    { "@reportType", ReportType }
                });
            // Returns true whether or not a row with this name was changed.
            return true;
        }

        /// <summary>
        /// Configの監視開始時間を更新する
        /// </summary>
        /// <param name="ReportType"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public bool UpdateReportSettingStartDateTime(string ReportType, DateTime dt)
        {
            string sql = "UPDATE " + AmazonReport_Setting.TABLE_NAME + " SET startDateTime=@startDt WHERE name=@reportType";
            db.Update(sql, new Dictionary<string, string> {
                    { "@startDt", dt.ToString("yyyy-MM-dd HH:mm:ss") },
                    { "@reportType", ReportType }
                });
            return true;
        }
    }
}
