/*
 * Keeps the bindings of device buttons to Dragon commands in a DataSet with a table whose rows
 * expose its two string columns as typed properties. The table overrides GetRowType and
 * NewRowFromBuilder, so each row it creates is a DragonCommandBindingRow. This holds whether the
 * row comes from NewRow or from loading. Its enumerator walks Rows, so a foreach over the table
 * yields those rows.
 */
using System;
using System.Collections;
using System.Data;
using System.Runtime.Serialization;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings
{
    /// <summary>User data kept in the settings as tables: the Dragon commands bound to device buttons.</summary>
    [Serializable]
    public class DSUserData : DataSet
    {
        /// <summary>One row per device button: the button's key and the Dragon command it sends.</summary>
        [Serializable]
        public class DragonCommandBindingDataTable : DataTable, IEnumerable
        {
            public DragonCommandBindingDataTable()
                : base("DragonCommandBinding")
            {
                Columns.Add("DragonCommandBindingKey", typeof(string));
                Columns.Add("DragonCommand", typeof(string));
            }

            /// <summary>
            /// Used when the table is deserialized; the base constructor rebuilds the table from
            /// the serialized data.
            /// </summary>
            protected DragonCommandBindingDataTable(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
            protected override Type GetRowType()
            {
                return typeof(DragonCommandBindingRow);
            }

            /// <summary>
            /// Pairs with GetRowType: without it, rows built for this table would be plain DataRow
            /// objects and the casts to DragonCommandBindingRow would fail.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DragonCommandBindingRow(builder);
            }

            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }
        }

        public class DragonCommandBindingRow : DataRow
        {
            internal DragonCommandBindingRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public DragonCommandBindingKeys DragonCommandBindingKey
            {
                // Enum.Parse throws when the stored text names no DragonCommandBindingKeys member,
                // and the string cast throws on a DBNull cell.
                get { return (DragonCommandBindingKeys)Enum.Parse(typeof(DragonCommandBindingKeys), (string)this["DragonCommandBindingKey"]); }
                // Stored as the member name, the form the getter parses back.
                set { this["DragonCommandBindingKey"] = value.ToString(); }
            }

            public string DragonCommand
            {
                // The as cast yields null for a DBNull cell instead of throwing.
                get { return this["DragonCommand"] as string; }
                set { this["DragonCommand"] = value; }
            }
        }
    }
}
