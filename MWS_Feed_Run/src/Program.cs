/*
 * Acts as a launcher for feed jobs. It makes sure at least one account is configured, running the
 * config tool once if none is. It then creates a folder under the feed path for each feed type
 * that the server authorizes for each account. Finally it starts MWS_Feed.exe once for every
 * non-result file found in the feed path's subfolders, optionally limited by a feed name given on
 * the command line.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using MWS_Library;

namespace MWS_Feed_Run
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            string manual_Feed_Name = "";
            // The feed name is the second argument. With fewer than two arguments it stays empty,
            // which selects auto mode for every file.
            if (args.Length >= 2)
            {
                manual_Feed_Name = args[1];
            }

            var thisApp = Assembly.GetExecutingAssembly();
            // This is the folder of the running exe, with a trailing backslash, so the sibling
            // executables can be started from it.
            string ExePath = thisApp.Location.Substring(0, thisApp.Location.LastIndexOf("\\")) + "\\";

            if (LocalConfig.ConfigLoad().Items.Count < 1)
            {
                //打开Config进行配置
                Process.Start(ExePath + "MWS_Config.exe").WaitForExit();
                // The config is reloaded after the config tool exits. If it is still empty, the
                // program quits without processing anything.
                if (LocalConfig.ConfigLoad().Items.Count < 1)
                {
                    Application.Exit();
                    return;
                }
            }

            MwsSettings Config = LocalConfig.ConfigLoad();
            MwsPathSetting PathConfig = LocalConfig.PathLoad();

            //设置目录初始化
            ServerConfig SC = new ServerConfig();
            foreach (MwsSetting setting in Config.Items)
            {
                FeedNames FN = SC.GetUserFeedAuth(setting.UserId, setting.MarketPlaceId, setting.MerchantId);
                if (FN.Status == "OK")
                {
                    foreach (FeedName feed in FN.Values)
                    {
                        if (!Directory.Exists(PathConfig.FeedPath + "\\" + feed.FeedType))
                        {
                            try
                            {
                                // Creation failures are ignored, so a folder that can't be made is
                                // simply missing from the scan below.
                                Directory.CreateDirectory(PathConfig.FeedPath + "\\" + feed.FeedType);
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }

            // Every subfolder is scanned, not only the ones created above.
            string[] dirs = Directory.GetDirectories(PathConfig.FeedPath);
            foreach (string dir in dirs)
            {
                string[] files = Directory.GetFiles(dir);
                if (files.Length == 0) continue;
                foreach (string file in files)
                {
                    if (Path.GetFileNameWithoutExtension(file).IndexOf("_Result") >= 0) continue;
                    string Feed_Name = Path.GetFileName(Path.GetFileNameWithoutExtension(file));
                    // For example, "Stock_01.txt" gives "Stock", which is compared with the manual
                    // feed name.
                    if (Feed_Name.IndexOf("_") > -1) Feed_Name = Feed_Name.Substring(0, Feed_Name.IndexOf("_"));
                    // The feed type is the name of the folder that holds the file.
                    string Feed_Type = Path.GetFileName(Path.GetDirectoryName(file));
                    if (Feed_Name == manual_Feed_Name || manual_Feed_Name == "")
                    {
                        string Run_type = "manual";
                        string Run_Name = manual_Feed_Name;
                        if (manual_Feed_Name == "")
                        {
                            Run_type = "auto";
                            Run_Name = Feed_Name;
                        }
                        // Processes are started without waiting, so several feeds may run at once.
                        // Each argument is quoted so that paths containing spaces stay intact.
                        Process.Start(ExePath + "MWS_Feed.exe", "\"" + Run_Name + "\" \"" + file + "\" \"" + Feed_Type + "\" \"" + Run_type + "\"");
                    }
                }
            }
        }
    }
}
