/*
 * Copies the four subject notification email fields (to, from, subject and body) from the form's
 * text controls onto the edited Project; Page_Load does nothing.
 */
using System;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.ProjectsNS;

namespace CymeVik.Web.App.Projects.Controls
{
    public partial class NotificationEmail : UpdateEntityUserControl<Project>
    {
        /// <summary>
        /// Values are assigned as entered, with no trimming or validation, and nothing is stored
        /// from here.
        /// </summary>
        public override void Save()
        {
            var project = Entity;
            project.SubjectNotificationEmailBody = SubjectNotificationEmailBody.Text;
            project.SubjectNotificationEmailFrom = SubjectNotificationEmailFrom.Text;
            project.SubjectNotificationEmailSubject = SubjectNotificationEmailSubject.Text;
            project.SubjectNotificationEmailTo = SubjectNotificationEmailTo.Text;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
