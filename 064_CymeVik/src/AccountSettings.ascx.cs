/*
 * Copies the edited username and email address from the form into the loaded User entity and
 * records the subject's notification choice for the current project. Nothing is written to storage
 * here; the SubjectHome AccountSettings page holds a control of this type, and that page's OnSave
 * writes the entity through UserManager.UpdateData.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Systems;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Input.Workflow;
using CymeVik.Web.UI.Controls.MailTo;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Controls.Widgets;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Lookups;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Workflow;

public class SubjectHome_Controls_AccountSettings : UpdateEntityUserControl<User>
{
    protected TextBox Username;
    protected TextBox FirstName;
    protected TextBox MiddleInitial;
    protected TextBox LastName;
    protected TextBox Email;
    protected EmailAddressValidator EmailAddressValidator1;
    protected System.Web.UI.WebControls.CheckBox RecieveEncounterDueNotifications;

    public bool ShowName
    {
        // Exposes the project's subject-name display flag so the control's markup can bind to it.
        get { return Project.IsSubjectNameShown; }
    }

    public override void Save()
    {
        User user = Entity;
        user.Username = Username.Text;
        user.EmailAddress = Email.Text;
        // The notification setting is stored per project, so ProjectId is cast to int here; a null
        // ProjectId makes this cast throw InvalidOperationException.
        user.SetSendNotifications((int)ProjectId, RecieveEncounterDueNotifications.Checked);
    }
}
