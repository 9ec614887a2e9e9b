// Stand-in for MWS_Feed.exe, the product's feed uploader, which is not in this code: it uploads
// nothing, it appends the four arguments it was given (feed name, file, feed type, run type) as
// one tab-separated line to MWS_Feed.log beside itself, and exits. The launcher starts several at
// once, so each takes a lock file (created exclusively) around its append.
using System;
using System.IO;
using System.Reflection;
using System.Threading;

namespace MWS_Feed_StandIn
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            string log = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "MWS_Feed.log");
            for (int i = 0; i < 500; i++)
            {
                try
                {
                    new FileStream(log + ".lock", FileMode.CreateNew).Dispose();
                    break;
                }
                catch (IOException)
                {
                    Thread.Sleep(10);
                }
            }
            try
            {
                File.AppendAllText(log, string.Join("\t", args) + Environment.NewLine);
            }
            finally
            {
                File.Delete(log + ".lock");
            }
        }
    }
}
