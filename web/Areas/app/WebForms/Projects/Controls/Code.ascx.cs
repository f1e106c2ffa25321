/*
 * Lets a user edit a project's data-entry CSS and script as code text. Save copies both text areas
 * onto the Entity project.
 */
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;
using System.Web.UI.WebControls;

using System.Web.Profile;

using ASP;


public partial class Projects_Controls_Code : UpdateEntityUserControl<Project>
{
	protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
	protected CymeVik.Web.UI.Controls.Standard.Label Label1;
	protected CymeVik.Web.UI.Controls.Input.Generic.CodeTextArea DataEntryCss;
	protected CymeVik.Web.UI.Controls.Input.Generic.CodeTextArea DataEntryScript;

	protected new DefaultProfile Profile { get { return (DefaultProfile)Context.Profile; } }
	protected new global_asax ApplicationInstance { get { return (global_asax)Context.ApplicationInstance; } }

	/// <summary>
	/// Only the entity's two fields are set here. Nothing is persisted, and nothing in Save checks
	/// the text.
	/// </summary>
	public override void Save()
	{
		var entity = this.Entity;

		entity.DataEntryCss = this.DataEntryCss.Text;
		entity.DataEntryScript = this.DataEntryScript.Text;
	}
}
