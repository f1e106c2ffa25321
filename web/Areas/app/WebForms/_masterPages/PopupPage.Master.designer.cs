public partial class _masterPages_PopupPage
{
	protected System.Web.UI.WebControls.ContentPlaceHolder HeadContent;
	protected System.Web.UI.HtmlControls.HtmlForm form1;
	protected System.Web.UI.ScriptManager ScriptManager;
	protected System.Web.UI.WebControls.ContentPlaceHolder MC;
}
