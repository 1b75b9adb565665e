using System;
using Zentevik.GALNENIA.SpeechExec.Dictation.Licensing;

namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>The dictation module; its licensing decides whether the product may be used.</summary>
    public partial class SpeechExecDictation
    {
        public LicenseController EnterpriseLicensing { get; } = new LicenseController();

        /// <summary>Tells the length of the file being recorded (in ms) as it grows.</summary>
        public event Action<int> FileLengthEvent;
    }
}
