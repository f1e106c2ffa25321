/*
 * Creates and saves a new report template for each report element under a project node's reports
 * element, for the given customer and project. For each one it fills layout, script, header, body
 * and footer from child elements, then joins header, body and footer into a ReportTemplateContent
 * and saves it through IReportTemplateServices as the given user. Lengths such as margins and
 * heights have an "in" unit rewritten to a double quote. Missing header, footer or script elements
 * are skipped, but SetLayoutData needs a layout element in every report.
 */
using System.Text.RegularExpressions;
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Reports;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Utils;


namespace CymeVik.Business.ImportExport.Projects
{
    public class SubjectReportTemplateDataImport
    {
        private readonly int _customerId;
        private readonly int _projectId;
        private readonly int _userId;

        public SubjectReportTemplateDataImport(int userId, int customerId, int projectId)
        {
            _userId = userId;
            _customerId = customerId;
            _projectId = projectId;
        }

        /// <summary>
        /// Returns without doing anything when there is no reports element or it has no report
        /// children. Each report is always saved as a new template; no existing one is looked up.
        /// </summary>
        public void Import(XmlElement projectNode)
        {
            XmlElement reportTemplatesNode = projectNode["reports"];
            if (reportTemplatesNode == null)
                return;

            XmlNodeList reportTemplateNodes = reportTemplatesNode.SelectNodes("report");
            if (reportTemplateNodes == null || reportTemplateNodes.Count == 0)
                return;

            foreach (XmlElement reportTemplateNode in reportTemplateNodes)
            {
                ReportTemplate reportTemplate = new ReportTemplate();
                reportTemplate.CustomerId = _customerId;
                reportTemplate.ProjectId = _projectId;

                SetLayoutData(reportTemplate, reportTemplateNode);
                SetScriptData(reportTemplate, reportTemplateNode);
                string header = SetHeaderDataReturnHeader(reportTemplate, reportTemplateNode);
                string body = SetAttributesReturnBody(reportTemplate, reportTemplateNode);
                string footer = SetFooterAttributesReturnFooter(reportTemplate, reportTemplateNode);

                // Header or footer is null when its element is absent; the body is the template
                // child's inner text.
                reportTemplate.Template = new ReportTemplateContent(header, body, footer);
                ServiceLocator<IReportTemplateServices>.Instance.Save(_userId, reportTemplate);
            }
        }

        private static string SetAttributesReturnBody(ReportTemplate reportTemplate, XmlElement reportNode)
        {
            reportTemplate.Name = reportNode.GetAttribute("name");
            reportTemplate.AvailableToSubjects = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(reportNode, "availableToSubjects"), false);
            reportTemplate.Description = XmlUtils.GetInnerText(reportNode, "description");
            return XmlUtils.GetInnerText(reportNode, "template");
        }

        private static string SetFooterAttributesReturnFooter(ReportTemplate reportTemplate, XmlElement reportTemplateNode)
        {
            XmlElement footer = reportTemplateNode["footer"];
            if (footer == null) return null;

            // The height comes from the footer's height attribute. The returned text is the
            // footer's whole InnerText, including the text of any child elements.
            reportTemplate.Layout.FooterHeight = ReplaceInchesWithDoubleQuotes( XmlUtils.GetAttr(footer, "height"));
            return footer.InnerText;
        }

        private static void SetScriptData(ReportTemplate reportTemplate, XmlElement reportTemplateNode)
        {
            XmlElement script = reportTemplateNode["script"];
            if (script == null)
                return;

            reportTemplate.Script = script.InnerText;
        }

        private static string SetHeaderDataReturnHeader(ReportTemplate reportTemplate, XmlElement reportTemplateNode)
        {
            XmlElement header = reportTemplateNode["header"];
            if (header == null)
                return null;

            reportTemplate.Layout.HeaderHeight = ReplaceInchesWithDoubleQuotes(XmlUtils.GetAttr(header, "height"));
            return header.InnerText;

        }

        private static void SetLayoutData(ReportTemplate reportTemplate, XmlElement reportTemplateNode)
        {
            XmlElement layout = reportTemplateNode["layout"];
            // layout is not checked for null, so a report without a layout element throws here.
            reportTemplate.Layout.PageOrientation = layout.GetAttribute("pageOrientation").Parse<PageOrientation>(true);
            reportTemplate.Layout.PageSize = layout.GetAttribute("pageSize").Parse<PageSize>(true);
            reportTemplate.Layout.MarginBottom = ReplaceInchesWithDoubleQuotes(XmlUtils.GetAttr(layout, "marginBottom"));
            reportTemplate.Layout.MarginLeft = ReplaceInchesWithDoubleQuotes(XmlUtils.GetAttr(layout, "marginLeft"));
            reportTemplate.Layout.MarginRight = ReplaceInchesWithDoubleQuotes(XmlUtils.GetAttr(layout, "marginRight"));
            reportTemplate.Layout.MarginTop = ReplaceInchesWithDoubleQuotes(XmlUtils.GetAttr(layout, "marginTop"));
        }

        /// <summary>
        /// After a digit, optional spaces and "in" followed by a period, the end, or a word
        /// boundary are replaced by a double quote. The matched period is consumed too. Examples:
        /// "0.5in" becomes 0.5", "1 in" becomes 1", "2in." becomes 2" with the period dropped.
        /// "1inch" is left unchanged, because no boundary follows "in". Null or empty input is
        /// returned as is.
        /// </summary>
        private static string ReplaceInchesWithDoubleQuotes(string value) {
            return !string.IsNullOrEmpty(value) ? Regex.Replace(value,@"(?<=\d)[ ]*in([.]|\z|\b)", "\"") : value;
        }
    }
}
