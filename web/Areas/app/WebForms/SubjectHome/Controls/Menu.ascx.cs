/*
 * Exposes the current project id to the menu; reading it throws InvalidOperationException when no
 * project is current.
 */
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.App_Code;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.IntervalsNS;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Core.UserControls;

public partial class SubjectHome_Controls_Menu : BaseUserControl
{
    public int ProjectId
    {
        get { return ContextManager.Current.CurrentProjectId.Value; }

    }
}
