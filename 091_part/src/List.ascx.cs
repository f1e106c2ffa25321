/*
 * Lists AdverseEvent rows belonging to a Subject parent and decides whether the list may be
 * activated, adding a project-level switch on top of the base class's own checks.
 */
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Telerik.Web.UI;

using CymeVik.Business.AttributesNS;
using CymeVik.Business.LookupsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.VisitsNS;

using CymeVik.Common.Core;

using CymeVik.Data.Xsd;

using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Training;

public partial class AdverseEvents_Controls_List : ParentListUserControl<Subject, AdverseEventDataSet.AdverseEventRow>
{
    public override bool CanActivate
    {
        get
        {
            // If the current project hides adverse event information, the list stays inactive
            // whatever the base class would allow.
            if (ContextManager.Current.CurrentProject.IsAdverseEventInfoShown == false)
            {
                return false;
            }
            return base.CanActivate;
        }
    }

    #region Nested ListView implementation
    /// <summary>
    /// Hands the base class the page's ListView decorator.
    /// </summary>
    public override ListViewDecorator GetListView()
    {
        return ListView;
    }
    #endregion
}
