using System;
using System.Data;
using System.Runtime.Serialization;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings
{
    /// <summary>User data kept in the settings as tables: the Dragon commands bound to device buttons.</summary>
    [Serializable]
    public class DSUserData : DataSet
    {
        /// <summary>One row per device button: the button's key and the Dragon command it sends.</summary>
        [Serializable]
        public class DragonCommandBindingDataTable : DataTable
        {
            public DragonCommandBindingDataTable()
                : base("DragonCommandBinding")
            {
                Columns.Add("DragonCommandBindingKey", typeof(string));
                Columns.Add("DragonCommand", typeof(string));
            }

            protected DragonCommandBindingDataTable(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }
    }
}
