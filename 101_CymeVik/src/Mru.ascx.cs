/*
 * Most-recently-used list of strings, exposing its ListView to the list base class.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

public partial class Subjects_Controls_Mru : ListUserControl<string>
{
    public override ListViewDecorator GetListView()
    {
        return ListView;
    }
}
