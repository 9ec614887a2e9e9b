/*
 * Turns a tab-separated Shift_JIS feed file and the response to it into an error-return file, and
 * mails error details when asked. Convert_InFile_to_DataTable must run first: it loads the input
 * rows into _dtIn and keeps the first three lines as _Header. ReturnProc(string) then parses the
 * response. When the response has data rows, Matching appends the input rows whose sku has an
 * error-type row; otherwise ReturnProc() appends every input row. Both write _Header first, to the
 * _ErrorReturn path. ErrorHandling and DeleteInFile act on the input and error files independently
 * of that flow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Reflection;

namespace MWS_Library
{
    public class AmazonFeed_Data
    {
        /// <summary>
        /// Input rows as text columns; replaced on each Convert_InFile_to_DataTable call and read
        /// by both ReturnProc overloads and Matching.
        /// </summary>
        private DataTable _dtIn;
        private string _FeedType;
        /// <summary>
        /// The first three input lines, each ending in \r\n, written ahead of the rows in every
        /// error-return write.
        /// </summary>
        private string _Header;
        /// <summary>
        /// Path of the file that ReturnProc() and Matching append to.
        /// </summary>
        private string _ErrorReturn;
        private string _InFile;
        private Feed_Log _log;
        private string _OwnPath;
        private string _ErrorFile;

        public string InFile
        {
            get
            {
                return _InFile;
            }
            set
            {
                _InFile = value;
            }
        }

        public AmazonFeed_Data(string FeedType, string strErrorReturn, Feed_Log log, string ErrorFile)
        {
            this._dtIn = new DataTable();
            this._FeedType = FeedType;
            this._ErrorReturn = strErrorReturn;
            this._log = log;
            this._ErrorFile = ErrorFile;

            // Directory of the entry assembly with a trailing backslash, e.g. C:\app\tool.exe
            // gives C:\app\; the mail step builds all its paths under it.
            Assembly asm = Assembly.GetEntryAssembly();
            this._OwnPath = asm.Location.Substring(0, asm.Location.LastIndexOf(@"\")) + @"\";
        }

        public void SetInFilePath(string strInFile)
        {
            _InFile = strInFile;
        }

        public void ErrorHandling(bool mailFlag)
        {

            string ErrorLog = "";
            using (StreamReader sr = new StreamReader(this._ErrorFile, Encoding.GetEncoding("Shift_JIS")))
            {
                ErrorLog = sr.ReadToEnd();
            }
            // Index 6 is the seventh line; its tab fields 2 and 3 hold the code and level checked
            // below, and a file with fewer lines or fields keeps mailFlag as passed.
            string[] logLines = ErrorLog.Split("\n".ToCharArray());
            if (logLines.Length >= 7)
            {
                string[] logParams = logLines[6].Split("\t".ToCharArray());
                if (logParams.Length > 3)
                {
                    string logErrorCode = logParams[2];
                    string logErrorLevel = logParams[3];
                    if (logErrorCode == "5000" && logErrorLevel == "警告")
                    {
                        // A code 5000 warning suppresses the mail; mailFlag is a by-value
                        // parameter, so the change stays inside this method.
                        mailFlag = false;
                    }
                }
            }
            
            //メール送信
            if (mailFlag)
            {
                try
                {
                    // Copies go to the mtmp folder with prefixed names; File.Copy throws if a
                    // target already exists, and the outer catch then ends the method without
                    // sending.
                    string InData = _OwnPath + @"mtmp\入力ファイル_" + Path.GetFileName(InFile) + ".txt";
                    string ErrData = _OwnPath + @"mtmp\エラーログ_" + Path.GetFileName(_ErrorFile);
                    File.Copy(InFile, InData);
                    File.Copy(_ErrorFile, ErrData);

                    AdvancedSettings settings = new AdvancedSettings();
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(AdvancedSettings));

                    // The config is read before any request file is written, so a missing or
                    // unreadable config also ends in the outer catch.
                    using (FileStream fs = new FileStream(_OwnPath + @"SendEmailAdvanced.config", FileMode.Open, FileAccess.Read))
                    {
                        settings = (AdvancedSettings)serializer.Deserialize(fs);
                    }
                    //ストリームの閉じる

                    //bodyプロパティ作成
                    string bodyMes = "エラーログファイルと入力データを添付しています。\r\n確認して下さい。\r\n\r\n\r\n################################################\r\n#\r\n#  ※エラーの発生したデータは基本的に\r\n#  \u3000次回更新時、再度処理されます。\r\n#\r\n#  \u3000・設定が間違っている\r\n#  \u3000などの場合には、エラーが発生し続けます。\r\n#\r\n#  \u3000同じエラーが出続けていている場合\r\n#\r\n#  \u3000・在庫数は正しく更新されているか\r\n#  \u3000・該当の商品が更新先に存在しているか\r\n#  \u3000・設定は正しいか\r\n#\r\n#  \u3000お手数ですが念のためご確認下さい。\r\n#\r\n################################################\r\n\r\n";
                    // One CSV line of two quoted fields: the body text, then the two copy paths
                    // joined by |.
                    string errorString = "\"" + bodyMes + "\",\"" + InData + "|" + ErrData + "\"";

                    // A new GUID names each request file, so separate failures write separate
                    // files.
                    string fileName = System.Guid.NewGuid().ToString();
                    
                    try
                    {
                        // The file is written before SendEmailError.exe starts, so it already
                        // exists when the process runs; a write failure is ignored and the process
                        // starts anyway.
                        using (StreamWriter sw = new StreamWriter(_OwnPath + settings.InputDirectory + @"\" + fileName + ".csv", false, System.Text.Encoding.GetEncoding("shift_jis")))
                        {
                            sw.WriteLine(errorString);

                            sw.Flush();
                            sw.Close();
                        }
                    }
                    catch (System.IO.FileNotFoundException)
                    {
                    }
                    catch (System.IO.IOException)
                    {
                    }

                    try
                    {
                        // Launch errors are swallowed, and the method does not wait for the
                        // process to finish.
                        System.Diagnostics.Process.Start(_OwnPath + @"SendEmailError.exe");
                    }
                    catch (Exception)
                    {
                    }
                }
                catch (System.Exception)
                {
                    //この時点でのエラーについては。
                }
            }
        }

        /// <summary>
        /// 入力ファイルを削除
        /// </summary>
        /// <returns></returns>
        public bool DeleteInFile()
        {
            try
            {
                FileInfo fi = new FileInfo(this._InFile);
                if (fi.Exists)
                {
                    // FileInfo.Delete refuses read-only files, so the attribute is cleared first.
                    if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        fi.Attributes = FileAttributes.Normal;
                    }
                    fi.Delete();
                }
            }
            catch (Exception)
            {
                //入力ファイルの削除に失敗
                return false;
            }

            // Also true when the file did not exist; false only when an exception was thrown.
            return true;
        }

        /// <summary>
        /// フィード出力ファイルDataTable化
        /// </summary>
        /// <param name="InFilePath"></param>
        /// <returns></returns>
        public bool Convert_InFile_to_DataTable(string InFilePath)
        {
            // Resets the table and header so that a failed or short read leaves no data from a
            // previous file.
            this._dtIn = new DataTable();
            List<string> ListIn = new List<string>();
            this._Header = "";
            try
            {
                //入力ファイルオープン
                StreamReader sr = new StreamReader(InFilePath, Encoding.GetEncoding("Shift_JIS"));

                int i = 0;
                //入力ファイルをDataTable化
                while (sr.Peek() >= 0)
                {
                    if (i < 3)
                    {
                        //ヘッダー文字列は使用時に必要なので保持しておく
                        string strLinebuf = sr.ReadLine();
                        this._Header += strLinebuf + "\r\n";

                        //ListInに代入
                        ListIn.Add(strLinebuf);
                    }
                    else
                    {
                        ListIn.Add(sr.ReadLine());
                    }
                    i++;
                }
                //入力ファイルクローズ
                sr.Close();
                sr.Dispose();
            }
            catch (Exception ex)
            {
                //ファイルを開く以前のエラーなので、メッセージ
                this._log.ErrorWrite(this, MethodBase.GetCurrentMethod(), "入力ファイルが見つかりませんでした。", InFilePath, null);
                this._log.ErrorWrite(this, MethodBase.GetCurrentMethod(), ex.ToString(), InFilePath, null);
                // Only a read failure returns false; a file of three lines or fewer returns true
                // with an empty table.
                return false;
            }
            if (ListIn.Count > 3)
            {
                //ヘッダーは使用しないため、行移動の際に除去する。
                ListIn.RemoveRange(0, 2);

                string[] Columns = ListIn[0].Split('\t');
                for (int i = 0; i < Columns.Length; i++)
                {
                    //列作成
                    this._dtIn.Columns.Add(Columns[i], typeof(string));
                }

                for (int i = 1; i < ListIn.Count; i++)
                {
                    Columns = ListIn[i].Split('\t');
                    DataRow dr = this._dtIn.NewRow();
                    // Fields fill the columns in order, so a data line must not have more tab
                    // fields than the column line.
                    dr.ItemArray = Columns;
                    this._dtIn.Rows.Add(dr);
                }
            }

            return true;
        }

        /// <summary>
        /// Amazon 返答メソッド
        /// </summary>
        /// <param name="strResult"></param>
        public void ReturnProc(string strResult)
        {
            List<string> strLines = new List<string>();

            StringReader sr = new StringReader(strResult);

            while (sr.Peek() >= 0)
            {
                strLines.Add(sr.ReadLine());
            }

            DataTable dt = new DataTable();

            // The response has four leading lines before its column line, so more than five lines
            // means at least one data row remains after removing them.
            if (strLines.Count > 5)
            {
                strLines.RemoveRange(0, 4);

                string[] Columns = strLines[0].Split('\t');
                for (int i = 0; i < Columns.Length; i++)
                {
                    //列作成
                    dt.Columns.Add(Columns[i], typeof(string));
                }

                for (int i = 1; i < strLines.Count; i++)
                {
                    Columns = strLines[i].Split('\t');
                    DataRow dr = dt.NewRow();
                    dr.ItemArray = Columns;
                    dt.Rows.Add(dr);
                }

                // With data rows present, only the matched input rows are written back.
                Matching(dt);
            }
            else
            {
                // A response without data rows sends every input row back through ReturnProc().
                ReturnProc();
            }
        }

        /// <summary>
        /// Amazon 返答メソッド
        /// </summary>
        public void ReturnProc()
        {
            string newbody = "";
            for (int i = 0; i < this._dtIn.Rows.Count; i++)
            {
                string strLine = "";

                for (int j = 0; j < this._dtIn.Columns.Count; j++)
                {
                    // Values are trimmed and tab-joined, and the trailing tab is removed below.
                    strLine += this._dtIn.Rows[i][j].ToString().Trim() + "\t";
                }

                if (strLine.Length > 0)
                {
                    strLine = strLine.Substring(0, strLine.Length - 1);
                }
                newbody += strLine + "\r\n";
            }

            string body = this._Header + newbody;

            try
            {
                // Opened in append mode, so repeated calls add the header and rows after any
                // existing content.
                using (StreamWriter sw = new StreamWriter(this._ErrorReturn, true, System.Text.Encoding.GetEncoding("shift_jis")))
                {
                    sw.Write(body);
                    sw.Flush();
                    sw.Close();
                }
            }
            catch (System.IO.FileNotFoundException ex)
            {
                this._log.ErrorWrite(this, MethodBase.GetCurrentMethod(), ex.ToString(), this._InFile);
            }
            catch (System.IO.IOException ex)
            {
                this._log.ErrorWrite(this, MethodBase.GetCurrentMethod(), ex.ToString(), this._InFile);
            }
        }

        /// <summary>
        /// 入力データとエラーファイルのマッチング
        /// </summary>
        /// <param name="dtError"></param>
        public bool Matching(DataTable dtError)
        {
            //エラーに含まれる列（在庫のみ。ファイルによってallは小文字。）
            string CheckColumnIn = "";
            // The input and error tables may name the key column sku or SKU; lowercase is tried
            // first.
            if (this._dtIn.Columns.Contains("sku"))
            {
                CheckColumnIn = "sku";
            }
            else if (this._dtIn.Columns.Contains("SKU"))
            {
                CheckColumnIn = "SKU";
            }
            //エラーに含まれる列
            string CheckColumnErr = "";
            if (dtError.Columns.Contains("sku"))
            {
                CheckColumnErr = "sku";
            }
            else if (dtError.Columns.Contains("SKU"))
            {
                CheckColumnErr = "SKU";
            }


            // If either table lacks a sku column, nothing is written and the method still returns
            // true.
            if (CheckColumnIn.Length > 0 && CheckColumnErr.Length > 0)
            {
                //データ格納用変数
                string newbody = "";
                //入力データの行毎に
                for (int i = 0; i < this._dtIn.Rows.Count; i++)
                {
                    for (int j = 0; j < dtError.Rows.Count; j++)
                    {
                        //入力データで比較する項目の値が、エラーファイルに含まれていたら
                        if (this._dtIn.Rows[i][CheckColumnIn].ToString().Trim() == dtError.Rows[j][CheckColumnErr].ToString().Trim())
                        {
                            //エラーファイルの行のerror-typeが、エラーであった場合
                            if ((dtError.Columns.Contains("エラータイプ") && dtError.Rows[j]["エラータイプ"].ToString().IndexOf("エラー") > -1) || (dtError.Columns.Contains("error-type") && dtError.Rows[j]["error-type"].ToString().IndexOf("Error") > -1))
                            {
                                //データ格納用変数
                                string newLine = "";
                                for (int k = 0; k < this._dtIn.Columns.Count; k++)
                                {
                                    newLine += this._dtIn.Rows[i][k].ToString().Trim() + "\t";
                                }
                                newLine = newLine.TrimEnd('\t');
                                newbody += newLine + "\r\n";
                            }
                            // Every matched error row is removed and j is stepped back, so each
                            // error row is used once. An input row is written once per matching
                            // error row: error rows A Error, A Error with input A write A twice.
                            dtError.Rows.RemoveAt(j);
                            j--;
                        }
                    }
                }

                // The header is written even when no rows matched.
                string body = this._Header + newbody;
                
                try
                {
                    // Appended like ReturnProc(); write failures are logged and return false.
                    using (StreamWriter sw = new StreamWriter(this._ErrorReturn, true, System.Text.Encoding.GetEncoding("shift_jis")))
                    {
                        sw.Write(body);
                        sw.Flush();
                        sw.Close();
                    }
                }
                catch (System.IO.FileNotFoundException ex)
                {
                    this._log.ErrorWrite(this, MethodBase.GetCurrentMethod(), ex.ToString(), this._InFile);
                    return false;
                }
                catch (System.IO.IOException ex)
                {
                    this._log.ErrorWrite(this, MethodBase.GetCurrentMethod(), ex.ToString(), this._InFile);
                    return false;
                }
            }

            return true;
        }
    }
}
