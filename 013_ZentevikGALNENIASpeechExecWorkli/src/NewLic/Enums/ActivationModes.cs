using System.ComponentModel;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums
{
    public enum ActivationModes
    {
        /// <summary>
        /// Enables activation transactions with client mode trusted storage.
        /// Use this mode when creating a handle for an application activation utility.
        /// </summary>
        [Description("Enables activation transactions with client mode trusted storage. Use this mode when creating a handle for an application activation utility.")]
        Application = 0,
        /// <summary>
        /// Enables activation transactions with server mode trusted storage.
        /// Use this mode when creating a handle for a server activation utility.
        /// </summary>
        [Description("Enables activation transactions with server mode trusted storage. Use this mode when creating a handle for a server activation utility.")]
        Server = 1,
    };
}
