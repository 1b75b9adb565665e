/*
 * Hands an exception to ExceptionManager.Publish without checking ModuleLogger or any log level.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec
{
    internal partial class Trace
    {
        internal static void PublishException(Exception exception)
        {
            Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement.ExceptionManager.Publish(exception);
        }
    }
}
