/*
 * Derives from PagingListView rather than TableListView, and lists SubjectMruObject items.
 */
using CymeVik.Web.UI.Controls.ListViews;
using static CymeVik.Web.UI.Core.UserPreference;

namespace CymeVik.Web.UI.App_Code
{
    public class MruListView : PagingListView<SubjectMruObject>
    {


        /// <summary>
        /// The template container is ListViewDataItem&lt;SubjectMruObject&gt;, which gives typed
        /// binding.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<SubjectMruObject>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
