/*
 * Upgrades an export file in place by running UpgradePreVersion300 over the root element of its
 * XML document. Project and variable group imports take the same path and differ only in the flag
 * passed to the converter, which is true for projects and false for variable groups; any other
 * import type comes back untouched.
 */
using System.Xml;
using CymeVik.Business.ImportExport.Pre33.ImportExportVersioning;

namespace CymeVik.Business.ImportExport.Upgrade
{
    public class V240To300Upgrader : IUpgrader
    {
        public ExportFileDataSource Upgrade(ImportType type, ExportFileDataSource dataSource)
        {
            if (type == ImportType.Project)
            {
                XmlDocument xmlDocument = dataSource.XmlDocument;
                // The root is taken as LastChild, which must be an element for the cast to
                // succeed.
                var rootNode = ((XmlElement)xmlDocument.LastChild);
                UpgradePreVersion300 conversionUtils = new UpgradePreVersion300(xmlDocument,type == ImportType.Project);
                
                conversionUtils.UpgradePre300Version(rootNode);
            }
            else if (type == ImportType.VariableGroup)
            {
                XmlDocument xmlDocument = dataSource.XmlDocument;
                var rootNode = ((XmlElement)xmlDocument.LastChild);
                // Inside this branch the flag expression is always false.
                UpgradePreVersion300 conversionUtils = new UpgradePreVersion300(xmlDocument, type == ImportType.Project);

                conversionUtils.UpgradePre300Version(rootNode);
            }

            return dataSource;
        }
    }
}
