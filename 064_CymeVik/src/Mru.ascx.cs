/*
 * Lists SubjectMruObject entries from user preferences, supplying the markup's ListView to the
 * base list control through the GetListView override.
 */
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Entities;

using CymeVik.Common.Core.StudyPages;
using CymeVik.Common.Core.Studies;

/// <summary>
/// Summary description for Subjects_Controls_Mru
/// </summary>
public partial class Subjects_Controls_Mru : ListUserControl<UserPreference.SubjectMruObject>
{

    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        return this.ListView;
    }

}
