/*
 * Edits one variable group, either new or stored, along with its variables, tabbed user controls
 * and versioning commands. The group lives in DataCache under the DataLoader key. GetEntity
 * creates it there when needed, and PersistChanges swaps in the recreated group after each write.
 * The save buttons and Publish go through AttemptToPersistChanges, which keeps the pending command
 * in ViewState. It may stop to show the status or change reason dialog, and
 * ConfirmStatusChangeButton_Click later resumes that command. The variable edit dialog snapshots
 * the group as "EntityCopy" so cancel can restore it, and it tracks the open variable under the
 * VariableIdentity cache key.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Entities;
using CymeVik.Core.Value;
using CymeVik.Web.App.Variables.Controls;
using CymeVik.Web.App.VariableGroups.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.VariablePanel;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Common.Core;
using CymeVik.Core.Caches;
using LinkButton = System.Web.UI.WebControls.LinkButton;

namespace CymeVik.Web.Services.Areas.app.WebForms.VariableGroups
{
    public class Update : UpdateEntityBasePage<VariableGroup>
    {
        /// <summary>
        /// Serves as the DataCache key for the edited group; GetEntity, PersistChanges,
        /// DialogCancelButton_Click and the New version command all read or replace the object
        /// stored under it.
        /// </summary>
        public static readonly Function<int, Identity, VariableGroup> DataLoader = VariableGroupsDataLoaders.GetVariableGroup;

        protected ToolbarImageButton SaveAndReturnButton;
        protected ToolbarImageButton SaveAndContinueButton;
        protected RefreshButton RefreshButton;
        protected ToolbarImageButton QuickEditButton;
        protected ToolbarImageButton VariableExpressionToolButton;
        protected RefreshButton RefreshFromServerButton;
        protected LinkButton DialogCancelButton;
        protected LinkButton UpdateVariableButton;
        protected LinkButton ConfirmStatusChangeButton;
        protected UpdatePanel EntitySummaryUpdatePanel;
        protected VariableGroups_Controls_Versioner Versioner;
        protected CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
        protected ActivationButton AttributesButton;
        protected ActivationButton VariableListButton;
        protected ActivationButton CopyVariablesButton;
        protected ActivationButton LayoutButton;
        protected ActivationButton DependenciesButton;
        protected ActivationButton PreviewButton;
        protected ActivatableControlPanel ActivatableControlPanel;
        protected VariableGroups_Controls_Attributes Attributes;
        protected VariableGroups_Controls_Dependencies Dependencies;
        protected VariableGroups_Controls_Layout Layout;
        protected Variables_Control_List VariableList;
        protected CymeVik.Web.App.Variables.Controls.CopyVariables CopyVariables;
        protected CymeVik.Web.App.VariableGroups.Controls.Preview Preview;
        protected UpdatePanel ConfirmStatusChangeUpdatePanel;
        protected Panel ConfirmStatusChangePanel;
        protected CymeVik.Web.UI.Controls.Input.Generic.TextArea ConfirmStatusChangeDialogChangeReason;
        protected CymeVik.Web.UI.Controls.Input.Generic.RadioButtonList SetToUnknownRadioList;
        protected UpdatePanel VariableUpdatePanel;
        protected CymeVik.Web.App.Variables.Controls.Update VariableUpdate;
        protected UpdatePanel ChangeReasonUpdatePanel;
        protected Panel ChangeReasonPanel;
        protected CymeVik.Web.UI.Controls.Input.Generic.TextArea ChangeReason;

        /// <summary>
        /// True only for a versioned group that cannot be published; for example, IsVersioned true
        /// and CanPublish false makes the page read-only.
        /// </summary>
        protected bool IsReadOnly
        {
            get
            {
                var entity = Entity;
                return entity.IsVersioned && !entity.CanPublish;
            }
        }

        /// <summary>
        /// Groups in the Subject category count as universal, which OnDataBinding uses to move the
        /// user off the copy variables tab.
        /// </summary>
        protected bool IsUniversalVariableGroup => Entity.Category == VariableGroupCategory.Subject;

        /// <summary>
        /// Needs both project flags; with a null ProjectValue this is false, so Publish, UnPublish
        /// and Delete run at once with an empty reason.
        /// </summary>
        protected bool UseChangeReason => ProjectValue != null && ProjectValue.UseChangeReason && ProjectValue.UseVersioning;

        /// <summary>
        /// Holds the id of the variable shown in the update dialog; VariableList_ItemCommand and
        /// VariableList_NewItem write it and VariableUpdate_GetData reads it.
        /// </summary>
        private const string VariableIdentityCacheName = "VariableIdentity";
        private string _variableGroupsArray;
        protected string VariableMetaDataScript
        {
            get
            {
                // Built once per page instance from the current Entity and indented three levels;
                // later reads in the same request return the stored text.
                if (_variableGroupsArray == null)
                {
                    _variableGroupsArray = VariableMetaDataJavaScriptBuilder.GetVariableGroupsArray(new[] {Entity});

                    _variableGroupsArray = StringUtils.Indent(3, _variableGroupsArray);
                }
                return _variableGroupsArray;
            }
        }

        /// <summary>
        /// Kept in ViewState so the pending command survives the postback from the confirm or
        /// change reason dialog; reads as an empty string when unset.
        /// </summary>
        private string PostPersistAction
        {
            get
            {
                if (ViewState["PostPersistAction"] != null)
                    {return (string) ViewState["PostPersistAction"];}
                return "";
            }
            set { ViewState["PostPersistAction"] = value; }
        }

        /// <summary>
        /// Reports success without doing any other work; the write to storage happens in
        /// PersistChanges.
        /// </summary>
        public override bool OnSave()
        {
            return true;
        }

        public void PersistChanges(bool forceCompletionStatusAsUnknown)
        {
            var entity = Entity;

            // Read from the entity before the manager call, so it tells whether this group had
            // ever been stored.
            var isAdding = !EntityIdManager.IsIdForPersistedEntity(entity.VariableGroupId);

            // Null means no forced requiredness change; Unknown is passed only when the user
            // or the no-data rule asked for it.
            var settingToUnknownFromUi = forceCompletionStatusAsUnknown ? VariableGroupRequirednessChanges.Unknown : (VariableGroupRequirednessChanges?)null;
            var newEntity = VariableGroupManager.UpdateDataAndRecreateVariableGroup(entity, settingToUnknownFromUi);

            // After this, every Entity read returns the recreated group rather than the edited
            // one.
            DataCache.ReplaceCachedObject(DataLoader, newEntity);

            // Example: the first SaveAndContinue of a new group has isAdding true, so the page
            // redirects to the new identity and the attributes tab is not rebound. SaveAndReturn
            // skips this because its caller navigates back.
            if (isAdding && PostPersistAction != "SaveAndReturn")
            {
                ReloadPage(newEntity.VariableGroupIdentity);
                return;
            }

            if (PostPersistAction != "SaveAndReturn")
                Attributes.ReDataBind();
        }

        protected override System.Collections.IDictionary GetDataCacheParameters()
        {
            // The cache parameters are the global parameters plus the edited group's identity
            // under "variableGroupIdentity".
            var parameters = ContextManager.Current.GetGlobalParameters();
            var entityId = (Identity)EntityId;
            parameters.Add("variableGroupIdentity", entityId);
            return parameters;
        }

        protected override VariableGroup GetEntity()
        {
            // With no EntityId page parameter and nothing cached, a new unsaved group is built
            // from the ProjectId and VariableGroupCategory parameters. A missing or uncached
            // project leaves versioning and double data entry off.
            if (!PageParameters.Get<int?>("EntityId").HasValue && !DataCache.Contains(DataLoader))
            {
                var projectId = PageParameters.Get<int?>("ProjectId");
                var project = projectId == null ? null : ProjectValueCache.GetValue(projectId.Value);
                var useVersioning = project != null && project.UseVersioning;
                var allowDoubleDataEntry = project != null && project.AllowDoubleDataEntry;

                var category = PageParameters.Get<VariableGroupCategory>("VariableGroupCategory");
                DataCache.AddCachedObject(DataLoader, new VariableGroup(UserId, CustomerId, projectId, allowDoubleDataEntry, useVersioning, category));
            }
            
            // Later calls find the cached group and skip the creation branch.
            return DataCache.GetCachedObject(DataLoader, true);
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Preview rebinds only on postbacks while its tab is active, so it reflects edits from
            // this request; the summary panel refreshes on every render.
            if (IsPostBack && Preview.IsActive)
            {
                Preview.ReDataBind();
            }
            EntitySummaryUpdatePanel.Update();
            EntitySummaryUpdatePanel.DataBind();

            base.OnPreRender(e);
        }

        protected void DialogCancelButton_Click(object sender, EventArgs e)
        {
            //If there is a cached EntityCopy, assume the user was editting in the update variable dialog and revert to the saved state
            if (DataCache.Contains("EntityCopy"))
            {
                // Restoring the snapshot taken when the dialog opened discards every change made
                // in it, including a variable created by VariableList_NewItem.
                var entityCopy = DataCache.GetCachedObject<VariableGroup>("EntityCopy");
                DataCache.Remove("EntityCopy");
                DataCache.ReplaceCachedObject(DataLoader, entityCopy);
                VariableUpdate.Visible = false;
                VariableList.ReDataBind();
            }
            else
            //Assume this was from the change subject status dialog and use default cancel behavior
            {
                // Both dialog panels are hidden, because the same cancel button serves the status
                // dialog and the change reason dialog.
                ConfirmStatusChangePanel.Visible = false;
                ConfirmStatusChangeUpdatePanel.Update();

                ChangeReasonPanel.Visible = false;
                ChangeReasonUpdatePanel.Update();
            }
        }

        protected override void OnDataBinding(EventArgs e)
        {
            //Reset the activated UserControl to the attributes tab for universal variable groups if the activated tab was the copy variables tab
            if (IsUniversalVariableGroup && !IsPostBack && CopyVariables.Visible && UserPreference.GetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, "") == CopyVariables.ID)
                UserPreference.SetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, Attributes.ID);

            base.OnDataBinding(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            IEDocumentVersion = "IE=8";

            // On first load a new group (no EntityId) opens on the attributes tab, and the
            // special-variable flags are cached once. On postbacks only an active variable list is
            // rebound.
            if (!IsPostBack)
            {
                if (EntityId == null)
                    UserPreference.SetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, Attributes.ID);

                SetIsDeathDateAndDiscontinuationSetInCache();
            }
            else if (VariableList.IsActive)
                    VariableList.ReDataBind();
        }

        protected void ConfirmStatusChangeButton_Click(object sender, EventArgs e)
        {
            // One confirm button serves both the status dialog and the change reason dialog. The
            // two save actions, and a Publish confirmed from the status dialog, go through
            // PersistChanges; every other stored command is treated as a versioning command that
            // needs the entered change reason.
            if (PostPersistAction == "SaveAndReturn" || PostPersistAction == "SaveAndContinue"
                || (PostPersistAction == "Publish" && ConfirmStatusChangePanel.Visible))
            {
                // The chosen radio value, converted to bool, decides whether requiredness is
                // forced to Unknown; the panel is hidden before persisting.
                var setStatusToUnknown = TypeConvert.ChangeType<bool>(SetToUnknownRadioList.SelectedValue);
                ConfirmStatusChangePanel.Visible = false;
                ConfirmStatusChangeUpdatePanel.Update();
                PersistChanges(setStatusToUnknown);

                // A confirmed Publish continues to the versioning step, which may show the change
                // reason dialog next; SaveAndReturn then navigates back as SaveAndReturn_Click
                // does after a direct save.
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
                // Reached from the change reason dialog; the stored command runs with the typed
                // reason.
                HandleChangeReasonVersioningAndReload(PostPersistAction, ChangeReason.Text);
            }
        }

        protected void RefreshButton_Click(object sender, EventArgs e)
        {
            // Calls VariableList.Save before rebinding, while RefreshFromServerButton_Click only
            // rebinds.
            if (VariableList.Visible)
            {
                VariableList.Save();
                VariableList.ReDataBind();
            }
        }

        protected void RefreshFromServerButton_Click(object sender, EventArgs e)
        {
            if (VariableList.Visible)
                VariableList.ReDataBind();

            if (Dependencies.Visible)
            {
                Dependencies.ReDataBind();
                // Page validators run again after the dependencies tab has reloaded.
                Validate();
            }

            if (Layout.Visible)
                Layout.ReDataBind();
        }

        protected void SaveAndContinue_Click(object sender, EventArgs e)
        {
            // AttemptToPersistChanges returns false when the save failed or a dialog was opened;
            // in that case the list is not rebound here.
            if (AttemptToPersistChanges("SaveAndContinue") && VariableList.Visible)
            {
                VariableList.ReDataBind();
            }
        }

        protected void SaveAndReturn_Click(object sender, EventArgs e)
        {
            if (AttemptToPersistChanges("SaveAndReturn"))
                   {SessionManager.PageHistory.ToPreviousPage();}
        }

        protected void UpdateVariableButton_Click(object sender, EventArgs e)
        {
            if (PerformValidate())
            {
                // Dropping the snapshot first means cancel can no longer revert these edits, and a
                // later DialogCancelButton_Click takes the status dialog branch.
                DataCache.Remove("EntityCopy");

                //Save the data in the Update Variable dialog
                VariableUpdate.Save();

                VariableUpdate.Visible = false;
                VariableUpdatePanel.Update();

                VariableList.ReDataBind();
                ActivatableControlPanel.Update();
                // Marks the page dirty, since the dialog changes only the cached group and not
                // storage.
                ForceDirty();

                CloseDialog("_variableUpdateDialog");
            }
            else
            {
                // Each failing validator's message is joined with a br tag so the client-side
                // dialog can list them.
                var errorMessages = new StringBuilder();

                foreach (IValidator validator in Page.Validators)
                {
                    if (!validator.IsValid)
                        {errorMessages.Append(validator.ErrorMessage).Append("<br/>");}
                }
                // Escapes the text for a single-quoted JavaScript literal: line breaks and br tags
                // become the two-character sequences \r\n, and quotes become \'. For example,
                // Name's required<br/> becomes Name\'s required\r\n.
                errorMessages.Replace("\r\n", "\\r\\n");
                errorMessages.Replace("<br>", "\\r\\n");
                errorMessages.Replace("<br/>", "\\r\\n");
                errorMessages.Replace("'", "\\'");
                // The result is a call such as
                // variableUpdateDialog_ShowServerSideValidationError('...'), registered to run
                // when the partial response loads.
                string script = string.Format("{0}('{1}')", "variableUpdateDialog_ShowServerSideValidationError", errorMessages);
                ScriptManager.RegisterStartupScript(Page, GetType(), "variableUpdateDialog_ShowServerSideValidationError", script, true);
            }
        }

        protected void VariableList_CopyItem(int entityId, object sender, EventArgs e)
        {
            // The list passes a plain int id, which is cast to Identity before the group is asked
            // to copy that variable.
            var variableIdentity = (Identity)entityId;
            Entity.CopyVariableFromThisVariableGroup(variableIdentity);
            // The copy exists only in the cached group until the next save, so the page is marked
            // dirty.
            ForceDirty();
            VariableList.ReDataBind();
        }

        protected void VariableList_DeleteItem(int entityId, object sender, EventArgs e)
        {
            var variableIdentity = (Identity)entityId;
            Entity.DeleteVariable(variableIdentity);
            VariableList.ReDataBind();
        }

        protected void VariableList_ItemCommand(object sender, ListViewCommandEventArgs e)
        {
            var listView = (ListView)sender;
            if (e.CommandName == "SelectItem")
            {
                // The first data key of the clicked list item is the variable id.
                var variableId = ControlUtils.GetDataKey<int>(listView, e.Item, 0);

                DataCache.ReplaceCachedObject(VariableIdentityCacheName, variableId);

                VariableUpdate.Visible = true;
                VariableUpdatePanel.Update();
                VariableUpdate.IsAddingNewVariable = false;
                VariableUpdate.ReDataBind();

                //Save current state of the VariableGroup in case the user cancels while editting a Variable dialog
                DataCache.AddCachedObject("EntityCopy", Entity.Copy());

                ShowDialog("_variableUpdateDialog");
            }
        }

        protected void VariableList_NewItem(object sender, EventArgs e)
        {
            //Save current state of the VariableGroup in case the user cancels while editting a Variable dialog
            DataCache.AddCachedObject("EntityCopy", Entity.Copy());

            // A new variable starts as not required and takes its layout from the group.
            var newVariable = Entity.CreateNewVariable();
            newVariable.RequiredType = RequiredType.No;
            newVariable.LayoutTemplateTypeId = (int)Business.Variables.LayoutTemplateType.UseVariableGroup;

            // Cast to int? so the stored type matches what VariableUpdate_GetData reads back.
            DataCache.ReplaceCachedObject(VariableIdentityCacheName, (int?)newVariable.VariableIdentity);

            VariableUpdate.Visible = true;
            VariableUpdatePanel.Update();
            VariableUpdate.IsAddingNewVariable = true;
            VariableUpdate.ReDataBind();

            ShowDialog("_variableUpdateDialog");
        }

        protected Variable VariableUpdate_GetData()
        {
            // With no id cached, the dialog gets null instead of a variable.
            var variableId = DataCache.GetCachedObject<int?>(VariableIdentityCacheName);
            return variableId == null ? null : Entity.GetVariable((Identity)variableId.Value);
        }

        protected void Versioner_ItemCommand(object sender, ItemCommandEventArgs e)
        {
            // Change switches to another version and New creates and stores a new one. Revert
            // reloads the id returned by the manager, and Publish first goes through the save
            // flow. Any other command goes to the change reason path.
            if (e.CommandName == "Change")
            {
                var newId = (Identity)e.CommandArgument;
                ReloadPage(newId);
            }
            else if (e.CommandName == "New")
            {
                // The new version goes into the cache before PersistChanges runs, so that version
                // is the one written; the reload then uses the identity of the recreated group.
                DataCache.ReplaceCachedObject(DataLoader, Entity.CreateNewVersion());
                PersistChanges(false);
                ReloadPage(Entity.VariableGroupIdentity);
            }
            else if (e.CommandName == "Revert")
            {
                var newId = VariableGroupManager.RevertRevision(UserId, Entity.VariableGroupIdentity);
                ReloadPage(newId);
            }
            else if (e.CommandName == "Publish")
            {
                if (AttemptToPersistChanges("Publish"))
                    {HandleChangeReasonVersioningAndReload("Publish");}
            }
            else
            {
                HandleChangeReasonVersioningAndReload(e.CommandName);
            }
        }

        /// <summary>
        /// Make changes, then prompt the user to determine if they want to change the completion status
        /// of the variable group to 'Unknown'. If the method returns false, then the caller should halt. The
        /// method will continue the command once the prompt to change the status is completed.
        /// </summary>
        private bool AttemptToPersistChanges(string persistAction)
        {
            // False means either a failed save or a dialog left open; in the dialog case,
            // ConfirmStatusChangeButton_Click resumes using the PostPersistAction stored here.
            bool saveSucceeded = Save();

            if (saveSucceeded)
            {
                var entity = Entity;
                PostPersistAction = persistAction;

                // A group without data gets requiredness forced to Unknown without asking the
                // user.
                if (!entity.HasData)
                {
                    PersistChanges(true);
                }
                else
                {
                    // The user is asked only when dependency values were changed in the UI and the
                    // entity reports that asking is needed.
                    if (Dependencies.HasValueBeenUpdatedByUser && entity.ShouldAskUserToSetStatusToUnknown())
                    {
                        ConfirmStatusChangePanel.Visible = true;
                        ConfirmStatusChangeUpdatePanel.Update();
                        ShowDialog("_confirmSubjectStatusChangeDialog");
                        return false;
                    }
                    PersistChanges(false);
                }

                // Publish in a project that uses change reasons stops here; the reason dialog's
                // confirm then runs Publish with the entered text.
                if (persistAction == "Publish" && UseChangeReason)
                {
                    ChangeReasonPanel.Visible = true;
                    ChangeReasonUpdatePanel.Update();

                    ShowDialog("_changeReasonDialog");
                    return false;
                }

                return true;
            }
            return false;
        }

        private void HandleChangeReasonVersioningAndReload(string command)
        {
            // The command is stored before any dialog opens, so the confirm handler knows what to
            // run.
            PostPersistAction = command;
            if (UseChangeReason)
            {
                ChangeReasonPanel.Visible = true;
                ChangeReasonUpdatePanel.Update();

                ShowDialog("_changeReasonDialog");
                return;
            }

            //Go ahead and perform the command since a change reason dialog does not need to be shown
            HandleChangeReasonVersioningAndReload(command, "");
        }

        private void HandleChangeReasonVersioningAndReload(string command, string changeReason)
        {
            // Only Delete, Publish and UnPublish have an action here; each ends by reloading the
            // page.
            if (command == "Delete")
            {
                var newId = VariableGroupManager.DeleteRevision(UserId, Entity.VariableGroupIdentity, changeReason);
                ReloadPage(newId);
            }
            else if (command == "Publish")
            {
                // Publish and UnPublish pass the last update date to the manager; when it is null
                // the call is skipped, but the page still reloads.
                if (Entity.LastUpdateDate != null)
                    {VariableGroupManager.Publish(UserId, Entity.VariableGroupIdentity, changeReason, (DateTime)Entity.LastUpdateDate);}
                ReloadPage(Entity.VariableGroupIdentity);
            }
            else if (command == "UnPublish")
            {
                if (Entity.LastUpdateDate != null)
                    {VariableGroupManager.UnPublish(UserId, Entity.VariableGroupIdentity, changeReason, (DateTime)Entity.LastUpdateDate);}
                ReloadPage(Entity.VariableGroupIdentity);
            }
        }

        private void ReloadPage(Identity variableGroupIdentity)
        {
            //Avoiding the forced alert message
            ContextManager.Current.SessionManager.PageHistory.RemoveCurrent();

            // Redirects to this same update page for the given identity in the current project, so
            // the next request reloads the group.
            PageLinks.VariableGroups.Update.UrlCreator(ProjectId, (int)variableGroupIdentity).Redirect();
        }

        private void SetIsDeathDateAndDiscontinuationSetInCache()
        {
            var entity = Entity;

            // Subject groups check for a set death date at customer level (null project). Project
            // groups check discontinuation within their project, and other categories cache
            // neither flag.
            if (entity.Category == VariableGroupCategory.Subject)
            {
                var isDeathDateSet = Business.Variables.VariableManager.HasSpecialVariableBeenSet(entity.CustomerId, null, SpecialVariableType.DeathDate);
                DataCache.AddCachedObject("isDeathDateSet", isDeathDateSet);
            }
            else if (entity.Category == VariableGroupCategory.Project)
            {
                var isDiscontinuationDateSet = Business.Variables.VariableManager.HasSpecialVariableBeenSet(entity.CustomerId, entity.ProjectId, SpecialVariableType.Discontinuation);
                DataCache.AddCachedObject("isDiscontinuationDateSet", isDiscontinuationDateSet);
            }
        }
    }
}
