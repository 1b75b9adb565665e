/*
 * Adds nothing to Exception; callers tell it apart by type.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.EnterpriseLicensing.Exceptions
{
    public class ExCantConnectSiteLicenseServer : Exception
    {
    }
}
