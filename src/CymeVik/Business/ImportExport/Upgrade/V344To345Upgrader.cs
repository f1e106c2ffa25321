/*
 * One upgrade step for exported data. For project imports it adds a subjectAccessible attribute to
 * the project's subjectPortal element, taking the value from the element's enableLegacy flag; data
 * for every other import type passes through unchanged.
 */
using System;
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Upgrade
{
    public class V344To345Upgrader : IUpgrader
    {
        public ExportFileDataSource Upgrade(ImportType type, ExportFileDataSource dataSource)
        {
            switch (type)
            {
                case ImportType.Project:
                    XmlDocument document = dataSource.XmlDocument;
                    ChangePortalAttributes(document);
                    dataSource.XmlDocument = document;
                    break;
            }
            return dataSource;
        }

        /// <summary>
        /// enableLegacy is read with GetBooleanFromText's default of false, so a missing attribute
        /// yields subjectAccessible="no", and "true" or "1" are rewritten as "yes". enableLegacy
        /// itself stays in place. Documents without a project or subjectPortal element are left
        /// untouched.
        /// </summary>
        private static void ChangePortalAttributes(XmlDocument document)
        {
            const String subjectPortal = "subjectPortal";
            const String enableLegacy = "enableLegacy";
            const String subjectAccessible = "subjectAccessible";

            // <cymeVik ... ><project><subjectPortal ... ></subjectPortal></project></cymeVik>
            XmlElement projectNode = document.DocumentElement["project"];
            if (projectNode == null)
            {
                return;
            }
            XmlElement subjectPortalNode = projectNode[subjectPortal];
            if (subjectPortalNode == null)
            {
                return;
            }
            bool value = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(subjectPortalNode, enableLegacy));
            subjectPortalNode.SetAttribute(subjectAccessible, ImportExportUtils.GetTextForBoolean(value));
        }
    }
}
