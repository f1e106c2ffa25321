/*
 * Edits a data set's name, output interval group, filter and enrolled-subjects flag. Both
 * drop-down lists are filled from cached row lists that start with a "None" row whose id is -1,
 * and Save turns a selected -1 back into null on the entity. The filter list is queried for the
 * entity's current output interval group. Changing the group therefore drops the cached filters,
 * saves the new selection into the entity first, and then rebinds, so the list is rebuilt for the
 * new group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Business.DataSets;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Resources;

public partial class DataSets_Controls_Attributes : UpdateEntityUserControl<DataSet>
{
	/// <summary>
	/// DataCache keys for the two drop-down row lists. The filter entry depends on the entity's
	/// output interval group, so the group-change handler removes it.
	/// </summary>
	private const string FilterDataCacheKey = "Filter";
	private const string OutputIntervalGroupDataCacheKey = "OutputIntervalGroup";
	/// <summary>
	/// Sentinel ids for the "None" rows. They never reach the entity, because Save maps them to
	/// null.
	/// </summary>
	private const int FilterIdForNone = -1;
	private const int OutputIntervalGroupIdForNone = -1;

	#region Page Controls
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox NameText;
	protected System.Web.UI.WebControls.DropDownList OutputIntervalGroupDrop;
	protected System.Web.UI.WebControls.DropDownList FilterDrop;
	protected System.Web.UI.WebControls.CheckBox IncludeOnlyEnrolledSubjectsCheckBox;
	#endregion

	#region Properties

	public string FilterSelectedValue
	{
		get
		{
			// Value used to preselect FilterDrop. A null FilterId selects the "None" row, which
			// has value "-1".
			int? filterId = Entity.FilterId;
			if ( !filterId.HasValue )
			{
				return FilterIdForNone.ToString();
			}

			// Checks the stored id against the filters listed for the current group. For example,
			// a FilterId of 7 that is absent from the list (say, after a group change) falls back
			// to "-1".
			bool isValidValue = Filters.Any( f => f.FilterId == filterId.Value );
			// If the filter no longer exists then we will just list that no filter should be used.
			if ( !isValidValue )
			{
				return FilterIdForNone.ToString();
			}

			return filterId.ToString();
		}
	}

	public List<FilterDataSet.FilterRow> Filters
	{
		get
		{
			// The list is built once under its key and then served from DataCache. The query uses
			// Entity.OutputIntervalGroupId, so the entry must be removed whenever that id changes.
			if ( !DataCache.Contains( FilterDataCacheKey ) )
			{
				FilterDataSet.FilterDataTable filters = FilterManager.SelectListForOutputInterval( ProjectId.Value, Entity.OutputIntervalGroupId );
				List<FilterDataSet.FilterRow> list = filters.ToList();

				// Create "None" filter row and insert it at the front of the list
				FilterDataSet.FilterRow noFilterRow = filters.NewFilterRow();
				noFilterRow.FilterId = FilterIdForNone;
				noFilterRow.FilterName = ApplicationContext.ResourceProvider.GetText( ResourceType.Message, "None" );
				// Index 0 makes "None" the first option in the drop-down.
				list.Insert( 0, noFilterRow );

				DataCache.AddCachedObject( FilterDataCacheKey, list );
			}

			return DataCache.GetCachedObject<List<FilterDataSet.FilterRow>>( FilterDataCacheKey );
		}
	}


	public List<OutputIntervalDataSet.OutputIntervalGroupRow> OutputIntervalGroups
	{
		get
		{
			if ( !DataCache.Contains( OutputIntervalGroupDataCacheKey ) )
			{
				// The project id here comes from the current context.
				OutputIntervalDataSet.OutputIntervalGroupDataTable outputIntervalGroups = OutputIntervalManager.SelectGroupListData( ContextManager.Current.CurrentProjectId.Value );

				OutputIntervalDataSet.OutputIntervalGroupRow noRow = outputIntervalGroups.NewOutputIntervalGroupRow();
				noRow.OutputIntervalGroupId = OutputIntervalGroupIdForNone;
				noRow.IntervalGroupName = ApplicationContext.ResourceProvider.GetText( ResourceType.Message, "None" );

				var returnList = outputIntervalGroups.ToList();
				returnList.Insert( 0, noRow );

				DataCache.AddCachedObject( OutputIntervalGroupDataCacheKey, returnList );
			}

			return DataCache.GetCachedObject<List<OutputIntervalDataSet.OutputIntervalGroupRow>>( OutputIntervalGroupDataCacheKey);
		}
	}

	protected string WorkspaceName 
	{ 
		get
		{
			if ( Entity.WorkspaceId == null )
			{
				return "";
			}

			var function = new FunctionInvoker.Function<int, Workspace>( WorkspaceManager.GetWorkspace);
			// The workspace is read through DataCache, with WorkspaceManager.GetWorkspace as the
			// loader and the workspace id as its argument.
			Workspace workspace = DataCache.GetCachedObject( function, Entity.WorkspaceId.Value );
			return workspace.WorkspaceName;
		}
	}
	#endregion

	#region Page overriden Methods
	public override void Save()
	{
		Entity.DataSetName = NameText.Text;

		// The selected value is converted to an int and held as int?. For example, "-1" (None)
		// becomes null and "12" stays 12.
		int? intervalGroupId = TypeConvert.ChangeType<int>( OutputIntervalGroupDrop.SelectedValue );
		intervalGroupId = ( intervalGroupId == OutputIntervalGroupIdForNone ) ? null : intervalGroupId;
		Entity.OutputIntervalGroupId = intervalGroupId;

		// The same sentinel mapping applies to the filter: "-1" is stored as null.
		Entity.FilterId = TypeConvert.ChangeType<int>( FilterDrop.SelectedValue );
		if ( Entity.FilterId == FilterIdForNone )
		{
			Entity.FilterId = null;
		}

		Entity.IncludeOnlyEnrolledSubjects = IncludeOnlyEnrolledSubjectsCheckBox.Checked;
	} 
	#endregion

	#region Private Methods

	#endregion

	#region Page Events

	#endregion

	protected void OtuputIntervalGroupDrop_SelectedIndexChanged( object sender, EventArgs e )
	{
		// Remove the filters that were cached
		DataCache.Remove( FilterDataCacheKey );

		// Update the Entity (in the Entity Cache) and then re-databind to show the new list of filters.
		Save();
		// The rebind reads Filters, which queries again for the new group. FilterSelectedValue
		// then shows "None" if the earlier filter is not in the new list.
		ReDataBind();
	}
}
