/*
 * Shows a searchable list of entities from the bound searcher and lets the user select or unselect
 * them one at a time, or all current search results at once. The host page decides membership
 * through the IsIncluded, IsSelectable and IsUnSelectable predicates. It learns of changes through
 * the ItemAdded, ItemRemoved and RecodeVariable events, so the control keeps no selection state of
 * its own. The SearchType list chooses between variables and two medication modes, and the
 * EntityGroups list narrows results within that mode. PerformSearch rebinds the list from the
 * current filter after each action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using App_Code.Controls;
using App_Code.Controls.Events;
using CymeVik.Business.Managers;
using CymeVik.Business.Variables;
using CymeVik.Business.Visits;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Extensions;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Xml;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Resources;
using Page = CymeVik.Web.UI.Core.Page;

/// <summary>
/// Summary description for Variable Picker Control
/// Control displays a searchable list of variables or medication entities and provides functionalty for selecting
/// and unselecting them
/// </summary>

public partial class Variables_Controls_Finder : EntityUserControl<CymeVik.Business.Projects.ISearcher>
{
    /// <summary>
    /// Predicates supplied by the host; each receives the entity id, current search type,
    /// medication group and interval id.
    /// </summary>
    public event VariableFinderBoolDelegate IsIncluded;
    public event VariableFinderBoolDelegate IsSelectable;
    public event VariableFinderBoolDelegate IsUnSelectable;
    public event EventHandler<VariableFinderItemEventArgs> ItemAdded;
    public event EventHandler<VariableFinderItemEventArgs> ItemRemoved;
    public event EventHandler<VariableFinderItemEventArgs> RecodeVariable;

    private bool _showCategory = true;
    private bool _showInterval = true;
    private TextHighlighter _highlighter = new TextHighlighter();
    /// <summary>
    /// Cache for SearchTerms; null until it is first read.
    /// </summary>
    private string[] _searchTerms;

    public bool AllowMedicationSelection
    {
        get; set;
    }

    public bool ShowCategory
    {
        get { return _showCategory; }
        set { _showCategory = value; }
    }

    public bool ShowInterval
    {
        get { return _showInterval; }
        set { _showInterval = value; }
    }

    public string UIEntityType
    {
        get; set;
    }

    protected bool CanRecodeVariable
    {
        // True only when the host has attached a RecodeVariable handler.
        get { return RecodeVariable != null; }
    }

    protected string[] SearchTerms
    {
        get
        {
            // Terms are built from the trimmed filter text on first read and reused for the life
            // of this control instance.
            if (_searchTerms == null)
            {
                _searchTerms = TextSearcher.CreateSearchTerms(GetFilter());
            }

            return _searchTerms;
        }
    }

    public override void DataBind()
    {
        base.DataBind();

        // Without AllowMedicationSelection the list is forced to variables and categories;
        // otherwise the user's saved search type is restored, defaulting to variables and
        // categories, as the enum's integer text to match the list values.
        var searchType = AllowMedicationSelection ? ((int) UserPreference.GetValue("VariableFinder.SearchType", VariableFinderSearchType.VariablesAndCategories)).ToString() : ((int) VariableFinderSearchType.VariablesAndCategories).ToString();
        SearchType.SelectedValue = searchType;
        SearchType.DataBind();

        // BindEntityGroups reads SearchType.SelectedValue through GetSearchType, so it must follow
        // the assignment above.
        BindEntityGroups();

        PerformSearch();
    }
 
    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        // Postback event handlers run before PreRender, so searching here shows their changes; a
        // hidden control skips the query.
        if (IsPostBack && Visible)
        {
            PerformSearch();
        }
    }

    protected void AddAllSearchResultsButton_Click(object sender, EventArgs e)
    {
        var searchResults = GetSearchResults(GetFilter());

        foreach (var item in searchResults)
        {
            //check for all selected items
            if (IsSelectedEntity(item)) 
                continue;
            //check for all selectable items
            if (IsSelectableEntity(item)) 
                OnItemAdded(item.EntityId, item.IntervalId);
        }

        // Rebind so the list reflects what the ItemAdded handlers changed.
        PerformSearch();
    }

    protected void EntityGroups_SelectedIndexChanged(object sender, EventArgs e)
    {
        ListView.ResetPageNumbers = true;

        PerformSearch();
    }
    protected TextHighlighter Highlighter
    {
        get { return _highlighter; }
    }

    protected VariableFinderSearchType GetSearchType()
    {
        // Medication search types apply only when the project shows medication info and the
        // searcher returns a dose collection; otherwise the SearchType selection is ignored.
        if (Project.IsMedicationInfoShown && Entity.FindMedicationDoses() != null)
        {
            return TypeConvert.ChangeType<VariableFinderSearchType>(SearchType.SelectedValue);
        }
        return VariableFinderSearchType.VariablesAndCategories;
    }

    protected bool IsSelectableEntity(ISearcherEntity entity)
    {
        var searchType = GetSearchType();
        // An empty group value, as carried by the All entry, maps to MedicationEntityGroup.All;
        // any other value is converted to the medication group enum.
        var medEntityGroup = (string.IsNullOrEmpty(EntityGroups.SelectedValue) ?
        MedicationEntityGroup.All :
        TypeConvert.ChangeType<MedicationEntityGroup>(EntityGroups.SelectedValue));
        // With no handler attached every entity counts as selectable.
        return (IsSelectable == null || IsSelectable(entity.EntityId, searchType, medEntityGroup, entity.IntervalId));
    }

    protected bool IsSelectedEntity(ISearcherEntity entity)
    {
        var searchType = GetSearchType();
        var medEntityGroup = (string.IsNullOrEmpty(EntityGroups.SelectedValue) ?
        MedicationEntityGroup.All :
        TypeConvert.ChangeType<MedicationEntityGroup>(EntityGroups.SelectedValue));
        // With no handler attached no entity counts as already included.
        return (IsIncluded != null && IsIncluded(entity.EntityId, searchType, medEntityGroup, entity.IntervalId));
    }

    protected bool IsUnSelectableEntity(ISearcherEntity entity)
    {
        var searchType = GetSearchType();
        var medEntityGroup = (string.IsNullOrEmpty(EntityGroups.SelectedValue) ?
        MedicationEntityGroup.All :
        TypeConvert.ChangeType<MedicationEntityGroup>(EntityGroups.SelectedValue));

        // With no handler attached every entity may be unselected.
        return (IsUnSelectable == null || IsUnSelectable(entity.EntityId, searchType, medEntityGroup, entity.IntervalId));
    }



    protected void RecodeVariable_Click(object sender, EventArgs e)
    {
        if (RecodeVariable != null)
        {
            // The row's first data key is the entity id; the recode event carries no interval, so
            // its interval id stays null.
            var entityId = ListView.GetDataKey<int>(sender);
            RecodeVariable(this, GetEventArgs(entityId));
        }
    }
    
    protected void RemoveAllSearchResultsButton_Click(object sender, EventArgs e)
    {
        var searchResults = GetSearchResults(GetFilter());

        ////Remove all selected items first
         foreach (var item in searchResults)
         {
             // Only items the host reports as included and allows to be unselected raise
             // ItemRemoved.
             if (IsSelectedEntity(item) && IsUnSelectableEntity(item))
                 OnItemRemoved(item.EntityId, item.IntervalId);
         }
        //Remove remaining selected items
        foreach (var item in searchResults)
        {
            if (IsSelectedEntity(item) && IsUnSelectableEntity(item))
                OnItemRemoved(item.EntityId, item.IntervalId);
        }
        
        PerformSearch();
    }
  
    protected void SearchType_SelectedIndexChanged(object sender, EventArgs e)
    {
        ListView.ResetPageNumbers = true;

        // int.Parse throws on non-numeric text; the list values are enum integers, as written in
        // DataBind.
        var searchType = (VariableFinderSearchType) int.Parse(SearchType.SelectedValue);

        UserPreference.SetValue("VariableFinder.SearchType", searchType);

        // Rebinding the groups also reruns the search, because both the group list and the results
        // depend on the new type.
        BindEntityGroups();
    }

    protected void Search_Click(object sender, EventArgs e)
    {
        ListView.ResetPageNumbers = true;

        PerformSearch();
    }

    protected void SelectButton_Click(object sender, EventArgs e)
    {
        var entityId = ListView.GetDataKey<int>(sender);
        // The second data key holds the nullable interval id.
        var intervalId = ListView.GetDataKey<int?>(sender, 1);

        OnItemAdded(entityId, intervalId);

        PerformSearch();
    }

    protected void UnSelectButton_Click(object sender, EventArgs e)
    {
        var entityId = ListView.GetDataKey<int>(sender);
        var intervalId = ListView.GetDataKey<int?>(sender, 1);

        OnItemRemoved(entityId, intervalId);

        PerformSearch();
    }

    private void BindEntityGroups()
    {
        var searchType = GetSearchType();

        EntityGroups.Items.Clear();

        switch (searchType)
        {
            case VariableFinderSearchType.Doses:
            case VariableFinderSearchType.Exposures:
            {
                // Medication modes list the medication entity groups from resources, so their
                // values are read back as MedicationEntityGroup.
                ResourceListUtils.PopulateList(EntityGroups, "MedicationEntityGroup");

                break;
            }
            case VariableFinderSearchType.VariablesAndCategories:
            {
                var variableGroups = Entity.FindAllVariableGroups();
                // Sort by category, then by display order, so the groups of each category sit
                // together.
                var searchExpression = "Category," + VariableGroup.ClassMetadata.Instance.DisplayOrder.Name;
                variableGroups = variableGroups.SortCollection(searchExpression);
                var subjectVg = variableGroups.Count(vg => vg.Category == VariableGroupCategory.SubjectVariables);
                var projectVg = variableGroups.Count(vg => vg.Category == VariableGroupCategory.ProjectVariables);
                var encounterVg = variableGroups.Count(vg => vg.Category == VariableGroupCategory.VisitVariables);
                foreach (var varGroup in variableGroups)
                {
                    EntityGroups.Items.Add(new ListItem(varGroup.VariableGroupName, varGroup.VariableGroupId.ToString()));
                }
                // Headers carry the negated category as their value. With 2 subject, 3 project and
                // 1 encounter group the list is s1 s2 p1 p2 p3 e1, so the subject header goes to
                // 0, the project header to 2+1=3 after s2, and the encounter header to 2+3+2=7
                // after p3. These offsets assume the sort placed subject, project and visit groups
                // in that order.
                if(subjectVg > 0)
                    EntityGroups.Items.Insert(0, new ListItem("SUBJECT VARIABLES", ((int)VariableGroupCategory.SubjectVariables * -1).ToString()));
                if (projectVg > 0)
                    EntityGroups.Items.Insert(subjectVg+1, new ListItem("PROJECT VARIABLES", ((int)VariableGroupCategory.ProjectVariables * -1).ToString()));
                if (encounterVg > 0)
                    EntityGroups.Items.Insert(subjectVg + projectVg + 2, new ListItem("ENCOUNTER VARIABLES", ((int)VariableGroupCategory.VisitVariables * -1).ToString()));
                // All is inserted last, at index 0, after the header offsets were used. Its empty
                // value is what the Is*Entity checks map to MedicationEntityGroup.All.
                EntityGroups.Items.Insert(0, new ListItem(ApplicationContext.ResourceProvider.GetText(ResourceType.SpecialText, "All"), ""));

                break;
            }
            default:
            {
                throw new InvalidEnumValueException("SearchType.SelectedValue", searchType);
            }
        }
        
        // Refresh the results against the new group list.
        PerformSearch();
    }

    private VariableFinderItemEventArgs GetEventArgs(int entityId, int? intervalId = null)
    {
        var searchType = GetSearchType();
        // Variable events carry no medication group; the medication modes convert the selected
        // group value, which must then be a medication group.
        if(searchType==VariableFinderSearchType.VariablesAndCategories)
            return new VariableFinderItemEventArgs(entityId, searchType, intervalId);
        var medicationEntityGroup = TypeConvert.ChangeType<MedicationEntityGroup>(EntityGroups.SelectedValue);

        return new VariableFinderItemEventArgs(entityId, searchType, medicationEntityGroup, intervalId);
    }

    private string GetFilter()
    {
        // The text is trimmed, so surrounding whitespace never changes the results or the search
        // terms.
        return Filter.Text.Trim();
    }

    private List<ISearcherEntity> GetSearchResults(string filter)
    {
        // Checking IncludeAnySearchTerms sets this flag to false.
        bool includeMatchingTermsOnly = !IncludeAnySearchTerms.Checked; // this is double negative logic.  I'm sorry.
        var searchType = GetSearchType();
        int? entityGroupId = TypeConvert.ChangeType<int?>(EntityGroups.SelectedValue);
        switch (searchType)
        {
            case VariableFinderSearchType.Doses:
            {
                // In dose mode the group list chooses between dose and exposure queries; any other
                // group value throws.
                if (entityGroupId == (int)MedicationEntityGroup.Dose)
                {
                    return Entity.FindMedicationDoses(filter, includeMatchingTermsOnly).ToList();        
                }
                if (entityGroupId == (int)MedicationEntityGroup.Exposure)
                {
                    return Entity.FindMedicationExposures(filter, includeMatchingTermsOnly).ToList();
                }
                
                    throw new InvalidEnumValueException((MedicationEntityGroup)entityGroupId);
                
            }
            case VariableFinderSearchType.Exposures:
            {
                // The same choice as dose mode, but through the FindMedicationGroup queries.
                if (entityGroupId == (int)MedicationEntityGroup.Dose)
                {
                    return Entity.FindMedicationGroupDoses(filter, includeMatchingTermsOnly).ToList();
                }
                if (entityGroupId == (int)MedicationEntityGroup.Exposure)
                {
                    return Entity.FindMedicationGroupExposures(filter, includeMatchingTermsOnly).ToList();
                }

                throw new InvalidEnumValueException((MedicationEntityGroup)entityGroupId);
            }
            case VariableFinderSearchType.VariablesAndCategories:
            {
                var selectedGroup = TypeConvert.ChangeType<int?>(EntityGroups.SelectedValue);
                // A header value from -99 to -1 is turned back into a category, so -2 becomes
                // category 2. Positive group ids, and a null conversion, fail this test and go to
                // FindVariables.
                if (selectedGroup < 0 && selectedGroup > -100)
                {
                    var category = (VariableGroupCategory)(selectedGroup * -1);
                    return Entity.FindVariablesByCategory(category, filter, includeMatchingTermsOnly).ToList();
                }
                return Entity.FindVariables(selectedGroup, filter, includeMatchingTermsOnly).ToList();                
            }
            default:
            {
                throw new InvalidEnumValueException("SearchType.SelectedValue", searchType);
            }
        }
    }

    private void OnItemAdded(int entityId, int? intervalId)
    {
        // Raised only when a handler is attached; the args come from GetEventArgs and so follow
        // the current search mode.
        if (ItemAdded != null)
        {
            ItemAdded(this, GetEventArgs(entityId, intervalId));
        }
    }

    private void OnItemRemoved(int entityId, int? intervalId)
    {
        if (ItemRemoved != null)
        {
            ItemRemoved(this, GetEventArgs(entityId, intervalId));
        }
    }

    private void PerformSearch()
    {
        // Results are fetched afresh on each call; nothing is cached between searches.
        ListView.DataSource = GetSearchResults(GetFilter());
        ListViewToolbar.DataBind();
        ListView.DataBind();
    }
}
