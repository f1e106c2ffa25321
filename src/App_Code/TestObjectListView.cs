/*
 * List view of TestObject items. ItemTemplate is overridden only to declare
 * ListViewDataItem<TestObject> as its template container type, for data-binding expressions.
 */
using System.Web.UI;
using App_Code.TestData;
using CymeVik.Web.UI.Controls.ListViews;

namespace App_Code
{
  public class TestObjectListView : TableListView<TestObject>
  {
    
    #region Template Properties
    [TemplateContainer( typeof( ListViewDataItem<TestObject> ) )]
    public override System.Web.UI.ITemplate ItemTemplate
    {
      set
      {
        base.ItemTemplate = value;
      }
    } 
    #endregion
  }
}
