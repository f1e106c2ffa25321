/*
 * Table list view over ProjectDataSet.ProjectRow rows.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.App_Code
{
    public class ProjectListView : TableListView<ProjectDataSet.ProjectRow>
    {

        /// <summary>
        /// The setter only forwards, so the attributes are what this override changes: nested
        /// markup and a ListViewDataItem&lt;ProjectDataSet.ProjectRow&gt; container.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<ProjectDataSet.ProjectRow>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
