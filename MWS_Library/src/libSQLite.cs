/*
 * Runs SQL against one SQLite database file, with a table name fixed at construction for
 * CreateTable and ExistsTable. Each method opens its own connection from the stored connection
 * string. All of them except Select close it before returning, while Select hands the connection
 * to the returned reader. Overloads taking a dictionary bind its entries as named parameters; the
 * others run the query text as given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;

namespace MWS_Library
{
    /// <summary>
    /// SQLite操作用のクラスです。
    /// </summary>
    public class libSQLite
    {
        private string DBName;
        private string TableName;
        private string ConnectionString;

        /// <summary>
        /// libSQLiteクラスのコンストラクター
        /// </summary>
        /// <param name="paramDBName">DB名</param>
        /// <param name="paramTableName">テーブル名</param>
        public libSQLite(string paramDBName, string paramTableName)
        {
            this.DBName = paramDBName;
            this.TableName = paramTableName;
            // DBName is used as the data source path, e.g. "data.db" gives "Data Source=data.db".
            this.ConnectionString = "Data Source=" + this.DBName;
        }

        /// <summary>
        /// SQLiteDataReaderを返します。
        /// </summary>
        /// <param name="Query">検索クエリ</param>
        /// <returns>SQLiteDataReader</returns>
        public SQLiteDataReader Select(string Query)
        {
            // No using here: the connection must stay open while the caller reads, so the caller
            // has to close or dispose the returned reader.
            SQLiteConnection db = new SQLiteConnection(this.ConnectionString);
            db.Open();

            SQLiteCommand command = db.CreateCommand();
            command.CommandText = Query;
            // Closing the reader closes its connection too.
            return command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
        }

        /// <summary>
        /// UPDATE文を実行します。
        /// </summary>
        /// <param name="Query">更新クエリ</param>
        public void Update(string Query)
        {
            // Update and Insert run ExecuteNonQuery in the same way; the method name does not
            // restrict which statement Query holds.
            using (SQLiteConnection db = new SQLiteConnection(this.ConnectionString))
            {
                db.Open();
                using (SQLiteCommand command = db.CreateCommand())
                {
                    command.CommandText = Query;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// UPDATE文を実行します。
        /// </summary>
        /// <param name="Query"></param>
        /// <param name="param"></param>
        public void Update(string Query, Dictionary<string, string> param)
        {
            using (SQLiteConnection db = new SQLiteConnection(this.ConnectionString))
            {
                db.Open();
                using (SQLiteCommand command = db.CreateCommand())
                {
                    command.CommandText = Query;
                    // Each dictionary entry fills its placeholder, e.g. {"@id":"5"} fills @id in
                    // Query; values are bound as strings.
                    ReplaceParam(command, param).ExecuteNonQuery();
                }
            }
        }


        /// <summary>
        /// INSERT文を実行します。
        /// </summary>
        /// <param name="Query">SQL文</param>
        public void Insert(string Query)
        {
            using (SQLiteConnection db = new SQLiteConnection(this.ConnectionString))
            {
                db.Open();
                using (SQLiteCommand command = db.CreateCommand())
                {
                    command.CommandText = Query;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// INSERT文を実行します。
        /// </summary>
        /// <param name="Query">SQL文</param>
        /// <param name="param">パラメーターの格納されたDictionaryクラス</param>
        public void Insert(string Query, Dictionary<string, string> param)
        {
            using (SQLiteConnection db = new SQLiteConnection(this.ConnectionString))
            {
                db.Open();
                using (SQLiteCommand command = db.CreateCommand())
                {
                    command.CommandText = Query;
                    ReplaceParam(command, param).ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// パラメーターを置き換えます。
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        private SQLiteCommand ReplaceParam(SQLiteCommand cmd, Dictionary<string, string> param)
        {
            // Adds the entries to the command's parameter list and returns the same command, so
            // the call can be chained.
            foreach (KeyValuePair<string, string> kvp in param)
            {
                cmd.Parameters.Add(new SQLiteParameter(kvp.Key, kvp.Value));
            }
            return cmd;
        }

        /// <summary>
        /// SQLiteにテーブルを作成します。
        /// </summary>
        /// <param name="FieldNames">フィールド名のコレクション</param>
        /// <returns>作成済み=true</returns>
        public bool CreateTable(List<string> FieldNames)
        {
            string query;

            // TableName and each field's text are pasted into the SQL, so the fields carry their
            // own types: ["id INTEGER","name TEXT"] gives CREATE TABLE T(id INTEGER,name TEXT).
            query = "CREATE TABLE " + this.TableName + "(";

            foreach (string FieldName in FieldNames)
            {
                query += FieldName + ",";
            }

            // Drops the last comma; with no fields the text becomes CREATE TABLE T(), which SQLite
            // rejects with an error that is rethrown below.
            query = query.TrimEnd(',');
            query += ")";

            using (SQLiteConnection db = new SQLiteConnection(this.ConnectionString))
            {
                db.Open();
                using (SQLiteCommand command = db.CreateCommand())
                {
                    command.CommandText = query;
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (SQLiteException ex)
                    {
                        // An existing table is detected by the error text; because success also
                        // returns true, the method either returns true or throws, and never
                        // returns false.
                        if (ex.Message.Contains("already exists"))
                        {
                            // テーブル既存だった場合は常にtrueで
                            return true;
                        }
                        throw ex;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 対象のテーブルがあるかどうかを調べます。
        /// </summary>
        /// <returns>有り=true/無し=false</returns>
        public bool ExistsTable()
        {
            bool result = false;
            using (SQLiteConnection db = new SQLiteConnection(this.ConnectionString))
            {
                // Counts the rows in sqlite_master for a table with exactly this name, bound as
                // @name.
                string query = "SELECT count(*) FROM sqlite_master WHERE type='table' AND name=@name";
                db.Open();
                using (SQLiteCommand command = db.CreateCommand())
                {
                    command.CommandText = query;
                    command.Parameters.Add(new SQLiteParameter("@name", this.TableName));
                    using (SQLiteDataReader sdr = command.ExecuteReader())
                    {
                        // count(*) yields a single row, and Read still guards against an empty
                        // result.
                        if (sdr.Read() && sdr.GetInt32(0) > 0)
                        {
                            result = true;
                        }
                    }
                }
            }
            return result;   //無し
        }

    }
}
