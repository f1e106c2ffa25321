namespace CymeVik.Web.App.Projects {
    
    
    public partial class ManageData {
        
        /// <summary>
        /// SubjectsListButton control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton SubjectsListButton;
        
        /// <summary>
        /// BulkDataToolsButton control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton BulkDataToolsButton;
        
        /// <summary>
        /// ActivatableControlPanel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;
        
        /// <summary>
        /// SubjectList control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.App.Projects.Controls.SubjectList SubjectList;
        
        /// <summary>
        /// BulkDataTools control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.App.Projects.Controls.BulkDataTools BulkDataTools;
    }
}
