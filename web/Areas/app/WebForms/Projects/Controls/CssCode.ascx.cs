/*
 * Edit control for a project's data-entry CSS; Save only copies the code text area's text onto the
 * entity and writes nothing else.
 */
using System.Web;
using System.Web.Services;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Core.UserControls;

public class Projects_Controls_CssCode: UpdateEntityUserControl<CymeVik.Business.ProjectsNS.Project>
{
	protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
	protected CymeVik.Web.UI.Controls.Input.Generic.CodeTextArea DataEntryCss;

	public override void Save()
	{
		this.Entity.DataEntryCss = this.DataEntryCss.Text;
	}
}
