/*
 * Updates a project export's subjectPortal element. EnableCustom is set to the text for false, and
 * a non-empty enabled value is copied to EnableLegacy.
 */
using System.Xml;
using CymeVik.Business.ImportExport.Common;

namespace CymeVik.Business.ImportExport.Upgrade
{
    public class V342To343Upgrader : IUpgrader
    {
        public ExportFileDataSource Upgrade(ImportType type, ExportFileDataSource dataSource)
        {
            if (type == ImportType.Project)
            {
                var document = dataSource.XmlDocument;
                if (type == ImportType.Project)
                {
                    ChangePortalAttributes(document);
                }

                dataSource.XmlDocument = document;
            }
            return dataSource;
        }

        private static void ChangePortalAttributes(XmlDocument document)
        {
            var projectNode = document.DocumentElement["project"];
            if (projectNode == null)
            {
                return;
            }

            // A missing project or subjectPortal element leaves the document unchanged.
            var portalNode = projectNode["subjectPortal"];
            if (portalNode == null)
            {
                return;
            }

            portalNode.SetAttribute("EnableCustom", ImportExportUtils.GetTextForBoolean(false));
            // GetAttribute yields an empty string for an absent attribute, so EnableLegacy is
            // added only when enabled has text. The enabled attribute itself is kept.
            var enabledAttribute = portalNode.GetAttribute("enabled");
            if (!string.IsNullOrEmpty(enabledAttribute))
            {
                portalNode.SetAttribute("EnableLegacy", enabledAttribute);
            }
        }
    }
}
