/*
 * Imports a variable group into the current project, either from an uploaded file or by copying a
 * group from a project picked in drop-downs. A radio list chooses the mode, and its value "0"
 * means file. DataBind fills the project list once, from a cached list of projects available for
 * copying, and loads the copyable groups of the first project. Picking another project reloads
 * those groups inside an update panel. Import reads the whole upload as text for a set importer or
 * a single-group importer, or calls the manager to copy with a suffix from resources.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Web.UI.WebControls;

using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Caches;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class VariableGroups_Controls_Import : BaseUserControl
{
    protected RadioButtonList ImportType;
    protected FileUpload ImportFileUpload;
    protected DropDownList ProjectDrop;
    protected DropDownList VariableGroupDrop;
    protected System.Web.UI.HtmlControls.HtmlTableCell ExistingVariableGroupCell;
    protected System.Web.UI.HtmlControls.HtmlTableRow ExistingVariableGroupRow;
    protected System.Web.UI.UpdatePanel UpdatePanel;

    public ProjectDataSet.ProjectDataTable Projects
    {
        get
        {
            // Puts the current project id into the cache parameters ahead of the lookup, for the
            // loader to use.
            DataCache.Parameters["currentProjectId"] = ProjectId;
            return DataCache.GetCachedObject<int, int?, ProjectDataSet.ProjectDataTable>(ProjectDataLoaders.AllProjectsForCopy);
        }
    }

    public VariableGroupCategory VariableGroupCategory
    {
        // This must be set before it is read, because unboxing an empty view-state entry throws.
        get { return (VariableGroupCategory)ViewState["VariableGroupCategory"]; }
        set { ViewState["VariableGroupCategory"] = value; }
    }

    private void Page_Load(object sender, System.EventArgs e)
    {
        if (IsPostBack == false)
        {
            // On first load both copy drop-downs start disabled. ImportType_SelectedIndexChanged
            // enables them once the copy option is picked.
            ProjectDrop.Enabled = false;
            VariableGroupDrop.Enabled = false;
        }
    }

    public override void DataBind()
    {
        // Binds only once: after the first bind the project drop-down has items, so later calls
        // keep the user's choices. With no projects to copy from, the copy option and its cell are
        // not switched on here.
        if (ProjectDrop.Items.Count == 0 && Projects.Count > 0)
        {
            ExistingVariableGroupCell.Visible = true;
            // Item 1 is the copy option and item 0 is the file upload, matching the "0" check in
            // Import.
            ImportType.Items[1].Enabled = true;

            base.DataBind();

            int projectId = TypeConvert.ChangeType<int>(Projects[0].ProjectId);
            // This is true when there is no current project or the first listed project is a
            // different one. For example, current project 5 and first project 5 gives false.
            bool isProjectIdAdifferentThenTheCurrentProjectId = ProjectId == null || ProjectId != projectId;

            VariableGroupDrop.DataSource = VariableGroupManager.SelectCanBeCopiedToOtherProjectsVariableGroups(projectId, isProjectIdAdifferentThenTheCurrentProjectId);
            VariableGroupDrop.DataBind();
        }
    }

    public bool Import()
    {
        if (ImportType.SelectedValue == "0")
        {
            try
            {
                // The finally block removes the stored upload from the session whether the import
                // returns or throws.
                return ImportFile();
            }
            finally
            {
                SessionManager.FileUploadCollection.Remove("ImportFileUpload");
            }
        }
        else
        {
            Identity variableGroupId = TypeConvert.ChangeType<Identity>(VariableGroupDrop.SelectedValue);
            // The copy path requires a current project, so ProjectId must have a value here.
            var projectValue = ProjectCache.GetValue(ProjectId.Value);
            string copySuffix = ApplicationContext.ResourceProvider.GetText(ResourceType.Message, "CopySuffix");

            VariableGroupManager.CopyVariableGroup(UserId, CustomerId, projectValue, variableGroupId, VariableGroupCategory, copySuffix);

            return true;
        }
    }

    protected void ProjectDrop_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        int projectId = TypeConvert.ChangeType<int>(ProjectDrop.SelectedValue);

        UpdatePanel.Update();

        // If we are in project X and the user selects the variable group from project X, we show the variables from
        // all other studies and all sites except for site X
        bool isProjectIdAdifferentThenTheCurrentProjectId = ProjectId == null || ProjectId != projectId;
        VariableGroupDrop.DataSource = VariableGroupManager.SelectCanBeCopiedToOtherProjectsVariableGroups(projectId, isProjectIdAdifferentThenTheCurrentProjectId);
        VariableGroupDrop.DataBind();
    }

    private bool ImportFile()
    {
        // Returns false when no file was sent, telling the caller nothing was imported.
        if (ImportFileUpload.HasFile == false)
            return false;

        string importString;
        using (StreamReader sr = new StreamReader(ImportFileUpload.PostedFile.InputStream))
        {
            importString = sr.ReadToEnd();
            sr.Close();
        }

        // Create or import it making sure we use the current project id whenever creating variables, etc!
        int? projectId = ProjectId;
        var projectValue = ProjectId == null ? null : ProjectCache.GetValue(projectId.Value);
        // A missing project id becomes SqlInt32.Null for the special-variable lookups below.
        SqlInt32 sqlProjectId = projectId.HasValue ? projectId.Value : SqlInt32.Null;

        int customerId = SessionManager.AuthorizationContext.CustomerId;
        bool hasSubjectTypeVariable = VariableManager.HasSpecialVariableBeenSet(customerId, sqlProjectId, SpecialVariableType.SubjectOrTrialSubjectType);
        bool hasDateOfBirthVariable = VariableManager.HasSpecialVariableBeenSet(customerId, sqlProjectId, SpecialVariableType.DateOfBirth);

        // Versioning is used only when a project is present and has it switched on.
        bool useVersioning = projectValue != null && projectValue.UseVersioning;

        // Text containing "VariableGroupSet" anywhere is imported as a set. Any other text is
        // imported as a single group, which is then saved with no requiredness changes.
        if (importString.IndexOf("VariableGroupSet") > -1)
        {
            VariableGroupSetImporter setImporter = new VariableGroupSetImporter(SessionManager.AuthorizationContext.UserId, customerId, projectId, VariableGroupCategory, useVersioning, hasDateOfBirthVariable, hasSubjectTypeVariable);
            setImporter.CreateNewVariableGroupSet(importString);
        }
        else
        {
            VariableGroupImporter vgImporter = new VariableGroupImporter(SessionManager.AuthorizationContext.UserId, customerId, projectId, VariableGroupCategory, useVersioning, hasDateOfBirthVariable, hasSubjectTypeVariable);
            VariableGroup vg = vgImporter.CreateNewVariableGroup(importString);

            VariableGroupManager.UpdateData(vg, VariableGroupRequirednessChanges.None);
        }
        
        return true;
    }


    protected void ImportType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Value "0" enables the upload and disables both drop-downs; any other value does the
        // reverse.
        bool importFromFile = ImportType.SelectedValue == "0";
        
        ImportFileUpload.Enabled = importFromFile;
        ProjectDrop.Enabled = importFromFile == false;
        VariableGroupDrop.Enabled = importFromFile == false;
    }
}
