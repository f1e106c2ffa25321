/*
 * Base page for editing a subject's data entry values around a DataEntryPanel, with handlers for
 * saving, save-and-return, cancel, refresh, recalculation and paging. Subclasses supply the
 * subject, encounter, item provider, panel, table of contents and the Persist step. Pending value
 * changes are kept in DataCache, a save-and-return flag in ViewState, and a one-shot
 * recalculate-all flag in Session. Save handlers run PerformPreSaveTasks first.
 * PersistButton_Click persists only once every changed value has a change reason, and then
 * finishes any save-and-return that was held back.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation.Pages;
using System;
using System.Web;
using System.Web.UI;

namespace CymeVik.Web.UI.App_Code {
    public abstract class DataEntryUpdateBasePage<T> : UpdateEntityBasePage<T> {
        private const string ChangedValueCollectionCacheKey = "ChangedValueCollection";
        /// <summary>
        /// Set only by OnValidate, so it is null until that has run.
        /// </summary>
        private IList<IVariableGroupExt> _invalidVariableGroups;

        protected abstract int SubjectId { get; }
        protected abstract bool Persist();
        protected abstract IVariablePanelItemProvider ItemProvider { get; }
        protected abstract DataEntryPanel DataEntryPanelControl { get; }
        protected abstract RefreshButton RefreshButton { get; }
        protected abstract Encounter Encounter { get; }
        protected abstract Subject Subject { get; }
        protected abstract BaseUserControl TableOfContentsControl { get; }

        public ChangedValueCollection ChangedValueCollection {
            get {
                // Built on first read when the cache has no entry, from the current Subject,
                // Encounter and ItemProvider, so those must be available by then. Later reads
                // return the cached instance until the setter replaces it.
                if(! DataCache.Contains(ChangedValueCollectionCacheKey)) {
                    DataCache.ReplaceCachedObject(ChangedValueCollectionCacheKey, new ChangedValueCollection(Subject, Encounter, ItemProvider));
                }
                return DataCache.GetCachedObject<ChangedValueCollection>(ChangedValueCollectionCacheKey);
            }
            set {
                DataCache.ReplaceCachedObject(ChangedValueCollectionCacheKey, value);
            }
        }

        public IList<IVariableGroupExt> InvalidVariableGroups {
            get {
                return _invalidVariableGroups;
            }
        }

        protected bool DidHitSaveAndReturn {
            get {
                // A missing ViewState entry, as on first load, reads as false. The value survives
                // postbacks of this page.
                if (ViewState["DidHitSaveAndReturn"] == null) {
                    return false;
                }
                return (bool)ViewState["DidHitSaveAndReturn"];
            }
            set {
                ViewState["DidHitSaveAndReturn"] = value;
            }
        }

        /// <summary>Whether or not to recalculate all DependentVariableGroups for ALL VariableGroups in next data bind operation.</summary>
        public bool ShouldRecalculateAllVariableGroupDependencies {
            get {
                // A missing session entry reads as false. RecalculateVariableGroupStatuses clears
                // the flag once it has read it.
                return Session["RecalculateAllVariableGroupDependencies"] != null && (bool)Session["RecalculateAllVariableGroupDependencies"];
            }
            set {
                Session["RecalculateAllVariableGroupDependencies"] = value;
            }
        }

        public override bool OnValidate() {
            // Switches back on the validators that PreValidate turned off, then reads the panel's
            // invalid groups.
            DataEntryPanelControl.EnableValidators(true);
            _invalidVariableGroups = DataEntryPanelControl.InvalidVariableGroups;
            // Any invalid group ends validation before the base check. For example, groups Vitals
            // and Labs become "Vitals, Labs" in one failed validator.
            if (_invalidVariableGroups.Count != 0) {
                var invalidVariableGroupNames = _invalidVariableGroups.Select(vg => vg.VariableGroupName).ToArray();
                string invalidVariableGroupNamesCommaSeparated = string.Join(", ", invalidVariableGroupNames);
                Page.Validators.Add(new FailedValidation("InvalidVariableGroupsNotSaved", invalidVariableGroupNamesCommaSeparated));
                return false;
            }
            return base.OnValidate();
        }

        public override void PreValidate() {
            DataEntryPanelControl.EnableValidators(false);
        }

        protected override void Render(HtmlTextWriter writer) {
            base.Render(writer);
        }

        protected void Cancel_Click(object sender, EventArgs e) {
            Response.Redirect(MvcPageLinks.SubjectOverview.GetUrl(CustomerId, ProjectId, Subject.SubjectId));
        }

        protected void PersistButton_Click(object sender, EventArgs e) {
            // Nothing happens until every changed value has a change reason. The reasons are
            // copied into the item provider before validation and Persist.
            if(ChangedValueCollection.HasAllChangeReasons) {
                ChangedValueCollection.SetChangeReasonInProvider(ItemProvider);
                OnValidate();
                if(Persist()) {
                    ResetDirtyState();
                    // Completes a save-and-return that SaveAndReturn_Click held back because
                    // change reasons were missing.
                    if(DidHitSaveAndReturn) {
                        RedirectBackToOverviewPage();
                    }
                }
            }
        }

        protected void RedirectBackToOverviewPage() {
            PageHistory history = SessionManager.PageHistory;
            // Two RemoveCurrent calls trim the session page history before redirecting, which
            // Cancel_Click and BackButton_Click do not do.
            history.RemoveCurrent();
            history.RemoveCurrent();
            Response.Redirect(MvcPageLinks.SubjectOverview.GetUrl(CustomerId, ProjectId, Subject.SubjectId));
        }

        protected void SaveAndContinue_Click(object sender, EventArgs e) {
            // Clears any pending save-and-return, so a later PersistButton_Click stays on this
            // page.
            DidHitSaveAndReturn = false;
            PerformPreSaveTasks();

            if (!Save()) {
                ForceDirty();
            }
        }

        protected void BackButton_Click(object sender, EventArgs e) {
            Response.Redirect(MvcPageLinks.SubjectOverview.GetUrl(CustomerId, ProjectId, Subject.SubjectId));
        }

        protected void SaveAndReturn_Click(object sender, EventArgs e) {
            PerformPreSaveTasks();
            if (Save()) {
                // If all change reasons are present, the user leaves at once. Otherwise the flag
                // is set, and PersistButton_Click redirects after the reasons are supplied and the
                // data is persisted.
                if(ChangedValueCollection.HasAllChangeReasons) {
                    Response.Redirect(MvcPageLinks.SubjectOverview.GetUrl(CustomerId, ProjectId, Subject.SubjectId));
                } else {
                    DidHitSaveAndReturn = true;
                }
            } else {
                ForceDirty();
            }
        }

        protected void RecalculateVariableGroupStatusesButton_Click(object sender, EventArgs e) {
            // The pre-save recalculation runs before the flags below are set, so it does not
            // consume the session flag in this request.
            ForceDirty();
            PerformValidate();
            PerformPreSaveTasks();
            DataEntryPanelControl.RecalculateAllVariableGroupDependencies = true;
            ShouldRecalculateAllVariableGroupDependencies = true;
            DataEntryPanelControl.RemoveAllNotCollected();
            DataEntryPanelControl.DataBind();
            // The client script waits once for variablePanelInitialized and then posts back as
            // RefreshButton. The doubled braces become literal braces in String.Format.
            string postbackHandler = String.Format("$(document).one('{0}', function() {{{1}}})", "variablePanelInitialized", ClientScript.GetPostBackEventReference(RefreshButton, "", false));
            postbackHandler = String.Format("setTimeout(function () {{ {0} }});", postbackHandler);
            // A fresh Guid in the key keeps each registration distinct, because ScriptManager
            // skips a second script that has the same type and key.
            ScriptManager.RegisterStartupScript(this, GetType(), "OpenDialog." + Guid.NewGuid().ToString(), postbackHandler, true);
        }

        protected void BaseTableOfContents_NewPage(object sender, TableOfContentsEventArgs e) {
            // The page number is set before DataBind so that the panel binds the selected page.
            DataEntryPanelControl.PageNumber = e.PageNumber;
            RecalculateVariableGroupStatuses();
            DataEntryPanelControl.DataBind();
        }

        /// <summary>
        /// Shared by the save handlers, the recalculate handler and RefreshButton_Click. Checkbox
        /// values are filled in before statuses are recalculated.
        /// </summary>
        private void PerformPreSaveTasks() {
            ItemProvider.EnsureCheckboxesHaveValue();
            RecalculateVariableGroupStatuses();
        }

        private void RecalculateVariableGroupStatuses() {
            // Read into a local because the setter below resets the session flag. When true, the
            // flag is used once: it forces the page dirty and passes true to
            // CalculateVariableGroupStatuses.
            bool shouldRecalculateAllVariableGroupDependencies = ShouldRecalculateAllVariableGroupDependencies;
            if (shouldRecalculateAllVariableGroupDependencies) {
                ShouldRecalculateAllVariableGroupDependencies = false;
                ForceDirty();
            }
            DataEntryPanelControl.CalculateVariableGroupStatuses(shouldRecalculateAllVariableGroupDependencies);
            TableOfContentsControl.ReDataBind();
        }

        protected void RefreshButton_Click(object sender, EventArgs e) {
            // After validation, PerformPreSaveTasks consumes any recalculate-all flag left in
            // Session, such as the one set by RecalculateVariableGroupStatusesButton_Click.
            PerformValidate();
            OnValidate();
            PerformPreSaveTasks();
        }
    }
}
