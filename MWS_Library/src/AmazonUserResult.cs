/*
 * Carries a status string and three boolean flags, with no logic.
 */
using System;

namespace MWS_Library
{
    public class AmazonUserResult
    {
        public string Status { get; set; }
        public Boolean HideDialog { get; set; }
        public Boolean Enable { get; set; }
        public Boolean IsZaikokun { get; set; }
    }
}
