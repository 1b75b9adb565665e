using System;

namespace Zentevik.GALNENIA.SpeechExec.Core
{
    /// <summary>New identifiers, used through ObjectFactory so that callers can replace them.</summary>
    public class IdentifierGenerator
    {
        public virtual Guid GenerateGuid()
        {
            return Guid.NewGuid();
        }
    }
}
