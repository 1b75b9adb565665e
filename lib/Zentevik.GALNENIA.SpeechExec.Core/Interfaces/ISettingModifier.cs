using System;

namespace Zentevik.GALNENIA.SpeechExec.Core.Interfaces
{
    /// <summary>A settings page part that tells when the user changed a setting.</summary>
    public interface ISettingModifier
    {
        event EventHandler SettingChanged;
    }
}
