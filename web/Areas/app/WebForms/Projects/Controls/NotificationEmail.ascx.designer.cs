public partial class Projects_Controls_NotificationEmail
{
    protected global::CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox SubjectNotificationEmailFrom;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox SubjectNotificationEmailSubject;

    protected global::CymeVik.Web.UI.Controls.Input.Editor SubjectNotificationEmailBody;
}
