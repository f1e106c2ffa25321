/*
 * Edits a User entity's account settings: Save copies the login name and email text boxes onto the
 * entity and records the encounter-due notification choice for the current project. ShowName
 * exposes the project's subject-name setting.
 */
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Business.Security;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Services.Databases;
using CymeVik.Services.Databases.Query;
using CymeVik.Web.UI.Controls.Label;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.Profiles;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Common.Core.Extensions.EntityCollection;
using CymeVik.Web.UI.Controls.Buttons;

public class SubjectHome_Controls_AccountSettings : UpdateEntityUserControl<User>
{
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox UserName;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox FirstName;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox MiddleInitial;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox LastName;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox Email;
	protected CymeVik.Web.UI.Controls.Validators.EmailAddressValidator EmailAddressValidator1;
	protected System.Web.UI.WebControls.CheckBox RecieveEncounterDueNotifications;

	#region User Control Events
	public bool ShowName
	{
		get { return Project.IsSubjectNameShown; }
	} 
	#endregion
	#region Page Events


	public override void Save()
	{
		// Save changes Entity in place and writes only the login name, the email and the
		// per-project notification flag; ProjectId must hold a value for the last step.
		User user = Entity;
		user.LoginName = UserName.Text;
		user.Email = Email.Text;
		user.SetSendNotifications(ProjectId.Value, RecieveEncounterDueNotifications.Checked);
	} 
	#endregion



}
