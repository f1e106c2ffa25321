/*
 * Reads report elements from a project export node and saves each one as a subject report template
 * for the given customer and project. For each report it fills a new ReportTemplate from the
 * layout, script, header, attributes, description, body and footer. It builds the template content
 * from header, body and footer, and saves it through the report template service under the
 * importing user. Lengths written as " in" on export are turned back into the double-quote inch
 * mark.
 */
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Reports;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Utils;
using System;
using System.Text.RegularExpressions;
using System.Xml;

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

        public void Import(XmlElement projectNode)
        {
            var reportsNode = projectNode["reports"];
            // A project without reports, or with an empty reports element, imports nothing.
            if (reportsNode == null)
                return;

            var reportsReportNode = reportsNode.SelectNodes("report");
            if (reportsReportNode == null || reportsReportNode.Count == 0)
                return;

            foreach (XmlElement reportXmlElement in reportsReportNode)
            {
                var reportTemplate = new ReportTemplate();
                reportTemplate.CustomerId = _customerId;
                reportTemplate.ProjectId = _projectId;

                // Each report needs a layout element: SetLayoutData reads its attributes without
                // checking for null.
                SetLayoutData(reportTemplate, reportXmlElement);
                SetScriptData(reportTemplate, reportXmlElement);
                var header = SetHeaderDataReturnHeader(reportTemplate, reportXmlElement);

                var body = SetAttributesReturnBody(reportTemplate, reportXmlElement);

                var footer = SetFooterAttributesReturnFooter(reportTemplate, reportXmlElement);

                reportTemplate.Template = new ReportTemplateContent(header, body, footer);

                // A save failure is rethrown with the template's name and the original exception
                // as its inner exception; this ends the loop, so later reports are not attempted.
                try
                {
                    ServiceLocator<Services.IReportTemplateServices>.Instance.Save(_userId, reportTemplate);
                }
                catch (Exception ex)
                {
                    throw new Exception("Exception trying to save Subject Report Template: " + reportTemplate.Name + ". Error: " + ex.Message, ex);
                }
            }
        }

        private static string SetAttributesReturnBody(ReportTemplate reportTemplate, XmlElement reportNode)
        {
            reportTemplate.Name = reportNode.GetAttribute("name");
            reportTemplate.AvailableToSubjects = ImportExportUtils.GetBooleanFromText(reportNode.GetAttr("availableToSubjects"), false);

            reportTemplate.Description = reportNode.GetInnerText("description");
            return reportNode.GetInnerText("template");
        }

        private static string SetFooterAttributesReturnFooter(ReportTemplate reportTemplate, XmlElement reportTemplateNode)
        {
            var footerNode = reportTemplateNode["footer"];
            // Without a footer element the footer content is null and FooterHeight is left as it
            // was; the header is handled the same way.
            if (footerNode == null)
                return null;

            reportTemplate.Layout.FooterHeight = ReplaceInchesWithDoubleQuotes(footerNode.GetAttr("height"));
            return footerNode.InnerText;
        }

        private static void SetScriptData(ReportTemplate reportTemplate, XmlElement reportTemplateNode)
        {
            var scriptNode = reportTemplateNode["script"];
            if (scriptNode == null)
                return;
            reportTemplate.Script = scriptNode.InnerText;
        }

        private static string SetHeaderDataReturnHeader(ReportTemplate reportTemplate, XmlElement reportTemplateNode)
        {
            var headerNode = reportTemplateNode["header"];
            if (headerNode == null)
                return null;

            reportTemplate.Layout.HeaderHeight = ReplaceInchesWithDoubleQuotes(headerNode.GetAttr("height"));
            return headerNode.InnerText;
        }

        private static void SetLayoutData(ReportTemplate reportTemplate, XmlElement reportTemplateNode)
        {
            var layoutNode = reportTemplateNode["layout"];

            reportTemplate.Layout.PageOrientation = EnumUtils.Parse<PageOrientation>(layoutNode.GetAttribute("pageOrientation"), true);
            reportTemplate.Layout.PageSize = EnumUtils.Parse<PageSize>(layoutNode.GetAttribute("pageSize"), true);

            reportTemplate.Layout.MarginBottom = ReplaceInchesWithDoubleQuotes(layoutNode.GetAttr("marginBottom"));
            reportTemplate.Layout.MarginLeft = ReplaceInchesWithDoubleQuotes(layoutNode.GetAttr("marginLeft"));
            reportTemplate.Layout.MarginRight = ReplaceInchesWithDoubleQuotes(layoutNode.GetAttr("marginRight"));
            reportTemplate.Layout.MarginTop = ReplaceInchesWithDoubleQuotes(layoutNode.GetAttr("marginTop"));
        }

        private static string ReplaceInchesWithDoubleQuotes(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            // Matches optional spaces and "in" after a digit, when followed by a period, the end
            // of the text or a word boundary; the match, with any such period, becomes a double
            // quote. So "0.75 in" becomes 0.75" and "2in." becomes 2", while "2 inches" and
            // "margin" stay unchanged.
            return Regex.Replace(value, @"(?<=\d)[ ]*in([.]|\z|\b)", "\"");
        }
    }
}
