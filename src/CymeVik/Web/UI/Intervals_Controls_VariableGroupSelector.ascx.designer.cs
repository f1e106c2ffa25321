namespace CymeVik.Web.UI
{

    public partial class Intervals_Controls_VariableGroupSelector
    {

        protected global::CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;

        protected global::CymeVik.Web.UI.App_Code.VariableGroupListView ListView;

    }

}
