using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;

using CymeVik.Business.Projects;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Text;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code.Controls.Events;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Resources;
using SearcherEntity = CymeVik.Business.Variables.ISearcherEntity;
using TypeConvert = CymeVik.Common.Core.TypeConvert;

public partial class Variables_Controls_Finder : CymeVik.Web.UI.Core.UserControls.EntityUserControl<ISearcher>
{
    #region Constructors

    #endregion Constructors

    #region Fields

    private string[] _searchTerms;
    private readonly TextHighlighter _highlighter = new TextHighlighter();
    private bool _showAddRemoveAllButtons = true;
    private bool _showCategory = true;
    private bool _showInterval = true;

    #endregion Fields

    #region Delegates and Events

    /// <summary>
    /// The event occurs when the variable finder determines whether it should include the item in the selectedVariables.
    /// </summary>
    public event CymeVik.Web.UI.App_Code.Controls.Events.VariableFinderBoolDelegate IsIncluded;

    /// <summary>
    /// The event occurs when the variable finder determines whether it should show the ADD button on the finder.
    /// </summary>
    public event CymeVik.Web.UI.App_Code.Controls.Events.VariableFinderBoolDelegate IsSelectable;

    /// <summary>
    /// The event occurs when the variable finder determines whether it should show the REMOVE button on the finder.
    /// </summary>
    public event CymeVik.Web.UI.App_Code.Controls.Events.VariableFinderBoolDelegate IsUnSelectable;

    /// <summary>
    /// The add item event.
    /// </summary>
    public event EventHandler<VariableFinderItemEventArgs> ItemAdded;

    /// <summary>
    /// The remove item event.
    /// </summary>
    public event EventHandler<VariableFinderItemEventArgs> ItemRemoved;

    /// <summary>
    /// The project changed event
    /// </summary>
    public event System.EventHandler<System.EventArgs> ProjectChanged;

    /// <summary>
    /// Occurs when recode variable.
    /// </summary>
    public event EventHandler<VariableFinderItemEventArgs> RecodeVariable;

    #endregion Delegates and Events

    #region Properties

    /// <summary>
    /// Gets or sets a value indicating whether allow medication selection.
    /// </summary>
    public bool AllowMedicationSelection { get; set; }

    /// <summary>
    /// Gets or sets the initial project id.
    /// </summary>
    public int InitialProjectId
    {
        // Until a value is stored in ViewState, this falls back to the current ProjectId. That
        // requires ProjectId to have a value.
        get { return ViewState["InitialProjectId"] == null ? ProjectId.Value : (int)ViewState["InitialProjectId"]; }
        set { ViewState["InitialProjectId"] = value; }
    }

    /// <summary>
    /// The data binding projects.
    /// </summary>
    public ProjectDataSet.ProjectDataTable Projects { get; set; }

    /// <summary>
    /// Gets the selected item.
    /// </summary>
    public int SelectedProjectId
    {
        get { return TypeConvert.ChangeType<int>(ProjectDrop.SelectedValue); }
    }

    /// <summary>
    /// Determines whether to show the category column in the finder.
    /// </summary>
    public bool ShowCategory
    {
        get { return _showCategory; }
        set { _showCategory = value; }
    }

