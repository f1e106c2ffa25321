/*
 * Lets a user choose which universal subject variables belong to the cached project and keeps
 * "where used" links between numeric calculations and the variables they depend on. All lookups go
 * through the cached universal searcher from VariableFinder_GetData. Adding a numeric calculation
 * also adds each variable in its expression and records the calculation in that variable's
 * LocalWhereUsed list. Removing a calculation takes those records out again. List_GetData builds a
 * separate searcher holding only the project's variables and their groups, and caches it. Every
 * add or remove changes the Project entity in memory, drops that cached searcher and rebinds the
 * list; nothing is stored until OnSave.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Projects;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Collections;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.App_Code.Controls.Events;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class Variables_SelectUniversals : UpdateEntityBasePage<CymeVik.Business.ProjectsNS.Project>
{
    /// <summary>
    /// Cache key for the project-only searcher built in List_GetData. Each add or remove deletes
    /// this entry, so the next bind rebuilds the searcher from the current project contents.
    /// </summary>
    private const string ListDataCacheKey = "SelectUniversalVariableListSearcher";

    #region Controls

    protected ActivationButton ListButton;
    protected ActivationButton VariableFinderButton;
    protected ActivatableControlPanel ActivatableControlPanel;
    protected Variables_Controls_ListByGroup List;
    protected Variables_Controls_Finder VariableFinder;

    #endregion

	#region Private methods

	private VariableAliasProvider _variableAliasProvider;
	/// <summary>
	/// Created on first use and then reused for this page instance. It is handed to every numeric
	/// calculation loaded on add and during the where-used rebuild. Removal builds its own provider
	/// with SubjectVariableGroup instead.
	/// </summary>
	private VariableAliasProvider VariableAliasProvider
	{
		get
		{
			if (_variableAliasProvider == null)
			{
				_variableAliasProvider = new VariableAliasProvider(CustomerId, null, UserId,
					CalculableEntityType.SubjectVariableSelector, new ArrayList());
			}
			return _variableAliasProvider;
		}
	}

    /// <summary>
    /// Order matters. Where-used links are detached while the variable can still be found as a
    /// numeric calculation. Then it leaves the project, and the cached list and panel are
    /// refreshed. The variables the calculation depends on stay in the project.
    /// </summary>
    private void RemoveSubjectVariableFromProject(int variableId)
    {
        var selectedVariable = VariableFinder_GetData().FindVariable(variableId, null);
        if (selectedVariable.VariableType == VariableType.NumericCalculation)
        {
            var numericCalculation = VariableManager.SelectCurrentWithChildData(UserId, selectedVariable.EntityId);
            numericCalculation.VariableAliasProvider = new VariableAliasProvider(CustomerId, null, UserId,
                CalculableEntityType.SubjectVariableGroup, new ArrayList());
      
            foreach (var dependentVariable in numericCalculation.VariableExpression.DependentVariables.Values)
            {
                RemoveDependentVariablesWhereUsed(dependentVariable.VariableId, numericCalculation.VariableId);
            }
        }

        Entity.RemoveSubjectVariable(variableId);
        DataCache.Remove(ListDataCacheKey);
        List.ReDataBind();
        ActivatableControlPanel.Update();
    }

    /// <summary>
    /// Removes only the first entry that names this calculation with entity type Variable. Returns
    /// without change if the variable is not found or its list is null or empty.
    /// </summary>
    private void RemoveDependentVariablesWhereUsed(int dependentVariableId, int numericCalculationVariableId)
    {
        var dependentVariable = 
            (CymeVik.Business.Variables.SearcherEntityImpl) VariableFinder_GetData().FindVariable(dependentVariableId, null);
        if (dependentVariable == null || dependentVariable.LocalWhereUsed == null || dependentVariable.LocalWhereUsed.Count == 0)
        {
            return;
        }

        var usingEntity = dependentVariable.LocalWhereUsed
            .FirstOrDefault(wu => wu.EntityId == numericCalculationVariableId && wu.EntityType == EntityType.Variable);

        if (usingEntity != null)
        {
            dependentVariable.LocalWhereUsed.Remove(usingEntity);
        }          
    }

    /// <summary>
    /// Appends one entry naming the calculation to the dependent variable's where-used list,
    /// creating the list on first use. Returns silently when the dependent variable is not in the
    /// searcher.
    /// </summary>
    private void AddToDependentVariablesWhereUsed(int dependentVariableId, IVariable numericCalculation)
    {
        var dependentVariable = VariableFinder_GetData().FindVariable(dependentVariableId, null);

        if (dependentVariable == null)
        {
            return;
        }

        var usingEntity = new CymeVik.Common.Core.Entities.UsingEntity(numericCalculation.VariableId, numericCalculation.VariableName, EntityType.Variable);
        var searcherEntityImpl = (CymeVik.Business.Variables.SearcherEntityImpl) dependentVariable;
        if (searcherEntityImpl.LocalWhereUsed == null)
        {
            searcherEntityImpl.LocalWhereUsed = new List<CymeVik.Common.Core.Entities.UsingEntity>();
        }
        searcherEntityImpl.LocalWhereUsed.Add(usingEntity);
    }

    /// <summary>
    /// Rebuilds where-used from scratch in two passes. The first pass clears every list. The second
    /// adds an entry to each dependency of every numeric calculation in the set. All clearing must
    /// finish before any adding, or a list filled early would be wiped. The caller passes a
    /// deferred query, so each pass runs it again.
    /// </summary>
    private void SetWhereUsedForCalculatedVariableChildren(IEnumerable<CymeVik.Business.Variables.ISearcherEntity> variablesInProject)
    {
        foreach (var variableInProject in variablesInProject)
        {
            var searcherEntity = (CymeVik.Business.Variables.SearcherEntityImpl)variableInProject;
            if (searcherEntity.LocalWhereUsed != null && searcherEntity.LocalWhereUsed.Count != 0)
            {
                searcherEntity.LocalWhereUsed.Clear();
            }    
        }

        foreach (var variableInProject in variablesInProject)
        {
            var variable = (CymeVik.Business.Variables.SearcherEntityImpl) variableInProject;
            if (variable.VariableType == VariableType.NumericCalculation)
            {
                var numericCalculation = VariableManager.SelectCurrentWithChildData(UserId, variable.EntityId);
                numericCalculation.VariableAliasProvider = VariableAliasProvider;
                foreach (var dependentVariable in numericCalculation.VariableExpression.DependentVariables.Values)
                {
                    AddToDependentVariablesWhereUsed(dependentVariable.VariableId, numericCalculation);
                }
            }
        }
    }

	#endregion

	#region Save Button

	/// <summary>
	/// Only here is the in-memory project, with all its adds and removes, sent to the project
	/// services.
	/// </summary>
	public override bool OnSave()
    {
        var projectServices = ServiceLocator<IProjectServices>.Instance;
        projectServices.Update(UserId, Entity);

        return true;
    }

	#endregion

	#region Data Cache

	protected override IDictionary GetDataCacheParameters()
	{
		return ContextManager.Current.GetGlobalParameters();
	}

	protected override CymeVik.Business.ProjectsNS.Project GetEntity()
	{
		return DataCache.GetCachedObject<int, int, int, CymeVik.Business.ProjectsNS.Project>(ProjectDataLoaders.Project);
	}

    #endregion

	#region List Control

	protected void List_Delete(int entityId, object sender, System.EventArgs e)
	{
		RemoveSubjectVariableFromProject(entityId);
	}

    /// <summary>
    /// On a cache miss, picks the project's variables from all universal variables. They are sorted
    /// by ParentDisplayOrder, then DisplayOrder, and where-used is rebuilt for them. Only groups
    /// that hold at least one of them are kept. For example, if the selected variables sit in
    /// groups 3 and 7, the searcher gets just those two groups.
    /// </summary>
    protected ISearcher List_GetData()
    {
        if (!DataCache.Contains(ListDataCacheKey))
        {
            var variableSearcher = VariableFinder_GetData();
            var project = Entity;
            var variablesInProject =
                from v in variableSearcher.FindAllVariables()
                where project.ContainsSubjectVariable(v.EntityId)
                select v;
            // Sorting by group order, then by order within the group, keeps each group's variables
            // together. Parent orders 1,1,2 with display orders 2,1,1 come out as
            // (1,1),(1,2),(2,1).
            var projectVariables = variablesInProject.OrderBy(v => v.ParentDisplayOrder).ThenBy(v => v.DisplayOrder).ToList();

            var variableGroupsInProject = projectVariables.ToHashSet(v => v.ParentEntityId);
            SetWhereUsedForCalculatedVariableChildren(variablesInProject);

            var projectSearcher = new CymeVik.Business.Projects.ProjectSearcherImpl();
            var projectVariableGroups = variableSearcher.FindAllVariableGroups()
                .Where(vg => variableGroupsInProject.Contains(vg.VariableGroupId)).ToList();

            projectSearcher.Variables = projectVariables;
            projectSearcher.VariableGroups = projectVariableGroups;
            DataCache.AddCachedObject(ListDataCacheKey, projectSearcher);
        }
        var projectVariableSearcher = DataCache.GetCachedObject<ISearcher>(ListDataCacheKey);

        return projectVariableSearcher;
    }

    #endregion

	#region VariableFinder Control

    protected ISearcher VariableFinder_GetData()
    {
        return DataCache.GetCachedObject<int, int, ISearcher>(SearcherDataLoaders.UniversalSubjectVariable);
    }

    /// <summary>
    /// Returns true only when the variable has no data and no where-used entries. A variable with
    /// HasData false and an empty LocalWhereUsed gives true. If either one is present, the result
    /// is false.
    /// </summary>
    protected bool VariableFinder_IsUnSelectable(int entityId, VariableFinderSearchType searchtype, MedicationEntityGroup entitygroup, int? intervalId)
    {
        var foundEntity = VariableFinder_GetData().FindVariable(entityId, null);
        var localWhereUsed = ((CymeVik.Business.Variables.SearcherEntityImpl) foundEntity).LocalWhereUsed;
        bool unselectable = !foundEntity.HasData && (localWhereUsed == null || localWhereUsed.Count == 0);
        return unselectable;
    }

    protected bool VariableFinder_IsIncluded(int entityId, VariableFinderSearchType searchtype, MedicationEntityGroup entitygroup, int? intervalId)
    {
        return Entity.ContainsSubjectVariable(entityId);
    }

    /// <summary>
    /// For a numeric calculation, each variable in its expression gets a where-used entry and is
    /// added to the project before the calculation itself. The list cache is then dropped so the
    /// next bind shows all of them.
    /// </summary>
    protected void VariableFinder_OnItemAdded(object sender, VariableFinderItemEventArgs e)
    {
        var collectable = VariableFinder_GetData().FindVariable(e.EntityId, null);
        if (collectable.VariableType == VariableType.NumericCalculation)
        {
            var numericCalculation = VariableManager.SelectCurrentWithChildData(UserId, collectable.EntityId);
            numericCalculation.VariableAliasProvider = VariableAliasProvider;
            foreach (var dependentVariable in numericCalculation.VariableExpression.DependentVariables.Values)
            {
                AddToDependentVariablesWhereUsed(dependentVariable.VariableId, numericCalculation);
                Entity.AddSubjectVariable(dependentVariable.VariableId);
            }
        }

        Entity.AddSubjectVariable(e.EntityId);
        DataCache.Remove(ListDataCacheKey);
        List.ReDataBind();
        ActivatableControlPanel.Update();
    }

    protected void VariableFinder_OnItemRemoved(object sender, VariableFinderItemEventArgs e)
    {
        RemoveSubjectVariableFromProject(e.EntityId);
    }

    #endregion
}
