// Stand-in for MWS_Config.exe, the product's settings program, which is not in this code: it
// saves no setting, it appends a line to MWS_Config.log beside itself to record that it was
// started, and exits, so a launcher that finds no saved user ends there.
using System;
using System.IO;
using System.Reflection;

namespace MWS_Config_StandIn
{
    internal class Program
    {
        private static void Main()
        {
            string dir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            File.AppendAllText(Path.Combine(dir, "MWS_Config.log"), "started " + DateTime.Now.ToString("s") + Environment.NewLine);
        }
    }
}
