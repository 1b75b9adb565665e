using System.Collections.Specialized;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;

namespace Zentevik.GALNENIA.SpeechExec.Common.UserSettings
{
    /// <summary>The strings a user typed for set-of-strings dictation properties, several per property ID; tells when one is added.</summary>
    public class UserCustomStringCollection : NameValueCollection
    {
        public event VoidDelegate Changed;

        public override void Add(string name, string value)
        {
            base.Add(name, value);
            Changed?.Invoke();
        }
    }
}
