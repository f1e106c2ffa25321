/*
 * Backs a popup dialog that edits one calculated output variable of a data set, kept in the page's
 * DataCache between requests. On first load GetEntity snapshots the data set as "EntityCopy" and
 * caches the variable, creating one when no EntityId is given; later requests reuse that cached
 * instance. The VariableFinder handlers add, remove and test variable aliases on the entity
 * through a lazily cached ISearcher, then rebind the Expression control. OnCancel puts the
 * snapshot back in place of the data set, OnSave saves the Attributes, Expression and
 * PickListElements controls, and both drop the three cache entries so the next opening starts
 * afresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Business.DataSets;
using CymeVik.Business.Projects;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Business.Intervals;
using CymeVik.Web.UI.App_Code.Controls.Events;
using CymeVik.Web.UI.Security;

public partial class CalculatedVariables_UpdateDialog : PopupUpdateEntityBasePage<DataSetOutputVariableCalculated>
{
	private const string CacheKey = "CalculatedVariable";
	private const string SearcherCacheKey = "CalculatedVariableSearcher";

	/// <summary>
	/// Shared with the Expression control, so both treat the same interval as the data set's own
	/// intervals; ids of this interval are passed on as null in the finder handlers below.
	/// </summary>
	private static readonly Interval DataSetIntervalsInterval = CalculatedVariables_Controls_Expression.DataSetIntervalsInterval;

	/// <summary>
	/// Per-request copy of the cached entity, so GetEntity reads DataCache at most once per
	/// request.
	/// </summary>
	private DataSetOutputVariableCalculated _cachedEntity;

	protected ISearcher Searcher
	{
		get
		{
			// Built once and then reused until ClearCache removes it; it depends on the project id
			// from the cache parameters, the user's ViewSubjectsTreatment permission and the data
			// set's output interval group.
			if (!DataCache.Contains(SearcherCacheKey))
			{
				int projectId = (int) DataCache.Parameters["projectId"];
				bool canViewTreatment = CymeVikPrincipal.Current.SecurityContext.HasPermissions(CustomerId, projectId, null, UserPermission.ViewSubjectsTreatment);
				int? outputIntervalGroupId = null;
				if (DataSet.OutputIntervalGroupId != null)
					outputIntervalGroupId = DataSet.OutputIntervalGroupId.Value;
				var searcher = ProjectSearcherManager.CalculatedVariableSearcher(CustomerId, projectId, canViewTreatment, outputIntervalGroupId, DataSetIntervalsInterval);
				DataCache.AddCachedObject(SearcherCacheKey, searcher);
			}
			return DataCache.GetCachedObject<ISearcher>(SearcherCacheKey);
		}
	}

	private DataSet DataSet
	{
		get { return DataCache.GetCachedObject<int, bool, bool, bool, bool, DataSet>(CymeVik.Web.UI.DataLoaders.DataSetDataLoaders.DataSet); }
	}

	public override bool OnCancel()
	{
		// Puts back the data set snapshot taken in GetEntity, discarding edits made since,
		// including a variable created for a new entry. This must run before ClearCache, which
		// removes the snapshot.
		DataCache.ReplaceCachedObject(CymeVik.Web.UI.DataLoaders.DataSetDataLoaders.DataSet, DataCache.GetCachedObject<DataSet>("EntityCopy"));
		ClearCache();
		return base.OnCancel();
	}

	private void ClearCache()
	{
		DataCache.Remove("EntityCopy");
		DataCache.Remove(CacheKey);
		DataCache.Remove(SearcherCacheKey);
	}

	public override bool OnSave()
	{
		// Each child control saves its part of the entity in turn; the cache entries are cleared
		// only after all three calls return, and the edited data set itself stays in the cache.
		Attributes.Save();
		Expression.Save();
		PickListElements.Save();
		ClearCache();
		return true;
	}

	protected override IDictionary GetDataCacheParameters()
	{
		return ContextManager.Current.GetGlobalParameters();
	}

	protected override DataSetOutputVariableCalculated GetEntity()
	{
		if (_cachedEntity != null)
			return _cachedEntity;

		// Snapshot and lookup happen only on a first, non-postback load with nothing cached under
		// CacheKey; postbacks read the entity already stored there.
		if (!IsPostBack && !DataCache.Contains(CacheKey))
		{
			DataCache.AddCachedObject("EntityCopy", DataSet.Clone());
			var entityId = EntityId;
			if (EntityId == null)
			{
				// With no EntityId the dialog is adding: the new variable is created inside the
				// cached data set, and its id is used to fetch it back below.
				var newCalculatedVariable = DataSet.CreateCalculatedVariable();
				entityId = newCalculatedVariable.OutputVariable.DataSetOutputVariableId;
			}
			
			DataCache.AddCachedObject(CacheKey, DataSet.GetCalculatedVariable(entityId.Value));
		}
		_cachedEntity = DataCache.GetCachedObject<DataSetOutputVariableCalculated>(CacheKey);
		return _cachedEntity;
	}

	#region Attributes

	protected DataSetOutputVariable Attributes_GetData()
	{
		return Entity.OutputVariable;
	}

	#endregion

	#region VariableFinder

	protected ISearcher VariableFinder_GetData()
	{
		return Searcher;
	}

	protected bool VariableFinder_IsIncluded(int entityId, VariableFinderSearchType searchType, MedicationEntityGroup entityGroup, int? intervalId)
	{
		// Stays 0 if searchType matches none of the cases below.
		DataSetExportableEntityType entityType = 0;
		VariableGroupCategory category = VariableGroupCategory.NotSet;
		if (entityGroup == MedicationEntityGroup.Dosage)
			category = VariableGroupCategory.Interval; // the category ProjectSearcherImpl gives medication doses
		else if (entityGroup == MedicationEntityGroup.Exposure)
			category = VariableGroupCategory.Subject; // the category ProjectSearcherImpl gives medication exposures

		switch (searchType)
		{
			case VariableFinderSearchType.Medication:
				entityType = DataSetExportableEntityType.Medication;
				break;
			case VariableFinderSearchType.MedicationGroup:
				entityType = DataSetExportableEntityType.MedicationGroup;
				break;
			case VariableFinderSearchType.Variable:
				// For plain variables the category comes from the searcher, replacing any value
				// set from entityGroup above.
				var tempVariable = Searcher.FindVariable(entityId, intervalId);
				category = tempVariable.Category;
				entityType = DataSetExportableEntityType.Variable;
				break;
		}
		// An interval equal to DataSetIntervalsInterval's id is matched as null, the same way
		// ItemAdded stores it; if that id were 7, a check for interval 7 looks up the alias with
		// null, while interval 3 stays 3.
		intervalId = intervalId == DataSetIntervalsInterval.IntervalId && intervalId != null ? null : intervalId;
		return Entity.DoesAliasExist(entityId, entityType, category, intervalId);
	}

	protected void VariableFinder_ItemAdded(object sender, VariableFinderItemEventArgs e)
	{
		ISearcherEntity tempEntity = null;
		// Determine the entity type and instantiate the tempEntity
		DataSetExportableEntityType type;
		switch (e.SearchType)
		{
			case VariableFinderSearchType.Medication:
				if (e.EntityGroup == MedicationEntityGroup.Dosage)
				{
					// Dose lookups need an interval; a null IntervalId makes .Value throw
					// InvalidOperationException here.
					tempEntity = Searcher.FindMedicationDose(e.EntityId, e.IntervalId.Value);
				}
				else if (e.EntityGroup == MedicationEntityGroup.Exposure)
				{
					tempEntity = Searcher.FindMedicationExposure(e.EntityId);
				}
				else throw new InvalidEnumValueException(e.EntityGroup);
				type = DataSetExportableEntityType.Medication;
				break;
			case VariableFinderSearchType.MedicationGroup:
				if (e.EntityGroup == MedicationEntityGroup.Dosage)
				{
					tempEntity = Searcher.FindMedicationGroupDose(e.EntityId, e.IntervalId.Value);
				}
				else if (e.EntityGroup == MedicationEntityGroup.Exposure)
				{
					tempEntity = Searcher.FindMedicationGroupExposure(e.EntityId);
				}
				else throw new InvalidEnumValueException(e.EntityGroup);
				type = DataSetExportableEntityType.MedicationGroup;
				break;
			case VariableFinderSearchType.Variable:
				type = DataSetExportableEntityType.Variable;
				tempEntity = Searcher.FindVariable(e.EntityId, e.IntervalId);
				break;
			default:
				throw new InvalidEnumValueException(e.SearchType);
		}
		int? interval = tempEntity.IntervalId == DataSetIntervalsInterval.IntervalId && tempEntity.IntervalId != null ? null : tempEntity.IntervalId;
		// The data-set interval keeps its display name from DataSetIntervalsInterval while its id
		// becomes null; any other interval keeps the found entity's own id and name.
		string intervalName = tempEntity.IntervalId == DataSetIntervalsInterval.IntervalId && tempEntity.IntervalId != null ? DataSetIntervalsInterval.IntervalName : tempEntity.IntervalName;
		Entity.CreateNewVariable(tempEntity.EntityId, type, tempEntity.VariableType, tempEntity.Category, tempEntity.Name, interval, intervalName);

		// Rebinding lets the Expression control show the changed variable list.
		Expression.ReDataBind();
	}

	protected void VariableFinder_ItemRemoved(object sender, VariableFinderItemEventArgs e)
	{
		DataSetExportableEntityType entityType = 0;
		VariableGroupCategory category = VariableGroupCategory.NotSet;
		if (e.EntityGroup == MedicationEntityGroup.Dosage)
			category = VariableGroupCategory.Interval; // the category ProjectSearcherImpl gives medication doses
		else if (e.EntityGroup == MedicationEntityGroup.Exposure)
			category = VariableGroupCategory.Subject; // the category ProjectSearcherImpl gives medication exposures
		
		switch (e.SearchType)
		{
			case VariableFinderSearchType.Medication:
				entityType = DataSetExportableEntityType.Medication;
				break;
			case VariableFinderSearchType.MedicationGroup:
				entityType = DataSetExportableEntityType.MedicationGroup;
				break;
			case VariableFinderSearchType.Variable:
				// Mirrors VariableFinder_IsIncluded, so removal targets the alias under the same
				// type, category and interval that the inclusion check uses.
				var tempVariable = Searcher.FindVariable(e.EntityId, e.IntervalId);
				category = tempVariable.Category;
				entityType = DataSetExportableEntityType.Variable;
				break;
		}
		int? intervalId = e.IntervalId == DataSetIntervalsInterval.IntervalId && e.IntervalId != null ? null : e.IntervalId;
		Entity.DeleteVariableAlias(e.EntityId, entityType, category, intervalId);
		Expression.ReDataBind();
	}


	#endregion

	#region PickListElements

	/// <summary>
	/// The entity itself serves as the pick list source.
	/// </summary>
	protected IPickListElementEntity PickListElements_GetData()
	{
		return Entity;
	}

	#endregion
}
