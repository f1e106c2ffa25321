/*
 * Edits a report definition's name, description, public flag, project and template on the report
 * update page. Save copies the inputs onto the entity only while the report is unpublished.
 * Validate first checks that every code in the template resolves to a workspace entity of an
 * allowed type. It stops before base validation if any code fails. The project choices are the
 * projects where the user may publish reports, cached under "WorkspaceProjects", the same key the
 * Update page uses.
 */
using System.Collections.Generic;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Reports;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Controls.Input;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Security;
using System;
using System.Collections;
using System.Linq;
using System.Text;

public partial class WorkspaceReports_Controls_Attributes : UpdateEntityUserControl<ReportDefinition>
{
    #region Properties

    protected ValidationSummary ValidationSummary;
    protected TextBox Name;
    protected TextArea Description;
    protected CheckBox IsPublic;
    protected EntityDrop ProjectDrop;
    protected Editor Editor;
    /// <summary>
    /// Built once per cache lifetime from the projects where the current user holds the
    /// PublishReports permission. It is then read back from the cache.
    /// </summary>
    protected IList<IEntity> Projects
    {
        get
        {
            if (!DataCache.Contains("WorkspaceProjects"))
            {
                var projects = ProjectValueCache.GetValueList(CymeVikPrincipal.Current.SecurityContext.GetProjectIds(CustomerId, UserPermission.PublishReports))
                    .Cast<IEntity>().ToList();
                DataCache.AddCachedObject("WorkspaceProjects", projects);
            }
            return DataCache.GetCachedObject<List<IEntity>>("WorkspaceProjects");
        }
    }
    /// <summary>
    /// Empty while unpublished. Otherwise it reads ProjectId.Value directly. This relies on a
    /// published report having a project; Publish_Click refuses to publish without one.
    /// </summary>
    protected string ProjectName
    {
        get
        {
            var report = Entity;
            if (report.IsPublished == false)
            {
                return string.Empty;
            }
            var projectId = report.ProjectId.Value;
            return ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId).Name;
        }
    }

	#endregion

    #region Save Methods

    /// <summary>
    /// A published report's inputs are ignored, so its stored attributes stay as they were.
    /// </summary>
    public override void Save()
    {
        var report = Entity;
        if (report.IsPublished)
        {
            return;
        }
        report.ReportDefinitionName = Name.Text;
        report.IsPublic = IsPublic.Checked;
        report.Description = Description.Text;
        report.Template = Editor.Content;
        report.ProjectId = ProjectDrop.SelectedItem.Value.ChangeType<int?>();
    }

    /// <summary>
    /// A failed template code check returns false at once, and base validation does not run.
    /// </summary>
    public override bool Validate()
    {
        if (ValidateCodesInReport() == false)
        {
            return false;
        }
        return base.Validate();
    }

    #endregion

    /// <summary>
    /// Builds the "Entity.Required" error message, passing in the localized entity name for
    /// "Report".
    /// </summary>
    protected string GetLongErrorMessage()
    {
        string reportName = ResourceContext.ResourceProvider.GetText(ResourceType.Entity, "Report");
        return ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "Entity.Required", reportName);
    }

	#region Private methods

    /// <summary>
    /// Empty templates and templates without codes pass. Otherwise each code is looked up through
    /// the report's workspace entity provider. A code fails when nothing is found or the type is
    /// not allowed. If codes A and B fail, the builder holds "A, B, ", is trimmed to "A, B", and
    /// one failed validation carrying that text is added.
    /// </summary>
    private bool ValidateCodesInReport()
    {
        var templateContent = Editor.Content;
        if (string.IsNullOrEmpty(templateContent))
        {
            return true;
        }

        var listOfCodes = ReportTemplateCodeProcessor.GetCodesUsedInTemplate(templateContent);
        if (listOfCodes.Count == 0)
        {
            return true;
        }
        var workspaceEntityProvider = Entity.WorkspaceEntityProvider;
        var invalidAliases = new StringBuilder();
        foreach (var code in listOfCodes)
        {
            var entity = workspaceEntityProvider.GetWorkspaceEntity(code, null);
            if (entity == null || IsEntityTypeValidForReport(entity.Type) == false)
            {
                invalidAliases.Append(code + ", ");
            }
        }

        if (invalidAliases.Length != 0)
        {
            // Drops the final ", " that the loop leaves after the last code.
            invalidAliases.Length = invalidAliases.Length - 2;
            Page.Validators.Add(new FailedValidation("InvalidAliasesInWorkspaceReport", invalidAliases.ToString()));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Only charts, data views, files and tables may be referenced from a report template.
    /// </summary>
    private static bool IsEntityTypeValidForReport(WorkspaceEntityType type)
    {
        return type == WorkspaceEntityType.Chart || type == WorkspaceEntityType.DataView || type == WorkspaceEntityType.File || type == WorkspaceEntityType.Table;
    }

    #endregion

}
