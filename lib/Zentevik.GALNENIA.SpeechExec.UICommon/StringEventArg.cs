/*
 * The constructor fixes the string, and Str has no setter, so handlers cannot change it.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.UICommon
{
    /// <summary>Event data of one string.</summary>
    public class StringEventArg : EventArgs
    {
        public StringEventArg(string str)
        {
            Str = str;
        }

        public string Str { get; }
    }
}
