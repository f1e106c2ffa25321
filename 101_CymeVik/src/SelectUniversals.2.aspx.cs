/*
 * Lets a user choose which universal subject variables belong to the current project, using a
 * finder and a grouped list of the chosen variables. The finder's searcher comes from DataCache.
 * The list's searcher is built from it by keeping only the project's variables and their groups,
 * and it stays cached under ListDataCacheKey until an add or remove clears it. Adding or removing
 * a numeric calculation also edits the LocalWhereUsed lists of the variables it depends on, and
 * VariableFinder_IsUnSelectable reads those lists to decide whether a variable may be taken out.
 * OnSave writes the project back through ProjectManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.Projects;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Filters;
using CymeVik.Core.Mapper;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.App_Code.Controls.Events;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.App_Code.Controls;

public partial class Variables_SelectUniversals : UpdateEntityBasePage<Project>
{
    private const string ListDataCacheKey = "SelectUniversalVariableListSearcher";

    /// <summary>
    /// Created on first use by the VariableAliasProvider property and then reused for the life of
    /// this page object.
    /// </summary>
    private VariableAliasProvider _variableAliasProvider;

    protected ActivationButton ListButton;

    protected ActivationButton VariableFinderButton;

    protected ActivatableControlPanel ActivatableControlPanel;

    protected Variables_Controls_ListByGroup List;

    protected Variables_Controls_Finder VariableFinder;

    /// <summary>
    /// Persists the project, including the subject variable changes made by add and remove, and
    /// always reports success.
    /// </summary>
    public override bool OnSave()
    {
        ProjectManager.UpdateData(UserId, Entity, null);
        return true;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    protected override Project GetEntity()
    {
        return DataCache.GetCachedObject<int, int, int, Project>(ProjectDataLoaders.Project);
    }

    protected void List_Delete(int entityId, object sender, EventArgs e)
    {
        RemoveSubjectVariableFromProject(entityId);
    }

    protected ISearcher List_GetData()
    {
        // Built once per cache lifetime: the project's variables sorted by group order and then by
        // their own order, the groups that contain them, and where-used entries rebuilt for the
        // children of calculations.
        if (!DataCache.Contains(ListDataCacheKey))
        {
            ISearcher variableSearcher = VariableFinder_GetData();
            Project project = Entity;
            // Get the variables in the Project
            var variables = variableSearcher.FindAllVariables().Where(v => project.ContainsSubjectVariable(v.EntityId));
            
            List<ISearcherEntity> variablesInProject = variables.OrderBy(v => v.ParentDisplayOrder).ThenBy(v => v.DisplayOrder).ToList();
            // The set of parent group ids, used to keep only the groups that hold at least one
            // chosen variable.
            var variableGroupsInProject = variablesInProject.ToHashSet(v => v.ParentEntityId);
            
            //Kludge to set the WhereUsed for children of variable groups
            SetWhereUsedForCalculatedVariableChildren(variables);

            //Get the Variable Groups for the List
            ProjectSearcherImpl newSearcher = new ProjectSearcherImpl();
            List<IVariableGroup> variableGroups = variableSearcher.FindAllVariableGroups().Where(vg => variableGroupsInProject.Contains(vg.VariableGroupId)).ToList();
            newSearcher.Variables = variablesInProject;
            newSearcher.VariableGroups = variableGroups;
            DataCache.AddCachedObject(ListDataCacheKey, newSearcher);
        }

        return DataCache.GetCachedObject<ISearcher>(ListDataCacheKey);
    }

    protected ISearcher VariableFinder_GetData()
    {
        return DataCache.GetCachedObject<int, int, ISearcher>(SearcherDataLoaders.UniversalSubjectVariable);
    }


    /// <summary>
    /// True only when the variable has no data and no where-used entry. For example, a variable
    /// used by a chosen calculation has one entry, so it returns false and cannot be unselected.
    /// </summary>
    protected bool VariableFinder_IsUnSelectable(int entityId, VariableFinderSearchType searchtype, MedicationEntityGroup entitygroup, int? intervalId)
    {
        ISearcher searcher = VariableFinder_GetData();
        ISearcherEntity entity = searcher.FindVariable(entityId);
        // Precondition: the searcher must return SearcherEntityImpl objects, or this cast throws.
        IList<UsingEntity> where_used =((SearcherEntityImpl)entity).LocalWhereUsed;
        
        return !entity.HasData && (where_used == null || where_used.Count == 0);
    }

    /// <summary>
    /// A variable counts as included when the project already lists it as a subject variable.
    /// </summary>
    protected bool VariableFinder_IsIncluded(int entityId, VariableFinderSearchType searchtype, MedicationEntityGroup entitygroup, int? intervalId)
    {
        return Entity.ContainsSubjectVariable(entityId);
    }


    protected void VariableFinder_OnItemAdded(object sender, VariableFinderItemEventArgs e)
    {
        ISearcher searcher = VariableFinder_GetData();
        ISearcherEntity entity = searcher.FindVariable(e.EntityId);

        // A calculation brings in every variable its expression depends on. Each dependent is
        // added to the project and gets a where-used entry naming the calculation, before the
        // calculation itself is added.
        if (entity.VariableType == VariableType.NUMERIC_CALCULATION)
        {
            Variable calcVariable = VariableManager.SelectCurrentWithChildData(UserId, entity.EntityId);
            calcVariable.VariableAliasProvider = VariableAliasProvider;

            // add a where used entry for each member of the dependency hierarchy
            foreach (var numericCalculation in calcVariable.VariableExpression.DependentVariables.Values)
            {
                AddToDependentVariablesWhereUsed(numericCalculation.VariableId, calcVariable);
                Entity.AddSubjectVariable(numericCalculation.VariableId);
            }
        } 

        Entity.AddSubjectVariable(e.EntityId);
        // The list searcher is dropped so the next List_GetData rebuilds it from the changed
        // project; the panel is then updated so the new state is shown.
        DataCache.Remove(ListDataCacheKey);
        List.ReDataBind();
        ActivatableControlPanel.Update();
    }

    protected void VariableFinder_OnItemRemoved(object sender, VariableFinderItemEventArgs e)
    {
        RemoveSubjectVariableFromProject(e.EntityId);
    }

    private VariableAliasProvider VariableAliasProvider
    {
        get
        {
            if (_variableAliasProvider == null)
            {
                _variableAliasProvider = new VariableAliasProvider(CustomerId, null, UserId, VariableGroupCategory.GROUP_DYNAMIC, new ArrayList());
            }
            return _variableAliasProvider;
        }
    }
        
    /// <summary>
    /// This mirrors adding, but only the where-used entries are taken off the dependents. The
    /// dependent variables stay in the project, and only variableId itself is removed.
    /// </summary>
    private void RemoveSubjectVariableFromProject(int variableId)
    {
        ISearcher searcher = VariableFinder_GetData();
        ISearcherEntity entity = searcher.FindVariable(variableId);

        if (entity.VariableType == VariableType.NUMERIC_CALCULATION)
        {
            Variable calcVariable = VariableManager.SelectCurrentWithChildData(UserId, entity.EntityId);
            calcVariable.VariableAliasProvider = new VariableAliasProvider(CustomerId, null, UserId,  VariableGroupCategory.GROUP_DYNAMIC, new ArrayList());

            // remove the where used entry from each member of the dependency hierarchy
            foreach (var dependentVariable in calcVariable.VariableExpression.DependentVariables.Values)
            {
                RemoveDependentVariablesWhereUsed(dependentVariable.VariableId, calcVariable.VariableId);
            }
        }

        Entity.RemoveSubjectVariable(variableId);
        DataCache.Remove(ListDataCacheKey);
        List.ReDataBind();
        ActivatableControlPanel.Update();
    }

    private void RemoveDependentVariablesWhereUsed(int dependentVariableId, int numericCalculationVariableId)
    {
        ISearcher searcher = VariableFinder_GetData();
        SearcherEntityImpl variableSearchResult = (SearcherEntityImpl) searcher.FindVariable(dependentVariableId);

        if (variableSearchResult == null || variableSearchResult.LocalWhereUsed == null || variableSearchResult.LocalWhereUsed.Count == 0)
        {
            return;
        }

        // Removes only the first entry matching this calculation id with type NUMERIC_CALCULATION,
        // so if the same calculation was added twice, one entry remains.
        UsingEntity numericCalculationUsingEntity = variableSearchResult.LocalWhereUsed.Where(wu => wu.EntityId == numericCalculationVariableId && wu.EntityType == EntityType.NUMERIC_CALCULATION).FirstOrDefault();

        if (numericCalculationUsingEntity != null)
        {
            variableSearchResult.LocalWhereUsed.Remove(numericCalculationUsingEntity);
        }
    }

    /// <summary>
    /// Appends an entry without checking for an existing one and creates the list when it is null.
    /// A variable that the searcher cannot find is skipped.
    /// </summary>
    private void AddToDependentVariablesWhereUsed(int dependentVariableId, IVariable numericCalculation)
    {
        ISearcher searcher = VariableFinder_GetData();
        ISearcherEntity variableSearchResult = searcher.FindVariable(dependentVariableId);

        if (variableSearchResult == null)
        {
            return;
        }

        UsingEntity where_used = new UsingEntity(numericCalculation.VariableId, numericCalculation.VariableName, EntityType.NUMERIC_CALCULATION);

        SearcherEntityImpl variableSearchResultImpl = (SearcherEntityImpl)variableSearchResult;

        if (variableSearchResultImpl.LocalWhereUsed == null)
        {
            variableSearchResultImpl.LocalWhereUsed = new List<UsingEntity>();
        }

        variableSearchResultImpl.LocalWhereUsed.Add(where_used);
    }


    /// <summary>
    /// Works in two passes. The first clears every project variable's where-used list; the second
    /// re-adds entries for each numeric calculation in the project, so the lists reflect only the
    /// calculations currently chosen. Clearing first keeps repeated rebuilds from stacking
    /// duplicate entries.
    /// </summary>
    private void SetWhereUsedForCalculatedVariableChildren(IEnumerable<ISearcherEntity> variablesInProject)
    {
        foreach (SearcherEntityImpl variable in variablesInProject)
        {
            if(variable.LocalWhereUsed != null && variable.LocalWhereUsed.Count != 0)
            {
                variable.LocalWhereUsed.Clear();
            }
        }

        foreach (SearcherEntityImpl variable in variablesInProject)
        {
            if(variable.VariableType == VariableType.NUMERIC_CALCULATION)
            {
                Variable calcVariable = VariableManager.SelectCurrentWithChildData(UserId, variable.EntityId);
                calcVariable.VariableAliasProvider = VariableAliasProvider;

                // add a where used entry for each member of the dependency hierarchy
                foreach (var numericCalculation in calcVariable.VariableExpression.DependentVariables.Values)
                {
                    AddToDependentVariablesWhereUsed(numericCalculation.VariableId, calcVariable);
                }
            }
        }
    }
}
