namespace CymeVik.Web.App.Projects.Controls {
    
    
    public partial class NotificationEmail {
        
        /// <summary>
        /// ValidationSummary control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
        
        /// <summary>
        /// SubjectNotificationEmailTo control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox SubjectNotificationEmailTo;
        
        /// <summary>
        /// SubjectNotificationEmailFrom control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox SubjectNotificationEmailFrom;
        
        /// <summary>
        /// SubjectNotificationEmailSubject control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox SubjectNotificationEmailSubject;
        
        /// <summary>
        /// SubjectNotificationEmailBody control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea SubjectNotificationEmailBody;
    }
}
