namespace SpExec.WebDrive.Client.Activation.ClientSettings
{
    /// <summary>The folder properties that the user changed in the folder tree; a null value stays as it is.</summary>
    public class SELiveFolderPropertiesChangeInfo
    {
        public string FriendlyName { get; set; }
        public bool? IsVisible { get; set; }
        public bool? IsSubfoldersVisible { get; set; }
        public bool? IsSubDictationsVisible { get; set; }

        public bool HasChanges
        {
            get { return FriendlyName != null || IsVisible.HasValue || IsSubfoldersVisible.HasValue || IsSubDictationsVisible.HasValue; }
        }
    }
}
