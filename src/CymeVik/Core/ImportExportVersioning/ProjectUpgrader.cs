/*
 * Upgrades a project export in place, running the pre-300 step and then the 300 step with
 * isProject true, and can stamp the current version on the root. Both methods cast the document's
 * last child to XmlElement, so that node must be an element.
 */
using System.Xml;

using CymeVik.Common.Core.Utils;

namespace CymeVik.Core.ImportExportVersioning
{
    public static class ProjectUpgrader
    {
        public static void SetCurrentVersion(XmlDocument document)
        {
            XmlElement element = (XmlElement) document.LastChild;
            ImportExportUtils.SetCurrentVersion(element);
        }

        public static void UpgradeToCurrentVersion(XmlDocument document)
        {
            // If already upgraded, return.
            XmlNode docNode = document.SelectSingleNode("/doc");
            if (docNode != null) {
                return;
            }

            XmlElement element = (XmlElement)document.LastChild;
            var version = ImportExportUtils.GetVersion(element);
            if (version == ImportExportVersionEnum.PreV300)
                new UpgradePreVersion300(document, true).UpgradePre300Version(element);
            // The version is read again because the pre-300 step rewrites CymeVikVersion, so one
            // call can go through both steps.
            version = ImportExportUtils.GetVersion(element);
            if (version == ImportExportVersionEnum.V300)
                new UpgradeVersion300(document, true).Upgrade300Version(element);
 
        }
    }
}
