namespace CymeVik.Web.UI
{

    public partial class MedicationClasses_Controls_Attributes
    {

        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox MedicationClassName;

        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea Description;

    }

}
