/*
 * Exercises MWS_Library directly in the test process. It covers the settings files in the shared
 * application-data folder and the status files and SQLite tables that track feed and report runs.
 * It also covers the feed data class that turns a marketplace result into a retry file and a
 * queued error mail, and small helpers for encryption, chunking, log copying and status lines.
 * Several tests use fixed file names beside the program or in shared folders, so each deletes its
 * files first to start from a known state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MWS_Library;
using Xunit;

namespace MWS.Tests
{
    /// <summary>
    /// One test covers all the settings files because every step reads and writes the same folder:
    /// first-run defaults come first, then save and load for each kind.
    /// </summary>
    public class SettingsFileTests
    {
        [Fact]
        public void SettingsFilesAreCreatedWithDefaultsThenSavedAndLoaded()
        {
            string dir = Library.GetFileSystemPath(Environment.SpecialFolder.CommonApplicationData) + "\\";
            foreach (string name in new[] { "ainfo.config", "apath.config", "adatetime.config", "check_status.config" })
            {
                File.Delete(dir + name);
            }
            // With the files gone, each load yields an empty default and ConfigLoad by id gives
            // null. The loads themselves create the four files, which the assert below checks;
            // ReportDateTimeLoad is called only for that effect.
            Assert.Empty(LocalConfig.ConfigLoad().Items);
            Assert.Null(LocalConfig.ConfigLoad("a"));
            Assert.Null(LocalConfig.PathLoad().FeedPath);
            Assert.Empty(LocalConfig.CheckStatusLoad().Items);
            LocalConfig.ReportDateTimeLoad();
            Assert.All(new[] { "ainfo.config", "apath.config", "adatetime.config", "check_status.config" }, name => Assert.True(File.Exists(dir + name)));

            var settings = new MwsSettings();
            settings.Items.Add(new MwsSetting { UserId = "a", MerchantId = "M1" });
            settings.Items.Add(new MwsSetting { UserId = "b", MerchantId = "M2" });
            LocalConfig.ConfigSave(settings);
            Assert.Equal(2, LocalConfig.ConfigLoad().Items.Count);
            // Loading by id picks the saved user whose UserId matches, here the second. An id that
            // no user has gives null.
            Assert.Equal("M2", LocalConfig.ConfigLoad("b").MerchantId);
            Assert.Null(LocalConfig.ConfigLoad("c"));

            LocalConfig.PathSave(new MwsPathSetting { ReportPath = @"C:\\Reports\Out", FeedPath = "feeds" });
            Assert.Equal("feeds", LocalConfig.PathLoad().FeedPath);
            // PathSave also writes ReportPath to DataDirectory.txt in a filewin:/ form. The
            // verbatim C:\\Reports\Out holds a doubled backslash, yet the expected line has a
            // single forward slash in its place.
            Assert.Equal("filewin:/C:/Reports/Out", File.ReadAllLines(dir + "DataDirectory.txt").Single());
            Assert.StartsWith("filewin:/" + TestPaths.Here.TrimEnd('/'), File.ReadAllLines(dir + "InstallDirectory.txt").Single());

            var start = new DateTime(2026, 3, 1, 9, 30, 0);
            LocalConfig.ReportDateTimeSave(new MwsReportDateTimeSetting(start));
            Assert.Equal(start, LocalConfig.ReportDateTimeLoad().StartDateTime);

            var status = new CheckStatus();
            var list = new CheckStatus.CheckList { TabName = "Feed" };
            list.CheckNames.Add("A");
            status.Items.Add(list);
            LocalConfig.CheckStatusSave(status);
            // GetCheckList finds a saved tab by TabName and NameExists checks its names. A tab
            // that was never saved is reported missing.
            Assert.True(LocalConfig.CheckStatusLoad().GetCheckList("Feed").NameExists("A"));
            Assert.False(LocalConfig.CheckStatusLoad().TabExists("Report"));
        }

        [Fact]
        public void StatusFileAndReportTypeConfigBesideTheProgram()
        {
            var row = new Rows { kubun = "feed", name = "Stock", status = "done", startdatetime = "s", enddatetime = "e", updatetime = "u" };
            // WriteStatus writes a Shift_JIS file named by its first argument into tmp beside the
            // program. The file holds one line: the row's six fields in order, then the history
            // file name.
            LocalConfig.WriteStatus("F77", row, "h.txt");
            Assert.Equal("feed,Stock,done,s,e,u,h.txt", File.ReadAllLines(Path.Combine(TestPaths.Here, "tmp", "F77"), Encoding.GetEncoding("shift_jis")).Single());

            Assert.Empty(LocalConfig.LoadReportTypeConfig().Items);
        }
    }

    /// <summary>
    /// Each test deletes its SQLite file from the working directory, so the tables start empty.
    /// </summary>
    public class StatusTableTests
    {
        [Fact]
        public void FeedStatusWritesUpdatesEndsAndListsActive()
        {
            File.Delete("status_feed.db");
            var status = new AmazonFeed_Status();
            status.WriteStatus("F1", "h1.txt");
            status.WriteStatus("F2", "h2.txt");
            // A second write for an existing FeedSubmissionId adds no row and keeps the first
            // history file, as the count of two and h1.txt below show.
            status.WriteStatus("F1", "other.txt");
            List<FeedStatus> active = status.GetActiveStatus();
            Assert.Equal(new[] { "F1", "F2" }, active.Select(s => s.FeedSubmissionId));
            Assert.Equal("h1.txt", active[0].HistoryFile);

            status.EndStatus("F1");
            FeedStatus left = Assert.Single(status.GetActiveStatus());
            Assert.Equal("F2", left.FeedSubmissionId);
            // EndStatus takes a row out of the active list. A row not yet ended has an empty
            // EndDt.
            Assert.Equal("", left.EndDt);
        }

        [Fact]
        public void ReportStatusReadsEachColumnAndIsScopedByMode()
        {
            File.Delete("status_report.db");
            var auto = new AmazonReport_Status("auto");
            // Both modes share status_report.db, but rows written through one are not listed by
            // the other.
            var manual = new AmazonReport_Status("manual");
            auto.WriteStatus("M1", "A1", "R9", "RT", "s", "e");
            auto.WriteStatus("M1", "A1", "R9", "RT", "s2", "e2");
            auto.WriteStatus("M1", "A1", "R10");
            manual.WriteStatus("M1", "A1", "R11");
            auto.SetGeneratedReportId("R9", "G9");

            List<ReportStatus> active = auto.GetActiveStatus();
            Assert.Equal(new[] { "R9", "R10" }, active.Select(s => s.ReportRequestId));
            Assert.Equal("G9", active[0].GeneratedReportId);
            Assert.Equal("", active[0].EndDt);
            Assert.True(DateTime.Parse(active[0].StartDt) <= DateTime.Parse(active[0].UpdateDt));

            auto.EndStatus("R9");
            Assert.Equal("R10", Assert.Single(auto.GetActiveStatus()).ReportRequestId);
            Assert.Equal("R11", Assert.Single(manual.GetActiveStatus()).ReportRequestId);
            // After these calls, TestPaths.OpenHandles must count no handle left open on the
            // database file.
            Assert.Equal(0, TestPaths.OpenHandles("status_report.db"));
        }

        [Fact]
        public void ReportSettingUpdatesTheRowsACallerInserted()
        {
            // The test inserts the rows through libSQLite itself. The setting class is then
            // expected to change RT1 in place.
            File.Delete("report.db");
            var setting = new AmazonReport_Setting();
            var db = new libSQLite("report.db", "m_amazon_report_setting");
            foreach (string name in new[] { "RT1", "RT2" })
            {
                db.Insert("INSERT INTO m_amazon_report_setting(name, lastDateTime, startDateTime) VALUES(@name, @last, @start)",
                    new Dictionary<string, string> { { "@name", name }, { "@last", "2026-01-01 00:00:00" }, { "@start", "2026-01-02 00:00:00" } });
            }
            var last = new DateTime(2026, 5, 1, 10, 0, 0);
            var start = new DateTime(2026, 5, 2, 11, 30, 0);
            setting.UpdateReportSettingLastDateTime("RT1", last);
            setting.UpdateReportSettingStartDateTime("RT1", start);

            Assert.Equal(new[] { "RT1", "RT2" }, setting.GetReportSettings().Items.Cast<ReportSetting>().Select(s => s.Name));
            ReportSetting one = setting.GetReportSetting("RT1");
            Assert.Equal(last, one.LastDateTime);
            Assert.Equal(start, one.StartDateTime);
            // RT2 keeps its inserted start of 2026-01-02 00:00:00, so the updates touch only the
            // named row. An unknown name gives null.
            Assert.Equal(new DateTime(2026, 1, 2), setting.GetReportSetting("RT2").StartDateTime);
            Assert.Null(setting.GetReportSetting("RT3"));
        }
    }

    public class FeedDataTests
    {
        /// <summary>
        /// Feed files are read and written in Shift_JIS. Header is the three lines a feed file
        /// starts with, and data rows follow it.
        /// </summary>
        private static readonly Encoding ShiftJis = Encoding.GetEncoding("Shift_JIS");
        private const string Header = "TemplateType=Offer\tVersion=1.4\r\n商品管理番号\t数量\r\nsku\tquantity\r\n";

        private static Feed_Log Log()
        {
            return new Feed_Log("uid-feed-data", "user1", "tester", "machine", "MARKET1", "MERCHANT1", "A");
        }

        [Fact]
        public void FailedRowsAndThenAllRowsAreAppendedToTheRetryFile()
        {
            string dir = TestPaths.NewFolder();
            string inFile = Path.Combine(dir, "Stock_1.txt");
            string retry = Path.Combine(dir, "Stock_retry.txt");
            File.WriteAllText(inFile, Header + "SKU1\t5\r\nSKU2\t0\r\nSKU3\t7\r\n", ShiftJis);
            var data = new AmazonFeed_Data("A", retry, Log(), Path.Combine(dir, "error.log"));
            data.SetInFilePath(inFile);
            Assert.True(data.Convert_InFile_to_DataTable(inFile));

            // Records are numbered from 1 after the header: 1 is SKU1 and 2 is SKU2, both of type
            // Error, and 3 is SKU3 of type Warning. Only the Error rows go to the retry file,
            // after the header and in input order, even though record 2 is listed last.
            data.ReturnProc("Feed Processing Summary:\r\n\tNumber of records processed\t\t3\r\n\tNumber of records successful\t\t1\r\n\r\n"
                + "original-record-number\tsku\terror-code\terror-type\terror-message\r\n"
                + "1\tSKU1\t8560\tError\tbad\r\n3\tSKU3\t99001\tWarning\tnote\r\n2\tSKU2\t8560\tError\tbad\r\n");
            Assert.Equal(Header + "SKU1\t5\r\nSKU2\t0\r\n", File.ReadAllText(retry, ShiftJis));

            // Without a result every row is appended, so the retry file now holds two blocks, each
            // led by the header.
            data.ReturnProc();
            Assert.Equal(Header + "SKU1\t5\r\nSKU2\t0\r\n" + Header + "SKU1\t5\r\nSKU2\t0\r\nSKU3\t7\r\n", File.ReadAllText(retry, ShiftJis));

            Assert.True(data.DeleteInFile());
            Assert.False(File.Exists(inFile));
            Assert.False(data.Convert_InFile_to_DataTable(inFile));
        }

        [Fact]
        public void ErrorHandlingQueuesAMailUnlessTheLogIsACode5000Warning()
        {
            string dir = TestPaths.NewFolder();
            // A fresh file name keeps the copies this test makes in the shared mtmp folder apart
            // from those of earlier runs.
            string inFile = Path.Combine(dir, "Stock_" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(inFile, Header + "SKU1\t5\r\n", ShiftJis);
            string mailDir = Path.Combine(TestPaths.Here, "mail_in");
            string sentLog = Path.Combine(TestPaths.Here, "SendEmailError.log");
            // The mail queue and the mail sender's log are emptied first, so a single queued file
            // and a single log line can be asserted.
            foreach (string old in Directory.GetFiles(mailDir)) File.Delete(old);
            File.Delete(sentLog);

            string warning = Path.Combine(dir, "warning.log");
            // Each log has six lines before its record line. A record with error code 5000 and the
            // warning type queues no mail.
            File.WriteAllText(warning, "1\n2\n3\n4\n5\n6\n1\tSKU1\t5000\t警告\tskipped\n", ShiftJis);
            var quiet = new AmazonFeed_Data("A", Path.Combine(dir, "retry.txt"), Log(), warning);
            quiet.SetInFilePath(inFile);
            quiet.ErrorHandling(true);
            Assert.Empty(Directory.GetFiles(mailDir));

            string error = Path.Combine(dir, "error_" + Guid.NewGuid().ToString("N") + ".log");
            File.WriteAllText(error, "1\n2\n3\n4\n5\n6\n1\tSKU1\t8560\tエラー\tbad\n", ShiftJis);
            var data = new AmazonFeed_Data("A", Path.Combine(dir, "retry.txt"), Log(), error);
            data.SetInFilePath(inFile);
            data.ErrorHandling(true);

            // For other codes, ErrorHandling copies the input file and the error log into mtmp
            // under prefixed names and queues a CSV mail in mail_in.
            string inCopy = Path.Combine(TestPaths.Here, "mtmp", "入力ファイル_" + Path.GetFileName(inFile) + ".txt");
            string errCopy = Path.Combine(TestPaths.Here, "mtmp", "エラーログ_" + Path.GetFileName(error));
            Assert.Equal(File.ReadAllBytes(inFile), File.ReadAllBytes(inCopy));
            Assert.Equal(File.ReadAllBytes(error), File.ReadAllBytes(errCopy));
            string mail = Assert.Single(Directory.GetFiles(mailDir, "*.csv"));
            string queued = File.ReadAllText(mail, ShiftJis);
            Assert.StartsWith("\"エラーログファイルと入力データを添付しています。", queued);
            // The queued mail ends with a quoted field naming both copies joined by a literal |.
            // The dot in the pattern matches either path separator.
            Assert.Matches("\",\"[^\"]*mtmp.入力ファイル_" + Regex.Escape(Path.GetFileName(inFile) + ".txt|")
                + "[^\"]*mtmp.エラーログ_" + Regex.Escape(Path.GetFileName(error)) + "\"$", queued);
            Assert.Equal(Path.GetFileName(mail), TestPaths.WaitForLines(sentLog, 1).Single());
        }
    }

    public class HelperTests
    {
        [Fact]
        public void EncryptDecryptRoundTripAndPlainTextComesBack()
        {
            string cipher = Library.Encrypt("secret text", "iv-value", "key-value");
            Assert.NotEqual("secret text", cipher);
            Assert.Equal("secret text", Library.Decrypt(cipher, "iv-value", "key-value"));
            // Decrypt returns text that is not a cipher unchanged.
            Assert.Equal("not a cipher", Library.Decrypt("not a cipher", "iv-value", "key-value"));
            Assert.Equal("two\r\nlines", Library.Decrypt(Library.Encrypt("two\r\nlines", "iv-value", "key-value"), "iv-value", "key-value"));
        }

        [Fact]
        public void ChunkSplitsIntoPiecesOfTheGivenSize()
        {
            // Five items in pieces of two give two full pieces and a last piece holding the one
            // remaining item.
            Assert.Equal(new[] { new[] { 1, 2 }, new[] { 3, 4 }, new[] { 5 } },
                new[] { 1, 2, 3, 4, 5 }.Chunk(2).Select(c => c.ToArray()).ToArray());
        }

        [Fact]
        public void LoggingFileCopiesWithTimestampAndArchivesSkippingMissingFiles()
        {
            string dir = TestPaths.NewFolder();
            string dest = Path.Combine(dir, "log");
            Directory.CreateDirectory(dest);
            File.WriteAllText(Path.Combine(dir, "a.txt"), "A");
            File.WriteAllText(Path.Combine(dir, "b.txt"), "B");
            string zipPath = Path.Combine(dir, "log.zip");

            // missing.txt does not exist and is skipped. The destination is passed with
            // backslashes.
            new Library.Logging().LoggingFile(new[] { Path.Combine(dir, "a.txt"), Path.Combine(dir, "missing.txt"), Path.Combine(dir, "b.txt") }, dest.Replace('/', '\\'), zipPath);

            string[] copies = Directory.GetFiles(dest).Select(Path.GetFileName).OrderBy(n => n).ToArray();
            Assert.Equal(2, copies.Length);
            // Each copy is named by a 17-digit timestamp, an underscore and the original name.
            // Both copies share one timestamp.
            Assert.Matches(@"^\d{17}_a\.txt$", copies[0]);
            Assert.Equal(copies[0].Substring(0, 17) + "_b.txt", copies[1]);
            using (ZipArchive zip = ZipFile.OpenRead(zipPath))
            {
                Assert.Equal(copies, zip.Entries.Select(e => e.Name).OrderBy(n => n));
            }
        }

        [Fact]
        public void StatusOutAppendsTimestampedLinesBesideTheProgram()
        {
            string sts = Path.Combine(TestPaths.Here, "proc.sts");
            File.Delete(sts);
            var status = new StatusOut();
            status.Out("first");
            status.Out("second");
            // After two Out calls and one Write, proc.sts beside the program holds two lines. Each
            // line is a timestamp, then a comma and the message in quotes.
            status.Write();
            string[] lines = File.ReadAllLines(sts);
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(",\"second\"", lines[1]);
            Assert.True(DateTime.Parse(lines[0].Split(new[] { ",\"" }, StringSplitOptions.None)[0]) <= DateTime.Now);
        }
    }
}
