/*
 * Holds one data view definition as a LINQ to SQL mapped row, together with its two child entity
 * sets: item definitions and group-by output variables. The add and remove callbacks on those
 * EntitySets give each child this definition's key and DataSetId and a display order. They also
 * mirror each child into the ordered Items and GroupBys collections. Removing a child that is
 * already stored records it in an internal deleted list. Changes to the key or to DataSetId are
 * pushed down to every child; Reset, MarkAsNew and Clone walk the whole tree of children. A
 * separate read-only projection, DataViewDefinitionForDisplay, carries the fields used when
 * listing definitions.
 */
using CymeVik.Business.Core;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Linq;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;

namespace CymeVik.Business.Workspaces
{
    /// <summary>
    /// The insert-or-update state comes from the row version alone: a null version, or one equal to
    /// DefaultRowVersion, means the row has never been stored.
    /// </summary>
    [Table(Name = "dbo.DataViewDefinition")]
	public class DataViewDefinition : PersistenceBase, IWorkspaceCodedEntity
    {
        /// <summary>
        /// Cached once per type and returned by GetEntityType, so the override needs no typeof call
        /// per instance.
        /// </summary>
        private static readonly Type _type = typeof(DataViewDefinition);

        private int _dataViewDefinitionId;
        private int _workspaceId;
        private int _dataSetId;
        private string _code;
        private string _dataViewDefinitionName;
        private string _description;
        /// <summary>
        /// The persisted children. They reach Items only through the OnAdd and OnRemove callbacks
        /// wired in the constructor and in CreateNewDataViewItemDefinitionList.
        /// </summary>
        private System.Data.Linq.EntitySet<DataViewItemDefinition> _dataViewItemDefinitionList;
        private System.Data.Linq.EntitySet<GroupByOutputVariable> _groupByOutputVariableList;

		/// <summary>
		/// Mirrors GroupByOutputVariableList. It is kept per GroupByType, because
		/// OnGroupByOutputVariableAdded asks GetCollection(entity.GroupByType) for the next display
		/// order.
		/// </summary>
		private OrderedGroupByOutputVariableCollection _groupBys = new OrderedGroupByOutputVariableCollection();
        public OrderedGroupByOutputVariableCollection GroupBys => _groupBys;

        /// <summary>
        /// Mirrors DataViewItemDefinitionList in display order. It is filled and emptied only by
        /// OnDataViewItemDefinitionAdded and OnDataViewItemDefinitionRemoved.
        /// </summary>
        private OrderableCollection<DataViewItemDefinition> _items = new OrderableCollection<DataViewItemDefinition>();
        public OrderableCollection<DataViewItemDefinition> Items => _items;

        /// <summary>
        /// Every new instance gets a fresh GUID. For a loaded row, the mapping writes the stored
        /// value straight into this field through its Storage name.
        /// </summary>
        private Guid _globalId = Guid.NewGuid();

        /// <summary>
        /// Starting at DefaultRowVersion makes IsInsert return true until the database supplies a
        /// real timestamp.
        /// </summary>
        private System.Data.Linq.Binary _rowVersion = DefaultRowVersion;

        /// <summary>
        /// Only children that were already stored are recorded here. A child that is added and then
        /// removed before any save leaves no trace.
        /// </summary>
        private List<DataViewItemDefinition> _deletedDataViewItemDefinitionList = new List<DataViewItemDefinition>();
        private List<GroupByOutputVariable> _deletedGroupByOutputVariableList = new List<GroupByOutputVariable>();

        /// <summary>
        /// Used by the persistence layer when creating instances for retrieved records - fields will be loaded directly, so do not run any property setters
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public DataViewDefinition()
        {
            // The callbacks are bound to this instance. A copy made by MemberwiseClone would still
            // point at the original's sets, so Clone builds new ones.
            _dataViewItemDefinitionList = new System.Data.Linq.EntitySet<DataViewItemDefinition>(new Action<DataViewItemDefinition>(DataViewItemDefinitionList_OnAdd), new Action<DataViewItemDefinition>(DataViewItemDefinitionList_OnRemove));
            _groupByOutputVariableList = new System.Data.Linq.EntitySet<GroupByOutputVariable>(GroupByOutputVariableList_OnAdd, GroupByOutputVariableList_OnRemove);
		}

