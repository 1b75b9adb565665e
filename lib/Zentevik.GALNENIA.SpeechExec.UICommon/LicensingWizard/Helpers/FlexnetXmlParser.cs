/*
 * Edits and reads the MachineID elements of an activation request's XML. The write side takes the
 * id that MIDManager found, and MIDManager uses the read side when no machine GUID is given.
 * Elements are matched by local name, so any namespace prefix is ignored.
 */
using System.Linq;
using System.Xml.Linq;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Helpers
{
    /// <summary>Reads and writes the machine id in the licensing library's activation request (its MachineID elements).</summary>
    public static class FlexnetXmlParser
    {
        private const string MachineIdElement = "MachineID";

        /// <summary>The request with the machine id that <see cref="MIDManager"/> found written into it.</summary>
        public static string WriteMachineIDToActivationRequest(string activationRequestXml)
        {
            // An empty or missing id throws before the XML is parsed, so no request goes out
            // without an id.
            if (string.IsNullOrEmpty(MIDManager.MachineID))
                throw new FlexnetMachineIDIsEmptyException();
            XDocument document = XDocument.Parse(activationRequestXml);
            // Every MachineID element at any depth is collected, and all of them get the same id.
            var elements = document.Descendants().Where(e => e.Name.LocalName == MachineIdElement).ToList();
            if (elements.Count == 0)
            {
                // If the request has no such element, one is added under the root, in the root's
                // namespace.
                var element = new XElement(document.Root.Name.Namespace + MachineIdElement);
                document.Root.Add(element);
                elements.Add(element);
            }
            foreach (XElement element in elements)
                element.Value = MIDManager.MachineID;
            // ToString drops the XML declaration, so it is written back in front with CRLF.
            // DisableFormatting keeps the request's original whitespace.
            return (document.Declaration != null ? document.Declaration + "\r\n" : "") + document.ToString(SaveOptions.DisableFormatting);
        }

        internal static string ReadMachineID(string activationRequestXml)
        {
            // A null or empty request gives null, which MIDManager then treats as no id found.
            if (string.IsNullOrEmpty(activationRequestXml))
                return null;
            // Only the first matching element is read, and null means there is none.
            return XDocument.Parse(activationRequestXml).Descendants().FirstOrDefault(e => e.Name.LocalName == MachineIdElement)?.Value;
        }
    }
}
