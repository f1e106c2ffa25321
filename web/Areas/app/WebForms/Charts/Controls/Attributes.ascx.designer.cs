public partial class Charts_Controls_Attributes {
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Name;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea Description;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Code;

    protected global::CymeVik.Web.UI.Controls.Input.DataBound.EntityDrop DataViewDrop;
}
