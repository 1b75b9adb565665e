/*
 * Describes the XML layout of a downloaded definitions file and loads it. DeserializeFromFile
 * reads the file with XmlSerializer into a new Definitions and copies its four sections onto the
 * current object. Each section is a wrapper class holding an array of items whose values come from
 * XML attributes, so the element names given in the XmlElement attributes must match the file
 * exactly.
 */
using System.IO;
using System.Xml.Serialization;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

namespace SpExec.WebDrive.Client.SalesForce
{
    public class Definitions
    {
        public Definitions() { }

        [XmlElement("Settings")]
        public SalesForceSettings Settings { get; set; }

        [XmlElement("HiddenValueList")]
        public SalesForceHiddenValueList HiddenValueList { get; set; }

        [XmlElement("AliasNamesList")]
        public SalesForceAliasNamesList AliasNamesList { get; set; }

        [XmlElement("CampaignList")]
        public SalesForceCampaignList CampaignList { get; set; }

        /// <summary>
        /// A missing file is not an error: the method returns without touching any property, so
        /// earlier values stay in place. Parse or I/O exceptions are rethrown unchanged to the
        /// caller.
        /// </summary>
        public void DeserializeFromFile(string filePath)
        {
            try
            {
                IOOperation oIO = new IOOperation();
                if (oIO.FileExists(filePath))
                {
                    // FileShare.ReadWrite lets the file be opened even while another process still
                    // holds it open for reading or writing.
                    using (Stream stream = oIO.OpenFile(filePath,
                        FileMode.Open,
                        FileAccess.Read,
                        FileShare.ReadWrite))
                    {
                        XmlSerializer s = new XmlSerializer(typeof(Definitions));
                        // XmlSerializer always builds a fresh object, so the sections are copied
                        // over one by one; a section absent from the XML is null on the temporary
                        // object and overwrites the current value with null.
                        Definitions tempDefinitions = (Definitions)s.Deserialize(stream);
                        Settings = tempDefinitions.Settings;
                        HiddenValueList = tempDefinitions.HiddenValueList;
                        AliasNamesList = tempDefinitions.AliasNamesList;
                        CampaignList = tempDefinitions.CampaignList;
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }
    }

    #region Settings

    public class SalesForceSettings
    {
        /// <summary>
        /// Each S element directly under Settings becomes one array item, with K and V read from
        /// attributes of the same names.
        /// </summary>
        [XmlElement("S")]
        public SalesForceSettingItem[] SettingItems { get; set; }
    }

    public class SalesForceSettingItem
    {
        [XmlAttribute]
        public string K { get; set; }

        [XmlAttribute]
        public string V { get; set; }
    }

    #endregion

    #region HiddenValueList

    public class SalesForceHiddenValueList
    {
        [XmlElement("HiddenValue")]
        public SalesForceHiddenValue[] HiddenValues { get; set; }
    }

    public class SalesForceHiddenValue
    {
        [XmlAttribute]
        public string name { get; set; }

        [XmlAttribute]
        public string value { get; set; }
    }

    #endregion

    #region AliasNamesList

    public class SalesForceAliasNamesList
    {
        [XmlElement("AliasName")]
        public SalesForceAliasName[] AliasNames { get; set; }
    }

    public class SalesForceAliasName
    {
        [XmlAttribute]
        public string FixedID { get; set; }

        [XmlAttribute]
        public string SFAlias { get; set; }
    }

    #endregion

    #region CampaignList

    public class SalesForceCampaignList
    {
        [XmlElement("Campaign")]
        public SalesForceCampaign[] Campaigns { get; set; }
    }

    public class SalesForceCampaign
    {
        [XmlAttribute]
        public string Region { get; set; }

        [XmlAttribute]
        public string Campaign_ID { get; set; }
    }

	#endregion
}
