/*
 * States of an upload queue tool: empty, not empty, or in conflict.
 */
namespace SpExec.Controls.Wpf.Toolbar.Enums
{
    public enum WebDriveUploadsToolState
    {
        EmptyQueue,
        NotEmptyQueue,
        Conflict
    }
}
