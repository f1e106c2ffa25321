/*
 * Bundles the XML document being imported with an optional zip archive, and upgrade steps read and
 * replace its XmlDocument.
 */
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Upgrade
{
    public class ExportFileDataSource
    {
        public XmlDocument XmlDocument { get; set; }
        public ZipFile ZipFile { get; set; }
        public ExportFileDataSource()
        {
        }
        public ExportFileDataSource(XmlDocument xmlDocument)
        {
            XmlDocument = xmlDocument;
        }
    }
}
