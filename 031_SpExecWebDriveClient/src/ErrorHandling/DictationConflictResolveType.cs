/*
 * Six conflict-resolution choices numbered one to six, so the default value zero matches none of
 * them.
 */
namespace SpExec.WebDrive.Client.ErrorHandling
{
    public enum DictationConflictResolveType
    {
        SaveAsNewDictation = 1,
        ExportDictationLocally = 2,
        TakeServerVersion = 3,
        ResolveLater = 4,
        TakeServerVersionInMeanwhile = 5,
        SwitchOffWebDrive = 6
    }
}
