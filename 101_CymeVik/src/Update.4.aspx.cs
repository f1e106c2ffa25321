/*
 * Page for creating or editing a data set. It builds or loads the entity through the data cache,
 * passes its filter and interval settings to the variable list, and validates and saves it. The
 * variable finder handlers map a finder search type and medication group to an exportable entity
 * type and a variable group category. They then add or remove the matching variable on the entity
 * and rebind the list. The variable searcher is built once and kept in the cache under a fixed
 * key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.DataSets;
using CymeVik.Business.Managers;
using CymeVik.Business.Projects;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code.Controls.Events;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Common.Core.Entities;

public partial class DataSets_Update : UpdateEntityBasePage<DataSet>
{
	/// <summary>
	/// Runs on every load, so the variable list follows the entity's current filter, enrollment and
	/// interval group settings.
	/// </summary>
	protected void Page_Load( object sender, EventArgs e )
	{
		DataSet entity = GetEntity();

		VariableList.FilterId = entity.FilterId;
		VariableList.IncludeOnlyEnrolledSubjects = entity.IncludeOnlyEnrolledSubjects;
		VariableList.OutputIntervalGroupId = entity.OutputIntervalGroupId;
	}

	protected override IDictionary GetDataCacheParameters()
	{
		// Adds the data set id and three export flags to the global parameters that the data cache
		// loaders read.
		IDictionary parameters = ContextManager.Current.GetGlobalParameters();
		parameters.Add( "dataSetId", EntityId );
		parameters.Add( "isReferenceIdExportable", IsReferenceIdExportAllowed );
		parameters.Add( "isNameExportable", IsSubjectNameExportAllowed );
		parameters.Add( "isProjectSpecificIdExportable", IsProjectSpecificIdExportable );
		return parameters;
	}

	public override bool OnSave()
	{
		DataSet entity = GetEntity();
		DataSetManager.Save( entity );
		return true;
	}

	protected DataSet IntervalList_GetData()
	{
		return Entity;
	}

	protected override DataSet GetEntity()
	{
		var loader = DataSetDataLoaders.DataSet;
		DataSet set;
		// A new data set, with no EntityId, is created once and cached under the loader key. Later
		// reads in the same cache then return that same unsaved object.
		if( (EntityId == null) && !DataCache.Contains( loader ) )
		{
			// WorkspaceIdForNewEntity gives the WorkspaceId page parameter, and only when there is
			// no EntityId.
			set = new DataSet( ProjectId.Value, WorkspaceIdForNewEntity, (int?)null );
			DataCache.AddCachedObject( loader, set );
		}
		return DataCache.GetCachedObject<int, bool, bool, bool, DataSet>( loader, true );
	}

	protected DataSet VariableList_GetData()
	{
		return Entity;
	}

	protected bool IsProjectSpecificIdExportable
	{
		get
		{
			return ProjectValue.IsProjectSpecificIdExportAllowed;
		}
	}

	private int? WorkspaceIdForNewEntity
	{
		get
		{
			if( EntityId != null )
			{
				return null;
			}
			return PageParameters.Get<int?>( "WorkspaceId" );
		}
	}

	private bool IsReferenceIdExportAllowed
	{
		get
		{
			return ProjectValue.IsReferenceIdExportAllowed;
		}
	}

	private bool IsSubjectNameExportAllowed
	{
		get
		{
			return ProjectValue.IsSubjectNameExportAllowed;
		}
	}

	protected DataSet Attributes_GetData()
	{
		return Entity;
	}

	private ISearcher Searcher
	{
		get
		{
			return VariableFinder_GetData();
		}
	}

	public override bool OnValidate()
	{
		// The interval list is saved first, so the interval check below sees the current
		// selection.
		if( IntervalList.Visible )
		{
			IntervalList.Save();
		}
		bool hasRepeatedIntervals = Entity.DataSetOutputVariableList.Any( v => v.ApplyIntervalsMethod == ApplyIntervalsMethod.AllSelectedIntervals );

		// If any output variable applies all selected intervals and the data set is not set for
		// all fixed intervals, at least one project interval must be included. Otherwise
		// validation fails with NoSelectedIntervals before the base checks run.
		if( hasRepeatedIntervals && !Entity.IsForAllFixedIntervals )
		{
			bool hasSelectedIntervals = Entity.GetAllIntervalsInProject( false ).Any( i => i.IsIncluded );

			if( !hasSelectedIntervals )
			{
				Validators.Add( new FailedValidation( "NoSelectedIntervals" ) );
				return false;
			}
		}

		return base.OnValidate();
	}

	protected ISearcher VariableFinder_GetData()
	{
		// Built only when missing. The cached project id and whether the user holds
		// ViewSubjectsTreatment on that project decide which searcher is made.
		if( DataCache.Contains( "VariableFinderEntity" ) == false )
		{
			var projectId = (int)DataCache.Parameters[ "projectId" ];
			var roles = ContextManager.Current.SessionManager.AuthorizationContext.GetProjectRoles( projectId );
			var hasTreatmentRights = roles.HasRole( SystemRole.ViewSubjectsTreatment );

			var searcher = ProjectSearcherManager.DataSetSearcher( CustomerId, projectId, hasTreatmentRights );

			DataCache.AddCachedObject( "VariableFinderEntity", searcher );
		}
		return DataCache.GetCachedObject<ISearcher>( "VariableFinderEntity" );
	}

	protected void VariableFinder_ItemAdded( object sender, VariableFinderItemEventArgs e )
	{
		switch( e.SearchType )
		{
			case VariableFinderSearchType.Variable:
				{
					var variable = Searcher.FindVariable( e.EntityId, e.IntervalId );

					// The variable's own category is used; medication entries take their category
					// from the entity group.
					Entity.AddNormalVariable( variable, GetDataSetExportEntityType( e.EntityId, e.SearchType ), variable.Category );
					break;
				}

			case VariableFinderSearchType.MedicationExposure:
				{
					var medication = Searcher.FindMedicationExposure( e.EntityId );

					Entity.AddMedication( medication, GetVariableGroupCategory( e.EntityGroup ) );
					break;
				}

			case VariableFinderSearchType.MedicationGroupExposure:
				{
					var medication = Searcher.FindMedicationGroupExposure( e.EntityId );

					Entity.AddMedicationGroup( medication, GetVariableGroupCategory( e.EntityGroup ) );
					break;
				}
		}

		// Rebinding the list and updating the panel show the added entry.
		VariableList.ReDataBind();
		ActivatableControlPanel.Update();
	}

	protected void VariableFinder_ItemRemoved( object sender, VariableFinderItemEventArgs e )
	{
		DataSetExportableEntityType entityType = GetDataSetExportEntityType( e.EntityId, e.SearchType );

		switch( e.SearchType )
		{
			case VariableFinderSearchType.Variable:
				{
					var normalVariable = Searcher.FindVariable( e.EntityId, e.IntervalId );

					Entity.RemoveNormalVariable( e.EntityId, entityType, normalVariable.Category );
					break;
				}

			case VariableFinderSearchType.MedicationExposure:
			case VariableFinderSearchType.MedicationGroupExposure:
				{
					// Both medication kinds are removed by id, entity type and group category,
					// with no searcher lookup.
					Entity.RemoveNormalVariable( e.EntityId, entityType, GetVariableGroupCategory( e.EntityGroup ) );
					break;
				}
		}


		VariableList.ReDataBind();
		ActivatableControlPanel.Update();
	}

	protected bool VariableFinder_IsIncluded( int entityId, VariableFinderSearchType searchType, MedicationEntityGroup entityGroup, int? intervalId )
	{
		DataSetExportableEntityType entityType = GetDataSetExportEntityType( entityId, searchType );

		// Plain variables match on id alone; medication entries match on id, entity type and
		// category.
		if( searchType == VariableFinderSearchType.Variable )
		{
			return Entity.GetNormalVariable( entityId ) != null;
		}

		VariableGroupCategory variableGroupCategory = GetVariableGroupCategory( entityGroup );
		return Entity.GetNormalVariable( entityId, entityType, variableGroupCategory ) != null;
	}

	private static VariableGroupCategory GetVariableGroupCategory( MedicationEntityGroup entityGroup )
	{
		switch( entityGroup )
		{
			// Baseline and Present both map to Treatment and Prophylaxis maps to itself; any other
			// group throws.
			case MedicationEntityGroup.Baseline:
			case MedicationEntityGroup.Present:
				return VariableGroupCategory.Treatment;

			case MedicationEntityGroup.Prophylaxis:
				return VariableGroupCategory.Prophylaxis;
		}
		throw new InvalidEnumValueException( entityGroup );
	}

	private static DataSetExportableEntityType GetDataSetExportEntityType( int entityId, VariableFinderSearchType searchType )
	{
		switch( searchType )
		{
			case VariableFinderSearchType.Variable:
				// A negative id marks a special variable: -3 gives SpecialVariable, 12 gives
				// Variable.
				if( entityId < 0 )
				{
					return DataSetExportableEntityType.SpecialVariable;
				}
				return DataSetExportableEntityType.Variable;

			case VariableFinderSearchType.MedicationExposure:
				return DataSetExportableEntityType.MedicationExposure;

			case VariableFinderSearchType.MedicationGroupExposure:
				return DataSetExportableEntityType.MedicationGroupExposure;
		}
		throw new InvalidEnumValueException( searchType );
	}

	protected void VariableFinder_RecodeVariable( object sender, VariableFinderItemEventArgs e )
	{
		// Opens the recode dialog for the chosen variable id.
		ShowDialog( "_recodedVariableDialog", PageLinks.RecodedVariables.NewDialog.UrlCreator( e.EntityId ).Create(), true );
	}

	protected void UpdateDataSet_Click( object sender, EventArgs e )
	{
		// Marks the page dirty, so the data set counts as changed.
		ForceDirty();
	}
}
