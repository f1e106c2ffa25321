/*
 * Edits a single report definition through attribute, option, header and footer panels, and
 * publishes or unpublishes it. Every panel's GetData returns the same Entity, which GetEntity
 * reads from DataCache; for a new report, a blank ReportDefinition for the workspace is put into
 * the cache first. Publishing saves the attribute panel onto that object and checks that it has a
 * project the user may publish to. It then calls WorkspaceManager and replaces the cached report
 * with the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.Managers;
using CymeVik.Business.Pdf;
using CymeVik.Business.Workspaces;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Caches;
using CymeVik.Core.Mapper;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.App_Code.Controls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.App.PdfDocument.Controls;

public partial class WorkspaceReports_Update : UpdateEntityBasePage<ReportDefinition>
{
    protected ToolbarImageButton PublishButton;
    protected ToolbarImageButton UnPublishButton;
    protected NavigationPanel NavigationPanel;
    protected ActivationButton AttributesButton;
    protected ActivationButton OptionsButton;
    protected ActivationButton HeaderButton;
    protected ActivationButton FooterButton;
    protected ActivatableControlPanel ActivatableControlPanel;

    protected WorkspaceReports_Controls_Attributes Attributes;
    protected Options Options;
    protected Header Header;
    protected Footer Footer;
        
    /// <summary>
    /// Works the same way as in the attributes control: the projects where the user holds
    /// PublishReports are cached under "WorkspaceProjects". Here, though, the role list itself is
    /// passed to GetValueList.
    /// </summary>
    protected IList<IEntity> Projects
    {
        get
        {
            if (!DataCache.Contains("WorkspaceProjects"))
            {
                IList<ProjectRoles> list = SessionManager.AuthorizationContext.GetProjectListByRole(SystemRole.PublishReports);
                var projects = ProjectValueCache.GetValueList(list).Cast<IEntity>().ToList();
                DataCache.AddCachedObject("WorkspaceProjects", projects);
            }
            return DataCache.GetCachedObject<List<IEntity>>("WorkspaceProjects");
        }
    }

    /// <summary>
    /// A new report has no EntityId, so the workspace comes from the page parameter; otherwise it
    /// is read from the loaded report.
    /// </summary>
    protected int WorkspaceId
    {
        get
        {
            if (!EntityId.HasValue)
            {
                return PageParameters.Get<int>("WorkspaceId");
            }
            return GetEntity().WorkspaceId;         
        }
    }

    public override bool OnSave()
    {
        WorkspaceManager.UpdateReportDefinition(Entity);
        return true;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters.Add("reportDefinitionId", EntityId);
        // These extra parameters go to the data loaders; reportDefinitionId is null for a new
        // report.
        parameters.Add("updateOutdatedCodes", true);
        return parameters;
    }

    protected override ReportDefinition GetEntity()
    {
        Function<int, bool, ReportDefinition> dataLoader = WorkspaceDataLoaders.Report;

        // Seeding the cache for a new report means the loader is never asked for a report with no
        // id; later calls find the cached object and return it.
        if (!EntityId.HasValue && !DataCache.Contains(dataLoader))
        {
            ReportDefinition reportDefinition = new ReportDefinition(WorkspaceId);

            DataCache.AddCachedObject(dataLoader, reportDefinition);
        }

        return DataCache.GetCachedObject<int, bool, ReportDefinition>(dataLoader, true);
    }

    protected ReportDefinition Attributes_GetData()
    {
        return Entity;
    }


    /// <summary>
    /// Order matters here: Attributes.Save copies the form onto the cached report before the checks
    /// run, so the checks see the chosen project. Each failed check adds a validation and returns
    /// without publishing. PublishReport may return a different object through ref, so the cache is
    /// replaced before any message is shown and the page rebinds.
    /// </summary>
    protected void Publish_Click(object sender, EventArgs e)
    {
        //Get the Report Name, Description, and project
        Attributes.Save();
        ReportDefinition entity = GetEntity();

        //If the report is being published for the first time and it has no project
        //add a validation Error to say that they must set the project for the report.
        if (!entity.ProjectId.HasValue)
        {
            Page.Validators.Add(new FailedValidation("ReportWithNoProject"));
            return;
        }

        //If this user does not have access to the project for this report inform them that they need to update the project.
        if (!AllowProjectSelection)
        {
            Page.Validators.Add(new FailedValidation("NoAccessToReportsProject"));
            return;
        }

        ValidationMessage message = WorkspaceManager.PublishReport(SessionManager.AuthorizationContext.UserId, ref entity);
        DataCache.ReplaceCachedObject(WorkspaceDataLoaders.Report, entity);
        if (message != null)
        {
            Page.Validators.Add(new FailedValidation(message));
        }

        ReDataBind();

    }

    protected void UnPublish_Click(object sender, EventArgs e)
    {
        if (!AllowProjectSelection)
        {
            Page.Validators.Add(new FailedValidation("NoAccessToReportsProject"));
            return;
        }
        // Runs the same access check as publishing, then clears the flag on the cached report and
        // writes it straight through OnSave without validating the form.
        GetEntity().IsPublished = false;
        OnSave();
        ReDataBind();
    }

    /// <summary>
    /// False when the user can publish to no project at all, or when a project is set but is not in
    /// the user's list; a report with no project yet passes. Example: with projects {3, 7}, a
    /// ProjectId of 5 gives false, while a null ProjectId gives true.
    /// </summary>
    private bool AllowProjectSelection
    {
        get
        {
            //There are no projects to which to assign a report so deny the selection
            if (Projects.Count == 0)
            {
                return false;
            }

            int? projectId = Entity.ProjectId;

            //The project has been selected so validate whether this user has access
            if (projectId.HasValue && !DoesUserHaveAccessToSelectedProject(projectId.Value))
            {
                return false;
            }

            return true;
        }
    }

    private bool DoesUserHaveAccessToSelectedProject(int projectId)
    {
        // SingleOrDefault throws if the list holds two entries with this id.
        IEntity project =  Projects.Where(p => p.EntityId == projectId).SingleOrDefault();
        return project != null;
    }

    protected IPdfOptions Options_GetData()
    {
        return Entity;
    }

    protected IPdfHeader Header_GetData()
    {
        return Entity;
    }

    protected IPdfFooter Footer_GetData()
    {
        return Entity;
    }
}