    /// <summary>
    /// Determines whether to show the interval in the finder.
    /// </summary>
    public bool ShowInterval
    {
        get { return _showInterval; }
        set { _showInterval = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating user interface entity type.
    /// </summary>
    public string UIEntityType { get; set; }

    /// <summary>
    /// Gets a value indicating whether can recode variable.  Only when the recode event is set.
    /// </summary>
    protected bool CanRecodeVariable
    {
        get { return RecodeVariable != null; }
    }

    /// <summary>
    /// Gets Highlighter.
    /// </summary>
    protected TextHighlighter Highlighter
    {
        get { return _highlighter; }
    }

    protected string[] SearchTerms
    {
        // The terms are computed once per control instance. Later changes to the filter text in
        // the same request are not reflected.
        get { return _searchTerms ?? (_searchTerms = TextSearcher.CreateSearchTerms(GetFilter())); }
    }

    /// <summary>
    /// Determines whether to show the add all and remove all buttons in the finder.
    /// </summary>
    public bool ShowAddRemoveAllButtons
    {
        get { return _showAddRemoveAllButtons; }
        set { _showAddRemoveAllButtons = value; }
    }

    #endregion Properties

    #region Public Methods

    /// <summary>
    /// The data binding.
    /// </summary>
    public override void DataBind()
    {
        base.DataBind();

        // The stored preference is read only when medication search is allowed. Otherwise the type
        // is forced to Information.
        var defaultSearchType = AllowMedicationSelection
            ? ((int)UserPreference.GetValue("VariableFinder.SearchType", VariableFinderSearchType.Variable)).ToString()
            : ((int)VariableFinderSearchType.Variable).ToString();

        if (Projects != null)
        {
            ProjectDrop.SelectedValue = InitialProjectId.ToString();
            ProjectDrop.DataBind();
        }

        SearchType.SelectedValue = defaultSearchType;
        SearchType.DataBind();
        // BindEntityGroups already runs a search, so the search that follows runs a second time
        // with the same inputs.
        BindEntityGroups();
        PerformSearch();
    }

    #endregion Public Methods

    #region Methods

    /// <summary>
    /// The on pre render event.
    /// </summary>
    /// <param name="e">
    /// The e.
    /// </param>
    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        // Runs after all click handlers, so the indicators reflect adds and removes made during
        // this postback.
        if (IsPostBack && Visible)
        {
            // Need to do a new search for items that the user has added to the selected list.
            // This refreshes the search to show up-to-date indicators for the currently selected items
            PerformSearch();
        }
    }

    /// <summary>
    /// The add all search results button_ click.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    protected void AddAllSearchResultsButton_Click(object sender, EventArgs e)
    {
        var searchResults = GetSearchResults(GetFilter());
        // The adds are raised in the order the list is shown on screen, so handlers receive items
        // in that visible order.
        searchResults = SortBasedOnScreenSort(searchResults);
        foreach (var result in searchResults)
        {
            // Already selected items are skipped so each result is added at most once. Items
            // vetoed by IsSelectable are skipped too.
            if (!IsSelectedEntity(result) && IsSelectableEntity(result))
            {
                OnItemAdded(result.EntityId, result.IntervalId);
            }
        }

        PerformSearch();
    }

    /// <summary>
    /// The entity groups_ selected index changed.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    protected void EntityGroups_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A new group changes the result set, so paging restarts at the first page.
        ListView.ResetPageNumbers = true;
        PerformSearch();
    }

    /// <summary>
    /// The get search type.
    /// </summary>
    /// <returns>
    /// </returns>
    protected VariableFinderSearchType GetSearchType()
    {
        // The chosen search type applies only when the project shows medication info and dose data
        // exists. Otherwise the search is always Information.
        return Project.IsMedicationInfoShown && Entity.FindMedicationDoses() != null
            ? TypeConvert.ChangeType<VariableFinderSearchType>(SearchType.SelectedValue)
            : VariableFinderSearchType.Variable;
    }

    /// <summary>
    /// The is selectable entity.
    /// </summary>
    /// <param name="entity">
    /// The entity.
    /// </param>
    /// <returns>
    /// </returns>
    protected bool IsSelectableEntity(SearcherEntity entity)
    {
        var searchType = GetSearchType();
        var medGroup = string.IsNullOrEmpty(EntityGroups.SelectedValue)
            ? MedicationEntityGroup.None
            : TypeConvert.ChangeType<MedicationEntityGroup>(EntityGroups.SelectedValue);

        // With no handler attached, every entity can be added.
        return IsSelectable == null || IsSelectable.Invoke(entity.EntityId, searchType, medGroup, entity.IntervalId);
    }

