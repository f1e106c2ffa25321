namespace CymeVik.Web.App.Projects.Controls {
    
    
    public partial class SubjectList {
        
        /// <summary>
        /// ChangeReasonText control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea ChangeReasonText;
        
        /// <summary>
        /// SearchText control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox SearchText;
        
        /// <summary>
        /// ListView control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.App_Code.SubjectSearchResultListView ListView;
    }
}
