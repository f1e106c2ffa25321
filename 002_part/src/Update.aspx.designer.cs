/// <summary>
/// VariableGroups_Update class.
/// </summary>
/// <remarks>
/// Auto-generated class.
/// </remarks>
public partial class VariableGroups_Update {
}

/// <summary>
/// VariableGroups_Update class.
/// </summary>
public partial class VariableGroups_Update {
    
    /// <summary>
    /// SaveAndReturnButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton SaveAndReturnButton;
    
    /// <summary>
    /// SaveAndContinueButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton SaveAndContinueButton;
    
    /// <summary>
    /// RefreshButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Toolbar.RefreshButton RefreshButton;
    
    /// <summary>
    /// QuickEditButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton QuickEditButton;
    
    /// <summary>
    /// VariableExpressionToolButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton VariableExpressionToolButton;
    
    /// <summary>
    /// RefreshFromServerButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Toolbar.RefreshButton RefreshFromServerButton;
    
    /// <summary>
    /// DialogCancelButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.LinkButton DialogCancelButton;
    
    /// <summary>
    /// UpdateVariableButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.LinkButton UpdateVariableButton;
    
    /// <summary>
    /// ConfirmStatusChangeButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.LinkButton ConfirmStatusChangeButton;
    
    /// <summary>
    /// Versioner control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::VariableGroups_Controls_Versioner Versioner;
    
    /// <summary>
    /// EntitySummaryUpdatePanel control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.UpdatePanel EntitySummaryUpdatePanel;
    
    /// <summary>
    /// AttributesButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton AttributesButton;
    
    /// <summary>
    /// VariableListButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton VariableListButton;
    
    /// <summary>
    /// LayoutButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton LayoutButton;
    
    /// <summary>
    /// DependenciesButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton DependenciesButton;
    
    /// <summary>
    /// PreviewButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton PreviewButton;
    
    /// <summary>
    /// NavigationPanel control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
    
    /// <summary>
    /// Attributes control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::VariableGroups_Controls_Attributes Attributes;
    
    /// <summary>
    /// Dependencies control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::VariableGroups_Controls_Dependencies Dependencies;
    
    /// <summary>
    /// Layout control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::VariableGroups_Controls_Layout Layout;
    
    /// <summary>
    /// VariableList control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::Variables_Control_List VariableList;
    
    /// <summary>
    /// Preview control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::VariableGroups_Controls_Preview Preview;
    
    /// <summary>
    /// ActivatableControlPanel control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;
    
    /// <summary>
    /// ConfirmStatusChangeDialogChangeReason control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea ConfirmStatusChangeDialogChangeReason;
    
    /// <summary>
    /// SetToUnknownRadioList control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.RadioButtonList SetToUnknownRadioList;
    
    /// <summary>
    /// ConfirmStatusChangePanel control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Panel ConfirmStatusChangePanel;
    
    /// <summary>
    /// ConfirmStatusChangeUpdatePanel control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.UpdatePanel ConfirmStatusChangeUpdatePanel;
    
    /// <summary>
    /// VariableUpdate control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::Variables_Controls_Update VariableUpdate;
    
    /// <summary>
    /// VariableUpdatePanel control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.UpdatePanel VariableUpdatePanel;
    
    /// <summary>
    /// ChangeReason control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea ChangeReason;
    
    /// <summary>
    /// ChangeReasonPanel control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Panel ChangeReasonPanel;
    
    /// <summary>
    /// ChangeReasonUpdatePanel control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.UpdatePanel ChangeReasonUpdatePanel;
}
