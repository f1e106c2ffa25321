/*
 * Writes a project's subject report templates into an export XML document, under a reports element
 * of the project node. ExportData lists the project's templates. For each one it loads the full
 * template through the report template service. It then writes a report element with its name,
 * availability flag, description, layout, header, script, body and footer. Lengths stored with a
 * double-quote inch mark are written with " in" instead; SubjectReportTemplateDataImport turns
 * that form back into quotes.
 */
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Business.Reports;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using System.Xml;

namespace CymeVik.Business.ImportExport.Projects
{
    public class SubjectReportTemplateDataExport
    {
        /// <summary>
        /// Quote is the inch mark as stored, and Inch is the text written in its place.
        /// </summary>
        private const char Quote = '"';
        private const string Inch = " in";

        private readonly int _customerId;
        private readonly int _projectId;

        public SubjectReportTemplateDataExport(int customerId, int projectId)
        {
            _customerId = customerId;
            _projectId = projectId;
        }

        public void ExportData(XmlDocument document, XmlElement projectNode)
        {
            var subjectReportTemplateData = SubjectReportTemplateManager.SelectListData(_projectId);
            // A project without templates gets no reports element at all.
            if (subjectReportTemplateData.SubjectReportTemplate.Count == 0)
                return;

            var reportsNode = XmlUtils.CreateElement(document, projectNode, "reports");

            foreach (SubjectReportTemplateDataSet.SubjectReportTemplateRow subjectReportTemplateRow in subjectReportTemplateData.SubjectReportTemplate)
            {
                ExportTemplate(subjectReportTemplateRow.SubjectReportTemplateId, document, reportsNode);
            }
        }

        /// <summary>
        /// Child elements are added in the order description, layout, header, script, template,
        /// footer; the importer finds each one by name, not by position.
        /// </summary>
        private void ExportTemplate(int reportTemplateId, XmlDocument document, XmlElement parentNode)
        {
            var reportNode = XmlUtils.CreateElement(document, parentNode, "report");

            var reportTemplate = ServiceLocator<Services.IReportTemplateServices>.Instance.Get(reportTemplateId);
            SetAttributes(reportTemplate, reportNode);
            AddDescriptionNode(reportTemplate, document, reportNode);
            AddLayoutNode(reportTemplate, document, reportNode);
            AddHeaderNode(reportTemplate, document, reportNode);
            AddScriptNode(reportTemplate, document, reportNode);
            AddTemplateNode(reportTemplate, document, reportNode);
            AddFooterNode(reportTemplate, document, reportNode);
        }

        private static void SetAttributes(ReportTemplate reportTemplate, XmlElement reportNode)
        {
            reportNode.SetAttribute("name", reportTemplate.Name);
            reportNode.SetAttribute("availableToSubjects", ImportExportUtils.GetTextForBoolean(reportTemplate.AvailableToSubjects));
        }

        private static void AddDescriptionNode(ReportTemplate reportTemplate, XmlDocument document, XmlElement reportTemplateNode)
        {
            // Description is left out when null; the other text parts are always written, as
            // CDATA, so markup inside them stays intact.
            if (reportTemplate.Description != null)
                XmlUtils.CreateElementAndAddCData(document, reportTemplateNode, "description", reportTemplate.Description);
        }

        private static void AddFooterNode(ReportTemplate reportTemplate, XmlDocument document, XmlElement reportTemplateNode)
        {
            var footerNode = XmlUtils.CreateElementAndAddCData(document, reportTemplateNode, "footer", reportTemplate.Template.Footer);
            // The footer height is stored in the layout but written as an attribute of the footer
            // element, which is where the importer reads it; the header height is handled the same
            // way.
            footerNode.SetAttribute("height", ReplaceDoubleQuotesWithInches(reportTemplate.Layout.FooterHeight));
        }

        private static void AddHeaderNode(ReportTemplate reportTemplate, XmlDocument document, XmlElement reportTemplateNode)
        {
            var headerNode = XmlUtils.CreateElementAndAddCData(document, reportTemplateNode, "header", reportTemplate.Template.Header);
            headerNode.SetAttribute("height", ReplaceDoubleQuotesWithInches(reportTemplate.Layout.HeaderHeight));
        }

        private static void AddLayoutNode(ReportTemplate reportTemplate, XmlDocument document, XmlElement reportTemplateNode)
        {
            var layoutNode = XmlUtils.CreateElement(document, reportTemplateNode, "layout");

            layoutNode.SetAttribute("pageOrientation", reportTemplate.Layout.PageOrientation.ToString());
            layoutNode.SetAttribute("pageSize", reportTemplate.Layout.PageSize.ToString());

            layoutNode.SetAttribute("marginBottom", ReplaceDoubleQuotesWithInches(reportTemplate.Layout.MarginBottom));
            layoutNode.SetAttribute("marginLeft", ReplaceDoubleQuotesWithInches(reportTemplate.Layout.MarginLeft));
            layoutNode.SetAttribute("marginRight", ReplaceDoubleQuotesWithInches(reportTemplate.Layout.MarginRight));
            layoutNode.SetAttribute("marginTop", ReplaceDoubleQuotesWithInches(reportTemplate.Layout.MarginTop));
        }

        private static void AddScriptNode(ReportTemplate reportTemplate, XmlDocument document, XmlElement reportTemplateNode)
        {
            XmlUtils.CreateElementAndAddCData(document, reportTemplateNode, "script", reportTemplate.Script);
        }

        private static void AddTemplateNode(ReportTemplate reportTemplate, XmlDocument document, XmlElement reportTemplateNode)
        {
            XmlUtils.CreateElementAndAddCData(document, reportTemplateNode, "template", reportTemplate.Template.Body);
        }

        /// <summary>
        /// Null or empty values pass through unchanged; otherwise every double quote becomes " in",
        /// so 0.75" is written as "0.75 in" and 1" x 2" as "1 in x 2 in".
        /// </summary>
        private static string ReplaceDoubleQuotesWithInches(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            return value.Replace(Quote.ToString(), Inch);
        }
    }
}
