namespace CymeVik.Web.App.Projects.Controls {
    
    
    public partial class ProjectSiteRoleTree {
        
        /// <summary>
        /// TreeView control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Telerik.Web.UI.RadTreeView TreeView;
    }
}
