/*
 * Carries a status string and a map of named integer settings.
 */
using System.Collections.Generic;

namespace MWS_Library
{
    public class AmazonAutoSettingResult
    {
        public string status { get; set; }
        public Dictionary<string, int> Settings { get; set; }
    }
}
