namespace Zentevik.GALNENIA.SpeechExec.DictController.WebDrive
{
    /// <summary>Tells dictations in web-drive folders apart; the program registers its implementation.</summary>
    public interface IWebDriveHelper
    {
        bool IsWebDrivePath(string path);
        bool IsDictationOnWebDrive(IDictationProperty dictProp);
        bool IsDictationWebDrivenAndItsXmlExists(string soundFilePath);
        bool IsDictationWebDrivenAndOnlyItsXmlExists(string soundFilePath);
    }
}
