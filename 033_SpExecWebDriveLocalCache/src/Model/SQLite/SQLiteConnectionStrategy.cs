/*
 * Two SQLite connection strategies; Default is the zero value when unset.
 */
namespace SpExec.WebDrive.LocalCache.Model.SQLite
{
    public enum SQLiteConnectionStrategy
    {
        Default,
        GCCollectAtDispose
    }
}
