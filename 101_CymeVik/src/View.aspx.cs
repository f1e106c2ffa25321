/*
 * Report launcher page. It reads the entity and report type from page parameters and loads the
 * report definition through ReportManager. It shows only the input controls whose names the report
 * declares as parameters. On submit it builds a DOCX report URL from those inputs and tells the
 * browser to load it through a startup script. Subject reports take all their parameters from the
 * page parameters and show no inputs. The Entity and the Report are held in the page's DataCache,
 * so they are built only once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using CymeVik.Data.Xsd;
using CymeVik.Business.Application;
using CymeVik.Business.Security;
using CymeVik.Business.Data.Dao.Workflow;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Core.Extensions;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Reports;
using CymeVik.Web.UI.Scripts.Bindables.Entities;
using CymeVik.Web.UI.Scripts.Bindings;
using CymeVik.Web.UI.Scripts.Bindings.Base;
using System.Web.UI;
using CymeVik.Web.UI.Scripts.Core.Factories;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Business.Data.Dao.Reports;
using CymeVik.Business.Reports;
using CymeVik.Common.Core.Applications;
using Telerik.Web.UI;
using CymeVik.Web.UI.Core;

public partial class Reports_View : BasePage
{
	protected DatePicker FromDate;
	protected DatePicker ToDate;
	protected System.Web.UI.WebControls.DropDownList FollowUpIntervalStructureDrop;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox ReferenceIdText;
	protected System.Web.UI.WebControls.CheckBox IncludeOnlyEnrolledSubjectsCheckBox;
	protected System.Web.UI.WebControls.CheckBox IncludeNullSecondaryEncounterCheckBox;
	protected CymeVik.Web.UI.Controls.Buttons.Button SubmitButton;
	protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;

	/// <summary>
	/// For subject reports Report is null, so every Show property is false and no parameter panel
	/// is shown.
	/// </summary>
	protected bool ShowAnyParameters
	{
		get { return ShowFollowUpStructrure || ShowFromDate || ShowToDate || ShowIncludeOnlyEnrolledSubjects || ShowReferenceId || ShowIncludeNullSecondaryEncounter; }
	}

	protected bool ShowFollowUpStructrure
	{
		get { return Report != null && Report.Parameters.Any(r => r.Name == "OutputIntervalGroupId"); }
	}

	protected bool ShowToDate
	{
		get { return Report != null && Report.Parameters.Any(r => r.Name == "ToDate"); }
	}

	protected bool ShowFromDate
	{
		get { return Report != null && Report.Parameters.Any(r => r.Name == "FromDate"); }
	}

	protected bool ShowIncludeOnlyEnrolledSubjects
	{
		get { return Report != null && Report.Parameters.Any(r => r.Name == "IncludeOnlyEnrolledSubjects"); }
	}

	protected bool ShowReferenceId
	{
		get { return Report != null && Report.Parameters.Any(r => r.Name == "ReferenceId"); }
	}

	protected bool ShowIncludeNullSecondaryEncounter
	{
		get { return Report != null && Report.Parameters.Any(r => r.Name == "IncludeNullSecondaryEncounters"); }
	}

	public bool HasAllParameters
	{
		get
		{
			// The drop-down and checkbox values only count once the form has been posted back, so
			// on the first load a report using them is never run. For example, a report declaring
			// FromDate and ToDate stays incomplete until both pickers hold a date.
			if (ShowFollowUpStructrure && !IsPostBack)
				return false;

			if (ShowFromDate && FromDate.SelectedDate == null)
				return false;

			if (ShowToDate && ToDate.SelectedDate == null)
				return false;
		
			if (ShowIncludeOnlyEnrolledSubjects && !IsPostBack)
				return false;

			// The IncludeNullSecondaryEncounters checkbox is not tested here; a checkbox always
			// has a value.
			if (ShowReferenceId && string.IsNullOrEmpty(ReferenceIdText.Text))
				return false;

			return true;
		}
	}


	// Entity coming from calling page
	public IDescriptiveEntity Entity
	{
		get
		{
			// The first read builds the entity from the EntityId, Name and Description page
			// parameters, URL-decoding the text. Later reads come from the cache.
			if (!DataCache.Contains("Entity"))
			{
				var id = PageParameters.Get<int>("EntityId");
				var name = Server.UrlDecode(PageParameters.Get("Name"));
				var description = Server.UrlDecode(PageParameters.Get("Description"));
				var entity = new DescriptiveEntity(id, name, description);
				DataCache.AddCachedObject("Entity", entity);
			}

			return DataCache.GetCachedObject<DescriptiveEntity>("Entity");
		}
	}

	public ReportType ReportType
	{
		get { return PageParameters.Get<ReportType>("ReportType"); }
	}


	public Report Report
	{
		get
		{
			// Subject reports have no definition to load, so null is returned before the cache is
			// touched.
			if (ReportType == ReportType.Subject)
				return null;

			if (!DataCache.Contains("Report"))
			{
				var id = PageParameters.Get<int>("EntityId");
				var reportManager = new ReportManager();

				var reportResource = reportManager.GetReport(id);
				DataCache.AddCachedObject("Report", reportResource);
			}
			return DataCache.GetCachedObject<Report>("Report");
		}
	}

	public string ReportUrl
	{
		get
		{
			// The entity id names the report, and the output is always a DOCX document with the
			// parameters below.
			return PageLinks
				.Reports.Binary.UrlCreator(Entity.EntityId, ReportOutputType.Doc_DOCX, false, GetReportParameters())
				.Create();
		}
	}

	protected IDictionary<string,object> GetReportParameters()
	{
		if (ReportType == ReportType.Subject)
		{
			return GetSubjectReportParameters();
		}

		// An incomplete parameter set produces an empty dictionary rather than partial values.
		if (!HasAllParameters)
			return new Dictionary<string, object>();

		var dictionary = new Dictionary<string, object>();

		if (ReportType == ReportType.Project)
		{
			dictionary.Add("WorkspaceId", PageParameters.Get<int?>("WorkspaceId"));
			dictionary.Add("RoleId", PageParameters.Get<int?>("RoleId"));
		}

		dictionary.Add("ProjectId", ProjectId);
		// The project name is only added when ProjectId has a value; it is read from the project
		// cache.
		if (ProjectId != null)
		{
			var project = CymeVik.Core.Caches.ProjectValueCache.GetValue(ProjectId.Value);
			dictionary.Add("ProjectName", project.Name);
		}

		dictionary.Add("ReportType", PageParameters.Get<int>("ReportType"));
		dictionary.Add("Name", Entity.Name);
		// Every control value is added whatever parameters the report declares; a hidden control
		// contributes its default value.
		dictionary.Add("OutputIntervalGroupId", FollowUpIntervalStructureDrop.SelectedValue);
		dictionary.Add("FromDate", FromDate.SelectedDate);
		dictionary.Add("ToDate", ToDate.SelectedDate);
		dictionary.Add("IncludeOnlyEnrolledSubjects", IncludeOnlyEnrolledSubjectsCheckBox.Checked);
		dictionary.Add("IncludeNullSecondaryEncounters", IncludeNullSecondaryEncounterCheckBox.Checked);
		dictionary.Add("ReferenceId", ReferenceIdText.Text);

		return dictionary;
	}

	private IDictionary<string,object> GetSubjectReportParameters()
	{
		var dictionary = new Dictionary<string, object>();

		// Unlike Entity, Name and Description are passed here without URL-decoding.
		dictionary.Add("SubjectId", PageParameters.Get<int>("SubjectId"));
		dictionary.Add("ProjectId", PageParameters.Get<int>("ProjectId"));
		dictionary.Add("EncounterId", PageParameters.Get<int>("EncounterId"));
		dictionary.Add("ReportType", PageParameters.Get<int>("ReportType"));
		dictionary.Add("Name", PageParameters.Get("Name"));
		dictionary.Add("Description", PageParameters.Get("Description"));

		return dictionary;
	}

	public Reports_View()
	{
		// Set in the constructor so it is already in effect before any page event runs.
		ResetPageHistory = false;
	}

	protected string RequiredFieldShortMessage
	{
		get
		{
			var provider = ApplicationContext.ResourceProvider;
			// Short text used by the required-field validators in the markup.
			return provider.GetErrorMessage(ResourceType.General, "Entity.Required.Short");
		}
	}

	protected string GetRequiredFieldLongMessage(string labelResourceKey)
	{
		var provider = ApplicationContext.ResourceProvider;
		var label = provider.GetText(ResourceType.UI, labelResourceKey);
		// The resource key is resolved to its UI label and inserted into the long required-field
		// message.
		return provider.GetErrorMessage(ResourceType.General, "Entity.Required", label);
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		// Subject reports need no input, so the submit button is hidden on the first load.
		if (!IsPostBack && ReportType == ReportType.Subject)
			SubmitButton.Visible = false;

    if (!IsPostBack && ShowFollowUpStructrure)
		{
			FollowUpIntervalStructureDrop.DataValueField = "OutputIntervalGroupId";
			FollowUpIntervalStructureDrop.DataTextField = "IntervalGroupName";
			// ProjectId must have a value when the report uses an interval structure; .Value
			// throws on an empty nullable.
			FollowUpIntervalStructureDrop.DataSource = ReportDAO.GetFollowUpStatusReport_OutputIntervalGroupDataRowList(ProjectId.Value);
			FollowUpIntervalStructureDrop.DataBind();
		}
	}

	protected override IDictionary GetDataCacheParameters()
	{
		return ContextManager.Current.GetGlobalParameters();
	}

	protected void Submit_Click(object sender, EventArgs e)
	{
		if (!Page.IsValid)
			return;

		// The URL is escaped for a JavaScript string literal, so quotes in parameter values cannot
		// end the loadReport('...') argument.
		var script = string.Format("loadReport('{0}');", HttpUtility.JavaScriptStringEncode(ReportUrl));
		ScriptManager.RegisterStartupScript(this, GetType(), "loadReport", script, true);
	}
}
