/*
 * Edits a project's welcome email template (from, subject, body), checks all three fields for
 * invalid template tags and writes them into the template held by the project.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Batch;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Controls.Input;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

public class Projects_Controls_WelcomeEmail : UpdateEntityUserControl<Project> {

    protected TextBox SubjectWelcomeEmailFrom;
    protected TextBox SubjectWelcomeEmailSubject;
    protected Editor SubjectWelcomeEmailBody;

    /// <summary>
    /// This is the project's own template object, so Save changes the entity directly.
    /// </summary>
    protected EmailTemplate Template {
        get { return this.Entity.WelcomeEmailTemplate; }
    }

    protected void Page_Load(object sender, EventArgs e) {
    }

    public override void Save() {
        // Only the body has newlines turned into HTML line breaks, for example "Hi\nThanks"
        // becomes "Hi<br/>Thanks". From and Subject are stored as typed.
        this.Template.Body = this.SubjectWelcomeEmailBody.Text.Replace("\n", "<br/>");
        this.Template.From = this.SubjectWelcomeEmailFrom.Text;
        this.Template.Subject = this.SubjectWelcomeEmailSubject.Text;
    }

    public override bool Validate() {
        // If base validation fails, the template tags are not checked.
        if (!base.Validate()) {
            return false;
        }

        IList<string> errors = new List<string>();

        // All three fields are checked as welcome templates. Errors collect in one list so every
        // bad variable is reported, not only the first.
        EmailTemplateValidator.Validate( this.SubjectWelcomeEmailBody.Text, EmailTemplateType.Welcome, errors );
        EmailTemplateValidator.Validate(this.SubjectWelcomeEmailFrom.Text, EmailTemplateType.Welcome, errors);
        EmailTemplateValidator.Validate(this.SubjectWelcomeEmailSubject.Text, EmailTemplateType.Welcome, errors);

        // Each error becomes a failed validator on the page under EmailTemplateHasInvalidTag, so
        // all of them are shown together.
        foreach (string error in errors) {
            var validation = new ValidationMessage(ErrorCode.EmailTemplateHasInvalidTag, error, EmailTemplateType.Welcome.ToString());
            Page.Validators.Add(new FailedValidation(validation));
        }

        // Valid only when none of the three fields produced an error.
        return errors.Count == 0;
    }
}
