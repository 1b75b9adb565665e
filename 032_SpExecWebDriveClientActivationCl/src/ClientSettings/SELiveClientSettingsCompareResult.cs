namespace SpExec.WebDrive.Client.Activation.ClientSettings
{
    public class SELiveClientSettingsCompareResult
    {
        /// <summary>Whether the folders differ, so that the folder tree has to be built again.</summary>
        public bool Changed { get; set; }
    }
}
