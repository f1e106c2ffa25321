/*
 * Runs the upgrade steps in turn on a variable-group export, whose content root is the document's
 * last child. Each step stamps its new version, so one call takes a pre-300 file to version 310.
 */
using System.Xml;
using CymeVik.Business.ImportExport.Common;

namespace CymeVik.Business.ImportExport.Pre33.ImportExportVersioning
{
    public static class VariableGroupUpgrader
    {
        public static void UpgradeToCurrentVersion(XmlDocument document)
        {
            var element = (XmlElement)document.LastChild;
            bool isProject = false;
            
            // A version of 0 is treated as a file from before version 300.
            if((int)ImportExportUtils.GetVersion(element) == 0)
            {
                var upgrader = new UpgradePreVersion300(document, isProject);
                upgrader.UpgradePre300Version(element);
            }

            // This version is read again after the first step, so a file upgraded to 300 above
            // continues on to 310.
            if(ImportExportUtils.GetVersion(element) == ExportVersion.V300)
            {
                var upgrader = new UpgradeVersion300(document, isProject);
                upgrader.Upgrade300Version(element);
            }
        }
    }
}