    /// <summary>
    /// The is selected entity.
    /// </summary>
    /// <param name="entity">
    /// The entity.
    /// </param>
    /// <returns>
    /// </returns>
    protected bool IsSelectedEntity(SearcherEntity entity)
    {
        var searchType = GetSearchType();
        var medGroup = string.IsNullOrEmpty(EntityGroups.SelectedValue)
            ? MedicationEntityGroup.None
            : TypeConvert.ChangeType<MedicationEntityGroup>(EntityGroups.SelectedValue);

        // With no handler attached, nothing counts as selected, so Add All adds everything
        // selectable and Remove All removes nothing.
        return IsIncluded != null && IsIncluded.Invoke(entity.EntityId, searchType, medGroup, entity.IntervalId);
    }

    /// <summary>
    /// The is un selectable entity.
    /// </summary>
    /// <param name="entity">
    /// The entity.
    /// </param>
    /// <returns>
    /// </returns>
    protected bool IsUnSelectableEntity(SearcherEntity entity)
    {
        var searchType = GetSearchType();
        var medGroup = string.IsNullOrEmpty(EntityGroups.SelectedValue)
            ? MedicationEntityGroup.None
            : TypeConvert.ChangeType<MedicationEntityGroup>(EntityGroups.SelectedValue);

        // With no handler attached, any selected entity may be removed.
        return IsUnSelectable == null || IsUnSelectable.Invoke(entity.EntityId, searchType, medGroup, entity.IntervalId);
    }

    /// <summary>
    /// The project drop_ selected index changed.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    protected void ProjectDrop_SelectedIndexChanged(object sender, EventArgs e)
    {
        var projectId = ProjectDrop.SelectedValue;

        // carry out the request
        if (ProjectChanged != null)
        {
            ProjectChanged(sender, e);
        }

        // Reapplies the value read before the handler ran, so the selection survives whatever the
        // handler does to the drop-down. It is then stored as the initial project for later binds.
        ProjectDrop.SelectedValue = projectId;
        InitialProjectId = TypeConvert.ChangeType<int>(projectId);
    }

    /// <summary>
    /// The recode variable_ click.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    protected void RecodeVariable_Click(object sender, EventArgs e)
    {
        if (RecodeVariable != null)
        {
            // Data key 0 is the entity id. Key 1 is the interval id, which is null when the entity
            // has no interval.
            var entityId = ListView.GetDataKey<int>(sender, 0);
            RecodeVariable(this, GetEventArgs(entityId, null));
        }
    }

    /// <summary>
    /// The remove all search results button_ click.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    protected void RemoveAllSearchResultsButton_Click(object sender, EventArgs e)
    {
        var searchResults = GetSearchResults(GetFilter());
        foreach (var result in searchResults)
        {
            if (IsSelectedEntity(result) && IsUnSelectableEntity(result))
            {
                OnItemRemoved(result.EntityId, result.IntervalId);
            }
        }

        foreach (var result in searchResults)
        {
            if (IsSelectedEntity(result) && IsUnSelectableEntity(result))
            {
                OnItemRemoved(result.EntityId, result.IntervalId);
            }
        }

        PerformSearch();
    }

    /// <summary>
    /// The search type_ selected index changed.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    protected void SearchType_SelectedIndexChanged(object sender, EventArgs e)
    {
        ListView.ResetPageNumbers = true;

        // int.Parse throws if the selected value is not numeric. The type is saved as the user's
        // default for later DataBind calls.
        var selectType = (VariableFinderSearchType)int.Parse(SearchType.SelectedValue);
        UserPreference.SetValue("VariableFinder.SearchType", selectType);

        // The group list depends on the search type, so it is rebuilt here, and rebuilding also
        // runs the search.
        BindEntityGroups();
    }

    /// <summary>
    /// The search_ click.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    protected void Search_Click(object sender, EventArgs e)
    {
        ListView.ResetPageNumbers = true;

        PerformSearch();
    }

