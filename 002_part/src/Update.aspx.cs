/*
 * Code-behind for editing a variable group that is held in the session data cache under DataLoader
 * and changed in place by the child controls. Save, Save and Continue and Publish go through
 * AttemptToPersistChanges, which may stop to ask about setting status to unknown or for a change
 * reason. The action waiting on those dialogs is kept in view state and resumed by
 * ConfirmStatusChangeButton_Click. Variable edits open a dialog backed by an "EntityCopy" snapshot
 * that Cancel restores. Versioning commands, and saving a new group unless returning, end by
 * redirecting to this page for the resulting identity.
 */
using System;
using System.Collections;
using System.Data.SqlTypes;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Utils;

public partial class VariableGroups_Update : UpdateEntityBasePage<VariableGroup>
{
    /// <summary>
    /// Also the cache key of the edited group: GetEntity adds and reads it, and PersistChanges, the
    /// dialog cancel and the New version command replace it.
    /// </summary>
    public static readonly CymeVik.Common.Core.FunctionInvoker.Function<int, Identity, VariableGroup> DataLoader = VariableGroupsDataLoaders.GetVariableGroup;

    /// <summary>
    /// Cache key for the identity of the variable open in the update dialog; VariableUpdate_GetData
    /// returns null when it holds no value.
    /// </summary>
    private const string VariableIdentityCacheName = "VariableIdentity";

    protected bool IsReadOnly
    {
        get { return Entity.IsVersioned && !Entity.CanPublish; }
    }

    /// <summary>
    /// False without a project value; otherwise it needs both change reasons and versioning on.
    /// When true, Publish, UnPublish and Delete wait for the change-reason dialog.
    /// </summary>
    protected bool UseChangeReason
    {
        get { return ProjectValue != null && ProjectValue.UseChangeReason && ProjectValue.UseVersioning; }
    }

    /// <summary>
    /// View state keeps the action chosen before a dialog opened for the later postback from the
    /// dialog's button. Unset reads as "", which matches no command, so confirming with no pending
    /// action changes nothing.
    /// </summary>
    private string PostPersistAction
    {
        get
        {
            if (ViewState["PostPersistAction"] != null)
            {
                return (string)ViewState["PostPersistAction"];
            }
            return "";
        }
        set { ViewState["PostPersistAction"] = value; }
    }

    public override bool OnSave()
    {
        return true;
    }

    /// <summary>
    /// Writes the cached group through VariableGroupManager and puts the recreated group it returns
    /// back under DataLoader. A group whose id was not yet persisted is then reopened under its new
    /// identity, except on Save and Return, which leaves through the page history instead.
    /// </summary>
    public void PersistChanges(VariableGroupRequirednessChanges? effectiveChange)
    {
        VariableGroup variableGroup = Entity;
        bool isNew = !EntityIdManager.IsIdForPersistedEntity(variableGroup.VariableGroupId);
        VariableGroup updatedVariableGroup = VariableGroupManager.UpdateDataAndRecreateVariableGroup(variableGroup, effectiveChange);
        DataCache.ReplaceCachedObject(DataLoader, updatedVariableGroup);
        if (isNew && PostPersistAction != "SaveAndReturn")
        {
            ReloadPage(updatedVariableGroup.VariableGroupIdentity);
        }
    }

