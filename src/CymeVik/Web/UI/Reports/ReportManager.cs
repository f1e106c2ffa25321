/*
 * Loads the standard report catalogue from reports.xml in the report files folder, once per
 * instance. It builds a Report for each report element, with a localized name and description and
 * its parameters. The reports are kept both as an id-keyed dictionary and as a list sorted by
 * name. GetReports narrows a copy of that list to what a project's settings allow, then merges in
 * the current user's custom reports. Construction needs a live HTTP request, because the file path
 * comes from HttpContext.Current.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml;
using CymeVik.Business.Managers;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.UI.Reports
{
	public class ReportManager {
		/// <summary>
		/// Report ids as given by the ID attribute in reports.xml; GetReports filters on these.
		/// </summary>
		public const int DoubleDataEntryDeltaReportId = -4;
		public const int QueryReportId = -11;
		public const int ProjectSummaryReportId = -12;
		private const int AdverseEventReportId = -1;
		private const int UnSignedVariableGroupsReportId = -10;

		private Dictionary<int, Report> _reportDictionary;
		private List<Report> _reportList;
		private readonly string _reportXmlFileName;

		public Dictionary<int, Report> ReportDictionary {
			get { return _reportDictionary; }
		}

		public List<Report> ReportList {
			get { return _reportList; }
		}

		public ReportManager() {
			// GetReportFilesPath ends with a slash, so plain concatenation yields the file path.
			var filePath = GetReportFilesPath() + "reports.xml";
			_reportXmlFileName = filePath;

			Initialize();
		}
		
		public static string GetReportFilesPath() {
			return Path.Combine(HttpContext.Current.Request.PhysicalApplicationPath, "Areas/app/WebForms/Reports/ReportFiles/");
		}

		public Report GetReport(int reportId) {
			// Returns null when no report has the id. SingleOrDefault cannot meet duplicates,
			// because Initialize adds every id to a dictionary.
			return ReportList.Where(r => r.Id == reportId).SingleOrDefault();
		}

		public List<IDescriptiveEntity> GetReports(ProjectValue projectValue) {
			var reportList = new List<Report>(ReportList);

			// RemoveAll acts on a copy, so _reportList stays whole for later calls
			// on this instance.
			if (!projectValue.AllowDoubleDataEntry) {
				reportList.RemoveAll(r => r.Id == ReportManager.DoubleDataEntryDeltaReportId);
			}

			if (!projectValue.IsAdverseEventInfoShown) {
				reportList.RemoveAll(r => r.Id == ReportManager.AdverseEventReportId);
			}

			if (!projectValue.UseElectronicSignatures) {
				reportList.RemoveAll(r => r.Id == ReportManager.UnSignedVariableGroupsReportId);
			}

			var standardReports = reportList;
			var customReports = CymeVik.Business.Managers.ReportManager.GetCustomReports(CymeVikPrincipal.Current.UserId, projectValue.ProjectId);
			// Union drops entries that compare equal, and Report equality is by name, so equally
			// named reports appear once.
			return standardReports.Union<IDescriptiveEntity>(customReports).ToList();
		}

		private void Initialize() {
			var xmlDocument = new XmlDocument();
			xmlDocument.Load(_reportXmlFileName);

			var nodes = xmlDocument.SelectNodes("reports/report");

			var dictionary = new Dictionary<int, Report>();
			foreach (XmlElement node in nodes) {
				var id = TypeConvert.ChangeType<int>(node.GetAttribute("ID"));
				// Name and description are looked up by report id in the EntityList resources.
				var name = ResourceContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "StandardReportName", id);
				var description = ResourceContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "StandardReportDescription", id);
				var isReportTemplate = XmlUtils.GetAttr(node, "IsReportTemplate", true);
				var report = new Report(id, name, description, isReportTemplate);

				var parameterNodeList = node.SelectNodes("parameters/parameter");
				foreach (XmlElement parameterNode in parameterNodeList) {
					// GetAttribute returns an empty string for a missing attribute, so absent
					// parameter settings become empty strings, not null.
					var parameterName = parameterNode.GetAttribute("Name");
					var defaultValue = parameterNode.GetAttribute("Default");
					var prompt = parameterNode.GetAttribute("Prompt");
					var type = parameterNode.GetAttribute("Type");
					report.AddParameter(new ReportParameter(parameterName, defaultValue, prompt, type));
				}
				// A repeated ID in the XML makes Dictionary.Add throw, which aborts construction.
				dictionary.Add(id, report);
			}
			_reportDictionary = dictionary;

			_reportList = new List<Report>(_reportDictionary.Values);
			// Sort uses Report.CompareTo, so the list is ordered by localized name.
			_reportList.Sort();
		}
	}
}
