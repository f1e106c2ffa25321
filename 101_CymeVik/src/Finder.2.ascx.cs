using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code.Controls.Events;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Resources;
using CymeVik.Web.UI.Core.UserControls;

public partial class Variables_Controls_Finder : EntityUserControl<CymeVik.Business.Projects.ISearcher>
{
    private readonly TextHighlighter _highlighter = new TextHighlighter();
    private string[] _searchTerms;
    private bool _showAddRemoveAllButtons = true;
    private bool _showCategory = true;
    private bool _showInterval = true;

    /// <summary>
    ///   Occurs when [is included].
    /// </summary>
    public event VariableFinderBoolDelegate IsIncluded;

    /// <summary>
    ///   Occurs when [is selectable].
    /// </summary>
    public event VariableFinderBoolDelegate IsSelectable;

    /// <summary>
    ///   Occurs when [is un selectable].
    /// </summary>
    public event VariableFinderBoolDelegate IsUnSelectable;

    /// <summary>
    ///   Occurs when [item added].
    /// </summary>
    public event EventHandler<VariableFinderItemEventArgs> ItemAdded;

    /// <summary>
    ///   Occurs when [item removed].
    /// </summary>
    public event EventHandler<VariableFinderItemEventArgs> ItemRemoved;

    /// <summary>
    ///   Occurs when [project changed].
    /// </summary>
    public event EventHandler<EventArgs> ProjectChanged;

    /// <summary>
    ///   Occurs when [recode variable].
    /// </summary>
    public event EventHandler<VariableFinderItemEventArgs> RecodeVariable;

    /// <summary>
    ///   Gets or sets a value indicating whether medication selection is allowed.
    /// </summary>
    /// <value>
    ///   <c>true</c> if medication selection is allowed; otherwise, <c>false</c>.
    /// </value>
    public bool AllowMedicationSelection { get; set; }

    /// <summary>
    ///   Gets or sets the initial project id.
    /// </summary>
    /// <value> The initial project id. </value>
    public int InitialProjectId
    {
        get
        {
            // If the value was never set, this falls back to ProjectId.Value. That fallback is
            // read on every call and is not stored.
            if (ViewState["InitialProjectId"] == null)
            {
                return ProjectId.Value;
            }

            return (int)ViewState["InitialProjectId"];
        }

        set { ViewState["InitialProjectId"] = value; }
    }

    /// <summary>
    ///   Gets or sets the Projects
    /// </summary>
    /// <value> The Projects. </value>
    public ProjectDataSet.ProjectDataTable Projects { get; set; }

    /// <summary>
    ///   Gets the selected project id.
    /// </summary>
    /// <value> The selected project id. </value>
    public int SelectedProjectId
    {
        get { return TypeConvert.ChangeType<int>(ProjectDrop.SelectedValue); }
    }

    /// <summary>
    ///   Gets or sets a value indicating whether to show the category.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [show category]; otherwise, <c>false</c>.
    /// </value>
    public bool ShowCategory
    {
        get { return _showCategory; }
        set { _showCategory = value; }
    }

    /// <summary>
    ///   Gets or sets a value indicating whether to show interval identifying information.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [show interval]; otherwise, <c>false</c>.
    /// </value>
    public bool ShowInterval
    {
        get { return _showInterval; }
        set { _showInterval = value; }
    }

    /// <summary>
    ///   Gets or sets the type of the UI entity.
    /// </summary>
    /// <value> The type of the UI entity. </value>
    public string UIEntityType { get; set; }

    /// <summary>
    ///   Gets a value indicating whether [can recode variable].
    /// </summary>
    /// <value> <c>true</c> if [can recode variable]; otherwise, <c>false</c>. </value>
    protected bool CanRecodeVariable
    {
        // Recoding is offered only when some handler subscribes to RecodeVariable.
        get { return (RecodeVariable != null); }
    }

    /// <summary>
    ///   Gets the highlighter.
    /// </summary>
    /// <value> The highlighter. </value>
    protected TextHighlighter Highlighter
    {
        get { return _highlighter; }
    }

