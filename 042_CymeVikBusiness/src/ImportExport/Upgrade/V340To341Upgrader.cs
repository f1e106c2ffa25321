using System.Xml;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Upgrade
{
    /// <summary>
    /// Upgrades project XML from V340 to V341. It adds an empty CDATA script element to the first
    /// report under reports and drops the horizontalTextAlignment attribute from the project's
    /// footer element. Other import types are returned untouched.
    /// </summary>
    public class V340To341Upgrader : IUpgrader
    {
        public ExportFileDataSource Upgrade(ImportType type, ExportFileDataSource dataSource)
        {
            // Only Project files change; the VariableGroup case below is never reached.
            if (type == ImportType.Project)
            {
                XmlDocument document = dataSource.XmlDocument;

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

        /*
         * Upgrade pertaining to the following patches for SS 3.41.0:
         * 3.41.0001_Add_script_element_to_report.sql
         * 3.41.0005_Remove_text_align_from_footer.sql
        */
        private static void AddScriptToSubjectReportAndRemoveTextAlignFromFooter(XmlDocument document) 
        {
            XmlElement topLevelNode = document.DocumentElement;

            XmlElement projectNode = topLevelNode["project"];
            if (projectNode == null)
            {
                return;
            }

            XmlElement reportsNode = projectNode["reports"];
            if (reportsNode == null)
            {
                return;
            }

            // The indexer returns only the first child named report, so any other reports get no
            // script element at this step.
            XmlElement subjectReportNode = reportsNode["report"];
            if (subjectReportNode == null)
            {
                return;
            }

            // Adds an empty script element, as CDATA, to the report element found under the
            // reports node.
            XmlUtils.CreateElementAndAddCData(document, subjectReportNode, "script", "");
            
            // The footer is a child of project, not of reports. If it is missing, the script
            // element added above is still kept.
            XmlElement footerNode = projectNode["footer"];
            if (footerNode == null)
            {
                return;
            }
            
            // Removing an attribute that is absent has no effect.
            footerNode.RemoveAttribute("horizontalTextAlignment");
        }
    }
}
