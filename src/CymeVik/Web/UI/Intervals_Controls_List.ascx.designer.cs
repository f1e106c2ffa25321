namespace CymeVik.Web.UI
{

    public partial class Intervals_Controls_List
    {

        protected global::CymeVik.Web.UI.Controls.Buttons.NewButton NewIntervalButton;

        protected global::CymeVik.Web.UI.App_Code.IntervalListView ListView;

        protected global::CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;

    }

}
