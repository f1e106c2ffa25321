/*
 * Maps a data view definition to its table through LINQ to SQL attributes and owns two child sets,
 * item definitions and group-by output variables. Each EntitySet is built with add and remove
 * callbacks. These stamp the parent id and data set id on the child, give it a display order,
 * mirror it into the Items or GroupBys collections, and keep removed children that were already
 * stored in a deleted list. Setting DataViewDefinitionId or DataSetId pushes the new value down to
 * the children. Reset clears tracked changes on the whole tree, Clone builds independent child
 * sets and mirrors, and MarkAsNew nulls the row versions so the whole tree counts as unsaved.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Business.Core;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Workspaces
{
	[Table(Name = "dbo.DataViewDefinition")]
	public class DataViewDefinition : PersistenceBase, IWorkspaceCodedEntity
	{
		/// <summary>
		/// Cached so GetEntityType returns the same Type object without calling typeof each time.
		/// </summary>
		private static Type _type = typeof(DataViewDefinition);

		/// <summary>
		/// Runs once before the type is first used, replacing the shared Code entry with
		/// EntityConstants.Code for every instance.
		/// </summary>
		static DataViewDefinition()
		{
			ClassMetadata.Instance.Code = EntityConstants.Code;
		}

		public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }

		/// <summary>
		/// Single shared instance; in each entry the flag matches NOT NULL in the column attributes
		/// and the number matches the varchar length, with null for non-string columns.
		/// </summary>
		public class ClassMetadata
		{
			private ClassMetadata() { }

			private static readonly ClassMetadata _instance = new ClassMetadata();

			public static ClassMetadata Instance
			{
				get { return _instance; }
			}

			public PropertyMetadata DataViewDefinitionId = new PropertyMetadata("DataViewDefinitionId", true, null, typeof(int));
			public PropertyMetadata WorkspaceId = new PropertyMetadata("WorkspaceId", true, null, typeof(int));
			public PropertyMetadata DataSetId = new PropertyMetadata("DataSetId", true, null, typeof(int));
			public PropertyMetadata Code = new PropertyMetadata("Code", true, 80, typeof(string));
			public PropertyMetadata DataViewDefinitionName = new PropertyMetadata("DataViewDefinitionName", true, 80, typeof(string));
			public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string));
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(byte[]));
		}
		public override Type GetEntityType()
		{
			return _type;
		}

		private int _dataViewDefinitionId;
		private int _workspaceId;
		private int _dataSetId;
		private string _code;
		private string _dataViewDefinitionName;
		private string _description;
		/// <summary>
		/// The database generates this timestamp and uses it as the concurrency version; a null
		/// value is what IsInsert reads as not yet stored.
		/// </summary>
		[Column(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false)]
		private Binary _rowVersion;

		private EntitySet<DataViewItemDefinition> _dataViewItemDefinitionList;
		/// <summary>
		/// Stored item definitions removed from the set wait here so they can be deleted later;
		/// Reset empties the list.
		/// </summary>
		private List<DataViewItemDefinition> _deletedDataViewItemDefinitionList = new List<DataViewItemDefinition>();
		private EntitySet<GroupByOutputVariable> _groupByOutputVariableList;
		private List<GroupByOutputVariable> _deletedGroupByOutputVariableList = new List<GroupByOutputVariable>();

		/// <summary>
		/// These ordered mirrors are not mapped to columns and are filled only by the add and
		/// remove callbacks.
		/// </summary>
		private OrderedGroupByOutputVariableCollection _groupBys = new OrderedGroupByOutputVariableCollection();
		private OrderableCollection<DataViewItemDefinition> _items = new OrderableCollection<DataViewItemDefinition>();

		public DataViewDefinition()
		{

			// Binding the callbacks here means every Add or Remove on either set, including ones
			// made by LINQ to SQL while loading, runs the bookkeeping below.
			_dataViewItemDefinitionList = new EntitySet<DataViewItemDefinition>(DataViewItemDefinitionList_OnAdd, DataViewItemDefinitionList_OnRemove);
			_groupByOutputVariableList = new EntitySet<GroupByOutputVariable>(GroupByOutputVariableList_OnAdd, GroupByOutputVariableList_OnRemove);
		}

		public bool IsInsert()
		{
			return _rowVersion == null;
		}

		public void MarkAsNew()
		{
			// Cascades to every child so a later save treats the whole tree as new rows.
			_rowVersion = null;

			foreach (DataViewItemDefinition item in _dataViewItemDefinitionList)
			{
				item.MarkAsNew();
			}
			foreach (GroupByOutputVariable item in _groupByOutputVariableList)
			{
				item.MarkAsNew();
			}
		}

		public void Reset()
		{
			IsModified = false;

			_deletedDataViewItemDefinitionList.Clear();

			foreach (DataViewItemDefinition item in _dataViewItemDefinitionList)
			{
				item.Reset();
			}
			_deletedGroupByOutputVariableList.Clear();

			foreach (GroupByOutputVariable item in _groupByOutputVariableList)
			{
				item.Reset();
			}

			// Sets OriginalCode to the current Code, so later changes to Code can be told apart
			// from the value at this point.
			OnReset();
		}

		public DataViewDefinition Clone()
		{
			// MemberwiseClone shares reference fields with the original, so the mirrors and child
			// sets are replaced below before any child is added.
			DataViewDefinition clonedObject = (DataViewDefinition)MemberwiseClone();

			// This must run before the children are added, or their add callbacks would place the
			// cloned children in the original's Items and GroupBys.
			PreChildCloneProcessing(clonedObject);

			clonedObject._deletedDataViewItemDefinitionList = new List<DataViewItemDefinition>(_deletedDataViewItemDefinitionList);
			// Swaps the set the clone shares with the original for a new one whose callbacks act
			// on the clone.
			clonedObject.CreateNewDataViewItemDefinitionList();
			foreach (DataViewItemDefinition item in DataViewItemDefinitionList)
			{
				// Each child clone passes through the clone's add callback, which stamps the
				// clone's ids and fills its mirrors.
				clonedObject.DataViewItemDefinitionList.Add(item.Clone());
			}
			clonedObject._deletedGroupByOutputVariableList = new List<GroupByOutputVariable>(_deletedGroupByOutputVariableList);
			clonedObject.CreateNewGroupByOutputVariableList();
			foreach (GroupByOutputVariable item in GroupByOutputVariableList)
			{
				clonedObject.GroupByOutputVariableList.Add(item.Clone());
			}
			return clonedObject;
		}
		[Column(Name = "DataViewDefinitionId", Storage = "_dataViewDefinitionId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
		public int DataViewDefinitionId
		{
			get { return _dataViewDefinitionId; }
			set
			{
				if (_dataViewDefinitionId != value)
				{
					OnPropertyChanging("DataViewDefinitionId");

					_dataViewDefinitionId = value;
					// Children take the new key, for example when the database assigns the
					// generated identity.
					UpdateChildrensPrimaryKey();

				    OnPropertyChanged("DataViewDefinitionId");
				}
			}
		}
		[Column(Name = "WorkspaceId", Storage = "_workspaceId", DbType = "int NOT NULL", CanBeNull = false)]
		public int WorkspaceId
		{
			get { return _workspaceId; }
			set
			{
				if (_workspaceId != value)
				{
					OnPropertyChanging("WorkspaceId");

					_workspaceId = value;

				    OnPropertyChanged("WorkspaceId");
				}
			}
		}
		[Column(Name = "DataSetId", Storage = "_dataSetId", DbType = "int NOT NULL", CanBeNull = false)]
		public int DataSetId
		{
			get { return _dataSetId; }
			set
			{
				if (_dataSetId != value)
				{
					OnPropertyChanging("DataSetId");

					_dataSetId = value;
				    OnPropertyChanged("DataSetId");

					// Runs after the change notification and copies the new data set id to every
					// item and group-by.
					OnDataSetIdChanged();
				}
			}
		}
		[Column(Name = "Code", Storage = "_code", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
		public string Code
		{
			get { return _code; }
			set
			{
				// The value is normalized before the comparison, so setting a value that
				// normalizes to the current one raises no change events.
				value = value.TrimAndNullOutEmptyString();

				if (_code != value)
				{
					OnPropertyChanging("Code");

					_code = value;

				    OnPropertyChanged("Code");
				}
			}
		}
		[Column(Name = "DataViewDefinitionName", Storage = "_dataViewDefinitionName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
		public string DataViewDefinitionName
		{
			get { return _dataViewDefinitionName; }
			set
			{
				value = value.TrimAndNullOutEmptyString();

				if (_dataViewDefinitionName != value)
				{
					OnPropertyChanging("DataViewDefinitionName");

					_dataViewDefinitionName = value;

				    OnPropertyChanged("DataViewDefinitionName");
				}
			}
		}
		[Column(Name = "Description", Storage = "_description", DbType = "varchar(500)")]
		public string Description
		{
			get { return _description; }
			set
			{
				value = value.TrimAndNullOutEmptyString();

				if (_description != value)
				{
					OnPropertyChanging("Description");

					_description = value;

				    OnPropertyChanged("Description");
				}
			}
		}
		private void UpdateChildrensPrimaryKey()
		{
			foreach (var entity in DataViewItemDefinitionList)
			{
				entity.DataViewDefinitionId = DataViewDefinitionId;
			}
			foreach (var entity in GroupByOutputVariableList)
			{
				entity.DataViewDefinitionId = DataViewDefinitionId;
			}
		}
        private void CreateNewDataViewItemDefinitionList()
        {
            _dataViewItemDefinitionList = new EntitySet<DataViewItemDefinition>(DataViewItemDefinitionList_OnAdd, DataViewItemDefinitionList_OnRemove);
        }
        
		[Association(Name = "FK_DataViewItemDefinition_DataViewDefinition", Storage = "_dataViewItemDefinitionList", ThisKey = "DataViewDefinitionId", OtherKey = "DataViewDefinitionId")]
		public EntitySet<DataViewItemDefinition> DataViewItemDefinitionList
		{
			get { return _dataViewItemDefinitionList; }
			// Assign replaces the contents of the existing set rather than the set itself, so the
			// add and remove callbacks run for the affected children.
			set { _dataViewItemDefinitionList.Assign(value); }
		}
		
		internal List<DataViewItemDefinition> DeletedDataViewItemDefinitionList
		{
			get { return _deletedDataViewItemDefinitionList; }
		}

		private void DataViewItemDefinitionList_OnAdd(DataViewItemDefinition entity)
		{
			entity.DataViewDefinitionId = _dataViewDefinitionId;
			OnDataViewItemDefinitionAdded(entity);
		}

		private void DataViewItemDefinitionList_OnRemove(DataViewItemDefinition entity)
		{
		    // A child that was never stored is just dropped, because there is no row to delete.
		    if (!entity.IsInsert())
		    {
		        _deletedDataViewItemDefinitionList.Add(entity);
		    }
			OnDataViewItemDefinitionRemoved(entity);
		}

        private void CreateNewGroupByOutputVariableList()
        {
            _groupByOutputVariableList = new EntitySet<GroupByOutputVariable>(GroupByOutputVariableList_OnAdd, GroupByOutputVariableList_OnRemove);
        }
        
		[Association(Name = "FK_GroupByOutputVariable_DataViewDefinition", Storage = "_groupByOutputVariableList", ThisKey = "DataViewDefinitionId", OtherKey = "DataViewDefinitionId")]
		public EntitySet<GroupByOutputVariable> GroupByOutputVariableList
		{
			get { return _groupByOutputVariableList; }
			set { _groupByOutputVariableList.Assign(value); }
		}
		
		internal List<GroupByOutputVariable> DeletedGroupByOutputVariableList
		{
			get { return _deletedGroupByOutputVariableList; }
		}

		private void GroupByOutputVariableList_OnAdd(GroupByOutputVariable entity)
		{
			entity.DataViewDefinitionId = _dataViewDefinitionId;
			OnGroupByOutputVariableAdded(entity);
		}

		private void GroupByOutputVariableList_OnRemove(GroupByOutputVariable entity)
		{
		    if (!entity.IsInsert())
		    {
		        _deletedGroupByOutputVariableList.Add(entity);
		    }
			OnGroupByOutputVariableRemoved(entity);
		}

		public OrderedGroupByOutputVariableCollection GroupBys
		{
			get { return _groupBys; }
		}

		/// <summary>
		/// Returns the Dataview definition's ID.
		/// </summary>
		public int EntityId
		{
			get { return DataViewDefinitionId; }
		}

		public OrderableCollection<DataViewItemDefinition> Items
		{
			get
			{
				return _items;
			}
		}

		/// <summary>
		/// Returns the Dataview definition's name.
		/// </summary>
		public string Name
		{
			get { return DataViewDefinitionName; }
		}

		/// <summary>
		/// LINQ to SQL calls a private OnLoaded method after loading an entity, so this holds the
		/// Code as loaded, and Reset updates it.
		/// </summary>
		public string OriginalCode { get; private set; }

		public bool HasData { get; set; }

		public DataViewDefinition(int workspaceId)
			: this()
		{
			_workspaceId = workspaceId;
		}

		public GroupByOutputVariable GetGroupByVariable(int groupByOutputVariableId)
		{
			// Returns null when there is no match, and SingleOrDefault throws if two group-bys
			// share the id.
			return GroupByOutputVariableList.Where(g => g.GroupByOutputVariableId == groupByOutputVariableId).SingleOrDefault();
		}

		public DataViewItemDefinition GetItem(int dataViewItemDefinitionId)
		{
			return DataViewItemDefinitionList.Where(g => g.DataViewItemDefinitionId == dataViewItemDefinitionId).SingleOrDefault();
		}

		/// <summary>
		/// Clear all the groupbys and dataview items.
		/// </summary>
		public void Clear()
		{
			// Clear runs the remove callback for each child, so stored children go to the deleted
			// lists and all are removed from the mirrors.
			GroupByOutputVariableList.Clear();
			DataViewItemDefinitionList.Clear();
		}

		/// <summary>
		/// Return whether there are any encounter variables used in the DataView.  This includes encounter 
		/// variables used as DataView Items and encounter variables specified in GroupBy's. 
		/// </summary>
		/// <param name="encounterVariableName">Return the first encounter variable name found.</param>
		/// <returns></returns>
		public bool HasEncounterVariableWithoutIntervalInGroupBy(
			DataSetExportMetaData dataSetMetaData, out string encounterVariableName)
		{
			encounterVariableName = "";
			bool foundEncounterVariableName = false;
			foreach (var groupByOutputVariable in GroupByOutputVariableList)
			{
				var outputVariableId = groupByOutputVariable.DataSetOutputVariableId;
				var columnDefinition = dataSetMetaData.GetColumnDefinitionByOutputVariableId(
					outputVariableId);
				//an interval in the group bys is a special case; encounter variables are then allowed.
				if (columnDefinition.EntityType == DataSetExportableEntityType.SystemVariable
					&& columnDefinition.EntityId == SystemVariableEnum.Interval.IntValue) return false;
				// The loop does not stop on a match, so the last encounter group-by's name is
				// kept, and an interval anywhere in the list returns false. For example, an
				// encounter variable followed by an interval returns false.
				if (columnDefinition.VariableGroupCategory == VariableGroupCategory.Encounter)
				{
					encounterVariableName = columnDefinition.ColumnName;
					foundEncounterVariableName = true;
				}
			}
			//shortcut!
			if (foundEncounterVariableName) return true;
			// look at the dataview items and see if we have any encounter variables.
			foreach (var dataViewItemDefinition in DataViewItemDefinitionList)
			{
				var outputVariableId = dataViewItemDefinition.DataSetOutputVariableId;
				var columnDefinition = dataSetMetaData.GetColumnDefinitionByOutputVariableId(outputVariableId);
				if (columnDefinition.VariableGroupCategory == VariableGroupCategory.Encounter)
				{
					encounterVariableName = columnDefinition.ColumnName;
					return true;
				}
				foreach (var groupByOutputVariable in dataViewItemDefinition.GroupByOutputVariableList)
				{
					var localOutputVariableId = groupByOutputVariable.DataSetOutputVariableId;
					var definition = dataSetMetaData.GetColumnDefinitionByOutputVariableId(localOutputVariableId);
					if (definition.VariableGroupCategory == VariableGroupCategory.Encounter)
					{
						encounterVariableName = definition.ColumnName;
						return true;
					}
				}
			}
			// No encounter variable anywhere: the name stays an empty string.
			return false;
		}


		private void OnLoaded()
		{
			OriginalCode = Code;
		}

		/// <summary>
		/// Have to build up the dataviewdefinition grouping variables and items.
		/// </summary>
		/// <param name="groupByVariables"></param>
		internal void AddGroupByOutputVariableRetrievedFromTheDatabase(List<GroupByOutputVariable> groupByVariables)
		{
			// The item definitions must already be in DataViewItemDefinitionList, because
			// item-level group-bys are looked up there by id.
			foreach (var groupByVariable in groupByVariables)
			{
				//assign to the correct collection
				if (groupByVariable.DataViewDefinitionId != null)
				{
					GroupByOutputVariableList.Add(groupByVariable);
				}
				else 
				{
					// find the corresponding item
					var dataItemId = groupByVariable.DataViewItemDefinitionId.Value;
					var item = DataViewItemDefinitionList.FirstOrDefault(dvi => dvi.DataViewItemDefinitionId == dataItemId);
					if (item == null)
					{
						throw new Exception("Have a GroupByOutputVariable for a DataView Item that does not exist. DataViewItemDefinitionId: " + dataItemId);
					}
					item.GroupByOutputVariableList.Add(groupByVariable);
				}
			}
		}

		private void OnReset()
		{
			OriginalCode = Code;
		}

		private void OnDataViewItemDefinitionAdded(DataViewItemDefinition entity)
		{
			entity.DataViewDefinitionId = DataViewDefinitionId;
			entity.DataSetId = DataSetId;
			entity.DataViewItemDefinitionId = EntityIdManager.GetNextIdIfNecessary(entity.DataViewItemDefinitionId);
			// New items go after the existing ones; e.g. with display orders 1 and 2 the next is
			// whatever NextDisplayOrder yields from those. Stored items keep their saved order.
			if (entity.IsInsert())
			{
				// Stored items keep their saved order; only unsaved items get the next display
				// order.
				entity.DisplayOrder = Items.NextDisplayOrder;
			}
			Items.Add(entity);
		}

		private void OnDataViewItemDefinitionRemoved(DataViewItemDefinition entity)
		{
			Items.Remove(entity);
		}

		private void OnDataSetIdChanged()
		{
			foreach (var item in DataViewItemDefinitionList)
			{
				item.DataSetId = DataSetId;
			}
			foreach (var item in GroupByOutputVariableList)
			{
				item.DataSetId = DataSetId;
			}
		}

		private void OnGroupByOutputVariableAdded(GroupByOutputVariable entity)
		{
			entity.DataSetId = DataSetId;
			// A display order that is already set is kept; otherwise the next one comes from the
			// GroupBys collection for the variable's group-by type.
			if (!entity.IsDisplayOrderSet)
			{
				entity.DisplayOrder = GroupBys.GetCollection(entity.GroupByType).NextDisplayOrder;
			}
			GroupBys.Add(entity);
		}

		private void OnGroupByOutputVariableRemoved(GroupByOutputVariable entity)
		{
			GroupBys.Remove(entity);
		}

		private void PreChildCloneProcessing(DataViewDefinition clonedObject)
		{
			// Fresh mirrors let the clone's child adds fill the clone's own collections and leave
			// the original's untouched.
			clonedObject._groupBys = new OrderedGroupByOutputVariableCollection();
			clonedObject._items = new OrderableCollection<DataViewItemDefinition>();
		}
	}
}
