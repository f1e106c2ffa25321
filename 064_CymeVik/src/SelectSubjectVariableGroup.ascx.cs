using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.VariablesNS;
using CymeVik.Business.VariablesNS.SubjectSummaryDataEntry;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Extensions;
using CymeVik.Common.Core.Logging;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Controls.Standard;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Applications.UserSessions;
using CymeVik.Web.UI.Core.EntityManaging;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Utils;
using CheckBox = CymeVik.Web.UI.Controls.Input.Generic.CheckBox;
using Image = CymeVik.Web.UI.Controls.Standard.Image;

/// <summary>
/// Lists a subject's variable groups with sign/unsign checkboxes. Validate must pass, by matching
/// the typed password, before Save applies the checkbox states.
/// </summary>
public class Subjects_Controls_DataCollectionSummary : UpdateEntityUserControl<DataCollectionSummary>
{
	protected VariableGroups_Controls_SignChangeReason ChangeReason;
	protected PlaceHolder PlaceHolder1;
	protected Image Image1;
	protected Image Image2;
	protected ListView HeaderListView;
	protected ListView RowsListView;

	/// <summary>
	/// Show the change reason panel if the current project uses change reasons
	/// </summary>
	public bool ShowChangeReason
	{
		get { return ContextManager.Current.CurrentProject.UseChangeReason; }
	}

	/// <summary>
	/// Indicates if the screen is in view or edit mode. This is used to disable the buttons when a user selects the edit mode
	/// </summary>
	public bool EditMode
	{
		// A missing ViewState entry reads as false, so the control starts in view mode.
		get { return (ViewState["EditMode"] != null && (bool) ViewState["EditMode"]); }
		set { ViewState["EditMode"] = value; }
	}

