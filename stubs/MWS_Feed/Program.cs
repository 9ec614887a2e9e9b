// Stand-in for MWS_Feed.exe, the product's feed uploader, which is not in this code: it uploads
// nothing, it appends the four arguments it was given (feed name, file, feed type, run type) as
// one tab-separated line to MWS_Feed.log beside itself, and exits.
using System;
using System.IO;
using System.Reflection;

namespace MWS_Feed_StandIn
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            string dir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            File.AppendAllText(Path.Combine(dir, "MWS_Feed.log"), string.Join("\t", args) + Environment.NewLine);
        }
    }
}
