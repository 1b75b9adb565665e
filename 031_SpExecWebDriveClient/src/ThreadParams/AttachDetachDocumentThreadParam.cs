using SpExec.WebDrive.Client.ViewModels.SingleDictationOperations;

namespace SpExec.WebDrive.Client.ThreadParams
{
    /// <summary>Attaching a document to a web-drive dictation or detaching it.</summary>
    public class AttachDetachDocumentThreadParam : WebDriveThreadParamBase
    {
        public string DictationFileSpec { get; set; }

        public string DocumentFilePath { get; set; }

        public DocumentOperationType OperationType { get; set; }

        public string Password { get; set; }
    }
}
