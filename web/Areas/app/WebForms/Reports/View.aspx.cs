/*
 * Report viewer page: it shows only the input fields whose names the loaded report declares as
 * parameters. Once every shown input has a value, it builds a PDF link carrying them. Submit
 * injects a client call to loadReport with that link. Subject reports skip the report lookup and
 * parameter form: their values come straight from the query string, and the submit button is
 * hidden. The descriptive entity and the report are built once per page data cache under the keys
 * "Entity" and "Report".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Telerik.Web.UI;
using CymeVik.Business.Data.Dao.Reports;
using CymeVik.Business.Reports;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Reports;

public class Reports_View : BasePage
{
    #region Controls

    protected CymeVik.Web.UI.Controls.Input.Generic.DatePicker FromDate;
    protected CymeVik.Web.UI.Controls.Input.Generic.DatePicker ToDate;
    protected System.Web.UI.WebControls.DropDownList FollowUpIntervalStructureDrop;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox ReferenceIdText;
    protected System.Web.UI.WebControls.CheckBox IncludeOnlyEnrolledSubjectsCheckBox;
    protected System.Web.UI.WebControls.CheckBox IncludeNullSecondaryEncounterCheckBox;
    protected CymeVik.Web.UI.Controls.Buttons.Button SubmitButton;
    protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;

    #endregion

    #region Properties

    /// <summary>
    /// False for subject reports, because Report is null and every Show flag below returns false in
    /// that case.
    /// </summary>
    protected bool ShowAnyParameters
    {
        get
        {
            return ShowFollowUpStructrure
                   || ShowFromDate
                   || ShowToDate
                   || ShowIncludeOnlyEnrolledSubjects
                   || ShowReferenceId
                   || ShowIncludeNullSecondaryEncounter;
        }
    }

    /// <summary>
    /// Each Show property checks by exact, case-sensitive name whether the report declares that
    /// parameter.
    /// </summary>
    protected bool ShowFollowUpStructrure
    {
        get
        {
            if (Report != null)
            {
                return Report.Parameters.Any(r => r.Name == "OutputIntervalGroupId");
            }
            return false;
        }
    }

    protected bool ShowToDate
    {
        get
        {
            if(Report != null)
            {
                return Report.Parameters.Any(r => r.Name == "ToDate");
            }
            return false;
        }
    }

    protected bool ShowFromDate
    {
        get
        {
            if (Report != null)
            {
                return Report.Parameters.Any(r => r.Name == "FromDate");
            }
            return false;
        }
    }

    protected bool ShowIncludeOnlyEnrolledSubjects
    {
        get
        {
            if(Report != null)
            {
                return Report.Parameters.Any(r => r.Name == "IncludeOnlyEnrolledSubjects");
            }
            return false;
        }
    }

    protected bool ShowReferenceId
    {
        get
        {
            if (Report != null)
            {
                return Report.Parameters.Any(r => r.Name == "ReferenceId");
            }
            return false;
        }
    }
 
    protected bool ShowIncludeNullSecondaryEncounter
    {
        get
        {
            if(Report != null)
            {
                return Report.Parameters.Any(r => r.Name == "IncludeNullSecondaryEncounters");
            }
            return false;
        }
    }

    /// <summary>
    /// A report with no declared parameters passes straight through. Dropdown and checkbox inputs
    /// count as supplied only after a postback, because on the first request the user has not
    /// chosen anything yet. Dates need a value and the reference id must be non-empty.
    /// IncludeNullSecondaryEncounters is not checked here.
    /// </summary>
    public bool HasAllParameters
    {
        get
        {
            if(ShowFollowUpStructrure)
            {
                if(!IsPostBack)
                {
                    return false;
                }
            }
            if (ShowFromDate)
            {
                if (!FromDate.SelectedDate.HasValue)
                {
                    return false;
                }
            }
            if (ShowToDate)
            {
                if (!ToDate.SelectedDate.HasValue)
                {
                    return false;
                }
            }
            if(ShowIncludeOnlyEnrolledSubjects)
            {
                if(!IsPostBack)
                {
                    return false;
                }
            }
            if(ShowReferenceId)
            {
                if(String.IsNullOrEmpty(ReferenceIdText.Text))
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// The entity id, name and description come from the query string; name and description are
    /// URL-decoded. The object is built once and then served from the data cache.
    /// </summary>
    public IDescriptiveEntity Entity
    {
        get
        {
            if (!DataCache.Contains("Entity"))
            {
                var entityId = PageParameters.Get<int>("EntityId");
                var name = Server.UrlDecode(PageParameters.Get("Name"));
                var description = Server.UrlDecode(PageParameters.Get("Description"));
                var entity = new DescriptiveEntity(entityId, name, description);
                DataCache.AddCachedObject("Entity", entity);
            }
            return DataCache.GetCachedObject<DescriptiveEntity>("Entity");
        }
    }

    public ReportType ReportType
    {
        get { return PageParameters.Get<ReportType>("ReportType"); }
    }

    /// <summary>
    /// Returns null for subject reports. For other types it loads the report whose id is the
    /// EntityId page parameter and caches it under "Report".
    /// </summary>
    public Report Report
    {
        get
        {
            if(ReportType == ReportType.SubjectReport)
            {
                return null;
            }
            // Load the report
            if (!DataCache.Contains("Report"))
            {
                var reportId = PageParameters.Get<int>("EntityId");
                var report = new ReportManager().GetReport(reportId);
                
                DataCache.AddCachedObject("Report", report);
            }
            return DataCache.GetCachedObject<Report>("Report");
        }
    }

    /// <summary>
    /// A PDF link for the entity id plus whatever GetReportParameters returns at the time it is
    /// read. Incomplete input therefore gives a link with no parameters.
    /// </summary>
    public string ReportUrl
    {
        get { return PageLinks.Reports.Binary.UrlCreator(Entity.EntityId, ReportOutputType.PDF, false, GetReportParameters()).Create(); }
    }


    #endregion
    #region Private methods

    /// <summary>
    /// Subject reports bypass the completeness check. For other reports an empty dictionary is
    /// returned until HasAllParameters is true. Once it is, every control's value is added, even
    /// for parameters the report does not declare. For example, a report declaring only FromDate
    /// still gets an empty ReferenceId and false checkbox values.
    /// </summary>
    protected IDictionary<string, object> GetReportParameters()
    {

        if(ReportType == ReportType.SubjectReport)
        {
            return GetSubjectReportParameters();
        }

        if(!HasAllParameters)
        {
            return new Dictionary<string, object>();
        }
        var parameters = new Dictionary<string, object>();
        if(ReportType == ReportType.Workspace)
        {
            // Only workspace reports are scoped by workspace and role, and either value may be null.
            parameters.Add("WorkspaceId", PageParameters.Get<int?>("WorkspaceId"));
            parameters.Add("RoleId", PageParameters.Get<int?>("RoleId"));
        }
        // ProjectId is added even when null; ProjectName is added only when a project id is
        // present.
        parameters.Add("ProjectId", ProjectId);
        if (ProjectId.HasValue)
        {
            ProjectValue projectValue = ProjectValueCache.GetValue(ProjectId.Value);
            parameters.Add("ProjectName", projectValue.Name);
        }

        parameters.Add("ReportType", PageParameters.Get<int>("ReportType"));
        parameters.Add("Name", Entity.Name);
        parameters.Add("OutputIntervalGroupId", FollowUpIntervalStructureDrop.SelectedValue);
        parameters.Add("FromDate", FromDate.SelectedDate);
        parameters.Add("ToDate", ToDate.SelectedDate);
        parameters.Add("IncludeOnlyEnrolledSubjects", IncludeOnlyEnrolledSubjectsCheckBox.Checked);
        parameters.Add("IncludeNullSecondaryEncounters", IncludeNullSecondaryEncounterCheckBox.Checked);
        parameters.Add("ReferenceId", ReferenceIdText.Text);
        

        return parameters;
    }

    /// <summary>
    /// Every value here is copied unchanged from the query string. The numeric keys go through
    /// PageParameters.Get&lt;int&gt;.
    /// </summary>
    private IDictionary<string, object> GetSubjectReportParameters()
    {
        var parameters = new Dictionary<string, object>();

        parameters.Add("SubjectId", PageParameters.Get<int>("SubjectId"));
        parameters.Add("ProjectId", PageParameters.Get<int>("ProjectId"));
        parameters.Add("EncounterId", PageParameters.Get<int>("EncounterId"));
        parameters.Add("ReportType", PageParameters.Get<int>("ReportType"));
        parameters.Add("Name", PageParameters.Get("Name"));
        parameters.Add("Description", PageParameters.Get("Description"));

        return parameters;
    }

    public Reports_View()
    {
        ResetPageHistory = false;
    }

    /// <summary>
    /// Localized short "required" text from the label resources.
    /// </summary>
    protected string RequiredFieldShortMessage
    {
        get { return ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.Label, "Entity.Required.Short"); }
    }

    /// <summary>
    /// Looks up the label text for the given key, then passes it as an argument to the
    /// "Entity.Required" error message.
    /// </summary>
    protected string GetRequiredFieldLongMessage(string labelResourceKey)
    {
        IResourceProvider resourceProvider = ResourceContext.ResourceProvider;
        string label = resourceProvider.GetText(ResourceType.Label, labelResourceKey);

        return resourceProvider.GetErrorMessage(ResourceType.Label, "Entity.Required", label);
    }

    #endregion

    #region Events

    /// <summary>
    /// Runs only on the first request. The follow-up dropdown uses ProjectId.Value, so it needs a
    /// project in context whenever the report declares OutputIntervalGroupId.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (ReportType == ReportType.SubjectReport)
            {
                SubmitButton.Visible = false;
            }
            if (ShowFollowUpStructrure)
            {
                FollowUpIntervalStructureDrop.DataValueField = "OutputIntervalGroupId";
                FollowUpIntervalStructureDrop.DataTextField = "IntervalGroupName";
                FollowUpIntervalStructureDrop.DataSource = ReportDAO.GetFollowUpStatusReport_OutputIntervalGroupDataRowList(ProjectId.Value);
                FollowUpIntervalStructureDrop.DataBind();
            }    
        }
        
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    protected void Submit_Click(object sender, EventArgs e)
    {
        if(!Page.IsValid)
        {
            return;
        }
        // Builds a call such as loadReport('<link>') from ReportUrl. The registered script key is
        // "loadReport", and the true argument asks ScriptManager to add the script tags.
        var refreshReport = string.Format("loadReport('{0}');", ReportUrl);

        System.Web.UI.ScriptManager.RegisterStartupScript(this, GetType(), "loadReport", refreshReport, true);
    }

    #endregion
}
