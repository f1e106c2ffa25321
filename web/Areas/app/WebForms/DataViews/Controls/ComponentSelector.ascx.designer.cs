public partial class DataViews_Controls_ComponentSelector
{
    protected global::System.Web.UI.WebControls.DropDownList ColumnsDrop;
    protected global::CymeVik.Web.UI.Controls.Buttons.Button AddColumnButton;
    protected global::System.Web.UI.WebControls.DropDownList RowsDrop;
    protected global::System.Web.UI.WebControls.DropDownList AggregationMethodDrop;
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox DecimalPoints;
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox DecimalPoints2;
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Template;
    protected global::CymeVik.Web.UI.Controls.Buttons.Button AddItemButton;
}