    /// <summary>
    /// The select button_ click.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    protected void SelectButton_Click(object sender, EventArgs e)
    {
        var entityId = ListView.GetDataKey<int>(sender, 0);
        var intervalId = ListView.GetDataKey<int?>(sender, 1);

        OnItemAdded(entityId, intervalId);

        PerformSearch();
    }

    /// <summary>
    /// The un select button_ click.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    protected void UnSelectButton_Click(object sender, EventArgs e)
    {
        var entityId = ListView.GetDataKey<int>(sender, 0);
        var intervalId = ListView.GetDataKey<int?>(sender, 1);

        OnItemRemoved(entityId, intervalId);

        PerformSearch();
    }

    /// <summary>
    /// The bind entity groups.
    /// </summary>
    private void BindEntityGroups()
    {
        var searchType = GetSearchType();

        // The list is cleared first so groups from the previous search type never remain.
        EntityGroups.Items.Clear();
        switch (searchType)
        {
            case VariableFinderSearchType.Medication:
            case VariableFinderSearchType.MedicationGroup:
                ResourceListUtils.PopulateList(EntityGroups, "MedicationEntityGroup");
                break;
            case VariableFinderSearchType.Variable:
                var varGroups = Entity.FindAllVariableGroups();
                // The headers inserted below depend on groups being ordered by Category first and
                // display order second.
                var sort = string.Format("Category,{0}", VariableGroup.ClassMetadata.Instance.DisplayOrder.Name);
                var varGroupsSorted = varGroups.SortCollection(sort);
                var systemVarCount = varGroupsSorted.Count(vg => vg.Category == VariableGroupCategory.Subject);
                var projectVarCount = varGroupsSorted.Count(vg => vg.Category == VariableGroupCategory.Project);
                var encounterVarCount = varGroupsSorted.Count(vg => vg.Category == VariableGroupCategory.Interval);

                foreach (var vg in varGroupsSorted)
                {
                    EntityGroups.Items.Add(new ListItem(vg.VariableGroupName, vg.VariableGroupId.ToString()));
                }

                if (encounterVarCount > 0)
                {
                    // Inserted last so the Project and Standard inserts below, which are at lower
                    // indexes, do not shift it. With 3 subject, 2 project and 1 encounter groups,
                    // this header goes at index 5, the project header at 3 and the subject header
                    // at 0. This relies on the Category sort placing Standard, then Project, then
                    // Encounter.
                    EntityGroups.Items.Insert(systemVarCount + projectVarCount, new ListItem("ENCOUNTER VARIABLES", (-(int)VariableGroupCategory.Interval).ToString()));
                }

                if (projectVarCount > 0)
                {
                    EntityGroups.Items.Insert(systemVarCount, new ListItem("PROJECT VARIABLES", (-(int)VariableGroupCategory.Project).ToString()));
                }

                if (systemVarCount > 0)
                {
                    EntityGroups.Items.Insert(0, new ListItem("SUBJECT VARIABLES", (-(int)VariableGroupCategory.Subject).ToString()));
                }

                // Always inserted last so it becomes index 0, ahead of the subject header. Its
                // empty value is how IsSelectableEntity and the other checks detect "no group".
                EntityGroups.Items.Insert(0, new ListItem(ResourceContext.ResourceProvider.GetText(ResourceType.Label, "All"), ""));
                break;
            default:
                throw new InvalidEnumValueException("SearchType.SelectedValue", searchType);
        }

        PerformSearch();
    }

