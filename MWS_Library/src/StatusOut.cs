/*
 * Collects timestamped status lines in memory and appends them as UTF-8 to proc.sts beside the
 * entry executable; Out buffers a line, and Write flushes the buffer and then clears it.
 */
using System;
using System.Reflection;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MWS_Library
{
    public class StatusOut
    {
        private string strOut = "";

        public void Out( object obj )
        {
            // A non-string argument throws InvalidCastException; null becomes an empty quoted
            // field.
            string strLine = (string)obj;

            strOut += DateTime.Now.ToString() + ",\"" + strLine + "\"\r\n";
        }

        public void Write()
        {
            byte[] b = System.Text.Encoding.UTF8.GetBytes( strOut );

            Assembly myAssembly = Assembly.GetEntryAssembly();
            FileStream fs = new FileStream( myAssembly.Location.Substring( 0, myAssembly.Location.LastIndexOf( "\\" ) ) + "\\" + "proc.sts", FileMode.Append, FileAccess.Write, FileShare.ReadWrite );
            fs.Write( b, 0, b.Length );
            fs.Flush();
            fs.Close();
            fs.Dispose();
            strOut = "";
        }
    }

}
