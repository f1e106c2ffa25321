/*
 * Base for pages that update an entity through a data entry panel. Subclasses supply the panel,
 * item provider, subject, encounter, refresh button and table of contents, and this class wires
 * the save, cancel, refresh and paging events to them. Changed values and their change reasons
 * live in the page's data cache under one key. The save-and-return choice is kept in view state
 * and the recalculate-all request in session, so both survive postbacks. When change reasons are
 * still missing, the save-and-return redirect waits until PersistButton_Click runs.
 */
namespace CymeVik.Web.UI.App_Code {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using CymeVik.Business.Variables;
    using CymeVik.Business.Variables.ValueProcessor;
    using CymeVik.Core.Value;
    using CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore;
    using CymeVik.Web.UI.Controls.Toolbar;
    using CymeVik.Web.UI.Controls.Validators;
    using CymeVik.Web.UI.Core;
    using CymeVik.Web.UI.Navigation.Pages;
    using BusinessEntities = CymeVik.Business.SubjectsNS;
    using CymeVik.Business.IntervalsNS;
    using CymeVik.Business.SubjectsNS;
    using CymeVik.Web.UI.Core.UserControls;

    public abstract class DataEntryUpdateBasePage<T> : UpdateEntityBasePage<T> {
        /// <summary>
        /// Cache key shared by the getter and setter of ChangedValueCollection.
        /// </summary>
        private const string ChangedValueCollectionCacheKey = "ChangedValueCollection";
        /// <summary>
        /// Filled only by OnValidate, so it stays null until OnValidate has run on this instance.
        /// </summary>
        private IList<IVariableGroupExt> _invalidVariableGroups;

        protected abstract int SubjectId { get; }
        protected abstract bool Persist();
        protected abstract IVariablePanelItemProvider ItemProvider { get; }
        protected abstract DataEntryPanel DataEntryPanelControl { get; }
        protected abstract RefreshButton RefreshButton { get; }
        protected abstract Encounter Encounter { get; }
        protected abstract BusinessEntities.Subject Subject { get; }
        protected abstract BaseUserControl TableOfContentsControl { get; }

        /// <summary>
        /// The getter creates the collection from the current Subject, Encounter and ItemProvider
        /// the first time the key is absent. It then reads the collection back from the cache, so
        /// later calls return the same object until the setter replaces it.
        /// </summary>
        public ChangedValueCollection ChangedValueCollection {
            get {
                if (!this.DataCache.Contains(ChangedValueCollectionCacheKey)) {
                    this.DataCache.ReplaceCachedObject(ChangedValueCollectionCacheKey, new ChangedValueCollection(this.Subject, this.Encounter, this.ItemProvider));
                }
                return this.DataCache.GetCachedObject<ChangedValueCollection>(ChangedValueCollectionCacheKey);
            }
            set {
                this.DataCache.ReplaceCachedObject(ChangedValueCollectionCacheKey, value);
            }
        }

        public IList<IVariableGroupExt> InvalidVariableGroups {
            get {
                return this._invalidVariableGroups;
            }
        }

        /// <summary>
        /// Kept in view state so a value set in SaveAndReturn_Click is still there on the later
        /// postback handled by PersistButton_Click. A missing entry reads as false.
        /// </summary>
        protected bool DidHitSaveAndReturn {
            get {
                if (ViewState["DidHitSaveAndReturn"] == null) {
                    return false;
                }
                return (bool)ViewState["DidHitSaveAndReturn"];
            }
            set {
                ViewState["DidHitSaveAndReturn"] = value;
            }
        }

        /// <summary>
        /// Kept in session, so it outlives the page instance, and a missing entry reads as false.
        /// RecalculateVariableGroupStatusesButton_Click sets it, and
        /// RecalculateVariableGroupStatuses clears it the first time it sees it.
        /// </summary>
        public bool ShouldRecalculateAllVariableGroupDependencies {
            get {
                return Session["RecalculateAllVariableGroupDependencies"] != null && (bool)Session["RecalculateAllVariableGroupDependencies"];
            }
            set {
                Session["RecalculateAllVariableGroupDependencies"] = value;
            }
        }

        /// <summary>
        /// Validators are enabled before the panel's invalid groups are read. If any group is
        /// invalid, one FailedValidation carrying their names joined by ", " (groups A and B give
        /// "A, B") is added and false is returned without calling base validation.
        /// </summary>
        public override bool OnValidate() {
            DataEntryPanelControl.EnableValidators(true);
            this._invalidVariableGroups = this.DataEntryPanelControl.InvalidVariableGroups;

            if (this._invalidVariableGroups.Count != 0) {
                var invalidVariableGroupNames = this._invalidVariableGroups.Select(vg => vg.VariableGroupName).ToArray();
                var invalidVariableGroupNamesString = string.Join(", ", invalidVariableGroupNames);
                this.Page.Validators.Add(new FailedValidation("InvalidVariableGroupsNotSaved", invalidVariableGroupNamesString));
                return false;
            }

            return base.OnValidate();
        }

        /// <summary>
        /// Disables the panel validators ahead of validation; OnValidate enables them again.
        /// </summary>
        public override void PreValidate() {
            DataEntryPanelControl.EnableValidators(false);
        }

        protected override void Render(System.Web.UI.HtmlTextWriter writer) {
            base.Render(writer);
        }

