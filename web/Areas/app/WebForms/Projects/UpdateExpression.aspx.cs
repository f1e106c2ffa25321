/*
 * Edits a project's subject expression and commits it, sometimes only after a confirmation dialog.
 * Both toolbar save buttons record whether to return to the previous page and then run the page's
 * Save, whose OnSave saves the expression control. If the entity asks to set subjects to unknown
 * and the project has subjects, a dialog is shown, and the persist button later commits using the
 * radio choice. Otherwise the changes are committed at once. Committing updates through
 * ProjectManager, replaces the cached expression and navigates back when requested.
 */
using System;
using System.Collections;
using System.Web.UI.WebControls;
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;

public partial class Projects_UpdateExpression : UpdateEntityBasePage<VariableGroupSetExpression> {
	protected ToolbarImageButton SaveAndReturnButton;
	protected ToolbarImageButton SaveAndContinueButton;
	protected LinkButton DialogCancelButton;
	protected LinkButton PersistButton;
	protected System.Web.UI.HtmlControls.HtmlGenericControl ExpressionWarning;
	protected Projects_Controls_Expression Expression;
	protected System.Web.UI.UpdatePanel ConfirmStatusChangeUpdatePanel;
	protected System.Web.UI.WebControls.Panel ConfirmStatusChangePanel;
	protected CymeVik.Web.UI.Controls.Input.Generic.RadioButtonList SetToUnknownRadioList;

	/// <summary>
	/// Kept in view state so that the choice made on the save click survives the later postback
	/// from the dialog's persist button. Defaults to false.
	/// </summary>
	bool ShouldGoToPreviousPage {
		get { return (bool)(ViewState["ShouldGoToPreviousPage"] ?? false); }
		set { ViewState["ShouldGoToPreviousPage"] = value; }
	}

	public override bool OnSave() {
		Expression.Save();
		return true;
	}

	protected override IDictionary GetDataCacheParameters() {
		return ContextManager.Current.GetGlobalParameters();
	}

	protected override VariableGroupSetExpression GetEntity() {
		return DataCache.GetCachedObject(ProjectDataLoaders.Expression);
	}

	protected void DialogCancelButton_Click(object sender, EventArgs e) {
		ConfirmStatusChangePanel.Visible = false;
		ConfirmStatusChangeUpdatePanel.Update();
	}

	protected void PersistButton_Click(object sender, EventArgs e) {
		PersistChanges(true);
	}

	protected void SaveAndContinueButton_Click(object sender, EventArgs e) {
		ShouldGoToPreviousPage = false;
		AttemptToPersistChanges();
	}

	protected void SaveAndReturnButton_Click(object sender, EventArgs e) {
		ShouldGoToPreviousPage = true;
		AttemptToPersistChanges();
	}

	public override void Validate() {
		if (Expression.Visible)
			Expression.Save();

		base.Validate();
	}

	void AttemptToPersistChanges() {
		if (!Save())
			return;

		var variableGroupSetExpression = Entity;
		if (variableGroupSetExpression.ShouldAskToSetToUnknown && SubjectManager.DoesProjectHaveAnySubjects(variableGroupSetExpression.ProjectId)) {
			ConfirmStatusChangePanel.Visible = true;
			ConfirmStatusChangeUpdatePanel.Update();
			ShowDialog("_confirmSubjectStatusChangeDialog");
		} else {
			PersistChanges(false);
		}
	}

	void PersistChanges(bool hadConfirmationDialog) {
		// Without the dialog the radio list is ignored and setToUnknown stays false, since &&
		// skips converting its value.
		var setToUnknown = hadConfirmationDialog && TypeConvert.ChangeType<bool>(SetToUnknownRadioList.SelectedValue);

		var expression = ProjectManager.UpdateProjectSubjectExpression(Entity, setToUnknown);
		// The manager's returned expression replaces the cached one, so later GetEntity calls read
		// the updated object.
		DataCache.ReplaceCachedObject(ProjectDataLoaders.Expression, expression);

		if (ShouldGoToPreviousPage)
			SessionManager.PageHistory.ToPreviousPage();
	}
}
