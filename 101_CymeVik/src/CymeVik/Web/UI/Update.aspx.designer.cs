namespace CymeVik.Web.UI
{

    public partial class Intervals_Update
    {

        protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton SaveAndReturnButton;

        protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton SaveAndContinueButton;

        protected global::System.Web.UI.WebControls.LinkButton DialogCancelButton;

        protected global::System.Web.UI.WebControls.LinkButton ConfirmStatusChangeButton;

        protected global::System.Web.UI.WebControls.LinkButton ConfirmStatusChangeCancelButton;

        protected global::CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;

        protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton AttributesButton;

        protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton IntervalVariableGroupsButton;

        protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton IntervalExpressionButton;

        protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton ScreeningExpressionButton;

        protected global::CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;

        protected global::CymeVik.Web.UI.Intervals_Controls_Attributes AttributesList;

        protected global::CymeVik.Web.UI.Intervals_Controls_VariableGroupSelector VariableGroupSelector;

        protected global::CymeVik.Web.UI.Intervals_Controls_IntervalExpression IntervalExpressionControl;

        protected global::CymeVik.Web.UI.Intervals_Controls_ScreeningExpression ScreeningExpressionControl;

        protected global::System.Web.UI.UpdatePanel ConfirmStatusChangeUpdatePanel;

        protected global::System.Web.UI.WebControls.Panel ConfirmStatusChangePanel;

        protected global::CymeVik.Web.UI.Controls.Input.Generic.RadioButtonList SetToUnknownRadioList;

    }

}
