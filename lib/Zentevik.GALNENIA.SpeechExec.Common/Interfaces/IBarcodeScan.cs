namespace Zentevik.GALNENIA.SpeechExec.Common.Interfaces
{
    /// <summary>A window that takes the barcodes scanned while it is active.</summary>
    public interface IBarcodeScan
    {
        bool IsActive { get; }

        void NewBarcodeScanned(BarcodeScanArgs args);
    }
}
