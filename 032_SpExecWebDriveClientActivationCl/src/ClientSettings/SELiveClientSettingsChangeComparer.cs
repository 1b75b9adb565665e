/*
 * Compares two settings snapshots handed to Initialize. Compare reports Changed when either
 * snapshot is null, or when LIVEFOLDERS or FOLDERS differ, while APPSETTINGS is ignored. Calling
 * Compare before Initialize therefore reports a change.
 */
using System.Data;
using System.Linq;

namespace SpExec.WebDrive.Client.Activation.ClientSettings
{
    /// <summary>Compares the folders (LIVEFOLDERS and FOLDERS) of two versions of the client settings.</summary>
    public class SELiveClientSettingsChangeComparer
    {
        private DSAPPSETTINGS _previous;
        private DSAPPSETTINGS _current;

        public virtual void Initialize(DSAPPSETTINGS previousSettings, DSAPPSETTINGS newSettings)
        {
            _previous = previousSettings;
            _current = newSettings;
        }

        public virtual SELiveClientSettingsCompareResult Compare()
        {
            bool changed = _previous == null || _current == null
                || !SameRows(_previous.LIVEFOLDERS, _current.LIVEFOLDERS)
                || !SameRows(_previous.FOLDERS, _current.FOLDERS);
            return new SELiveClientSettingsCompareResult { Changed = changed };
        }

        private static bool SameRows(DataTable previous, DataTable current)
        {
            // Rows are matched by position, and their values are compared with Equals, so the same
            // rows in another order count as a change.
            return previous.Rows.Count == current.Rows.Count
                && previous.Rows.Cast<DataRow>().Zip(current.Rows.Cast<DataRow>(), (p, c) => p.ItemArray.SequenceEqual(c.ItemArray)).All(same => same);
        }
    }
}
