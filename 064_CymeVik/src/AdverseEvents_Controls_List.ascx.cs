/*
 * Lists a subject's adverse-event rows through AdverseEventListView, which GetListView hands to
 * the base class. CanActivate is false whenever the current project hides adverse-event
 * information. Otherwise the base rule decides.
 */
using System.Web.UI.WebControls;

using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public class AdverseEvents_Controls_List : ParentListUserControl<Subject, AdverseEventDataSet.AdverseEventRow>
{
    protected AdverseEventListView ListView;

    public override bool CanActivate
    {
        get
        {
            if (!ContextManager.Current.CurrentProject.IsAdverseEventInfoShown)
            {
                return false;
            }
            return base.CanActivate;
        }
    }

    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        return ListView;
    }
}
