/*
 * Signature for callbacks that receive one scanned barcode's BarcodeScanArgs.
 */
namespace Zentevik.GALNENIA.SpeechExec.Common.Interfaces
{
    public delegate void BarcodeScanEventHandler(BarcodeScanArgs args);
}
