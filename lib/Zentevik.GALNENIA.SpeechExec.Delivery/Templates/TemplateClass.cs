using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Zentevik.GALNENIA.SpeechExec.Delivery.Templates
{
    /// <summary>
    /// One item to deliver: the plug-in that sends it, the folder that holds its files (the dictation and the
    /// attachments) and what the plug-in needs. Its XML is what the outbox keeps for the item.
    /// </summary>
    [XmlInclude(typeof(MailTemplateClass)), XmlInclude(typeof(FTP_Template))]
    public abstract class TemplateClass
    {
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(TemplateClass));

        public string PlugInID { get; set; }

        public string AttachmentPath { get; set; }

        public string DictationFile { get; set; }

        public string OriginalGUID { get; set; }

        public MailTemplateClass.enShowSendDialog ShowSendMsgDialog { get; set; }

        /// <summary>Shown after the title of the send dialog.</summary>
        [XmlIgnore]
        public string SendDlgTitlePostfix { get; set; }

        /// <summary>Lets the user complete the item where it asks for that, then gives its XML; aborted when the user cancels.</summary>
        public virtual void ApplySettingsAndCreateXML(IWin32Window owner, ref string sXMLData, ref bool bAborted)
        {
            bAborted = false;
            sXMLData = ToXml();
        }

        public string ToXml()
        {
            using (var writer = new StringWriter())
            {
                s_serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        public static TemplateClass FromXml(string xml)
        {
            using (var reader = new StringReader(xml))
                return (TemplateClass)s_serializer.Deserialize(reader);
        }
    }
}
