/*
 * Copies a workspace and its dependent records into a new workspace, rewriting every foreign key
 * from an original id to the id of its copy. Copy runs the steps in a fixed order: the workspace
 * row first so a new workspace id exists, then projects, optional users and data sets, then data
 * views, file, table, chart and report definitions. Each step fills a dictionary from original id
 * to copied id, and later steps look ids up there, so an id missing from a map raises
 * KeyNotFoundException. Each instance serves one Copy call, since the maps keep their entries and
 * Dictionary.Add rejects repeated keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Dao.DataSets;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Workspaces
{
	public sealed class WorkspaceCopier
	{
		private readonly bool _copyUsers;
		private readonly int _originalWorkspaceId;
		/// <summary>
		/// Zero until CopyWorkspace sets it; every later step writes this value into the copied
		/// rows.
		/// </summary>
		private int _newWorkspaceId;
		private readonly int _userId;

		/// <summary>
		/// Meaningful only after Copy has run.
		/// </summary>
		public int NewWorkspaceId
		{
			get { return _newWorkspaceId; }
		}

		/// <summary>
		/// Filled by CopyWorkspaceDataSets; its pairs drive both the output-variable mapping and
		/// the rewiring of data views to copied data sets.
		/// </summary>
		private readonly IDictionary<int, int> _dataSetIdMapping = new Dictionary<int, int>();

		/// <summary>
		/// Filled by DataSetDAO from each data set pair; read by data view items, group-bys,
		/// filters and chart group values.
		/// </summary>
		private readonly IDictionary<int, int> _outputVariableIdMapping = new Dictionary<int, int>();
		/// <summary>
		/// Each of these maps is filled by the matching copy step and read by steps that run later,
		/// with report codes reading four of them.
		/// </summary>
		private readonly IDictionary<int, int> _dataViewIdMapping = new Dictionary<int, int>();
		private readonly IDictionary<int, int> _dataViewItemIdMapping = new Dictionary<int, int>();
		private readonly IDictionary<int, int> _fileDefinitionIdMapping = new Dictionary<int, int>();
		private readonly IDictionary<int, int> _tableDefinitionIdMapping = new Dictionary<int, int>();
		private readonly IDictionary<int, int> _chartDefinitionIdMapping = new Dictionary<int, int>();

		public WorkspaceCopier(int userId, int originalWorkspaceId, bool copyUsers)
		{
			_userId = userId;
			_originalWorkspaceId = originalWorkspaceId;
			_copyUsers = copyUsers;
		}

		/// <summary>
		/// The order is required: data views read the data set and output variable maps, tables and
		/// charts read the data view maps, charts also read the item map, and reports read the
		/// chart, data view, file and table maps.
		/// </summary>
		internal void Copy(WorkspaceDataContext saveContext, SqlContext sqlContext)
		{
			CopyWorkspace(saveContext, sqlContext);
			CopyWorkspaceProjects(saveContext, sqlContext);
			if (_copyUsers)
			{
				CopyWorkspaceUsers(saveContext, sqlContext);
			}
			CopyWorkspaceDataSets(sqlContext);
			GetDataSetOutputVariableMapping(saveContext);
			CopyDataViews(saveContext, sqlContext);
			CopyFileDefinitions(saveContext);
			CopyTableDefinitions(saveContext, sqlContext);
			CopyChartDefinitions(saveContext, sqlContext);
			CopyReportDefinitions(saveContext, sqlContext);
		}

		/// <summary>
		/// The name is shortened through GetCopiedName to the column length, and MarkAsNew with a
		/// fresh GlobalId makes the save store a new row instead of updating the original.
		/// </summary>
		private void CopyWorkspace(WorkspaceDataContext context, SqlContext sqlContext)
		{
			var workspaceCopy = WorkspaceDAO.GetByKey(sqlContext, _originalWorkspaceId);
			workspaceCopy.WorkspaceName = EntityUtils.GetCopiedName(Workspace.ClassMetadata.Instance.WorkspaceName.Length.Value,
				workspaceCopy.WorkspaceName);
			workspaceCopy.GlobalId = Guid.NewGuid();
			workspaceCopy.MarkAsNew();
			WorkspaceDAO.SaveForCopy(context, _userId, workspaceCopy);
			// Read from the same object after SaveForCopy, so the new id is whatever that save
			// leaves on it.
			_newWorkspaceId = workspaceCopy.WorkspaceId;
		}

		private void CopyWorkspaceDataSets(SqlContext sqlContext)
		{
			var originalDataSets = WorkspaceDAO.GetDataSetList(_originalWorkspaceId);
			foreach (var originalDataSet in originalDataSets)
			{
				// Each data set is copied one at a time, and the call returns the copy's id for
				// the map.
				var newDataSetId = DataSetDAO.Copy(sqlContext, originalDataSet.DataSetId, _newWorkspaceId);
				_dataSetIdMapping.Add(originalDataSet.DataSetId, newDataSetId);
			}
		}

		private void GetDataSetOutputVariableMapping(WorkspaceDataContext context)
		{
			foreach (var mapping in _dataSetIdMapping)
			{
				// The DAO adds this pair's output variable entries straight into the shared map.
				DataSetDAO.AddOutputVariableIdMappingFromDataSetCopy(context, mapping.Key, mapping.Value, _outputVariableIdMapping);
			}
		}

		/// <summary>
		/// For each view, this loads the full definition, records its item ids, points it at the
		/// new workspace and data set, saves it, and then pairs old and new ids.
		/// </summary>
		private void CopyDataViews(WorkspaceDataContext saveContext, SqlContext sqlContext)
		{
			var originalDataViews = DataViewDefinitionDAO.GetListWithoutHasData(sqlContext, _originalWorkspaceId);
			foreach (var originalDataView in originalDataViews)
			{
				var dataViewDefinition = DataViewDefinitionDAO.GetDataViewDefinition(sqlContext, originalDataView.EntityId);

				var originalDataSetId = dataViewDefinition.DataSetId;
				// Throws if the view uses a data set that was not in the workspace's data set
				// list.
				var copiedDataSetId = _dataSetIdMapping[originalDataSetId];

				// Captured before the save, because after SubmitChanges the same item objects
				// carry their new ids.
				var originalDataViewItemIds = GetListOfIds(dataViewDefinition.DataViewItemDefinitionList);

				dataViewDefinition.WorkspaceId = _newWorkspaceId;
				dataViewDefinition.DataSetId = copiedDataSetId;

				dataViewDefinition.GlobalId = Guid.NewGuid();

				// Must run before SetNewOutputVariableIdOnDataViewChildren, since it uses the
				// still-original DataSetOutputVariableId as the map key.
				SetRecodedVariableValueIdDataViewItems(dataViewDefinition.DataViewItemDefinitionList, sqlContext);
				SetNewOutputVariableIdOnDataViewChildren(dataViewDefinition);

				dataViewDefinition.MarkAsNew();
				DataViewDefinitionDAO.SaveForCopy(saveContext, dataViewDefinition);

				// Submitted per view so the copied items have ids before they are paired.
				saveContext.SubmitChanges();

				var copyDataViewItemIds = GetListOfIds(dataViewDefinition.DataViewItemDefinitionList);
				// Pairing is by position, e.g. original items [5, 6] and saved items [41, 42] give
				// 5→41 and 6→42, which relies on the list order surviving the save.
				CombineIdListsPositionally(_dataViewItemIdMapping, originalDataViewItemIds, copyDataViewItemIds);

				_dataViewIdMapping.Add(originalDataView.EntityId, dataViewDefinition.DataViewDefinitionId);
			}
		}

		/// <summary>
		/// Looks up each recoded value's counterpart under the copied output variable, which needs
		/// the item's original output variable id as the key.
		/// </summary>
		private void SetRecodedVariableValueIdDataViewItems(IEnumerable<DataViewItemDefinition> dataViewItems, SqlContext sqlContext)
		{
			foreach (var dataViewItem in dataViewItems)
			{
				// Items without a recoded value are left as they are.
				if (dataViewItem.RecodedVariableValueId != null)
				{
					var originalOutputVariableId = dataViewItem.DataSetOutputVariableId;
					var copiedOutputVariableId = _outputVariableIdMapping[originalOutputVariableId];
					var copiedRecodedVariableValueId = DataSetDAO.GetCopiedRecodedVariableValueId((int)dataViewItem.RecodedVariableValueId,
						copiedOutputVariableId, sqlContext);
					dataViewItem.RecodedVariableValueId = copiedRecodedVariableValueId;
				}
			}
		}

		/// <summary>
		/// Rewrites output variable ids at each level that holds one: view group-bys, items, item
		/// group-bys and item filters, and gives each item a fresh GlobalId.
		/// </summary>
		private void SetNewOutputVariableIdOnDataViewChildren(DataViewDefinition definition)
		{
			foreach (var groupByOutputVariable in definition.GroupByOutputVariableList)
			{
				groupByOutputVariable.DataSetOutputVariableId = _outputVariableIdMapping[groupByOutputVariable.DataSetOutputVariableId];
			}

			foreach (var dataViewItem in definition.DataViewItemDefinitionList)
			{
				dataViewItem.DataSetOutputVariableId = _outputVariableIdMapping[dataViewItem.DataSetOutputVariableId];
				dataViewItem.GlobalId = Guid.NewGuid();

				foreach (var groupByOutputVariable in dataViewItem.GroupByOutputVariableList)
				{
					groupByOutputVariable.DataSetOutputVariableId = _outputVariableIdMapping[groupByOutputVariable.DataSetOutputVariableId];
				}

				foreach (var filter in dataViewItem.DataViewItemDefinitionFilterOutputVariableList)
				{
					filter.DataSetOutputVariableId = _outputVariableIdMapping[filter.DataSetOutputVariableId];
				}
			}
		}

		private void CopyFileDefinitions(WorkspaceDataContext saveContext)
		{
			// The stored procedure copies the rows in SQL and returns no ids, so the mapping is
			// rebuilt afterwards.
			saveContext.ExecuteCommand("EXEC dbo.FileDefinitionCopyWorkspaceRecords @WorkspaceIdToCopyFrom={0},@WorkspaceIdToCopyTo={1}",
				_originalWorkspaceId, _newWorkspaceId);
			CreateFileDefinitionIdMapping(saveContext);
		}

		/// <summary>
		/// Pairs original and copied file definitions by equal Code; First throws
		/// InvalidOperationException if no copy has that code, and takes the first match if several
		/// share it.
		/// </summary>
		private void CreateFileDefinitionIdMapping(WorkspaceDataContext saveContext)
		{
			var originalFileDefs = FileDefinitionDAO.GetListWithoutHasData(saveContext, _originalWorkspaceId);
			// With no originals there is nothing to map, so the second query is skipped.
			if (originalFileDefs.Count == 0) return;

			var copiedFileDefs = FileDefinitionDAO.GetListWithoutHasData(saveContext, _newWorkspaceId);

			foreach (var fd in originalFileDefs)
			{
				var originalFileDefId = fd.EntityId;
				var originalCode = fd.Code;
				var copiedFileDef = copiedFileDefs.First(cfd => cfd.Code == originalCode);
				_fileDefinitionIdMapping.Add(originalFileDefId, copiedFileDef.EntityId);
			}
		}

		private void CopyTableDefinitions(WorkspaceDataContext saveContext, SqlContext sqlContext)
		{
			var originalTableDefinitions = TableDefinitionDAO.GetListWithoutHasData(sqlContext, _originalWorkspaceId);
			foreach (var originalTableDefinition in originalTableDefinitions)
			{
				var tableDefinition = TableDefinitionDAO.GetByKey(sqlContext, originalTableDefinition.EntityId);

				tableDefinition.WorkspaceId = _newWorkspaceId;
				// Throws if the table's data view was not copied in CopyDataViews.
				tableDefinition.DataViewDefinitionId = _dataViewIdMapping[tableDefinition.DataViewDefinitionId];

				tableDefinition.GlobalId = Guid.NewGuid();

				tableDefinition.MarkAsNew();
				TableDefinitionDAO.SaveForCopy(saveContext, tableDefinition);

				saveContext.SubmitChanges();

				// TableDefinitionId is read after SubmitChanges so the stored id is mapped.
				_tableDefinitionIdMapping.Add(originalTableDefinition.EntityId, tableDefinition.TableDefinitionId);
			}
		}

		private void CopyChartDefinitions(WorkspaceDataContext saveContext, SqlContext sqlContext)
		{
			var originalCharts = ChartDefinitionDAO.GetListWithoutHasData(sqlContext, _originalWorkspaceId);
			foreach (var originalChart in originalCharts)
			{
				var chartDefinition = ChartDefinitionDAO.GetByKey(sqlContext, originalChart.EntityId);

				chartDefinition.WorkspaceId = _newWorkspaceId;
				// Same data view lookup as for tables; an unmapped view throws.
				chartDefinition.DataViewDefinitionId = _dataViewIdMapping[chartDefinition.DataViewDefinitionId];

				chartDefinition.GlobalId = Guid.NewGuid();
				chartDefinition.MarkAsNew();

				ChartDefinitionDAO.SaveForCopy(saveContext, chartDefinition);

				// Runs after SaveForCopy but before SubmitChanges, so the item ids are rewritten
				// before the chart is stored.
				UpdateIdsOnChartItems(chartDefinition);

				saveContext.SubmitChanges();

				_chartDefinitionIdMapping.Add(originalChart.EntityId, chartDefinition.ChartDefinitionId);
			}
		}

		private void UpdateIdsOnChartItems(ChartDefinition chartDefinition)
		{
			foreach (var chartItem in chartDefinition.ChartItemDefinitionList)
			{
				// Uses the item map built positionally in CopyDataViews.
				chartItem.DataViewItemDefinitionId = _dataViewItemIdMapping[chartItem.DataViewItemDefinitionId];

				foreach (var group in chartItem.ChartItemGroupDefinitionList)
				{
					group.GlobalId = Guid.NewGuid();

					foreach (var value in group.ChartItemGroupValueList)
					{
						value.DataSetOutputVariableId = _outputVariableIdMapping[value.DataSetOutputVariableId];
					}
				}
			}

			//guids
			if (chartDefinition.ChartDisplayProperties != null && chartDefinition.ChartDisplayProperties.LegendDefinition != null)
			{
				// The legend is optional, so both the display properties and the legend are
				// checked for null first.
				chartDefinition.ChartDisplayProperties.LegendDefinition.GlobalId = Guid.NewGuid();
			}

			foreach (var axis in chartDefinition.AxisDefinitionList)
			{
				axis.GlobalId = Guid.NewGuid();
			}
		}

		/// <summary>
		/// Only WorkspaceId changes on each user row; all rows are stored by one SubmitChanges
		/// after the loop.
		/// </summary>
		private void CopyWorkspaceUsers(WorkspaceDataContext saveContext, SqlContext sqlContext)
		{
			var originalWorkspaceUsers = WorkspaceUserDAO.GetListWithoutWhereUsed(sqlContext, _originalWorkspaceId);

			foreach (var workspaceUser in originalWorkspaceUsers)
			{
				workspaceUser.WorkspaceId = _newWorkspaceId;
				workspaceUser.MarkAsNew();
				WorkspaceUserDAO.SaveForCopy(saveContext, workspaceUser);
			}

			saveContext.SubmitChanges();
		}

		/// <summary>
		/// Works like CopyWorkspaceUsers, but for project rows, and always runs.
		/// </summary>
		private void CopyWorkspaceProjects(WorkspaceDataContext saveContext, SqlContext sqlContext)
		{
			var originalWorkspaceProjects = WorkspaceProjectDAO.GetListWithoutWhereUsed(sqlContext, _originalWorkspaceId);

			foreach (var workspaceProject in originalWorkspaceProjects)
			{
				workspaceProject.WorkspaceId = _newWorkspaceId;
				workspaceProject.MarkAsNew();
				WorkspaceProjectDAO.SaveForCopy(saveContext, workspaceProject);
			}

			saveContext.SubmitChanges();
		}

		/// <summary>
		/// Every report code gets up to four ids rewritten, where null stays null and any non-null
		/// id must exist in its map or the lookup throws.
		/// </summary>
		private void CopyReportDefinitions(WorkspaceDataContext saveContext, SqlContext sqlContext)
		{
			var reportDefinitions = ReportDefinitionDAO.GetByWorkspaceId(sqlContext, _originalWorkspaceId);

			foreach (var publishableReportDefinition in reportDefinitions)
			{
				var reportDefinition = ReportDefinitionDAO.GetByKey(sqlContext, publishableReportDefinition.EntityId);

				reportDefinition.WorkspaceId = _newWorkspaceId;

				foreach (var reportDefinitionCode in reportDefinition.ReportDefinitionCodeList)
				{
					reportDefinitionCode.WorkspaceId = _newWorkspaceId;
					reportDefinitionCode.ChartDefinitionId = reportDefinitionCode.ChartDefinitionId == null
						? null
						: (int?)_chartDefinitionIdMapping[(int)reportDefinitionCode.ChartDefinitionId];
					reportDefinitionCode.DataViewDefinitionId = reportDefinitionCode.DataViewDefinitionId == null
						? null
						: (int?)_dataViewIdMapping[(int)reportDefinitionCode.DataViewDefinitionId];
					reportDefinitionCode.FileDefinitionId = reportDefinitionCode.FileDefinitionId == null
						? null
						: (int?)_fileDefinitionIdMapping[(int)reportDefinitionCode.FileDefinitionId];
					reportDefinitionCode.TableDefinitionId = reportDefinitionCode.TableDefinitionId == null
						? null
						: (int?)_tableDefinitionIdMapping[(int)reportDefinitionCode.TableDefinitionId];
				}

				// The copy always starts unpublished, whatever the original's state.
				reportDefinition.IsPublished = false;

				// Called after the ids are rewritten, so it runs with the copied chart, data view,
				// file and table ids.
				reportDefinition.RecreateExecutableTemplateAndSynchronizedCodes(sqlContext);

				reportDefinition.GlobalId = Guid.NewGuid();

				reportDefinition.MarkAsNew();

				ReportDefinitionDAO.SaveForCopy(saveContext, reportDefinition);
			}

			saveContext.SubmitChanges();
		}

		/// <summary>
		/// Walks keyList by index, so a shorter valueList throws ArgumentOutOfRangeException and a
		/// repeated key throws ArgumentException.
		/// </summary>
		private static void CombineIdListsPositionally(IDictionary<int, int> result, IList<int> keyList, IList<int> valueList)
		{
			for (var i = 0; i < keyList.Count; i++)
			{
				result.Add(keyList[i], valueList[i]);
			}
		}

		/// <summary>
		/// Takes a non-generic list and casts each element to IEntity, so an element of another
		/// type throws InvalidCastException.
		/// </summary>
		private static IList<int> GetListOfIds(System.Collections.IList listOfIEntityObjects)
		{
			IList<int> ids = new List<int>();
			foreach (IEntity iEntityObject in listOfIEntityObjects)
			{
				ids.Add(iEntityObject.EntityId);
			}
			return ids;
		}
	}
}
