/*
 * Save copies the subject welcome email body, sender, subject and recipient text boxes onto the
 * bound Project. Each of the four fields is overwritten with the box's text as it stands, even
 * when the box is empty.
 */
using System;

using CymeVik.Business.Security.Authorization;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI;

using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Subjects;
using CymeVik.Business.Messaging.Providers;
using CymeVik.Common.Core.Enums;

public partial class Projects_Controls_WelcomeEmail : UpdateEntityUserControl<Project>
{
    public override void Save()
    {
        Project project = this.Entity;
        project.SubjectWelcomeEmailBody = this.SubjectWelcomeEmailBody.Text;
        project.SubjectWelcomeEmailFrom = this.SubjectWelcomeEmailFrom.Text;
        project.SubjectWelcomeEmailSubject = this.SubjectWelcomeEmailSubject.Text;
        project.SubjectWelcomeEmailTo = this.SubjectWelcomeEmailTo.Text;
    }

    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
