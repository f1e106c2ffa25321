/*
 * Holds the version string of a raw export. It reads and writes that version as the version
 * attribute of a small XML document whose root is doc, with an empty options element inside.
 */
using System;
using System.Xml;

namespace CymeVik.Business.ImportExport.Raw
{
    public sealed class RawManifest
    {
        public string Version { get; set; }

        public RawManifest(string version)
        {
            Version = version;
        }

        public static RawManifest FromXml(string xml)
        {
            XmlDocument xdoc = new XmlDocument();
            xdoc.LoadXml(xml);

            // If there is no doc root or no version attribute, a null is dereferenced here and a
            // NullReferenceException follows.
            string version = xdoc.SelectSingleNode("/doc").Attributes["version"].Value;

            RawManifest manifest = new RawManifest(version);

            return manifest;
        }

        public string ToXml()
        {
            string xmlInstance = String.Format(@"<?xml version=""1.0"" encoding=""utf-8""?>
<doc version=""{0}"">
	<options  />
</doc>
", Version);

            return xmlInstance;
        }
    }
}
