/*
 * Holds the SpeechDrive client settings in three tables built in code. APPSETTINGS is a name/value
 * store keyed by ID. LIVEFOLDERS has one row per folder of a subscription, with its folder type
 * and display flags. FOLDERS holds the virtual folders with the same flags. SetSettingValue writes
 * each value as an invariant-culture string, and GetSettingValue converts it back to the type of
 * the default it is given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace SpExec.WebDrive.Client.Activation.ClientSettings
{
    /// <summary>
    /// The SpeechDrive client settings as a data set (the Worklist stores it as XML in its user settings). APPSETTINGS holds
    /// one ID/VALUE row per setting; LIVEFOLDERS the SpeechDrive folders of the subscriptions, FOLDERS the virtual folders above them.
    /// </summary>
    public class DSAPPSETTINGS : DataSet
    {
        public DSAPPSETTINGS()
        {
            DataSetName = "DSAPPSETTINGS";
            APPSETTINGS = new APPSETTINGSDataTable();
            LIVEFOLDERS = new LIVEFOLDERSDataTable();
            FOLDERS = new FOLDERSDataTable();
            // Adding the tables to Tables makes the typed properties and data set operations, such
            // as XML reading and writing, act on the same table instances.
            Tables.Add(APPSETTINGS);
            Tables.Add(LIVEFOLDERS);
            Tables.Add(FOLDERS);
        }

        public APPSETTINGSDataTable APPSETTINGS { get; private set; }

        public LIVEFOLDERSDataTable LIVEFOLDERS { get; private set; }

        public FOLDERSDataTable FOLDERS { get; private set; }

        public class APPSETTINGSDataTable : TypedTableBase<APPSETTINGSRow>
        {
            public APPSETTINGSDataTable() : base()
            {
                TableName = "APPSETTINGS";
                var name = Columns.Add("ID", typeof(string));
                Columns.Add("VALUE", typeof(string));
                // The ID primary key lets Rows.Find look a setting up by name, and a second row
                // with the same ID is rejected with a constraint error.
                PrimaryKey = new[] { name };
            }

            /// <summary>The stored value converted to the type of the default, or the default when the setting is missing or empty.</summary>
            public T GetSettingValue<T>(string name, T defaultValue)
            {
                DataRow row = Rows.Find(name);
                // A missing row, a DBNull and an empty string all count as unset, so
                // GetSettingValue(name, 5) returns 5 in each of these cases.
                if (row == null || row.IsNull("VALUE") || string.IsNullOrEmpty((string)row["VALUE"]))
                {
                    return defaultValue;
                }
                // The stored text is parsed with the invariant culture, so "True" becomes true and
                // "30" becomes 30. Text that does not convert to T throws instead of falling back
                // to the default.
                return (T)Convert.ChangeType(row["VALUE"], typeof(T), CultureInfo.InvariantCulture);
            }

            public string GetSettingValue(string name)
            {
                // A missing or empty setting gives string.Empty here, never null. Callers that
                // want null pass it as the default to the other overloads.
                return GetSettingValue(name, string.Empty);
            }

            public string GetSettingValue(string name, string defaultValue)
            {
                return GetSettingValue<string>(name, defaultValue);
            }

            /// <summary>A setting stored as "subscription ID=folder ID" pairs separated by ';'.</summary>
            public Dictionary<int, Guid> GetSettingDictionary(string name)
            {
                var result = new Dictionary<int, Guid>();
                // An unset setting yields an empty dictionary. Empty entries, such as those from a
                // trailing or doubled ';', are skipped.
                foreach (var pair in GetSettingValue(name).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var parts = pair.Split('=');
                    // A pair with no '=' or with an unparsable ID or Guid throws, so one bad pair
                    // fails the whole setting. A repeated subscription ID keeps the folder from
                    // its last pair.
                    result[int.Parse(parts[0], CultureInfo.InvariantCulture)] = Guid.Parse(parts[1]);
                }
                return result;
            }

            public void SetSettingValue(string name, object value)
            {
                DataRow row = Rows.Find(name);
                if (row == null)
                {
                    row = NewRow();
                    row["ID"] = name;
                    Rows.Add(row);
                }
                // Invariant-culture text matches the parsing in GetSettingValue, so true is stored
                // as "True". A null value becomes an empty string, which later reads as unset.
                row["VALUE"] = Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            /// <summary>
            /// Returning the typed row class makes NewRow create APPSETTINGSRow instances and lets
            /// enumerating the table yield rows with ID and VALUE.
            /// </summary>
            protected override Type GetRowType() { return typeof(APPSETTINGSRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new APPSETTINGSRow(builder); }
        }

        /// <summary>One setting: its name (ID) and value.</summary>
        public class APPSETTINGSRow : DataRow
        {
            internal APPSETTINGSRow(DataRowBuilder builder) : base(builder) { }

            public string ID { get { return (string)this["ID"]; } set { this["ID"] = value; } }
            /// <summary>
            /// The as cast makes VALUE read a DBNull as null, while ID uses a hard cast.
            /// </summary>
            public string VALUE { get { return this["VALUE"] as string; } set { this["VALUE"] = value; } }
        }

        public class LIVEFOLDERSDataTable : TypedTableBase<LIVEFOLDERSRow>
        {
            public LIVEFOLDERSDataTable() : base()
            {
                TableName = "LIVEFOLDERS";
                Columns.Add("SubscriptionID", typeof(int));
                Columns.Add("FolderID", typeof(Guid));
                Columns.Add("FolderTypeForCurrentUser", typeof(int));
                Columns.Add("FriendlyName", typeof(string));
                // New rows start visible, with subfolders shown and dictations hidden.
                // AddLIVEFOLDERSRow leaves these three flags at their defaults.
                Columns.Add("IsVisible", typeof(bool)).DefaultValue = true;
                Columns.Add("IsSubfoldersVisible", typeof(bool)).DefaultValue = true;
                Columns.Add("IsSubDictationsVisible", typeof(bool)).DefaultValue = false;
            }

            public LIVEFOLDERSRow AddLIVEFOLDERSRow(int subscriptionId, Guid folderId, int folderTypeForCurrentUser, string friendlyName)
            {
                var row = (LIVEFOLDERSRow)NewRow();
                row.SubscriptionID = subscriptionId;
                row.FolderID = folderId;
                row.FolderTypeForCurrentUser = folderTypeForCurrentUser;
                row.FriendlyName = friendlyName;
                Rows.Add(row);
                return row;
            }

            protected override Type GetRowType() { return typeof(LIVEFOLDERSRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new LIVEFOLDERSRow(builder); }
        }

        public class LIVEFOLDERSRow : DataRow
        {
            internal LIVEFOLDERSRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// These getters cast directly, so reading one whose value is DBNull throws.
            /// </summary>
            public int SubscriptionID { get { return (int)this["SubscriptionID"]; } set { this["SubscriptionID"] = value; } }
            public Guid FolderID { get { return (Guid)this["FolderID"]; } set { this["FolderID"] = value; } }
            public int FolderTypeForCurrentUser { get { return (int)this["FolderTypeForCurrentUser"]; } set { this["FolderTypeForCurrentUser"] = value; } }
            public string FriendlyName { get { return this["FriendlyName"] as string; } set { this["FriendlyName"] = value; } }
            public bool IsVisible { get { return (bool)this["IsVisible"]; } set { this["IsVisible"] = value; } }
            public bool IsSubfoldersVisible { get { return (bool)this["IsSubfoldersVisible"]; } set { this["IsSubfoldersVisible"] = value; } }
            public bool IsSubDictationsVisible { get { return (bool)this["IsSubDictationsVisible"]; } set { this["IsSubDictationsVisible"] = value; } }

            /// <summary>
            /// Gives an empty string where the FriendlyName getter returns null for DBNull.
            /// </summary>
            public string GetFriendlyName() { return FriendlyName ?? string.Empty; }

            /// <summary>Whether this client knows the folder's type (a folder of another type is not shown).</summary>
            public bool IsValidFolderTypeForProduct() { return Enum.IsDefined(typeof(WebDriveFolderTypes), FolderTypeForCurrentUser); }
        }

        public class FOLDERSDataTable : TypedTableBase<FOLDERSRow>
        {
            public FOLDERSDataTable() : base()
            {
                TableName = "FOLDERS";
                Columns.Add("FriendlyName", typeof(string));
                Columns.Add("IsVisible", typeof(bool)).DefaultValue = true;
                Columns.Add("IsSubfoldersVisible", typeof(bool)).DefaultValue = true;
                Columns.Add("IsSubDictationsVisible", typeof(bool)).DefaultValue = false;
            }

            public FOLDERSRow AddFOLDERSRow(string friendlyName, bool isVisible)
            {
                var row = (FOLDERSRow)NewRow();
                row.FriendlyName = friendlyName;
                // Visibility comes from the caller, and the subfolder and dictation flags take the
                // column defaults.
                row.IsVisible = isVisible;
                Rows.Add(row);
                return row;
            }

            /// <summary>Whether a to-do (virtual) folder is to be shown.</summary>
            public bool IsSELiveToDoVisible() { return this.Any(r => r.IsVisible); }

            protected override Type GetRowType() { return typeof(FOLDERSRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new FOLDERSRow(builder); }
        }

        public class FOLDERSRow : DataRow
        {
            internal FOLDERSRow(DataRowBuilder builder) : base(builder) { }

            public string FriendlyName { get { return this["FriendlyName"] as string; } set { this["FriendlyName"] = value; } }
            /// <summary>
            /// As in LIVEFOLDERS, these hard casts throw on DBNull, while rows made through NewRow
            /// start with the column defaults.
            /// </summary>
            public bool IsVisible { get { return (bool)this["IsVisible"]; } set { this["IsVisible"] = value; } }
            public bool IsSubfoldersVisible { get { return (bool)this["IsSubfoldersVisible"]; } set { this["IsSubfoldersVisible"] = value; } }
            public bool IsSubDictationsVisible { get { return (bool)this["IsSubDictationsVisible"]; } set { this["IsSubDictationsVisible"] = value; } }
        }
    }
}
