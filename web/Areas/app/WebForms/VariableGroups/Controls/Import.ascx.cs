/*
 * Imports variable groups in one of two ways, chosen by the ImportType radio list: by uploading a
 * file (value "0") or by copying a group from another project. On first load both drop-downs are
 * disabled, and ImportType_SelectedIndexChanged switches the inputs on and off to match the chosen
 * mode. DataBind fills the project drop once, and only when projects exist. Choosing a project
 * refills the variable group drop with that project's copyable groups. Import returns true on
 * success. Import errors are reported through failed validators added to the page.
 */
using System;
using System.IO;
using CymeVik.Business.ImportExport;
using System.Web;
using System.Web.UI.WebControls;
using CymeVik.Business.Managers;
using CymeVik.Business.Projects;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using VariableGroupManager = CymeVik.Business.Variables.VariableGroupManager;

public partial class VariableGroups_Controls_Import : BaseUserControl
{
    public ProjectDataSet.ProjectDataTable Projects
    {
        get
        {
            return DataCache.GetCachedObject<int, int, ProjectDataSet.ProjectDataTable>(ProjectDataLoaders.AllProjectsForCopy);
        }
    }

    public VariableGroupCategory VariableGroupCategory
    {
        // This unboxes straight from ViewState, so reading it before it has been set throws.
        get { return (VariableGroupCategory)ViewState["VariableGroupCategory"]; }
        set { ViewState["VariableGroupCategory"] = value; }
    }

    private void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            ProjectDrop.Enabled = false;
            VariableGroupDrop.Enabled = false;
        }
    }


    public override void DataBind()
    {
        // The Items.Count check keeps later DataBind calls from binding again and resetting the
        // user's choice. With no projects, the copy option and its cell stay as the markup sets
        // them.
        if (ProjectDrop.Items.Count == 0 && Projects.Count > 0)
        {
            ExistingVariableGroupCell.Visible = true;
            ImportType.Items[1].Enabled = true;
            base.DataBind();
            // The group drop starts with the groups of the first project, which the project drop
            // shows first after binding.
            int firstProjectId = Projects[0].ProjectId;
            VariableGroupDrop.DataSource = VariableGroupManager.SelectCanBeCopiedToOtherProjectsVariableGroups(UserId, firstProjectId);
            VariableGroupDrop.DataBind();
        }
    }

    public bool Import()
    {
        if (ImportType.SelectedValue == "0")
            {
                try
                {
                    return ImportFile();
                }
                finally
                {
                    // The upload is removed from the session collection whether the import
                    // succeeds, fails or throws.
                    SessionManager.FileUploadCollection.Remove("ImportFileUpload");
                }
            }
        else
        {
            var variableGroupId = TypeConvert.ChangeType<Identity>(VariableGroupDrop.SelectedValue);
            // Copy mode needs ProjectId to be set; reading .Value on an empty nullable throws.
            var targetProject = ProjectValueCache.GetValue(ProjectId.Value);
            VariableGroupManager.CopyVariableGroup(UserId, CustomerId, targetProject, variableGroupId, VariableGroupCategory);
            return true;
        }
    }

    protected void ProjectDrop_SelectedIndexChanged(object sender, EventArgs e)
    {
        var targetProjectId = TypeConvert.ChangeType<int>(ProjectDrop.SelectedValue);
        // Updating the panel sends the refilled variable group drop back in the partial postback.
        UpdatePanel.Update();
        VariableGroupDrop.DataSource = VariableGroupManager.SelectCanBeCopiedToOtherProjectsVariableGroups(UserId, targetProjectId);
        VariableGroupDrop.DataBind();
    }

    private bool ImportFile()
    {
        if (!ImportFileUpload.HasFile)
            return false;

        // With no current project, double data entry and versioning both default to false.
        var project = ProjectId == null ? null : ProjectValueCache.GetValue(ProjectId.Value);
        var allowDoubleDataEntry = project != null && project.AllowDoubleDataEntry;
        bool? useVersioning = project != null && project.UseVersioning;

        Stream stream = ImportFileUpload.PostedFile.InputStream;
        string fileName = ImportFileUpload.FileName;

        var options = new VariableGroupImportOptions(UserId, CustomerId, ProjectId, allowDoubleDataEntry, useVersioning, VariableGroupCategory);
        var importer = new ImporterLegacy();
        importer.Import(options, fileName, stream);

        if (importer.Errors.Count > 0)
        {
            // Each importer error becomes its own failed validator, so the page shows all of them
            // and the import reports false.
            foreach (var errorMessage in importer.Errors)
                Page.Validators.Add(new FailedValidation(errorMessage));
            return false;
        }
        return true;
    }

    protected void ImportType_SelectedIndexChanged(object sender, EventArgs e)
    {
        bool isFileImport = ImportType.SelectedValue == "0";
        ImportFileUpload.Enabled = isFileImport;
        ProjectDrop.Enabled = !isFileImport;
        VariableGroupDrop.Enabled = !isFileImport;
    }
}
