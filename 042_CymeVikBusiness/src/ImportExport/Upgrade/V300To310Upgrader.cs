/*
 * Upgrades an export file in place by running UpgradeVersion300 over the root element of its XML
 * document. Projects and variable groups share the same steps, differing only in the flag handed
 * to the converter, true for projects and false for variable groups; other import types are
 * returned unchanged.
 */
using CymeVik.Business.ImportExport.Pre33.ImportExportVersioning;
using System.Xml;

namespace CymeVik.Business.ImportExport.Upgrade
{
    public class V300To310Upgrader : IUpgrader
    {
        public ExportFileDataSource Upgrade(ImportType type, ExportFileDataSource dataSource)
        {
            if (type == ImportType.Project)
            {
                XmlDocument xmlDocument = dataSource.XmlDocument;
                var rootNode = ((XmlElement)xmlDocument.LastChild);
                UpgradeVersion300 conversionUtils = new UpgradeVersion300(xmlDocument, type == ImportType.Project);

                conversionUtils.Upgrade300Version(rootNode);
            }
            else if (type == ImportType.VariableGroup)
            {
                XmlDocument xmlDocument = dataSource.XmlDocument;
                var rootNode = ((XmlElement)xmlDocument.LastChild);
                // Inside this branch the flag expression is always false.
                UpgradeVersion300 conversionUtils = new UpgradeVersion300(xmlDocument, type == ImportType.Project);

                conversionUtils.Upgrade300Version(rootNode);
            }

            // The same data source comes back, now holding the modified document.
            return dataSource;
        }
    }
}
