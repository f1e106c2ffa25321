/*
 * Edits a subject expression. Both save buttons store ShouldGoToPreviousPage in ViewState, then
 * call Save, which validates the page and has OnSave copy the Expression control into Entity. When
 * the expression asks to set values to unknown and the project already has subjects, a
 * confirmation dialog is shown instead, and PersistButton finishes the save with the chosen radio
 * value. Otherwise the changes persist at once. PersistChanges sends Entity to ProjectManager and
 * replaces the cached expression with the result.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;

using CymeVik.Business.Aspects;
using CymeVik.Business.Managers;
using CymeVik.Business.Managers.Variables;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Limits;
using CymeVik.Core;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;

public class Projects_UpdateExpression : UpdateEntityBasePage<VariableGroupSetExpression>
{
	protected ToolbarImageButton SaveAndReturnButton;
	protected ToolbarImageButton SaveAndContinueButton;
	protected LinkButton DialogCancelButton;
	protected LinkButton PersistButton;
	protected Projects_Controls_Expression Expression;
	protected UpdatePanel ConfirmStatusChangeUpdatePanel;
	protected Panel ConfirmStatusChangePanel;
	protected CymeVik.Web.UI.Controls.Input.Generic.RadioButtonList SetToUnknownRadioList;

	protected override IDictionary GetDataCacheParameters()
	{
		return ContextManager.Current.GetGlobalParameters();
	}

	protected override VariableGroupSetExpression GetEntity()
	{
		return DataCache.GetCachedObject(ProjectDataLoaders.Expression);
	}

	public override bool OnSave()
	{
		Expression.Save();
		
		return true;
	}
	
	private void AttemptToPersistChanges()
	{
	    // The method stops here when Save reports failure, and nothing is persisted.
	    var isValid = Save();

	    if (!isValid)
	    {
	        return;
	    }

        var expression = Entity;

        var shouldPersistWithConfirmation =
	        expression.ShouldAskToSetToUnknown &&
	        SubjectManager.DoesProjectHaveAnySubjects(expression.ProjectId);

	    if (shouldPersistWithConfirmation)
	    {
            ConfirmStatusChangePanel.Visible = true;
            ConfirmStatusChangeUpdatePanel.Update();

            ShowDialog("_confirmSubjectStatusChangeDialog");

	        return;
	    }
        
        PersistChanges(false);
	}

    private void PersistChanges(bool hadConfirmationDialog)
    {
        // This is true only after the dialog was shown and the radio value converts to true. The
        // direct path always passes false.
        var setVariablesToUnknown = hadConfirmationDialog && TypeConvert.ChangeType<bool>(SetToUnknownRadioList.SelectedValue);

        var updatedExpression = ProjectManager.UpdateProjectSubjectExpression(Entity, setVariablesToUnknown);

        // The returned expression replaces the cached one, so later reads of Entity see the
        // updated object.
        DataCache.ReplaceCachedObject(ProjectDataLoaders.Expression, updatedExpression);

        if (ShouldGoToPreviousPage)
        {
            SessionManager.PageHistory.ToPreviousPage();
        }
    }

	public override void Validate()
	{
		// The control's input is copied into Entity before base validation, but only while the
		// control is visible.
		if (Expression.Visible)
		{
			Expression.Save();
		}

		base.Validate();
	}

	protected void DialogCancelButton_Click(object sender, EventArgs e)
	{
        ConfirmStatusChangePanel.Visible = false;
        ConfirmStatusChangeUpdatePanel.Update();
    }

    protected void PersistButton_Click(object sender, EventArgs e)
	{
        PersistChanges(true);
	}

	protected void SaveAndContinueButton_Click(object sender, EventArgs e)
	{
	    ShouldGoToPreviousPage = false;
        AttemptToPersistChanges();
    }

	protected void SaveAndReturnButton_Click(object sender, EventArgs e)
	{
	    ShouldGoToPreviousPage = true;
        AttemptToPersistChanges();
    }

    private bool ShouldGoToPreviousPage
    {
        set { ViewState["ShouldGoToPreviousPage"] = value; }
        // A missing ViewState entry reads as false. Because ViewState survives postbacks,
        // PersistButton follows the choice made by whichever save button opened the dialog.
        get { return ((bool?)ViewState["ShouldGoToPreviousPage"] ?? false); }
    }
}
