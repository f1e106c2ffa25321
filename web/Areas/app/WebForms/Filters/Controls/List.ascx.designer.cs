/// <summary>
/// Filters_Controls_List class.
/// </summary>
/// <remarks>
/// Auto-generated class.
/// </remarks>
public partial class Filters_Controls_List {
    
    /// <summary>
    /// SearchText control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox SearchText;
    
    /// <summary>
    /// CopyButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Buttons.CopyButton CopyButton;
    
    /// <summary>
    /// DeleteButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;
    
    /// <summary>
    /// ListView control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.App_Code.FilterListView ListView;
    
    /// <summary>
    /// RedirectToNewPageButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.LinkButton RedirectToNewPageButton;
    
    /// <summary>
    /// OutputIntervalGroupDrop control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.DropDownList OutputIntervalGroupDrop;
}
