/*
 * Three kinds of cache change; New is the default zero value.
 */
namespace SpExec.WebDrive.LocalCache.Model
{
    public enum LocalCacheOperation
    {
        New,
        Update,
        Delete
    }
}