        /// <summary>
        /// Gives IWorkspaceCodedEntity the database key, which stays 0 until an identity value is
        /// assigned.
        /// </summary>
        public int EntityId => DataViewDefinitionId;

        /// <summary>
        /// A snapshot of Code, taken by OnLoaded and OnReset. Comparing it with Code shows whether
        /// the code changed since the last load or reset.
        /// </summary>
        public string OriginalCode { get; private set; }

        public string Name => DataViewDefinitionName;

        #region Persistence Members

        /// <summary>
        /// Sets the field directly, so a new definition starts in its workspace without raising
        /// property-change events.
        /// </summary>
        public DataViewDefinition(int workspaceId)
            : this()
        {
            _workspaceId = workspaceId;
        }

        public bool IsInsert()
        {
            return _rowVersion == null || _rowVersion == DefaultRowVersion;
        }

        /// <summary>
        /// Sets this row back to the default version and calls MarkAsNew on each child, so the
        /// whole tree is treated as unsaved again.
        /// </summary>
        public void MarkAsNew()
        {
            _rowVersion = DefaultRowVersion;

            foreach (var dataViewItemDefinition in _dataViewItemDefinitionList)
            {
                dataViewItemDefinition.MarkAsNew();
            }

            foreach (var groupByOutputVariable in _groupByOutputVariableList)
            {
                groupByOutputVariable.MarkAsNew();
            }
		}

        /// <summary>
        /// Clears the modified flag and both deleted lists and resets every child. It then takes a
        /// new OriginalCode snapshot through OnReset.
        /// </summary>
        public void Reset()
        {
            IsModified = false;

            _deletedDataViewItemDefinitionList.Clear();

            foreach (var dataViewItemDefinition in _dataViewItemDefinitionList)
            {
                dataViewItemDefinition.Reset();
            }

            _deletedGroupByOutputVariableList.Clear();

            foreach (var groupByOutputVariable in _groupByOutputVariableList)
            {
                groupByOutputVariable.Reset();
            }

            OnReset();
        }

        /// <summary>
        /// MemberwiseClone shares every reference field with the original. The steps below
        /// therefore give the clone new Items and GroupBys, new deleted-list copies and new
        /// EntitySets before the children are added. Adding each cloned child to the clone's sets
        /// fires the clone's own callbacks, which refill its mirrors and give the children its key
        /// and DataSetId. If the sets were not replaced, the cloned children would land in the
        /// original's sets.
        /// </summary>
        public DataViewDefinition Clone()
        {
            var clonedObject = (DataViewDefinition)MemberwiseClone();
            PreChildCloneProcessing(clonedObject);

            clonedObject._deletedDataViewItemDefinitionList =
                new List<DataViewItemDefinition>(_deletedDataViewItemDefinitionList);
            clonedObject.CreateNewDataViewItemDefinitionList();

            foreach (var childObject in DataViewItemDefinitionList)
            {
                clonedObject.DataViewItemDefinitionList.Add(childObject.Clone());
            }

            clonedObject._deletedGroupByOutputVariableList =
                new List<GroupByOutputVariable>(_deletedGroupByOutputVariableList);
            clonedObject.CreateNewGroupByOutputVariableList();

            foreach (var childObject in GroupByOutputVariableList)
            {
                clonedObject.GroupByOutputVariableList.Add(childObject.Clone());
            }

            return clonedObject;
		}

        private void PreChildCloneProcessing(DataViewDefinition clonedObject)
        {
            // These must be empty before children are added, or the clone's OnAdd callbacks would
            // append to collections shared with the original.
            clonedObject._groupBys = new OrderedGroupByOutputVariableCollection();
            clonedObject._items = new OrderableCollection<DataViewItemDefinition>();
        }

        #endregion

        #region Mapped Properties

