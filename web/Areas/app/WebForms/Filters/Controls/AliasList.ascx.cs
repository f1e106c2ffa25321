/*
 * Lists a filter's variable rows with a delete button. It builds an information link for each row
 * and rebinds after postbacks.
 */
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Data.Xsd;

public class Filters_Controls_AliasList : ListUserControl<FilterDataSet.FilterVariableRow>
{
    protected FilterAliasListView ListView;
    protected DeleteButton DeleteButton;

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }
    
    protected UrlCreator GetUrlCreator(FilterDataSet.FilterVariableRow row)
    {
        // Rows with neither a variable id nor a system variable id get -1 instead of their
        // EntityId. ProjectId is null when the request does not carry it.
        int id = ShowInfomationIcon(row) ? row.EntityId : -1;
        int? projectId = ContextManager.Current.RequestParameters.Get<int?>("ProjectId");
        
        return PageLinks.Variables.Information.UrlCreator(id, projectId);
    }

    protected bool ShowInfomationIcon(FilterDataSet.FilterVariableRow row)
    {
        return !row.IsVariableIdNull() || !row.IsSystemVariableIdNull();
    }
 
    protected override void OnPreRender(System.EventArgs e)
    {
        base.OnPreRender(e);

        // Postback event handlers such as a delete run before PreRender, so rebinding here shows
        // their changes.
        if (IsPostBack)
            ReDataBind();
    }
}
