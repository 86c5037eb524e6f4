/*
 * Converts objects to and from XML with XmlSerializer, either as a base 64 string for text
 * channels or as an XML file on disk. The string pair round-trips: SerializeObject encodes the XML
 * as UTF-8 and then base 64, and DeSerializeObject decodes before parsing. Files are written with
 * SerializeObject(object, path) and read back with DeSerializeObjectFromFile. Null or empty input
 * to either reader yields default(T) instead of an exception.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace CrossCOM.Utilities
{
    public static class FileSerializer
    {

        #region Client Serialize/DeSerialize Methods

        //if this is going to be a passback, it must be serialized as a base 64 encoded string
        //otherwise it would be jumbled and unreadable...
        public static string SerializeObject<T>(this T serializableObject)
        {
            // The runtime type is used, so members of a derived class are written; the object must
            // not be null, since GetType is called on it.
            XmlSerializer serializer = new XmlSerializer(serializableObject.GetType());
            using(StringWriter textWriter = new StringWriter())
            {
                serializer.Serialize(textWriter, serializableObject);
                return (Base64Encode(textWriter.ToString()));
            }
        }

        public static void SerializeObject<T>(T serializableObject, string filePathAndName)
        {
            if (serializableObject == null) { return; }
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                XmlSerializer serializer = new XmlSerializer(serializableObject.GetType());
                FileInfo fi = new FileInfo(filePathAndName);
                // Creates any missing folders on the path and leaves existing ones as they are.
                fi.Directory.Create();                
                using (MemoryStream stream = new MemoryStream())
                {
                    serializer.Serialize(stream, serializableObject);
                    // Rewinds after writing so that the XmlDocument loads from the start of the
                    // stream rather than from its end.
                    stream.Position = 0;
                    xmlDocument.Load(stream);
                    xmlDocument.Save(filePathAndName);
                    stream.Close();
                }
            }
            catch { throw; }
        }


        public static T DeSerializeObject<T>(string serializedObject)
        {
            if (String.IsNullOrEmpty(serializedObject)) { return default(T); }
            T objectOut = default(T);
            try
            {                
                // Reads as typeof(T), so the text must describe a T; a string that is not valid
                // base 64 throws FormatException in Base64Decode.
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (TextReader textReader = new StringReader(Base64Decode(serializedObject)))
                {
                    objectOut = (T)serializer.Deserialize(textReader);
                }        
            }
            catch{ throw; }
            return objectOut;
        }

        public static T DeSerializeObjectFromFile<T>(string fileName)
        {
            if (String.IsNullOrEmpty(fileName)) { return default(T); }
            T objectOut = default(T);
            try
            {
                // A null XmlResolver stops external resources referenced by the file from being
                // fetched, both here and in the reader below.
                XmlDocument xmlDocument = new XmlDocument { XmlResolver = null }; 
                xmlDocument.Load(fileName);
                using (StringReader read = new StringReader(xmlDocument.OuterXml))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    
                    using (XmlReader reader = new XmlTextReader(read) { XmlResolver = null })
                    {
                        objectOut = (T)serializer.Deserialize(reader);
                        reader.Close();
                    }
                    read.Close();
                }
            }
            catch { throw; }
            return objectOut;
        }
        #endregion

        #region BAse 64 Encoding

        /// <summary>
        /// Example: "hi" gives UTF-8 bytes 0x68 0x69, which encode to "aGk=".
        /// </summary>
        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        public static string Base64Decode(string base64EncodedData)
        {
            var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }

        #endregion
    }
}
