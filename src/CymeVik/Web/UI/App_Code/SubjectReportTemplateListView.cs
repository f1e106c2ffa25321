/*
 * Plain ListView over IDescriptiveEntity items, deriving from neither the table variant nor the
 * paging variant.
 */
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class SubjectReportTemplateListView : ListView<IDescriptiveEntity>
    {

        /// <summary>
        /// Nested markup template whose Container is ListViewDataItem&lt;IDescriptiveEntity&gt;.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<IDescriptiveEntity>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
