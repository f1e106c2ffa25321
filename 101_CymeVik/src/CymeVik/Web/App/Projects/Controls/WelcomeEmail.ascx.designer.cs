namespace CymeVik.Web.App.Projects.Controls {
    
    
    public partial class WelcomeEmail {
        
        /// <summary>
        /// SubjectWelcomeEmailTo control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox SubjectWelcomeEmailTo;
        
        /// <summary>
        /// SubjectWelcomeEmailFrom control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox SubjectWelcomeEmailFrom;
        
        /// <summary>
        /// SubjectWelcomeEmailSubject control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox SubjectWelcomeEmailSubject;
        
        /// <summary>
        /// SubjectWelcomeEmailBody control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea SubjectWelcomeEmailBody;
    }
}
