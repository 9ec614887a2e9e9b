/*
 * Drives two WinForms screens through their real controls. MetroDataSelect loads a report's start
 * time from the API server, lets it be unlocked, edited and saved, and then writes a task file and
 * hands it to the task scheduler, whose log under stubs is checked. DataSelectDetail keeps a
 * per-item interval in a dictionary that the caller owns. Private designer fields are reached by
 * reflection through Control<T>, so renaming such a field on the form breaks these tests. The
 * first test changes server state, because it saves a new start time for the orders report.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MetroFramework.Controls;
using MWS_Library;
using Xunit;

namespace MWS.Tests
{
    /// <summary>
    /// The two screens under Xvfb, through the real controls, against the stand-in API server.
    /// The paths that show a message box are left out: under Xvfb it waits for a click.
    /// </summary>
    public class ScreenTests
    {
        /// <summary>
        /// Report type that index 1 of the combo maps to; it is the key for GetReportSetting and is
        /// expected in the task arguments.
        /// </summary>
        private const string Orders = "_GET_FLAT_FILE_ORDERS_DATA_";

        /// <summary>
        /// Reads a private instance field by name, not a control by its Name property. A misspelt
        /// name makes GetField return null and GetValue throw, and a wrong T throws at the cast.
        /// </summary>
        private static T Control<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        [Fact]
        public void AutoRunDialogListsReportsSavesTheStartAndWritesTheTask()
        {
            // A fresh temp folder serves as both the report and the feed path, and the task XML is
            // later expected in it.
            string reports = TestPaths.NewFolder();
            LocalConfig.PathSave(new MwsPathSetting { ReportPath = reports, FeedPath = reports });
            var setting = new MwsSetting { UserId = "user1", MarketPlaceId = "MARKET1", MerchantId = "MERCHANT1" };
            var server = new ServerConfig();
            // Read before the form opens, so the pickers can be compared with what the server
            // held.
            DateTime shown = server.GetReportSetting("user1", "MARKET1", "MERCHANT1", Orders).StartDateTime;
            string taskLog = Path.Combine(TestPaths.Root, "stubs", "Taskschd.log");
            // Deleted so that WaitForLines waits for this run's line and not one left over from an
            // earlier run.
            File.Delete(taskLog);
            // Restored in finally, so that a directory change made while the form runs cannot
            // affect later tests.
            string cwd = Environment.CurrentDirectory;
            try
            {
                using (var form = new MetroDataSelect(setting))
                {
                    form.Show();
                    var combo = Control<MetroComboBox>(form, "metroComboBox1");
                    Assert.Equal(new[] { "出品詳細レポート", "注文レポート" }, combo.Items.Cast<string>());

                    // Selecting the orders report enables the settings group and fills the pickers
                    // from the server.
                    combo.SelectedIndex = 1;
                    var date = Control<DateTimePicker>(form, "dtpStartDate");
                    var time = Control<DateTimePicker>(form, "dtpStartTime");
                    Assert.True(Control<GroupBox>(form, "groupBox2").Enabled);
                    // Date and time sit in separate pickers, so only the date part of one and the
                    // time of day of the other are compared.
                    Assert.Equal(shown.Date, date.Value.Date);
                    Assert.Equal(shown.TimeOfDay, time.Value.TimeOfDay);

                    var modify = Control<MetroTile>(form, "tileModify");
                    // Unlocks editing; the tile caption switches to the lock text.
                    modify.PerformClick();
                    Assert.Equal("ロック", modify.Text);
                    // Only the date part of dtpStartDate and the time part of dtpStartTime count:
                    // 2026-04-05 and 07:15 combine to 2026-04-05 07:15:00, as checked after
                    // saving.
                    date.Value = new DateTime(2026, 4, 5);
                    time.Value = new DateTime(2000, 1, 1, 7, 15, 0);
                    // Saving relocks the form: the caption goes back, the pickers are disabled and
                    // the server holds the combined value.
                    Control<MetroTile>(form, "tileSave").PerformClick();
                    Assert.Equal("ロック解除", modify.Text);
                    Assert.False(date.Enabled);
                    Assert.Equal(new DateTime(2026, 4, 5, 7, 15, 0), server.GetReportSetting("user1", "MARKET1", "MERCHANT1", Orders).StartDateTime);

                    // Writes the task file, named after the display name, as UTF-16 in the report
                    // folder. Its arguments carry auto, the user id and the report type. The
                    // scheduler log is written by another process, so it is polled.
                    Control<MetroTile>(form, "metroTile1").PerformClick();
                    string task = File.ReadAllText(Path.Combine(reports, "[自動設定]注文レポート.xml"), Encoding.Unicode);
                    Assert.Contains("<Arguments>\"auto\" \"user1\" \"" + Orders + "\"</Arguments>", task);
                    Assert.Equal("started in " + reports, TestPaths.WaitForLines(taskLog, 1).Single());
                }
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }

        [Fact]
        public void IntervalPanelGivesANewFeed30AndStoresChanges()
        {
            var detail = new Dictionary<string, int> { { "A", 120 } };
            using (var form = new Form())
            {
                var panel = new DataSelectDetail("MARKET1", "MERCHANT1");
                // The panel works on the caller's dictionary itself, so writes made through the UI
                // show up in detail.
                panel.SetDetail(detail);
                panel.chkListDataType.Items.AddRange(new object[] { "A", "B" });
                form.Controls.Add(panel);
                form.Show();

                // B has no entry yet, so selecting it adds 30 and shows that value.
                panel.chkListDataType.SelectedIndex = 1;
                Assert.Equal(30, detail["B"]);
                Assert.Equal(30, panel.numericUpDown1.Value);
                // A changed value is written back under the currently selected key.
                panel.numericUpDown1.Value = 60;
                Assert.Equal(60, detail["B"]);

                // Selecting A shows its stored 120 and leaves B's 60 in place, so the dictionary
                // ends with exactly these two entries.
                panel.chkListDataType.SelectedIndex = 0;
                Assert.Equal(120, panel.numericUpDown1.Value);
                Assert.Equal(new Dictionary<string, int> { { "A", 120 }, { "B", 60 } }, detail);

                var swapped = new Dictionary<string, int>();
                // After SetDetail, writes go to the new dictionary while A stays selected, so
                // swapped gains A = 90 even though it had no A.
                panel.SetDetail(swapped);
                panel.numericUpDown1.Value = 90;
                Assert.Equal(90, swapped["A"]);
            }
        }
    }
}
