#pragma warning disable 1591

namespace CymeVik.Web.App._masterPages {
    
    
    public partial class SubjectDataEntry {
        
        /// <summary>
        /// Head1 control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        
        /// <summary>
        /// HeadContent control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ContentPlaceHolder HeadContent;
        
        /// <summary>
        /// Forms control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm Forms;
        
        /// <summary>
        /// ScriptManager control.
        /// </summary>
        protected global::System.Web.UI.ScriptManager ScriptManager;
        
        /// <summary>
        /// Logo control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlImage Logo;
        
        /// <summary>
        /// SystemMenu control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl SystemMenu;
        
        /// <summary>
        /// PageTitleCtrl control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PageTitleCtrl;
        
        /// <summary>
        /// PageTitleContent control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PageTitleContent;
        
        /// <summary>
        /// MC control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ContentPlaceHolder MC;
        
        /// <summary>
        /// Footer control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Footer;
        
        /// <summary>
        /// LinkButton1 control.
        /// </summary>
        protected global::CymeVik.Web.UI.Controls.Buttons.LinkButton LinkButton1;
        
        /// <summary>
        /// ScriptSection control.
        /// </summary>
        protected global::System.Web.UI.WebControls.PlaceHolder ScriptSection;
    }
}

#pragma warning restore 1591
