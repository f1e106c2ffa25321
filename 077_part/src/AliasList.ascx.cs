/*
 * Binds filter variable rows into a list view and builds a per-row information link. The list is
 * bound again in every postback before rendering.
 */
using CymeVik.Data;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Data.Xsd; 
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation;

public class Filters_Controls_AliasList : ListUserControl<FilterDataSet.FilterVariableRow>
{
    protected App_Code.FilterAliasListView ListView;

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }
	protected UrlCreator GetUrlCreator(FilterDataSet.FilterVariableRow row) 
	{
        // A row with neither a variable id nor a system variable id links with -1 instead of its
        // entity id.
        int id = ShowInfomationIcon(row) ? row.EntityId : -1;
        return CymeVik.Web.UI.Navigation.Pages
            .PageLinks.Variables.Information.UrlCreator(id);
	}
	protected bool ShowInfomationIcon(FilterDataSet.FilterVariableRow row) {
        return !row.IsVariableIdNull() || !row.IsSystemVariableIdNull();
	}
	
    protected override void OnPreRender(System.EventArgs e)
    {
        base.OnPreRender(e);
        if (IsPostBack) { ReDataBind(); }
    }
}
