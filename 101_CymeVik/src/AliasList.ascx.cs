/*
 * Code-behind for a list control that shows filter variable rows. It hands its ListView to the
 * base list control, builds each row's information link, and rebinds on every postback just before
 * rendering.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Extensions;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Resources;

public partial class Filters_Controls_AliasList : ListUserControl<FilterDataSet.FilterVariableRow>
{
    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected CymeVik.Web.UI.Navigation.UrlCreator GetUrlCreator(FilterDataSet.FilterVariableRow row)
    {
        // Rows with neither a variable id nor a system variable id get -1 instead of their
        // EntityId. This is the same test that decides whether the information icon is shown.
        var entityId = ShowInfomationIcon(row) ? row.EntityId : -1;
        return PageLinks.Variables.Information.UrlCreator(entityId);
    }

    protected bool ShowInfomationIcon(FilterDataSet.FilterVariableRow row)
    {
        return !row.IsVariableIdNull() || !row.IsSystemVariableIdNull();
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        // Postback event handlers run before pre-render, so rebinding here shows any rows they
        // changed in this request.
        if (IsPostBack)
        {
            ReDataBind();
        }
    }
}
