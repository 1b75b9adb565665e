/*
 * Turns objects into Base64 text and back. The generic pair writes and reads them as XML with
 * XmlSerializer, so a value stored by ToBase64WithXmlSerializer<T> must be read with
 * FromBase64WithXmlSerializer<T> of the same T. FromBase64 reads binary-serialized data instead.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml.Serialization;

namespace Zentevik.GALNENIA.SpeechExec.Common.Utility
{
    /// <summary>Stores objects in settings as Base64 text.</summary>
    public static class Base64Helper
    {
        public static string ToBase64WithXmlSerializer<T>(T value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                // The XML text is encoded as UTF-8 bytes, and the reader decodes it with UTF-8
                // too, so both sides must match.
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(writer.ToString()));
            }
        }

        public static T FromBase64WithXmlSerializer<T>(string base64)
        {
            using (var reader = new StringReader(Encoding.UTF8.GetString(Convert.FromBase64String(base64))))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        /// <summary>Reads an object stored as Base64 of its binary serialization.</summary>
        public static object FromBase64(string base64)
        {
            using (var stream = new MemoryStream(Convert.FromBase64String(base64)))
                return new BinaryFormatter().Deserialize(stream);
        }
    }
}
