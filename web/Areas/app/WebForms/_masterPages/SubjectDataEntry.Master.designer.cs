public partial class _masterPages_SubjectDataEntry
{
	protected System.Web.UI.HtmlControls.HtmlHead Head1;
	protected System.Web.UI.WebControls.ContentPlaceHolder HeadContent;
	protected System.Web.UI.HtmlControls.HtmlForm Forms;
	protected System.Web.UI.ScriptManager ScriptManager;
	protected System.Web.UI.HtmlControls.HtmlImage Logo;
	protected System.Web.UI.HtmlControls.HtmlGenericControl SystemMenu;
	protected System.Web.UI.HtmlControls.HtmlGenericControl PageTitleCtrl;
	protected System.Web.UI.WebControls.ContentPlaceHolder PageTitleContent;
	protected System.Web.UI.WebControls.ContentPlaceHolder MC;
	protected System.Web.UI.HtmlControls.HtmlGenericControl Footer;
	protected System.Web.UI.WebControls.PlaceHolder ScriptSection;
}
