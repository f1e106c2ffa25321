/*
 * Writes an ODM 1.3 XML file for one project. It creates the file, opens an XML writer on it,
 * writes the ODM root element with its header attributes, then hands the writer and the data
 * provider to CdiscOdmStudyExporter for the Study content, and finally closes the root. Each
 * section writer opens an element and leaves it open for a matching End call, so the Start and End
 * calls must stay paired and in this order. The provider's cached project is released once the
 * Study content is written.
 */
using System;
using System.IO;
using System.Xml;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Imports.CdiscOdm
{
    public sealed class CdiscOdmExporter
    {
        private readonly CdiscOdmDataProvider _dataProvider;

        public CdiscOdmExporter(CdiscOdmDataProvider dataProvider)
        {
            _dataProvider = dataProvider;
        }

        public void WriteData(string fileName)
        {
            // FileMode.Create replaces any existing file, FileShare.None keeps other handles off
            // it while it is written, and 8040 is the buffer size in bytes.
            using(var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None, 8040))
            {
                XmlWriter writer = null;
                try
                {
                    writer = XmlUtils.GetXmlWriter(stream);
                    writer.WriteStartDocument();
                    WriteOdmStart(writer);
                    CdiscOdmStudyExporter.WriteData(writer, _dataProvider);
                    // Placed after the Study content because nothing later reads the project;
                    // WriteOdmEnd only closes the root.
                    _dataProvider.Dispose(); // Disposes of Project only.
                    WriteOdmEnd(writer);
                }
                finally
                {
                    // Null when GetXmlWriter threw; otherwise the writer is closed even if a later
                    // step throws.
                    if (writer != null)
                    {
                        writer.Close();
                    }
                }
            }
        }

        private static void WriteOdmStart(XmlWriter writer)
        {
            const string creationSoftware = "studyuser";
            const string sourceSystem = "CymeVik (customer ???)";
            // Taken once, so CreationDateTime and AsOfDateTime carry the same value.
            string nowInCdiscDateTime = DateUtils.ToCdiscDateTimeFormat(DateTime.Now);
            writer.WriteStartElement("ODM", "http://www.cdisc.org/ns/odm/v1.3");
            // Declares the "st" prefix on the root, so the namespaced attributes and elements
            // written further down can reuse it.
            writer.WriteAttributeString("xmlns", ConstantsOdm.CymeVikNamespacePrefix, null,
                                        ConstantsOdm.CymeVikNamespaceUrl);
            writer.WriteAttributeString("xmlns", "ds", null, "http://www.w3.org/2000/09/xmldsig#");
            writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            writer.WriteAttributeString("xsi", "schemaLocation", null,
                                        "http://www.odm-schema.example/ODM/v1.3/schema CymeVik-ODM-v1.3.xsd");
            writer.WriteAttributeString("Description", "CDISC ODM Version 1.3 Export");
            writer.WriteAttributeString("FileType", "Transactional");
            writer.WriteAttributeString("Archival", "Yes");
            // A new GUID per run, so two exports of the same project get different FileOIDs.
            writer.WriteAttributeString("FileOID",
                                        ConstantsOdm.FileOidPrefix + Guid.NewGuid().ToString());
            writer.WriteAttributeString("CreationDateTime", nowInCdiscDateTime);
            writer.WriteAttributeString("AsOfDateTime", nowInCdiscDateTime);
            writer.WriteAttributeString("ODMVersion", "1.3");
            writer.WriteAttributeString("Originator", creationSoftware);
            writer.WriteAttributeString("SourceSystem", sourceSystem);
            writer.WriteAttributeString("SourceSystemVersion", "3.2.0802");
        }

        private static void WriteOdmEnd(XmlWriter writer)
        {
            writer.WriteEndElement();
        }
    }
}
