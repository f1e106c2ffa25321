/*
 * Renders a data-entry form as a PDF and sends it to the browser as a download. Page_Load picks
 * one source from the request parameters (interval, encounter, single variable group or project
 * subject form), and the matching Get...Provider method builds an item provider and sets _fileName
 * for the download. The provider goes into the data cache, then GetHtml executes the data-entry
 * preview page within the same request and captures its HTML as the PDF body. WriteToResponse
 * builds the PDF from the FormPrinter's PdfDocument into a temporary file, streams it and ends the
 * response.
 */
namespace CymeVik.Web.App.Forms
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.IO;
	using System.Linq;
	using System.Net.Http;
	using System.Web;
	using System.Web.UI;
	using Business;
	using Business.Config;
	using Business.IntervalsNS;
	using Business.Pdf;
	using Business.ProjectsNS;
	using Business.Reports;
	using Business.Security;
	using Business.Services.Locator;
	using Business.SubjectsNS;
	using Business.Variables;
	using Business.Variables.ValueProcessor;
	using Common.Core.DataTypes;
	using Common.Core.Enums;
	using Common.Core.Utils;
	using Core.Caches;
	using Data.Xsd;
	using Web.UI.Core;
	using Web.UI.Core.Pages;
	using Web.UI.Security;
	using Web.UI.Utils;
	using Web.UI.Variables;

	public class PrintForm : BasePage, IDoNotEnforcePageId
	{
		/// <summary>
		/// {0} receives the RunDependencies page parameter unchanged.
		/// </summary>
		private const string DataEntryPreviewPageUrl = "~/Areas/app/WebForms/VariableGroups/DataEntryPreviewPage.aspx?RunDependencies={0}";

		/// <summary>
		/// Set by whichever provider method runs and used as the download name in WriteToResponse.
		/// </summary>
		private string _fileName;

		public PrintForm()
		{
			ResetCache = false;
			ResetPageHistory = false;
			AddToHistory = false;
		}

		protected override IDictionary GetDataCacheParameters()
		{
			return new Hashtable();
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			// The cached FormPrinter is used for every source except encounters, which replace it
			// with a new one below.
			var formPrinter = DataCache.GetCachedObject<FormPrinter>("FormPrinter");
			var intervalId = PageParameters.Get<int?>("IntervalId");
			var encounterId = PageParameters.Get<int?>("EncounterId");
			var variableGroupIdentity = PageParameters.Get<int?>("VariableGroupIdentity");
			var printProjectSubjectForm = PageParameters.Get("PrintProjectSubjectForm", false);
			var addPageBreakBeforeEachVariableGroup = PageParameters.Get("AddPageBreakBeforeEachVariableGroup", false);
			var sortVariableGroupsAlphabetically = PageParameters.Get("SortVariableGroupsAlphabetically", false);

			IVariablePanelItemProvider provider = null;

			// Parameters are tested in this order and the first present wins, so a request with
			// both IntervalId and EncounterId prints the interval form.
			if (intervalId != null)
			{
				provider = GetIntervalProvider(intervalId.Value, addPageBreakBeforeEachVariableGroup, sortVariableGroupsAlphabetically);
			}
			else if (encounterId != null)
			{
				// A new FormPrinter is created so that SetupEncounterPageOptions can give it the
				// subject header and margins.
				formPrinter = new FormPrinter();
				provider = GetEncounterProvider(UserId, encounterId.Value, formPrinter);
				var encounter = EncounterManager.SelectData(UserId, encounterId.Value, false);
				DataCache.ReplaceCachedObject("Encounter", encounter);
				DataCache.ReplaceCachedObject("Subject", SubjectManager.SelectData(UserId, ContextManager.Current.CurrentUsersProjectRoles, encounter.SubjectId, false));
				DataCache.ReplaceCachedObject("ProjectValue", ProjectValue);
			}
			else if (variableGroupIdentity != null)
			{
				provider = GetVariableGroupProvider((Identity)variableGroupIdentity);
			}
			else if (printProjectSubjectForm)
			{
				provider = GetProjectSubjectProvider(addPageBreakBeforeEachVariableGroup, sortVariableGroupsAlphabetically);
			}

			// Stored before GetHtml runs, because the preview page is executed later in this same
			// request.
			DataCache.ReplaceCachedObject("VariablePanelPreviewAdapter", provider);

			
			// GetHtml does not return when RenderInBrowser is "true", so no PDF is produced in
			// that case.
			formPrinter.PdfDocument.DocumentHtml = GetHtml();
			WriteToResponse(_fileName, formPrinter.PdfDocument);
		}

		/// <summary>
		/// Fills the PDF header with subject and encounter details and sets the encounter download
		/// name; the subject is loaded with user id -1 and the current principal's role assignments
		/// for the encounter's project.
		/// </summary>
		private void SetupEncounterPageOptions(EncounterHolder holder, FormPrinter formPrinter)
		{
			var encounter = new Encounter(holder.EncounterDataSet, false);
			var roleAssignments = CymeVikPrincipal.Current.SecurityContext.GetRoleAssignments(CustomerId, encounter.ProjectId).ToList();
			var subject = SubjectManager.SelectData(-1, roleAssignments, encounter.SubjectId, false);
			// Every value placed in the header HTML is HTML-encoded; the site and interval names
			// are first passed through GetShortString with a limit of 20.
			var referenceId = HttpUtility.HtmlEncode(subject.ReferenceId);
			var siteName = HttpUtility.HtmlEncode(StringUtils.GetShortString(20, subject.Enrollment.ProjectSubject.SiteName));
			var intervalName = HttpUtility.HtmlEncode(StringUtils.GetShortString(20, encounter.IntervalName));

			// When subject names are shown, the header has two rows of three label/value pairs
			// that include the subject's full name; otherwise it has two rows of two pairs.
			if (ProjectValueCache.GetValue(ProjectId.Value).IsSubjectNameShown)
			{
				var subjectName = HttpUtility.HtmlEncode($"{subject.FirstName} {subject.MiddleInitial} {subject.LastName}");

				// Doubled braces in this interpolated string produce literal CSS braces, while
				// single braces insert the encoded values.
				formPrinter.PdfDocument.Header.HtmlTemplate =
$@"
<style>
	.HeaderTable
	{{
		border-bottom: solid 1px DarkGray; 
		width: 100%;
	}}
	.HeaderTable TD
	{{
		white-space: nowrap;
		text-align: right;
		margin-right: 50px;
		font-weight: bold;
	}}
	.HeaderTable TD.Value
	{{
		width: 49%;
		text-align: left;
		font-weight: normal;
	}}
	.KeyField
	{{
		font-size: 16pt;
		font-weight: bold;
		color: blue;
	}}
</style>
<table class='HeaderTable'>
	<tr>
		<td>Reference Id:</td>
		<td class='Value KeyField'>{referenceId}</td>
		<td>Site:</td>
		<td class='Value'>{siteName}</td>
		<td></td>
		<td></td>
	</tr>
	<tr>
		<td>Subject:</td>
		<td class='Value'>{subjectName}</td>
		<td>Interval:</td>
		<td class='Value'>{intervalName}</td>
		<td>Encounter Date:</td>
		<td class='Value KeyField'>{encounter.EncounterDate.ToShortDateString()}</td>
	</tr>
</table>
";
			}
			else
			{
				formPrinter.PdfDocument.Header.HtmlTemplate =
$@"
<style>
	.HeaderTable
	{{
		border-bottom: solid 1px DarkGray; 
		width: 100%;
	}}
	.HeaderTable TD
	{{
		white-space: nowrap;
		text-align: right;
		margin-right: 50px;
		font-weight: bold;
	}}
	.HeaderTable TD.Value
	{{
		width: 49%;
		text-align: left;
		font-weight: normal;
	}}
	.KeyField
	{{
		font-size: 16pt;
		font-weight: bold;
		color: blue;
	}}
</style>
<table class='HeaderTable'>
	<tr>
		<td>Reference Id:</td>
		<td class='Value KeyField'>{referenceId}</td>
		<td>Site:</td>
		<td class='Value'>{siteName}</td>
	</tr>
	<tr>
		<td>Encounter Date:</td>
		<td class='Value KeyField'>{encounter.EncounterDate.ToShortDateString()}</td>
		<td>Interval:</td>
		<td class='Value'>{intervalName}</td>
	</tr>
</table>
";
			}

			formPrinter.PdfDocument.Options.MarginTop = "20pt";
			formPrinter.PdfDocument.Options.MarginBottom = "20pt";
			
			// Uses the raw ReferenceId and interval name, e.g. "R12-Baseline.pdf" for reference
			// "R12" and interval "Baseline".
			_fileName = $"{subject.ReferenceId}-{holder.IntervalName}.pdf";
		}

		private string GetHtml()
		{
			var renderDependencies = PageParameters.Get("RunDependencies");
			var requestUrl = string.Format(DataEntryPreviewPageUrl, renderDependencies);

			// Response.Redirect ends the current response, so the browser shows the preview page
			// itself rather than a PDF.
			if (Request["RenderInBrowser"] == "true")
			{
				Response.Redirect(requestUrl);
			}

			var context = HttpContext.Current;
			var sb = new StringWriter();
			// preserveForm true keeps this request's QueryString and Form available to the
			// executed page; its output goes into the StringWriter.
			context.Server.Execute(requestUrl, sb, true);
			return sb.GetStringBuilder().ToString();
		}

		/// <summary>
		/// Loads the encounter for update, sets the header, and builds the adapter from the
		/// encounter's data plus the values of variables outside the interval that it depends on.
		/// </summary>
		private IVariablePanelItemProvider GetEncounterProvider(int userId, int encounterId, FormPrinter formPrinter)
		{
			var holder = EncounterDataEntryManager.SelectDataForUpdate(userId, CustomerId, encounterId, true, false);
			SetupEncounterPageOptions(holder, formPrinter);
			var externalVariableValues = VariableManager.SelectIntervalExternalDependentVariableValues(encounterId, holder.IntervalId, holder.ProjectId, holder.EncounterDataSet.Encounter[0].SubjectId);

			var panelProvider = new DataEntryDataSetAdapter(ProjectId.Value, -1, -1, holder.DataEntryDataSet, externalVariableValues)
			{
				Expressions = { { "IntervalExpression", holder.VariableGroupSetExpression } }
			};

			return panelProvider;
		}

		/// <summary>
		/// Builds an empty add-mode form for the interval; unlike the encounter source, it passes
		/// no external values and no header setup.
		/// </summary>
		private IVariablePanelItemProvider GetIntervalProvider(int intervalId, bool addPageBreakBeforeEachVariableGroup, bool sortVariableGroupsAlphabetically)
		{
			var holder = EncounterDataEntryManager.SelectDataForAdd(CustomerId, ProjectId.Value, -1, intervalId, false);

			// Sorting runs before page breaks are added, so the group left without a break is the
			// first in alphabetical order.
			if (sortVariableGroupsAlphabetically)
				SortVariableGroupsAlphabetically(holder.DataEntryDataSet);

			if (addPageBreakBeforeEachVariableGroup)
				PutEachVariableGroupOnASeperatePage(holder.DataEntryDataSet.VariableGroup);

			_fileName = holder.IntervalName + ".pdf";

			return new DataEntryDataSetAdapter(ProjectId.Value, -1,-1,holder.DataEntryDataSet,new Dictionary<int,string>());
		}

		private IVariablePanelItemProvider GetProjectSubjectProvider(bool addPageBreakBeforeEachVariableGroup, bool sortVariableGroupsAlphabetically)
		{
			// Loads the project-wide subject variable form for the current user and project.
			VariableDataEntryDataSet dataEntryDataSet = SubjectDataEntryManager.GetData(UserId, CustomerId, ProjectId.Value, null, true, false);

			if (sortVariableGroupsAlphabetically)
				SortVariableGroupsAlphabetically(dataEntryDataSet);

			if (addPageBreakBeforeEachVariableGroup)
				PutEachVariableGroupOnASeperatePage(dataEntryDataSet.VariableGroup);

			_fileName = "ProjectVariables.pdf";

			return new DataEntryDataSetAdapter(ProjectId.Value, -1, -1, dataEntryDataSet, new Dictionary<int, string>());
		}

		/// <summary>
		/// Previews one variable group; project-subject groups are first reduced to the project's
		/// variables.
		/// </summary>
		private IVariablePanelItemProvider GetVariableGroupProvider(Identity variableGroupIdentity)
		{
			var variableGroup = VariableGroupManager.SelectWithChildData(UserId, variableGroupIdentity);

			if (variableGroup.Category == VariableGroupCategory.ProjectSubject)
				RemoveVariablesNotInProject(variableGroup);

			_fileName = variableGroup.VariableGroupName + ".pdf";

			return new PreviewVariablePanelItemProvider(variableGroup);
		}

		/// <summary>
		/// Flags every row except the first with a page break, e.g. groups A, B, C give breaks
		/// before B and C. Existing flags are never cleared.
		/// </summary>
		private static void PutEachVariableGroupOnASeperatePage(VariableDataEntryDataSet.VariableGroupDataTable variableGroupTable)
		{
			var firstOne = true;

			foreach (VariableDataEntryDataSet.VariableGroupRow dataRow in variableGroupTable.Rows)
			{
				if(!firstOne)
					dataRow.HasPageBreakBefore = true;

				firstOne = false;
			}
		}

		/// <summary>
		/// Clears the group's expression, then deletes each variable whose VariableId is not among
		/// the project's subject variables.
		/// </summary>
		private void RemoveVariablesNotInProject(VariableGroup variableGroup)
		{
			variableGroup.VariableGroupExpression = null;
			var variableIds = ProjectManager.GetSubjectVariablesInProject(ProjectId.Value).Select(v => v.VariableId).ToList();

			foreach (IVariableExt variable in variableGroup.Variables)
			{
				var variableId = variable.VariableId;

				if (!variableIds.Contains(variableId))
					variableGroup.DeleteVariable(variable.VariableIdentity);
			}
		}

		/// <summary>
		/// Reorders the rows of the VariableGroup table by name, e.g. Vitals, Adverse, Labs become
		/// Adverse, Labs, Vitals.
		/// </summary>
		private static void SortVariableGroupsAlphabetically(VariableDataEntryDataSet dataEntryDataSet)
		{
			var variableGroupTable = dataEntryDataSet.VariableGroup;
			// An empty filter selects all rows, sorted ascending by VariableGroupName.
			var rows = variableGroupTable.Select("", "VariableGroupName");
			IList<object[]> dataRows = new List<object[]>(rows.Length);
			
			foreach (var dataRow in rows)
			{
				// Values are copied out before Clear because the cleared rows cannot be re-added;
				// fresh rows added in sorted order set the table's enumeration order.
				var newRow = dataRow.ItemArray;
				dataRows.Add(newRow);
			}

			variableGroupTable.Clear();

			foreach (var items in dataRows)
			{
				var newRow = variableGroupTable.NewVariableGroupRow();
				newRow.ItemArray = items;
				variableGroupTable.AddVariableGroupRow(newRow);
			}

		}

		/// <summary>
		/// Writes the PDF to a temporary file under the configured temp directory, then streams
		/// that file as fileName.
		/// </summary>
		private void WriteToResponse(string fileName, PdfDocument document)
		{
			var response = HttpContext.Current.Response;

			var tempFileName = FileUtils.GetTemporaryFileName(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
			// The page layout takes the header and footer heights and the document options such as
			// the margins set for encounters.
			var pageLayout = new PageLayout(document.Header.Height, document.Footer.Height, document.Options);
			var pdfDocument = new CymeVikReport(-1, fileName, "", "", document.Header.Html, document.Footer.Text, pageLayout)
			{
				Body = document.DocumentHtml
			};

			new PdfCreator(null).CreateLegacy(tempFileName, pdfDocument);

			// Response.End stops the request, so the temporary file is deleted in finally.
			try
			{
				response.WriteFileToResponse(fileName, tempFileName, true);
				response.Flush();
				response.End();
			}
			finally
			{
				File.Delete(tempFileName);
			}
		}
	}
}
