using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using MWS_Library;
using Xunit;

namespace MWS.Tests
{
    /// <summary>
    /// MWS_Feed_Run started the way a user starts it, from its output folder, with what a user
    /// saves first in the product's settings folder, against the stand-in API server.
    /// </summary>
    public class LauncherTests : IDisposable
    {
        private static readonly string Launcher = TestPaths.Output("MWS_Feed_Run");
        private static readonly string Settings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Example Systems", "MWS");
        private readonly string feeds = TestPaths.NewFolder();
        private readonly string feedLog = Path.Combine(Launcher, "MWS_Feed.log");
        private readonly string configLog = Path.Combine(Launcher, "MWS_Config.log");

        public LauncherTests()
        {
            Directory.CreateDirectory(Settings);
            File.Delete(feedLog);
            File.Delete(configLog);
        }

        public void Dispose()
        {
            File.Delete(Path.Combine(Settings, "ainfo.config"));
            File.Delete(Path.Combine(Settings, "apath.config"));
        }

        private void SaveUserAndFeedFiles()
        {
            var users = new MwsSettings();
            users.Items.Add(new MwsSetting { UserId = "user1", MarketPlaceId = "MARKET1", MerchantId = "MERCHANT1", MwsAuthToken = "token1" });
            Save(users, "ainfo.config");
            Save(new MwsPathSetting { FeedPath = feeds, ReportPath = feeds }, "apath.config");
            Directory.CreateDirectory(Path.Combine(feeds, "A"));
            foreach (string name in new[] { "Stock_0412.txt", "Stock_0412_Result.txt", "Price.txt" })
            {
                File.WriteAllText(Path.Combine(feeds, "A", name), "");
            }
        }

        private static void Save<T>(T value, string name)
        {
            using (FileStream stream = File.Create(Path.Combine(Settings, name)))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
            }
        }

        private static void Run(string arguments)
        {
            var start = new ProcessStartInfo("mono", @"'.\MWS_Feed_Run.exe' " + arguments) { UseShellExecute = false, WorkingDirectory = Launcher };
            // MONO_IOMAP=all lets Mono resolve the backslash and letter-case differences in the
            // Windows-style paths used here.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process launcher = Process.Start(start))
            {
                Assert.True(launcher.WaitForExit(60000));
                Assert.Equal(0, launcher.ExitCode);
            }
        }

        private string[] UploaderRuns(int count)
        {
            TestPaths.WaitForLines(feedLog, count);
            // The extra second lets any uploader started beyond the expected count reach the log,
            // so a surplus line fails the comparison.
            Thread.Sleep(1000);
            return File.ReadAllLines(feedLog).OrderBy(l => l).ToArray();
        }

        [Fact]
        public void AutoRunMakesFeedFoldersAndStartsTheUploaderPerWaitingFile()
        {
            SaveUserAndFeedFiles();
            Run("");
            Assert.True(Directory.Exists(Path.Combine(feeds, "B")));
            // Stock_0412_Result.txt gets no line. Each waiting file gives the feed name, the file
            // path, folder A as feed type and the run type auto.
            Assert.Equal(new[] { "Price\t" + feeds + "/A/Price.txt\tA\tauto", "Stock\t" + feeds + "/A/Stock_0412.txt\tA\tauto" }, UploaderRuns(2));
            Assert.False(File.Exists(configLog));
        }

        [Fact]
        public void ManualRunStartsOnlyTheNamedFeed()
        {
            SaveUserAndFeedFiles();
            // With arguments the run is manual. Only the second argument, the feed name, is
            // checked here.
            Run("ignored Stock");
            Assert.Equal(new[] { "Stock\t" + feeds + "/A/Stock_0412.txt\tA\tmanual" }, UploaderRuns(1));
        }

        [Fact]
        public void WithNoSavedUserOnlyTheSettingsProgramIsStarted()
        {
            File.Delete(Path.Combine(Settings, "ainfo.config"));
            Run("");
            Assert.Single(File.ReadAllLines(configLog));
            Thread.Sleep(1000);
            Assert.False(File.Exists(feedLog));
        }
    }
}
