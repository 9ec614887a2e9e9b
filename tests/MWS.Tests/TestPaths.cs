using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MWS.Tests
{
    /// <summary>
    /// Where the built programs and the stand-in server's log lie, found from this test exe's
    /// output folder (tests/MWS.Tests/bin/CONFIGURATION/net48).
    /// </summary>
    internal static class TestPaths
    {
        public static readonly string Here = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
        public static readonly string Root = Path.GetFullPath(Path.Combine(Here, "..", "..", "..", "..", ".."));
        private static readonly string Configuration = new DirectoryInfo(Path.Combine(Here, "..")).Name;

        public static string Output(string project)
        {
            return Path.Combine(Root, project, "bin", Configuration, "net48");
        }

        public static string ApiLog { get { return Path.Combine(Output("stubs/ApiServer"), "api.log"); } }

        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mws-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Waits up to ten seconds for a file that another process writes.</summary>
        public static string[] WaitForLines(string path, int count)
        {
            for (int i = 0; i < 100; i++)
            {
                if (File.Exists(path) && File.ReadAllLines(path).Length >= count) break;
                Thread.Sleep(100);
            }
            return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
        }

        [DllImport("libc")]
        private static extern IntPtr readlink(string path, byte[] buffer, IntPtr size);

        /// <summary>How many of this process's open file descriptors point at the file.</summary>
        public static int OpenHandles(string file)
        {
            string full = Path.GetFullPath(file);
            var buffer = new byte[4096];
            return Directory.GetFiles("/proc/self/fd").Count(fd =>
            {
                long length = (long)readlink(fd, buffer, (IntPtr)buffer.Length);
                return length > 0 && Encoding.UTF8.GetString(buffer, 0, (int)length) == full;
            });
        }
    }
}
