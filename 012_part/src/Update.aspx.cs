/*
 * Edits a workspace report definition and lets the user publish or unpublish it. The report comes
 * from the page data cache: it is loaded through the workspace report loader, or, for a new report
 * with no entity id, created once and stored under that loader's key. Publish and unpublish first
 * check the report's project against the projects where the user holds the publish-reports role.
 * That list is also cached. Both handlers then write through the workspace manager and rebind the
 * page.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.SessionState;
using System.Web.UI;
using CymeVik.Business;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Common.Core.Validation;
using CymeVik.Core;
using CymeVik.Core.Value;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
#endregion

public class WorkspaceReports_Update : UpdateEntityBasePage<ReportDefinition>, IRequiresSessionState
{
  #region Fields

  protected ToolbarImageButton PublishButton;
  protected ToolbarImageButton UnPublishButton;
  protected WorkspaceReports_Controls_Attributes Attributes;

  #endregion

  #region Base Class Properties

  protected new System.Web.Profile.DefaultProfile Profile
  {
    get { return (System.Web.Profile.DefaultProfile) Context.Profile; }
  }

  protected new ASP.global_asax ApplicationInstance
  {
    get { return (ASP.global_asax) Context.ApplicationInstance; }
  }

  #endregion

  #region View State Properties

  #endregion

  #region Page Properties

  /// <summary>
  /// The list is built on first access from the user's projects with the publish-reports role and
  /// cached under "WorkspaceProjects", so later reads reuse it.
  /// </summary>
  protected IList<IEntity> Projects
  {
    get
    {
      if (!DataCache.Contains("WorkspaceProjects"))
      {
        var projects = SessionManager.AuthorizationContext.GetProjectListByRole(UserRoleEnum.PUBLISH_REPORTS);
        var data = Caches.ProjectCache.GetValueList(projects);

        var temp = data.Cast<IEntity>().ToList();
        DataCache.AddCachedObject("WorkspaceProjects", temp);
      }
      return DataCache.GetCachedObject<List<IEntity>>("WorkspaceProjects");
    }
  }

  /// <summary>
  /// A new report has no entity id yet, so its workspace comes from the page parameter; otherwise
  /// the loaded report supplies it.
  /// </summary>
  protected int WorkspaceId
  {
    get
    {
      if (!EntityId.HasValue) return PageParameters.Get<int>("WorkspaceId");
      return GetEntity().WorkspaceId;
    }
  }

  #endregion

  #region Page Event Handlers

  public override bool OnSave()
  {
    Attributes.Save();
    Managers.WorkspaceManager.UpdateReportDefinition(Entity);

    return true;
  }

  /// <summary>
  /// Supplies the report id, which is null for a new report, and the outdated-codes flag on top of
  /// the global parameters.
  /// </summary>
  protected override IDictionary GetDataCacheParameters()
  {
    var ret = ContextManager.Current.GetGlobalParameters();
    ret.Add("reportDefinitionId", EntityId);
    ret.Add("updateOutdatedCodes", true);
    return ret;
  }

  protected override ReportDefinition GetEntity()
  {
    Function<int, bool, ReportDefinition> function = DataLoaders.WorkspaceDataLoaders.Report;
    ReportDefinition entity;
    // Only the first call for a new report creates it, so repeated calls return the same cached
    // object rather than a fresh empty one.
    if (!EntityId.HasValue && !DataCache.Contains(function))
    {
          entity = new ReportDefinition(WorkspaceId);
          DataCache.AddCachedObject(
            function,
            entity);
    }

      return DataCache.GetCachedObject(function, true);
  }

  #endregion

  #region Control Event Handlers

  protected ReportDefinition Attributes_GetData()
  {
    return Entity;
  }

  protected void Publish_Click(object sender, EventArgs e)
  {
    // Attribute edits are saved before the checks so that the project id tested below reflects the
    // form.
    Attributes.Save();

    var report = GetEntity();

    if(!report.ProjectId.HasValue)
    {
      Page.Validators.Add(new FailedValidation("ReportWithNoProject"));
      return;
    }

    if(!AllowProjectSelection)
    {
      Page.Validators.Add(new FailedValidation("NoAccessToReportsProject"));
      return;
    }

      // PublishReport can hand back a different report through the ref argument, so the cached
      // copy is replaced before rebinding.
      var message = Managers.WorkspaceManager.PublishReport(
        SessionManager.AuthorizationContext.UserId,
        ref report);
      DataCache.ReplaceCachedObject(
        DataLoaders.WorkspaceDataLoaders.Report,
        report);

      if (message != null)
      {
        Page.Validators.Add(new FailedValidation(message));
      }

      ReDataBind();
  }

  protected void UnPublish_Click(object sender, EventArgs e)
  {
    if(!AllowProjectSelection)
    {
      Page.Validators.Add(new FailedValidation("NoAccessToReportsProject"));
      return;
    }
    // Unpublishing goes through OnSave, which also saves the attribute control before updating the
    // report.
    GetEntity().IsPublished = false;
    OnSave();
    ReDataBind();
  }
    #endregion

    #region Helpers
    /// <summary>
    /// A report with no project passes whenever the user has at least one publishable project; if a
    /// project is set, it must be in that list. With projects 3 and 7 cached, project 7 passes and
    /// project 5 fails.
    /// </summary>
    private bool AllowProjectSelection
    {
      get
      {
        if (Projects.Count == 0) return false;
        int? projectId = Entity.ProjectId;
        if (projectId != null)
        {
          if (!DoesUserHaveAccessToSelectedProject((int)projectId)) return false;
        }
        return true;
      }
    }

    private bool DoesUserHaveAccessToSelectedProject(int projectId)
    {
      // SingleOrDefault throws if the list holds two entries with the same id.
      var proj = Projects.Where(p => p.EntityId == projectId).SingleOrDefault();
      return (null != proj);
    }
    #endregion
}
