namespace Zentevik.GALNENIA.SpeechExec.Common.Interfaces
{
    /// <summary>A scanned barcode and how it is to be handled.</summary>
    public class BarcodeScanArgs
    {
        public BarcodeScanArgs(string barcode)
        {
            Barcode = barcode;
        }

        public string Barcode { get; private set; }

        /// <summary>Whether the user confirms the scan before it is used.</summary>
        public bool ConfirmScan { get; set; }

        public bool EventTriggeredScan { get; set; }

        /// <summary>The dictation properties the barcode is stored into.</summary>
        public string[] ScanToPropertyIDs { get; set; }
    }
}
