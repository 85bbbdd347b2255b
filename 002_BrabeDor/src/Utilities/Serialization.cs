using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace BrabeDor.Utilities
{
    public class Serialization
    {
        private static string UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetString(characters);
        }

        private static Byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes(pXmlString);
        }

        /// <summary>
        /// Serialize an object into an XML string
        /// </summary>
        public static string SerializeObject(object ObjectToSerialize)
        {
            try
            {
                MemoryStream MemoryStream = new MemoryStream();
                // GetType uses the runtime type; a null argument throws here and yields null.
                XmlSerializer XmlSerializer = new XmlSerializer(ObjectToSerialize.GetType());

                // UTF8Encoding(false) writes no byte-order mark, so the returned string does not
                // begin with an invisible BOM character.
                XmlTextWriter XmlWriter = new XmlTextWriter(MemoryStream, new UTF8Encoding(false));
                XmlSerializer.Serialize(XmlWriter, ObjectToSerialize);
                return UTF8ByteArrayToString(MemoryStream.ToArray());
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reconstruct an object from an XML string
        /// </summary>
        public static object DeserializeObject(string XMLString, Type ObjectType)
        {
            try
            {
                XmlSerializer XmlSerializer = new XmlSerializer(ObjectType);
                MemoryStream MemoryStream = new MemoryStream(StringToUTF8ByteArray(XMLString));
                // Returns null on malformed XML or a type mismatch; callers must cast the result.
                return XmlSerializer.Deserialize(MemoryStream);
            }
            catch
            {
                return null;
            }
        }
    }
}
