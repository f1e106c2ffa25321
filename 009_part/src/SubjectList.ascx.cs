using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data;
using CymeVik.Web.UI.ApplicationServerWrappers;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;

using SubjectSearchResultListView = App_Code.SubjectSearchResultListView;

public partial class Projects_Controls_SubjectList : ListUserControl<SubjectSearchResult>
{
    /// <summary>Gets the ListView to populate with data.</summary>
    /// <returns>The ListView to populate with data.</returns>
    public override ListViewDecorator GetListView()
    {
        // Hands the base list control the ListView declared in the markup for subject search
        // results.
        return this.ListView;
    }
}
