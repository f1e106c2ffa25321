using System.Web.UI;
using App_Code.TestData;

namespace App_Code
{
    /// <summary>
    /// Summary description for TestObjectListView
    /// </summary>
    public class TestObjectListView : CymeVik.Web.UI.Controls.ListViews.TableListView<TestObject>
    {
        /// <summary>
        /// Gets or sets the item template.
        /// </summary>
        /// <value>The item template.</value>
        [TemplateContainer(typeof(CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<TestObject>))]
        public override ITemplate ItemTemplate { set { base.ItemTemplate = value; } }
    }
}
