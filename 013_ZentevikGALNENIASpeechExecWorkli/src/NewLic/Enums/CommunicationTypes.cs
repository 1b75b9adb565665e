/*
 * Three communication kinds with explicit values 0, 1 and 4.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums
{
    public enum CommunicationTypes
    {
        None = 0,
        LicenseServer = 1,
        OperationsServer = 4
    }
}
