/*
 * Upgrades project XML from V342 to V343 on the subjectPortal element. It adds enableCustom set to
 * the text for false, and copies a non-empty enabled attribute into enableLegacy. Files without a
 * project or subjectPortal element, and non-Project imports, are returned unchanged.
 */
using System.Xml;
using CymeVik.Business.ImportExport.Common;

namespace CymeVik.Business.ImportExport.Upgrade
{
    public class V342To343Upgrader : IUpgrader
    {
        public ExportFileDataSource Upgrade(ImportType type, ExportFileDataSource dataSource)
        {
            // Non-Project imports have no portal settings to change.
            if (type != ImportType.Project)
            {
                return dataSource;
            }

            XmlDocument document = dataSource.XmlDocument;
            if (type == ImportType.Project)
            {
                ChangePortalAttributes(document);
            }
            dataSource.XmlDocument = document;

            return dataSource;
        }

        /*
         * Upgrade pertaining to the following patches for SS 3.43.0:
         * 3.43.0001_Change_portal_attributes_MySQL.sql
         * 3.43.0001_Change_portal_attributes_SQLServer.sql
        */
        private static void ChangePortalAttributes(XmlDocument document) 
        {
            XmlElement topLevelNode = document.DocumentElement;

            XmlElement projectNode = topLevelNode["project"];
            if (projectNode == null)
            {
                return;
            }

            XmlElement subjectPortalNode = projectNode["subjectPortal"];
            if (subjectPortalNode == null)
            {
                return;
            }
            // This is set whenever subjectPortal exists, whatever its other attributes are.
            subjectPortalNode.SetAttribute("enableCustom", ImportExportUtils.GetTextForBoolean(false));

            // The original enabled attribute is kept; only its value is copied into enableLegacy.
            string enabledValue = subjectPortalNode.GetAttribute("enabled");
            // An absent or empty enabled attribute leaves enableLegacy unset.
            if (!string.IsNullOrEmpty(enabledValue))
            {
                subjectPortalNode.SetAttribute("enableLegacy", enabledValue);
            }
        }
    }
}
