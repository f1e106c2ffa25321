/*
 * Edits a user's account settings: Save copies the username and email text boxes onto the bound
 * User entity and stores the encounter-due notification checkbox for the current project.
 */
using CymeVik.Business.UserNS;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

public partial class SubjectHome_Controls_AccountSettings : UpdateEntityUserControl<User>
{
	protected TextBox UserName;
	protected TextBox FirstName;
	protected TextBox MiddleInitial;
	protected TextBox LastName;
	protected TextBox Email;
	protected EmailAddressValidator EmailAddressValidator1;
	protected System.Web.UI.WebControls.CheckBox RecieveEncounterDueNotifications;

	public bool ShowName
	{
		get
		{
			// Whether names are shown comes from the project's setting, not from the user being
			// edited.
			return Project.IsSubjectNameShown;
		}
	}

	/// <summary>
	/// Notification choice is stored per project, so ProjectId must have a value here.
	/// </summary>
	public override void Save()
	{
		var user = Entity;
		user.Username = UserName.Text;
		user.EmailAddress = Email.Text;
		user.SetSendNotifications(ProjectId.Value, RecieveEncounterDueNotifications.Checked);
	}
}
