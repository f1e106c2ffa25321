#pragma warning disable 1591

namespace CymeVik.Business.Workspaces
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Diagnostics;
	using System;
	using System.Collections.Generic;
	using CymeVik.Common.Core.Entities;
	using CymeVik.Common.Core.Utils;


	public partial class DataViewItemDefinition
	{
		#region Fields
		
		private int _dataViewItemDefinitionId;
		
		private int _dataViewDefinitionId;
		
		private int _dataSetId;
		
		private int _dataSetOutputVariableId;
		
		private int _aggregationMethodTypeId;
		
		private string _displayName;
		
		private int _displayOrder;
		
		private string _description;
		
		private string _filter;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		private global::System.Data.Linq.Binary _rowVersion;

		private EntitySet<DataViewItemDefinitionFilterOutputVariable> _dataViewItemDefinitionFilterOutputVariableList;
		
		private EntitySet<GroupByOutputVariable> _groupByOutputVariableList;

		#endregion
		
		#region Properties

		#region DataViewItemDefinitionId
		[Column(Name="DataViewItemDefinitionId", Storage="_dataViewItemDefinitionId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int DataViewItemDefinitionId
		{
			get
			{
				return this._dataViewItemDefinitionId;
			}
			set
			{
				if ((this._dataViewItemDefinitionId != value))
				{
		
					this.OnPropertyChanging("DataViewItemDefinitionId");
					this._dataViewItemDefinitionId = value;
					UpdateChildrensPrimaryKey();
					this.OnPropertyChanged("DataViewItemDefinitionId");
				}
			}
		}
		#endregion

		#region DataViewDefinitionId
		[Column(Name="DataViewDefinitionId", Storage="_dataViewDefinitionId", DbType="int NOT NULL", CanBeNull=false)]
		public int DataViewDefinitionId
		{
			get
			{
				return this._dataViewDefinitionId;
			}
			set
			{
				if ((this._dataViewDefinitionId != value))
				{
		
					this.OnPropertyChanging("DataViewDefinitionId");
					this._dataViewDefinitionId = value;
					this.OnPropertyChanged("DataViewDefinitionId");
				}
			}
		}
		#endregion

		#region DataSetId
		[Column(Name="DataSetId", Storage="_dataSetId", DbType="int NOT NULL", CanBeNull=false)]
		public int DataSetId
		{
			get
			{
				return this._dataSetId;
			}
			set
			{
				if ((this._dataSetId != value))
				{
		
					this.OnPropertyChanging("DataSetId");
					this._dataSetId = value;
					this.OnPropertyChanged("DataSetId");
				
					this.OnDataSetIdChanged();
				}
			}
		}
		#endregion

		#region DataSetOutputVariableId
		[Column(Name="DataSetOutputVariableId", Storage="_dataSetOutputVariableId", DbType="int NOT NULL", CanBeNull=false)]
		public int DataSetOutputVariableId
		{
			get
			{
				return this._dataSetOutputVariableId;
			}
			set
			{
				if ((this._dataSetOutputVariableId != value))
				{
		
					this.OnPropertyChanging("DataSetOutputVariableId");
					this._dataSetOutputVariableId = value;
					this.OnPropertyChanged("DataSetOutputVariableId");
				}
			}
		}
		#endregion

		#region AggregationMethodTypeId
		[Column(Name="AggregationMethodTypeId", Storage="_aggregationMethodTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public int AggregationMethodTypeId
		{
			get
			{
				return this._aggregationMethodTypeId;
			}
			set
			{
				if ((this._aggregationMethodTypeId != value))
				{
		
					this.OnPropertyChanging("AggregationMethodTypeId");
					this._aggregationMethodTypeId = value;
					this.OnPropertyChanged("AggregationMethodTypeId");
				}
			}
		}
		#endregion

		#region DisplayName
		[Column(Name="DisplayName", Storage="_displayName", DbType="varchar(120) NOT NULL", CanBeNull=false)]
		public string DisplayName
		{
			get
			{
				return this._displayName;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._displayName != value))
				{
		
					this.OnPropertyChanging("DisplayName");
					this._displayName = value;
					this.OnPropertyChanged("DisplayName");
				}
			}
		}
		#endregion

		#region DisplayOrder
		[Column(Name="DisplayOrder", Storage="_displayOrder", DbType="int NOT NULL", CanBeNull=false)]
		public int DisplayOrder
		{
			get
			{
				return this._displayOrder;
			}
			set
			{
				if ((this._displayOrder != value))
				{
		
					this.OnPropertyChanging("DisplayOrder");
					this._displayOrder = value;
					this.OnPropertyChanged("DisplayOrder");
				}
			}
		}
		#endregion

		#region Description
		[Column(Name="Description", Storage="_description", DbType="varchar(500)")]
		public string Description
		{
			get
			{
				return this._description;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._description != value))
				{
		
					this.OnPropertyChanging("Description");
					this._description = value;
					this.OnPropertyChanged("Description");
				}
			}
		}
		#endregion

		#region Filter
		[Column(Name="Filter", Storage="_filter", DbType="varchar(2000)")]
		public string Filter
		{
			get
			{
				return this._filter;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._filter != value))
				{
		
					this.OnPropertyChanging("Filter");
					this._filter = value;
					this.OnPropertyChanged("Filter");
				}
			}
		}
		#endregion

		#region UpdateChildrensPrimaryKey
		/// <summary>
		/// Updates all child objects with the values of the primary key.
		/// This method is called whenever a parent has it's primary key reset.
		/// </summary>
		private void UpdateChildrensPrimaryKey()
		{
		foreach (DataViewItemDefinitionFilterOutputVariable otherEntity in DataViewItemDefinitionFilterOutputVariableList)
			{
				otherEntity.DataViewItemDefinitionId = DataViewItemDefinitionId;
			}
		foreach (GroupByOutputVariable otherEntity in GroupByOutputVariableList)
			{
				otherEntity.DataViewItemDefinitionId = DataViewItemDefinitionId;
			}
		}
		#endregion

		#region DataViewItemDefinitionFilterOutputVariableList
		private void CreateNewDataViewItemDefinitionFilterOutputVariableList()
		{
			this._dataViewItemDefinitionFilterOutputVariableList = new EntitySet<DataViewItemDefinitionFilterOutputVariable>(
				new Action<DataViewItemDefinitionFilterOutputVariable>(this.DataViewItemDefinitionFilterOutputVariableList_OnAdd), 
				new Action<DataViewItemDefinitionFilterOutputVariable>(this.DataViewItemDefinitionFilterOutputVariableList_OnRemove));
		}

		[Association(Name="FK_DataViewItemDefinitionFilterOutputVariable_DataViewItemDefinition", Storage="_dataViewItemDefinitionFilterOutputVariableList", ThisKey="DataViewItemDefinitionId", OtherKey="DataViewItemDefinitionId")]
		public EntitySet<DataViewItemDefinitionFilterOutputVariable> DataViewItemDefinitionFilterOutputVariableList
		{
			get
			{
				return this._dataViewItemDefinitionFilterOutputVariableList;
			}
			set
			{
				this._dataViewItemDefinitionFilterOutputVariableList.Assign(value);
			}
		}

		private List<DataViewItemDefinitionFilterOutputVariable> _deletedDataViewItemDefinitionFilterOutputVariableList = new List<DataViewItemDefinitionFilterOutputVariable>();

		/// <summary>
		/// Used by internal Data Layer
		/// </summary>
		internal List<DataViewItemDefinitionFilterOutputVariable> DeletedDataViewItemDefinitionFilterOutputVariableList
		{
			get
			{
				return this._deletedDataViewItemDefinitionFilterOutputVariableList;
			}
		}
		#endregion

		#region GroupByOutputVariableList
		private void CreateNewGroupByOutputVariableList()
		{
			this._groupByOutputVariableList = new EntitySet<GroupByOutputVariable>(
				new Action<GroupByOutputVariable>(this.GroupByOutputVariableList_OnAdd), 
				new Action<GroupByOutputVariable>(this.GroupByOutputVariableList_OnRemove));
		}

		[Association(Name="FK_GroupByOutputVariable_DataViewItemDefinition", Storage="_groupByOutputVariableList", ThisKey="DataViewItemDefinitionId", OtherKey="DataViewItemDefinitionId")]
		public EntitySet<GroupByOutputVariable> GroupByOutputVariableList
		{
			get
			{
				return this._groupByOutputVariableList;
			}
			set
			{
				this._groupByOutputVariableList.Assign(value);
			}
		}

		private List<GroupByOutputVariable> _deletedGroupByOutputVariableList = new List<GroupByOutputVariable>();

		/// <summary>
		/// Used by internal Data Layer
		/// </summary>
		internal List<GroupByOutputVariable> DeletedGroupByOutputVariableList
		{
			get
			{
				return this._deletedGroupByOutputVariableList;
			}
		}
		#endregion
		#endregion

		#region Events

		#region Event DataViewItemDefinitionFilterOutputVariableList_OnAdd/OnRemove
		[DebuggerStepThrough]
		private void DataViewItemDefinitionFilterOutputVariableList_OnAdd(DataViewItemDefinitionFilterOutputVariable entity)
		{
			entity.DataViewItemDefinitionId = this._dataViewItemDefinitionId;
			this.OnDataViewItemDefinitionFilterOutputVariableAdded(entity);
		}
		
		[DebuggerStepThrough]
		private void DataViewItemDefinitionFilterOutputVariableList_OnRemove(DataViewItemDefinitionFilterOutputVariable entity)
		{
			if (!entity.IsInsert())
			{
				this._deletedDataViewItemDefinitionFilterOutputVariableList.Add(entity);
			}
		}
		#endregion

		#region Event GroupByOutputVariableList_OnAdd/OnRemove
		[DebuggerStepThrough]
		private void GroupByOutputVariableList_OnAdd(GroupByOutputVariable entity)
		{
			entity.DataViewItemDefinitionId = this._dataViewItemDefinitionId;
			this.OnGroupByOutputVariableAdded(entity);
		}
		
		[DebuggerStepThrough]
		private void GroupByOutputVariableList_OnRemove(GroupByOutputVariable entity)
		{
			if (!entity.IsInsert())
			{
				this._deletedGroupByOutputVariableList.Add(entity);
			}
			this.OnGroupByOutputVariableRemoved(entity);
		}
		#endregion
		#endregion

		#region Methods

		#region Constructor
		[DebuggerStepThrough]
		public DataViewItemDefinition()
		{
			this._dataViewItemDefinitionFilterOutputVariableList = new EntitySet<DataViewItemDefinitionFilterOutputVariable>(new Action<DataViewItemDefinitionFilterOutputVariable>(this.DataViewItemDefinitionFilterOutputVariableList_OnAdd), new Action<DataViewItemDefinitionFilterOutputVariable>(this.DataViewItemDefinitionFilterOutputVariableList_OnRemove));
			this._groupByOutputVariableList = new EntitySet<GroupByOutputVariable>(new Action<GroupByOutputVariable>(this.GroupByOutputVariableList_OnAdd), new Action<GroupByOutputVariable>(this.GroupByOutputVariableList_OnRemove));
		}
		#endregion

		#region IsInsert
		/// <summary>
		/// Used by the DataLayer to determine if this record needs 
		/// to be inserted or updated.
		/// </summary>
		public bool IsInsert()
		{
			return this._rowVersion == null;
		}
		#endregion

		#region MarkAsNew
		/// <summary>
		/// Causes all levels of the object graph to be updated when SaveAll is called on the DataManager.
		/// </summary>
		public void MarkAsNew()
		{
			this._rowVersion = null;
			foreach (DataViewItemDefinitionFilterOutputVariable otherEntity in this._dataViewItemDefinitionFilterOutputVariableList)
			{
				otherEntity.MarkAsNew();
			}
			foreach (GroupByOutputVariable otherEntity in this._groupByOutputVariableList)
			{
				otherEntity.MarkAsNew();
			}
		}
		#endregion

		#region Reset
		/// <summary>
		/// 1) Clears the lists of deleted child entities.
		/// 2) Resets IsModified of the current table and child tables to false.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
			this._deletedDataViewItemDefinitionFilterOutputVariableList.Clear();
			foreach (DataViewItemDefinitionFilterOutputVariable otherEntity in this._dataViewItemDefinitionFilterOutputVariableList)
			{
				otherEntity.Reset();
			}
			this._deletedGroupByOutputVariableList.Clear();
			foreach (GroupByOutputVariable otherEntity in this._groupByOutputVariableList)
			{
				otherEntity.Reset();
			}
		}
		#endregion

		#region Clone
		public DataViewItemDefinition Clone()
		{
			DataViewItemDefinition clone = (DataViewItemDefinition)this.MemberwiseClone();
			PreChildCloneProcessing(clone);

			clone._deletedDataViewItemDefinitionFilterOutputVariableList = new List<DataViewItemDefinitionFilterOutputVariable>(this._deletedDataViewItemDefinitionFilterOutputVariableList);
			clone.CreateNewDataViewItemDefinitionFilterOutputVariableList();
			foreach (DataViewItemDefinitionFilterOutputVariable otherEntity in DataViewItemDefinitionFilterOutputVariableList)
			{
				clone.DataViewItemDefinitionFilterOutputVariableList.Add(otherEntity.Clone());
			}

			clone._deletedGroupByOutputVariableList = new List<GroupByOutputVariable>(this._deletedGroupByOutputVariableList);
			clone.CreateNewGroupByOutputVariableList();
			foreach (GroupByOutputVariable otherEntity in GroupByOutputVariableList)
			{
				clone.GroupByOutputVariableList.Add(otherEntity.Clone());
			}

			return clone;
		}
		#endregion
		#endregion

		#region ClassMetadata
		public class ClassMetadata
		{
			private static readonly ClassMetadata _instance = new ClassMetadata();

			public static ClassMetadata Instance
			{
				get
				{
					return _instance;
				}
			}

			public PropertyMetadata DataViewItemDefinitionId = new PropertyMetadata("DataViewItemDefinitionId", true, (int?)null, typeof(int));
			public PropertyMetadata DataViewDefinitionId = new PropertyMetadata("DataViewDefinitionId", true, (int?)null, typeof(int));
			public PropertyMetadata DataSetId = new PropertyMetadata("DataSetId", true, (int?)null, typeof(int));
			public PropertyMetadata DataSetOutputVariableId = new PropertyMetadata("DataSetOutputVariableId", true, (int?)null, typeof(int));
			public PropertyMetadata AggregationMethodTypeId = new PropertyMetadata("AggregationMethodTypeId", true, (int?)null, typeof(int));
			public PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", true, 120, typeof(string));
			public PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder", true, (int?)null, typeof(int));
			public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string));
			public PropertyMetadata Filter = new PropertyMetadata("Filter", false, 2000, typeof(string));
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, (int?)null, typeof(byte[]));

			private ClassMetadata()
			{
			}
		}
		#endregion
	}

}
#pragma warning restore 1591
