/*
 * Writes a project's subject report templates into the export XML as a reports element under the
 * project element. SubjectReportTemplateManager supplies the list of templates, and each one is
 * then loaded in full through the report template service before its parts are written as children
 * of a report element. Description, script, body, header and footer text go into CDATA sections,
 * while layout values become attributes. In measurements, each double-quote inch mark is rewritten
 * as the text " in".
 */
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Business.Reports;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Projects
{
	public class SubjectReportTemplateDataExport
	{
		readonly int _customerId;
		readonly int _projectId;

		public SubjectReportTemplateDataExport(int customerId, int projectId)
		{
			_customerId = customerId;
			_projectId = projectId;
		}

		/// <summary>
		/// With no templates, the reports element is not created, so an export of a project without
		/// report templates has no reports element.
		/// </summary>
		public void ExportData(System.Xml.XmlDocument document, System.Xml.XmlElement projectNode)
		{
			SubjectReportTemplateDataSet dataSet = SubjectReportTemplateManager.SelectListData(_projectId);

			if (dataSet.SubjectReportTemplate.Count == 0)
				return;

			System.Xml.XmlElement node = document.CreateNewElement(projectNode, "reports");

			foreach (SubjectReportTemplateDataSet.SubjectReportTemplateRow row in dataSet.SubjectReportTemplate)
			{
				ExportTemplate(row.SubjectReportTemplateId, document, node);
			}
		}

		/// <summary>
		/// The report element is created before the template is fetched. Its children are appended
		/// in this order: description, layout, header, script, template, footer.
		/// </summary>
		private void ExportTemplate(int reportTemplateId, System.Xml.XmlDocument document, System.Xml.XmlElement parentNode)
		{
			System.Xml.XmlElement templateNode = document.CreateNewElement(parentNode, "report");

			ReportTemplate reportTemplate = ServiceLocator<IReportTemplateServices>.Instance.Get(reportTemplateId);
			SetAttributes(reportTemplate, templateNode);
			AddDescriptionNode(reportTemplate, document, templateNode);
			AddLayoutNode(reportTemplate, document, templateNode);
			AddHeaderNode(reportTemplate, document, templateNode);
			AddScriptNode(reportTemplate, document, templateNode);
			AddTemplateNode(reportTemplate, document, templateNode);
			AddFooterNode(reportTemplate, document, templateNode);
		}

		private static void SetAttributes(ReportTemplate reportTemplate, System.Xml.XmlElement reportNode)
		{
			reportNode.SetAttribute("name", reportTemplate.Name);
			// The boolean is written as text through GetTextForBoolean, the counterpart of the
			// GetBooleanFromText calls used on import.
			reportNode.SetAttribute("availableToSubjects", reportTemplate.AvailableToSubjects.GetTextForBoolean());
		}

		/// <summary>
		/// Written only when the description is not null, so an empty string still produces a
		/// description element.
		/// </summary>
		private static void AddDescriptionNode(ReportTemplate reportTemplate, System.Xml.XmlDocument document, System.Xml.XmlElement reportTemplateNode)
		{
			if (reportTemplate.Description != null)
			{
                document.CreateElementAndAddCData(reportTemplateNode, "description", reportTemplate.Description);
			}
		}

		/// <summary>
		/// Footer text comes from the template, but its height comes from the layout.
		/// </summary>
		private static void AddFooterNode(ReportTemplate reportTemplate, System.Xml.XmlDocument document, System.Xml.XmlElement reportTemplateNode)
		{
			System.Xml.XmlElement node = document.CreateElementAndAddCData(reportTemplateNode, "footer", reportTemplate.Template.Footer);
			node.SetAttribute("height", ReplaceDoubleQuotesWithInches(reportTemplate.Layout.FooterHeight));
		}

		private static void AddHeaderNode(ReportTemplate reportTemplate, System.Xml.XmlDocument document, System.Xml.XmlElement reportTemplateNode)
		{
			System.Xml.XmlElement node = document.CreateElementAndAddCData(reportTemplateNode, "header", reportTemplate.Template.Header);
			node.SetAttribute("height", ReplaceDoubleQuotesWithInches(reportTemplate.Layout.HeaderHeight));
		}

		private static void AddLayoutNode(ReportTemplate reportTemplate, System.Xml.XmlDocument document, System.Xml.XmlElement reportTemplateNode)
		{
			System.Xml.XmlElement node = document.CreateNewElement(reportTemplateNode, "layout");
			// Orientation and page size are written with ToString, while margins pass through the
			// inch rewrite.
			node.SetAttribute("pageOrientation", reportTemplate.Layout.PageOrientation.ToString());
			node.SetAttribute("pageSize", reportTemplate.Layout.PageSize.ToString());
			node.SetAttribute("marginBottom", ReplaceDoubleQuotesWithInches(reportTemplate.Layout.MarginBottom));
			node.SetAttribute("marginLeft", ReplaceDoubleQuotesWithInches(reportTemplate.Layout.MarginLeft));
			node.SetAttribute("marginRight", ReplaceDoubleQuotesWithInches(reportTemplate.Layout.MarginRight));
			node.SetAttribute("marginTop", ReplaceDoubleQuotesWithInches(reportTemplate.Layout.MarginTop));
		}

		private static void AddScriptNode(ReportTemplate reportTemplate, System.Xml.XmlDocument document, System.Xml.XmlElement reportTemplateNode)
		{
            document.CreateElementAndAddCData(reportTemplateNode, "script", reportTemplate.Script);
		}

		private static void AddTemplateNode(ReportTemplate reportTemplate, System.Xml.XmlDocument document, System.Xml.XmlElement reportTemplateNode)
		{
            document.CreateElementAndAddCData(reportTemplateNode, "template", reportTemplate.Template.Body);
		}

		/// <summary>
		/// Replaces every double quote, so 0.5" becomes 0.5 in, and 1" x 2" becomes 1 in x 2 in.
		/// Null and empty values are returned unchanged.
		/// </summary>
		private static string ReplaceDoubleQuotesWithInches(string value)
		{
			return !string.IsNullOrEmpty(value) ? value.Replace("\"", " in") : value;
		}
	}
}
