/*
 * Project list control: exposes its list view to the base class and filters rows by project name.
 */
using System;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.App.Projects.Controls
{
    public partial class List : ListUserControl<ProjectDataSet.ProjectRow>
    {
        public bool AllowNew { get; set; }
        
        public override ListViewDecorator GetListView()
        {
            return ListView;
        }

        protected void SubmitButton_Click(object sender, EventArgs e)
        {
            // A row matches when TextSearcher matches its ProjectName.
            PerformSearch(SearchText.Text,
                          p => TextSearcher.IsMatch(p.ProjectName));
        }
    }
}
