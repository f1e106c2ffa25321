using System.Web.UI.WebControls;

namespace CymeVik.Web.App.Forms.Controls
{
  public partial class Print
  {
    protected CheckBox AddPageBeforeEachVariableGroupCheckBox;
    protected CheckBox SortVariableGroupsAlphabetically;
    protected ListView IntervalListView;
    protected ListView VariableGroupListView;
  }
}
