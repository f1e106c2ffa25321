/*
 * Edits a project's theme CSS: ThemeCssValue exposes the stored text to the markup, and Save
 * copies the code text area's text back onto the entity.
 */
#region

using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.Core.UserControls;
using System.Web.UI;
using System.Web.UI.WebControls;

#endregion

public class Projects_Controls_ThemeCss : UpdateEntityUserControl<Project>
{
	protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
	protected CymeVik.Web.UI.Controls.Input.Generic.CodeTextArea ThemeCss;

	#region Properties

	public string ThemeCssValue
	{
		get
		{
			return Entity.ThemeCss;
		}
	}

	#endregion

	#region IUpdateControl members

	public override void Save()
	{
		// The text is stored as typed, with no validation here.
		Entity.ThemeCss = ThemeCss.Text;
	}

	#endregion
}
