using System.ComponentModel;

namespace SpExec.Common.Profiles.Delivery
{
    /// <summary>Asks the handler to edit a profile; Cancel left false saves the edited profile back to its list.</summary>
    public class EditProfileEventArgs : CancelEventArgs
    {
        public ProfileBase Profile { get; set; }
    }
}
