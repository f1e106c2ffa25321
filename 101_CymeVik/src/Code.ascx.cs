/*
 * Copies the project's data entry CSS and script from the form's text boxes onto the project.
 */
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Pages.ProjectsNS;

public partial class Projects_Controls_Code : UpdateEntityUserControl<Project>
{
	public override void Save()
	{
		var project = Entity;

		project.DataEntryCss = DataEntryCss.Text;
		project.DataEntryScript = DataEntryScript.Text;
	}
}
