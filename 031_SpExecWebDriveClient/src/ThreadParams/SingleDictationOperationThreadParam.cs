/*
 * Holds the file spec of the one dictation an operation works on. It is set at construction and
 * can be replaced later through the public setter.
 */
namespace SpExec.WebDrive.Client.ThreadParams
{
    /// <summary>A web-drive operation on one dictation.</summary>
    public class SingleDictationOperationThreadParam : WebDriveThreadParamBase
    {
        public SingleDictationOperationThreadParam(string dictationFileSpec)
        {
            DictationFileSpec = dictationFileSpec;
        }

        public string DictationFileSpec { get; set; }
    }
}
