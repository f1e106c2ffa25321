/*
 * Copies the four subject welcome email fields (to, from, subject and body) from the form's text
 * controls onto the edited Project.
 */
using System;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.ProjectsNS;

namespace CymeVik.Web.App.Projects.Controls
{
    public partial class WelcomeEmail : UpdateEntityUserControl<Project>
    {
        /// <summary>
        /// Only sets properties on Entity, with no validation; storing the project is not done in
        /// this method.
        /// </summary>
        public override void Save()
        {
            var project = Entity;
            project.SubjectWelcomeEmailBody = SubjectWelcomeEmailBody.Text;
            project.SubjectWelcomeEmailFrom = SubjectWelcomeEmailFrom.Text;
            project.SubjectWelcomeEmailSubject = SubjectWelcomeEmailSubject.Text;
            project.SubjectWelcomeEmailTo = SubjectWelcomeEmailTo.Text;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
