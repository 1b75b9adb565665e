using System;

namespace Zentevik.GALNENIA.SpeechExec.Common.EventHandling
{
    /// <summary>A Digital Pocket Memo was connected or disconnected.</summary>
    public class DpmConnectionStatusArgs : EventArgs
    {
        public DpmConnectionStatusArgs(bool connected, string deviceTypeString, bool isQPCapable)
        {
            Connected = connected;
            DeviceTypeString = deviceTypeString;
            IsQPCapable = isQPCapable;
        }

        public bool Connected { get; private set; }

        /// <summary>The device type as shown to the user; empty when disconnected.</summary>
        public string DeviceTypeString { get; private set; }

        /// <summary>Whether the device can record in the QP format.</summary>
        public bool IsQPCapable { get; private set; }
    }
}
