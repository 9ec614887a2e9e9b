// Stand-in for SendEmailError.exe, the product's mail sender, which is not in this code: it sends
// no mail, it appends to SendEmailError.log beside itself a line naming the .csv files waiting in
// the InputDirectory folder of SendEmailAdvanced.config, and exits.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace SendEmailError
{
    internal class Program
    {
        private static void Main()
        {
            string dir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            string input = XDocument.Load(Path.Combine(dir, "SendEmailAdvanced.config")).Root.Element("InputDirectory").Value;
            string[] waiting = Directory.GetFiles(Path.Combine(dir, input), "*.csv").Select(Path.GetFileName).OrderBy(n => n).ToArray();
            File.AppendAllText(Path.Combine(dir, "SendEmailError.log"), string.Join(" ", waiting) + Environment.NewLine);
        }
    }
}
