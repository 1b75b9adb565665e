/*
 * Flag tests on RecalculateHashFileTypes; each method returns true when its flag's bits are all
 * set, whatever other flags are present.
 */
#region Namespaces


#endregion

namespace SpExec.WebDrive.Client.Controllers
{
    /// <summary>
    /// Extensions to allow query of a combination of file types.
    /// </summary>
    public static class RecalculateHashFileTypesExtension
    {
        public static bool IsXmlNeeded(this RecalculateHashFileTypes fileTypes)
        {
            // E.g. Xml | Audio gives true here and in IsAudioNeeded, but false in
            // IsDocumentNeeded.
            return (fileTypes & RecalculateHashFileTypes.Xml) == RecalculateHashFileTypes.Xml;
        }

        public static bool IsAudioNeeded(this RecalculateHashFileTypes fileTypes)
        {
            return (fileTypes & RecalculateHashFileTypes.Audio) == RecalculateHashFileTypes.Audio;
        }

        public static bool IsDocumentNeeded(this RecalculateHashFileTypes fileTypes)
        {
            return (fileTypes & RecalculateHashFileTypes.Document) == RecalculateHashFileTypes.Document;
        }
    }
}
