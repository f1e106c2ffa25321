/*
 * Adds three portal settings to portal imports: enableSubjectPortal set to the text for false,
 * plus empty subjectPortalPath and bootstrapThemeUrl.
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
                var document = dataSource.XmlDocument;
                AddNewPortalFields(document);

                dataSource.XmlDocument = document;
            }
            return dataSource;
        }

        private static void AddNewPortalFields(XmlDocument document)
        {
            // Without a portals or portal element the document is returned unchanged.
            var portals = document.DocumentElement["portals"];
            if (portals == null)
            {
                return;
            }

            // Only the first portal element under portals is changed, and SetAttribute overwrites
            // any value already present.
            var portal = portals["portal"];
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
