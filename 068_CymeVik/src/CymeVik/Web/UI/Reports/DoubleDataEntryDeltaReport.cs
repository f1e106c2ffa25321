/*
 * Builds the double data entry delta report from the rows returned by GetAllErrors, each holding a
 * primary and a secondary value, as HTML, PDF or an Excel table. The HTML and PDF paths share the
 * private Render. It writes a summary table of subject and data point error rates, then a nested
 * table grouped by reference id, encounter and variable group, and caches the result in _html
 * until Reset. The Excel path writes a flat table with one row per difference and rebuilds it on
 * each call. Each path queries the rows again through DeltaDataTable and shows at most
 * MaxErrorsToDisplay of them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using CymeVik.Business.Reports;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Reports.Renderers;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Reports
{
	public class DoubleDataEntryDeltaReport : IReportHtmlRenderer, IReportPdfRenderer, IReportExcelRenderer
	{
		private const string CssFileName = "DoubleDataEntryDeltaReport.css";
		private const string EncounterRowClass = "Encounter";
		/// <summary>
		/// This limit caps the detail rows and also triggers the summary warning; the 501st row
		/// stops the loop, so at most 500 rows appear.
		/// </summary>
		private const int MaxErrorsToDisplay = 500;
		private const int NumberOfColumns = 5;
		/// <summary>
		/// This value is also the name of the reference id column read from the delta table.
		/// </summary>
		private const string ReferenceIdRowClass = "ReferenceId";
		private const string TableClass = "DoubleDataEntryDeltaReport";
		private const string VariableGroupRowClass = "VariableGroup";
		private const string VariableNameClass = "VariableName";
		private const string VariableValueClass = "VariableValue";

		private readonly ReportDocumentOptions _documentOptions;

		public bool SupportsHtml
		{
			get { return true; }
		}

		public string ReportName
		{
			get
			{
				return ApplicationContext.ResourceProvider.GetListItemText(ResourceType.GetText, "StandardReportName", (int) StandardReportType.DoubleDataEntryDeltaReport);
			}
		}

		/// <summary>
		/// Holds the HTML cached by Render; null means it is not built yet, and Reset clears it so
		/// the next render queries again.
		/// </summary>
		private string _html;

		private StandardReportParameters _reportParameters;

		public StandardReportParameters ReportParameters
		{
			set { _reportParameters = value; }
		}

		protected IList<string> StyleSheets
		{
			get { return new[] {UrlUtils.GetCssPath(CssFileName)}; }
		}

		public DoubleDataEntryDeltaReport(ReportDocumentOptions options, StandardReportParameters reportParameters)
		{
			_documentOptions = options;
			// These are set on the stored options so the first PDF page has no header or footer;
			// the same options are later passed to PdfCreator.
			_documentOptions.ShowHeaderOnFirstPage = false;
			_documentOptions.ShowFooterOnFirstPage = false;
			_reportParameters = reportParameters;
		}

		public void Reset()
		{
			_html = null;
		}

		/// <summary>
		/// Runs the query again on each access, so Render reads it once and passes the table on,
		/// while RenderDataTable runs its own query.
		/// </summary>
		private DataTable DeltaDataTable
		{
			get { return DoubleDataEntryReportManager.GetAllErrors(ContextManager.Current.SessionManager.AuthorizationContext.UserId, _reportParameters.ProjectId, IncludeNullSecondaryEncounters); }
		}

		private bool IncludeNullSecondaryEncounters
		{
			// The stored parameter's text must be true or false, otherwise Boolean.Parse throws.
			get { return Boolean.Parse(_reportParameters.Parameters["IncludeNullSecondaryEncounters"].ToString()); }
		}

		private static void AddEncounterRow(StringBuilder builder, string name)
		{
			builder.AppendFormat("<tr class='{0}'><td class='{0}' colspan='{1}'>{2}</td></tr>", EncounterRowClass, NumberOfColumns, HttpUtility.HtmlEncode(name));
		}

		private static void AddReferenceIdRow(StringBuilder builder, string referenceId)
		{
			builder.AppendFormat("<tr class='{0}'><td class='{0}' colspan='{1}'>{2}</td></tr>", ReferenceIdRowClass, NumberOfColumns, HttpUtility.HtmlEncode(referenceId));
		}

		/// <summary>
		/// Writes the header row for a variable group, followed by captions for the primary and
		/// secondary value columns.
		/// </summary>
		private static void AddVariableGroupRow(StringBuilder builder, string name)
		{
			builder.AppendFormat("<tr class='{0}'>", VariableGroupRowClass);
			builder.AppendFormat("<td class='{0}'>{1}</td>", VariableGroupRowClass, HttpUtility.HtmlEncode(name));
			builder.AppendFormat("<td class='{0}'>{1}</td>", VariableValueClass, GetPrompt("PrimaryValue"));
			builder.AppendFormat("<td class='{0}'>{1}</td>", VariableValueClass, GetPrompt("SecondaryValue"));
			builder.AppendFormat("</tr>");
		}

		private static void AddVariableRow(StringBuilder builder, string name, string value, string secondaryValue)
		{
			builder.AppendFormat("<tr>");
			builder.AppendFormat("<td class='{0}'>{1}</td>", VariableNameClass, HttpUtility.HtmlEncode(name));
			builder.AppendFormat("<td class='{0}'>{1}</td>", VariableValueClass, HttpUtility.HtmlEncode(value));
			builder.AppendFormat("<td class='{0}'>{1}</td>", VariableValueClass, HttpUtility.HtmlEncode(secondaryValue));
			builder.Append("</tr>");
		}

		/// <summary>
		/// The subject and variable totals come from separate manager calls, while the error counts
		/// come from the passed table.
		/// </summary>
		private void AddSummaryPage(StringBuilder builder, DataTable deltaDataTable)
		{
			DoubleDataEntrySubjectCount subjectCount = DoubleDataEntryReportManager.GetSubjectCount(ContextManager.Current.SessionManager.AuthorizationContext.UserId, _reportParameters.ProjectId);
			int subjectsForDoubleDataEntry = subjectCount.SubjectsForDoubleDataEntry;
			int subjectsEnrolled = subjectCount.SubjectsEnrolled;
			int variableCount = DoubleDataEntryReportManager.GetVariableCount(ContextManager.Current.SessionManager.AuthorizationContext.UserId, _reportParameters.ProjectId, IncludeNullSecondaryEncounters);
			int subjectErrorCount = GetSubjectErrorCount(deltaDataTable);
			int variableErrorCount = deltaDataTable.Rows.Count;
			// Rates are percentages rounded to three places; for example, 3 subjects with errors
			// out of 40 give 3/40*100 = 7.5, and 12 of 800 data points give 1.5.
			double subjectErrorRate = Math.Round((double) subjectErrorCount/subjectsForDoubleDataEntry*100, 3);
			double variableErrorRate = Math.Round((double) variableErrorCount/variableCount*100, 3);

			var content = new StringBuilder();
			content.AppendFormat("<tr><td class='Label'>{0}</td><td>{1}</td></tr>", GetPrompt("Project"), HttpUtility.HtmlEncode(_reportParameters.ProjectName)).AppendLine();
			content.AppendFormat("<tr><td class='Label'>{0}</td><td>{1}</td></tr>", GetPrompt("SubjectsEnrolled"), subjectsEnrolled).AppendLine();
			content.AppendFormat("<tr><td class='Label'>{0}</td><td>{1}</td></tr>", GetPrompt("Date"), DateTime.Now.ToShortDateString()).AppendLine();
			content.AppendFormat("<tr class='Section'><td class='Label'>{0}</td><td>{1}</td></tr>", GetPrompt("SubjectErrorRate"), subjectErrorRate + "%").AppendLine();
			content.AppendFormat("<tr><td class='Label Indent'>{0}</td><td>{1}</td></tr>", GetPrompt("Subjects"), subjectsForDoubleDataEntry).AppendLine();
			content.AppendFormat("<tr><td class='Label Indent'>{0}</td><td>{1}</td></tr>", GetPrompt("SubjectsWithErrors"), subjectErrorCount).AppendLine();
			content.AppendFormat("<tr class='Section'><td class='Label'>{0}</td><td>{1}</td></tr>", GetPrompt("VariableErrorRate"), variableErrorRate + "%").AppendLine();
			content.AppendFormat("<tr><td class='Label Indent'>{0}</td><td>{1}</td></tr>", GetPrompt("DataPointsEntered"), variableCount).AppendLine();
			content.AppendFormat("<tr><td class='Label Indent'>{0}</td><td>{1}</td></tr>", GetPrompt("DataPointsWithErrors"), variableErrorCount).AppendLine();

			// Adds a note to the summary when secondary encounters with null values were left out
			// of the query.
			if ( !IncludeNullSecondaryEncounters )
			{
				content.AppendFormat("<tr class='Section'><td colspan='2'>{0}</td></tr>", GetPrompt("SecondaryEncountersOmittedWarning")).AppendLine();
			}

			// Warns when the table holds more rows than the detail section will show.
			if ( variableErrorCount > MaxErrorsToDisplay )
			{
				string warning = ApplicationContext.ResourceProvider.GetText(ResourceType.ErrorMessage, "TooMuchDataToDisplay", MaxErrorsToDisplay);
				content.AppendFormat("<tr class='Section'><td colspan='2'>{0}</td></tr>", warning).AppendLine();
			}

			builder.AppendFormat(@"
<h1 class='ReportTitle'>{0}</h1>
<div class='SummaryReport'>
	<table>
		{1}
	</table>
</div>", ApplicationContext.ResourceProvider.GetListItemText(ResourceType.GetText, "StandardReportName", (int) StandardReportType.DoubleDataEntryDeltaReport), content);
		}

		private static string GetPrompt(string resourceKey)
		{
			// Every prompt uses the DDEDR. key prefix under the error message resource type.
			return ApplicationContext.ResourceProvider.GetText(ResourceType.ErrorMessage, "DDEDR." + resourceKey);
		}

		/// <summary>
		/// Counts changes of reference id between consecutive rows, so it equals the number of
		/// distinct subjects only when rows are ordered by reference id: A, A, B gives 2, but A, B,
		/// A gives 3.
		/// </summary>
		private static int GetSubjectErrorCount(DataTable dataTable)
		{
			int count = 0;
			string previousReferenceId = "";
			foreach ( DataRow row in dataTable.Rows )
			{
				var referenceId = (String) row[ReferenceIdRowClass];
				if ( previousReferenceId != referenceId )
				{
					previousReferenceId = referenceId;
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// The Excel output is the flat table from RenderDataTable, with no summary and no caching.
		/// </summary>
		Stream IReportExcelRenderer.Render()
		{
			string dt = RenderDataTable();
			return FileUtils.WriteNewFileStream(dt);
		}

		Stream IReportPdfRenderer.Render()
		{
			Render();
			return PdfCreator.GetStream(StyleSheets, _documentOptions, _html);
		}

		string IReportHtmlRenderer.Render()
		{
			Render();
			return _html;
		}

		private static string GetVariableValue(DataRow row, string columnName)
		{
			// A null value becomes an empty string before any cast.
			if ( row.IsNull(columnName) )
				return "";

			string value = (string) row[columnName];
			int variableTypeId = (int) row["VariableTypeId"];

			//don't convert numerics, etc. (which could produce an error)
			if ( variableTypeId != VariableType.DATE.IntValue )
				return value;

			// Only date variables reach this step, which converts the neutral form to the current
			// culture.
			return DateUtils.ConvertNeutralDateToCurrentCulture(value);
		}

		/// <summary>
		/// Returns at once when _html is cached, so a second call does not query again.
		/// </summary>
		private void Render()
		{
			if ( _html != null )
				return;
			var builder = new StringBuilder();
			DataTable deltaDataTable = DeltaDataTable;
			AddSummaryPage(builder, deltaDataTable);

			builder.AppendFormat("<table class='{0}'>", TableClass);
			// These track the current reference id, encounter date and group; a change at one
			// level writes that level's header row and resets the levels below it.
			string prevRef = "";
			DateTime prevDate = DateTime.MinValue;
			string prevGroup = "";
			int count = 0;
			foreach ( DataRow row in deltaDataTable.Rows )
			{
				if ( ++count > MaxErrorsToDisplay )
					break;
				var referenceId = (String) row[ReferenceIdRowClass];
				var intervalName = (String) row["IntervalName"];
				var encounterDate = (DateTime) row["EncounterDate"];
				var variableGroupName = (String) row["VariableGroupName"];
				var variableName = (String) row[VariableNameClass];
				var primaryValue = GetVariableValue(row, "PrimaryValue");
				var secondaryValue = GetVariableValue(row, "SecondaryValue");

				if ( prevRef != referenceId )
				{
					prevRef = referenceId;
					// Resetting the date forces an encounter header for a new subject, even when
					// its first date equals the previous subject's last date.
					prevDate = DateTime.MinValue;
					prevGroup = "";
					AddReferenceIdRow(builder, referenceId);
				}
				if ( prevDate != encounterDate )
				{
					prevDate = encounterDate;
					// In the same way, a new encounter always gets a group header, even when the
					// group name has not changed.
					prevGroup = "";
					// The encounter label is the short date, a dash and the interval name, for
					// example a date followed by " - " and the interval.
					string s = prevDate.ToShortDateString() + " - " + intervalName;
					AddEncounterRow(builder, s);
				}
				if ( prevGroup != variableGroupName )
				{
					prevGroup = variableGroupName;
					AddVariableGroupRow(builder, variableGroupName);
				}

				AddVariableRow(builder, variableName, primaryValue, secondaryValue);
			}

			builder.Append("</table>");
			_html = builder.ToString();
		}

		private string RenderDataTable()
		{
			var builder = new StringBuilder();
			DataTable deltaDataTable = DeltaDataTable;

			builder.Append("<table>");

			int count = 0;
			foreach ( DataRow row in deltaDataTable.Rows )
			{
				if ( ++count > MaxErrorsToDisplay )
					break;
				var referenceId = (string) row[ReferenceIdRowClass];
				var intervalName = (string) row["IntervalName"];
				var encounterDate = (DateTime) row["EncounterDate"];
				var variableGroupName = (string) row["VariableGroupName"];
				var variableName = (string) row[VariableNameClass];
				var primaryValue = GetVariableValue(row, "PrimaryValue");
				var secondaryValue = GetVariableValue(row, "SecondaryValue");

				builder.Append("<tr>");
				builder.AppendFormat("<td>{0}</td>", HttpUtility.HtmlEncode(referenceId));
				builder.AppendFormat("<td>{0}</td>", HttpUtility.HtmlEncode(intervalName));
				// The date is written with its default culture formatting and is not HTML-encoded.
				builder.AppendFormat("<td>{0}</td>", encounterDate);
				builder.AppendFormat("<td>{0}</td>", HttpUtility.HtmlEncode(variableGroupName));
				builder.AppendFormat("<td>{0}</td>", HttpUtility.HtmlEncode(variableName));
				builder.AppendFormat("<td>{0}</td>", HttpUtility.HtmlEncode(primaryValue));
				builder.AppendFormat("<td>{0}</td>", HttpUtility.HtmlEncode(secondaryValue));
				builder.Append("</tr>");
			}

			builder.Append("</table>");
			return builder.ToString();
		}
	}
}
