using System; 
using CymeVik.Business.SubjectsNS; 
using CymeVik.Web.UI.Core; 
using CymeVik.Web.UI.Core.UserControls; 
using CymeVik.Web.UI.Controls.ListViews;
 

/// <summary>
/// Lists the adverse events of a subject, bound through the AdverseEventListView.
/// </summary>
public class AdverseEvents_Controls_List :
    ParentListUserControl<Subject,
    CymeVik.Data.Xsd.AdverseEventDataSet.AdverseEventRow>
{
    protected CymeVik.Web.UI.App_Code.AdverseEventListView ListView;

    /// <summary>
    /// Gets a value that specifies whether this control
    /// should invoke the GetData method.
    /// </summary>
    /// <returns>Boolean value.</returns>
    public override bool CanActivate
    {
        get
        {
            // When the current project does not show adverse event info, the list never loads
            // data, whatever the base rules allow.
            if (!ContextManager.Current.CurrentProject.IsAdverseEventInfoShown ) return false;

            return base.CanActivate;
        }
    }

    /// <summary>
    /// Gets data-bound control.
    /// </summary>
    /// <returns>ListView object.</returns>
    public override ListViewDecorator GetListView()
    {
        return ListView;
    }
}
