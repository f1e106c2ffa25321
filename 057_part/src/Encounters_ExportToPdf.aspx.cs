/*
 * Builds a PDF of one encounter's data-entry form, picked by the EntityId request parameter.
 * Page_Load first loads the encounter and its holder, fills the holder with interval data, and
 * fetches the interval's external dependent variable values. From these it builds a
 * DataEntryDataSetAdapter and stores it in the session DataCache under
 * "VariablePanelPreviewAdapter", the same key Encounters_Update fills. It then loads the subject
 * and builds a file name. GetOptions chooses one of two HTML header templates, depending on
 * whether the project shows subject names, and both results go to
 * DataEntryPanelPdfExporter.Export.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Core.CachedData;
using CymeVik.Core.Caches;

using CymeVik.Web.UI.Core.Enums;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Variables;
using App_Code.Utils;
using CymeVik.Common.Core.Enums;
using CymeVik.Business;
using CymeVik.Web.UI.Core;
using System.Data.SqlTypes;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Module.Projects.Data;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Web.UI.Security.Interfaces;
using CymeVik.Business.Reports;

public class Encounters_ExportToPdf : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region Constants

    /// <summary>
    /// Header template for projects that show subject names. CSS braces are doubled so
    /// string.Format leaves them as literal braces. The slots are {0} reference id, {1} site, {2}
    /// subject name, {3} interval and {4} encounter date.
    /// </summary>
    private const string HeaderWithName =
@"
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
";

    /// <summary>
    /// Header template for projects that hide subject names. Its slots are {0} reference id, {1}
    /// site, {2} encounter date and {3} interval, so the date comes before the interval here,
    /// unlike the other template.
    /// </summary>
    private const string HeaderWithoutName =
@"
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
";

    #endregion

    protected System.Web.UI.HtmlControls.HtmlForm form1;

    #region Accessors
    protected new DefaultProfile Profile { get { return (DefaultProfile)Context.Profile; } }
    protected new ASP.global_asax ApplicationInstance { get { return (ASP.global_asax)Context.ApplicationInstance; } }
    /// <summary>
    /// Reads the DataCache through the current context's session manager, so entries stored here
    /// are shared with the other pages that use the same keys.
    /// </summary>
    public DataCache DataCache { get { return this.SessionManager.DataCache; } }
    protected SessionManager SessionManager { get { return ContextManager.Current.SessionManager; } }
    #endregion

    #region Page load and accessors

    #region private methods

    /// <summary>
    /// Sets the header of the pdf document
    /// </summary>
    /// <param name="subject"></param>
    /// <param name="encounter"></param>
    private static ReportDocumentOptions GetOptions(Subject subject, Encounter encounter)
    {
        // Sets both margins to 20 and turns on the header and footer before the header text is
        // chosen.
        var options = new ReportDocumentOptions();
        options.TopMargin = 20;
        options.BottomMargin = 20;
        options.ShowHeader = true;
        options.ShowFooter = true;

        // The cached project is used only to decide which header template applies.
        var project = ProjectCache.GetValue(encounter.ProjectId.Value);
        // Site and interval names go through GetShortString with a length of 20 before they are
        // placed into the header.
        var siteName = StringUtils.GetShortString(20, subject.Enrollment.ProjectSubject.SiteName);
        var intervalName = StringUtils.GetShortString(20, encounter.IntervalName);
        string subjectName;

        if (project.IsSubjectNameShown)
        {
            // Joins the parts with single spaces. An empty middle initial therefore leaves a
            // double space, as in "Ann  Lee".
            subjectName = subject.FirstName + " " + subject.MiddleInitial + " " + subject.LastName;            
            options.HeaderText = string.Format(HeaderWithName, subject.ReferenceId, siteName, subjectName, intervalName, encounter.EncounterDate.ToShortDateString());
        }
        else
        {
            // The argument order matches HeaderWithoutName, where the date is slot {2} and the
            // interval is slot {3}.
            options.HeaderText = string.Format(HeaderWithoutName, subject.ReferenceId, siteName, encounter.EncounterDate.ToShortDateString(), intervalName);
        }

        options.FooterText = "Page &p; of &P;";
      
        return options;
    }
    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        // Setup codebehind

        var parameters = ContextManager.Current.RequestParameters;
        int customerId = SessionManager.AuthorizationContext.CustomerId;
        int userId = SessionManager.AuthorizationContext.UserId;
        // EntityId is the encounter id that is passed to SelectDataForUpdate.
        int entityId = parameters.Get<int>("EntityId");

        // data access stuff -- copied from Encounter_Update.aspx.cs
        EncounterHolder encounterHolder = EncounterDataEntryManager.SelectDataForUpdate(customerId, entityId, false);
        Encounter encounter = new Encounter(userId, encounterHolder.EncounterDataSet, false);

        // populate the interval date data etc
        IntervalManager.PopulateEncounterHolderWithIntervalData(customerId, encounter.ProjectId.Value, encounter.SubjectId.Value, encounter.IntervalId.Value, encounterHolder);

        // External dependent variable values are fetched for this encounter, interval, project and
        // subject, and are handed to the adapter.
        var externalVariableValues = VariableManager.SelectIntervalExternalDependentVariableValues(
            encounterHolder.EncounterId
            , encounter.IntervalId.Value
            , encounter.ProjectId.Value
            , encounter.SubjectId.Value);

        var itemProvider = new DataEntryDataSetAdapter(userId, encounter.ProjectId.Value, encounter.SubjectId.Value, new int?(encounter.EncounterId.Value), ((DataEntryEntity)encounterHolder).DataEntryDataSet, externalVariableValues);

        // Removes any adapter stored earlier under this key, so the one built for this encounter
        // replaces it.
        if (DataCache.Contains("VariablePanelPreviewAdapter"))
        {
            DataCache.Remove("VariablePanelPreviewAdapter");
        }
        DataCache.AddCachedObject("VariablePanelPreviewAdapter", itemProvider);

        ProjectValue project = this.SessionManager.AuthorizationContext.GetProject(encounter.ProjectId.Value);
        // The project comes from the authorization context and is passed to the subject lookup
        // together with the subject id.
        Subject subject = SubjectManager.SelectData(-1, project, encounter.SubjectId.Value, false);

        // For example, reference id "R-12" and interval "Week 4" give "R-12-Week 4.pdf", which the
        // next line turns into "R-12-Week_4.pdf".
        string filename = string.Format("{0}-{1}.pdf", subject.ReferenceId, encounterHolder.IntervalName);
        filename = filename.Replace(" ", "_");     

        // Write to pdf document
        DataEntryPanelPdfExporter.Export(filename, GetOptions(subject, encounter));
    }

    #endregion
}