    /// <summary>
    /// Supplies the identity from EntityId under "variableGroupIdentity", the same key
    /// DataEntryPreviewPage sets before loading a group through the same loader.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        Identity variableGroupIdentity = (Identity)EntityId;
        parameters.Add("variableGroupIdentity", variableGroupIdentity);
        return parameters;
    }

    /// <summary>
    /// Without an EntityId page parameter a new group is built once and cached, so postbacks keep
    /// editing the same unsaved object. The project's versioning and double-data-entry flags seed
    /// it; both are false when no ProjectId is given.
    /// </summary>
    protected override VariableGroup GetEntity()
    {
        bool isNew = !PageParameters.Get<int?>("EntityId").HasValue;
        if (isNew && !DataCache.Contains(DataLoader))
        {
            int? projectId = PageParameters.Get<int?>("ProjectId");
            bool useVersioning = projectId.HasValue && ProjectCache.GetValue(projectId.Value).UseVersioning;
            bool allowDoubleDataEntry = projectId.HasValue && ProjectCache.GetValue(projectId.Value).AllowDoubleDataEntry;
            VariableGroupCategory category = PageParameters.Get<VariableGroupCategory>("VariableGroupCategory");
            DataCache.AddCachedObject(DataLoader, new VariableGroup(UserId, CustomerId, projectId, allowDoubleDataEntry, useVersioning, category));
        }
        return DataCache.GetCachedObject<int, Identity, VariableGroup>(DataLoader, true);
    }

    protected override void OnPreRender(EventArgs e)
    {
        if (IsPostBack && Preview.IsActive)
        {
            Preview.ReDataBind();
        }
        EntitySummaryUpdatePanel.Update();
        EntitySummaryUpdatePanel.DataBind();
        base.OnPreRender(e);
    }

    /// <summary>
    /// A cached "EntityCopy" means the variable dialog was open, and its snapshot replaces the
    /// edited group, undoing the dialog's edits or newly added variable. Otherwise it hides the
    /// status-confirmation and change-reason panels and leaves PostPersistAction as it was.
    /// </summary>
    protected void DialogCancelButton_Click(object sender, EventArgs e)
    {
        if (DataCache.Contains("EntityCopy"))
        {
            VariableGroup entityCopy = DataCache.GetCachedObject<VariableGroup>("EntityCopy");
            DataCache.Remove("EntityCopy");
            DataCache.ReplaceCachedObject(DataLoader, entityCopy);
            VariableUpdate.Visible = false;
            VariableList.ReDataBind();
            return;
        }
        ConfirmStatusChangePanel.Visible = false;
        ConfirmStatusChangeUpdatePanel.Update();
        ChangeReasonPanel.Visible = false;
        ChangeReasonUpdatePanel.Update();
    }

    /// <summary>
    /// On the first request for a new group, the Attributes panel is stored as the user's activated
    /// panel. The special-variable flags are cached only on the first request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (!EntityId.HasValue)
            {
                UserPreference.SetValue<string>(ActivatableControlPanel.ActivatedPanelPreferenceId, Attributes.ID);
            }
            SetIsDeathDateAndDiscontinuationSetInCache();
        }
        else if (VariableList.IsActive)
        {
            VariableList.ReDataBind();
        }
    }

    protected void ConfirmStatusChangeButton_Click(object sender, EventArgs e)
    {
        // Reached after the status confirmation or the change reason; save actions, and a Publish
        // confirmed from the status dialog, finish the save, other actions continue to versioning
        // with the reason entered.
        if (PostPersistAction == "SaveAndReturn" || PostPersistAction == "SaveAndContinue"
            || (PostPersistAction == "Publish" && ConfirmStatusChangePanel.Visible))
        {
            // True from the radio list applies the Unknown requiredness change in SaveToDatabase.
            bool setToUnknown = TypeConvert.ChangeType<bool>(SetToUnknownRadioList.SelectedValue);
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
            HandleChangeReasonVersioningAndReload(PostPersistAction, ChangeReason.Text);
        }
    }

    /// <summary>
    /// Writes the list's pending edits into the cached group before rebinding;
    /// RefreshFromServerButton_Click only rebinds, and re-validates after rebinding dependencies.
    /// </summary>
    protected void RefreshButton_Click(object sender, EventArgs e)
    {
        if (VariableList.Visible)
        {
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
            Validate();
        }
        if (Layout.Visible)
        {
            Layout.ReDataBind();
        }
    }

    /// <summary>
    /// A false result means validation failed or a dialog is now waiting; after a completed save
    /// the list rebinds against the recreated group.
    /// </summary>
    protected void SaveAndContinue_Click(object sender, EventArgs e)
    {
        if (AttemptToPersistChanges("SaveAndContinue") && VariableList.Visible)
        {
            VariableList.ReDataBind();
        }
    }

    protected void SaveAndReturn_Click(object sender, EventArgs e)
    {
        if (AttemptToPersistChanges("SaveAndReturn"))
        {
            SessionManager.PageHistory.ToPreviousPage();
        }
    }

    protected void SaveToDatabase(bool setToUnknown)
    {
        // Setting to unknown overrides any computed requiredness change; null lets the business
        // layer work the requiredness changes out when saving.
        VariableGroupRequirednessChanges? effectiveChange = VariableGroupRequirednessChanges.Unknown;
        if (!setToUnknown)
        {
            effectiveChange = null;
        }
        PersistChanges(effectiveChange);
    }

    protected void UpdateVariableButton_Click(object sender, EventArgs e)
    {
        // The snapshot is dropped before saving, so the dialog's Cancel can no longer undo an
        // accepted edit.
        if (this.PerformValidate())
        {
            DataCache.Remove("EntityCopy");
            VariableUpdate.Save();
            VariableUpdate.Visible = false;
            VariableUpdatePanel.Update();
            VariableList.ReDataBind();
            ActivatableControlPanel.Update();
            ForceDirty();
            CloseDialog("_variableUpdateDialog");
            return;
        }

        // Failed validator messages are joined into one JavaScript string literal for the dialog's
        // client function, with line breaks turned into \r\n escapes and quotes escaped. For
        // example, "Name is required" and "Can't be empty" give
        // variableUpdateDialog_ShowServerSideValidationError('Name is required\r\nCan\'t be
        // empty\r\n').
        StringBuilder errors = new StringBuilder();
        foreach (IValidator validator in Page.Validators)
        {
            if (!validator.IsValid)
            {
                errors.Append(validator.ErrorMessage).Append("<br/>");
            }
        }
        errors.Replace("\r\n", "\\r\\n");
        errors.Replace("<br>", "\\r\\n");
        errors.Replace("<br/>", "\\r\\n");
        errors.Replace("'", "\\'");

        string script = string.Format("{0}('{1}')", "variableUpdateDialog_ShowServerSideValidationError", errors);
        ScriptManager.RegisterStartupScript(this, GetType(), "variableUpdateDialog_ShowServerSideValidationError", script, true);
    }

    protected void VariableList_CopyItem(int entityId, object sender, EventArgs e)
    {
        Identity variableIdentity = (Identity)entityId;
        Entity.CopyVariableFromThisVariableGroup(variableIdentity);
        VariableList.ReDataBind();
    }

    protected void VariableList_DeleteItem(int entityId, object sender, EventArgs e)
    {
        Identity variableIdentity = (Identity)entityId;
        Entity.DeleteVariable(variableIdentity);
        VariableList.ReDataBind();
    }

    /// <summary>
    /// Opens the variable dialog for the row's first data key and caches a group snapshot so Cancel
    /// can undo the edits.
    /// </summary>
    protected void VariableList_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        ListView listView = (ListView)sender;
        if (e.CommandName == "SelectItem")
        {
            int variableIdentity = ControlUtils.GetDataKey<int>(listView, e.Item, 0);
            DataCache.ReplaceCachedObject(VariableIdentityCacheName, variableIdentity);
            VariableUpdate.Visible = true;
            VariableUpdatePanel.Update();
            VariableUpdate.ReDataBind();
            DataCache.AddCachedObject("EntityCopy", Entity.Copy());
            ShowDialog("_variableUpdateDialog");
        }
    }

    /// <summary>
    /// The snapshot is taken before the variable is created, so cancelling removes the new variable
    /// again.
    /// </summary>
    protected void VariableList_NewItem(object sender, EventArgs e)
    {
        DataCache.AddCachedObject("EntityCopy", Entity.Copy());
        Variable variable = Entity.CreateNewVariable();
        variable.RequiredType = RequiredType.No;
        variable.LayoutTemplateTypeId = 0;
        DataCache.ReplaceCachedObject(VariableIdentityCacheName, (int?)variable.VariableIdentity);
        VariableUpdate.Visible = true;
        VariableUpdatePanel.Update();
        VariableUpdate.ReDataBind();
        ShowDialog("_variableUpdateDialog");
    }

    protected Variable VariableUpdate_GetData()
    {
        int? variableIdentity = DataCache.GetCachedObject<int?>(VariableIdentityCacheName);
        if (!variableIdentity.HasValue)
        {
            return null;
        }
        return Entity.GetVariable((Identity)variableIdentity.Value);
    }

    /// <summary>
    /// Change opens the given revision and Revert opens the one the manager returns. New caches a
    /// new version, persists it with no requiredness change and reloads. AttemptToPersistChanges
    /// returns true for Publish only when change reasons are off, so Publish then publishes
    /// directly. Other commands, such as Delete or UnPublish, go to the change-reason step.
    /// </summary>
    protected void Versioner_ItemCommand(object sender, ItemCommandEventArgs e)
    {
        if (e.CommandName == "Change")
        {
            Identity variableGroupIdentity = (Identity)e.CommandArgument;
            ReloadPage(variableGroupIdentity);
        }
        else if (e.CommandName == "New")
        {
            DataCache.ReplaceCachedObject(DataLoader, Entity.CreateNewVersion());
            PersistChanges(VariableGroupRequirednessChanges.None);
            ReloadPage(Entity.VariableGroupIdentity);
        }
        else if (e.CommandName == "Revert")
        {
            Identity revertedIdentity = VariableGroupManager.RevertRevision(UserId, Entity.VariableGroupIdentity);
            ReloadPage(revertedIdentity);
        }
        else if (e.CommandName == "Publish")
        {
            if (AttemptToPersistChanges("Publish"))
            {
                HandleChangeReasonVersioningAndReload("Publish");
            }
        }
        else
        {
            HandleChangeReasonVersioningAndReload(e.CommandName);
        }
    }

    /// <summary>
    /// Returns true only when the save finished with no dialog left open. A group without data
    /// persists as Unknown, and one needing no question persists with null. Otherwise the status
    /// dialog opens and the save waits. A Publish with change reasons persists first, then opens
    /// the reason dialog.
    /// </summary>
    private bool AttemptToPersistChanges(string persistAction)
    {
        if (!Save())
        {
            return false;
        }

        VariableGroup variableGroup = Entity;
        PostPersistAction = persistAction;
        if (!variableGroup.HasData)
        {
            PersistChanges(VariableGroupRequirednessChanges.Unknown);
        }
        else if (!variableGroup.ShouldAskUserToSetStatusToUnknown())
        {
            PersistChanges(null);
        }
        else
        {
            ConfirmStatusChangePanel.Visible = true;
            ConfirmStatusChangeUpdatePanel.Update();
            ShowDialog("_confirmSubjectStatusChangeDialog");
            return false;
        }

        if (persistAction == "Publish" && UseChangeReason)
        {
            ChangeReasonPanel.Visible = true;
            ChangeReasonUpdatePanel.Update();
            ShowDialog("_changeReasonDialog");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Records the command so the reason dialog's confirm button can resume it; without change
    /// reasons it runs at once with an empty reason.
    /// </summary>
    private void HandleChangeReasonVersioningAndReload(string command)
    {
        PostPersistAction = command;
        if (UseChangeReason)
        {
            ChangeReasonPanel.Visible = true;
            ChangeReasonUpdatePanel.Update();
            ShowDialog("_changeReasonDialog");
            return;
        }
        HandleChangeReasonVersioningAndReload(command, "");
    }

    /// <summary>
    /// Delete reloads on the identity the manager returns. Publish and UnPublish need
    /// LastUpdateDate to have a value and reload the same identity. Other commands do nothing.
    /// </summary>
    private void HandleChangeReasonVersioningAndReload(string command, string changeReason)
    {
        if (command == "Delete")
        {
            Identity remainingIdentity = VariableGroupManager.DeleteRevision(UserId, Entity.VariableGroupIdentity, changeReason);
            ReloadPage(remainingIdentity);
        }
        else if (command == "Publish")
        {
            VariableGroupManager.Publish(UserId, Entity.VariableGroupIdentity, changeReason, Entity.LastUpdateDate.Value);
            ReloadPage(Entity.VariableGroupIdentity);
        }
        else if (command == "UnPublish")
        {
            VariableGroupManager.UnPublish(UserId, Entity.VariableGroupIdentity, changeReason, Entity.LastUpdateDate.Value);
            ReloadPage(Entity.VariableGroupIdentity);
        }
    }

    /// <summary>
    /// Removes the current history entry before redirecting to this page for the identity, so the
    /// reload takes its place; ProjectId must have a value.
    /// </summary>
    private void ReloadPage(Identity variableGroupIdentity)
    {
        ContextManager.Current.SessionManager.PageHistory.RemoveCurrent();
        PageLinks.VariableGroups.Update.UrlCreator(ProjectId.Value, (int)variableGroupIdentity).Redirect();
    }

    /// <summary>
    /// Subject groups cache whether the customer's death date special variable is set, and project
    /// groups whether the project's discontinuation one is; other categories cache neither flag.
    /// </summary>
    private void SetIsDeathDateAndDiscontinuationSetInCache()
    {
        VariableGroup variableGroup = Entity;
        if (variableGroup.Category == VariableGroupCategory.Subject)
        {
            bool isDeathDateSet = VariableManager.HasSpecialVariableBeenSet(variableGroup.CustomerId, null, SpecialVariableType.DeathDate);
            DataCache.AddCachedObject("isDeathDateSet", isDeathDateSet);
        }
        else if (variableGroup.Category == VariableGroupCategory.Project)
        {
            bool isDiscontinuationDateSet = VariableManager.HasSpecialVariableBeenSet(variableGroup.CustomerId, variableGroup.ProjectId, SpecialVariableType.Discontinuation);
            DataCache.AddCachedObject("isDiscontinuationDateSet", isDiscontinuationDateSet);
        }
    }
}