	public Subject Subject
	{
		get { return DataCache.GetCachedObject<int, ProjectRoles, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData); }
	}

	public int SubjectId { get; set; }

	public override bool Validate()
	{
		// Check if the password matches the logged in user
		var loginResult = SessionManager.AuthorizationContext.LoginResult;
		// A wrong password adds a failed validator and returns at once, so base validation never
		// runs and nothing is signed.
		if (!CymeVik.Common.Core.Encryption.PasswordHash.DoesPasswordMatch(ChangeReason.Password, loginResult.HashedPassword))
		{
			Page.Validators.Add(new FailedValidation("InvalidPassword"));
			return false;
		}

		return base.Validate();
	}

	public override void Save()
	{
		// find all checkboxes
		IList<CheckBox> checkBoxes = ControlUtils.FindAllControls<CheckBox>(RowsListView);
		int userId = UserId;
		string changeReason = ChangeReason.ChangeReason; // Can be empty for unsigning changes if that is the configuration 

		foreach (var cb in checkBoxes)
		{
			// Hidden checkboxes are skipped, so their groups are neither signed nor unsigned.
			if (!cb.Visible)
			{
				continue;
			}

			// ItemData holds "groupId" for a project-level group or "groupId,encounterId" for an
			// encounter group. For example, "12,40" targets group 12 in encounter 40. Either way
			// the manager gets the negated checkbox state.
			string[] itemData = cb.ItemData.Split(',');
			// Get the ID for the variable group
			int variableGroupId = TypeConvert.ChangeType<int>(itemData[0]);

			// Is this for a project subject variable group?
			if (itemData.Length == 1)
			{
				// This is a project subject, so we need to sign at the project level
				// Sign/Unsign
				SubjectDataEntryManager.SignProjectSubjectVariableGroup(Subject.Enrollment.ProjectSubject.ProjectId, Subject.SubjectId, variableGroupId, userId, !cb.Checked, changeReason);
			}
			else
			{
				// This should sign an encounter
				int encounterId = TypeConvert.ChangeType<int>(itemData[1]);
				// sign or unsign
				EncounterDataEntryManager.SignEncounterVariableGroup(encounterId, variableGroupId, userId, !cb.Checked, changeReason);
			}
		}
	}

	/// <summary>
	/// Modifies the state of the buttons if the switch to edit mode is enabled
	/// </summary>
	private void Page_Load(object sender, EventArgs e)
	{
		// Only on postback with EditMode set is every IconButton in this control hidden, not just
		// disabled.
		if (IsPostBack)
		{
			// If Edit mode is set, then disable buttons
			if (EditMode)
			{
				var buttons = ControlUtils.FindAllControls<IconButton>(this);

				foreach (IconButton button in buttons)
				{
					button.Visible = false;
				}
			}
		}
	}

	/// <summary>
	/// Helper method to return the label of the text so we don't have to use DataBind
	/// </summary>
	protected string GetLabel(string resourceKey)
	{
		return ResourceContext.ResourceProvider.GetText(ResourceType.DataDictionaryDisplayText, resourceKey);
	}

	protected string GetVariableGroupClass(int variableGroupId)
	{
		// The status enum name is returned as the CSS class.
		var status = Entity.GetProjectSubjectDataCompletionStatus(variableGroupId);
		return status.ToString();
	}

	protected string GetVariableGroupClass(ListViewDataItem container)
	{
		// get the parent item from the header list view, which will give us the variableGroupId
		var parentContainer = ((ListViewDataItem)container.NamingContainer.NamingContainer);
		// The header list view binds dictionary entries keyed by variable group id, and this row's
		// grandparent naming container is that header item.
		DictionaryEntry itemKey = (DictionaryEntry) parentContainer.DataItem;
		int variableGroupId = (int) itemKey.Key;

		IntervalEncounter encounter = (IntervalEncounter) container.DataItem;

		// EncounterId.Value throws if the row has no encounter.
		var status = Entity.GetEncounterDataCompletionStatus(encounter.EncounterId.Value, variableGroupId);
		return status.ToString();
	}

	/// <summary>
	/// True only for a signable group that is unsigned with the Signing role, or signed with the
	/// Unsigning role. Roles are checked for the current project and the subject's site.
	/// </summary>
	protected bool CanModifyIsSignedFlag(ListViewDataItem container, bool isProjectVariableGroup)
	{
		if (isProjectVariableGroup)
		{
			// get the variableGroupId from the item itself
			int variableGroupId = (int) ((DictionaryEntry) container.DataItem).Key;

			// We can only sign once
			if (Entity.IsProjectSubjectVariableGroupSignable(variableGroupId) && !Entity.IsProjectSubjectVariableGroupSigned(variableGroupId) && SessionManager.AuthorizationContext.HasRole(SystemRole.Signing, ContextManager.Current.CurrentProjectId, Subject.Enrollment.ProjectSubject.SiteId))
			{
				return true;
			}
			// If it is signed, we can unsign
			else if (Entity.IsProjectSubjectVariableGroupSignable(variableGroupId) && Entity.IsProjectSubjectVariableGroupSigned(variableGroupId) && SessionManager.AuthorizationContext.HasRole(SystemRole.Unsigning, ContextManager.Current.CurrentProjectId, Subject.Enrollment.ProjectSubject.SiteId))
			{
				return true;
			}
		}
		else
		{
			// get the parent item from the header list view, which will give us the variableGroupId
			int variableGroupId = (int) ((DictionaryEntry) ((ListViewDataItem) container.NamingContainer.NamingContainer).DataItem).Key;

			// Eval reads the item currently being data-bound, so this works only during binding.
			int encounterId = (int) Eval("EncounterId");
			// We can only sign once
			if (Entity.IsEncounterVariableGroupSignable(encounterId, variableGroupId) && !Entity.IsEncounterVariableGroupSigned(encounterId, variableGroupId) && SessionManager.AuthorizationContext.HasRole(SystemRole.Signing, ContextManager.Current.CurrentProjectId, Subject.Enrollment.ProjectSubject.SiteId))
			{
				return true;
			}
			// If it is signed, we can unsign
			else if (Entity.IsEncounterVariableGroupSignable(encounterId, variableGroupId) && Entity.IsEncounterVariableGroupSigned(encounterId, variableGroupId) && SessionManager.AuthorizationContext.HasRole(SystemRole.Unsigning, ContextManager.Current.CurrentProjectId, Subject.Enrollment.ProjectSubject.SiteId))
			{
				return true;
			}

		}

		// Groups that are not signable, or where the user lacks the matching role, cannot be
		// changed.
		return false;
	}
}
