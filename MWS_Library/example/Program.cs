using System;
using System.Windows.Forms;
using MWS_Library;

namespace MWS_Library_Example
{
    /// <summary>
    /// The library's example: opens the auto-run settings dialog for the first saved user.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            MwsSettings settings = LocalConfig.ConfigLoad();
            if (settings.Items.Count < 1)
            {
                return;
            }
            Application.Run(new MetroDataSelect((MwsSetting)settings.Items[0]));
        }
    }
}
