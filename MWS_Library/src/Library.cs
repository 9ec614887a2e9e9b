/*
 * Static helpers shared across the library: text normalization, WMI machine info, a per-product
 * folder under a special folder, a message-pumping wait, lazy chunking, dictionary and string
 * setters that skip empty input, AES-128 string encryption and decryption carried as Base64, and
 * copying files into a log folder plus a zip. The static methods keep no fields of their own; the
 * nested Logging class keeps one timestamp per instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Management;
using MWS_Config;
using System.Security.Permissions;

namespace MWS_Library
{
    public static class Library
    {
        /// <summary>
        /// VT→CRLF変換
        /// </summary>
        /// <returns></returns>
        public static string ConvertVT(string value)
        {
            if (value != null)
            {
                // Each vertical tab (0x0B) becomes CRLF, e.g. "a\vb" gives "a\r\nb"; null is
                // returned as null.
                return value.Replace("\x0B", "\r\n");
            }
            return value;
        }
        /// <summary>
        /// unicode→shiftjis変換
        /// </summary>
        /// <returns></returns>
        public static string ConvertUnicodeCharToShiftJis(string value)
        {
            // Maps several dash and minus code points to the full-width hyphen-minus and the wave
            // dash to the full-width tilde; unlike ConvertVT, value must not be null.
            return value.Replace("−", "－").Replace("‒", "－").Replace("–", "－").Replace("—", "－").Replace("−", "－").Replace("〜", "～");
        }

        /// <summary>
        /// マシン情報の作成
        /// </summary>
        /// <returns></returns>
        public static string CreateMachineInfo()
        {
            string info = "";
            // Queries WMI's Win32_OperatingSystem class; each instance overwrites info, so the
            // result describes the last one enumerated and is "" when none come back.
            ManagementClass mc = new ManagementClass("Win32_OperatingSystem");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                info = "Name[" + mo["Name"]
                    + "]Version[" + mo["Version"]
                    + "]Build[" + mo["BuildNumber"]
                    + "]Locale[" + mo["Locale"]
                    + "]Serial[" + mo["SerialNumber"]
                    + "]InstallDate[" + mo["InstallDate"]
                    + "]LastBootUp[" + mo["LastBootUpTime"] + "]||";
                mo.Dispose();
            }
            moc.Dispose();
            mc.Dispose();
            return info;
        }
        /// <summary>
        /// パス取得
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        public static string GetFileSystemPath(Environment.SpecialFolder folder)
        {
            // E.g. SpecialFolder.ApplicationData gives <AppData>\<CompanyName>\<ProductName>,
            // taken from the assembly's company and product attributes.
            string strPath = string.Format("{0}\\{1}\\{2}",
            Environment.GetFolderPath(folder),
            Application.CompanyName,
            Application.ProductName);

            // The lock makes callers in this process take turns on the exists-then-create step; it
            // does not coordinate with other processes.
            lock (typeof(Application))
            {
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
            }
            return strPath;
        }
        /// <summary>
        /// 指定秒アイドル状態
        /// </summary>
        /// <param name="idleTime"></param>
        public static void Idle(int idleTime)
        {
            // アイドル時間分Sleepループ
            for (int i = 0; i < idleTime; i++)
            {
                // idleTime counts seconds: Idle(3) sleeps one second three times and pumps UI
                // messages after each sleep, so the window keeps responding; zero or less returns
                // at once.
                System.Threading.Thread.Sleep(1000);    // 1秒ごと
                Application.DoEvents();     // DoEvents
            }
        }
        /// <summary>
        /// 入力された値をGETサイズごとにチャンク化する(ToArrayとかしてないから被せちゃだめだよ)
        /// </summary>
        /// <param name="chunksize"></param>
        /// <returns></returns>
        public static IEnumerable<IEnumerable<T>> Chunk<T>(this IEnumerable<T> source, int chunksize)
        {
            // Lazy: each Any check and each chunk re-runs the Take/Skip chain from the start, so 5
            // items in chunks of 2 give [1,2], [3,4], [5], and the source must give the same items
            // every time it is enumerated.
            while (source.Any())
            {
                yield return source.Take(chunksize);
                source = source.Skip(chunksize);
            }
        }
        /// <summary>
        /// Fail(カンマ区切り)作成用
        /// 指定値を指定key dictionaryへ
        /// </summary>
        /// <returns></returns>
        public static void AddCsvValue(string key, List<Dictionary<string, object>> value, ref Dictionary<string, object> dic)
        {
            // Only non-empty lists are stored; the indexer overwrites an existing key instead of
            // throwing.
            if (value.Count > 0)
            {
                dic[key] = value;
            }
        }
        /// <summary>
        /// 指定値を指定key dictionaryへ
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="dic"></param>
        public static void AddCsvValue(string key, Dictionary<string, object> value, ref Dictionary<string, object> dic)
        {
            // Same rule for a nested dictionary: an empty one leaves dic untouched.
            if (value.Count > 0)
            {
                dic[key] = value;
            }
        }
        /// <summary>
        /// 指定値を指定key dictionaryへ
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="dic"></param>
        public static void AddCsvValue(string key, string value, ref Dictionary<string, object> dic)
        {
            // Null and "" are skipped; a whitespace-only string is still stored.
            if (value != null && value != "")
            {
                dic[key] = value;
            }
        }
        /// <summary>
        /// ref利用
        /// 指定値を格納
        /// </summary>
        /// <param name="value"></param>
        /// <param name="target"></param>
        public static void SetValue(string value, ref string target)
        {
            // target keeps its prior value for null or "": SetValue("", ref s) leaves s as it was,
            // while SetValue("x", ref s) sets it to "x".
            if (value != null)
            {
                if (value.Length > 0)
                {
                    target = value;
                }
            }
        }
        /// <summary>
        /// nullか空白かチェック
        /// </summary>
        /// <param name="value"></param>
        /// <returns>nullか空白だったらtrue</returns>
        public static bool NullOrBlank(string value)
        {
            // Only null and zero length count as blank; " " returns false.
            if (value == null)
            {
                return true;
            }
            else
            {
                if (value.Length == 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 指定した名前でディレクトリが存在してなかったら作成
        /// </summary>
        /// <param name="path"></param>
        public static void DirectoryCheck(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }
        /// <summary>
        /// 引数で指定した生の文字列型を指定キー、指定値でAES暗号化し、
        /// base64に変換したを文字列を返す
        /// </summary>
        /// <param name="text">暗号化前の文字列</param>
        /// <param name="iv">暗号化用IV</param>
        /// <param name="key">暗号化するキー</param>
        /// <returns>base64変換済の暗号文</returns>
        public static string Encrypt(string text, string iv, string key)
        {
            //暗号化したい文字列が存在するか？
            if (text.Length > 0)
            {
                using (var rijndael = new RijndaelManaged())
                {
                    //文字数不足対策
                    byte[] ivbyte = System.Text.Encoding.ASCII.GetBytes(iv);
                    byte[] keybyte = System.Text.Encoding.ASCII.GetBytes(key);
                    // Key and IV each become 16 ASCII characters: every input byte turns into two
                    // hex digits, the result is padded with '0' and cut to 16, e.g. "abc" →
                    // "616263" → "6162630000000000". Only the first 8 input characters therefore
                    // matter, and the UTF-8 bytes of those 16 digits are the 16 bytes AES-128
                    // needs.
                    iv = BitConverter.ToString(ivbyte).Replace("-", string.Empty).PadRight(16, '0').Substring(0, 16);
                    key = BitConverter.ToString(keybyte).Replace("-", string.Empty).PadRight(16, '0').Substring(0, 16);

                    // 128-bit blocks with CBC and PKCS7 padding; Decrypt uses the same settings
                    // and derivation, so it can read this output.
                    rijndael.BlockSize = 128;
                    rijndael.KeySize = 128;
                    rijndael.Mode = CipherMode.CBC;
                    rijndael.Padding = PaddingMode.PKCS7;
                    rijndael.IV = System.Text.Encoding.UTF8.GetBytes(iv);
                    rijndael.Key = System.Text.Encoding.UTF8.GetBytes(key);
                    var encryptor = rijndael.CreateEncryptor(rijndael.Key, rijndael.IV);

                    using (var cipherText = new MemoryStream())
                    {
                        // The writer and the crypto stream are disposed before ToArray, which
                        // flushes the final padded block; MemoryStream.ToArray still works after
                        // the crypto stream has closed it.
                        using (var cryptStream = new CryptoStream(cipherText, encryptor, CryptoStreamMode.Write))
                        using (var encryptWriter = new StreamWriter(cryptStream))
                        {
                            encryptWriter.Write(text);
                        }

                        byte[] binaryCipherText = cipherText.ToArray();

                        //base64形式にして、暗号化したテキストを返却する。
                        return Convert.ToBase64String(binaryCipherText);
                    }
                }
            }
            else return text;

        }
        /// <summary>
        /// 供給したbase64形式の文字列(実質暗号化されている前提)を複合化、複合化に成功した場合は、複合化した文字列
        /// 失敗した場合は、引数で供給した文字列をそのまま返す
        /// </summary>
        /// <param name="cipher">複合化したbase64の文字列</param>
        /// <param name="iv">複合化に用いる初期化ベクトル(ファイルやZipに使った値をここに)</param>
        /// <param name="key">復号に用いるKey(ファイルやZipのパスワードをここに)</param>
        /// <returns></returns>
        public static string Decrypt(string cipher, string iv, string key)
        {
            try
            {
                // Empty cipher text is returned unchanged.
                if (cipher.Length > 0)
                {
                    using (var rijndael = new RijndaelManaged())
                    {
                        byte[] ivbyte = System.Text.Encoding.ASCII.GetBytes(iv);
                        byte[] keybyte = System.Text.Encoding.ASCII.GetBytes(key);
                        // Same key and IV derivation as Encrypt, so equal iv and key strings give
                        // equal bytes.
                        iv = BitConverter.ToString(ivbyte).Replace("-", string.Empty).PadRight(16, '0').Substring(0, 16);
                        key = BitConverter.ToString(keybyte).Replace("-", string.Empty).PadRight(16, '0').Substring(0, 16);

                        rijndael.BlockSize = 128;
                        rijndael.KeySize = 128;
                        rijndael.Mode = CipherMode.CBC;
                        rijndael.Padding = PaddingMode.PKCS7;
                        rijndael.IV = System.Text.Encoding.UTF8.GetBytes(iv);
                        rijndael.Key = System.Text.Encoding.UTF8.GetBytes(key);

                        //複合化の構成を作る。
                        var decryptor = rijndael.CreateDecryptor(rijndael.Key, rijndael.IV);

                        string plain = string.Empty;
                        // Invalid Base64, a wrong key or bad padding throws here, and the catch
                        // returns cipher unchanged; a null cipher also ends in the catch and
                        // returns null.
                        using (var cipherText = new MemoryStream(Convert.FromBase64String(cipher)))
                        {
                            using (var cryptStream = new CryptoStream(cipherText, decryptor, CryptoStreamMode.Read))
                            using (var plainText = new StreamReader(cryptStream))
                            {
                                //複合化を行う。
                                plain = plainText.ReadToEnd();
                            }
                        }
                        return plain;
                    }
                }
                else return cipher;
            }
            catch (Exception)
            {
                return cipher;
            }
        }
        #region Loggingクラス
        /// <summary>
        /// ログを残す用のクラスです。
        /// </summary>
        public class Logging
        {
            /// <summary>
            /// Set once per instance to 17 digits, down to the millisecond, so every file copied
            /// through the same Logging object gets this prefix.
            /// </summary>
            private string timestamp = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            /// <summary>
            /// ファイルをログに残します。
            /// ※コピーしたファイルをアーカイブにも追加します。
            /// </summary>
            /// <param name="SourceFiles"></param>
            /// <param name="DestDirectory"></param>
            public void LoggingFile(string[] SourceFiles, string DestDirectory, string ArchiveFile)
            {
                // Trailing backslashes are stripped, so the path joins below insert exactly one; the
                // leading ones of a share or rooted path stay.
                DestDirectory = DestDirectory.TrimEnd(new char[] { '\\' });
                //コピー元のファイルをコピー先に書き出す

                foreach (string s in SourceFiles)
                {
                    // E.g. a.csv becomes <timestamp>_a.csv, both in DestDirectory and as the entry
                    // name in the zip.
                    String name = timestamp + "_" + Path.GetFileName(s);

                    try
                    {
                        // File.Copy does not overwrite, so a name that already exists throws, and
                        // that file is neither copied nor added to the zip.
                        File.Copy(s, DestDirectory + "\\" + name);
                        // Update mode opens the zip or creates it when missing; it is opened and
                        // closed once per file, so each entry is written before the next copy.
                        using (ZipArchive zip = ZipFile.Open(ArchiveFile, ZipArchiveMode.Update))
                        {
                            zip.CreateEntryFromFile(DestDirectory + "\\" + name, name);
                        }
                    }
                    catch (Exception)
                    {
                    }

                }
            }
        }

        #endregion
    }
    }
