/*
 * Settings objects are stored as XML files in the common application data folder, and an
 * XmlSerializer reads and writes them. Each of the four settings Load methods deserializes its
 * file when it exists; otherwise it writes a default-constructed instance, so later loads find a
 * file, and returns that default. Save methods replace the whole file. ConfigLoad and ConfigSave
 * share ainfo.config. LoadReportTypeConfig and WriteStatus work instead in the entry assembly's
 * own folder.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace MWS_Library
{
    public static class LocalConfig
    {
        /// <summary>
        /// Access and sharing are both ReadWrite, so other handles or processes may read or write
        /// the same file while it is open. FileMode.Open throws if the file is missing, and
        /// FileMode.Create truncates or creates it.
        /// </summary>
        private static FileStream OpenConfig(string path, FileMode mode)
        {
            return new FileStream(path, mode, FileAccess.ReadWrite, FileShare.ReadWrite);
        }

        /// <summary>
        /// Returns the stored CheckStatus, or on first run a new default that is also written to
        /// disk. Malformed XML makes Deserialize throw InvalidOperationException, which is not
        /// caught here.
        /// </summary>
        public static CheckStatus CheckStatusLoad()
        {
            // The trailing backslash lets each file name be appended directly.
            string dir = Library.GetFileSystemPath(Environment.SpecialFolder.CommonApplicationData) + "\\";
            CheckStatus settings = new CheckStatus();

            // 設定の読み込み
            if (File.Exists(dir + "check_status.config") == true)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(CheckStatus));
                using (FileStream fs = OpenConfig(dir + "check_status.config", FileMode.Open))
                {
                    settings = (CheckStatus)serializer.Deserialize(fs);
                }
            }
            else
            {
                XmlSerializer serializer = new XmlSerializer(typeof(CheckStatus));
                FileStream fs = OpenConfig(dir + "check_status.config", FileMode.Create);
                serializer.Serialize(fs, settings);
                fs.Close();
            }

            return settings;
        }

        /// <summary>
        /// Same load-or-create pattern as CheckStatusLoad, for apath.config.
        /// </summary>
        public static MwsPathSetting PathLoad()
        {
            string dir = Library.GetFileSystemPath(Environment.SpecialFolder.CommonApplicationData) + "\\";
            MwsPathSetting settings = new MwsPathSetting();

            // 設定の読み込み
            if (File.Exists(dir + "apath.config") == true)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(MwsPathSetting));
                FileStream fs = OpenConfig(dir + "apath.config", FileMode.Open);
                settings = (MwsPathSetting)serializer.Deserialize(fs);
                fs.Close();
            }
            else
            {
                XmlSerializer serializer = new XmlSerializer(typeof(MwsPathSetting));
                FileStream fs = OpenConfig(dir + "apath.config", FileMode.Create);
                serializer.Serialize(fs, settings);
                fs.Close();
            }

            return settings;
        }

        /// <summary>
        /// Same load-or-create pattern, for adatetime.config.
        /// </summary>
        public static MwsReportDateTimeSetting ReportDateTimeLoad()
        {
            string dir = Library.GetFileSystemPath(Environment.SpecialFolder.CommonApplicationData) + "\\";
            MwsReportDateTimeSetting settings = new MwsReportDateTimeSetting();

            // 設定の読み込み
            if (File.Exists(dir + "adatetime.config") == true)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(MwsReportDateTimeSetting));
                FileStream fs = OpenConfig(dir + "adatetime.config", FileMode.Open);
                settings = (MwsReportDateTimeSetting)serializer.Deserialize(fs);
                fs.Close();
            }
            else
            {
                XmlSerializer serializer = new XmlSerializer(typeof(MwsReportDateTimeSetting));
                FileStream fs = OpenConfig(dir + "adatetime.config", FileMode.Create);
                serializer.Serialize(fs, settings);
                fs.Close();
            }

            return settings;
        }

        /// <summary>
        /// Returns the whole collection stored in ainfo.config, with every user's entry.
        /// </summary>
        public static MwsSettings ConfigLoad()
        {
            string dir = Library.GetFileSystemPath(Environment.SpecialFolder.CommonApplicationData) + "\\";
            MwsSettings settings = new MwsSettings();

            // 設定の読み込み
             if (File.Exists(dir + "ainfo.config") == true)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(MwsSettings));
                using (FileStream fs = OpenConfig(dir + "ainfo.config", FileMode.Open))
                {
                    settings = (MwsSettings)serializer.Deserialize(fs);
                }
            }
            else
            {
                XmlSerializer serializer = new XmlSerializer(typeof(MwsSettings));
                FileStream fs = OpenConfig(dir + "ainfo.config", FileMode.Create);
                serializer.Serialize(fs, settings);
                fs.Close();
            }

            return settings;
        }

        /// <summary>
        /// Gives back the first entry whose UserId matches exactly, using ordinal, case-sensitive
        /// string equality. With stored ids "a" and "b", passing "b" returns the second entry and
        /// passing "B" returns null. The result is also null when the file did not exist, after a
        /// default file has been written.
        /// </summary>
        public static MwsSetting ConfigLoad(string UserId)
        {
            string dir = Library.GetFileSystemPath(Environment.SpecialFolder.CommonApplicationData) + "\\";
            MwsSetting ret = null;

            MwsSettings settings = new MwsSettings();

            // 設定の読み込み
             if (File.Exists(dir + "ainfo.config") == true)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(MwsSettings));
                using (FileStream fs = OpenConfig(dir + "ainfo.config", FileMode.Open))
                {
                    settings = (MwsSettings)serializer.Deserialize(fs);
                }

                // If the deserialized Items is null, this loop throws NullReferenceException.
                foreach (MwsSetting item in settings.Items)
                {
                    if (item.UserId == UserId)
                    {
                        ret = item;
                        break;
                    }
                }
            }
            else
            {
                XmlSerializer serializer = new XmlSerializer(typeof(MwsSettings));
                FileStream fs = OpenConfig(dir + "ainfo.config", FileMode.Create);
                serializer.Serialize(fs, settings);
                fs.Close();
            }

            return ret;
        }


        /// <summary>
        /// FileMode.Create truncates the existing file, so the stored status is fully replaced.
        /// </summary>
        public static void CheckStatusSave(CheckStatus status)
        {
            string dir = Library.GetFileSystemPath(Environment.SpecialFolder.CommonApplicationData) + "\\";

            // 設定の保存
            XmlSerializer serializer = new XmlSerializer(typeof(CheckStatus));
            FileStream fs = OpenConfig(dir + "check_status.config", FileMode.Create);
            serializer.Serialize(fs, status);
            fs.Close();
        }

        /// <summary>
        /// Besides apath.config, this writes two one-line text files, DataDirectory.txt and
        /// InstallDirectory.txt, in the same folder. Both lines take the form "filewin:/" plus a
        /// path with forward slashes.
        /// </summary>
        public static void PathSave(MwsPathSetting setting)
        {
            string dir = Library.GetFileSystemPath(Environment.SpecialFolder.CommonApplicationData) + "\\";

            // 設定の保存
            XmlSerializer serializer = new XmlSerializer(typeof(MwsPathSetting));
            FileStream fs = OpenConfig(dir + "apath.config", FileMode.Create);
            serializer.Serialize(fs, setting);
            fs.Close();

            StreamWriter sw = new StreamWriter(dir + "DataDirectory.txt", false, Encoding.UTF8);
            // Doubled backslashes are collapsed first, so they do not become "//". For example, a
            // ReportPath of C:\\Reports becomes C:\Reports, then C:/Reports, and the written line
            // is filewin:/C:/Reports.
            sw.WriteLine("filewin:/" + setting.ReportPath.Replace("\\\\", "\\").Replace("\\", "/"));
            sw.Close();

            Assembly asm = Assembly.GetEntryAssembly();
            sw = new StreamWriter(dir + "InstallDirectory.txt", false, Encoding.UTF8);
            // GetDirectoryName drops the executable's file name. Unlike ReportPath, this path has
            // no doubled-backslash collapse.
            sw.WriteLine("filewin:/" + Path.GetDirectoryName(asm.Location).Replace("\\", "/"));
            sw.Close();
        }

        public static void ReportDateTimeSave(MwsReportDateTimeSetting setting)
        {
            string dir = Library.GetFileSystemPath(Environment.SpecialFolder.CommonApplicationData) + "\\";

            // 設定の保存
            XmlSerializer serializer = new XmlSerializer(typeof(MwsReportDateTimeSetting));
            FileStream fs = OpenConfig(dir + "adatetime.config", FileMode.Create);
            serializer.Serialize(fs, setting);
            fs.Close();
        }

        /// <summary>
        /// Overwrites the whole collection. To change one user's entry, load the full set with
        /// ConfigLoad(), edit it and save it all back.
        /// </summary>
        public static void ConfigSave(MwsSettings settings)
        {
            string dir = Library.GetFileSystemPath(Environment.SpecialFolder.CommonApplicationData) + "\\";

            // 設定の保存
            XmlSerializer serializer = new XmlSerializer(typeof(MwsSettings));
            FileStream fs = OpenConfig(dir + "ainfo.config", FileMode.Create);
            serializer.Serialize(fs, settings);
            fs.Close();
        }

        /// <summary>
        /// Reads ReportType.config beside the executable. Because it opens with FileMode.Open, a
        /// missing file throws FileNotFoundException, and no default file is created.
        /// </summary>
        public static ReportSettings LoadReportTypeConfig()
        {
            Assembly asm = Assembly.GetEntryAssembly();
            string filepath = asm.Location;
            // Cuts the path at the last backslash and keeps the separator. For example,
            // C:\App\mws.exe gives C:\App\.
            string dir = filepath.Substring(0, filepath.LastIndexOf("\\")) + "\\";
            ReportSettings settings = new ReportSettings();
            XmlSerializer serializer = new XmlSerializer(typeof(ReportSettings));
            using (FileStream fs = OpenConfig(dir + "ReportType.config", FileMode.Open))
            {
                settings = (ReportSettings)serializer.Deserialize(fs);
            }
            return settings;
        }

        /// <summary>
        /// Writes one comma-separated line to tmp\&lt;feedSubmissionId&gt; under the executable's
        /// folder in Shift_JIS, replacing any earlier content. The order is kubun, name, status,
        /// start, end, update time, then historyFile. Fields are joined without quoting or
        /// escaping.
        /// </summary>
        public static void WriteStatus(string feedSubmissionId, Rows row, string historyFile)
        {
            Assembly asm = Assembly.GetEntryAssembly();
            string filepath = asm.Location;
            string dir = filepath.Substring(0, filepath.LastIndexOf("\\")) + "\\";

            // DirectoryNotFoundException, for a missing tmp folder, derives from IOException, so
            // it is caught here too. Any I/O failure is swallowed, and the caller gets no sign
            // that no line was written.
            try
            {
                StreamWriter sw = new StreamWriter(dir + "tmp\\" + feedSubmissionId, false, System.Text.Encoding.GetEncoding("shift_jis"));
                sw.WriteLine(row.kubun + "," + row.name + "," + row.status + "," + row.startdatetime + "," + row.enddatetime + "," + row.updatetime + "," + historyFile);
                sw.Flush();
                sw.Close();
            }
            catch(FileNotFoundException)
            {
            }
            catch(IOException)
            {
            }

        }

    }
}
