/*
 * Builds an encounter report by loading the encounter holder, its subject, a data-entry adapter
 * and cached project settings. It places the adapter, encounter and subject in the per-request
 * HttpContext.Items, then executes a WebForms print page in the same request and takes its output
 * as the report body. SetEncounterReportOptions fills in the HTML header and margins. The
 * remaining methods forward to the report DAOs. Every encounter-report step depends on
 * HttpContext.Current, so it only works inside an ASP.NET request.
 */
using System.Collections.Generic;
using System.Web;
using CymeVik.Business.Data.Dao.SubjectReports;
using CymeVik.Business.Data.Dao.Workspaces;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Pdf;
using CymeVik.Business.Reports;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Value;
using CymeVik.Data.Dao;

namespace CymeVik.Business.Services.Impl
{
  public class ReportServices : IReportServices
  {
    #region IReportServices Members

    public void Delete(int userId, int reportTemplateId)
    {
      SubjectReportTemplateDAO.Delete(reportTemplateId);
    }

    public CymeVik.Business.Reports.CymeVikReport GetEncounterReport(int customerId, int projectId, int encounterId)
    {
      // Name and Body are replaced further down, and Header and Layout margins are set in
      // SetEncounterReportOptions. The description and the PageLayout from this constructor stay
      // as given.
      Reports.CymeVikReport report = new Reports.CymeVikReport(1, "My report", "des", "<html>Hello</html>", "", "",
        new PageLayout());

      // The holder provides SubjectId, IntervalName and the data sets that every later step reads.
      EncounterHolder encounterHolder = EncounterDataEntryManager.SelectDataForUpdate(1, customerId, encounterId,
        true, false);

      // A single SubjectManagement assignment scoped to this customer and project is what
      // SubjectManager.SelectData receives for loading the subject.
      List<UserRoleAssignment> userRoleAssignments = new List<UserRoleAssignment>
      {
        new UserRoleAssignment(UserRole.SubjectManagement, customerId, null, projectId, null, -1, null)
      };
      Subject subject = SubjectManager.SelectData(-1, userRoleAssignments, encounterHolder.SubjectId, false);

      Encounter encounter = new Encounter(encounterHolder.EncounterDataSet, false);

      DataEntryDataSetAdapter adapter = GetEncounterAdapter(projectId, encounterHolder.SubjectId, encounterId,
        encounterHolder);

      // Cached project settings; IsSubjectNameShown decides which header layout is produced.
      ProjectValue projectValue = Services.Locator.ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);

      //Generate html 
      HttpContext.Current.Items["PrintReportAdapter"] = adapter;
      // Server.Execute runs the page within the current request, so these Items entries are
      // visible to it. They must be stored before GetEncounterReportHtml is called.
      HttpContext.Current.Items["PrintReportEncounter"] = encounter;
      HttpContext.Current.Items["PrintReportSubject"] = subject;

      SetEncounterReportOptions(subject, encounterHolder, projectValue, report);

      // Example: ReferenceId "S-001" and IntervalName "Week 4" give "S-001-Week 4.pdf".
      report.Name = subject.ReferenceId + "-" + encounterHolder.IntervalName + ".pdf";
      string html = GetEncounterReportHtml();
      report.Body = html;

      return report;
    }

    public List<IDescriptiveEntity> GetIntervalReports(int projectId, int intervalId,
      bool excludeIfNotAllowedForSubject)
    {
      return SubjectReportDAO.GetIntervalReports(projectId, intervalId, excludeIfNotAllowedForSubject);
    }

    public List<WorkspaceDescriptiveEntity> GetProjectReports(int userId, int projectId)
    {
      return ReportDefinitionDAO.GetCustomReports(userId, projectId);
    }

    public List<IDescriptiveEntity> GetUniversalReports(int projectId, bool excludeIfNotAllowedForSubject)
    {
      return SubjectReportDAO.GetUniversalsReports(projectId, excludeIfNotAllowedForSubject);
    }

    #endregion

    /// <summary>
    /// Server.Execute writes the page's output into the StringWriter, and the accumulated text is
    /// returned as the body HTML.
    /// </summary>
    private static string GetEncounterReportHtml()
    {
      HttpServerUtility server = HttpContext.Current.Server;

      System.IO.StringWriter sw = new System.IO.StringWriter();
      server.Execute("~/Areas/app/WebForms/VariableGroups/DataEntryPrintFormPage.aspx", sw, true);

      return sw.GetStringBuilder().ToString();
    }

    private static DataEntryDataSetAdapter GetEncounterAdapter(int projectId, int subjectId, int encounterId,
      EncounterHolder holder)
    {
      // The subject id for this lookup is read from row 0 of the Encounter table, so that table
      // must hold at least one row.
      IDictionary<int, string> externalVariableValues = VariableManager.SelectIntervalExternalDependentVariableValues(
        encounterId, holder.IntervalId, projectId, holder.EncounterDataSet.Encounter[0].SubjectId);

      // The collection initializer adds an "IntervalExpression" entry to the adapter's existing
      // Expressions dictionary rather than replacing it.
      DataEntryDataSetAdapter dataEntryAdapter = new DataEntryDataSetAdapter(projectId, subjectId, encounterId,
        holder.DataEntryDataSet, externalVariableValues)
      {
        Expressions = {{"IntervalExpression", holder.VariableGroupSetExpression}}
      };

      return dataEntryAdapter;
    }

    private static void SetEncounterReportOptions(Subject subject, EncounterHolder holder, ProjectValue project,
      Reports.CymeVikReport report)
    {
      // A second Encounter is built from the same data set, so this method does not depend on the
      // caller's instance.
      Encounter encounter = new Encounter(holder.EncounterDataSet, false);

      // Site and interval names are passed through StringUtils.GetShortString with a limit of 20
      // to keep the header cells compact.
      string siteName = StringUtils.GetShortString(20, subject.Enrollment.ProjectSubject.SiteName);
      string intervalName = StringUtils.GetShortString(20, encounter.IntervalName);

      // Both templates double their CSS braces because string.Format treats single braces as
      // placeholders. A single brace added while editing the style block makes Format throw
      // FormatException.
      if (project.IsSubjectNameShown)
      {
        // The parts are joined with single spaces, so an empty middle initial leaves two spaces,
        // as in "Ann  Lee".
        var subjectName = subject.FirstName + " " + subject.MiddleInitial + " " + subject.LastName;
        // Two rows of six cells, which include the subject name and put the encounter date in the
        // last cell. Every text value is HTML-encoded; the date is formatted with
        // ToShortDateString.
        report.Header = string.Format(@"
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
          HttpUtility.HtmlEncode(subject.ReferenceId),
          HttpUtility.HtmlEncode(siteName),
          HttpUtility.HtmlEncode(subjectName),
          HttpUtility.HtmlEncode(intervalName),
          encounter.EncounterDate.ToShortDateString());
      }
      else
      {
        // Without names the table has two rows of four cells, and the encounter date moves to the
        // first cell of the second row.
        report.Header = string.Format(@"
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
          HttpUtility.HtmlEncode(subject.ReferenceId),
          HttpUtility.HtmlEncode(siteName),
          encounter.EncounterDate.ToShortDateString(),
          HttpUtility.HtmlEncode(intervalName));
      }

      // These margins are set after either header branch, so both layouts get 20pt top and bottom.
      report.Layout.MarginTop = "20pt";
      report.Layout.MarginBottom = "20pt";
    }
  }
}
