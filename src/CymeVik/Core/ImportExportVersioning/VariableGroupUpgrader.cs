/*
 * Stamps the current version on a variable group document's last child or on a given root element,
 * and runs the same two upgrade steps as ProjectUpgrader with isProject false, so new fields
 * become child elements. The last child must be an element, and there is no /doc early return
 * here.
 */
using System.Xml;

using CymeVik.Common.Core.Utils;

namespace CymeVik.Core.ImportExportVersioning
{
    public static class VariableGroupUpgrader
    {
        public static void SetCurrentVersion(XmlDocument document)
        {
            XmlElement element = (XmlElement) document.LastChild;
            ImportExportUtils.SetCurrentVersion(element);
        }

        public static void SetCurrentVersionOnVariableGroupSet(XmlElement variableGroupRootNode)
        {
            ImportExportUtils.SetCurrentVersion(variableGroupRootNode);
        }

        public static void UpgradeToCurrentVersion(XmlDocument document)
        {
            XmlElement element = (XmlElement)document.LastChild;
            var version = ImportExportUtils.GetVersion(element);
            if (version == ImportExportVersionEnum.PreV300)
                new UpgradePreVersion300(document, false).UpgradePre300Version(element);
            // Read again because the pre-300 step rewrites CymeVikVersion, so one call can go
            // through both steps.
            version = ImportExportUtils.GetVersion(element);
            if (version == ImportExportVersionEnum.V300)
                new UpgradeVersion300(document, false).Upgrade300Version(element);
        }
    }
}
