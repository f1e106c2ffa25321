/// <summary>
/// Errors_DefaultErrorPage class.
/// </summary>
/// <remarks>
/// Auto-generated class.
/// </remarks>
public partial class Errors_DefaultErrorPage {
    
    /// <summary>
    /// HandlerPlaceHolder control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.PlaceHolder HandlerPlaceHolder;
}
