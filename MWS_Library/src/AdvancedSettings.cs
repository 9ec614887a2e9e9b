/*
 * Holds the timeout, retry limit, input directory and output directory as a property bag with no
 * validation. AmazonFeed_Data.ErrorHandling fills it through XmlSerializer from
 * SendEmailAdvanced.config, which relies on the implicit public parameterless constructor, and
 * treats InputDirectory as a folder under the program directory.
 */
namespace MWS_Library
{
    public class AdvancedSettings
    {
        private int _timeoutinterval;
        private int _trylimit;
        private string _inputdirectory;
        private string _outputdirectory;

        public int TimeOutInterval
        {
            get
            {
                return _timeoutinterval;
            }
            set
            {
                _timeoutinterval = value;
            }
        }

        public int TryLimit
        {
            get
            {
                return _trylimit;
            }
            set
            {
                _trylimit = value;
            }
        }

        public string InputDirectory
        {
            get
            {
                return _inputdirectory;
            }
            set
            {
                _inputdirectory = value;
            }
        }

        public string OutputDirectory
        {
            get
            {
                return _outputdirectory;
            }
            set
            {
                _outputdirectory = value;
            }
        }
    }
}
