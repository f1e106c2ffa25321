/*
 * A LINQ to SQL entity for one row of dbo.DataViewItemDefinition. Each row is an aggregated item
 * of a data view, with its aggregation method, header and template text, decimal settings and two
 * child collections of filter and group-by output variables. The child EntitySets are built with
 * add and remove callbacks. Each added child gets this item's id and DataSetId, group-bys are
 * mirrored into the ordered GroupBys collection, and removed children that were already stored are
 * queued in deleted lists for the persistence layer. Setters raise change notifications, and
 * changes to the key or DataSetId are pushed down to the children. IsInsert, MarkAsNew, Reset and
 * Clone manage persistence state across the whole object graph.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Workspaces.Aggregations.AggregationMethods;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Business.Workspaces.Utils;
using EntityUtils = CymeVik.Common.Core.Entities.EntityUtils;

namespace CymeVik.Business.Workspaces
{
	/// <summary>
	/// Equality and hashing use only DataViewItemDefinitionId, so two unsaved items holding the
	/// same id compare equal.
	/// </summary>
	[Table(Name="dbo.DataViewItemDefinition")]
	public class DataViewItemDefinition :PersistenceBase, IOrderable, IReferenceableEntity
	{
		/// <summary>
		/// Not mapped to the database; it is kept in step with GroupByOutputVariableList only
		/// through OnGroupByOutputVariableAdded and OnGroupByOutputVariableRemoved, so group-bys
		/// must be changed through that EntitySet for this collection to stay current.
		/// </summary>
		private OrderedGroupByOutputVariableCollection _groupBys = new OrderedGroupByOutputVariableCollection();

		private static readonly Type _type = typeof(DataViewItemDefinition);
		/// <summary>
		/// An optional fractional ordering value that is not persisted; while it is null,
		/// DisplayOrderNew falls back to DisplayOrder.
		/// </summary>
		private Double? _displayOrderNew;

		/// <summary>
		/// Caches the header derived from Template; OnTemplateChanged clears it whenever Template
		/// actually changes.
		/// </summary>
		private String _templateAsHeader;

		private int _dataViewItemDefinitionId;
		private int _dataViewDefinitionId;
		private int _dataSetId;
		private int _dataSetOutputVariableId;
		private int? _recodedVariableValueId;
		private int? _variablePickListElementId;
		private int _aggregationMethodTypeId;
		private string _displayName;
		private int _displayOrder;
		private int _decimalPoints;
		private int? _decimalPoints2;
		private string _description;
		private string _filter;
		private string _header;
		private string _template;

		private EntitySet<DataViewItemDefinitionFilterOutputVariable> _dataViewItemDefinitionFilterOutputVariableList;
		private EntitySet<GroupByOutputVariable> _groupByOutputVariableList;
		/// <summary>
		/// Hold removed children that were already persisted (IsInsert false), so they can be
		/// deleted on save; Reset empties them.
		/// </summary>
		private List<DataViewItemDefinitionFilterOutputVariable> _deletedDataViewItemDefinitionFilterOutputVariableList = new List<DataViewItemDefinitionFilterOutputVariable>();
		private List<GroupByOutputVariable> _deletedGroupByOutputVariableList = new List<GroupByOutputVariable>();

		/// <summary>
		/// Each new instance gets a fresh Guid, but Clone copies this value unchanged because it
		/// starts from MemberwiseClone.
		/// </summary>
		private Guid _globalId = Guid.NewGuid();
		/// <summary>
		/// Starting at DefaultRowVersion makes IsInsert report true until the database supplies a
		/// real timestamp.
		/// </summary>
		private Binary _rowVersion = DefaultRowVersion;

		[DebuggerStepThrough()]
		public DataViewItemDefinition()
		{
			// The callbacks run when entities are added to or removed from the sets; Clone
			// rebuilds the sets through the CreateNew methods so the callbacks point at the clone.
			_dataViewItemDefinitionFilterOutputVariableList = new EntitySet<DataViewItemDefinitionFilterOutputVariable>(
				new Action<DataViewItemDefinitionFilterOutputVariable>(this.DataViewItemDefinitionFilterOutputVariableList_OnAdd),
				new Action<DataViewItemDefinitionFilterOutputVariable>(this.DataViewItemDefinitionFilterOutputVariableList_OnRemove));
			_groupByOutputVariableList = new EntitySet<GroupByOutputVariable>(
				new Action<GroupByOutputVariable>(this.GroupByOutputVariableList_OnAdd),
				new Action<GroupByOutputVariable>(this.GroupByOutputVariableList_OnRemove));
		}

		public DataViewItemDefinition.ClassMetadata Metadata
		{
			get
			{
				return DataViewItemDefinition.ClassMetadata.Instance;
			}
		}

		public AggregationMethodType AggregationMethodType
		{
			get
			{
				// Resolved from the stored id on every read; the setter keeps only value.Id, so
				// assigning null throws a NullReferenceException.
				return AggregationMethodType.GetById(this.AggregationMethodTypeId);
			}
			set
			{
				this.AggregationMethodTypeId = value.Id;
			}
		}

		/// <summary>
		/// Precedence is Header, then a header converted from Template, then the aggregation
		/// method's default template. For example, with Header null and Template set,
		/// ConvertTemplateToHeader runs once and its result is reused until Template changes. A
		/// conversion result that is empty is recomputed on each read, because of the IsNullOrEmpty
		/// check.
		/// </summary>
		public String EffectiveHeader
		{
			get
			{
				if(!String.IsNullOrEmpty(this.Header))
					return this.Header;
				
				if(!String.IsNullOrEmpty(this.Template)){
					if(String.IsNullOrEmpty(_templateAsHeader))
						_templateAsHeader = DescriptiveStatisticsProcessor.ConvertTemplateToHeader(this.Template);
						
					return _templateAsHeader;
				}
				
				return this.AggregationMethodType.AggregationMethod.Template;
			}
		}
		
		/// <summary>
		/// Unlike EffectiveHeader, a custom Template is returned as is, without conversion; without
		/// one, the aggregation method's default template is used.
		/// </summary>
		public String EffectiveTemplate
		{
			get
			{
				if(!String.IsNullOrEmpty(this.Template))
					return this.Template;
				
				return this.AggregationMethodType.AggregationMethod.Template;
			}
		}

		/// <summary>
		/// With DisplayOrder 3 and no override this returns 3.0; after setting 2.5 it returns 2.5
		/// until it is set back to null.
		/// </summary>
		public Double? DisplayOrderNew
		{
			get
			{
				if(!_displayOrderNew.HasValue)
					return Convert.ToDouble(this.DisplayOrder);

				return _displayOrderNew;
			}
			set { _displayOrderNew = value; }
		}

		public int? SingleCategoryPickListElementId
		{
			get
			{
				// A recoded value id takes precedence: Recoded 7 with PickList 4 gives 7, and
				// Recoded null with PickList 4 gives 4.
				return this.RecodedVariableValueId.HasValue ? this.RecodedVariableValueId : this.VariablePickListElementId;
			}
		}

		public OrderedGroupByOutputVariableCollection GroupBys
		{
			get { return _groupBys; }
		}

		/// <summary>
		/// Brings dependent fields into line. A template is kept only for the Custom method, and
		/// the single-category ids are cleared when there are no group-bys. Clearing Template also
		/// clears the cached header through its setter.
		/// </summary>
		public void AlignPropertyValues()
		{
			if(!this.AggregationMethodType.Equals(AggregationMethodType.Custom))
				this.Template = null;

			if(this.GroupByOutputVariableList.Count.Equals(0))
			{
				this.RecodedVariableValueId = null;
				this.VariablePickListElementId = null;
			}
				
		}

		/// <summary>
		/// Throws a plain Exception rather than returning a result, so callers must catch it; an
		/// empty Template counts as missing.
		/// </summary>
		public void Validate()
		{
			if(this.AggregationMethodType.Equals(AggregationMethodType.Custom) && String.IsNullOrEmpty(this.Template))
				throw new Exception("Template cannot be null if Aggregation Method is Custom");
		}

		public static DataViewItemDefinition Create()
		{
			// The id comes from EntityIdManager.GetNextIdIfNecessary(0). Setting it through the
			// property also runs UpdateChildrensPrimaryKey, which has no children to touch yet.
			return new DataViewItemDefinition() { DataViewItemDefinitionId = EntityIdManager.GetNextIdIfNecessary(0) };
		}

		public int CompareTo(IOrderable other)
		{
			// Ordering is delegated to EntityUtils.CompareOrderedEntities, which works against the
			// IOrderable contract.
			return EntityUtils.CompareOrderedEntities(this, other);
		}

		public int CompareTo(Object obj)
		{
			// The cast throws InvalidCastException when obj is not an IOrderable.
			return this.CompareTo((IOrderable)obj);
		}

		public GroupByOutputVariable GetGroupBy(int groupByOutputVariableId)
		{
			// Searches the GroupBys collection returned for GroupByType.NotSet, matching on
			// GroupByOutputVariableId.
			return this.GroupBys.GetCollection(GroupByType.NotSet).Find(g => g.GroupByOutputVariableId == groupByOutputVariableId);
		}

	#region IEntity Members

		public override bool Equals(object obj)
		{
			DataViewItemDefinition other = obj as DataViewItemDefinition;
			if(other == null)
				return false;
			else
				return this.DataViewItemDefinitionId.Equals(other.DataViewItemDefinitionId);
		}

		public override int GetHashCode()
		{
			return this.DataViewItemDefinitionId.GetHashCode();
		}

		/// <summary>
		/// Exposes the same primary key for code that handles entities generically.
		/// </summary>
		public int EntityId
		{
			get { return this.DataViewItemDefinitionId; }
		}

	#endregion

		#region IReferenceableEntity Members

		public String Name
		{
			get { return this.DisplayName; }
		}

		/// <summary>
		/// An unmapped flag that is set from outside; nothing in this class reads or writes it.
		/// </summary>
		public bool HasData { get; set; }

		public override string ToString()
		{
			return this.DisplayName;
		}

		/// <summary>
		/// Always throws NotSupportedException, so callers must not read Code on this entity.
		/// </summary>
		public String Code
		{
			get { throw new NotSupportedException(); }
		}

	#endregion

		public override Type GetEntityType()
		{
			return _type;
		}

	#region Persistence

		/// <summary>
		/// A null version or the default placeholder means the row has not been stored yet.
		/// </summary>
		public bool IsInsert()
		{
			return _rowVersion == null || _rowVersion == DefaultRowVersion;
		}

		/// <summary>
		/// Resets this item and every current child to the placeholder version, so the whole graph
		/// is treated as an insert.
		/// </summary>
		public void MarkAsNew()
		{
			_rowVersion = DefaultRowVersion;

			foreach(DataViewItemDefinitionFilterOutputVariable item in _dataViewItemDefinitionFilterOutputVariableList)
				item.MarkAsNew();
				
			foreach(GroupByOutputVariable item in _groupByOutputVariableList)
				item.MarkAsNew();
		}

		/// <summary>
		/// Clears the modified flag here and on every child and forgets pending child deletions;
		/// deletions not yet saved are lost after this call.
		/// </summary>
		public void Reset()
		{
			this.IsModified = false;
			
			_deletedDataViewItemDefinitionFilterOutputVariableList.Clear();
			foreach(DataViewItemDefinitionFilterOutputVariable item in _dataViewItemDefinitionFilterOutputVariableList)
				item.Reset();
				
			_deletedGroupByOutputVariableList.Clear();
			foreach(GroupByOutputVariable item in _groupByOutputVariableList)
				item.Reset();
		}

		public DataViewItemDefinition Clone()
		{
			// MemberwiseClone shares the original's EntitySets, deleted lists and _groupBys. Each
			// is replaced before any children are added, so clone callbacks do not touch the
			// original. _groupBys must be replaced first, or the cloned group-bys would be added
			// to the original's ordered collection.
			DataViewItemDefinition clone = (DataViewItemDefinition)this.MemberwiseClone();
			this.PreChildCloneProcessing(clone);
			// A new list holding the same removed child instances, so later changes to either list
			// do not affect the other.
			clone._deletedDataViewItemDefinitionFilterOutputVariableList = new List<DataViewItemDefinitionFilterOutputVariable>(_deletedDataViewItemDefinitionFilterOutputVariableList);
			clone.CreateNewDataViewItemDefinitionFilterOutputVariableList();
			
			foreach(DataViewItemDefinitionFilterOutputVariable item in this.DataViewItemDefinitionFilterOutputVariableList)
				clone.DataViewItemDefinitionFilterOutputVariableList.Add(item.Clone());
				
			clone._deletedGroupByOutputVariableList = new List<GroupByOutputVariable>(_deletedGroupByOutputVariableList);
			clone.CreateNewGroupByOutputVariableList();
			
			foreach(GroupByOutputVariable item in this.GroupByOutputVariableList)
				clone.GroupByOutputVariableList.Add(item.Clone());

			return clone;
		}

	#endregion

	#region Trivial Properties

		/// <summary>
		/// Identity primary key generated by the database. Until the item is saved, the value comes
		/// from Create or from whoever sets it.
		/// </summary>
		[Column(Name=@"DataViewItemDefinitionId", Storage=@"_dataViewItemDefinitionId", DbType=@"int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int DataViewItemDefinitionId
		{
			get
			{
				return this._dataViewItemDefinitionId;
			}
			set
			{
				if((this._dataViewItemDefinitionId != value))
				{
					this.OnPropertyChanging("DataViewItemDefinitionId");
					this._dataViewItemDefinitionId = value;
					// Runs between the Changing and Changed notifications, so every child already
					// carries the new key when listeners see the change.
					UpdateChildrensPrimaryKey();
					this.OnPropertyChanged("DataViewItemDefinitionId");
				}
			}
		}
		
		[Column(Name=@"DataViewDefinitionId", Storage=@"_dataViewDefinitionId", DbType=@"int NOT NULL", CanBeNull=false)]
		public int DataViewDefinitionId
		{
			get
			{
				return this._dataViewDefinitionId;
			}
			set
			{
				if((this._dataViewDefinitionId != value))
				{
					this.OnPropertyChanging("DataViewDefinitionId");
					this._dataViewDefinitionId = value;
					this.OnPropertyChanged("DataViewDefinitionId");
				}
			}
		}
		
		[Column(Name=@"DataSetId", Storage=@"_dataSetId", DbType=@"int NOT NULL", CanBeNull=false)]
		public int DataSetId
		{
			get
			{
				return this._dataSetId;
			}
			set
			{
				if((this._dataSetId != value))
				{
					this.OnPropertyChanging("DataSetId");
					this._dataSetId = value;
					this.OnPropertyChanged("DataSetId");
					// Copies the new DataSetId to every child after the change notification.
					this.OnDataSetIdChanged();
				}
			}
		}
		
		[Column(Name=@"DataSetOutputVariableId", Storage=@"_dataSetOutputVariableId", DbType=@"int NOT NULL", CanBeNull=false)]
		public int DataSetOutputVariableId
		{
			get
			{
				return this._dataSetOutputVariableId;
			}
			set
			{
				if((this._dataSetOutputVariableId != value))
				{
					this.OnPropertyChanging("DataSetOutputVariableId");
					this._dataSetOutputVariableId = value;
					this.OnPropertyChanged("DataSetOutputVariableId");
				}
			}
		}
		
		[Column(Name=@"RecodedVariableValueId", Storage=@"_recodedVariableValueId", DbType=@"int")]
		public int? RecodedVariableValueId
		{
			get
			{
				return this._recodedVariableValueId;
			}
			set
			{
				if((this._recodedVariableValueId != value))
				{
					this.OnPropertyChanging("RecodedVariableValueId");
					this._recodedVariableValueId = value;
					this.OnPropertyChanged("RecodedVariableValueId");
				}
			}
		}
		
		[Column(Name=@"VariablePickListElementId", Storage=@"_variablePickListElementId", DbType=@"int")]
		public int? VariablePickListElementId
		{
			get
			{
				return this._variablePickListElementId;
			}
			set
			{
				if((this._variablePickListElementId != value))
				{
					this.OnPropertyChanging("VariablePickListElementId");
					this._variablePickListElementId = value;
					this.OnPropertyChanged("VariablePickListElementId");
				}
			}
		}
		
		[Column(Name=@"AggregationMethodTypeId", Storage=@"_aggregationMethodTypeId", DbType=@"int NOT NULL", CanBeNull=false)]
		public int AggregationMethodTypeId
		{
			get
			{
				return this._aggregationMethodTypeId;
			}
			set
			{
				if((this._aggregationMethodTypeId != value))
				{
					this.OnPropertyChanging("AggregationMethodTypeId");
					this._aggregationMethodTypeId = value;
					this.OnPropertyChanged("AggregationMethodTypeId");
				}
			}
		}
		
		[Column(Name=@"DisplayName", Storage=@"_displayName", DbType=@"varchar(120) NOT NULL", CanBeNull=false)]
		public string DisplayName
		{
			get
			{
				return this._displayName;
			}
			set
			{
				// Normalized by StringUtils.TrimAndNullOutEmptyString before the comparison, so
				// assigning a value that is equal after normalization raises no events. The same
				// applies to the other text setters.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				
				if((this._displayName != value))
				{
					this.OnPropertyChanging("DisplayName");
					this._displayName = value;
					this.OnPropertyChanged("DisplayName");
				}
			}
		}
		
		[Column(Name=@"DisplayOrder", Storage=@"_displayOrder", DbType=@"int NOT NULL", CanBeNull=false)]
		public int DisplayOrder
		{
			get
			{
				return this._displayOrder;
			}
			set
			{
				if((this._displayOrder != value))
				{
					this.OnPropertyChanging("DisplayOrder");
					this._displayOrder = value;
					this.OnPropertyChanged("DisplayOrder");
				}
			}
		}
		
		[Column(Name=@"DecimalPoints", Storage=@"_decimalPoints", DbType=@"int NOT NULL", CanBeNull=false)]
		public int DecimalPoints
		{
			get
			{
				return this._decimalPoints;
			}
			set
			{
				if((this._decimalPoints != value))
				{
					this.OnPropertyChanging("DecimalPoints");
					this._decimalPoints = value;
					this.OnPropertyChanged("DecimalPoints");
				}
			}
		}
		
		[Column(Name=@"DecimalPoints2", Storage=@"_decimalPoints2", DbType=@"int")]
		public int? DecimalPoints2
		{
			get
			{
				return this._decimalPoints2;
			}
			set
			{
				if((this._decimalPoints2 != value))
				{
					this.OnPropertyChanging("DecimalPoints2");
					this._decimalPoints2 = value;
					this.OnPropertyChanged("DecimalPoints2");
				}
			}
		}
		
		[Column(Name=@"Description", Storage=@"_description", DbType=@"varchar(500)")]
		public string Description
		{
			get
			{
				return this._description;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				
				if((this._description != value))
				{
					this.OnPropertyChanging("Description");
					this._description = value;
					this.OnPropertyChanged("Description");
				}
			}
		}
		
		[Column(Name=@"Filter", Storage=@"_filter", DbType=@"varchar(2000)")]
		public string Filter
		{
			get
			{
				return this._filter;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				
				if((this._filter != value))
				{
					this.OnPropertyChanging("Filter");
					this._filter = value;
					this.OnPropertyChanged("Filter");
				}
			}
		}
		
		[Column(Name=@"Header", Storage=@"_header", DbType=@"varchar(80)")]
		public string Header
		{
			get
			{
				return this._header;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				
				if((this._header != value))
				{
					this.OnPropertyChanging("Header");
					this._header = value;
					this.OnPropertyChanged("Header");
				}
			}
		}
		
		[Column(Name=@"Template", Storage=@"_template", DbType=@"varchar(80)")]
		public string Template
		{
			get
			{
				return this._template;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				
				if((this._template != value))
				{
					this.OnPropertyChanging("Template");
					this._template = value;
					this.OnPropertyChanged("Template");
					// Clears the cached header so EffectiveHeader rebuilds it from the new
					// template.
					this.OnTemplateChanged();
				}
			}
		}

		[Column(Name=@"GlobalId", Storage=@"_globalId", DbType=@"uniqueidentifier NOT NULL", CanBeNull=false)]
		public Guid GlobalId
		{
			get
			{
				return this._globalId;
			}
			set
			{
				if((this._globalId != value))
				{
					this.OnPropertyChanging("GlobalId");
					this._globalId = value;
					this.OnPropertyChanged("GlobalId");
				}
			}
		}
		
		/// <summary>
		/// A database-generated timestamp used for optimistic concurrency; IsInsert compares it
		/// with DefaultRowVersion.
		/// </summary>
		[Column(Name=@"RowVersion", Storage=@"_rowVersion", DbType=@"timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		public Binary RowVersion
		{
			get
			{
				return this._rowVersion;
			}
			set
			{
				if((this._rowVersion != value))
				{
					this.OnPropertyChanging("RowVersion");
					this._rowVersion = value;
					this.OnPropertyChanged("RowVersion");
				}
			}
		}
		
		/// <summary>
		/// Keeps the foreign key of every existing child equal to this item's key after the key
		/// changes.
		/// </summary>
		private void UpdateChildrensPrimaryKey()
		{
			foreach(DataViewItemDefinitionFilterOutputVariable itm in this.DataViewItemDefinitionFilterOutputVariableList)
				itm.DataViewItemDefinitionId = this.DataViewItemDefinitionId;
				
			foreach(GroupByOutputVariable itm in this.GroupByOutputVariableList)
				itm.DataViewItemDefinitionId = this.DataViewItemDefinitionId;
					
		}

	#endregion

	#region DataViewItemDefinitionFilterOutputVariableList Child Collection

		/// <summary>
		/// Used by Clone to give the clone its own set, with callbacks bound to the clone.
		/// </summary>
		private void CreateNewDataViewItemDefinitionFilterOutputVariableList()
		{
			_dataViewItemDefinitionFilterOutputVariableList = new EntitySet<DataViewItemDefinitionFilterOutputVariable>(
				new Action<DataViewItemDefinitionFilterOutputVariable>(this.DataViewItemDefinitionFilterOutputVariableList_OnAdd),
				new Action<DataViewItemDefinitionFilterOutputVariable>(this.DataViewItemDefinitionFilterOutputVariableList_OnRemove));
		}
		
		[Association(Name="FK_DataViewItemDefinitionFilterOutputVariable_DataViewItemDefinition", Storage="_dataViewItemDefinitionFilterOutputVariableList", ThisKey="DataViewItemDefinitionId", OtherKey="DataViewItemDefinitionId")]
		public EntitySet<DataViewItemDefinitionFilterOutputVariable> DataViewItemDefinitionFilterOutputVariableList
		{
			get
			{
				return _dataViewItemDefinitionFilterOutputVariableList;
			}
			set
			{
				// Assign replaces the contents of the existing EntitySet rather than the instance,
				// so the callbacks stay attached.
				_dataViewItemDefinitionFilterOutputVariableList.Assign(value);
			}
		}
		
		internal List<DataViewItemDefinitionFilterOutputVariable> DeletedDataViewItemDefinitionFilterOutputVariableList
		{
			get { return _deletedDataViewItemDefinitionFilterOutputVariableList; }
		}

		[DebuggerStepThrough()]
		private void DataViewItemDefinitionFilterOutputVariableList_OnAdd(DataViewItemDefinitionFilterOutputVariable entity)
		{
			// The Added handler below sets the id again and also copies DataSetId.
			entity.DataViewItemDefinitionId = _dataViewItemDefinitionId;
			this.OnDataViewItemDefinitionFilterOutputVariableAdded(entity);
		}
		
		[DebuggerStepThrough()]
		private void DataViewItemDefinitionFilterOutputVariableList_OnRemove(DataViewItemDefinitionFilterOutputVariable entity)
		{
			// Removed children that were never saved are simply dropped; only stored ones need a
			// delete.
			if(!entity.IsInsert())
				_deletedDataViewItemDefinitionFilterOutputVariableList.Add(entity);
		}

	#endregion

	#region GroupByOutputVariableList Child Collection

		private void CreateNewGroupByOutputVariableList()
		{
			_groupByOutputVariableList = new EntitySet<GroupByOutputVariable>(
				new Action<GroupByOutputVariable>(this.GroupByOutputVariableList_OnAdd),
				new Action<GroupByOutputVariable>(this.GroupByOutputVariableList_OnRemove));
		}
		
		[Association(Name="FK_GroupByOutputVariable_DataViewItemDefinition", Storage="_groupByOutputVariableList", ThisKey="DataViewItemDefinitionId", OtherKey="DataViewItemDefinitionId")]
		public EntitySet<GroupByOutputVariable> GroupByOutputVariableList
		{
			get
			{
				return _groupByOutputVariableList;
			}
			set
			{
				_groupByOutputVariableList.Assign(value);
			}
		}
		
		internal List<GroupByOutputVariable> DeletedGroupByOutputVariableList
		{
			get { return _deletedGroupByOutputVariableList; }
		}

		[DebuggerStepThrough()]
		private void GroupByOutputVariableList_OnAdd(GroupByOutputVariable entity)
		{
			entity.DataViewItemDefinitionId = _dataViewItemDefinitionId;
			this.OnGroupByOutputVariableAdded(entity);
		}
		
		[DebuggerStepThrough()]
		private void GroupByOutputVariableList_OnRemove(GroupByOutputVariable entity)
		{
			// Same deletion rule as the filter list.
			if(!entity.IsInsert())
				_deletedGroupByOutputVariableList.Add(entity);
			// Runs for both new and stored children, so GroupBys always loses the entity.
			this.OnGroupByOutputVariableRemoved(entity);
		}

	#endregion
	
	#region OnPropertyChanged Event Handlers
	 	/// <summary>
	 	/// Keeps each child's DataSetId equal to the parent's.
	 	/// </summary>
	 	private void OnDataSetIdChanged()
	 	{
			foreach (DataViewItemDefinitionFilterOutputVariable itm in this.DataViewItemDefinitionFilterOutputVariableList)
				itm.DataSetId = this.DataSetId;
					
			foreach (GroupByOutputVariable itm in this.GroupByOutputVariableList)
				itm.DataSetId = this.DataSetId;
					
	 	}

		private void OnTemplateChanged()
		{
			// A null cache makes the next EffectiveHeader read rebuild it from the new Template.
			_templateAsHeader = null;
		}
	 #endregion

	#region Change Events

		private void OnDataViewItemDefinitionFilterOutputVariableAdded(DataViewItemDefinitionFilterOutputVariable entity)
		{
			entity.DataViewItemDefinitionId = this.DataViewItemDefinitionId;entity.DataSetId = this.DataSetId;}
		
		private void OnGroupByOutputVariableAdded(GroupByOutputVariable entity)
		{
			entity.DataViewItemDefinitionId = this.DataViewItemDefinitionId;
			// Adding to _groupBys here is what makes GroupBys and GetGroupBy reflect group-bys
			// loaded or added through the EntitySet.
			entity.DataSetId = this.DataSetId;_groupBys.Add(entity);}
			
		private void OnGroupByOutputVariableRemoved(GroupByOutputVariable entity)
		{
			_groupBys.Remove(entity);}
			
		private void PreChildCloneProcessing(DataViewItemDefinition clonedObject)
		{
			// Called by Clone before any children are copied, so the clone's ordered collection
			// starts empty and fills only with cloned group-bys.
			clonedObject._groupBys = new OrderedGroupByOutputVariableCollection();}
 #endregion

		/// <summary>
		/// A singleton of per-property descriptors, one for each mapped column. The second argument
		/// is true for exactly the columns mapped NOT NULL, and the third repeats the varchar
		/// length of the text columns.
		/// </summary>
		public class ClassMetadata
		{
			private static readonly ClassMetadata _instance = new ClassMetadata();

			public static ClassMetadata Instance
			{
				get { return _instance; }
			}

			public PropertyMetadata DataViewItemDefinitionId = new PropertyMetadata("DataViewItemDefinitionId", true, null, typeof(Int32), false);
			public PropertyMetadata DataViewDefinitionId = new PropertyMetadata("DataViewDefinitionId", true, null, typeof(Int32), false);
			public PropertyMetadata DataSetId = new PropertyMetadata("DataSetId", true, null, typeof(Int32), false);
			public PropertyMetadata DataSetOutputVariableId = new PropertyMetadata("DataSetOutputVariableId", true, null, typeof(Int32), false);
			public PropertyMetadata RecodedVariableValueId = new PropertyMetadata("RecodedVariableValueId", false, null, typeof(Int32), false);
			public PropertyMetadata VariablePickListElementId = new PropertyMetadata("VariablePickListElementId", false, null, typeof(Int32), false);
			public PropertyMetadata AggregationMethodTypeId = new PropertyMetadata("AggregationMethodTypeId", true, null, typeof(Int32), false);
			public PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", true, 120, typeof(String), false);
			public PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder", true, null, typeof(Int32), false);
			public PropertyMetadata DecimalPoints = new PropertyMetadata("DecimalPoints", true, null, typeof(Int32), false);
			public PropertyMetadata DecimalPoints2 = new PropertyMetadata("DecimalPoints2", false, null, typeof(Int32), false);
			public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(String), false);
			public PropertyMetadata Filter = new PropertyMetadata("Filter", false, 2000, typeof(String), false);
			public PropertyMetadata Header = new PropertyMetadata("Header", false, 80, typeof(String), false);
			public PropertyMetadata Template = new PropertyMetadata("Template", false, 80, typeof(String), false);
			public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid), false);
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary), false);
						
			/// <summary>
			/// A private constructor, so Instance is the only instance.
			/// </summary>
			private ClassMetadata()
			{}
		}
		
	}
}
