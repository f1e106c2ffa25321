/*
 * Edits one variable group held in the page's data cache, with the attributes, variable list,
 * copy, layout, dependencies and preview panels all working on that cached entity. Saving runs
 * through AttemptToPersistChanges, which stores the chosen action in view state and then either
 * persists at once or opens the status-confirmation or change-reason dialog.
 * ConfirmStatusChangeButton_Click picks the stored action back up on the next postback. Variable
 * edits happen on the cached entity, with an "EntityCopy" snapshot that cancel restores. Version
 * commands call VariableGroupManager and redirect to the page for the resulting identity.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Web.App.Variables.Controls;
using CymeVik.Web.App.VariableGroups.Controls;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.VariablePanel;
using CymeVik.Web.UI.Core.UserControls;

#endregion

namespace CymeVik.Web.App.VariableGroups
{
	public class Update : UpdateEntityBasePage<Business.Variables.VariableGroup>
	{
		/// <summary>
		/// Cache key for the edited group: GetEntity, PersistChanges, the cancel handler and the
		/// versioner all read or replace the entity through it.
		/// </summary>
		public static readonly Function<int, Identity, Business.Variables.VariableGroup> DataLoader = VariableGroupsDataLoaders.GetVariableGroup;

		/// <summary>
		/// Cache key for the int id of the variable open in the variable dialog, read back by
		/// VariableUpdate_GetData.
		/// </summary>
		private const string VariableIdentityCacheName = "VariableIdentity";
		/// <summary>
		/// Built once per request by VariableMetaDataScript.
		/// </summary>
		private string _variableGroupsArray;

		protected new ToolbarImageButton SaveAndReturnButton;
		protected new ToolbarImageButton SaveAndContinueButton;
		protected RefreshButton RefreshButton;
		protected ToolbarImageButton QuickEditButton;
		protected ToolbarImageButton VariableExpressionToolButton;
		protected RefreshButton RefreshFromServerButton;
		protected LinkButton DialogCancelButton;
		protected LinkButton UpdateVariableButton;
		protected LinkButton ConfirmStatusChangeButton;
		protected UpdatePanel EntitySummaryUpdatePanel;
		protected VariableGroups_Controls_Versioner Versioner;
		protected NavigationPanel NavigationPanel;
		protected CymeVik.Web.UI.Controls.Buttons.ActivationButton AttributesButton;
		protected CymeVik.Web.UI.Controls.Buttons.ActivationButton VariableListButton;
		protected CymeVik.Web.UI.Controls.Buttons.ActivationButton CopyVariablesButton;
		protected CymeVik.Web.UI.Controls.Buttons.ActivationButton LayoutButton;
		protected CymeVik.Web.UI.Controls.Buttons.ActivationButton DependenciesButton;
		protected CymeVik.Web.UI.Controls.Buttons.ActivationButton PreviewButton;
		protected ActivatableControlPanel ActivatableControlPanel;
		protected VariableGroups_Controls_Attributes Attributes;
		protected VariableGroups_Controls_Dependencies Dependencies;
		protected VariableGroups_Controls_Layout Layout;
		protected Variables_Control_List VariableList;
		protected CymeVik.Web.App.Variables.Controls.CopyVariables CopyVariables;
		protected CymeVik.Web.App.VariableGroups.Controls.Preview Preview;
		protected UpdatePanel ConfirmStatusChangeUpdatePanel;
		protected Panel ConfirmStatusChangePanel;
		protected TextArea ConfirmStatusChangeDialogChangeReason;
		protected CymeVik.Web.UI.Controls.Input.Generic.RadioButtonList SetToUnknownRadioList;
		protected UpdatePanel VariableUpdatePanel;
		protected CymeVik.Web.App.Variables.Controls.Update VariableUpdate;
		protected UpdatePanel ChangeReasonUpdatePanel;
		protected Panel ChangeReasonPanel;
		protected TextArea ChangeReason;

		protected bool IsReadOnly
		{
			get
			{
				var variableGroup = Entity;
				var isSiteVariableGroup = (Entity.Category == VariableGroupCategory.SiteVariableGroup) || (Entity.Category == VariableGroupCategory.SiteAndSubjectVariableGroup);
				// True when a versioned group cannot be published, or when a site or
				// site-and-subject group belongs to a project whose IsSlave is set.
				return (variableGroup.IsVersioned && (!variableGroup.CanPublish)) || (isSiteVariableGroup && ProjectValue.IsSlave);
			}
		}

		protected bool IsUniversalVariableGroup
		{
			get
			{
				var variableGroup = Entity;
				// The subject-specific universal category counts too; OnDataBinding uses this to
				// move the remembered panel off CopyVariables.
				return (variableGroup.Category == VariableGroupCategory.UniversalVariableGroup) ||
				       (variableGroup.Category == VariableGroupCategory.SubjectSpecificUniversaVariableGroup);
			}
		}

		protected bool UseChangeReason
		{
			get
			{
				// A null ProjectValue gives false; both change reasons and versioning must be on.
				return ((ProjectValue != null) && ProjectValue.UseChangeReason && ProjectValue.UseVersioning);
			}
		}

		protected string VariableMetaDataScript
		{
			get
			{
				if (_variableGroupsArray == null)
				{
					// The single entity goes in as a one-element array, and the result is indented
					// three levels.
					_variableGroupsArray = VariableMetaDataJavaScriptBuilder.GetVariableGroupsArray(new[] {Entity});
					_variableGroupsArray = StringUtils.Indent(3, _variableGroupsArray);
				}
				return _variableGroupsArray;
			}
		}

		private string PostPersistAction
		{
			// Kept in ViewState so the action picked on the first click survives the dialog
			// postback; when unset it reads as an empty string, which matches none of the handled
			// actions.
			get { return ViewState["PostPersistAction"] != null ? (string) ViewState["PostPersistAction"] : ""; }
			set { ViewState["PostPersistAction"] = value; }
		}

		/// <summary>
		/// Writes nothing itself; database writes go through PersistChanges.
		/// </summary>
		public override bool OnSave()
		{
			return true;
		}

		public void PersistChanges(VariableGroupRequirednessChanges effectiveChange)
		{
			var current = Entity;
			// Read from the entity before it is replaced by the persisted copy.
			var isNewObject = !EntityIdManager.IsIdForPersistedEntity(current.VariableGroupId);

			var persistedVariableGroup = VariableGroupManager.UpdateDataAndRecreateVariableGroup(current, effectiveChange);
			// Later reads of Entity then see the persisted group and its ids.
			DataCache.ReplaceCachedObject(DataLoader, persistedVariableGroup);

			// A new group is reloaded under its new identity, unless the action was SaveAndReturn,
			// whose caller navigates back instead.
			if (isNewObject && (PostPersistAction != "SaveAndReturn"))
			{
				ReloadPage(persistedVariableGroup.VariableGroupIdentity);
			}
		}

		protected override IDictionary GetDataCacheParameters()
		{
			var parameters = ContextManager.Current.GetGlobalParameters();
			var identity = (Identity) EntityId;
			// Keys the cache per group identity.
			parameters.Add("variableGroupIdentity", identity);
			return parameters;
		}

		protected override Business.Variables.VariableGroup GetEntity()
		{
			// With no EntityId a new group is being created; it is built and cached only once, so
			// later postbacks keep the same unsaved object.
			if (!PageParameters.Get<int?>("EntityId").HasValue)
			{
				if (!DataCache.Contains(DataLoader))
				{
					var projectId = PageParameters.Get<int?>("ProjectId");
					// Versioning is on only when a ProjectId is given and that project's cached
					// value has UseVersioning.
					var useVersioning = (projectId.HasValue && ProjectValueCache.GetValue(projectId.Value).UseVersioning);
					var variableGroupCategory = PageParameters.Get<VariableGroupCategory>("VariableGroupCategory");
					DataCache.AddCachedObject(DataLoader, new Business.Variables.VariableGroup(UserId, CustomerId, projectId, useVersioning, variableGroupCategory));
				}
			}
			return DataCache.GetCachedObject(DataLoader, true);
		}

		protected override void OnPreRender(EventArgs e)
		{
			if (IsPostBack && Preview.IsActive)
			{
				// Rebinds so the preview reflects edits made by this postback's handlers.
				Preview.ReDataBind();
			}

			// Runs on every render, after all handlers, so the summary matches the final entity.
			EntitySummaryUpdatePanel.Update();
			EntitySummaryUpdatePanel.DataBind();
			base.OnPreRender(e);
		}

		protected void DialogCancelButton_Click(object sender, EventArgs e)
		{
			// A snapshot exists only while the variable dialog is open; cancelling restores it,
			// which discards variable edits and any variable newly created there. Without a
			// snapshot, the cancel came from the status or change-reason dialog, and those panels
			// are just hidden.
			if (DataCache.Contains("EntityCopy"))
			{
				var backupEntity = DataCache.GetCachedObject<Business.Variables.VariableGroup>("EntityCopy");
				DataCache.Remove("EntityCopy");
				DataCache.ReplaceCachedObject(DataLoader, backupEntity);
				VariableUpdate.Visible = false;
				VariableList.ReDataBind();
			}
			else
			{
				ConfirmStatusChangePanel.Visible = false;
				ConfirmStatusChangeUpdatePanel.Update();

				ChangeReasonPanel.Visible = false;
				ChangeReasonUpdatePanel.Update();
			}
		}

		protected override void OnDataBinding(EventArgs e)
		{
			// Applies only on first load of a universal group whose remembered active panel is
			// CopyVariables.
			if (IsUniversalVariableGroup && (!IsPostBack) && CopyVariables.Visible && (UserPreference.GetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, "") == CopyVariables.ID))
			{
				//Remove the persisted value for CopyVariables in the activatablecontrolpanel because CopyVariables is not allowed.
				UserPreference.SetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, Attributes.ID);
			}
			base.OnDataBinding(e);
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				// A new group always opens on the Attributes panel.
				if (!EntityId.HasValue)
				{
					//Creating a new variable group.
					UserPreference.SetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, Attributes.ID);
				}

				// Checked once on first load; the flags stay in the data cache for later
				// postbacks.
				SetIsDeathDateAndDiscontinuationSetInCache();
			}
			else
			{
				if (VariableList.IsActive)
					{
						VariableList.ReDataBind();
					}
			}
		}

		protected void ConfirmStatusChangeButton_Click(object sender, EventArgs e)
		{
			// The status confirmation resumes a pending save with the user's set-to-unknown
			// choice. For Publish, the panel's visibility tells the two dialogs apart. Trace:
			// Publish saves here, then opens the change-reason dialog, which hides nothing here.
			// Its confirm comes back with the panel hidden, so it takes the else branch.
			if (PostPersistAction == "SaveAndReturn" || PostPersistAction == "SaveAndContinue"
				|| (PostPersistAction == "Publish" && ConfirmStatusChangePanel.Visible))
			{
				var setToUnknown = TypeConvert.ChangeType<bool>(SetToUnknownRadioList.SelectedValue);
				ConfirmStatusChangePanel.Visible = false;
				ConfirmStatusChangeUpdatePanel.Update();
				SaveToDatabase(setToUnknown);
				if (PostPersistAction == "Publish")
				{
					HandleChangeReasonVersioningAndReload("Publish");
				}
				if (PostPersistAction == "SaveAndReturn")
				{
					SessionManager.PageHistory.ToPreviousPage();
				}
			}
			else
			{
				// Reached from the change-reason dialog; its text goes with the stored action.
				HandleChangeReasonVersioningAndReload(PostPersistAction, ChangeReason.Text);
			}
		}

		protected void RefreshButton_Click(object sender, EventArgs e)
		{
			if (VariableList.Visible)
			{
				// Writes pending list edits into the entity before rebinding; RefreshFromServer
				// only rebinds.
				VariableList.Save();
				VariableList.ReDataBind();
			}
		}

		protected void RefreshFromServerButton_Click(object sender, EventArgs e)
		{
			if (VariableList.Visible)
			{
				VariableList.ReDataBind();
			}

			if (Dependencies.Visible)
			{
				Dependencies.ReDataBind();
				// Validators are run against the freshly rebound dependencies.
				Page.Validate();
			}
			

			if (Layout.Visible)
			{
				Layout.ReDataBind();
			}
		}

		protected void SaveAndContinue_Click(object sender, EventArgs e)
		{
			// False while a dialog is open, so the rebind waits until the save finishes.
			if (AttemptToPersistChanges("SaveAndContinue"))
			{
				if (VariableList.Visible)
				{
					VariableList.ReDataBind();
				}
			}
		}

		protected void SaveAndReturn_Click(object sender, EventArgs e)
		{
			if (AttemptToPersistChanges("SaveAndReturn"))
			{
				// When a dialog opened instead, ConfirmStatusChangeButton_Click does the
				// navigation after saving.
				SessionManager.PageHistory.ToPreviousPage();
			}
		}

		/// <summary>
		/// Choosing "set to unknown" applies the computed requiredness changes; otherwise
		/// effectiveChange stays at NoChange.
		/// </summary>
		protected void SaveToDatabase(bool setToUnknown)
		{
			//By default, the change to be effected to variable group's content is NoChange.
			VariableGroupRequirednessChanges effectiveChange = VariableGroupRequirednessChanges.NoChange;

			//Depending on the setToUnknown selection we would need to set fields in variables to unknown OR
			//ask the user to retry with the correct selection
			if (setToUnknown)
			{
				// Without set-to-unknown, the requiredness changes are not applied.
				effectiveChange = Entity.CalculateRequirednessChanges();
			}

			PersistChanges(effectiveChange);
		}

		protected void UpdateVariableButton_Click(object sender, EventArgs e)
		{
			if (PerformValidate())
			{
				// Dropping the snapshot makes the dialog's edits permanent on the cached entity; a
				// later cancel has nothing to restore.
				DataCache.Remove("EntityCopy");
				VariableUpdate.Save();

				VariableUpdate.Visible = false;
				VariableUpdatePanel.Update();
				VariableList.ReDataBind();
				ActivatableControlPanel.Update();

				ForceDirty();

				CloseDialog("_variableUpdateDialog");
			}
			else
			{
				// Joins the messages of every failing validator on the page.
				var validationMessages = new System.Text.StringBuilder();
				foreach (IValidator validator in Page.Validators)
				{
					if (!validator.IsValid)
					{
						validationMessages.Append(validator.ErrorMessage).Append("<br/>");
					}
				}

				// Line breaks become literal \r\n escapes and quotes are escaped, so the text fits
				// the single-quoted JavaScript argument. For example, "Name is required<br/>"
				// becomes Name is required\r\n.
				validationMessages.Replace("\r\n", @"\r\n");
				validationMessages.Replace("<br>", @"\r\n");
				validationMessages.Replace("<br/>", @"\r\n");
				validationMessages.Replace("'", @"\'");

				string script = $"{"variableUpdateDialog_ShowServerSideValidationError"}('{validationMessages}')";

				ScriptManager.RegisterStartupScript(this, GetType(), "variableUpdateDialog_ShowServerSideValidationError", script, true);
			}
		}

		protected void VariableList_CopyItem(int entityId, object sender, EventArgs e)
		{
			var variableIdentity = (Identity) entityId;
			Entity.CopyVariableFromThisVariableGroup(variableIdentity);
			VariableList.ReDataBind();
		}

		protected void VariableList_DeleteItem(int entityId, object sender, EventArgs e)
		{
			var variableIdentity = (Identity) entityId;
			Entity.DeleteVariable(variableIdentity);
			VariableList.ReDataBind();
		}

		protected void VariableList_ItemCommand(object sender, ListViewCommandEventArgs e)
		{
			var source = (ListView) sender;
			if (e.CommandName == "SelectItem")
			{
				// The row's data key is the variable id; VariableUpdate_GetData reads it back.
				var variableId = ControlUtils.GetDataKey<int>(source, e.Item);
				DataCache.ReplaceCachedObject(VariableIdentityCacheName, variableId);
				VariableUpdate.Visible = true;
				VariableUpdatePanel.Update();

				VariableUpdate.ReDataBind();

				// Snapshot taken before editing, so cancel can restore it.
				DataCache.AddCachedObject("EntityCopy", Entity.Copy());
				ShowDialog("_variableUpdateDialog");
			}
		}

		protected void VariableList_NewItem(object sender, EventArgs e)
		{
			// Taken before the variable is created, so cancel also removes the new variable.
			DataCache.AddCachedObject("EntityCopy", Entity.Copy());

			var newVariable = Entity.CreateNewVariable();
			// New variables start optional with layout template 0.
			newVariable.RequiredType = RequiredType.Optional;
			newVariable.LayoutTemplateId = 0;

			// Stored as int? to match the type VariableUpdate_GetData reads.
			DataCache.ReplaceCachedObject(VariableIdentityCacheName, (int?) newVariable.VariableIdentity);

			VariableUpdate.Visible = true;
			VariableUpdatePanel.Update();

			VariableUpdate.ReDataBind();

			ShowDialog("_variableUpdateDialog");
		}

		protected Business.Variables.Variable VariableUpdate_GetData()
		{
			// Null when no variable is selected; the update control then gets null.
			var id = DataCache.GetCachedObject<int?>(VariableIdentityCacheName);
			if (id == null)
			{
				return null;
			}
			return Entity.GetVariable((Identity) id.Value);
		}

		protected void Versioner_ItemCommand(object sender, ItemCommandEventArgs e)
		{
			if (e.CommandName == "Change")
			{
				var identity = (Identity) e.CommandArgument;
				ReloadPage(identity);
			}
			else if (e.CommandName == "New")
			{
				// The new version replaces the cached entity and is persisted with no requiredness
				// change. The page then reloads with the identity read from the updated entity.
				DataCache.ReplaceCachedObject(DataLoader, Entity.CreateNewVersion());
				PersistChanges(VariableGroupRequirednessChanges.None);
				ReloadPage(Entity.VariableGroupIdentity);
			}
			else if (e.CommandName == "Revert")
			{
				// Loads whatever identity the revert returns.
				var newIdentity = VariableGroupManager.RevertRevision(UserId, Entity.VariableGroupIdentity);
				ReloadPage(newIdentity);
			}
			else if (e.CommandName == "Publish")
			{
				//Save before asking for change reason.
				if (AttemptToPersistChanges("Publish"))
				{
					// Only reached when the save opened no dialog; otherwise the confirm handler
					// continues the publish.
					HandleChangeReasonVersioningAndReload("Publish");
				}
			}
			else
			{
				// Delete and UnPublish come here; other commands fall through the two-argument
				// overload with no effect.
				HandleChangeReasonVersioningAndReload(e.CommandName);
			}
		}

		private bool AttemptToPersistChanges(string persistAction)
		{
			// On failure PostPersistAction is left unchanged.
			if (Save())
			{
				var variableGroup = Entity;

				//Cache the action only if Save is allowed
				PostPersistAction = persistAction;

				var effectiveChange = variableGroup.CalculateRequirednessChanges();

				// A group without data is persisted with no requiredness change, and no
				// confirmation is asked.
				if (!variableGroup.HasData) //New Variable, so files in variable's SYSTEM requiredness property OR it is just an update.
				{
					PersistChanges(VariableGroupRequirednessChanges.NoChange);
				}
				else if (!variableGroup.ShouldAskUserToSetStatusToUnknown(effectiveChange)) //Set variables to unknown only when they are changing from mandatory to optional.
				{
					PersistChanges(effectiveChange);
				}
				else
				{
					// Returns false so callers hold back navigation and rebinding until the
					// confirm handler runs.
					ConfirmStatusChangePanel.Visible = true;
					ConfirmStatusChangeUpdatePanel.Update();

					ShowDialog("_confirmSubjectStatusChangeDialog");
					return false;
				}

				// When change reasons are on, Publish saves first and then opens the reason
				// dialog; the publish itself runs when that dialog is confirmed.
				if (persistAction == "Publish")
				{
					if (UseChangeReason)
					{
						ChangeReasonPanel.Visible = true;
						ChangeReasonUpdatePanel.Update();

						ShowDialog("_changeReasonDialog");
						return false;
					}
				}
				return true;
			}
			return false;
		}

		private void HandleChangeReasonVersioningAndReload(string command)
		{
			// Stored so the confirm handler knows which command the reason belongs to.
			PostPersistAction = command;

			if (UseChangeReason)
			{
				ChangeReasonPanel.Visible = true;
				ChangeReasonUpdatePanel.Update();
				ShowDialog("_changeReasonDialog");
			}
			else
			{
				HandleChangeReasonVersioningAndReload(command, "");
			}
		}

		private void HandleChangeReasonVersioningAndReload(string command, string changeReason)
		{
			if (command == "Delete")
			{
				// Loads the identity the delete returns.
				var newIdentity = VariableGroupManager.DeleteRevision(UserId, Entity.VariableGroupIdentity, changeReason);
				ReloadPage(newIdentity);
			}
			else if (command == "Publish")
			{
				// Passes LastUpdateDate, which must be set. The page then reloads the same
				// identity.
				VariableGroupManager.Publish(UserId, Entity.VariableGroupIdentity, changeReason, Entity.LastUpdateDate.Value);
				ReloadPage(Entity.VariableGroupIdentity);
			}
			else if (command == "UnPublish")
			{
				VariableGroupManager.UnPublish(UserId, Entity.VariableGroupIdentity, changeReason, Entity.LastUpdateDate.Value);
				ReloadPage(Entity.VariableGroupIdentity);
			}
		}

		private void ReloadPage(Identity variableGroupIdentity)
		{
			// The current entry is removed before redirecting, so history does not return to the
			// stale page.
			ContextManager.Current.SessionManager.PageHistory.RemoveCurrent();
			CymeVik.Web.UI.Navigation.Pages.PageLinks.VariableGroups.Update.UrlCreator(ProjectId, (int) variableGroupIdentity).Redirect();
		}

		private void SetIsDeathDateAndDiscontinuationSetInCache()
		{
			var variableGroup = Entity;

			if (variableGroup.Category == VariableGroupCategory.UniversalVariableGroup)
			{
				// Universal groups check a customer-wide date of death (null project); site groups
				// check the project's discontinuation date. Other categories cache neither flag.
				var isSet = VariableManager.HasSpecialVariableBeenSet(variableGroup.CustomerId, null,
				                                                      SpecialVariableType.DateOfDeath);
				DataCache.AddCachedObject("isDeathDateSet", isSet);
			}
			else if (variableGroup.Category == VariableGroupCategory.SiteVariableGroup)
			{
				var isSet = VariableManager.HasSpecialVariableBeenSet(variableGroup.CustomerId, variableGroup.ProjectId,
				                                                      SpecialVariableType.DiscontinuationDate);
				DataCache.AddCachedObject("isDiscontinuationDateSet", isSet);
			}
		}
	}
}
