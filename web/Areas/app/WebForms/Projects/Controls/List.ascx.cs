using CymeVik.Common.Core.Enums;
using CymeVik.Data.Value;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls.ListViews;

/// <summary>The List User Control class.</summary>
public partial class Projects_Controls_List : ListUserControl<ProjectDataSet.ProjectRow>
{
    /// <summary>Gets or sets a value indicating whether AllowNew.</summary>
    public bool AllowNew { get; set; }

    /// <summary>Gets the ListView to populate with data.</summary>
    /// <returns>The ListView to populate with data.</returns>
    public override ListViewDecorator GetListView()
    {
        // Hands the base list control the ListView declared in the markup for binding and paging.
        return this.ListView;
    }
}
