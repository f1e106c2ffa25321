public partial class Variables_Controls_ChangeReasons
{
    protected global::CymeVik.Web.UI.App_Code.ChangedValueListView ListView;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox ChangeReason;
}
