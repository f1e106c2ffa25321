#pragma warning disable 1591

namespace CymeVik.Web.App._masterPages {
    
    
    public partial class Main {
        
        /// <summary>
        /// HeadContent control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ContentPlaceHolder HeadContent;
        
        /// <summary>
        /// ScriptManager control.
        /// </summary>
        protected global::System.Web.UI.ScriptManager ScriptManager;
        
        /// <summary>
        /// SystemMenu control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl SystemMenu;
        
        /// <summary>
        /// MyAccountButton control.
        /// </summary>
        protected global::CymeVik.Web.UI.Controls.Buttons.LinkButton MyAccountButton;
        
        /// <summary>
        /// ApplicationMenu control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ApplicationMenu;
        
        /// <summary>
        /// HomeMenuItem control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl HomeMenuItem;
        
        /// <summary>
        /// WorkbenchMenuItem control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl WorkbenchMenuItem;
        
        /// <summary>
        /// DataSetsMenuItem control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DataSetsMenuItem;
        
        /// <summary>
        /// ProjectsMenuItem control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ProjectsMenuItem;
        
        /// <summary>
        /// ReportsMenuItem control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ReportsMenuItem;
        
        /// <summary>
        /// MedicationsMenuItem control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl MedicationsMenuItem;
        
        /// <summary>
        /// SystemSetupMenuItem control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl SystemSetupMenuItem;
        
        /// <summary>
        /// SystemAdministrationMenuItem control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl SystemAdministrationMenuItem;
        
        /// <summary>
        /// PageTitleCtrl control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PageTitleCtrl;
        
        /// <summary>
        /// PageTitleContent control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PageTitleContent;
        
        /// <summary>
        /// Toolbar control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Toolbar;
        
        /// <summary>
        /// ToolbarContent control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ContentPlaceHolder ToolbarContent;
        
        /// <summary>
        /// MC control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ContentPlaceHolder MC;
        
        /// <summary>
        /// Footer control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Footer;
        
        /// <summary>
        /// UserNameButton control.
        /// </summary>
        protected global::CymeVik.Web.UI.Controls.Buttons.PageLinkButton UserNameButton;
        
        /// <summary>
        /// ScriptSection control.
        /// </summary>
        protected global::System.Web.UI.WebControls.PlaceHolder ScriptSection;
    }
}

#pragma warning restore 1591
