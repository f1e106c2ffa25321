/*
 * Creates or edits a report definition, with panels for attributes, PDF options, header and
 * footer. Every panel's data method returns the same Entity, so all of them edit one object.
 * Without an EntityId, GetEntity seeds the cache with a new definition for the workspace. The
 * cache parameters add the report id and an updateOutdatedCodes flag. Publishing and unpublishing
 * both check that the user can reach the report's project. Publishing first pulls the attribute
 * inputs into the entity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Managers;
using CymeVik.Business.Pdf;
using CymeVik.Business.Projects;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;
using Workspaces = CymeVik.Web.UI.DataLoaders.WorkspaceDataLoaders;

public partial class WorkspaceReports_Update : UpdateEntityBasePage<ReportDefinition>
{
    #region Controls

    protected ToolbarImageButton PublishButton;
    protected ToolbarImageButton UnPublishButton;
    protected NavigationPanel NavigationPanel;
    protected ActivationButton AttributesButton;
    protected ActivationButton OptionsButton;
    protected ActivationButton HeaderButton;
    protected ActivationButton FooterButton;
    protected ActivatableControlPanel ActivatableControlPanel;
    protected WorkspaceReports_Controls_Attributes Attributes;
    protected CymeVik.Web.App.PdfDocument.Controls.Options Options;
    protected new CymeVik.Web.App.PdfDocument.Controls.Header Header;
    protected CymeVik.Web.App.PdfDocument.Controls.Footer Footer;

    #endregion

	#region Properties

    /// <summary>
    /// Projects where the current user may publish reports, cached under the same
    /// "WorkspaceProjects" key the Attributes control uses.
    /// </summary>
    protected IList<IEntity> Projects
    {
        get
        {
            if(!DataCache.Contains("WorkspaceProjects"))
            {
                var projects = ProjectValueCache.GetValueList(CymeVikPrincipal.Current.SecurityContext.GetProjectIds(CustomerId, UserPermission.PublishReports))
                    .Cast<IEntity>().ToList();
                DataCache.AddCachedObject("WorkspaceProjects", projects);
            }
            return DataCache.GetCachedObject<List<IEntity>>("WorkspaceProjects");
        }
    }
    /// <summary>
    /// A new report takes its workspace from the "WorkspaceId" page parameter. An existing one
    /// reads it from the loaded entity.
    /// </summary>
    protected int WorkspaceId
    {
        get
        {
            return !EntityId.HasValue ? PageParameters.Get<int>("WorkspaceId") : GetEntity().WorkspaceId;
        }
    }

    #endregion

    #region Save Button

    public override bool OnSave()
    {
        WorkspaceManager.UpdateReportDefinition(Entity);
        return true;
    }

    #endregion

	#region Data Cache

    /// <summary>
    /// Adds the report id and updateOutdatedCodes = true to the global parameters used for this
    /// page's cached data.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary globalParameters = ContextManager.Current.GetGlobalParameters();
        globalParameters.Add("reportDefinitionId", EntityId);
        globalParameters.Add("updateOutdatedCodes", true);

        return globalParameters;
	}

    /// <summary>
    /// When there is no id and nothing is cached yet, a new definition for WorkspaceId is stored
    /// under the Report key, so the following lookup returns it.
    /// </summary>
    protected override ReportDefinition GetEntity()
    {
        var function = Workspaces.Report;
        if (!EntityId.HasValue && !DataCache.Contains(function))
        {
            var report = new ReportDefinition(WorkspaceId);
            DataCache.AddCachedObject(function, report);
        }
        var entity = DataCache.GetCachedObject<int, bool, ReportDefinition>(function, true);

        return entity;
    }

    #endregion

    #region Attributes Control

    protected ReportDefinition Attributes_GetData()
    {
        return Entity;
	}

	#endregion

    #region Page Events

    #region Page led

    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Asks the browser to render in IE 8 document mode.
        IEDocumentVersion = "IE=8";
    }

    #endregion

    #region Publish/Unpublish Buttons

    /// <summary>
    /// Attributes.Save runs first so the project picked in the form is checked. Publishing is
    /// refused when no project is set or the user cannot reach it. PublishReport receives the
    /// report by ref, and the result goes back into the cache. A returned message is shown as a
    /// failed validation.
    /// </summary>
    protected void Publish_Click(object sender, EventArgs e)
    {
        Attributes.Save();
        var report = GetEntity();

        if (report.ProjectId.HasValue == false)
        {
            Page.Validators.Add(new FailedValidation("ReportWithNoProject"));
            return;
        }

        if (AllowProjectSelection == false)
        {
            Page.Validators.Add(new FailedValidation("NoAccessToReportsProject"));
            return;
        }

        ValidationMessage validationMessage;
        validationMessage = WorkspaceManager.PublishReport(CymeVikPrincipal.Current.UserId, ref report);
        DataCache.ReplaceCachedObject(Workspaces.Report, report);
        if (validationMessage != null)
        {
            Page.Validators.Add(new FailedValidation(validationMessage));
        }
        ReDataBind();
    }


    /// <summary>
    /// Needs the same project access check as publishing. It then clears the published flag and
    /// stores the report through OnSave.
    /// </summary>
    protected void UnPublish_Click(object sender, EventArgs e)
    {
        if (AllowProjectSelection == false)
        {
            Page.Validators.Add(new FailedValidation("NoAccessToReportsProject"));
            return;
        }

        var report = GetEntity();
        report.IsPublished = false;

        OnSave();
        ReDataBind();
    }


    /// <summary>
    /// true if the user is currently allowed to select a project either because 
    /// he has previously selected one that is still avaiable to him or the project field is empty and gets populated with
    /// one available to the user as soon as possible.
    /// </summary>
    private bool AllowProjectSelection
    {
        // False when the user may publish to no project at all. False when a project is set that
        // is not in Projects. Otherwise true, including when no project is set. With Projects {4,
        // 9}, ProjectId 9 gives true, 5 gives false and null gives true.
        get
        {
            if (Projects.Count == 0)
            {
                return false;
            }
            var projectIdentifier = Entity.ProjectId;
            if (projectIdentifier != null && DoesUserHaveAccessToSelectedProject(projectIdentifier.Value) == false)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// SingleOrDefault would throw if Projects held two entries with the same id.
    /// </summary>
    private bool DoesUserHaveAccessToSelectedProject(int projectId)
    {
        var projectAccessToIdenitfiedProject = Projects.Where(p => p.EntityId == projectId).SingleOrDefault();
        return (projectAccessToIdenitfiedProject != null);
    }

	#endregion

    #endregion

    #region Pdf Options Control

    /// <summary>
    /// The options, header and footer controls all get this same report definition through its PDF
    /// interfaces.
    /// </summary>
    protected IPdfOptions Options_GetData()
    {
        return Entity;
    }

    #endregion

    #region Pdf Header Control

    protected IPdfHeader Header_GetData()
    {
        return Entity;
    }

    #endregion

    #region Pdf Footer Control

    protected IPdfFooter Footer_GetData()
    {
        return Entity;
    }

    #endregion

}
