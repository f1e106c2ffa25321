public partial class Medications_Controls_Attributes
{
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox TradeName;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox GenericName;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextArea Description;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox Code;
	protected CymeVik.Web.UI.Controls.Validators.CodeValidator CodeValidator;
	protected CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop UnitOfMeasure;
}
