/*
 * Table list view over SubjectSearchResult items, with only the item template re-declared for
 * typed binding.
 */
using CymeVik.Web.UI.Controls.ListViews;



namespace CymeVik.Web.UI.App_Code {
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using CymeVik.Web.UI;
    using Telerik.Web.UI;
    using CymeVik.Business.Subjects;
    
    
    public class SubjectSearchResultListView : TableListView<SubjectSearchResult> {

        /// <summary>
        /// Markup nests the template, binding expressions see Container as
        /// ListViewDataItem&lt;SubjectSearchResult&gt;, and the setter forwards the template to the
        /// base.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<SubjectSearchResult>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
