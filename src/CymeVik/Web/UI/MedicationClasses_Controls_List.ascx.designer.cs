namespace CymeVik.Web.UI
{

    public partial class MedicationClasses_Controls_List
    {

        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox SearchText;

        protected global::CymeVik.Web.UI.App_Code.MedicationClassListView ListView;

        protected global::CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;

        protected global::CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton2;

    }

}
