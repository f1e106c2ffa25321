/*
 * Save copies the subject notification email body, sender, subject and recipient text boxes onto
 * the bound Project. Each of the four fields is overwritten with the box's text as it stands, even
 * when the box is empty.
 */
using System;

using CymeVik.Business.Messaging.Providers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Security.Authorization;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI;

public partial class Projects_Controls_NotificationEmail : UpdateEntityUserControl<Project>
{
    public override void Save()
    {
        Project project = this.Entity;
        project.SubjectNotificationEmailBody = this.SubjectNotificationEmailBody.Text;
        project.SubjectNotificationEmailFrom = this.SubjectNotificationEmailFrom.Text;
        project.SubjectNotificationEmailSubject = this.SubjectNotificationEmailSubject.Text;
        project.SubjectNotificationEmailTo = this.SubjectNotificationEmailTo.Text;
    }

    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