        #region Events

        protected void Cancel_Click(object sender, EventArgs e) {
            HttpContext.Current.Response.Redirect(MvcPageLinks.SubjectOverview.GetUrl(CustomerId, ProjectId, Subject.SubjectId));
        }

        /// <summary>
        /// Does nothing until every change has a reason. The reasons are copied into the provider
        /// before validating and persisting. After a successful Persist the dirty state is reset,
        /// and a pending save-and-return then redirects to the subject overview.
        /// </summary>
        protected void PersistButton_Click(object sender, EventArgs e) {
            if (this.ChangedValueCollection.HasAllChangeReasons) {
                this.ChangedValueCollection.SetChangeReasonInProvider(ItemProvider);

                this.OnValidate();

                if (Persist()) {
                    this.ResetDirtyState();
                    if (DidHitSaveAndReturn) {
                        RedirectBackToOverviewPage();
                    }
                }
            }
        }

        /// <summary>
        /// Redirect the user back to the Overview.
        /// </summary>
        protected void RedirectBackToOverviewPage() {
            PageHistory pageHistory = SessionManager.PageHistory;

            // remove the DetailView
            pageHistory.RemoveCurrent();
            // remove the DataEntry
            pageHistory.RemoveCurrent();

            // Runs after both history entries are removed, so the history edits happen before the
            // response is redirected.
            HttpContext.Current.Response.Redirect(MvcPageLinks.SubjectOverview.GetUrl(CustomerId, ProjectId, Subject.SubjectId));
        }

        protected void SaveAndContinue_Click(object sender, EventArgs e) {
            // Clears any earlier save-and-return request, so a later PersistButton_Click from this
            // save stays on the page.
            this.DidHitSaveAndReturn = false;
            this.PerformPreSaveTasks();

            // A failed Save calls ForceDirty.
            if (!(Save())) {
                ForceDirty();
            }
        }

        protected void SaveAndReturn_Click(object sender, EventArgs e) {
            this.PerformPreSaveTasks();

            if (Save()) {
                if (this.ChangedValueCollection.HasAllChangeReasons) {
                    // the Save passed without having to show the popup window first
                    HttpContext.Current.Response.Redirect(MvcPageLinks.SubjectOverview.GetUrl(CustomerId, ProjectId, Subject.SubjectId));
                }
                else {
                    // Save succeeded but change reasons are still missing, so the redirect is left
                    // to PersistButton_Click once the reasons are saved.
                    this.DidHitSaveAndReturn = true;
                    // wait until the popup window is saved so we can redirect (happens in the PersistButton_Click handler)
                }
            }
            else
                ForceDirty();
        }

        /// <summary>
        /// Marks the page dirty and validates. It then flags full dependency recalculation on both
        /// the panel and the session, removes not-collected entries and rebinds. Finally it hands
        /// ExecuteJavascript the key variablePanelInitialized with a postback reference to
        /// RefreshButton, so the client can post back into RefreshButton_Click.
        /// </summary>
        protected void RecalculateVariableGroupStatusesButton_Click(object sender, EventArgs e) {
            this.ForceDirty();

            this.PerformValidate();
            this.OnValidate();
            this.DataEntryPanelControl.RecalculateAllVariableGroupDependencies = true;
            this.ShouldRecalculateAllVariableGroupDependencies = true;
            this.DataEntryPanelControl.RemoveAllNotCollected();
            this.DataEntryPanelControl.DataBind();
            this.ExecuteJavascript("variablePanelInitialized", this.ClientScript.GetPostBackEventReference(this.RefreshButton, ""));
        }

        /// <summary>
        /// Statuses are recalculated, which also rebinds the table of contents, before the panel is
        /// rebound on its new page.
        /// </summary>
        protected void BaseTableOfContents_NewPage(object sender, TableOfContentsEventArgs e) {
            this.DataEntryPanelControl.PageNumber = e.PageNumber;
            this.RecalculateVariableGroupStatuses();
            DataEntryPanelControl.DataBind();
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Checkboxes are given values first so the status calculation sees them.
        /// </summary>
        private void PerformPreSaveTasks() {
            this.ItemProvider.EnsureCheckboxesHaveValue();
            this.RecalculateVariableGroupStatuses();
        }

        /// <summary>
        /// The session flag is read once and cleared, so a full recalculation happens once per
        /// request that set it; that pass also forces the page dirty. The table of contents is
        /// rebound afterwards to show the new statuses.
        /// </summary>
        private void RecalculateVariableGroupStatuses() {
            bool recalculateAllVariableGroupDependencies = this.ShouldRecalculateAllVariableGroupDependencies;

            if (recalculateAllVariableGroupDependencies) {
                this.ShouldRecalculateAllVariableGroupDependencies = false;
                this.ForceDirty();
            }

            this.DataEntryPanelControl.CalculateVariableGroupStatuses(recalculateAllVariableGroupDependencies);
            this.TableOfContentsControl.ReDataBind();
        }

        /// <summary>
        /// Performs the same pre-save work as the save handlers, after validation, but saves
        /// nothing.
        /// </summary>
        protected void RefreshButton_Click(object sender, EventArgs e) {
            this.PerformValidate();
            this.OnValidate();
            this.PerformPreSaveTasks();
        }
        #endregion
    }
}
