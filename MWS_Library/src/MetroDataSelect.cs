/*
 * Sets up scheduled report runs. On load it asks the server about the account, which decides
 * whether the mail panel is shown and whether the combo box is filled with report display names;
 * every later handler maps the combo text back to a ReportName through listReportNames. The first
 * tile writes a Task Scheduler XML file for the chosen report type, puts its path on the clipboard
 * and opens the scheduler console. Choosing a report loads its stored start date and time into
 * groupBox2, where the unlock, save and relock buttons edit that value and send it back to the
 * server.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;


namespace MWS_Library
{
    public partial class MetroDataSelect : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Its UserId, MarketPlaceId and MerchantId together form the key for every server call
        /// made here.
        /// </summary>
        private MwsSetting setting;

        /// <summary>
        /// Filled only during load; handlers look entries up by DispName with Find, so the first
        /// entry with a matching name wins if names repeat.
        /// </summary>
        private List<ReportName> listReportNames = new List<ReportName>();
        /// <summary>
        /// Cached at load so metroTile1_Click can require a mail address only for these accounts.
        /// </summary>
        private Boolean IsZaikokun;

        public MetroDataSelect(MwsSetting setting)
        {
            this.setting = setting;
            InitializeComponent();
        }

 
        private void MetroDataSelect_Load(object sender, EventArgs e)
        {
            ServerConfig dbserver = new ServerConfig();
            AmazonUserResult ret = dbserver.GetAmazonUserInfo(setting.UserId, setting.MarketPlaceId, setting.MerchantId);
            IsZaikokun = ret.IsZaikokun;

            if(ret.IsZaikokun == false)
            {
                // groupBox1 starts at x 962 in a 1358-wide form, so a width of 950 cuts off the
                // mail panel and leaves only the report controls visible.
                base.Size = new Size(950, base.Size.Height);
                
            }
            else
            {
                // Setting Text raises TextChanged, which turns metroTile3 blue and enables it; the
                // next two lines must come after it so a freshly loaded address starts with the
                // save tile off.
                string mail = dbserver.GetZaikokunMail(setting.UserId, setting.MarketPlaceId, setting.MerchantId);
                txtZaikokunMail.Text = mail;
                metroTile3.Enabled = false;
                metroTile3.Style = MetroFramework.MetroColorStyle.Silver;
            }

            // When HideDialog is false the combo box and listReportNames stay empty, so the output
            // tile can only show the no-selection error.
            if (ret.HideDialog == true)
            {

                ReportNames retReportNames = dbserver.GetUserReportAuth(setting.UserId, setting.MarketPlaceId, setting.MerchantId);
                if (retReportNames.Values != null)
                {
                    listReportNames = retReportNames.Values.ToList<ReportName>();

                    foreach (ReportName a in retReportNames.Values)
                    {
                        metroComboBox1.Items.Add(a.DispName);
                    }
                }
            }


        }

   

        private void metroTile1_Click(object sender, EventArgs e)
        {
            MwsPathSetting pathSet = LocalConfig.PathLoad();


            // Trim makes an address of only spaces count as missing.
            if (IsZaikokun == true && txtZaikokunMail.Text.Trim().Length <= 0)
            {
                MetroFramework.MetroMessageBox.Show(this, "データ転送メールアドレスは必須です。", "アドレス指定なし", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Assembly assem = System.Reflection.Assembly.GetEntryAssembly(); //実行しているエグゼファイル名を取得
            // Keeps everything up to and including the last backslash, so "C:\App\X.exe" becomes
            // "C:\App\"; MWS_Report.exe is then expected in that folder.
            string myAssemblyPath = assem.Location.Substring(0, assem.Location.LastIndexOf(@"\")) + @"\";
            
            string rTypeName = "";


            // Returns null when the combo text matches no display name, including when nothing is
            // selected.
            ReportName select = listReportNames.Find(x => x.DispName == metroComboBox1.Text);
            if (select != null)
            {
                rTypeName = select.ReportType;

                // Task schema 1.2: a weekly calendar trigger starting today at 08:00 local time,
                // Monday to Friday, every week.
                string autoSchedulerXml = "";
                autoSchedulerXml += "<?xml version=\"1.0\" encoding=\"UTF-16\" ?>";
                autoSchedulerXml += "<Task version=\"1.2\" xmlns=\"http://schemas.microsoft.com/windows/2004/02/mit/task\">";
                autoSchedulerXml += "<RegistrationInfo>";
                autoSchedulerXml += "<Author>Example Systems</Author>";
                autoSchedulerXml += "</RegistrationInfo>";
                autoSchedulerXml += "<Triggers>";
                autoSchedulerXml += "  <CalendarTrigger>";
                autoSchedulerXml += "<StartBoundary>" + DateTime.Now.ToString("yyyy-MM-dd") + "T08:00:00</StartBoundary>";
                autoSchedulerXml += "<Enabled>true</Enabled>";
                autoSchedulerXml += "<ScheduleByWeek>";
                autoSchedulerXml += "<DaysOfWeek>";
                autoSchedulerXml += "  <Monday />";
                autoSchedulerXml += "  <Tuesday />";
                autoSchedulerXml += "  <Wednesday />";
                autoSchedulerXml += "  <Thursday />";
                autoSchedulerXml += "  <Friday />";
                autoSchedulerXml += "</DaysOfWeek>";
                autoSchedulerXml += "<WeeksInterval>1</WeeksInterval>";
                autoSchedulerXml += "</ScheduleByWeek>";
                autoSchedulerXml += "</CalendarTrigger>";
                autoSchedulerXml += "</Triggers>";
                autoSchedulerXml += "<Actions Context=\"Author\">";
                autoSchedulerXml += "<Exec>";
                autoSchedulerXml += "<Command>";
                // SecurityElement.Escape turns XML special characters such as & and < into
                // entities, so the path and arguments cannot break the document.
                autoSchedulerXml += System.Security.SecurityElement.Escape(myAssemblyPath) + "MWS_Report.exe";  //自分自身の実行ファイル
                autoSchedulerXml += "</Command>";
                autoSchedulerXml += "<Arguments>";
                // The resulting arguments are "auto" "<UserId>" "<ReportType>", each in double
                // quotes and separated by spaces.
                autoSchedulerXml += @"""auto"" ";   //auto実行指定
                autoSchedulerXml += @"""" + System.Security.SecurityElement.Escape(setting.UserId) + @""" ";   //ユーザー指定
                autoSchedulerXml += @"""" + System.Security.SecurityElement.Escape(rTypeName) + @"""";   //レポートタイプ
                autoSchedulerXml += "</Arguments>";
                autoSchedulerXml += "</Exec>";
                autoSchedulerXml += "</Actions>";
                autoSchedulerXml += "</Task>";

                // Backslashes and slashes in the display name become underscores, so a name like
                // "A/B" gives "[自動設定]A_B.xml" in ReportPath and not a subfolder.
                string path = pathSet.ReportPath + @"\"+"[自動設定]" + select.DispName.Replace("\\", "_").Replace("/", "_") + ".xml";
                //共通のファイルを作成して暫定的に置く
                System.IO.StreamWriter file = new System.IO.StreamWriter(path,false,Encoding.GetEncoding("utf-16"));
                // The writer uses UTF-16 to match the encoding stated in the XML header, and it
                // overwrites any existing file because append is false.
                file.Write(autoSchedulerXml);
                file.Close();
                // The file path is placed on the clipboard, and the working directory is set to
                // ReportPath, before the Task Scheduler console opens, where the file can be
                // imported.
                Clipboard.SetText(path); //XMLの置いている場所をクリップボードに入れる
                //作業ディレクトリを変更
                System.Environment.CurrentDirectory = pathSet.ReportPath;
                //スケジューラを起動する
                Process.Start("Taskschd.msc");
                
            }else{
                MetroFramework.MetroMessageBox.Show(this, "レポートタイプが選択されていません", "レポートタイプを選択して下さい", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private void metroTile2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void metroTextBox1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The saved address stays as typed, untrimmed; the tile stays off until the text changes
        /// again.
        /// </summary>
        private void metroTile3_Click(object sender, EventArgs e)
        {
            ServerConfig dbserver = new ServerConfig();
            dbserver.UpdateZaikokunMail(setting.UserId, setting.MarketPlaceId, setting.MerchantId, txtZaikokunMail.Text);
            MetroFramework.MetroMessageBox.Show(this, "メールアドレス", "保存", MessageBoxButtons.OK, MessageBoxIcon.Information);


            metroTile3.Style = MetroFramework.MetroColorStyle.Silver;
            metroTile3.Enabled = false;

        }

        /// <summary>
        /// Fires for any change, whether typed or set in code.
        /// </summary>
        private void txtZaikokunMail_TextChanged(object sender, EventArgs e)
        {
            metroTile3.Style = MetroFramework.MetroColorStyle.Blue;
            metroTile3.Enabled = true;
        }

        private void txtZaikokunMail_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Both pickers receive the same DateTime: one shows its date part, the other, in Time
        /// format, its time part. The edit panel is enabled only when the server answers "OK".
        /// </summary>
        private void metroComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ServerConfig dbserver = new ServerConfig();
            ReportName select = listReportNames.Find(x => x.DispName == metroComboBox1.Text);
            ReportSetting ret = dbserver.GetReportSetting(setting.UserId, setting.MarketPlaceId, setting.MerchantId, select.ReportType);
            if (ret.status == "OK")
            {
                dtpStartDate.Value = ret.StartDateTime;
                dtpStartTime.Value = ret.StartDateTime;
                groupBox2.Enabled = true;
            }
            else
            {
                groupBox2.Enabled = false;
            }

        }

        // 一時的にデータの保存しておく場所
        DateTime tmpDate = DateTime.Now;
        /// <summary>
        /// Snapshot of the picker values taken at unlock, so relocking without saving can put them
        /// back.
        /// </summary>
        DateTime tmpTime = DateTime.Now;
        
        /// <summary>
        /// The tile caption itself holds the lock state; the "ロック" caption means the pickers are
        /// currently editable.
        /// </summary>
        private void tileModify_Click(object sender, EventArgs e)
        {

            if (tileModify.Text == "ロック")
            {
                // Relocking discards any edits by restoring the snapshot.
                dtpStartDate.Value = tmpDate;
                dtpStartTime.Value = tmpTime;
                tileModify.Text = "ロック解除";

                tileSave.Enabled = false;
                tileSave.Style = MetroFramework.MetroColorStyle.Silver;
                dtpStartDate.Enabled = false;
                dtpStartTime.Enabled = false;

            }
            else
            {
                // Snapshot first, then unlock the pickers and the save tile.
                tmpDate = dtpStartDate.Value;
                tmpTime = dtpStartTime.Value;
                tileModify.Text = "ロック";

                tileSave.Enabled = true;
                tileSave.Style = MetroFramework.MetroColorStyle.Blue;
                dtpStartDate.Enabled = true;
                dtpStartTime.Enabled = true;

            }
        }

        /// <summary>
        /// The value sent is the date from dtpStartDate formatted "yyyy-MM-dd " followed by the
        /// time from dtpStartTime formatted "HH:mm:ss", parsed back into one DateTime.
        /// </summary>
        private void tileSave_Click(object sender, EventArgs e)
        {
            ServerConfig dbserver = new ServerConfig();
            ReportName select = listReportNames.Find(x => x.DispName == metroComboBox1.Text);
            dbserver.ResetAmazonStoreDatetimeInfo(setting.UserId,  setting.MarketPlaceId, setting.MerchantId, select.ReportType,
                DateTime.Parse(dtpStartDate.Value.ToString("yyyy-MM-dd ") + dtpStartTime.Value.ToString("HH:mm:ss")));
            // Returns to the locked state without restoring the snapshot, so the values just saved
            // stay on screen.
            tileModify.Text = "ロック解除";

            tileSave.Enabled = false;
            tileSave.Style = MetroFramework.MetroColorStyle.Silver;
            dtpStartDate.Enabled = false;
            dtpStartTime.Enabled = false;
        }



    }
}
