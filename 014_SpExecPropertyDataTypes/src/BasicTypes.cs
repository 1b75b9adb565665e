/*
 * Names the type identifiers that the data type classes report through their Type property, one
 * constant per kind of value a property can hold.
 */
namespace SpExec.Property.DataTypes
{
    /// <summary>
    /// Holds the constants for the basic property data types provided in the SpExec software.
    /// </summary>
    public class BasicTypes
    {
        #region Constants

        /// <summary>
        /// Each constant's value is its own name, so a stored identifier can be compared with these
        /// directly.
        /// </summary>
        public const string STRING = "STRING";
        public const string INTEGER = "INTEGER";
        public const string FLOAT = "FLOAT";
        public const string BOOLEAN = "BOOLEAN";
        public const string DATE = "DATE";
        public const string DATETIME = "DATETIME";
        public const string ENUM = "ENUM";
        public const string MULTIENUM = "MULTIENUM";
        public const string PATH = "PATH";

        #endregion
    }
}
