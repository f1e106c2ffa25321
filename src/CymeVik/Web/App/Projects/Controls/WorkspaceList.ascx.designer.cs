namespace CymeVik.Web.App.Projects.Controls {
    
    
    public partial class WorkspaceList {
        
        /// <summary>
        /// ListView control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.App_Code.WorkspaceProjectListView ListView;
    }
}
