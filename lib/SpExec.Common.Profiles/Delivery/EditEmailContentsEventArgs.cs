using System.ComponentModel;

namespace SpExec.Common.Profiles.Delivery
{
    /// <summary>Asks the handler to edit the preset e-mail contents (XML) of a delivery setting; Cancel left false keeps the edited values.</summary>
    public class EditEmailContentsEventArgs : CancelEventArgs
    {
        public EMailProfileBase ActiveMailProfile { get; set; }

        public string ActiveMailProfileName { get; set; }

        public string MailContentsXML { get; set; }

        public bool AlwaysDisplayMailDialog { get; set; }

        public bool QuickSend { get; set; }
    }
}
