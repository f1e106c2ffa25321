/*
 * Base page for editing data-entry values through a DataEntryPanel; derived pages supply the
 * panel, item provider, subject, encounter, table of contents and the Persist step. Both save
 * buttons first give checkboxes a value, recompute group statuses and rebind the table of
 * contents, then call Save. PreValidate turns the panel's validators off and OnValidate turns them
 * back on, then rejects the save if any variable group is invalid. A ChangedValueCollection kept
 * in DataCache gates PersistButton's Persist on every change having a reason.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Web.UI.Core;
using CymeVik.Business.Variables;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Web.UI.Variables;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.Validators;
using App_Code.Controls.DataEntryPanelCore;
using CymeVik.Web.UI.Navigation.Pages;

public abstract class DataEntryUpdateBasePage<T> : UpdateEntityBasePage<T>
{
    private const string ChangedValueCollectionCacheKey = "ChangedValueCollection";
    private IList<IVariableGroupExt> _invalidVariableGroups;

    protected abstract int SubjectId
    {
        get;
    }

    protected abstract void Persist();
    protected abstract IVariablePanelItemProvider ItemProvider { get; }   
    protected abstract DataEntryPanel DataEntryPanelControl { get; }
    protected abstract Encounter Encounter { get; }
    protected abstract Subject Subject { get; }
    protected abstract BaseUserControl TableOfContentsControl { get; }

    /// <summary>
    /// Created on first read from Subject, Encounter and ItemProvider and then reused from
    /// DataCache under one key; the setter replaces the cached instance.
    /// </summary>
    public ChangedValueCollection ChangedValueCollection
    {
        get
        {
            if (!DataCache.Contains(ChangedValueCollectionCacheKey))
            {
                DataCache.ReplaceCachedObject(ChangedValueCollectionCacheKey, new ChangedValueCollection(Subject, Encounter, ItemProvider));
            }
            return DataCache.GetCachedObject<ChangedValueCollection>(ChangedValueCollectionCacheKey);
        }
        set
        {
            DataCache.ReplaceCachedObject(ChangedValueCollectionCacheKey, value);
        }
    }

    public IList<IVariableGroupExt> InvalidVariableGroups
    {
        get
        {
            return _invalidVariableGroups;
        }
    }

    /// <summary>
    /// Stored in ViewState so a pending return survives the postback that collects change reasons;
    /// reads false when unset.
    /// </summary>
    protected bool DidHitSaveAndReturn
    {
        get
        {
            if (ViewState["DidHitSaveAndReturn"] == null)
            {
                return false;
            }
            return (bool)ViewState["DidHitSaveAndReturn"];
        }
        set
        {
            ViewState["DidHitSaveAndReturn"] = value;
        }
    }
    
    public override bool OnValidate()
    {
        // Validators are turned back on before group validity is read, since PreValidate switches
        // them off.
        DataEntryPanelControl.EnableValidators(true);

        _invalidVariableGroups = DataEntryPanelControl.InvalidVariableGroups;

        if (_invalidVariableGroups.Count != 0)
        {
            string[] invalidVariableGroupNames = _invalidVariableGroups.Select(vg => vg.VariableGroupName).ToArray();
            string invalidVariableGroupString = string.Join(", ", invalidVariableGroupNames);

            // One failed validation lists every invalid group, for example "Vitals, Labs".
            Page.Validators.Add(new FailedValidation("InvalidVariableGroupsNotSaved", invalidVariableGroupString));
            return false;
        }

        return base.OnValidate();
    }

    public override void PreValidate()
    {
        DataEntryPanelControl.EnableValidators(false);
    }

    protected void Cancel_Click(object sender, EventArgs e)
    {
        RedirectBackToOverviewPage();
    }

    protected void PersistButton_Click(object sender, EventArgs e)
    {
        if (ChangedValueCollection.HasAllChangeReasons)
        {
            ChangedValueCollection.SetChangeReasonInProvider(ItemProvider);
            // Calls the base OnValidate directly, skipping this class's invalid-group check.
            base.OnValidate();
            Persist();
            ResetDirtyState();
            // Set by SaveAndReturn_Click when change reasons were still missing, so a later
            // persist completes the return.
            if (DidHitSaveAndReturn)
            {
                RedirectBackToOverviewPage();
            }
        }
    }

    protected void RedirectBackToOverviewPage()
    {
        var history = SessionManager.PageHistory;
        // Two entries are removed from the page history before redirecting to the subject
        // overview.
        history.RemoveCurrent();
        history.RemoveCurrent();
        PageLinks.Subjects.Overview.UrlCreator(SubjectId).Redirect();
    }

    protected void SaveAndContinue_Click(object sender, EventArgs e)
    {
        DidHitSaveAndReturn = false;
        PerformPreSaveTasks();
        var success = Save();
        if (!success)
        {
            ForceDirty();
        }
    }

    protected void SaveAndReturn_Click(object sender, EventArgs e)
    {
        PerformPreSaveTasks();
        var success = Save();
        if (success)
        {
            // With all change reasons present the user goes straight back; otherwise the flag
            // defers the return until PersistButton_Click persists.
            if (ChangedValueCollection.HasAllChangeReasons)
            {
                ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
            }
            else
            {
                DidHitSaveAndReturn = true;
            }            
        }
        else
        {
            ForceDirty();
        }
    }

    protected void BaseTableOfContents_NewPage(object sender, TableOfContentsEventArgs e)
    {
        // The page number goes into view state before rebinding, so DataBind builds panels for the
        // new page.
        DataEntryPanelControl.PageNumber = e.PageNumber;
        DataEntryPanelControl.CalculateVariableGroupStatuses();
        DataEntryPanelControl.DataBind();
        TableOfContentsControl.ReDataBind();
    }

    private void PerformPreSaveTasks()
    {
        ItemProvider.EnsureCheckboxesHaveValue();
        DataEntryPanelControl.CalculateVariableGroupStatuses();
        TableOfContentsControl.ReDataBind();
    }

    protected void RefreshButton_Click(object sender, EventArgs e)
    {
        PerformValidate();
        PerformPreSaveTasks();
    }
}
