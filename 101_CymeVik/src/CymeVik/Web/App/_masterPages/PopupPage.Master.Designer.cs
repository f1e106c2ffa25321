#pragma warning disable 1591

namespace CymeVik.Web.App._masterPages {
    
    
    public partial class PopupPage {
        
        /// <summary>
        /// HeadContent control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ContentPlaceHolder HeadContent;
        
        /// <summary>
        /// form1 control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// ScriptManager control.
        /// </summary>
        protected global::System.Web.UI.ScriptManager ScriptManager;
        
        /// <summary>
        /// MC control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ContentPlaceHolder MC;
    }
}

#pragma warning restore 1591
