/*
 * Turns an archive manifest's version string into a small XML document, with the version as an
 * attribute of the root doc element, and reads it back.
 */
using System.Xml;

namespace CymeVik.Business.RawImportExport
{
    public class RawManifest
    {
        public string Version { set; get; }

        public RawManifest(string version)
        {
            Version = version;
        }

        public static RawManifest FromXml(string xml)
        {
            // <doc version="1.0.0.0" />
            XmlDocument doc = new XmlDocument();
            // With no resolver set, DTDs or entities that the input refers to externally are not
            // fetched while loading.
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            // A missing doc root or version attribute leads to a NullReferenceException here.
            string version = doc.SelectSingleNode("/doc").Attributes["version"].Value;
            return new RawManifest(version);
        }

        public string ToXml()
        {
            string template = @"<?xml version=""1.0"" encoding=""utf-8""?>
<doc version=""{0}"">
	<options  />
</doc>
";
            string xml = string.Format(template, Version);
            return xml;
        }
    }
}