    /// <summary>
    ///   Gets the search terms.
    /// </summary>
    /// <value> The search terms. </value>
    protected string[] SearchTerms
    {
        get
        {
            // Built once per request from the trimmed filter text. The field is not kept in
            // ViewState, so every postback builds it again.
            if (_searchTerms == null)
            {
                _searchTerms = TextSearcher.CreateSearchTerms(GetFilter());
            }

            return _searchTerms;
        }
    }

    /// <summary>
    ///   Gets or sets a value indicating whether [show addremove all buttons].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [show addremove all buttons]; otherwise, <c>false</c>.
    /// </value>
    public bool ShowAddRemoveAllButtons
    {
        get { return _showAddRemoveAllButtons; }
        set { _showAddRemoveAllButtons = value; }
    }

    /// <summary>
    ///   Databinds this instance.
    /// </summary>
    public override void DataBind()
    {
        base.DataBind();

        // The remembered search kind is used only when medication selection is allowed. Otherwise
        // the finder always starts on Variables.
        var searchType = AllowMedicationSelection
                             ? ((int)
                                UserPreference.GetValue("VariableFinder.SearchType",
                                                        VariableFinderSearchType.Variables)).
                                   ToString()
                             : ((int)VariableFinderSearchType.Variables).ToString();

        if ((Projects != null))
        {
            // SelectedValue is set before DataBind so the list picks that item once it has been
            // filled from Projects.
            ProjectDrop.SelectedValue = InitialProjectId.ToString();
            ProjectDrop.DataBind();
        }

        SearchType.SelectedValue = searchType;
        SearchType.DataBind();

        BindEntityGroups();
        PerformSearch();
    }

