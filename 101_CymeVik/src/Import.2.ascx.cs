/*
 * Imports a variable group into the current project, either from an uploaded XML file or by
 * copying one from another project. DataBind fills the project list and, on the first bind, the
 * group list for the first project; changing the selected project refills the group list. Import
 * decides by the ImportType value: "0" reads the file and passes it to a set importer or a
 * single-group importer, and any other value copies the selected group with a localized suffix.
 * The category is kept in view state across postbacks.
 */
using System.Web.UI.HtmlControls;

using CymeVik.Business.Core;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.Buttons;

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
		get
		{
			// The category must be set before it is read, because casting a missing view state
			// entry to the enum throws.
			return (VariableGroupCategory)ViewState["VariableGroupCategory"];
		}
		set
		{
			ViewState["VariableGroupCategory"] = value;
		}
	}

	private void Page_Load(object sender, System.EventArgs e)
	{
		if (!IsPostBack)
		{
			ProjectDrop.Enabled = false;
			VariableGroupDrop.Enabled = false;
		}
	}

	public override void DataBind()
	{
		// Runs only while the project drop is still empty and at least one copyable project
		// exists, so later binds do not reset the user's choices.
		if ((ProjectDrop.Items.Count == 0) && (Projects.Count > 0))
		{
			// Show the options to import from a different project
			ExistingVariableGroupCell.Visible = true;
			// The second import option is enabled only when there are projects to copy from.
			ImportType.Items[1].Enabled = true;

			base.DataBind();

			int projectId = (int)Projects[0].ProjectId;

			VariableGroupDrop.DataSource = VariableGroupManager.SelectCanBeCopiedToOtherProjectsVariableGroups(UserId, projectId);
			VariableGroupDrop.DataBind();
		}
	}

	public bool Import()
	{
		if (ImportType.SelectedValue == "0")
		{
			try
			{
				// The finally removes the upload entry from the session whether the file import
				// succeeds, returns false or throws.
				return ImportFile();
			}
			finally
			{
				// Only file import specifies a file controller, so put this in here
				SessionManager.FileUploadCollection.Remove("ImportFileUpload");
			}
		}
		else
		{
			Identity vgid = TypeConvert.ChangeType<Identity>(VariableGroupDrop.SelectedValue);
			ProjectValue project = ProjectValueCache.GetValue(ProjectId.Value);

			string suffixText = ApplicationContext.ResourceProvider.GetText(ResourceType.Generic, "CopySuffix");

			VariableGroupManager.CopyVariableGroup(UserId, CustomerId, project, vgid, VariableGroupCategory, suffixText);

			return true;
		}
	}

	protected void ProjectDrop_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		int projectId = TypeConvert.ChangeType<int>(ProjectDrop.SelectedValue);
		UpdatePanel.Update();

		VariableGroupDrop.DataSource = VariableGroupManager.SelectCanBeCopiedToOtherProjectsVariableGroups(UserId, projectId);
		VariableGroupDrop.DataBind();
	}

	private bool ImportFile()
	{
		// Returns false without importing anything when no file was posted.
		if (!ImportFileUpload.HasFile)
		{
			return false;
		}

		//read file
		string studyXml;
		using (var sr = new System.IO.StreamReader(ImportFileUpload.PostedFile.InputStream))
		{
			studyXml = sr.ReadToEnd();
			sr.Close();
		}

		//import data
		int customerId = SessionManager.AuthorizationContext.CustomerId;
		int? pid = ProjectId;
		ProjectValue project = pid == null ? null : ProjectValueCache.GetValue(pid.Value);
		// Whether patient id and record id special variables already exist is passed to both
		// importers. When pid is null, project is null and versioning is off.
		bool hasPid = VariableManager.HasSpecialVariableBeenSet(customerId, pid, SpecialVariableType.PatientIdVariable);
		bool hasRid = VariableManager.HasSpecialVariableBeenSet(customerId, pid, SpecialVariableType.RecordIdVariable);
		bool useVersioning = project != null && project.UseVersioning;

		// Any occurrence of VariableGroupSet in the text selects the set importer. Otherwise the
		// XML is read as one group, which is then also passed to UpdateData with no requiredness
		// changes.
		if (studyXml.IndexOf("VariableGroupSet") > -1)
		{
			var vgsImporter = new VariableGroupSetImporter(SessionManager.AuthorizationContext.UserId, customerId,
				pid, VariableGroupCategory, useVersioning, hasRid, hasPid);

			vgsImporter.CreateNewVariableGroupSet(studyXml);
		}
		else
		{
			var vgImporter = new VariableGroupImporter(SessionManager.AuthorizationContext.UserId, customerId,
				pid, VariableGroupCategory, useVersioning, hasRid, hasPid);

			VariableGroup varGroup = vgImporter.CreateNewVariableGroup(studyXml);

			// When importing variable group after a varGroup copy, some failed validation occured. Please see FB 107173
			VariableGroupManager.UpdateData(varGroup, VariableGroupRequirednessChanges.None);
		}

		return true;
	}

	protected void ImportType_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		// Value 0 means file import, which enables the upload and disables both drops; any other
		// value does the reverse.
		bool disableOtherFields = ImportType.SelectedValue != "0";
		ImportFileUpload.Enabled = !disableOtherFields;
		ProjectDrop.Enabled = disableOtherFields;
		VariableGroupDrop.Enabled = disableOtherFields;
	}
}
