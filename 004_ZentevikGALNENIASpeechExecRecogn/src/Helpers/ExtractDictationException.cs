/*
 * Exception for failures while extracting dictation; it hands its message, localized message and
 * inner exception to RecognitionBaseException and traces each construction.
 */
using Zentevik.GALNENIA.SpeechExec.Recognition;
using System;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Helpers
{
  public sealed class ExtractDictationException : RecognitionBaseException
  {
    public ExtractDictationException(string message, string localizedMessage, Exception innerException)
      : base(message, localizedMessage, innerException)
    {
      Trace.LogEnter(nameof(ExtractDictationException), nameof(ExtractDictationException));
    }
  }
}
