using System;
using System.Collections;

using CymeVik.Common.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Business.Variables;
using CymeVik.Business.Managers;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Security;

public partial class Projects_UpdateExpression : UpdateEntityBasePage<VariableGroupSetExpression> {

	#region properties

	// used to determine which Page to go to after persisting. If true, will go to the previous page
	private bool ShouldGoToPreviousPage {
		// The value is kept in ViewState because the confirmation dialog posts back separately
		// from the save button. A missing value means staying on the page.
		get { return ((bool?)ViewState["ShouldGoToPreviousPage"]) ?? false; }
		set { ViewState["ShouldGoToPreviousPage"] = value; }
	}

	#endregion

	#region save methods

	public override bool OnSave() {
		// we use the Expression control's save method because it performs extra operations
		Expression.Save();
		return true;
	}

	protected override IDictionary GetDataCacheParameters() {
		return ContextManager.Current.GetGlobalParameters();
	}

	protected override VariableGroupSetExpression GetEntity() {
		var expression = DataCache.GetCachedObject<int, int, int, VariableGroupSetExpression>(ProjectDataLoaders.Expression);
		return expression;
	}

	#endregion

	#region events

	protected void DialogCancelButton_Click(object sender, EventArgs e) {
		// hide the panel and its inner update panel
		ConfirmStatusChangePanel.Visible = false;
		// A conditional update panel does not refresh by itself, so the hidden state must be
		// pushed to the client.
		ConfirmStatusChangeUpdatePanel.Update();
	}

	protected void PersistButton_Click(object sender, EventArgs e) {
		// Reached only from the confirmation dialog, so the radio choice about resetting results
		// applies. ShouldGoToPreviousPage keeps the value set by the save button that opened the
		// dialog.
		PersistChanges(true);
	}

	/// <summary>
	/// This event does not explicitly navigate to the next page, unlike SaveAndReturnButton.
	/// This is to explicitly stay on this page. Allows the user to save, review the page, and save again without
	/// navigating to a new page.
	/// </summary>
	protected void SaveAndContinueButton_Click(object sender, EventArgs e) {
		// Set before persisting because PersistChanges reads it, possibly on a later postback
		// after the dialog.
		ShouldGoToPreviousPage = false;
		AttemptToPersistChanges();
	}
	
	/// <summary>
	/// This event navigates back to the previous page once the changes have been persisted.
	/// </summary>
	protected void SaveAndReturnButton_Click(object sender, EventArgs e) {
		ShouldGoToPreviousPage = true;
		AttemptToPersistChanges();
	}

	#endregion

	/// <summary>
	/// Perform the data update on the expression. This is in addition to what we do in the override of OnSave() because we want
	/// the expression Data to be immediately accessible to the user in order for them to verify the data before saving. We do *not* want
	/// to persist the expression data here as that would go around possible saving errors etc.
	/// </summary>
	public override void Validate() {
		// update the expression component if the component is visible
		// otherwise, skip this
		if (Expression.Visible) {
			// When the control is hidden its state is not current, so writing it back would
			// overwrite the entity.
			Expression.Save();
		}

		base.Validate();
	}

	#region private methods

	/// <summary>
	/// Shared by the save buttons.
	/// 
	/// This performs the following operations in order:
	/// 1. validate the page 
	/// 2. save things (performed by the Save method). This will also bind data to the entity.
	/// 3. check to see if the expression should ask to set subjects to Unknown. If so and the project has subjects
	///	then we need to show the popup
	/// 4. otherwise persist the changes, which replaces the Entity in the datacache and goes to the previous page if requested
	/// </summary>
	private void AttemptToPersistChanges() {
		// step 1 and 2 from above comments
		if (!Save()) {
			// invalid page, stop and return to the same page. This occurs if validations fail
			return;
		}
		
		// Entity is read after Save() so it reflects the values just bound from the page.
		var expression = Entity;
		
		// value reassigned to another variable with associated subjects. Prompt user for action to take
		if (expression.ShouldAskToSetToUnknown && SubjectManager.DoesProjectHaveAnySubjects(expression.ProjectId)) {
			ConfirmStatusChangePanel.Visible = true;
			// The panel must be made visible and refreshed before the dialog script runs, or the
			// dialog has no content to show.
			ConfirmStatusChangeUpdatePanel.Update();

			// show the confirmation dialog. Based upon what the user selects will determine what happens to the subjects
			ShowDialog("_confirmSubjectStatusChangeDialog");
		}
		else {
			// no reassignments/empty/default data validation state and can persist without worrying about existing subjects
			PersistChanges(false);
		}
	}

	private void PersistChanges(bool hadConfirmationDialog) {
		// Without the dialog the radio list is never read, so results are never reset on that
		// path.
		var shouldSetSubjectPreSetResultToUnknownIfHasPreSetResultValue = hadConfirmationDialog && SetToUnknownRadioList.SelectedValue.ChangeType<bool>();
		var expression = ProjectManager.UpdateProjectSubjectExpression(Entity, shouldSetSubjectPreSetResultToUnknownIfHasPreSetResultValue);
		
		// since we've made changes to the database, the DataCache must be updated with these new values. If not, then
		// on next page access, it refers the old values and doesn't show/display them
		DataCache.ReplaceCachedObject(ProjectDataLoaders.Expression, expression);

		// finally go back to the previous page if requested
		if (ShouldGoToPreviousPage) {
			SessionManager.PageHistory.ToPreviousPage();
		}
	}

	#endregion
}
