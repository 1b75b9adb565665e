/*
 * Has no members of its own; it is caught by its type.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.EnterpriseLicensing.Exceptions
{
    public class ExEnterpriseLicenseServerNotSpecified : Exception
    {
    }
}
