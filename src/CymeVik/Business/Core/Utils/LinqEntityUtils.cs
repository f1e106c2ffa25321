using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace CymeVik.Business.Core.Utils
{
    /// <summary>
    /// XML round-tripping of entities through DataContractSerializer.
    /// </summary>
    public static class LinqEntityUtils
    {
        /// <summary>
        /// Serializes a Linq Entity to an XML string.
        /// This can be useful for debugging.
        /// </summary>
        /// <typeparam name="T">Linq Entity type.</typeparam>
        /// <param name="linqEntity">The Linq instance.</param>
        public static string Serialize<T>(this T linqEntity)
        {
            // Serializes against the declared type T, so a derived runtime type not known to the
            // serializer fails.
            DataContractSerializer dataContractSerializer = new DataContractSerializer(typeof(T));

            StringWriter stringWriter = new StringWriter();
            XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter);

            dataContractSerializer.WriteObject(xmlTextWriter, linqEntity);

            // Flushes before reading the text so buffered output is included.
            stringWriter.Flush();

            return stringWriter.ToString();
        }

        /// <summary>
        /// Deserializes a Linq Entity from an XML string.
        /// </summary>
        /// <typeparam name="T">Type of object to serialize.</typeparam>
        /// <param name="xml">XML source.</param>
        public static T Deserialize<T>(this string xml)
        {
            var dataContractSerializer = new DataContractSerializer(typeof (T));

            var xmlReader = new XmlTextReader(new StringReader(xml));

            // Throws if the XML root does not match the contract for T.
            return (T) dataContractSerializer.ReadObject(xmlReader);
        }
    }
}
