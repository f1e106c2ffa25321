/*
 * Renders a list of subject variable group summaries, leaving each group's link URL to the handler
 * the host attaches to CreateUrl.
 */
using CymeVik.Business.Variables;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Navigation;
using System.Collections.Generic;
using CymeVik.Web.UI.Core.UserControls;

public delegate UrlCreator CreateUrlDelegate(int variableGroupId);

public partial class SubjectHome_Controls_VariableGroupSummary : EntityUserControl<List<SubjectVariableGroupSummary>>
{
    protected PlaceHolder itemPlaceholder;

    public event CreateUrlDelegate CreateUrl;

    protected UrlCreator OnCreateUrl(int variableGroupId)
    {
        return CreateUrl(variableGroupId);
    }
}
