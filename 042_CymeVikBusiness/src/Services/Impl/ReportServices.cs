/*
 * Builds an encounter report by loading the encounter holder, subject, data-entry adapter and
 * project settings. It places the adapter, encounter and subject in HttpContext.Current.Items. It
 * then executes a WebForms print page in the current request and uses the rendered HTML as the
 * report body. SetEncounterReportOptions fills the header HTML and margins, choosing a layout by
 * whether the project shows subject names. GetEncounterReport depends on HttpContext.Current, so
 * it needs an active web request. The remaining methods forward to the report DAOs.
 */
using CymeVik.Business.ImportExport.Portals;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Pdf;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Reports;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data;
using CymeVik.Data.Dao;
using System.Collections.Generic;
using System.IO;
using System.Web;

namespace CymeVik.Business.Services.Impl
{
	public class ReportServices : IReportServices
	{
		public void Delete(int userId, int reportTemplateId)
		{
			SubjectReportTemplateDAO.Delete(reportTemplateId);
		}

		public CymeVikReport GetEncounterReport(int customerId, int projectId, int encounterId)
		{
			// Name and Body passed to the constructor are overwritten below. Header and margins
			// are set in SetEncounterReportOptions.
			var report = new CymeVikReport(1, "My report", "des", "<html>Hello</html>", "",
			                                 "", new PageLayout());

			var holder = EncounterDataEntryManager.SelectDataForUpdate(1, customerId, encounterId, true, false);
			var subject = SubjectManager.SelectData(-1, new ProjectRoles(projectId), holder.SubjectId, false);
			var encounter = new Encounter(1, holder.EncounterDataSet, false);
			// The adapter is built from the same holder so that its data matches the encounter
			// placed in Items.
			var adapter = GetEncounterAdapter(projectId, holder.SubjectId, encounterId, holder);
			var project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);

			// These Items are request-scoped. They must be set before GetEncounterReportHtml runs
			// the print page in this same request.
			HttpContext.Current.Items["PrintReportAdapter"] = adapter;
			HttpContext.Current.Items["PrintReportEncounter"] = encounter;
			HttpContext.Current.Items["PrintReportSubject"] = subject;
			SetEncounterReportOptions(subject, holder, project, report);
			// The file name combines the reference id and the full interval name. For example,
			// "S-01" and "Visit 3" give "S-01-Visit 3.pdf". The header, by contrast, uses the
			// interval name after GetShortString.
			report.Name = string.Format("{0}-{1}.pdf", subject.ReferenceId, holder.IntervalName);
			var html = GetEncounterReportHtml();
			report.Body = html;

			return report;
		}
		
		public List<IDescriptiveEntity> GetIntervalReports(int projectId, int intervalId,
		                                                   bool excludeIfNotAllowedForSubject)
		{
			return Data.Dao.SubjectReports.SubjectReportDAO.GetIntervalReports(projectId, intervalId,
			                                                                   excludeIfNotAllowedForSubject);
		}
		
		public List<WorkspaceDescriptiveEntity> GetProjectReports(int userId, int projectId)
		{
			return Data.Dao.Workspaces.ReportDefinitionDAO.GetCustomReports(userId, projectId);
		}
		
		public List<IDescriptiveEntity> GetUniversalReports(int projectId, bool excludeIfNotAllowedForSubject)
		{
			return Data.Dao.SubjectReports.SubjectReportDAO.GetUniveralsReports(projectId, excludeIfNotAllowedForSubject);
		}

		private static string GetEncounterReportHtml()
		{
			// Server.Execute runs the page inside the current request and captures its output in
			// the writer, not in the response. Passing true keeps the request's Form and
			// QueryString collections.
			var context = HttpContext.Current.Server;
			var writer = new StringWriter();
			
			context.Execute("~/Areas/app/WebForms/VariableGroups/DataEntryPrintFormPage.aspx", writer, true);
		
			return writer.GetStringBuilder().ToString();
		}
		
		private static DataEntryDataSetAdapter GetEncounterAdapter(int projectId, int subjectId, int encounterId,
                    		                                      		EncounterHolder holder)
		{
			
			// holder.EncounterDataSet.Encounter[0] needs the dataset to hold at least one
			// encounter row. It supplies the subject id used to select the external dependent
			// values.
			var externalValues = VariableManager.SelectIntervalExternalDependentVariableValues(encounterId,
			                                                                                   holder.IntervalId,
			                                                                                   projectId,
			                                                                                   holder.EncounterDataSet.Encounter[0].SubjectId);
			var adapter = new DataEntryDataSetAdapter(projectId, subjectId, encounterId, holder.DataEntryDataSet,
			                                          externalValues);
			// The interval's variable group set expression is registered on the adapter under the
			// key "IntervalExpression".
			adapter.Expressions.Add("IntervalExpression", holder.VariableGroupSetExpression);
			return adapter;
		}

		private static void SetEncounterReportOptions(Subject subject, EncounterHolder holder, ProjectValue project,
                                                                 CymeVikReport report)
		{
			// A second Encounter is built from the holder here to read the interval name and
			// encounter date.
			var encounter = new Encounter(1, holder.EncounterDataSet, false);
			// Site and interval names are passed through GetShortString with 20 before they are
			// placed in the header.
			var siteName = StringUtils.GetShortString(20, subject.Enrollment.ProjectSubject.SiteName);
			var intervalName = StringUtils.GetShortString(20, encounter.IntervalName);   
			
			// When subject names are shown, the header has three label and value pairs per row,
			// including the subject's name. Otherwise it has two pairs per row and no name. Braces
			// in the CSS are doubled so that string.Format treats them as literal text.
			if (project.IsSubjectNameShown)
			{
				// Parts are joined with single spaces even when one is empty. For example, first
				// name "A", an empty middle initial and last name "B" give "A  B" with two spaces.
				var subjectName = subject.FirstName + " " + subject.MiddleInitial + " " + subject.LastName;
				report.Header =
					string.Format(@"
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
		<td class='Value KeyField'>{0}</td>
		<td>Site:</td>
		<td class='Value'>{1}</td>
		<td></td>
		<td></td>
	</tr>
	<tr>
		<td>Subject:</td>
		<td class='Value'>{2}</td>
		<td>Interval:</td>
		<td class='Value'>{3}</td>
		<td>Encounter Date:</td>
		<td class='Value KeyField'>{4}</td>
	</tr>
</table>
",
					        subject.ReferenceId, siteName, subjectName,
					        intervalName, encounter.EncounterDate.ToShortDateString());
			}
			else
			{
				// In this layout the encounter date is {2} and the interval is {3}, the reverse of
				// their order in the other branch.
				report.Header =
					string.Format(@"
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
		<td class='Value KeyField'>{0}</td>
		<td>Site:</td>
		<td class='Value'>{1}</td>
	</tr>
	<tr>
		<td>Encounter Date:</td>
		<td class='Value KeyField'>{2}</td>
		<td>Interval:</td>
		<td class='Value'>{3}</td>
	</tr>
</table>
",
					        subject.ReferenceId, siteName, encounter.EncounterDate.ToShortDateString(),
					        intervalName);
			}
			// Both header layouts get the same 20pt top and bottom margins.
			report.Layout.MarginTop = "20pt";
			report.Layout.MarginBottom = "20pt";
		}
	}
}