        /// <summary>
        /// The value is generated by the database. Setting it through this property passes the new
        /// value to every child in both lists.
        /// </summary>
        [Column(Name = "DataViewDefinitionId", Storage = "_dataViewDefinitionId", DbType = "int NOT NULL IDENTITY",
            IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int DataViewDefinitionId
        {
            get { return _dataViewDefinitionId; }
            set
            {
                if (_dataViewDefinitionId != value)
                {
                    OnPropertyChanging("DataViewDefinitionId");
                    _dataViewDefinitionId = value;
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

        /// <summary>
        /// The notification is raised before OnDataSetIdChanged copies the new value into every
        /// item and group-by child.
        /// </summary>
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
                    OnDataSetIdChanged();
                }
            }
        }

        /// <summary>
        /// The value is normalized by StringUtils.TrimAndNullOutEmptyString before the comparison,
        /// so a value equal to the current one after normalization raises no events.
        /// </summary>
        [Column(Name = "Code", Storage = "_code", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string Code
        {
            get { return _code; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_code != value)
                {
                    OnPropertyChanging("Code");
                    _code = value;
                    OnPropertyChanged("Code");
                }
            }
        }

        [Column(Name = "DataViewDefinitionName", Storage = "_dataViewDefinitionName", DbType = "varchar(80) NOT NULL",
            CanBeNull = false)]
        public string DataViewDefinitionName
        {
            get { return _dataViewDefinitionName; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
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
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_description != value)
                {
                    OnPropertyChanging("Description");
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        [Column(Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false)]
        public Guid GlobalId
        {
            get { return _globalId; }
            set
            {
                if (_globalId != value)
                {
                    OnPropertyChanging("GlobalId");
                    _globalId = value;
                    OnPropertyChanged("GlobalId");
                }
            }
        }

        /// <summary>
        /// IsVersion marks this as LINQ to SQL's optimistic-concurrency column. The database sets
        /// it on each write, and IsInsert compares it with DefaultRowVersion.
        /// </summary>
        [Column(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true,
            IsVersion = true, CanBeNull = false)]
        public System.Data.Linq.Binary RowVersion
        {
            get { return _rowVersion; }
            set
            {
                if (_rowVersion != value)
                {
                    OnPropertyChanging("RowVersion");
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }

        #endregion

        #region Mapped Children

        /// <summary>
        /// Uses the property getters, so it sees the EntitySets that are current after Clone has
        /// replaced them.
        /// </summary>
        private void UpdateChildrensPrimaryKey()
        {
            foreach (var childEntity in DataViewItemDefinitionList)
            {
                childEntity.DataViewDefinitionId = DataViewDefinitionId;
            }

            foreach (var childEntity in GroupByOutputVariableList)
            {
                childEntity.DataViewDefinitionId = DataViewDefinitionId;
            }
        }

        #region DataViewItemDefinitionList

        private void CreateNewDataViewItemDefinitionList()
        {
            _dataViewItemDefinitionList = new System.Data.Linq.EntitySet<DataViewItemDefinition>(DataViewItemDefinitionList_OnAdd, DataViewItemDefinitionList_OnRemove);
        }

        [Association(Name = "FK_DataViewItemDefinition_DataViewDefinition", Storage = "_dataViewItemDefinitionList",
            ThisKey = "DataViewDefinitionId", OtherKey = "DataViewDefinitionId")]
        public System.Data.Linq.EntitySet<DataViewItemDefinition> DataViewItemDefinitionList
        {
            get { return _dataViewItemDefinitionList; }
            // Assign replaces the contents but keeps the same EntitySet instance, so the callbacks
            // wired to this object stay attached.
            set { _dataViewItemDefinitionList.Assign(value); }
        }

        internal List<DataViewItemDefinition> DeletedDataViewItemDefinitionList
        {
            get { return _deletedDataViewItemDefinitionList; }
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void DataViewItemDefinitionList_OnAdd(DataViewItemDefinition entity)
        {
            entity.DataViewDefinitionId = _dataViewDefinitionId;
            OnDataViewItemDefinitionAdded(entity);
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void DataViewItemDefinitionList_OnRemove(DataViewItemDefinition entity)
        {
            // For example, an item loaded from the database is queued as deleted, while one
            // created in this session, whose IsInsert is still true, is simply dropped.
            if ((entity.IsInsert() == false))
            {
                _deletedDataViewItemDefinitionList.Add(entity);
            }

            OnDataViewItemDefinitionRemoved(entity);
        }

        #endregion


        #region GroupByOutputVariableList

        private void CreateNewGroupByOutputVariableList()
        {
            _groupByOutputVariableList = new System.Data.Linq.EntitySet<GroupByOutputVariable>(GroupByOutputVariableList_OnAdd, GroupByOutputVariableList_OnRemove);
        }

        [Association(Name = "FK_GroupByOutputVariable_DataViewDefinition",
            Storage = "_groupByOutputVariableList", ThisKey = "DataViewDefinitionId",
            OtherKey = "DataViewDefinitionId")]
        public System.Data.Linq.EntitySet<GroupByOutputVariable> GroupByOutputVariableList
        {
            get { return _groupByOutputVariableList; }
            set { _groupByOutputVariableList.Assign(value); }
        }

        internal List<GroupByOutputVariable> DeletedGroupByOutputVariableList
        {
            get { return _deletedGroupByOutputVariableList; }
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void GroupByOutputVariableList_OnAdd(GroupByOutputVariable entity)
        {
            entity.DataViewDefinitionId = _dataViewDefinitionId;
            OnGroupByOutputVariableAdded(entity);
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void GroupByOutputVariableList_OnRemove(GroupByOutputVariable entity)
        {
            if ((entity.IsInsert()) == false)
            {
                _deletedGroupByOutputVariableList.Add(entity);
            }

            OnGroupByOutputVariableRemoved(entity);
        }

        #endregion

        #endregion


        #region When The Properties Change Event Handlers

        /// <summary>
        /// LINQ to SQL calls a parameterless OnLoaded method on a mapped type after it builds an
        /// instance from a row; that is where the OriginalCode snapshot for loaded rows is taken.
        /// </summary>
        private void OnLoaded()
        {
            OriginalCode = Code;
        }

        private void OnDataSetIdChanged()
        {
            foreach (var dataViewItemDefinition in DataViewItemDefinitionList)
            {
                dataViewItemDefinition.DataSetId = DataSetId;
            }

            foreach (var groupByOutputVariable in GroupByOutputVariableList)
            {
                groupByOutputVariable.DataSetId = DataSetId;
            }
        }

        /// <summary>
        /// A DisplayOrder of 0 means the item has no order yet, so it is placed after the existing
        /// Items through NextDisplayOrder; any other value is kept, as with cloned items. The
        /// identifier is passed through EntityIdManager.GetNextIdIfNecessary before the item joins
        /// Items.
        /// </summary>
        private void OnDataViewItemDefinitionAdded(DataViewItemDefinition entity)
        {
            entity.DataViewDefinitionId = DataViewDefinitionId;
            entity.DataSetId = DataSetId;
            entity.DataViewItemDefinitionId = EntityIdManager.GetNextIdIfNecessary(entity.DataViewItemDefinitionId);
            if (entity.DisplayOrder == 0)
                entity.DisplayOrder = Items.NextDisplayOrder;
            Items.Add(entity);
        }

        private void OnDataViewItemDefinitionRemoved(DataViewItemDefinition entity)
        {
            Items.Remove(entity);
        }

        /// <summary>
        /// Unlike items, group-bys use an explicit IsDisplayOrderSet flag, so a deliberate order of
        /// 0 is kept. Orders are counted separately within each GroupByType.
        /// </summary>
        private void OnGroupByOutputVariableAdded(GroupByOutputVariable entity)
        {
            entity.DataSetId = DataSetId;
            if (!entity.IsDisplayOrderSet)
                entity.DisplayOrder = GroupBys.GetCollection(entity.GroupByType).NextDisplayOrder;
            GroupBys.Add(entity);
        }

        private void OnGroupByOutputVariableRemoved(GroupByOutputVariable entity)
        {
            GroupBys.Remove(entity);
        }

        private void OnReset()
        {
            OriginalCode = Code;
        }

        #endregion

        #region Other

        /// <summary>
        /// Returns null when no child matches. SingleOrDefault throws if two children share the
        /// identifier.
        /// </summary>
        public GroupByOutputVariable GetGroupByVariable(int groupByOutputVariableId)
        {
            return GroupByOutputVariableList.SingleOrDefault(g => g.GroupByOutputVariableId == groupByOutputVariableId);
        }

        public DataViewItemDefinition GetItem(int dataViewItemDefinitionId)
        {
            return DataViewItemDefinitionList.SingleOrDefault(g => g.DataViewItemDefinitionId == dataViewItemDefinitionId);
        }

        /// <summary>
        /// Each removal goes through the OnRemove callbacks, so stored children end up in the
        /// deleted lists and both mirror collections are emptied.
        /// </summary>
        public void Clear()
        {
            GroupByOutputVariableList.Clear();
            DataViewItemDefinitionList.Clear();
        }

        /// <summary>
        /// Children are ranked by their pending DisplayOrderNew and renumbered from 1, and the
        /// pending value is cleared. For example, pending values 5, 2 and 9 become orders 2, 1 and
        /// 3. Null pending values sort before any number.
        /// </summary>
        public void ResetItemsDisplayOrder()
        {
            var items = DataViewItemDefinitionList.OrderBy(v => v.DisplayOrderNew).ToList();
            for (var i = 0; i < items.Count; i++)
            {
                items[i].DisplayOrder = i + 1;
                items[i].DisplayOrderNew = null;
            }
        }

        /// <summary>
        /// The Interval system variable among the group-bys takes precedence over everything else:
        /// meeting it returns false at once. Otherwise, any group-by in the Interval category makes
        /// the result true, and the last such column name is reported. Only when there is none are
        /// the items checked, and then each item's own group-by variables; the first
        /// Interval-category column found there wins. For example, group-bys [A (Interval
        /// category)] give true with A's name, while [A, Interval system variable] give false.
        /// </summary>
        public bool HasEncounterVariableWithoutIntervalInGroupBy(DataSetExportMetaData dataSetMetaData, out string encounterVariableName)
        {
            // This is the value left in the out parameter when no Interval-category column is
            // reached.
            encounterVariableName = "";

            bool intervalDefinitionFound = false;

            foreach (var groupByOutputVariable in GroupByOutputVariableList)
            {
                var outputVariableId = groupByOutputVariable.DataSetOutputVariableId;
                var columnDefinition = dataSetMetaData.GetColumnDefinitionByOutputVariableId(outputVariableId);
                if (columnDefinition.EntityType == DataSetExportableEntityType.SystemVariable)
                {
                    if (columnDefinition.EntityId == SystemVariableEnum.Interval.IntValue)
                    {
                        return false;
                    }
                }

                if (columnDefinition.VariableGroupCategory == VariableGroupCategory.Interval)
                {
                    encounterVariableName = columnDefinition.ColumnName;
                    intervalDefinitionFound = true;
                }
            }

            if (intervalDefinitionFound)
            {
                return true;
            }

            foreach (var dataViewItemDefinition in DataViewItemDefinitionList)
            {
                var outputVariableId = dataViewItemDefinition.DataSetOutputVariableId;
                var columnDefinition = dataSetMetaData.GetColumnDefinitionByOutputVariableId(outputVariableId);
                if (columnDefinition.VariableGroupCategory == VariableGroupCategory.Interval)
                {
                    encounterVariableName = columnDefinition.ColumnName;
                    return true;
                }

                foreach (var aggregateDefinition in dataViewItemDefinition.GroupByOutputVariableList)
                {
                    var aggregateVariableId = aggregateDefinition.DataSetOutputVariableId;
                    var aggregateColumnDefinition = dataSetMetaData.GetColumnDefinitionByOutputVariableId(aggregateVariableId);
                    if (aggregateColumnDefinition.VariableGroupCategory ==
                        VariableGroupCategory.Interval)
                    {
                        encounterVariableName = aggregateColumnDefinition.ColumnName;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A variable carrying a DataViewDefinitionId belongs to the definition itself and goes
        /// through the normal add callback. Any other variable is attached to the item whose
        /// identifier it carries, so the items must be loaded before this call. If no such item
        /// exists, an exception is thrown. The int cast also throws if both identifiers are null.
        /// </summary>
        internal void AddGroupByOutputVariableRetrievedFromTheDatabase(List<GroupByOutputVariable> groupByVariables)
        {
            foreach (var groupByVariable in groupByVariables)
            {
                if (groupByVariable.DataViewDefinitionId != null)
                {
                    GroupByOutputVariableList.Add(groupByVariable);
                }
                else
                {
                    var dataViewItemId = (int)groupByVariable.DataViewItemDefinitionId;
                    var dataViewItem =
                        DataViewItemDefinitionList.FirstOrDefault(dvi =>
                            dvi.DataViewItemDefinitionId == dataViewItemId);
                    if (dataViewItem == null)
                    {
                        throw new Exception(
                            "Have a GroupByOutputVariable for a DataView Item that does not exist. DataViewItemDefinitionId: " +
                            dataViewItemId);
                    }
                    dataViewItem.GroupByOutputVariableList.Add(groupByVariable);
                }
            }
        }

        #endregion

        /// <summary>
        /// Not mapped to a column, so it is never loaded or saved with the row; callers set it.
        /// </summary>
        public bool HasData { get; set; }

        #region Metadata

        /// <summary>
        /// Runs before the first use of DataViewDefinition itself and replaces the Code entry with
        /// the shared EntityConstants.Code. Reading DataViewDefinition.ClassMetadata.Instance
        /// without touching the outer class first does not trigger it.
        /// </summary>
        static DataViewDefinition()
        {
            ClassMetadata.Instance.Code = EntityConstants.Code;
        }

        public override Type GetEntityType()
            => _type;

        public ClassMetadata Metadata
            => ClassMetadata.Instance;

        /// <summary>
        /// A single instance holds one PropertyMetadata for each mapped column. The arguments line
        /// up with the Column attributes: the second is false only for Description, the one
        /// nullable column, and the third matches the varchar lengths of 80 and 500.
        /// </summary>
        public class ClassMetadata
        {
            public static ClassMetadata Instance
                => _instance;

            private ClassMetadata() { }

            private static readonly ClassMetadata _instance = new ClassMetadata();

            public PropertyMetadata DataViewDefinitionId
                = new PropertyMetadata(nameof(DataViewDefinitionId), true, null, typeof(int), false);
            public PropertyMetadata WorkspaceId
                = new PropertyMetadata(nameof(WorkspaceId), true, null, typeof(int), false);
            public PropertyMetadata DataSetId
                = new PropertyMetadata(nameof(DataSetId), true, null, typeof(int), false);
            public PropertyMetadata Code
                = new PropertyMetadata(nameof(Code), true, 80, typeof(string), false);
            public PropertyMetadata DataViewDefinitionName
                = new PropertyMetadata(nameof(DataViewDefinitionName), true, 80, typeof(string), false);
            public PropertyMetadata Description
                = new PropertyMetadata(nameof(Description), false, 500, typeof(string), false);
            public PropertyMetadata GlobalId
                = new PropertyMetadata(nameof(GlobalId), true, null, typeof(Guid), false);
            public PropertyMetadata RowVersion
                = new PropertyMetadata(nameof(RowVersion), true, null, typeof(System.Data.Linq.Binary), false);
        }

        #endregion
    }
}

namespace CymeVik.Business.Workspaces
{
	/// <summary>
	/// A flat, read-only view of a definition with its data set and project names. Every value is
	/// fixed by the constructor except HasData, which callers may set afterwards.
	/// </summary>
	public class DataViewDefinitionForDisplay : ICodedEntity, IReferenceableEntity
    {
        public int EntityId { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public string Code { get; private set; }
        public string DataSetName { get; private set; }
        public string ProjectName { get; private set; }

        public bool HasData { get; set; }
        
        public DataViewDefinitionForDisplay(int entityId, string name, string description, string code, string dataSetName, string projectName)
        {
            EntityId = entityId;
            Name = name;
            Description = description;
            Code = code;
            DataSetName = dataSetName;
            ProjectName = projectName;
        }
    }
}
