/*
 * Lists a subject's variable group summaries and leaves link building to its host: OnCreateUrl
 * forwards each group id to whichever CreateUrl handler the host attaches.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class SubjectHome_Controls_VariableGroupSummary : EntityUserControl<List<SubjectVariableGroupSummary>>
{
    protected PlaceHolder itemPlaceholder;

    public event CreateUrlDelegate CreateUrl;

    protected UrlCreator OnCreateUrl(int variableGroupId)
    {
        return CreateUrl(variableGroupId);
    }
}
