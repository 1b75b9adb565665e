using System;

namespace Zentevik.GALNENIA.SpeechExec.DPM.Exceptions
{
    /// <summary>An operation needs a connected device and none is connected.</summary>
    public class DeviceNotFoundException : Exception
    {
        public DeviceNotFoundException()
            : base("No device is connected.")
        {
        }
    }
}
