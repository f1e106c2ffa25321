/*
 * Copies one workspace and its dependent records into a new workspace, rewriting every foreign key
 * from an original id to the id of its copy. Copy runs the steps in a fixed order. The workspace
 * row comes first so its new id is known. Projects, optional users and optional tasks follow, then
 * data sets, output variables, data views, file, table and chart definitions, and reports last.
 * Most steps fill a dictionary from original id to new id that later steps index into, so moving a
 * step ahead of the one that fills its dictionary throws KeyNotFoundException. The dictionaries
 * use Add, so a second Copy on the same instance throws on duplicate keys; use one copier per
 * copy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Dao.DataSets;
using CymeVik.Business.Data.Dao.Tasks;
using CymeVik.Business.Tasks;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Data.Dao.Workspaces
{
	/// <summary>
	/// Holds the state of a single copy: the source and target workspace ids, the two option flags
	/// and the id maps built up as Copy proceeds.
	/// </summary>
	public sealed class WorkspaceCopier
	{
		/// <summary>
		/// Maps each original data set id to its copy. CopyWorkspaceDataSets fills it, and
		/// GetDataSetOutputVariableMapping and CopyDataViews read it.
		/// </summary>
		private readonly IDictionary<int, int> _dataSetIdMapping = new Dictionary<int, int>();
		/// <summary>
		/// Maps original output variable ids to their copies. It is filled by the DAO it is passed
		/// to in GetDataSetOutputVariableMapping, and read when remapping data view children and
		/// chart group values.
		/// </summary>
		private readonly IDictionary<int, int> _outputVariableIdMapping = new Dictionary<int, int>();
		/// <summary>
		/// Maps original data view ids to their copies; tables, charts and report codes all index
		/// into it.
		/// </summary>
		private readonly IDictionary<int, int> _dataViewIdMapping = new Dictionary<int, int>();
		/// <summary>
		/// Built positionally in CopyDataViews and read only by UpdateIdsOnChartItems.
		/// </summary>
		private readonly IDictionary<int, int> _dataViewItemIdMapping = new Dictionary<int, int>();
		/// <summary>
		/// This map and the two below are read only by CopyReportDefinitions, the last step.
		/// </summary>
		private readonly IDictionary<int, int> _fileDefinitionIdMapping = new Dictionary<int, int>();
		private readonly IDictionary<int, int> _tableDefinitionIdMapping = new Dictionary<int, int>();
		private readonly IDictionary<int, int> _chartDefinitionIdMapping = new Dictionary<int, int>();
		private readonly bool _copyTasks;
		private readonly bool _copyUsers;
		private readonly int _originalWorkspaceId;
		/// <summary>
		/// Not readonly because CopyWorkspace assigns it; it stays zero until Copy has run.
		/// </summary>
		private int _newWorkspaceId;
		private readonly int _userId;

		public int NewWorkspaceId
		{
			// Only meaningful after Copy has completed.
			get { return _newWorkspaceId; }
		}

		public WorkspaceCopier(int userId, int originalWorkspaceId, bool copyTasks, bool copyUsers)
		{
			_userId = userId;
			_originalWorkspaceId = originalWorkspaceId;
			_copyTasks = copyTasks;
			_copyUsers = copyUsers;
		}

		/// <summary>
		/// The order of these calls matches the dependencies between the id maps: each call reads
		/// only maps filled by calls above it.
		/// </summary>
		internal void Copy(WorkspaceDataContext saveContext, SqlConnection connection, SqlTransaction transaction)
		{
			CopyWorkspace(saveContext, connection, transaction);
			CopyWorkspaceProjects(saveContext, connection, transaction);
			if (_copyUsers)
			{
				CopyWorkspaceUsers(saveContext, connection, transaction);
			}
			if (_copyTasks)
			{
				CopyWorkspaceTasks(saveContext, connection, transaction);
			}
			CopyWorkspaceDataSets(connection, transaction);

			// Must run after the data sets are copied, which fills _dataSetIdMapping, and before
			// CopyDataViews, whose children index _outputVariableIdMapping.
			GetDataSetOutputVariableMapping(saveContext);

			CopyDataViews(saveContext, connection, transaction);
			// File definitions have to exist in the new workspace before CopyReportDefinitions
			// remaps FileDefinitionId.
			CopyFileDefinitions(saveContext);
			CopyTableDefinitions(saveContext, connection, transaction);
			CopyChartDefinitions(saveContext, connection, transaction);
			CopyReportDefinitions(saveContext, connection, transaction);
		}

		private void CopyWorkspace(WorkspaceDataContext context, SqlConnection connection, SqlTransaction transaction)
		{
			// The loaded object is reused as the new row. After it is renamed and marked new,
			// saving inserts a second workspace rather than updating the original.
			Workspace originalWorkspaceObject = WorkspaceDAO.GetByKey(connection, transaction, _originalWorkspaceId);

			// The copied name is limited to the WorkspaceName column length taken from the entity
			// metadata.
			originalWorkspaceObject.WorkspaceName = EntityUtils.GetCopiedName(
				Workspace.ClassMetadata.Instance.WorkspaceName.Length.Value,
				originalWorkspaceObject.WorkspaceName);

			originalWorkspaceObject.MarkAsNew();

			WorkspaceDAO.SaveForCopy(context, _userId, originalWorkspaceObject);

			// Read after SaveForCopy, so WorkspaceId now holds the id of the inserted copy; every
			// later step writes this value into its copied rows.
			_newWorkspaceId = originalWorkspaceObject.WorkspaceId;
		}

		private void CopyWorkspaceDataSets(SqlConnection connection, SqlTransaction transaction)
		{
			// Unlike the other loaders, this one takes only the workspace id, not the connection
			// and transaction.
			List<WorkspaceDataSet> originalWorkspaceDataSetList = WorkspaceDAO.GetDataSetList(_originalWorkspaceId);

			foreach (WorkspaceDataSet originalWorkspaceDataSet in originalWorkspaceDataSetList)
			{
				int newDataSetId = DataSetDAO.Copy(connection, transaction,
					originalWorkspaceDataSet.DataSetId,
					_newWorkspaceId);
				// Add throws ArgumentException if the same DataSetId appears twice in the list.
				_dataSetIdMapping.Add(originalWorkspaceDataSet.DataSetId, newDataSetId);
			}
		}

		private void GetDataSetOutputVariableMapping(WorkspaceDataContext context)
		{
			foreach (KeyValuePair<int, int> dataSetIdMapping in _dataSetIdMapping)
			{
				// Passes the shared dictionary in for the DAO to add the old-to-new output
				// variable pairs of this data set.
				DataSetDAO.AddOutputVariableIdMappingFromDataSetCopy(context,
					dataSetIdMapping.Key, dataSetIdMapping.Value, _outputVariableIdMapping);
			}
		}

		private void CopyDataViews(WorkspaceDataContext saveContext, SqlConnection connection, SqlTransaction transaction)
		{
			List<DataViewDefinitionForDisplay> dataViewDefinitionList =
				DataViewDefinitionDAO.GetListWithoutHasData(connection, transaction, _originalWorkspaceId);

			// Inserting the DataViewDefinition requires the OutputVariableIdMapping to have
			// been completed, so we need to walk the data set data views beforehand in
			// GetDataSetOutputVariableMapping.

			foreach (ICodedEntity dataViewReference in dataViewDefinitionList)
			{
				DataViewDefinition dataViewDefinition =
					DataViewDefinitionDAO.GetDataViewDefintion(connection, transaction, dataViewReference.EntityId);

				int oldDataSetId = dataViewDefinition.DataSetId;
				// Throws KeyNotFoundException if the view points at a data set that was not in
				// this workspace's data set list.
				int newDataSetId = _dataSetIdMapping[oldDataSetId];

				// Item ids are captured before saving because the same item objects carry the new
				// ids once SaveForCopy and SubmitChanges have run.
				IList<int> dataViewItemsBeforeInsert = GetListOfIds(dataViewDefinition.DataViewItemDefinitionList);

				dataViewDefinition.WorkspaceId = _newWorkspaceId;
				dataViewDefinition.DataSetId = newDataSetId;

				SetNewOutputVariableIdOnDataViewChildren(dataViewDefinition);

				dataViewDefinition.MarkAsNew();

				DataViewDefinitionDAO.SaveForCopy(saveContext, dataViewDefinition);

				// we need to flush write outbefore we re-query the
				// DataViewDefinition or we end up with duplicate lists in the DataViewDefinition
				saveContext.SubmitChanges();

				IList<int> dataViewItemsAfterInsert = GetListOfIds(dataViewDefinition.DataViewItemDefinitionList);

				// Pairs ids by position. With before [11, 12] and after [57, 58], it records 11→57
				// and 12→58, which is only correct if the item list keeps its order across the
				// save.
				CombineIdListsPositionally(_dataViewItemIdMapping, dataViewItemsBeforeInsert, dataViewItemsAfterInsert);

				_dataViewIdMapping.Add(dataViewReference.EntityId, dataViewDefinition.DataViewDefinitionId);
			}
		}

		private void SetNewOutputVariableIdOnDataViewChildren(DataViewDefinition definition)
		{
			// Every output variable reference is remapped, at the view level and inside each item,
			// before the view is saved. A reference missing from the map throws
			// KeyNotFoundException.
			foreach (GroupByOutputVariable g in definition.GroupByOutputVariableList)
			{
				g.DataSetOutputVariableId = _outputVariableIdMapping[g.DataSetOutputVariableId];
			}
			foreach (DataViewItemDefinition di in definition.DataViewItemDefinitionList)
			{
				di.DataSetOutputVariableId = _outputVariableIdMapping[di.DataSetOutputVariableId];

				foreach (GroupByOutputVariable g in di.GroupByOutputVariableList)
				{
					g.DataSetOutputVariableId = _outputVariableIdMapping[g.DataSetOutputVariableId];
				}
				foreach (DataViewItemDefinitionFilterOutputVariable doVar in di.DataViewItemDefinitionFilterOutputVariableList)
				{
					doVar.DataSetOutputVariableId = _outputVariableIdMapping[doVar.DataSetOutputVariableId];
				}
			}
		}

		private void CopyFileDefinitions(WorkspaceDataContext saveContext)
		{
			// The stored procedure copies the file definitions on the database side, so no new ids
			// come back here; the placeholders are filled from the trailing two arguments.
			saveContext.ExecuteCommand("EXEC dbo.FileDefinitionCopyWorkspaceRecords " +
				"@WorkspaceIdToCopyFrom={0}" +
				",@WorkspaceIdToCopyTo={1}", _originalWorkspaceId, _newWorkspaceId);

			CreateFileDefinitionIdMapping(saveContext);
		}

		private void CreateFileDefinitionIdMapping(WorkspaceDataContext saveContext)
		{
			List<FileDefinition> originalFileDefinitionList = FileDefinitionDAO.GetListWithoutHasData(saveContext,
				_originalWorkspaceId);

			// With nothing to map, the query against the new workspace is skipped.
			if (originalFileDefinitionList.Count == 0)
			{
				return;
			}

			List<FileDefinition> newFileDefinitionList = FileDefinitionDAO.GetListWithoutHasData(saveContext,
				_newWorkspaceId);

			foreach (ICodedEntity originalList in originalFileDefinitionList)
			{
				// Matching relies on codes being unique within a workspace. First throws
				// InvalidOperationException if no copied definition has this code; if codes
				// repeat, all of them map to the first match.
				int originalId = originalList.EntityId;
				string originalCode = originalList.Code;

				//there's only one match, matching by the name
				ICodedEntity newEntity = newFileDefinitionList.Where(e => e.Code == originalCode).First();

				_fileDefinitionIdMapping.Add(originalId, newEntity.EntityId);
			}
		}

		private void CopyTableDefinitions(WorkspaceDataContext saveContext, SqlConnection connection,
			SqlTransaction transaction)
		{
			List<TableDefinitionForDisplay> tableDefinitionList = TableDefinitionDAO.GetListWithoutHasData(connection,
				transaction, _originalWorkspaceId);

			foreach (ICodedEntity tableReference in tableDefinitionList)
			{
				TableDefinition tableDefinition = TableDefinitionDAO.GetByKey(connection, transaction,
					tableReference.EntityId);

				tableDefinition.WorkspaceId = _newWorkspaceId;
				// Requires the table's data view to have been copied by CopyDataViews in this run.
				tableDefinition.DataViewDefinitionId = _dataViewIdMapping[tableDefinition.DataViewDefinitionId];

				tableDefinition.MarkAsNew();

				TableDefinitionDAO.SaveForCopy(saveContext, tableDefinition);

				// we need to flush write outbefore we re-query the
				// TableDefinition or we end up with duplicate lists in the TableDefinition
				saveContext.SubmitChanges();

				_tableDefinitionIdMapping.Add(tableReference.EntityId, tableDefinition.TableDefinitionId);
			}
		}

		private void CopyChartDefinitions(WorkspaceDataContext saveContext, SqlConnection connection,
			SqlTransaction transaction)
		{
			List<ChartDefinitionForDisplay> chartDefinitionList = ChartDefinitionDAO.GetListWithoutHasData(connection,
				transaction, _originalWorkspaceId);

			foreach (ICodedEntity chartReference in chartDefinitionList)
			{
				ChartDefinition chartDefinition = ChartDefinitionDAO.GetByKey(connection, transaction,
					chartReference.EntityId);

				chartDefinition.WorkspaceId = _newWorkspaceId;
				chartDefinition.DataViewDefinitionId = _dataViewIdMapping[chartDefinition.DataViewDefinitionId];

				chartDefinition.MarkAsNew();

				ChartDefinitionDAO.SaveForCopy(saveContext, chartDefinition);

				// Item ids are remapped after SaveForCopy, unlike data views, whose children are
				// remapped before saving; the SubmitChanges below then flushes the changes.
				UpdateIdsOnChartItems(chartDefinition);

				// we need to flush write outbefore we re-query the
				// ChartDefinition or we end up with duplicate lists in the ChartDefinition
				saveContext.SubmitChanges();

				_chartDefinitionIdMapping.Add(chartReference.EntityId, chartDefinition.ChartDefinitionId);
			}
		}

		private void UpdateIdsOnChartItems(ChartDefinition chartDefinition)
		{
			foreach (ChartItemDefinition itemDef in chartDefinition.ChartItemDefinitionList)
			{
				// Uses the positional item map from CopyDataViews, so every data view item a chart
				// references must belong to a view copied in this run.
				itemDef.DataViewItemDefinitionId = _dataViewItemIdMapping[itemDef.DataViewItemDefinitionId];

				foreach (ChartItemGroupDefinition groupValue in itemDef.ChartItemGroupDefinitionList)
				{
					foreach (ChartItemGroupValue chartGroupValue in groupValue.ChartItemGroupValueList)
					{
						chartGroupValue.DataSetOutputVariableId = _outputVariableIdMapping[chartGroupValue.DataSetOutputVariableId];
					}
				}
			}
		}

		private void CopyWorkspaceUsers(WorkspaceDataContext saveContext, SqlConnection connection, SqlTransaction transaction)
		{
			// No id map is kept for users or projects because no later step refers to them; all
			// rows are queued and flushed by one SubmitChanges.
			List<WorkspaceUsers> userList = WorkspaceUsersDAO.GetListWithoutWhereUsed(connection, transaction, _originalWorkspaceId);

			foreach (WorkspaceUsers user in userList)
			{
				user.WorkspaceId = _newWorkspaceId;
				user.MarkAsNew();

				WorkspaceUsersDAO.SaveForCopy(saveContext, user);
			}

			saveContext.SubmitChanges();
		}

		private void CopyWorkspaceProjects(WorkspaceDataContext saveContext, SqlConnection connection, SqlTransaction transaction)
		{
			List<WorkspaceProject> projectList = WorkspaceProjectDAO.GetListWithoutWhereUsed(connection, transaction, _originalWorkspaceId);

			foreach (WorkspaceProject project in projectList)
			{
				project.WorkspaceId = _newWorkspaceId;
				project.MarkAsNew();

				WorkspaceProjectDAO.SaveForCopy(saveContext, project);
			}

			saveContext.SubmitChanges();
		}

		private void CopyWorkspaceTasks(WorkspaceDataContext saveContext, SqlConnection connection, SqlTransaction transaction)
		{
			// The filter spans the whole SqlDateTime range and all statuses, so no task is dropped
			// by date or status.
			TaskFilter taskFilter = new TaskFilter
			                        	{
			                        		FromDate = SqlDateTime.MinValue.Value,
			                        		ToDate = SqlDateTime.MaxValue.Value,
			                        		Status = TaskStatus.All
			                        	};

			List<Task> taskList = TaskDAO.GetWorkspaceTaskList(connection, transaction, _originalWorkspaceId, taskFilter);

			foreach (Task taskStub in taskList)
			{
				// The list only holds stubs; each full task is loaded by key before it is inserted
				// as a copy.
				Task task = TaskDAO.GetByKey(connection, transaction, taskStub.TaskId);
				task.WorkspaceId = _newWorkspaceId;
				task.MarkAsNew();
				TaskDAO.InsertTaskForCopy(saveContext, task);
			}

			saveContext.SubmitChanges();
		}

		private void CopyReportDefinitions(WorkspaceDataContext saveContext, SqlConnection connection,
			SqlTransaction transaction)
		{
			List<IPublishableEntity> reportList = ReportDefinitionDAO.GetByWorkspaceId(connection, transaction, _originalWorkspaceId);

			foreach (IPublishableEntity report in reportList)
			{
				ReportDefinition reportDefinition = ReportDefinitionDAO.GetByKey(connection, transaction, report.EntityId);
				reportDefinition.WorkspaceId = _newWorkspaceId;

				foreach (ReportDefinitionCode reportCode in reportDefinition.ReportDefinitionCodeList)
				{
					reportCode.WorkspaceId = _newWorkspaceId;
					// Null ids stay null. A non-null id must be in the matching map, or
					// KeyNotFoundException aborts the copy.
					reportCode.ChartDefinitionId =
						reportCode.ChartDefinitionId == null ? null :
						(int?)_chartDefinitionIdMapping[reportCode.ChartDefinitionId.Value];

					reportCode.DataViewDefinitionId =
						reportCode.DataViewDefinitionId == null ? null :
						(int?)_dataViewIdMapping[reportCode.DataViewDefinitionId.Value];

					reportCode.FileDefinitionId =
						reportCode.FileDefinitionId == null ? null :
						(int?)_fileDefinitionIdMapping[reportCode.FileDefinitionId.Value];
					reportCode.TableDefinitionId =
						reportCode.TableDefinitionId == null ? null :
						(int?)_tableDefinitionIdMapping[reportCode.TableDefinitionId.Value];
				}

				reportDefinition.MarkAsNew();

				ReportDefinitionDAO.SaveForCopy(saveContext, reportDefinition);
			}

			saveContext.SubmitChanges();
		}

		private static void CombineIdListsPositionally(IDictionary<int, int> result, IList<int> keyList, IList<int> valueList)
		{
			// The loop runs over keyList. A shorter valueList throws ArgumentOutOfRangeException,
			// extra values are ignored, and a repeated key throws ArgumentException.
			for (int i = 0; i < keyList.Count; i++)
			{
				result.Add(keyList[i], valueList[i]);
			}
		}

		/// <summary>
		/// Used, for example, to record the ids of a list of data view items before
		/// a copy insert so that, after the insert, you can connect up the new ids
		/// </summary>
		private static IList<int> GetListOfIds(IList listOfIEntityObjects)
		{
			IList<int> list = new List<int>();

			// The foreach casts each element of the non-generic list to IEntity and throws
			// InvalidCastException if an element does not implement it.
			foreach (IEntity entity in listOfIEntityObjects)
			{
				list.Add(entity.EntityId);
			}

			return list;
		}
	}
}
