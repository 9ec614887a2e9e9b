/*
 * Carries a status string and an integer wait time.
 */
namespace MWS_Library
{
    public class AmazonControllerResult
    {
        public string status { get; set; }
        public int waitTime { get; set; }
    }
}