    /// <summary>
    /// The get event args.
    /// </summary>
    /// <param name="entityId">
    /// The entity id.
    /// </param>
    /// <param name="intervalId">
    /// The interval id.
    /// </param>
    /// <returns>
    /// The <see cref="VariableFinderItemEventArgs"/>.
    /// </returns>
    private VariableFinderItemEventArgs GetEventArgs(int entityId, int? intervalId)
    {
        var searchType = GetSearchType();
        if (searchType == VariableFinderSearchType.Variable)
        {
            return new VariableFinderItemEventArgs(entityId, searchType, intervalId);
        }

        // On medication searches the group list holds MedicationEntityGroup values, so the
        // selected value must convert to that enum.
        var medGroup = TypeConvert.ChangeType<MedicationEntityGroup>(EntityGroups.SelectedValue);
        return new VariableFinderItemEventArgs(entityId, searchType, medGroup, intervalId);
    }

    private string GetFilter()
    {
        return Filter.Text.Trim();
    }

    private List<SearcherEntity> GetSearchResults(string filter)
    {
        // Unchecked "any terms" passes true, which is the opposite flag of the checkbox.
        var filterType = !IncludeAnySearchTerms.Checked;
        var searchType = GetSearchType();
        var medGroup = TypeConvert.ChangeType<int?>(EntityGroups.SelectedValue);
        switch (searchType)
        {
            case VariableFinderSearchType.Medication:

                {
                    if (medGroup == (int)MedicationEntityGroup.Dosage)
                    {
                        return Entity.FindMedicationDoses(filter, filterType).ToList();
                    }

                    if (medGroup == (int)MedicationEntityGroup.Exposure)
                    {
                        return Entity.FindMedicationExposures(filter, filterType).ToList();
                    }

                    // Any medication group other than Dose or Exposure, including no selection,
                    // ends here.
                    throw new InvalidEnumValueException((MedicationEntityGroup)medGroup);
                }
            case VariableFinderSearchType.MedicationGroup:

                {
                    if (medGroup == (int)MedicationEntityGroup.Dosage)
                    {
                        return Entity.FindMedicationGroupDoses(filter, filterType).ToList();
                    }

                    if (medGroup == (int)MedicationEntityGroup.Exposure)
                    {
                        return Entity.FindMedicationGroupExposures(filter, filterType).ToList();
                    }

                    throw new InvalidEnumValueException((MedicationEntityGroup)medGroup);
                }
            case VariableFinderSearchType.Variable:
                {
                    var entityGroup = TypeConvert.ChangeType<int?>(EntityGroups.SelectedValue);
                    // Header values are negated categories. "-2" becomes category 2 and selects
                    // every group in that category. A null value makes both lifted comparisons
                    // false, so it goes to FindVariables as a null group.
                    if (entityGroup < 0 && entityGroup > -100)
                    {
                        var variableGroupType = (VariableGroupCategory)(-1 * entityGroup);
                        return Entity.FindVariablesByCategory(variableGroupType, filter, filterType).ToList();
                    }

                    return Entity.FindVariables(entityGroup, filter, filterType).ToList();
                }
            default:
                throw new InvalidEnumValueException("SearchType.SelectedValue", searchType);
        }
    }

    private List<SearcherEntity> SortBasedOnScreenSort(List<SearcherEntity> entities)
    {

        var sortProperty = ListView.SortExpression;

        // An empty sort or any Category sort uses the grid's default grouping order. Unrecognised
        // expressions keep the search order.
        if (string.IsNullOrEmpty(sortProperty) || sortProperty.StartsWith("Category"))
        {
            return entities
                .OrderBy(e => e.Category)
                .ThenBy(e => e.ParentDisplayOrder)
                .ThenBy(e => e.DisplayOrder)
                .ToList();
        }
        if (sortProperty == "Code")
        {
            return entities.OrderBy(e => e.Code).ToList();
        }
        if (sortProperty == "Name")
        {
            return entities.OrderBy(e => e.Name).ToList();
        }
        else
        {
            return entities;
        }
    }

    private void OnItemAdded(int entityId, int? intervalId)
    {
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
        ListView.DataSource = GetSearchResults(GetFilter());
        // The toolbar is bound together with the list on every search.
        ListViewToolbar.DataBind();
        ListView.DataBind();
    }

    #endregion Methods
}
