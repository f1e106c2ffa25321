using System.Web.UI;
using System.Web.UI.HtmlControls;

public partial class Browser_NoCookies : Page
{
}
