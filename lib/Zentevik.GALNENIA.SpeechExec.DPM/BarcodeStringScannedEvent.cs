/*
 * Handler signature for a barcode read, given device id and text.
 */
namespace Zentevik.GALNENIA.SpeechExec.DPM
{
    public delegate void BarcodeStringScannedEvent(long Id, string barcode);
}
