public partial class Users_List {
    
    /// <summary>
    /// PageDescriptionPanel1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.PageDescriptionPanel PageDescriptionPanel1;
    
    /// <summary>
    /// BackButton1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Toolbar.BackButton BackButton1;
    
    /// <summary>
    /// ActivatableControlPanel control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;
    
    /// <summary>
    /// UserList control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::Users_Controls_List UserList;
}