    /// <summary>
    ///   Raises the <see cref="E:System.Web.UI.Control.PreRender"/> event.
    /// </summary>
    /// <param name="e"> A <see cref="T:System.EventArgs"/> object that contains the event data. </param>
    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        // Searches again late in a postback, after all event handlers have run, so the list shows
        // any selection changes those handlers made. Hidden finders skip the query.
        if (IsPostBack && Visible)
        {
            PerformSearch();
        }
    }

    /// <summary>
    ///   Handles the Click event of the AddAllSearchResultsButton control.
    /// </summary>
    /// <param name="sender"> The source of the event. </param>
    /// <param name="e"> The <see cref="T:System.EventArgs"/> instance containing the event data. </param>
    protected void AddAllSearchResultsButton_Click(object sender, EventArgs e)
    {
        List<ISearcherEntity> searchResults = GetSearchResults(GetFilter());

        // Each qualifying result raises its own ItemAdded event. Entities already included, or
        // refused by IsSelectable, are skipped. The results come from the current filter and
        // group, not from the visible page only.
        foreach (ISearcherEntity entity in searchResults)
        {
            if (!IsSelectedEntity(entity) &&
                IsSelectableEntity(entity))
            {
                OnItemAdded(entity.EntityId,
                            entity.IntervalId);
            }
        }

        PerformSearch();
    }

    /// <summary>
    ///   Handles the SelectedIndexChanged event of the EntityGroups control.
    /// </summary>
    /// <param name="sender"> The source of the event. </param>
    /// <param name="e"> The <see cref="T:System.EventArgs"/> instance containing the event data. </param>
    protected void EntityGroups_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A new group gives a new result set, so paging starts again from the first page.
        ListView.ResetPageNumbers = true;
        PerformSearch();
    }

    /// <summary>
    ///   Gets the type of the search.
    /// </summary>
    /// <returns> </returns>
    protected VariableFinderSearchType GetSearchType()
    {
        // The SearchType selection counts only when the project shows medication info and a dose
        // lookup returns a non-null result. Otherwise every search is a variable search, whatever
        // the drop-down says.
        if (Project.IsMedicationInfoShown &&
            Entity.FindMedicationDoses() != null)
        {
            return TypeConvert.ChangeType<VariableFinderSearchType>(SearchType.SelectedValue);
        }

        return VariableFinderSearchType.Variables;
    }

    /// <summary>
    ///   Determines whether [is selectable entity] [the specified entity].
    /// </summary>
    /// <param name="entity"> The entity. </param>
    /// <returns>
    ///   <c>true</c> if [is selectable entity] [the specified entity]; otherwise, <c>false</c>.
    /// </returns>
    protected bool IsSelectableEntity(ISearcherEntity entity)
    {
        VariableFinderSearchType searchType = GetSearchType();
        // When no group is chosen, -1 cast to MedicationEntityGroup is passed to handlers to mean
        // "no group".
        MedicationEntityGroup entityGroup = string.IsNullOrEmpty(EntityGroups.SelectedValue)
                                                ? ((MedicationEntityGroup)(-1))
                                                : TypeConvert.ChangeType<MedicationEntityGroup
                                                  >(EntityGroups.SelectedValue);

        // With no IsSelectable handler, every entity counts as selectable.
        return (IsSelectable == null || IsSelectable(entity.EntityId,
                                                     searchType,
                                                     entityGroup,
                                                     entity.IntervalId));
    }

    /// <summary>
    ///   Determines whether the specified entity is selected.
    /// </summary>
    /// <param name="entity"> The entity. </param>
    /// <returns>
    ///   <c>true</c> if the specified entity is selected; otherwise, <c>false</c>.
    /// </returns>
    protected bool IsSelectedEntity(ISearcherEntity entity)
    {
        VariableFinderSearchType searchType = GetSearchType();
        MedicationEntityGroup entityGroup = string.IsNullOrEmpty(EntityGroups.SelectedValue)
                                                ? ((MedicationEntityGroup)(-1))
                                                : TypeConvert.ChangeType<MedicationEntityGroup
                                                  >(EntityGroups.SelectedValue);

        // With no IsIncluded handler, no entity counts as selected, so Add All adds everything and
        // Remove All removes nothing.
        return (IsIncluded != null && IsIncluded(entity.EntityId,
                                                 searchType,
                                                 entityGroup,
                                                 entity.IntervalId));
    }

    /// <summary>
    ///   Determines whether [is un selectable entity] [the specified entity].
    /// </summary>
    /// <param name="entity"> The entity. </param>
    /// <returns>
    ///   <c>true</c> if [is un selectable entity] [the specified entity]; otherwise, <c>false</c>.
    /// </returns>
    protected bool IsUnSelectableEntity(ISearcherEntity entity)
    {
        VariableFinderSearchType searchType = GetSearchType();
        MedicationEntityGroup entityGroup = string.IsNullOrEmpty(EntityGroups.SelectedValue)
                                                ? ((MedicationEntityGroup)(-1))
                                                : TypeConvert.ChangeType<MedicationEntityGroup
                                                  >(EntityGroups.SelectedValue);

        // With no IsUnSelectable handler, every selected entity may be removed.
        return (IsUnSelectable == null || IsUnSelectable(entity.EntityId,
                                                         searchType,
                                                         entityGroup,
                                                         entity.IntervalId));
    }

    /// <summary>
    ///   Handles the SelectedIndexChanged event of the ProjectDrop control.
    /// </summary>
    /// <param name="sender"> The source of the event. </param>
    /// <param name="e"> The <see cref="T:System.EventArgs"/> instance containing the event data. </param>
    protected void ProjectDrop_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The value is read before ProjectChanged is raised because a handler may rebind
        // ProjectDrop. It is then restored and stored in ViewState so later DataBind calls keep
        // the user's choice.
        string projectId = ProjectDrop.SelectedValue;

        if (ProjectChanged != null)
        {
            ProjectChanged(sender, e);
        }

        ProjectDrop.SelectedValue = projectId;
        InitialProjectId = TypeConvert.ChangeType<int>(projectId);
    }

    /// <summary>
    ///   Handles the Click event of the RecodeVariable control.
    /// </summary>
    /// <param name="sender"> The source of the event. </param>
    /// <param name="e"> The <see cref="T:System.EventArgs"/> instance containing the event data. </param>
    protected void RecodeVariable_Click(object sender, EventArgs e)
    {
        if (RecodeVariable != null)
        {
            var entityId = ListView.GetDataKey<int>(sender, 0);

            // A recode request carries no interval; only the row's first data key is read.
            RecodeVariable(this, GetEventArgs(entityId, null));
        }
    }

    /// <summary>
    ///   Handles the Click event of the RemoveAllSearchResultsButton control.
    /// </summary>
    /// <param name="sender"> The source of the event. </param>
    /// <param name="e"> The <see cref="T:System.EventArgs"/> instance containing the event data. </param>
    protected void RemoveAllSearchResultsButton_Click(object sender, EventArgs e)
    {
        List<ISearcherEntity> searchResults = GetSearchResults(GetFilter());

        // The loop raises ItemRemoved only for results that are both included and allowed to be
        // removed.
        foreach (ISearcherEntity entity in searchResults)
        {
            if (IsSelectedEntity(entity) &&
                IsUnSelectableEntity(entity))
            {
                OnItemRemoved(entity.EntityId,
                              entity.IntervalId);
            }
        }

        foreach (ISearcherEntity entity in searchResults)
        {
            if (IsSelectedEntity(entity) &&
                IsUnSelectableEntity(entity))
            {
                OnItemRemoved(entity.EntityId,
                              entity.IntervalId);
            }
        }

        PerformSearch();
    }

    /// <summary>
    ///   Handles the SelectedIndexChanged event of the SearchType control.
    /// </summary>
    /// <param name="sender"> The source of the event. </param>
    /// <param name="e"> The <see cref="T:System.EventArgs"/> instance containing the event data. </param>
    protected void SearchType_SelectedIndexChanged(object sender, EventArgs e)
    {
        ListView.ResetPageNumbers = true;
        // Reads the selected value as an integer and saves it as the user's preference. int.Parse
        // throws if the value is not numeric.
        VariableFinderSearchType searchType = (VariableFinderSearchType)int.Parse(SearchType.SelectedValue);

        UserPreference.SetValue("VariableFinder.SearchType", searchType);

        // Changing the kind rebuilds the group list, and BindEntityGroups then runs the search
        // itself.
        BindEntityGroups();
    }

    /// <summary>
    ///   Handles the Click event of the Search control.
    /// </summary>
    /// <param name="sender"> The source of the event. </param>
    /// <param name="e"> The <see cref="T:System.EventArgs"/> instance containing the event data. </param>
    protected void Search_Click(object sender, EventArgs e)
    {
        // Paging starts again for the new query.
        ListView.ResetPageNumbers = true;
        PerformSearch();
    }

    /// <summary>
    ///   Handles the Click event of the SelectButton control.
    /// </summary>
    /// <param name="sender"> The source of the event. </param>
    /// <param name="e"> The <see cref="T:System.EventArgs"/> instance containing the event data. </param>
    protected void SelectButton_Click(object sender, EventArgs e)
    {
        // Data key 0 is the entity id and key 1 the interval id, which is null for rows without an
        // interval.
        var entityId = ListView.GetDataKey<int>(sender, 0);
        var intervalId = ListView.GetDataKey<int?>(sender, 1);

        OnItemAdded(entityId, intervalId);
        PerformSearch();
    }

    /// <summary>
    ///   Handles the UnSelectButton control.
    /// </summary>
    /// <param name="sender"> The source of the event. </param>
    /// <param name="e"> The <see cref="T:System.EventArgs"/> instance containing the event data. </param>
    protected void UnSelectButton_Click(object sender, EventArgs e)
    {
        var entityId = ListView.GetDataKey<int>(sender, 0);
        var intervalId = ListView.GetDataKey<int?>(sender, 1);

        OnItemRemoved(entityId, intervalId);
        PerformSearch();
    }

    /// <summary>
    ///   Binds the entity groups.
    /// </summary>
    private void BindEntityGroups()
    {
        VariableFinderSearchType searchType = GetSearchType();

        // Cleared first because this runs again whenever the search kind changes.
        EntityGroups.Items.Clear();

        switch (searchType)
        {
            case VariableFinderSearchType.Medications:
            case VariableFinderSearchType.MedicationGroups:
                // Both medication kinds share the same fixed group list from resources.
                ResourceListUtils.PopulateList(EntityGroups, "MedicationEntityGroup");

                break;
            case VariableFinderSearchType.Variables:
                List<IVariableGroup> variableGroups = Entity.FindAllVariableGroups();
                // Sorted by category first so the counts below can mark where each category block
                // starts.
                string sortExpression = string.Format("Category,{0}",
                                                      VariableGroup.ClassMetadata.Instance
                                                          .DisplayOrder.Name);
                variableGroups = variableGroups.SortCollection(sortExpression);
                int indvVarsCount =
                    variableGroups.Count(vg => vg.Category == VariableGroupCategory.Individual);
                int projVarsCount =
                    variableGroups.Count(vg => vg.Category == VariableGroupCategory.Project);
                int intVarsCount =
                    variableGroups.Count(vg => vg.Category == VariableGroupCategory.Interval);

                foreach (IVariableGroup vg in variableGroups)
                {
                    EntityGroups.Items.Add(new ListItem(vg.VariableGroupName,
                                                        vg.VariableGroupId.ToString()));
                }

                if (intVarsCount > 0)
                {
                    // Headers are inserted from the last block to the first, so each index still
                    // points at the start of its block. The indices assume the sorted groups run
                    // subject, then project, then encounter. For example, with 2 subject, 3
                    // project and 1 encounter group (items 0-5), the encounter header goes in at
                    // 5, the project header at 2, the subject header at 0, and "All" at 0 last.
                    EntityGroups.Items.Insert(
                        indvVarsCount + projVarsCount,
                        new ListItem("ENCOUNTER VARIABLES",
                                     (-1 * (int)
                                            VariableGroupCategory.Interval)
                                         .ToString()));
                }

                if (projVarsCount > 0)
                {
                    EntityGroups.Items.Insert(
                        indvVarsCount,
                        new ListItem("PROJECT VARIABLES",
                                     (-1 * (int)
                                            VariableGroupCategory.Project)
                                         .ToString()));
                }

                if (indvVarsCount > 0)
                {
                    EntityGroups.Items.Insert(0,
                                              new ListItem("SUBJECT VARIABLES",
                                                           (-1 * (int)
                                                            VariableGroupCategory.Individual)
                                                               .ToString()));
                }

                // "All" goes first with an empty value, which the search treats as no group
                // filter.
                EntityGroups.Items.Insert(
                    0,
                    new ListItem(
                        ApplicationContext.ResourceProvider.GetText(ResourceType.Common, "All"),
                        string.Empty));

                break;
            default:
                // Only the three known search kinds have a group list; any other value throws.
                throw new InvalidEnumValueException("SearchType.SelectedValue",
                                                    searchType);
        }

        PerformSearch();
    }

    /// <summary>
    ///   Gets the event args.
    /// </summary>
    /// <param name="entityId"> The entity id. </param>
    /// <param name="intervalId"> The interval id. </param>
    /// <returns> </returns>
    private VariableFinderItemEventArgs GetEventArgs(int entityId,
                                                     int? intervalId)
    {
        VariableFinderSearchType searchType = GetSearchType();

        // Variable events carry no entity group. Medication events take the group from
        // EntityGroups, so a medication add or remove needs that value to convert.
        if (searchType == VariableFinderSearchType.Variables)
        {
            return new VariableFinderItemEventArgs(entityId,
                                                   searchType,
                                                   intervalId);
        }

        var entityGroup =
            TypeConvert.ChangeType<MedicationEntityGroup>(EntityGroups.SelectedValue);

        return new VariableFinderItemEventArgs(entityId,
                                               searchType,
                                               entityGroup,
                                               intervalId);
    }

    /// <summary>
    ///   Gets the filter.
    /// </summary>
    /// <returns> </returns>
    private string GetFilter()
    {
        return Filter.Text.Trim();
    }

    /// <summary>
    ///   Gets the search results.
    /// </summary>
    /// <param name="filter"> The filter. </param>
    /// <returns> </returns>
    private List<ISearcherEntity> GetSearchResults(string filter)
    {
        // When the checkbox is unchecked, all search terms must match. When it is checked, any
        // term may match.
        bool isFullText = !IncludeAnySearchTerms.Checked;

        VariableFinderSearchType searchType = GetSearchType();
        // For medication kinds the group value must be Doses or Exposures.
        int? entityGroupId =
            TypeConvert.ChangeType<int?>(EntityGroups.SelectedValue);

        switch (searchType)
        {
            case VariableFinderSearchType.Medications:
                if (entityGroupId == (int)MedicationEntityGroup.Doses)
                {
                    return Entity.FindMedicationDoses(filter, isFullText).ToList<ISearcherEntity>();
                }

                if (entityGroupId == (int)MedicationEntityGroup.Exposures)
                {
                    return Entity.FindMedicationExposures(filter, isFullText).ToList<ISearcherEntity>();
                }

                // Any other medication group value raises InvalidEnumValueException.
                throw new InvalidEnumValueException(
                    (MedicationEntityGroup)entityGroupId.Value);
            case VariableFinderSearchType.MedicationGroups:
                if (entityGroupId == (int)MedicationEntityGroup.Doses)
                {
                    return
                        Entity.FindMedicationGroupDoses(filter, isFullText)
                            .ToList<ISearcherEntity>();
                }

                if (entityGroupId == (int)MedicationEntityGroup.Exposures)
                {
                    return
                        Entity.FindMedicationGroupExposures(filter, isFullText)
                            .ToList<ISearcherEntity>();
                }

                // Same rule as for Medications: only Doses and Exposures are searched.
                throw new InvalidEnumValueException(
                    (MedicationEntityGroup)entityGroupId.Value);
            case VariableFinderSearchType.Variables:
                int? variableGroupId =
                    TypeConvert.ChangeType<int?>(EntityGroups.SelectedValue);

                // Values from -1 to -99 are the category headers built in BindEntityGroups, so
                // negating the value gives back the category. "All" has an empty value, which
                // converts to null. A null comparison is false, so "All" falls through to
                // FindVariables with a null group.
                if (variableGroupId < 0 && variableGroupId > -100)
                {
                    var varCategory = (VariableGroupCategory)(-1 * variableGroupId.Value);

                    return
                        Entity.FindVariablesByCategory(varCategory, filter, isFullText)
                            .ToList<ISearcherEntity>();
                }

                return Entity.FindVariables(variableGroupId, filter, isFullText).ToList<ISearcherEntity>();
            default:
                throw new InvalidEnumValueException("SearchType.SelectedValue",
                                                    searchType);
        }
    }

    /// <summary>
    ///   Called when [item added].
    /// </summary>
    /// <param name="entityId"> The entity id. </param>
    /// <param name="intervalId"> The interval id. </param>
    private void OnItemAdded(int entityId,
                             int? intervalId)
    {
        if (ItemAdded != null)
        {
            ItemAdded(this, GetEventArgs(entityId, intervalId));
        }
    }

    /// <summary>
    ///   Called when [item removed].
    /// </summary>
    /// <param name="entityId"> The entity id. </param>
    /// <param name="intervalId"> The interval id. </param>
    private void OnItemRemoved(int entityId,
                               int? intervalId)
    {
        if (ItemRemoved != null)
        {
            ItemRemoved(this, GetEventArgs(entityId, intervalId));
        }
    }

    /// <summary>
    ///   Performs the search.
    /// </summary>
    private void PerformSearch()
    {
        // Fetches the full result list on every call. The toolbar is bound together with the list
        // so the Add All and Remove All buttons match the new results.
        ListView.DataSource = GetSearchResults(GetFilter());

        ListViewToolbar.DataBind();
        ListView.DataBind();
    }
}
