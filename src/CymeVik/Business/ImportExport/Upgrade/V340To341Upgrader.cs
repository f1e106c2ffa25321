/*
 * Adds an empty script element to a project's first report and removes the footer's
 * horizontalTextAlignment attribute. Other import types are returned unchanged.
 */
using System.Xml;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Upgrade
{
    public class V340To341Upgrader : IUpgrader
    {
        public ExportFileDataSource Upgrade(ImportType type, ExportFileDataSource dataSource)
        {
            if (type == ImportType.Project)
            {
                var document = dataSource.XmlDocument;
                switch (type)
                {
                    case ImportType.Project:
                        AddScriptToSubjectReportAndRemoveTextAlignFromFooter(document);
                        break;
                    case ImportType.VariableGroup:
                        break;
                }
                dataSource.XmlDocument = document;
            }
            return dataSource;
        }

        private static void AddScriptToSubjectReportAndRemoveTextAlignFromFooter(XmlDocument document)
        {
            var projectNode = document.DocumentElement["project"];
            if (projectNode == null)
            {
                return;
            }

            if (projectNode["reports"] == null)
            {
                return;
            }

            // Only the first report under reports is updated, since the element indexer returns
            // the first match.
            var subjectReportNode = projectNode["reports"]["report"];
            if (subjectReportNode == null)
            {
                return;
            }

            XmlUtils.CreateElementAndAddCData(document, subjectReportNode, "script", "");

            // The footer step is reached only after a first report was found. Any missing element
            // before it returns early and leaves the footer as it is.
            var footerNode = projectNode["footer"];
            if(footerNode == null)
            {
                return;
            }

            // Removing an attribute that is not present does nothing.
            footerNode.RemoveAttribute("horizontalTextAlignment");
        }
    }
}
