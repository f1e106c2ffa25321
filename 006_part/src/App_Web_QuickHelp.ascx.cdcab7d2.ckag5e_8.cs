#pragma warning disable 1591

/// <summary>
/// _masterPages_Controls_HeadCssAndScript class.
/// </summary>
/// <remarks>
/// Auto-generated class.
/// </remarks>
public partial class _masterPages_Controls_HeadCssAndScript {
    
    /// <summary>
    /// Link1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Link1;
    
    /// <summary>
    /// SmallCss control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl SmallCss;
    
    /// <summary>
    /// MediumCss control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl MediumCss;
    
    /// <summary>
    /// LargeCss control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LargeCss;
    
    /// <summary>
    /// Profile property.
    /// </summary>
    /// <remarks>
    /// Auto-generated property.
    /// </remarks>
    protected System.Web.Profile.DefaultProfile Profile {
        // The cast relies on the context profile being a DefaultProfile; another profile type
        // throws InvalidCastException when this is first read.
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// ApplicationInstance property.
    /// </summary>
    /// <remarks>
    /// Auto-generated property.
    /// </remarks>
    protected ASP.global_asax ApplicationInstance {
        // The cast relies on the running application being ASP.global_asax, so a different Global
        // type breaks this getter at runtime.
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
