/*
 * Lists 45 country codes. Each member has a Description attribute holding a display name that
 * reflection can read, while ToString returns only the member name.
 */
using System.ComponentModel;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums
{
    /// <summary>
    /// Values are implicit and follow declaration order, so DE is 13; inserting or reordering
    /// members shifts the numbers of every later member.
    /// </summary>
    public enum CountryCode
    {
        /// <summary>
        /// AU is the first member, so it is 0 and also the value of any unset CountryCode.
        /// </summary>
        [Description("Australia")]
        AU, 
        [Description("Austria")]
        AT,
        [Description("Argentina")]
        AR,
        [Description("Belgium")]
        BE,
        [Description("Bulgaria")]
        BG,
        [Description("Brazil")]
        BR,
        [Description("Canada")]
        CA,
        [Description("Chile")]
        CL,
        [Description("China")]
        CN,
        [Description("Czech Republic")]
        CZ,
        [Description("Denmark")]
        DK,
        [Description("Finland")]
        FI,
        [Description("France")]
        FR,
        [Description("Germany")]
        DE,
        [Description("Greece")]
        GR,
        [Description("Hong Kong")]
        HK,
        [Description("Hungary")]
        HU,
        [Description("India")]
        IN,
        [Description("Italy")]
        IT,
        [Description("Ireland")]
        IR,
        [Description("Israel")]
        IL,
        [Description("Japan")]
        JP,
        [Description("Korea")]
        KO,
        [Description("Mexico")]
        MX,
        [Description("Netherlands")]
        NL,
        [Description("New Zealand")]
        NZ,
        [Description("Norway")]
        NO,
        [Description("Pakistan")]
        PK,
        [Description("Peru")]
        PE,
        [Description("Poland")]
        PL,
        [Description("Portugal")]
        PO,
        [Description("Romania")]
        RO,
        [Description("Russian Federation")]
        RU,
        [Description("Slovakia")]
        SK,
        [Description("Slovenia")]
        SL,
        [Description("South Africa")]
        ZA,
        [Description("Spain")]
        ES,
        [Description("Sweden")]
        SW,
        [Description("Switzerland")]
        CH,
        [Description("Taiwan")]
        TW,
        [Description("Turkey")]
        TU,
        [Description("United Kingdom")]
        UK,
        [Description("United States")]
        US,
        [Description("Venezuela")]
        VE,
        /// <summary>
        /// OT carries the description Other and, as the last member, has value 44; members appended
        /// after it would get 45 and up.
        /// </summary>
        [Description("Other")]
        OT
    }
}
