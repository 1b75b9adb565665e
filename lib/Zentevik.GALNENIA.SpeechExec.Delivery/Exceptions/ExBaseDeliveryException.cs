using System;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.Delivery.Exceptions
{
    /// <summary>A delivery failure whose message is meant for the user.</summary>
    public class ExBaseDeliveryException : ExecBaseException
    {
        public ExBaseDeliveryException(string message) : base(message) { }

        public ExBaseDeliveryException(string message, Exception innerException) : base(message, innerException) { }
    }
}
