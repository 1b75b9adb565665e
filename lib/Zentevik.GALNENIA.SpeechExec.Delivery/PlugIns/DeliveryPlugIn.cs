using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zentevik.GALNENIA.SpeechExec.Delivery.Templates;

namespace Zentevik.GALNENIA.SpeechExec.Delivery.PlugIns
{
    /// <summary>
    /// One way of sending, with its named settings. The settings travel as XML, one element a setting:
    /// &lt;Settings&gt;&lt;FTPServer&gt;...&lt;/FTPServer&gt;&lt;/Settings&gt;.
    /// </summary>
    public abstract class DeliveryPlugIn
    {
        private readonly Dictionary<string, string> m_settings = new Dictionary<string, string>();

        protected DeliveryPlugIn(string id, params string[] settingNames)
        {
            ID = id;
            SettingNames = settingNames;
        }

        public string ID { get; }

        public string[] SettingNames { get; }

        /// <summary>True once settings were applied.</summary>
        public bool Configured { get; private set; }

        protected string GetSetting(string name)
        {
            return m_settings.TryGetValue(name, out string value) ? value : "";
        }

        public void ApplyXMLSettingsString(string sXML)
        {
            m_settings.Clear();
            if (!string.IsNullOrWhiteSpace(sXML))
            {
                foreach (XElement item in XElement.Parse(sXML).Elements())
                    m_settings[item.Name.LocalName] = item.Value;
            }
            Configured = true;
        }

        public string FetchXMLSettingsString()
        {
            return new XElement("Settings", SettingNames.Select(name => new XElement(name, GetSetting(name)))).ToString();
        }

        /// <summary>Checks that the plug-in can reach what it sends to; throws with the reason when not.</summary>
        public abstract void Test();

        /// <summary>Sends an item with its files; throws when it fails.</summary>
        public abstract void Send(TemplateClass item, string[] files);
    }
}
