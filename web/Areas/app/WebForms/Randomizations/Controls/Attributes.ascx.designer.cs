#pragma warning disable 1591

    
    
    /// <summary>
    /// _Attributes_ascx class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    public partial class Randomizations_Controls_Attributes : CymeVik.Web.UI.Core.UserControls.UpdateEntityUserControl<CymeVik.Business.Randomizers.RandomizationConfiguration> {
        
        /// <summary>
        /// BlindingMethod control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop BlindingMethod;
        
        /// <summary>
        /// RandomizationIdFormat control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox RandomizationIdFormat;
        
        /// <summary>
        /// RandomNumberSeed control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox RandomNumberSeed;
        
        /// <summary>
        /// RandomizationMethod control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop RandomizationMethod;
        
        /// <summary>
        /// BlockSize control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox BlockSize;
        
        /// <summary>
        /// IsSiteSpecific control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox IsSiteSpecific;
        
        /// <summary>
        /// Profile property.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile {
            // Casts the request's profile to DefaultProfile. This runs on every access, and
            // nothing is cached.
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// ApplicationInstance property.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance {
            // Casts the running application object to the site's global.asax type. This runs on
            // every access.
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
    }

#pragma warning restore 1591
