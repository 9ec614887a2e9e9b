/*
 * Defines the shape XmlSerializer maps to and from a Task document: a version attribute on the
 * root, a RegistrationInfo element with Author and URI, and an Actions element carrying a Context
 * attribute and an Exec element with Command and Arguments.
 */
using System.Xml.Serialization;

namespace MWS_Library
{
    [XmlRoot(ElementName = "Task")]
    public class EntryTaskModel
    {
        // ctor
        public EntryTaskModel()
        {
            // Both nested objects are created up front, so a new model can be filled in directly,
            // e.g. Actions.Exec.Command, without null checks.
            this.RegistrationInfo = new EntryTaskModel.RegistrationInfoModel();
            this.Actions = new EntryTaskModel.ActionsModel();
        }

        // プロパティ
        [XmlAttribute("version")]
        public string version { get; set; }
        public EntryTaskModel.RegistrationInfoModel RegistrationInfo { get; set; }
        public EntryTaskModel.ActionsModel Actions { get; set; }

        // タグ定義
        public class RegistrationInfoModel
        {
            [XmlElement("Author")]
            public string Author { get; set; }
            [XmlElement("URI")]
            public string URI { get; set; }

        }

        public class ActionsModel
        {
            // ctor
            public ActionsModel()
            {
                this.Exec = new EntryTaskModel.ActionsModel.ExecModel();
            }

            // プロパティ
            [XmlAttribute("Context")]
            public string Context { get; set; }
            [XmlElement("Exec")]
            public EntryTaskModel.ActionsModel.ExecModel Exec { get; set; }

            // タグ定義
            public class ExecModel
            {
                [XmlElement("Command")]
                public string Command { get; set; }
                [XmlElement("Arguments")]
                public string Arguments { get; set; }
            }
        }
    }
}
