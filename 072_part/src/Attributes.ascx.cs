/*
 * A user control that edits a report definition. Save copies the name, public flag, description,
 * editor HTML and selected project id onto the entity. Validate first checks every code alias in
 * the template against the entity's workspace entity provider, and only then runs base validation.
 * Projects caches the list of projects where the current user holds the publish-reports role.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI;
using CymeVik.Business.BankNS.Filters;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Reports;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Language;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.Text;
using CymeVik.Web.UI.Controls.Input;
using CymeVik.Web.UI.Controls.Input.Design;
using CymeVik.Web.UI.Controls.Navigation;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Pages;
using CymeVik.Web.UI.Utilities;
using Telerik.Web.UI;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Core.Caches;

public class WorkspaceReports_Controls_Attributes : UpdateEntityUserControl<ReportDefinition>
{
    protected ValidationSummary ValidationSummary;
    protected TextBox Name;
    protected TextArea Description;
    protected CheckBox IsPublic;
    protected EntityDrop ProjectDrop;
    protected Editor Editor;

    protected IList<IEntity> Projects
    {
        get
        {
            // The project list is built only when the cache lacks the key, then read back from the
            // cache under that key, so later calls skip the role lookup. The values are cast to
            // IEntity so the list serves as a generic entity list.
            if (!DataCache.Contains("WorkspaceProjects"))
            {
                var projects = SessionManager.AuthorizationContext.GetProjectListByRole(UserRoleEnum.PUBLISH_REPORTS);
                var projectValues = ProjectCache.GetValueList(projects);
                var projList = projectValues.Cast<IEntity>().ToList();
                DataCache.AddCachedObject("WorkspaceProjects", projList);
            }
            return DataCache.GetCachedObject<List<IEntity>>("WorkspaceProjects");
        }
    }



    public override void Save()
    {
        var reportDefinition = this.Entity;

        reportDefinition.ReportDefinitionName = Name.Text;
        reportDefinition.IsPublic = IsPublic.Checked;
        reportDefinition.Description = Description.Text;
        reportDefinition.Template = Editor.Html;
        // The selected item's value is converted to int? before it is assigned, so ProjectId
        // accepts a nullable result.
        reportDefinition.ProjectId = TypeConvert.ChangeType<int?>(ProjectDrop.SelectedItem.Value);
    }

    public override bool Validate()
    {
        // The template alias check runs first. When it fails, base validation is not reached.
        if (!ValidateCodesInReport())
        {
            return false;
        }

        return base.Validate();
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Runtime-invoked")]
    protected string GetLongErrorMessage()
    {
        string friendlyName = ApplicationContext.ResourceProvider.GetText(ResourceType.Internal, "Report");
        return ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.Messages, "Entity.Required", friendlyName);
    }
    private bool ValidateCodesInReport()
    {
        string template = Editor.Html;
        // A null or empty template holds no codes, so it passes.
        if (string.IsNullOrEmpty(template))
        {
            return true;
        }

        List<string> codesUsedInReport = ReportTemplateCodeProcessor.GetCodesUsedInTemplate(template);
        if (codesUsedInReport.Count == 0)
        {
            return true;
        }

        WorkspaceEntityProvider provider = Entity.WorkspaceEntityProvider;
        StringBuilder invalidAliases = new StringBuilder();

        foreach (string alias in codesUsedInReport)
        {
            WorkspaceEntity e = provider.GetWorkspaceEntity(alias);
            // An alias fails when the provider returns no entity for it or returns one whose type
            // is not allowed in reports.
            if (e == null || !IsEntityTypeValidForReport(e.Type))
            {
                // Each failing alias is appended with a separator. For example, failing aliases A
                // and B build "A, B, ".
                invalidAliases.Append(alias + ", ");
            }
        }

        if (invalidAliases.Length != 0)
        {
            // This trims the trailing ", " left by the last append, so "A, B, " becomes "A, B".
            invalidAliases.Length -= 2;
            // The joined alias list is attached to a failed validation added to the page's
            // validators.
            Page.Validators.Add(new FailedValidation("InvalidAliasesInWorkspaceReport", invalidAliases.ToString()));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Only report fields and the two footer types count as valid.
    /// </summary>
    private static bool IsEntityTypeValidForReport(WorkspaceEntityType type)
    {
        return type == WorkspaceEntityType.ReportField
               || type == WorkspaceEntityType.FooterClasfication
               || type == WorkspaceEntityType.FooterGrading;
    }
}
