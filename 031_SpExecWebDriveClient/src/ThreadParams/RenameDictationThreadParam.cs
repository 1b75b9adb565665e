/*
 * Carries the current and target file spec of a rename. Only the target is read-only, because the
 * base class lets the current spec change.
 */
namespace SpExec.WebDrive.Client.ThreadParams
{
    /// <summary>Renaming a web-drive dictation.</summary>
    public class RenameDictationThreadParam : SingleDictationOperationThreadParam
    {
        public RenameDictationThreadParam(string dictationFileSpec, string newDictationFileSpec)
            : base(dictationFileSpec)
        {
            NewDictationFileSpec = newDictationFileSpec;
        }

        public string NewDictationFileSpec { get; }
    }
}
