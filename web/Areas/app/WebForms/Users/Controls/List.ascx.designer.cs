public partial class Users_Controls_List {
    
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
    protected global::CymeVik.Web.UI.App_Code.UserListView ListView;
    
    /// <summary>
    /// DeleteButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;
}
