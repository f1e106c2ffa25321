/*
 * Upgrades an XML export for portal imports by adding three attributes to the first portal element
 * with default values. Exports of any other import type are returned unchanged.
 */
using System.Xml;
using CymeVik.Business.ImportExport.Common;

namespace CymeVik.Business.ImportExport.Upgrade
{
    public class V343To344Upgrader : IUpgrader
    {
        public ExportFileDataSource Upgrade(ImportType type, ExportFileDataSource dataSource)
        {
            if (type == ImportType.Portal)
            {
                var doc = dataSource.XmlDocument;
                AddNewPortalFields(doc);
                // The document is edited in place, then handed back through the XmlDocument
                // setter.
                dataSource.XmlDocument = doc;
            }
            return dataSource;
        }

        private static void AddNewPortalFields(XmlDocument document)
        {
            var root = document.DocumentElement;
            var portalWrapper = root["portals"];
            if (portalWrapper == null)
            {
                return;
            }

            // The XmlElement indexer returns only the first child with this name, so only the
            // first "portal" element gets the new attributes.
            var portal = portalWrapper["portal"];
            if (portal == null)
            {
                return;
            }
            portal.SetAttribute("enableSubjectPortal", ImportExportUtils.GetTextForBoolean(false));
            portal.SetAttribute("subjectPortalPath", "");
            portal.SetAttribute("bootstrapThemeUrl", "");
        }
    }
}
