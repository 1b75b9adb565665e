namespace Zentevik.GALNENIA.SpeechExec.Shared
{
    /// <summary>
    /// The kinds of value a dictation property holds: the property data types of the property configuration
    /// (SpExec.Property.DataTypes.BasicTypes), and the kinds the administrator's settings add.
    /// </summary>
    public enum enBasicTypes
    {
        STRING = 0,
        INTEGER,
        FLOAT,
        BOOLEAN,
        DATE,
        DATETIME,
        ENUM,
        MULTIENUM,
        /// <summary>A folder path.</summary>
        PATH,
        /// <summary>A file path.</summary>
        File,
        TIME,
        DURATION,
        /// <summary>The restrictions of a dictation (<see cref="enRestriction"/> bits).</summary>
        Restrictions,
        /// <summary>A set of strings of up to 128 characters.</summary>
        Strings128,
        /// <summary>A set of strings of up to 1024 characters (stored as flags).</summary>
        Strings1024
    }
}
