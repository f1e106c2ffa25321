/*
 * Builds an XmlReader over an already open file stream that checks the XML against the supplied
 * schema set as it is read, sending problems to the caller's handler and resolving external
 * resources with the process's default credentials.
 */
using System.Xml.Schema;
using System.Xml;
using System.Net;
using System.IO;


namespace CymeVik.Common.Core.Utils
{
    public static class XmlReaderUtils
    {
        public static XmlReader GetSchemaValidatingXmlReader(FileStream xmlDataFileStream, XmlSchemaSet schemaSet, 
            ValidationEventHandler validationHandler)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.Schemas.Add(schemaSet);
            XmlUrlResolver resolver = new XmlUrlResolver();
            resolver.Credentials = CredentialCache.DefaultCredentials;
            settings.XmlResolver = resolver;
            settings.ValidationType = ValidationType.Schema;
            // With a handler attached, schema validation errors are reported to it instead of
            // being thrown, and they surface only as the caller reads through the returned reader.
            settings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(validationHandler);
            return XmlReader.Create(xmlDataFileStream, settings);
        }

    }
}
