namespace CymeVik.Web.App.Projects.Controls {
    
    
    public partial class List {
        
        /// <summary>
        /// NewProjectButton control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Buttons.NewButton NewProjectButton;
        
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
        protected global::CymeVik.Web.UI.App_Code.ProjectListView ListView;
        
        /// <summary>
        /// ExportButton control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Buttons.ImageButton ExportButton;
        
        /// <summary>
        /// BackupButton control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Buttons.ImageButton BackupButton;
        
        /// <summary>
        /// DeleteButton control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;
    }
}
