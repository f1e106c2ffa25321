public partial class _masterPages_Main
{
	protected System.Web.UI.WebControls.ContentPlaceHolder HeadContent;
	protected System.Web.UI.ScriptManager ScriptManager;
	protected CymeVik.Web.Services.Areas.client.Views.Shared.Header Header;
	protected System.Web.UI.HtmlControls.HtmlGenericControl PageTitleCtrl;
	protected System.Web.UI.WebControls.ContentPlaceHolder PageTitleContent;
	protected System.Web.UI.HtmlControls.HtmlGenericControl Toolbar;
	protected System.Web.UI.WebControls.ContentPlaceHolder ToolbarContent;
	protected System.Web.UI.WebControls.ContentPlaceHolder MC;
	protected CymeVik.Web.Services.Areas.client.Views.Footer Footer;
	protected System.Web.UI.WebControls.PlaceHolder ScriptSection;
}
