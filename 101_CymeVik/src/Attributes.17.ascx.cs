/*
 * Edits a report definition's name, description, public flag, template and project, and checks the
 * template before anything is saved. Validate runs the template check first: ValidateCodesInReport
 * pulls the codes used in the Editor content and resolves each one through the entity's workspace
 * entity provider. Any code that is missing or of the wrong type fails validation, and all such
 * codes are reported together as one comma-joined message. Save then copies the control values
 * back onto Entity. Projects lists the projects the user may publish reports to; it is built once
 * and then kept in DataCache under "WorkspaceProjects".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Reports;
using CymeVik.Business.Workspaces.Search;
using CymeVik.Common.Core;
using CymeVik.Common.Core.App.Security;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Controls.Input;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Search;

public partial class WorkspaceReports_Controls_Attributes : UpdateEntityUserControl<ReportDefinition>
{
    protected ValidationSummary ValidationSummary;
    protected TextBox Name;
    protected TextArea Description;
    protected CheckBox IsPublic;
    protected EntityDrop ProjectDrop;
    protected Editor Editor;    

    /// <summary>
    /// Built on first access from the projects where the user holds the PublishReports role, then
    /// served from DataCache on later reads for as long as that key is present.
    /// </summary>
    protected IList<IEntity> Projects
    {
        get
        {
            if (!DataCache.Contains("WorkspaceProjects"))
            {
                IList<ProjectRoles> list = SessionManager.AuthorizationContext.GetProjectListByRole(SystemRole.PublishReports);
                var projects = ProjectValueCache.GetValueList(list.Select(p => p.ProjectId).ToList()).Cast<IEntity>().ToList();
                DataCache.AddCachedObject("WorkspaceProjects", projects);
            }
            return DataCache.GetCachedObject<List<IEntity>>("WorkspaceProjects");
            
        }
    }

    

    public override void Save()
    {
        var entity = Entity;

        entity.ReportDefinitionName = Name.Text;
        entity.IsPublic = IsPublic.Checked;
        entity.Description = Description.Text;
        entity.Template = Editor.Content;

        // ProjectId is nullable, and the update page's publish action refuses a report whose
        // ProjectId has no value.
        entity.ProjectId = TypeConvert.ChangeType<int?>(ProjectDrop.SelectedItem.Value);
    }

    public override bool Validate()
    {
         // Short-circuits: when the template codes fail, base.Validate is not run, so this pass
         // reports only the alias error.
         if (!ValidateCodesInReport())
         {
             return false;
         }
         return base.Validate();
    }

    #region Validation

    protected string GetLongErrorMessage()
    {
        string entity = ApplicationContext.ResourceProvider.GetText(ResourceType.BUSINESS_OBJECT, "Report");
        string message = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.VALIDATION, "Entity.Required", entity);
       
        return message;
    }
    #endregion

    private bool ValidateCodesInReport()
    {
        var content = Editor.Content;
        // There is nothing to check when the template is empty or uses no codes, so both cases
        // pass.
        if(string.IsNullOrEmpty(content))
        {
            return true;
        }

        var codesUsedInTemplate = ReportTemplateCodeProcessor.GetCodesUsedInTemplate(content);

        if (codesUsedInTemplate.Count == 0)
        {
            return true;
        }

        var provider = Entity.WorkspaceEntityProvider;
        StringBuilder invalidAliases = new StringBuilder();
        // Every alias is checked rather than stopping at the first bad one, so the message names
        // them all. An alias is bad when the provider returns null or when its type is not FORM,
        // VARIABLE or VARIABLEGROUP.
        foreach (var alias in codesUsedInTemplate)
        {
            WorkspaceEntity entity = provider.GetWorkspaceEntity(alias);
            if (entity == null || !IsEntityTypeValidForReport(entity.Type))
            {
                invalidAliases.Append(alias + ", ");
            } 
        }
        if (invalidAliases.Length != 0)
        {
            // For bad aliases A and B the builder holds "A, B, " (6 characters); cutting 2 leaves
            // "A, B".
            invalidAliases.Length = invalidAliases.Length - 2; //Remove the trailing ", "
            Page.Validators.Add(new FailedValidation("InvalidAliasesInWorkspaceReport", invalidAliases.ToString()));
            return false;
        }

        return true;
    }

    private static bool IsEntityTypeValidForReport(WorkspaceEntityType type)
    {
        return type == WorkspaceEntityType.FORM ||
               type == WorkspaceEntityType.VARIABLE ||
               type == WorkspaceEntityType.VARIABLEGROUP;
    }
}
