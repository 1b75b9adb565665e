/*
 * Exception for an operation given an application type it cannot handle; the message names the
 * rejected type.
 */
using System;
using SELive.ActivationStarter.Enums;

namespace SELive.ActivationStarter.Exceptions
{
    internal class SEAppTypeNotSupportedException : ApplicationException
    {
        public SEAppTypeNotSupportedException(SEAppType appType) : base(string.Format("The specified SE apptype {0} is not supported for this operation!", appType))
        {
        }
    }
}
