/*
 * Empty type whose only member is a parameterless constructor.
 */
namespace MWS_Library
{
    public class AmazonReport
    {
        public AmazonReport() { }
    }
}
