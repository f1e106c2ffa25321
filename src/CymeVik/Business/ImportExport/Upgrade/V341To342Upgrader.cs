/*
 * Rewrites the text of every report in a project export through the Patch_3_48_0010 routines. The
 * script goes through ExpandCodesInScript, while the template and header each go through
 * ProcessScriptBlocks, ProcessChartUdfs and ProcessRepeaterUdfs in that order. Each part is read
 * as plain text, processed, and written back as a CDATA section. A report that lacks a part skips
 * just that part, and non-project imports are returned unchanged.
 */
using System.Xml;
using CymeVik.Common.Patch;

namespace CymeVik.Business.ImportExport.Upgrade
{
    public class V341To342Upgrader : IUpgrader
    {
        public ExportFileDataSource Upgrade(ImportType type, ExportFileDataSource dataSource)
        {
            if (type == ImportType.Project)
            {
                var document = dataSource.XmlDocument;
                ExpandVariableCodesInScript(document);
                dataSource.XmlDocument = document;
            }
            return dataSource;
        }

        private static void ExpandVariableCodesInScript(XmlDocument document)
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

            var reportsNode = projectNode["reports"];
            if (reportsNode == null)
            {
                return;
            }

            // SelectNodes with a relative name finds only the direct report children of reports,
            // in document order. An empty list ends the step.
            var reportNodeList = reportsNode.SelectNodes("report");
            if (reportNodeList == null || reportNodeList.Count == 0)
            {
                return;
            }

            // Each part is handled on its own, so a report with only a template still has its
            // template rewritten.
            foreach (XmlElement reportNode in reportNodeList)
            {
                UpdateScript(document, reportNode);
                UpdateTemplate(document, reportNode);
                UpdateHeader(document, reportNode);
            }
        }

        private static void UpdateScript(XmlDocument document, XmlElement reportNode)
        {
            var scriptNode = reportNode["script"];
            if (scriptNode == null)
            {
                return;
            }

            // InnerText joins all text and CDATA content under the element into one string before
            // processing.
            var script = scriptNode.InnerText;
            script = Patch_3_48_0010.ExpandCodesInScript(script);

            // The old content is cleared first, so the new CDATA section becomes the element's
            // content and the processed text stays unescaped in the saved XML.
            scriptNode.InnerText = "";
            var scriptCDataSection = document.CreateCDataSection(script);
            scriptNode.AppendChild(scriptCDataSection);
        }

        private static void UpdateTemplate(XmlDocument document, XmlElement reportNode)
        {
            var templateNode = reportNode["template"];
            if (templateNode == null)
            {
                return;
            }

            var template = templateNode.InnerText;
            // Each pass works on the output of the pass before it.
            template = Patch_3_48_0010.ProcessScriptBlocks(template);
            template = Patch_3_48_0010.ProcessChartUdfs(template);
            template = Patch_3_48_0010.ProcessRepeaterUdfs(template);

            templateNode.InnerText = "";
            var templateCDataSection = document.CreateCDataSection(template);
            templateNode.AppendChild(templateCDataSection);
        }

        private static void UpdateHeader(XmlDocument document, XmlElement reportNode)
        {
            var headerNode = reportNode["header"];
            if (headerNode == null)
            {
                return;
            }

            var header = headerNode.InnerText;
            header = Patch_3_48_0010.ProcessScriptBlocks(header);
            header = Patch_3_48_0010.ProcessChartUdfs(header);
            header = Patch_3_48_0010.ProcessRepeaterUdfs(header);

            headerNode.InnerText = "";
            var headerCDataSection = document.CreateCDataSection(header);
            headerNode.AppendChild(headerCDataSection);

        }
    }
}
