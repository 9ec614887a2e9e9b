/*
 * Tracks report requests in the t_amazon_report_status table of status_report.db, one row per
 * reportRequestId, scoped by the mode string given to the constructor. WriteStatus inserts a row
 * under this mode the first time it sees an id and updates that row afterwards.
 * SetGeneratedReportId and EndStatus fill later columns by request id alone. GetActiveStatus
 * returns only rows of this mode whose endDt is NULL, so a request stays active from its first
 * WriteStatus until EndStatus. Times are local yyyy-MM-dd HH:mm:ss text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;

namespace MWS_Library
{
    public class AmazonReport_Status
    {
        private const string DB_NAME = "status_report.db";
        private const string TABLE_NAME = "t_amazon_report_status";

        private libSQLite db;

        /// <summary>
        /// Set once in the constructor. It filters GetActiveStatus and is written into each
        /// inserted row, but the updates and the existence check ignore it.
        /// </summary>
        private string mode;

        /// <summary>
        /// GetActiveStatus reads columns by position, so positions 6 to 10 must stay
        /// reportRequestId, startDt, endDt, updateDt and GeneratedReportId.
        /// </summary>
        private List<string> FieldNames = new List<string> {
            "mode",
            "merchantId",
            "marketplaceId",
            "reportType",
            "requestStartDt",
            "requestEndDt",
            "reportRequestId",
            "startDt",
            "endDt",
            "updateDt",
            "GeneratedReportId"
        };

        /// <summary>
        /// 初期化
        /// </summary>
        public AmazonReport_Status(string paramMode)
        {
            this.db = new libSQLite(AmazonReport_Status.DB_NAME, AmazonReport_Status.TABLE_NAME);
            // The table is created only when it is missing, so existing rows of every mode are
            // kept.
            if (!this.db.ExistsTable())
            {
                this.db.CreateTable(this.FieldNames);
            }
            this.mode = paramMode;
        }

        /// <summary>
        /// アクティブなステータスを取得する
        /// </summary>
        /// <returns></returns>
        public List<ReportStatus> GetActiveStatus()
        {
            List<ReportStatus> reportStatus = new List<ReportStatus>();
            // The mode is inlined with single quotes doubled, and a null mode is compared as the
            // empty string.
            string sql = "SELECT * FROM " + AmazonReport_Status.TABLE_NAME + " WHERE mode = '" + (this.mode ?? "").Replace("'", "''") + "' and endDt IS NULL";
            SQLiteDataReader sqlDataReader = db.Select(sql);
            while (sqlDataReader.Read())
            {
                // merchantId, marketplaceId, reportType and the request window are not copied into
                // the result; NULL columns come back as empty strings.
                ReportStatus item = new ReportStatus
                {
                    ReportRequestId = sqlDataReader.GetValue(6).ToString(),
                    StartDt = sqlDataReader.GetValue(7).ToString(),
                    EndDt = sqlDataReader.GetValue(8).ToString(),
                    UpdateDt = sqlDataReader.GetValue(9).ToString(),
                    GeneratedReportId = sqlDataReader.GetValue(10).ToString()
                };

                reportStatus.Add(item);
            }
            sqlDataReader.Close();
            return reportStatus;
        }

        public void SetGeneratedReportId(string ReportRequestId, string GeneratedReportId)
        {
            // Matches by reportRequestId in any mode and also refreshes updateDt.
            string sql = "UPDATE " + AmazonReport_Status.TABLE_NAME + " SET GeneratedReportId = @GeneratedReportId, updateDt = @updateDt WHERE reportRequestId = @reportRequestId";
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("@GeneratedReportId", GeneratedReportId);
            param.Add("@updateDt", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            param.Add("@reportRequestId", ReportRequestId);
            db.Update(sql, param);
        }

        /// <summary>
        /// 終了を書き込む
        /// </summary>
        /// <param name="reportRequestId"></param>
        public void EndStatus(string reportRequestId)
        {
                // Matches by reportRequestId in any mode; after this the row drops out of
                // GetActiveStatus.
                string sql = "UPDATE " + AmazonReport_Status.TABLE_NAME + " SET endDt=@endDt WHERE reportRequestId = @reportRequestId";
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("@endDt", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                param.Add("@reportRequestId", reportRequestId);
                db.Update(sql, param);

        }

        /// <summary>
        /// 状況を書き込む
        /// </summary>
        /// <param name="MerchantId"></param>
        /// <param name="MarketplaceId"></param>
        /// <param name="ReportRequestId"></param>
        public void WriteStatus(string MerchantId, string MarketplaceId, string ReportRequestId)
        {
            string sql = "";
            Dictionary<string, string> param;
            // The existence check looks only at reportRequestId, but the update also needs
            // matching merchantId and marketplaceId, so an id stored under another merchant or
            // marketplace leaves every row unchanged and adds none.
            if (ReportRequestIdExists(ReportRequestId))
            {
                sql = "UPDATE " + AmazonReport_Status.TABLE_NAME + " SET updateDt=@updateDt WHERE merchantId = @merchantId AND marketplaceId = @marketplaceId AND reportRequestId = @reportRequestId";

                param = new Dictionary<string, string>();
                param.Add("@updateDt", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                param.Add("@merchantId", MerchantId);
                param.Add("@marketplaceId", MarketplaceId);
                param.Add("@reportRequestId", ReportRequestId);
                db.Update(sql, param);
            }
            else
            {
                // A first call inserts with this instance's mode, sets startDt and updateDt to the
                // same time and leaves endDt NULL.
                sql = "INSERT INTO " + AmazonReport_Status.TABLE_NAME + "(mode,merchantId,marketplaceId,reportRequestId,startDt,updateDt) VALUES(@mode,@merchantId, @marketplaceId, @reportRequestId,@startDt,@updateDt)";
                param = new Dictionary<string, string>();
                param.Add("@mode", this.mode);
                param.Add("@merchantId", MerchantId);
                param.Add("@marketplaceId", MarketplaceId);
                param.Add("@reportRequestId", ReportRequestId);
                param.Add("@startDt", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                param.Add("@updateDt", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                db.Insert(sql, param);

            }
        }

        /// <summary>
        /// Same upsert as the three-argument overload, plus the report type and the requested start
        /// and end. These are stored as given without reformatting, and an update on an existing id
        /// overwrites all three.
        /// </summary>
        public void WriteStatus(string MerchantId, string MarketplaceId, string ReportRequestId, string ReportType, string RequestStartDateTime, string RequestEndDateTime)
        {
            string sql = "";
            Dictionary<string, string> param;
            if (ReportRequestIdExists(ReportRequestId))
            {
                sql = "UPDATE " + AmazonReport_Status.TABLE_NAME + " SET reportType=@reportType, requestStartDt=@requestStartDt, requestEndDt=@requestEndDt, updateDt=@updateDt WHERE merchantId = @merchantId AND marketplaceId = @marketplaceId AND reportRequestId = @reportRequestId";

                param = new Dictionary<string, string>();
                param.Add("@reportType", ReportType);
                param.Add("@requestStartDt", RequestStartDateTime);
                param.Add("@requestEndDt", RequestEndDateTime);
                param.Add("@updateDt", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                param.Add("@merchantId", MerchantId);
                param.Add("@marketplaceId", MarketplaceId);
                param.Add("@reportRequestId", ReportRequestId);
                db.Update(sql, param);
            }
            else
            {
                // Unlike the three-argument insert, this one fills reportType, requestStartDt and
                // requestEndDt; GeneratedReportId and endDt still start as NULL.
                sql = "INSERT INTO " + AmazonReport_Status.TABLE_NAME + "(mode,merchantId,marketplaceId,reportType,requestStartDt,requestEndDt,reportRequestId,startDt,updateDt) VALUES(@mode,@merchantId,@marketplaceId,@reportType,@requestStartDt,@requestEndDt,@reportRequestId,@startDt,@updateDt)";
                param = new Dictionary<string, string>();
                param.Add("@mode", this.mode);
                param.Add("@merchantId", MerchantId);
                param.Add("@marketplaceId", MarketplaceId);
                param.Add("@reportType", ReportType);
                param.Add("@requestStartDt", RequestStartDateTime);
                param.Add("@requestEndDt", RequestEndDateTime);
                param.Add("@reportRequestId", ReportRequestId);
                param.Add("@startDt", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                param.Add("@updateDt", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                db.Insert(sql, param);

            }
        }


        /// <summary>
        /// ReportRequestIdが存在しているかチェック
        /// </summary>
        /// <param name="reportRequestId"></param>
        /// <returns></returns>
        private bool ReportRequestIdExists(string reportRequestId)
        {
            bool ret = false;

            // The id is inlined with single quotes doubled, so a'b becomes 'a''b', and null is
            // counted as the empty string; the count covers rows of every mode.
            string sql = "SELECT count(*) FROM " + AmazonReport_Status.TABLE_NAME + " WHERE reportRequestId = '" + (reportRequestId ?? "").Replace("'", "''") + "'";
            SQLiteDataReader sqlDataReader = db.Select(sql);
            // count(*) always yields one row, so reading column 0 after a single Read is enough.
            sqlDataReader.Read();
            int count = sqlDataReader.GetInt32(0);
            sqlDataReader.Close();
            if (count > 0)
            {
                ret = true;
            }
            return ret;
        }
    }

}
