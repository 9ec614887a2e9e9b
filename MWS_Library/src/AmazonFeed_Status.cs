/*
 * Records feed submissions in the t_amazon_feed_status table of status_feed.db through libSQLite,
 * one row per submission id. WriteStatus inserts a row with start and update times the first time
 * it sees an id, and later only refreshes updateDt. EndStatus stamps endDt, and GetActiveStatus
 * returns the rows whose endDt is still NULL, so a submission stays active from its first
 * WriteStatus until EndStatus. All times are local time as yyyy-MM-dd HH:mm:ss text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;

namespace MWS_Library
{
    public class AmazonFeed_Status
    {
        private const string DB_NAME = "status_feed.db";
        private const string TABLE_NAME = "t_amazon_feed_status";

        private libSQLite db;

        /// <summary>
        /// Column order matters: GetActiveStatus reads fields by position 0 to 4 in this order.
        /// </summary>
        private List<string> FieldNames = new List<string> {
            "feedSubmissionId",
            "startDt",
            "endDt",
            "updateDt",
            "historyFile"
        };
       
        public AmazonFeed_Status()
        {
            this.db = new libSQLite(AmazonFeed_Status.DB_NAME, AmazonFeed_Status.TABLE_NAME);
            // Creates the table only when it is missing, so an existing database keeps its rows.
            if (!this.db.ExistsTable())
            {
                this.db.CreateTable(this.FieldNames);
            }
        }
              
        public List<FeedStatus> GetActiveStatus()
        {
            List<FeedStatus> feedStatus = new List<FeedStatus>();
            string sql = "SELECT * FROM " + AmazonFeed_Status.TABLE_NAME + " WHERE endDt IS NULL";
            SQLiteDataReader sqlDataReader = db.Select(sql);
            while (sqlDataReader.Read())
            {
                FeedStatus item = new FeedStatus();
                String s1 = sqlDataReader.GetString(0);
                // Values go through GetValue(...).ToString(), so a NULL column such as endDt comes
                // back as an empty string rather than null.
                item.FeedSubmissionId = sqlDataReader.GetValue(0).ToString();
                item.StartDt = sqlDataReader.GetValue(1).ToString();
                item.EndDt = sqlDataReader.GetValue(2).ToString();
                item.UpdateDt = sqlDataReader.GetValue(3).ToString();
                item.HistoryFile = sqlDataReader.GetValue(4).ToString();

                feedStatus.Add(item);
            }
            sqlDataReader.Close();
            return feedStatus;
        }

        /// <summary>
        /// 終了を書き込む
        /// </summary>
        /// <param name="feedSubmissionId"></param>
        public void EndStatus(string feedSubmissionId)
        {
            // Updates every row with this id; an unknown id changes nothing.
            string sql = "UPDATE " + AmazonFeed_Status.TABLE_NAME + " SET endDt=@endDt WHERE feedSubmissionId = @feedSubmissionId";
            db.Update(sql, new Dictionary<string, string> {
                    { "@endDt", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                    { "@feedSubmissionId", feedSubmissionId }
                });

        }

        /// <summary>
        /// 状況を書き込む
        /// </summary>
        /// <param name="feedSubmissionId"></param>
        /// <param name="historyFile"></param>
        public void WriteStatus(string feedSubmissionId, string historyFile)
        {
            string sql = "";
            // For an existing id only updateDt changes, so historyFile and startDt keep the values
            // from the first call and the historyFile argument is not used.
            if (FeedSubmissionIdExists(feedSubmissionId))
            {
                sql = "UPDATE " + AmazonFeed_Status.TABLE_NAME + " SET updateDt=@updateDt WHERE feedSubmissionId = @feedSubmissionId";

                db.Update(sql, new Dictionary<string, string> {
                    { "@updateDt", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                    { "@feedSubmissionId", feedSubmissionId }
                });
            }
            else
            {
                // endDt is left out, so the new row starts with NULL and shows up in
                // GetActiveStatus.
                sql = "INSERT INTO " + AmazonFeed_Status.TABLE_NAME + "(feedSubmissionId, startDt, updateDt, historyFile) VALUES(@feedSubmissionId,@startDt,@updateDt,@historyFile)";

                db.Insert(sql, new Dictionary<string, string> {
                    { "@feedSubmissionId", feedSubmissionId },
                    { "@startDt", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                    { "@updateDt", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                    { "@historyFile", historyFile }
                });

            }
        }

        /// <summary>
        /// FeedSubmissionIdが存在しているかチェック
        /// </summary>
        /// <param name="feedSubmissionId"></param>
        /// <returns></returns>
        private bool FeedSubmissionIdExists(string feedSubmissionId)
        {
            bool ret = false;

            // The id is inlined as a literal with each single quote doubled, so a'b becomes
            // 'a''b'; null is treated as an empty string.
            string sql = "SELECT count(*) FROM " + AmazonFeed_Status.TABLE_NAME + " WHERE feedSubmissionId = '" + (feedSubmissionId ?? "").Replace("'", "''") + "'";
            SQLiteDataReader sqlDataReader = db.Select(sql);
            sqlDataReader.Read();
            int count = sqlDataReader.GetInt32(0);
            sqlDataReader.Close();
            if (count > 0)
            {
                return true;
            }
            return ret;

        }
    }

}
