using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using SpExec.Common.Profiles.Delivery;

namespace SpExec.Common.Profiles
{
    /// <summary>Stores a profile collection in a setting as Base64 of its XML.</summary>
    public static class XMLProfileListHelper
    {
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(ProfileCollection), new[] { typeof(AuthorProfile), typeof(FTPProfile), typeof(MAPIProfile), typeof(SMTPProfile), typeof(GroupWiseProfile), typeof(LotusNotesProfile) });

        public static string toBase64(ProfileCollection profiles)
        {
            using (var writer = new StringWriter())
            {
                s_serializer.Serialize(writer, profiles);
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(writer.ToString()));
            }
        }

        public static ProfileCollection fromBase64(string base64)
        {
            using (var reader = new StringReader(Encoding.UTF8.GetString(Convert.FromBase64String(base64))))
                return (ProfileCollection)s_serializer.Deserialize(reader);
        }
    }
}
