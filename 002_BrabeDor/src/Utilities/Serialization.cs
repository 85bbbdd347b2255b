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
            string constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        private static Byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }

        /// <summary>
        /// Serialize an object into an XML string
        /// </summary>
        public static string SerializeObject(object ObjectToSerialize)
        {
            try
            {
                string returnValue;
                MemoryStream MemoryStream = new MemoryStream();
                XmlSerializer XmlSerializer = new XmlSerializer(ObjectToSerialize.GetType());

                XmlTextWriter XmlWriter = new XmlTextWriter(MemoryStream, new UTF8Encoding(false));
                XmlSerializer.Serialize(XmlWriter, ObjectToSerialize);
                MemoryStream = (MemoryStream)XmlWriter.BaseStream;
                returnValue = UTF8ByteArrayToString(MemoryStream.ToArray());
                return returnValue;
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
                return XmlSerializer.Deserialize(MemoryStream);
            }
            catch
            {
                return null;
            }
        }
    }
}
