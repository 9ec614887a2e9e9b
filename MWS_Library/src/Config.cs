using System.Configuration;

namespace MWS_Config
{
    /// <summary>
    /// Addresses of the web API and its relay, read from appSettings of the running program's
    /// .config file. A Method carries the scheme ("http://"), a Host the host and port.
    /// </summary>
    public static class Config
    {
        public static string ServiceMethod { get { return ConfigurationManager.AppSettings["ServiceMethod"]; } }
        public static string ServiceHost { get { return ConfigurationManager.AppSettings["ServiceHost"]; } }
        public static string RelayMethod { get { return ConfigurationManager.AppSettings["RelayMethod"]; } }
        public static string RelayHost { get { return ConfigurationManager.AppSettings["RelayHost"]; } }
    }
}
