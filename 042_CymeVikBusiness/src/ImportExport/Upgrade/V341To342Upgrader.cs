/*
 * Upgrades project XML from V341 to V342 by rewriting the text of each report's script, template
 * and header elements through the Patch_3_48_0010 helpers. The script text is passed through code
 * expansion. The template and header text are passed through three transforms in a fixed order. In
 * each case, the element's old content is cleared and replaced with a single CDATA section holding
 * the new text. Reports missing one of these elements skip only that element.
 */
using System.Xml;
using CymeVik.Common.Patch;

namespace CymeVik.Business.ImportExport.Upgrade
{
    public class V341To342Upgrader : IUpgrader
    {
        public ExportFileDataSource Upgrade(ImportType type, ExportFileDataSource dataSource)
        {
            // Only Project files carry reports, so every other type is returned unchanged.
            if (type != ImportType.Project)
            {
                return dataSource;
            }

            XmlDocument document = dataSource.XmlDocument;
            ExpandVariableCodesInScript(document);
            dataSource.XmlDocument = document;

            return dataSource;
        }

        /*
         * Upgrade pertaining to the following patches for SS 3.42.0:
         * 3.42.0001_Expand_script_variable_codes_MySQL.sql
         * 3.42.0001_Expand_script_variable_codes_SQLServer.sql
        */
        private static void ExpandVariableCodesInScript(XmlDocument document) 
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

            XmlElement reportsTopNode = projectNode["reports"];
            if (reportsTopNode == null)
            {
                return;
            }

            // The relative XPath selects all direct report children, unlike the V341 step, which
            // touched only the first one.
            XmlNodeList reportNodes = reportsTopNode.SelectNodes("report");
            if (reportNodes == null || reportNodes.Count == 0)
            {
                return;
            }

            foreach (XmlElement reportNode in reportNodes)
            {
                // Each report is handled independently, so a report without a script can still
                // have its template and header rewritten.
                UpdateScript(document, reportNode);
                UpdateTemplate(document, reportNode);
                UpdateHeader(document, reportNode);
            }
        }

        /// <summary>
        /// InnerText returns the element's content as text, including any CDATA content. The
        /// expanded text is then stored back in a new CDATA section, so its characters are not
        /// escaped as markup when written.
        /// </summary>
        private static void UpdateScript(XmlDocument document, XmlElement reportNode)
        {
            XmlElement scriptNode = reportNode["script"];
            if (scriptNode == null)
            {
                return;
            }

            string textValue = scriptNode.InnerText;
            textValue = Patch_3_48_0010.ExpandCodesInScript(textValue);

            // Clears the old content first; otherwise, the new CDATA would be appended after the
            // old text.
            scriptNode.InnerText = ""; // Clear out the cdata.

            XmlCDataSection cdata = document.CreateCDataSection(textValue);
            scriptNode.AppendChild(cdata);
        }

        /// <summary>
        /// Each transform takes the previous one's output, so script blocks are processed before
        /// chart UDFs, and chart UDFs before repeater UDFs.
        /// </summary>
        private static void UpdateTemplate(XmlDocument document, XmlElement reportNode)
        {
            XmlElement templateNode = reportNode["template"];
            if (templateNode == null)
            {
                return;
            }

            string textValue = templateNode.InnerText;

            textValue = Patch_3_48_0010.ProcessScriptBlocks(textValue);
            textValue = Patch_3_48_0010.ProcessChartUdfs(textValue);
            textValue = Patch_3_48_0010.ProcessRepeaterUdfs(textValue);

            templateNode.InnerText = ""; // Clear out the cdata.

            XmlCDataSection cdata = document.CreateCDataSection(textValue);
            templateNode.AppendChild(cdata);
        }

        /// <summary>
        /// The header goes through the same three passes, in the same order, as the template.
        /// </summary>
        private static void UpdateHeader(XmlDocument document, XmlElement reportNode)
        {
            XmlElement headerNode = reportNode["header"];
            if (headerNode == null)
            {
                return;
            }

            string textValue = headerNode.InnerText;

            textValue = Patch_3_48_0010.ProcessScriptBlocks(textValue);
            textValue = Patch_3_48_0010.ProcessChartUdfs(textValue);
            textValue = Patch_3_48_0010.ProcessRepeaterUdfs(textValue);

            headerNode.InnerText = ""; // Clear out the cdata.

            XmlCDataSection cdata = document.CreateCDataSection(textValue);
            headerNode.AppendChild(cdata);
        }
    }
}
