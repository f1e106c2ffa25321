/*
 * Code-behind for editing which universal subject variables a cached project contains. A finder
 * lists every universal variable from a cached searcher and reports which are included or not
 * selectable. Adding a numeric calculation also adds its dependent variables, while removing one
 * takes out only the calculation. The list shows a filtered searcher cached under
 * ListDataCacheKey, and every add or remove drops that entry, rebinds the list and refreshes the
 * panel. LocalWhereUsed on the searcher entities records which project calculations use each
 * variable, and OnSave writes the project back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using App_Code;
using App_Code.Controls.Events;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Logging;
using CymeVik.Common.Core.Mathematics;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Core.Events;
using CymeVik.Core.Facades.Projects;
using CymeVik.Core.Session;
using CymeVik.Core.Validation.Errors;
using CymeVik.Core.Validation.Results;
using CymeVik.Data;
using CymeVik.Business.Codes;
using CymeVik.Business.Intervals;
using CymeVik.Business.Projects;
using CymeVik.Business.Variables;
using CymeVik.Media.Forms;
using System.Data;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Value;
using CymeVik.Business.ProjectsNS;
using CymeVik.Core.Value;
using CymeVik.Data.Access;
using CymeVik.Data.Value.Filters;
using CymeVik.Web.EventArgs;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Controls.UserControls.Groups;
using CymeVik.Web.UI.Controls.UserControls.Variables;
using CymeVik.Web.UI.Controls.Validation.Errors;
using CymeVik.Web.UI.Controls.Validation.Warnings;
using CymeVik.Web.UI.Controls.Widgets;
using CymeVik.Web.UI.Core;
using CommonUtils = CymeVik.Business.Common.CommonUtils;
using C = CymeVik.Business.Constants.AttributesC;
using ITF = CymeVik.Controls.Itf_Controls.TabPageCategory;
using ITFP = CymeVik.Controls.Itf_Controls.PropertiesPage;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.Buttons;

public partial class Variables_SelectUniversals : CymeVik.Web.UI.Core.UpdateEntityBasePage<CymeVik.Business.ProjectsNS.Project>
{
    /// <summary>
    /// Key of the filtered searcher built by List_GetData. It is removed after every add or remove,
    /// so the next bind rebuilds it.
    /// </summary>
    private const string ListDataCacheKey = "SelectUniversalVariableListSearcher";

    protected ActivationButton ListButton;
    protected ActivationButton VariableFinderButton;
    protected Variables_Controls_ListByGroup List;
    protected Variables_Controls_Finder VariableFinder;
    protected ActivatableControlPanel ActivatableControlPanel;

    private VariableAliasProvider _variableAliasProvider; 

    /// <summary>
    /// Persists the project with the variables added or removed on this page, then returns true.
    /// </summary>
    public override bool OnSave()
    {
        ProjectManager.UpdateData(UserId, 
            Entity, null);

        return true;
    }

    protected override System.Collections.IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    protected override CymeVik.Business.ProjectsNS.Project GetEntity()
    {
        return DataCache.GetCachedObject<int, int,int, CymeVik.Business.ProjectsNS.Project>(ProjectDataLoaders.Project);
    }

    protected void List_Delete(int entityId, object sender, EventArgs e)
    {
        RemoveSubjectVariableFromProject(entityId);        
    }

    protected CymeVik.Business.Projects.ISearcher List_GetData()
    {
        // Built only when the key is missing. It holds the project's variables ordered by group
        // display order, then by variable order: for example, (group 1, order 2) comes before
        // (group 2, order 1).
        if (!DataCache.Contains(ListDataCacheKey))
        {
            CymeVik.Business.Projects.ISearcher searcher = VariableFinder_GetData();
            CymeVik.Business.ProjectsNS.Project project = Entity;           

            List<ISearcherEntity> iSearcherEntities = searcher.FindAllVariables();
            // This is a lazy query, so each loop in SetWhereUsedForCalculatedVariableChildren and
            // the ordering below evaluate it again.
            IEnumerable<ISearcherEntity> variablesInProject = iSearcherEntities.Where(v => project.ContainsSubjectVariable(v.EntityId));

            List<ISearcherEntity> variablesInListing =
                                    variablesInProject
                                        .OrderBy(v => v.ParentDisplayOrder)
                                        .ThenBy(v => v.DisplayOrder)
                                    .ToList();

            // Ids of the groups that hold at least one project variable. Groups without any are
            // dropped from the listing.
            HashSet<int> variableGroupsInProject =
                    variablesInListing.ToHashSet(v=>v.ParentEntityId);

            // Rebuilds the usage records on the searcher's entities, which
            // VariableFinder_IsUnSelectable reads.
            SetWhereUsedForCalculatedVariableChildren
                        (variablesInProject);

            CymeVik.Business.Projects.ProjectSearcherImpl projectSearcher = new CymeVik.Business.Projects.ProjectSearcherImpl();

            List<IVariableGroup> variableGroupsInListing 
                    = searcher.FindAllVariableGroups().Where(vg => variableGroupsInProject.Contains(vg.VariableGroupId))
                        .ToList();

            projectSearcher.Variables = variablesInListing;
            projectSearcher.VariableGroups = variableGroupsInListing;

            DataCache.AddCachedObject(ListDataCacheKey, projectSearcher);            
        }

        return DataCache.GetCachedObject <CymeVik.Business.Projects.ISearcher>(ListDataCacheKey);
    }

    protected CymeVik.Business.Projects.ISearcher VariableFinder_GetData()
    {
        // Universal variable searcher from the data cache. Every lookup on this page goes through
        // it, so usage records set on its entities are seen by every method here.
        return DataCache.GetCachedObject<int,
                        int, CymeVik.Business.Projects.ISearcher>(SearcherDataLoaders.UniversalSubjectVariable);
    }

    /// <summary>
    /// Returns true only when the variable has no data and no project calculation uses it. The id
    /// must exist in the searcher and its entity must be a SearcherEntityImpl, or this throws.
    /// </summary>
    protected bool VariableFinder_IsUnSelectable(int entityId,
                                                 VariableFinderSearchType searchtype,
                                                 MedicationEntityGroup entitygroup, int? intervalId)
    {
        CymeVik.Business.Projects.ISearcher searcher = VariableFinder_GetData();
        ISearcherEntity iSearcherEntity = searcher.FindVariable(entityId);

        //project usages
        IList<UsingEntity> projectUsings = ((SearcherEntityImpl)iSearcherEntity).LocalWhereUsed;

        return !iSearcherEntity.HasData && (projectUsings == null || projectUsings.Count == 0);
    }

    protected bool VariableFinder_IsIncluded(int entityId,
                                                  VariableFinderSearchType searchtype,
                                                  MedicationEntityGroup entitygroup, int? intervalId)
    {
         return Entity.ContainsSubjectVariable(entityId);        
    }

    protected void VariableFinder_OnItemAdded(object sender, VariableFinderItemEventArgs e)
    {        
        //We need if it's numeric calculation to go 
        //through and add all its dependent variables also        
        CymeVik.Business.Projects.ISearcher searcher = VariableFinder_GetData();
        ISearcherEntity iSearcherEntity = searcher.FindVariable(e.EntityId);
        //get dependent variables
        if (iSearcherEntity.VariableType == VariableType.NUMERIC_CALCULATION)
        {
            // The full variable is loaded and given the alias provider before the dependent
            // variables are read from its expression.
            Variable numericCalculation = 
                VariableManager.SelectCurrentWithChildData(UserId,
                    iSearcherEntity.EntityId);

            numericCalculation.VariableAliasProvider = VariableAliasProvider;

            foreach (Variable dependentVariable in numericCalculation.VariableExpression.DependentVariables.Values)
            {
                // Each dependent gets a usage record pointing at the calculation and joins the
                // project before the calculation itself does.
                AddToDependentVariablesWhereUsed(dependentVariable.VariableId, numericCalculation);
                Entity.AddSubjectVariable(dependentVariable.VariableId);               
            }
        }

        //now add out own variable
        Entity.AddSubjectVariable(e.EntityId);

        // Dropping the cached listing makes List_GetData rebuild it on the rebind, so the list and
        // its usage records match the changed project.
        DataCache.Remove(ListDataCacheKey);
        List.ReDataBind();
        ActivatableControlPanel.Update(); 
    }

    protected void VariableFinder_OnItemRemoved(object sender, VariableFinderItemEventArgs e)
    {
        RemoveSubjectVariableFromProject(e.EntityId);
    }

    /// <summary>
    /// Created on first use and reused for the rest of the page instance. It is scoped to the
    /// customer, the user and the universal group category, with an empty list argument.
    /// </summary>
    private VariableAliasProvider VariableAliasProvider
    {
        get
        {
            if (_variableAliasProvider == null)
            {
                _variableAliasProvider =
                    new VariableAliasProvider(CustomerId,
                        SqlInt32.Null, UserId,
                        VariableGroupCategory.Universal, new ArrayList());
            }

            return _variableAliasProvider;           
        }
    }

    /// <summary>
    /// Shared by the list's delete and the finder's remove. For a numeric calculation, only the
    /// usage records it left on its dependents are removed; the dependents themselves stay in the
    /// project.
    /// </summary>
    private void RemoveSubjectVariableFromProject(int variableId)
    {
        CymeVik.Business.Projects.ISearcher searcher = VariableFinder_GetData();
        ISearcherEntity iSearcherEntity = searcher.FindVariable(variableId);

        //get dependent variables
        if (iSearcherEntity.VariableType == VariableType.NUMERIC_CALCULATION)
        {
            Variable numericCalculation = VariableManager.SelectCurrentWithChildData(UserId,
                    iSearcherEntity.EntityId);

            numericCalculation.VariableAliasProvider = new VariableAliasProvider(CustomerId,
                        SqlInt32.Null, UserId,
                        VariableGroupCategory.Universal, new ArrayList());

            

            foreach (Variable dependentVariable in numericCalculation.VariableExpression.DependentVariables.Values)
            {                
                RemoveDependentVariablesWhereUsed(dependentVariable.VariableId, numericCalculation.VariableId);
            }
        }

        //now remove our own variable
        Entity.RemoveSubjectVariable(variableId);

        DataCache.Remove(ListDataCacheKey);
        List.ReDataBind();
        ActivatableControlPanel.Update(); 
    }

    /// <summary>
    /// Removes the first usage record that matches both the calculation id and the
    /// NUMERIC_CALCULATION type, so a record stored twice leaves one behind. Does nothing when the
    /// dependent is missing from the searcher or has no records.
    /// </summary>
    private void RemoveDependentVariablesWhereUsed
                (int dependentVariableId,
                 int numericCalculationVariableId)
    {
        CymeVik.Business.Projects.ISearcher searcher = VariableFinder_GetData();
        SearcherEntityImpl searcherEntity =
            (SearcherEntityImpl)searcher.FindVariable(dependentVariableId);

        if (searcherEntity == null ||
            searcherEntity.LocalWhereUsed == null ||
            searcherEntity.LocalWhereUsed.Count == 0)
        {
            return;
        }

        UsingEntity project =             
            searcherEntity.LocalWhereUsed
            .Where(wu => wu.EntityId == numericCalculationVariableId
                            && wu.EntityType == EntityType.NUMERIC_CALCULATION)
            .FirstOrDefault();

        if (project != null)
        {
            searcherEntity.LocalWhereUsed.Remove(project);
        }   
    }

    /// <summary>
    /// Appends a usage record without checking for an existing one, creating the list on first use.
    /// Ids missing from the searcher are skipped.
    /// </summary>
    private void AddToDependentVariablesWhereUsed
                (int dependentVariableId,
                 IVariable numericCalculation)
    {
        CymeVik.Business.Projects.ISearcher searcher = VariableFinder_GetData();
        ISearcherEntity iSearcherEntity =
            searcher.FindVariable(dependentVariableId);

        if (iSearcherEntity == null)
        {
            return;
        }

        UsingEntity project = new UsingEntity(numericCalculation.VariableId,
                                              numericCalculation.VariableName,
                                              EntityType.NUMERIC_CALCULATION);

        SearcherEntityImpl searcherEntity = (SearcherEntityImpl)iSearcherEntity;

        if (searcherEntity.LocalWhereUsed == null)
        {
            searcherEntity.LocalWhereUsed = new List<UsingEntity>();
        }

        searcherEntity.LocalWhereUsed.Add(project);
    }

    /// <summary>
    /// Runs in two passes: clear every project variable's records first, then add back records from
    /// each calculation. Records from an earlier build therefore cannot pile up when the listing is
    /// rebuilt.
    /// </summary>
    private void SetWhereUsedForCalculatedVariableChildren( 
                IEnumerable<ISearcherEntity> variablesInProject)
    {
        //We don't want to save where used for calculated dependent
        //variables
        //only for the numeric calculation
        //so let's clear the out first  
        foreach (ISearcherEntity variable in variablesInProject)
        {
            SearcherEntityImpl searcherEntityImpl =
                (SearcherEntityImpl)variable;

            if (searcherEntityImpl.LocalWhereUsed != null &&
                searcherEntityImpl.LocalWhereUsed.Count > 0)
            {
                searcherEntityImpl.LocalWhereUsed.Clear();
            }
        }

        //now go through and add back from calculated variables
        foreach (ISearcherEntity variable in variablesInProject)
        {
            SearcherEntityImpl searcherEntityImpl =
                (SearcherEntityImpl)variable;

            // Only numeric calculations add records. For example, a calculation using variables A
            // and B leaves one record on each of A and B, and that record makes
            // VariableFinder_IsUnSelectable return false for both.
            if (searcherEntityImpl.VariableType == VariableType.NUMERIC_CALCULATION)
            {
                Variable numericCalculation =
                        VariableManager.SelectCurrentWithChildData(UserId,
                            searcherEntityImpl.EntityId);

                numericCalculation.VariableAliasProvider = VariableAliasProvider;
                                                           
                foreach (Variable dependentVariable in 
                            numericCalculation.VariableExpression.DependentVariables.Values)
                {
                    AddToDependentVariablesWhereUsed(dependentVariable.VariableId, numericCalculation);                   
                }
            }
        }
    }

}
