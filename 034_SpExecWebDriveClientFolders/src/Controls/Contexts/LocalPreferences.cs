namespace SpExec.WebDrive.Client.Folders.Controls.Contexts
{
    /// <summary>Preferences of the folder tree kept with the user's settings.</summary>
    public static class LocalPreferences
    {
        /// <summary>
        /// The folder the tree selects at start, stored as one setting value "type|id|path|name".
        /// An empty folder ID means the folder used last.
        /// </summary>
        public class StartupFolder
        {
            private const char Separator = '|';

            public static readonly StartupFolder LastUsedFolder = new StartupFolder("", "", "", "");

            public StartupFolder(string folderType, string folderID, string folderPath, string folderName)
            {
                FolderType = folderType;
                FolderID = folderID;
                FolderPath = folderPath;
                FolderName = folderName;
            }

            public string FolderType { get; }
            public string FolderID { get; }
            public string FolderPath { get; }
            public string FolderName { get; }

            public string AsSettingValue()
            {
                return string.Join(Separator.ToString(), FolderType, FolderID, FolderPath, FolderName);
            }

            public static StartupFolder Parse(string settingValue)
            {
                string[] parts = (settingValue ?? "").Split(Separator);
                if (parts.Length != 4)
                    return LastUsedFolder;
                return new StartupFolder(parts[0], parts[1], parts[2], parts[3]);
            }
        }
    }
}
