/*
 * Edits a project's encounter-due notification email. Validate checks the body, sender and subject
 * for invalid template variables and adds one page error per bad variable. Save writes the three
 * fields into the entity's template object.
 */
using System.Collections.Generic;
using CymeVik.Business.Batch;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Validation;
using CymeVik.Data;
using CymeVik.Web.UI.Core.UserControls;

public partial class Projects_Controls_NotificationEmail : UpdateEntityUserControl<Project>
{
    protected EmailTemplate Template
    {
        get { return Entity.EncounterDueEmailTemplate;}
    }

    public override void Save()
    {
        // Line breaks in the body become HTML breaks, so "Hi\nThanks" is stored as
        // "Hi<br/>Thanks". The sender and subject are stored exactly as typed.
        Template.Body = SubjectNotificationEmailBody.Text.Replace("\n", "<br/>");
        Template.From = SubjectNotificationEmailFrom.Text;
        Template.Subject = SubjectNotificationEmailSubject.Text;

    }

    public override bool Validate()
    {
        // If base validation fails, the template checks are skipped, so no tag errors are added on
        // that postback.
        if (!base.Validate())
        {
            return false;
        }
        // All three fields add to one shared list, so two bad variables across the body and
        // subject produce two messages and a false result.
        IList<string> templateVariablesInvalid = new List<string>();
        EmailTemplateValidator.Validate(SubjectNotificationEmailBody.Text, EmailTemplateType.EncounterDue, templateVariablesInvalid);
        EmailTemplateValidator.Validate(SubjectNotificationEmailFrom.Text, EmailTemplateType.EncounterDue, templateVariablesInvalid);
        EmailTemplateValidator.Validate(SubjectNotificationEmailSubject.Text, EmailTemplateType.EncounterDue, templateVariablesInvalid);
        foreach (var invalidTemplateVariable in templateVariablesInvalid)
        {
            var validationMessage = new ValidationMessage(ErrorCode.EmailTemplateHasInvalidTag, invalidTemplateVariable,
                EmailTemplateType.EncounterDue.ToString());
            Page.Validators.Add(new CymeVik.Web.UI.Controls.Validators.FailedValidation(validationMessage));
        }
        return templateVariablesInvalid.Count == 0;
    }

    protected void Page_Load(object sender, System.EventArgs e)
    {
    }
}
