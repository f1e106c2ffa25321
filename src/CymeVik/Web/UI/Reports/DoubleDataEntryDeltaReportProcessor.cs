/*
 * Builds the HTML for the double data entry delta report and wraps it in a renderer with page
 * layout and stylesheet settings. GetCymeVikReportRenderer calls Render, which writes the summary
 * through AddSummaryPage and then walks the error rows, adding header rows through the static Add
 * helpers whenever the grouping values change. The finished HTML is cached in _html until Reset
 * clears it. Every query uses the current principal's user ID, the project from the report
 * parameters and the IncludeNullSecondaryEncounters flag.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using CymeVik.Business.Managers;
using CymeVik.Business.Pdf;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Business.Reports;
using ReportDocumentOptions = CymeVik.Business.ProjectsNS.ReportTemplates.ReportDocumentOptions;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Reports.Renderers;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.UI.Reports
{
	/// <summary>
	/// Builds the double data entry delta report: a summary followed by a table of differing
	/// values. It is grouped by reference ID, then encounter, then variable group, and capped at
	/// MaxErrorsToDisplay rows.
	/// </summary>
	public class DoubleDataEntryDeltaReportProcessor
	{
		private const string CssFileName = "DoubleDataEntryDeltaReport.css";
		private const string EncounterRowClass = "Encounter";
		/// <summary>
		/// Caps the rows Render writes, triggers the truncation notice in the summary, and fills
		/// the placeholder in the TooMuchDataToDisplay text.
		/// </summary>
		private const int MaxErrorsToDisplay = 500;
		/// <summary>
		/// Used as the colspan of the reference ID and encounter header rows.
		/// </summary>
		private const int NumberOfColumns = 5;
		/// <summary>
		/// This is also the data column name Render reads the reference ID from, so renaming the
		/// CSS class changes the column lookup too.
		/// </summary>
		private const string ReferenceIdRowClass = "ReferenceId";
		private const string TableClass = "DoubleDataEntryDeltaReport";
		private const string VariableGroupRowClass = "VariableGroup";
		/// <summary>
		/// This is also the data column name Render reads the variable name from.
		/// </summary>
		private const string VariableNameClass = "VariableName";
		private const string VariableValueClass = "VariableValue";

		private static string ReportName {
			// The localized name is looked up by report ID; AddSummaryPage fetches the same text
			// for its title.
			get { return ResourceContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "StandardReportName", ReportManager.DoubleDataEntryDeltaReportId); }
		}

		/// <summary>
		/// Each read runs the query again, so it is read once into a local in Render.
		/// </summary>
		private DataTable DeltaDataTable {
			get { return DoubleDataEntryReportManager.GetAllErrors(CymeVikPrincipal.Current.UserId, _reportParameters.ProjectId, IncludeNullSecondaryEncounters); }
		}

		private bool IncludeNullSecondaryEncounters {
			// Parsed again on every read, and AddSummaryPage reads it three times. Boolean.Parse
			// accepts only "True" or "False" in any letter case; any other text throws
			// FormatException.
			get { return Boolean.Parse(_reportParameters.Parameters["IncludeNullSecondaryEncounters"].ToString()); }
		}

		private readonly ReportDocumentOptions _documentOptions;
		private string _html;
		private readonly StandardReportParameters _reportParameters;

		public DoubleDataEntryDeltaReportProcessor(StandardReportParameters reportParameters) {
			// The header and footer are hidden on the first page, where the summary starts. The
			// 40pt footer height makes room for the page line passed in GetCymeVikReportRenderer.
			_documentOptions = new ReportDocumentOptions { ShowHeaderOnFirstPage = false, ShowFooterOnFirstPage = false, FooterHeight = new PdfDocumentMeasurement("40pt") };
			_reportParameters = reportParameters;
		}

		public CymeVikReportRenderer GetCymeVikReportRenderer(Report report) {
			// Render caches the HTML in _html; call Reset before reuse so changed data is picked
			// up.
			Render();
			var html = _html;
			
			// The header height is not set in the constructor, so it keeps the default from
			// ReportDocumentOptions.
			var pageLayout = new PageLayout(_documentOptions.HeaderHeight.Measurement, _documentOptions.FooterHeight.Measurement, _documentOptions);
			var cymeVikReport = new CymeVik.Business.Reports.CymeVikReport(report.Id, ReportName, report.Description, html, null, "<p style='text-align:center'>Page &p; of &P;</p>", pageLayout);
			// The stylesheet path is built from CssFileName, so that file must exist under
			// ~/_content/css/.
			return new CymeVikReportRenderer(cymeVikReport, null, new[] { "~/_content/css/" + CssFileName }) { SupportsHtml = false };
		}

		/// <summary>
		/// After this, the next GetCymeVikReportRenderer call runs every query again.
		/// </summary>
		public void Reset() {
			_html = null;
		}

		private static void AddEncounterRow(StringBuilder builder, string name) {
			// The name is HTML-encoded because it comes from interval names in the data.
			builder.AppendFormat("<tr class='{0}'><td class='{0}' colspan='{1}'>{2}</td></tr>", EncounterRowClass, NumberOfColumns, HttpUtility.HtmlEncode(name));
		}

		private static void AddReferenceIdRow(StringBuilder builder, string referenceId) {
			builder.AppendFormat("<tr class='{0}'><td class='{0}' colspan='{1}'>{2}</td></tr>", ReferenceIdRowClass, NumberOfColumns, HttpUtility.HtmlEncode(referenceId));
		}

		private static void AddVariableGroupRow(StringBuilder builder, string name) {
			// This row also serves as the column header for the variable rows below it: the group
			// name, then the primary and secondary value labels.
			builder.AppendFormat("<tr class='{0}'>", VariableGroupRowClass);
			builder.AppendFormat("<td class='{0}'>{1}</td>", VariableGroupRowClass, HttpUtility.HtmlEncode(name));
			builder.AppendFormat("<td class='{0}'>{1}</td>", VariableValueClass, GetPrompt("PrimaryValue"));
			builder.AppendFormat("<td class='{0}'>{1}</td>", VariableValueClass, GetPrompt("SecondaryValue"));
			builder.AppendFormat("</tr>");
		}

		private static void AddVariableRow(StringBuilder builder, string name, string value, string secondaryValue) {
			builder.AppendFormat("<tr>");
			builder.AppendFormat("<td class='{0}'>{1}</td>", VariableNameClass, HttpUtility.HtmlEncode(name));
			builder.AppendFormat("<td class='{0}'>{1}</td>", VariableValueClass, HttpUtility.HtmlEncode(value));
			builder.AppendFormat("<td class='{0}'>{1}</td>", VariableValueClass, HttpUtility.HtmlEncode(secondaryValue));
			builder.Append("</tr>");
		}

		/// <summary>
		/// Runs the subject count, error count and variable count queries. Their totals come from
		/// separate calls from the rows Render lists. For example, 620 variables with errors is
		/// above 500, so the truncation notice is added.
		/// </summary>
		private void AddSummaryPage(StringBuilder builder) {
			var userId = CymeVikPrincipal.Current.UserId;
			var subjectCount = DoubleDataEntryReportManager.GetSubjectCount(userId, _reportParameters.ProjectId);
			var totalSubjectsForDoubleDataEntry = subjectCount.SubjectsForDoubleDataEntry;
			var totalSubjectsInProject = subjectCount.SubjectsInProject;

			var errorCount = DoubleDataEntryReportManager.GetErrorCount(userId, _reportParameters.ProjectId, IncludeNullSecondaryEncounters);
			var subjectsWithErrors = errorCount.SubjectsWithErrors;
			var variablesWithErrors = errorCount.VariablesWithErrors;
			var totalVariables = DoubleDataEntryReportManager.GetVariableCount(userId, _reportParameters.ProjectId, IncludeNullSecondaryEncounters);
			// Rates are percentages rounded to three decimals; for example 7 of 40 subjects gives
			// 17.5. A zero divisor produces NaN or Infinity rather than an exception, because this
			// is double division.
			var subjectRate = Math.Round(((double)subjectsWithErrors / totalSubjectsForDoubleDataEntry) * 100, 3);
			var variableRate = Math.Round(((double)variablesWithErrors / totalVariables) * 100, 3);
			var summaryBuilder = new StringBuilder();
			summaryBuilder.AppendFormat("<tr><td class='Label'>{0}</td><td>{1}</td></tr>", GetPrompt("Project"), HttpUtility.HtmlEncode(_reportParameters.ProjectName)).AppendLine();
			summaryBuilder.AppendFormat("<tr><td class='Label'>{0}</td><td>{1}</td></tr>", GetPrompt("SubjectsInProject"), totalSubjectsInProject).AppendLine();
			// This is the server's current date, in the current culture's short format.
			summaryBuilder.AppendFormat("<tr><td class='Label'>{0}</td><td>{1}</td></tr>", GetPrompt("Date"), DateTime.Now.ToShortDateString()).AppendLine();
			summaryBuilder.AppendFormat("<tr class='Section'><td class='Label'>{0}</td><td>{1}</td></tr>", GetPrompt("SubjectErrorRate"), subjectRate + "%").AppendLine();
			summaryBuilder.AppendFormat("<tr><td class='Label Indent'>{0}</td><td>{1}</td></tr>", GetPrompt("Subjects"), totalSubjectsForDoubleDataEntry).AppendLine();
			summaryBuilder.AppendFormat("<tr><td class='Label Indent'>{0}</td><td>{1}</td></tr>", GetPrompt("SubjectsWithErrors"), subjectsWithErrors).AppendLine();
			summaryBuilder.AppendFormat("<tr class='Section'><td class='Label'>{0}</td><td>{1}</td></tr>", GetPrompt("VariableErrorRate"), variableRate + "%").AppendLine();
			summaryBuilder.AppendFormat("<tr><td class='Label Indent'>{0}</td><td>{1}</td></tr>", GetPrompt("DataPointsEntered"), totalVariables).AppendLine();
			summaryBuilder.AppendFormat("<tr><td class='Label Indent'>{0}</td><td>{1}</td></tr>", GetPrompt("DataPointsWithErrors"), variablesWithErrors).AppendLine();
			// When null secondary encounters are left out, a warning row says so, because the
			// counts above exclude them.
			if (!IncludeNullSecondaryEncounters) {
				summaryBuilder.AppendFormat("<tr class='Section'><td colspan='2'>{0}</td></tr>", GetPrompt("SecondaryEncountersOmittedWarning")).AppendLine();
			}
			// The detail table stops after MaxErrorsToDisplay rows, so this row tells the reader
			// the list is truncated.
			if (variablesWithErrors > MaxErrorsToDisplay) {
				var tooManyResultsMessage = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "TooMuchDataToDisplay", MaxErrorsToDisplay);
				summaryBuilder.AppendFormat("<tr class='Section'><td colspan='2'>{0}</td></tr>", tooManyResultsMessage).AppendLine();
			}

			// The summary rows are placed inside the table. The StringBuilder argument is turned
			// into text by the format call.
			builder.AppendFormat(@"
<h1 class='ReportTitle'>{0}</h1>
<div class='SummaryReport'>
	<table>
		{1}
	</table>
</div>",
				ResourceContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "StandardReportName", ReportManager.DoubleDataEntryDeltaReportId),
				summaryBuilder);
		}

		/// <summary>
		/// Every prompt key is prefixed with "DDEDR.", so new labels must be added to the resources
		/// under that prefix.
		/// </summary>
		private static string GetPrompt(string resourceKey) {
			return ResourceContext.ResourceProvider.GetText(ResourceType.Label, "DDEDR." + resourceKey);
		}

		private static string GetVariableValue(DataRow row, string columnName) {
			// A database null becomes an empty cell, not an error.
			if (row.IsNull(columnName)) {
				return "";
			}
			// Values are stored as strings; date values are held in a culture-neutral form and
			// converted here for display.
			var value = (string)row[columnName];
			// The VariableTypeId column must hold an int, or this cast throws.
			if ((int)row["VariableTypeId"] == VariableType.Date.Id) {
				value = DateUtils.ConvertNeutralDateToCurrentCulture(value);
			}
			return value;
		}

		private void Render() {
			// A cached result returns at once, so later data changes are ignored until Reset.
			if (_html != null) {
				return;
			}
			var builder = new StringBuilder();
			AddSummaryPage(builder);

			builder.AppendFormat("<table class='{0}'>", TableClass);

			// Header rows are emitted only when a value changes from the previous row, so the rows
			// must arrive sorted by reference ID, encounter and group.
			var referenceIdPrevious = "";
			// -1 is assumed never to be a real encounter ID, so the first row always emits an
			// encounter header.
			var encounterIdPrevious = -1;
			var variableGroupPrevious = "";
			var deltaDataTable = DeltaDataTable;
			var counter = 0;
			foreach (DataRow row in deltaDataTable.Rows) {
				// The counter is pre-incremented, so exactly MaxErrorsToDisplay rows are rendered.
				if (++counter > MaxErrorsToDisplay) {
					break;
				}
				// These direct casts need non-null values of the given types; a DBNull value in
				// any of these columns throws InvalidCastException.
				var referenceId = (string)row[ReferenceIdRowClass];
				var intervalName = (string)row["IntervalName"];
				var encounterDate = (DateTime)row["EncounterDate"];
				var encounterId = (int)row["EncounterId"];
				var variableGroup = (string)row["VariableGroupName"];
				var variableName = (string)row[VariableNameClass];
				var value = GetVariableValue(row, "PrimaryValue");
				var secondaryValue = GetVariableValue(row, "SecondaryValue");

				if (referenceIdPrevious != referenceId) {
					referenceIdPrevious = referenceId;
					// Clearing the previous group forces a group header under each new reference
					// ID, even when the group name repeats. For example, Vitals under subject A
					// and then Vitals under subject B both get a header.
					variableGroupPrevious = "";
					AddReferenceIdRow(builder, referenceId);
				}
				// Encounter changes are checked by encounter ID alone. A new reference ID whose
				// first row has the same encounter ID as the row before gets no encounter header.
				if (encounterIdPrevious != encounterId) {
					encounterIdPrevious = encounterId;
					variableGroupPrevious = "";
					// For example, a short date followed by " - " and the interval name.
					var encounterName = encounterDate.ToShortDateString() + " - " + intervalName;
					AddEncounterRow(builder, encounterName);
				}
				if (variableGroupPrevious != variableGroup) {
					variableGroupPrevious = variableGroup;
					AddVariableGroupRow(builder, variableGroup);
				}
				AddVariableRow(builder, variableName, value, secondaryValue);
			}
			builder.Append("</table>");
			// The result is stored so that later calls reuse it without running the queries again.
			_html = builder.ToString();
		}
	}
}
