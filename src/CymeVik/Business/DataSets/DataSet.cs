namespace CymeVik.Business.DataSets
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.ComponentModel;
	using CymeVik.Business.Core;
	using System.Linq;
	using CymeVik.Business.IntervalsNS;
	using CymeVik.Data.Xsd;
	using CymeVik.Common.Core.Utils;
	using CymeVik.Common.Core.Entities;
	
	/// <summary>
	/// A LINQ Entity Class
	/// </summary>
	[Table(Name="dbo.DataSet")]
	public class DataSet : PersistenceBase
	{
		private int _dataSetId;
		private int _projectId;
		private int? _filterId;
		private int? _outputIntervalGroupId;
		private int? _workspaceId;
		private string _dataSetName;
		private string _description;
		private bool _collapseIntervals;
		private bool _includeOnlyEnrolledSubjects;
		private bool _includeSubjectsWithNoEncounters;
		private bool _isForAllFixedIntervals;
		private bool _onlyIncludeEncountersThatOccurred;
		private bool _showCategoricalVariableValue;
		private bool _useCodeForColumnName;
		private bool _validatedDataOnly;
		private System.Guid _globalId = Guid.NewGuid();
		private System.Data.Linq.Binary _rowVersion = CymeVik.Business.Core.PersistenceBase.DefaultRowVersion;
		
		private EntitySet<DataSetInterval> _dataSetIntervalList;
		private List<DataSetInterval> _deletedDataSetIntervalList = new List<DataSetInterval>();
		
		private EntitySet<DataSetOutputVariable> _dataSetOutputVariableList;
		private List<DataSetOutputVariable> _deletedDataSetOutputVariableList = new List<DataSetOutputVariable>();
		


		#region Entity Members
        private static readonly Type _type = typeof(DataSet);
        public Business.DataSets.DataSet.ClassMetadata Metadata
		{
		    get
		    {
		        return ClassMetadata.Instance;
		    }
		}
		
		public class ClassMetadata
		{
		    public static DataSet.ClassMetadata Instance
		    {
		        get { return _instance;  }
		    }
		
		    private static readonly DataSet.ClassMetadata _instance = new DataSet.ClassMetadata();
		
		    private ClassMetadata()
		    {
		    }
		
		    public PropertyMetadata DataSetId = new PropertyMetadata("DataSetId", true, null, typeof(int), false);
		    public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int), false);
		    public PropertyMetadata FilterId = new PropertyMetadata("FilterId", false, null, typeof(int), false);
		    public PropertyMetadata OutputIntervalGroupId = new PropertyMetadata("OutputIntervalGroupId", false, null, typeof(int), false);
		    public PropertyMetadata WorkspaceId = new PropertyMetadata("WorkspaceId", false, null, typeof(int), false);
		    public PropertyMetadata DataSetName = new PropertyMetadata("DataSetName", true, 80, typeof(string), false);
		    public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string), false);
		    public PropertyMetadata CollapseIntervals = new PropertyMetadata("CollapseIntervals", true, null, typeof(bool), false);
		    public PropertyMetadata IncludeOnlyEnrolledSubjects = new PropertyMetadata("IncludeOnlyEnrolledSubjects", true, null, typeof(bool), false);
		    public PropertyMetadata IncludeSubjectsWithNoEncounters = new PropertyMetadata("IncludeSubjectsWithNoEncounters", true, null, typeof(bool), false);
		    public PropertyMetadata IsForAllFixedIntervals = new PropertyMetadata("IsForAllFixedIntervals", true, null, typeof(bool), false);
		    public PropertyMetadata OnlyIncludeEncountersThatOccurred = new PropertyMetadata("OnlyIncludeEncountersThatOccurred", true, null, typeof(bool), false);
		    public PropertyMetadata ShowCategoricalVariableValue = new PropertyMetadata("ShowCategoricalVariableValue", true, null, typeof(bool), false);
		    public PropertyMetadata UseCodeForColumnName = new PropertyMetadata("UseCodeForColumnName", true, null, typeof(bool), false);
		    public PropertyMetadata ValidatedDataOnly = new PropertyMetadata("ValidatedDataOnly", true, null, typeof(bool), false);
		    public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(System.Guid), false);
		    public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(System.Data.Linq.Binary), false);
		}
		
		/// <summary>
		/// Default constructor
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		public DataSet()
		{
			_dataSetIntervalList = new EntitySet<DataSetInterval>(DataSetIntervalList_OnAdd, DataSetIntervalList_OnRemove);
			_dataSetOutputVariableList = new EntitySet<DataSetOutputVariable>(DataSetOutputVariableList_OnAdd, DataSetOutputVariableList_OnRemove);
		}
		
		public override Type GetEntityType()
		{
		    return _type;
		}
		
		/// <summary>
		/// Determine if this object is new
		/// </summary>
		/// <returns>True if this object is new, otherwise false</returns>
		public bool IsInsert()
		{
			// A null or default row version means the row has never been stored, because the
			// database assigns the version on save.
			return this.RowVersion == null || this.RowVersion == PersistenceBase.DefaultRowVersion;
		}

		/// <summary>
		/// Mark this entity as if it was new. Useful to create a new entity from another one.
		/// </summary>
		public void MarkAsNew()
		{
			// Children are marked too, so a data set rebuilt from another is saved together with
			// all its rows as inserts.
			this._rowVersion = PersistenceBase.DefaultRowVersion;
			foreach (DataSetInterval id in this._dataSetIntervalList)
			{
				id.MarkAsNew();
			}
			foreach (DataSetOutputVariable id in this._dataSetOutputVariableList)
			{
				id.MarkAsNew();
			}
		}
		
		/// <summary>
		/// Reset this entity state, this can be useful in some scenarios like a person object which does a deep save.
		/// </summary>
		public void Reset()
		{
		    // Reset forgets pending deletions; call it only after they have been saved, or they
		    // are never removed from the database.
		    IsModified = false;
			_deletedDataSetIntervalList.Clear();
			foreach (DataSetInterval id in this._dataSetIntervalList)
			{
				id.Reset();
			}
			_deletedDataSetOutputVariableList.Clear();
			foreach (DataSetOutputVariable id in this._dataSetOutputVariableList)
			{
				id.Reset();
			}
		}
		
		#endregion
		
		#region Public Entity Methods
		public DataSet Clone()
		{
			// MemberwiseClone shares the collections and caches with the source, so each of them
			// is replaced below before the copy is changed.
			DataSet clonedObject = (DataSet)this.MemberwiseClone();
			// The interval table is loaded again on demand and marked from the copy's own intervals.
			clonedObject._allIntervalsInProject = null;
			// The deleted lists are copied so that each copy can later record its own removals.
			clonedObject._deletedDataSetIntervalList = new List<DataSetInterval>(this._deletedDataSetIntervalList);
			clonedObject.CreateNewDataSetIntervalList();
			foreach (DataSetInterval id in this.DataSetIntervalList)
			{
				clonedObject.DataSetIntervalList.Add(id.Clone());
			}
			clonedObject._deletedDataSetOutputVariableList = new List<DataSetOutputVariable>(this._deletedDataSetOutputVariableList);
			clonedObject.CreateNewDataSetOutputVariableList();
			foreach (DataSetOutputVariable id in this.DataSetOutputVariableList)
			{
				clonedObject.DataSetOutputVariableList.Add(id.Clone());
			}
			this.PostCloneProcessing(clonedObject);
			return clonedObject;
		}

		#endregion
		
		[Column(Name="DataSetId", Storage="_dataSetId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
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
        			_dataSetId = value;
					// Child rows carry the parent key, so a key assigned by the database on insert
					// has to be pushed down to every interval and output variable.
					this.UpdateChildrensPrimaryKey();
					this.OnPropertyChanged("DataSetId");
				}
			}
		}

		[Column(Name="ProjectId", Storage="_projectId", DbType="int NOT NULL", CanBeNull=false)]
		public int ProjectId
		{
			get
			{
				return this._projectId;
			}
			set
			{
				if ((this._projectId != value))
				{
					this.OnPropertyChanging("ProjectId");					
        			_projectId = value;
					this.OnPropertyChanged("ProjectId");
				}
			}
		}

		[Column(Name="FilterId", Storage="_filterId", DbType="int")]
		public int? FilterId
		{
			get
			{
				return this._filterId;
			}
			set
			{
				if ((this._filterId != value))
				{
					this.OnPropertyChanging("FilterId");					
        			_filterId = value;
					this.OnPropertyChanged("FilterId");
				}
			}
		}

		[Column(Name="OutputIntervalGroupId", Storage="_outputIntervalGroupId", DbType="int")]
		public int? OutputIntervalGroupId
		{
			get
			{
				return this._outputIntervalGroupId;
			}
			set
			{
				if ((this._outputIntervalGroupId != value))
				{
					// The currently included intervals are cleared against the old group's table
					// before the id changes, because interval ids only make sense within the table
					// of their own group.
					this.OnOutputIntervalGroupIdChanging();					
					this.OnPropertyChanging("OutputIntervalGroupId");					
        			_outputIntervalGroupId = value;
					this.OnPropertyChanged("OutputIntervalGroupId");
					// After the change the interval table is reloaded for the new group, and the
					// include flags are marked again from the remaining interval list.
					this.OnOutputIntervalGroupIdChanged();
				}
			}
		}

		[Column(Name="WorkspaceId", Storage="_workspaceId", DbType="int")]
		public int? WorkspaceId
		{
			get
			{
				return this._workspaceId;
			}
			set
			{
				if ((this._workspaceId != value))
				{
					this.OnPropertyChanging("WorkspaceId");					
        			_workspaceId = value;
					this.OnPropertyChanged("WorkspaceId");
				}
			}
		}

		[Column(Name="DataSetName", Storage="_dataSetName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string DataSetName
		{
			get
			{
				return this._dataSetName;
			}
			set
			{
				value = value.TrimAndNullOutEmptyString();
				if ((this._dataSetName != value))
				{
					this.OnPropertyChanging("DataSetName");					
        			_dataSetName = value;
					this.OnPropertyChanged("DataSetName");
				}
			}
		}

		[Column(Name="Description", Storage="_description", DbType="varchar(500)")]
		public string Description
		{
			get
			{
				return this._description;
			}
			set
			{
				value = value.TrimAndNullOutEmptyString();
				if ((this._description != value))
				{
					this.OnPropertyChanging("Description");					
        			_description = value;
					this.OnPropertyChanged("Description");
				}
			}
		}

		[Column(Name="CollapseIntervals", Storage="_collapseIntervals", DbType="bit NOT NULL", CanBeNull=false)]
		public bool CollapseIntervals
		{
			get
			{
				return this._collapseIntervals;
			}
			set
			{
				if ((this._collapseIntervals != value))
				{
					this.OnPropertyChanging("CollapseIntervals");					
        			_collapseIntervals = value;
					this.OnPropertyChanged("CollapseIntervals");
				}
			}
		}

		[Column(Name="IncludeOnlyEnrolledSubjects", Storage="_includeOnlyEnrolledSubjects", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IncludeOnlyEnrolledSubjects
		{
			get
			{
				return this._includeOnlyEnrolledSubjects;
			}
			set
			{
				if ((this._includeOnlyEnrolledSubjects != value))
				{
					this.OnPropertyChanging("IncludeOnlyEnrolledSubjects");					
        			_includeOnlyEnrolledSubjects = value;
					this.OnPropertyChanged("IncludeOnlyEnrolledSubjects");
				}
			}
		}

		[Column(Name="IncludeSubjectsWithNoEncounters", Storage="_includeSubjectsWithNoEncounters", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IncludeSubjectsWithNoEncounters
		{
			get
			{
				return this._includeSubjectsWithNoEncounters;
			}
			set
			{
				if ((this._includeSubjectsWithNoEncounters != value))
				{
					this.OnPropertyChanging("IncludeSubjectsWithNoEncounters");					
        			_includeSubjectsWithNoEncounters = value;
					this.OnPropertyChanged("IncludeSubjectsWithNoEncounters");
				}
			}
		}

		[Column(Name="IsForAllFixedIntervals", Storage="_isForAllFixedIntervals", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsForAllFixedIntervals
		{
			get
			{
				return this._isForAllFixedIntervals;
			}
			set
			{
				if ((this._isForAllFixedIntervals != value))
				{
					this.OnPropertyChanging("IsForAllFixedIntervals");					
        			_isForAllFixedIntervals = value;
					this.OnPropertyChanged("IsForAllFixedIntervals");
				}
			}
		}

		[Column(Name="OnlyIncludeEncountersThatOccurred", Storage="_onlyIncludeEncountersThatOccurred", DbType="bit NOT NULL", CanBeNull=false)]
		public bool OnlyIncludeEncountersThatOccurred
		{
			get
			{
				return this._onlyIncludeEncountersThatOccurred;
			}
			set
			{
				if ((this._onlyIncludeEncountersThatOccurred != value))
				{
					this.OnPropertyChanging("OnlyIncludeEncountersThatOccurred");					
        			_onlyIncludeEncountersThatOccurred = value;
					this.OnPropertyChanged("OnlyIncludeEncountersThatOccurred");
				}
			}
		}

		[Column(Name="ShowCategoricalVariableValue", Storage="_showCategoricalVariableValue", DbType="bit NOT NULL", CanBeNull=false)]
		public bool ShowCategoricalVariableValue
		{
			get
			{
				return this._showCategoricalVariableValue;
			}
			set
			{
				if ((this._showCategoricalVariableValue != value))
				{
					this.OnPropertyChanging("ShowCategoricalVariableValue");					
        			_showCategoricalVariableValue = value;
					this.OnPropertyChanged("ShowCategoricalVariableValue");
				}
			}
		}

		[Column(Name="UseCodeForColumnName", Storage="_useCodeForColumnName", DbType="bit NOT NULL", CanBeNull=false)]
		public bool UseCodeForColumnName
		{
			get
			{
				return this._useCodeForColumnName;
			}
			set
			{
				if ((this._useCodeForColumnName != value))
				{
					this.OnPropertyChanging("UseCodeForColumnName");					
        			_useCodeForColumnName = value;
					this.OnPropertyChanged("UseCodeForColumnName");
				}
			}
		}

		[Column(Name="ValidatedDataOnly", Storage="_validatedDataOnly", DbType="bit NOT NULL", CanBeNull=false)]
		public bool ValidatedDataOnly
		{
			get
			{
				return this._validatedDataOnly;
			}
			set
			{
				if ((this._validatedDataOnly != value))
				{
					this.OnPropertyChanging("ValidatedDataOnly");					
        			_validatedDataOnly = value;
					this.OnPropertyChanged("ValidatedDataOnly");
				}
			}
		}

		[Column(Name="GlobalId", Storage="_globalId", DbType="uniqueidentifier NOT NULL", CanBeNull=false)]
		public System.Guid GlobalId
		{
			get
			{
				return this._globalId;
			}
			set
			{
				if ((this._globalId != value))
				{
					this.OnPropertyChanging("GlobalId");					
        			_globalId = value;
					this.OnPropertyChanged("GlobalId");
				}
			}
		}

		[Column(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsVersion=true, IsDbGenerated=true, CanBeNull=false)]
		public System.Data.Linq.Binary RowVersion
		{
			get
			{
				return this._rowVersion;
			}
			set
			{
				if ((this._rowVersion != value))
				{
					this.OnPropertyChanging("RowVersion");					
        			_rowVersion = value;
					this.OnPropertyChanged("RowVersion");
				}
			}
		}

		private void UpdateChildrensPrimaryKey()
		{
			foreach (DataSetInterval id in this.DataSetIntervalList)
			{
				id.DataSetId = this.DataSetId;
			}
			foreach (DataSetOutputVariable id in this.DataSetOutputVariableList)
			{
				id.DataSetId = this.DataSetId;
			}
		}
		
		private void CreateNewDataSetIntervalList()
		{
			_dataSetIntervalList = new EntitySet<DataSetInterval>(DataSetIntervalList_OnAdd, DataSetIntervalList_OnRemove);
		}
		
		[System.Data.Linq.Mapping.Association(Name="FK_DataSetInterval_DataSet", Storage="_dataSetIntervalList", ThisKey="DataSetId", OtherKey="DataSetId")]
		public EntitySet<DataSetInterval> DataSetIntervalList
		{
			get { return _dataSetIntervalList; }
			set { _dataSetIntervalList.Assign(value); }
		}

		internal List<DataSetInterval> DeletedDataSetIntervalList
		{
			get { return _deletedDataSetIntervalList; }
		}

		[System.Diagnostics.DebuggerStepThrough()]
		private void DataSetIntervalList_OnAdd(DataSetInterval entity) 
		{ 
			// New children take the current parent id; for an unsaved data set this is still the
			// default, and UpdateChildrensPrimaryKey fixes it once the key is set.
			entity.DataSetId = this._dataSetId;  
		}

		[System.Diagnostics.DebuggerStepThrough()]
		private void DataSetIntervalList_OnRemove(DataSetInterval entity) 
		{
			// Only rows that already exist in the database are kept for deletion; an unsaved child
			// is simply dropped.
			if (! entity.IsInsert()) 
			{
				_deletedDataSetIntervalList.Add(entity);
			}
		}
		
		private void CreateNewDataSetOutputVariableList()
		{
			_dataSetOutputVariableList = new EntitySet<DataSetOutputVariable>(DataSetOutputVariableList_OnAdd, DataSetOutputVariableList_OnRemove);
		}
		
		[System.Data.Linq.Mapping.Association(Name="FK_DataSetOutputVariable_DataSet", Storage="_dataSetOutputVariableList", ThisKey="DataSetId", OtherKey="DataSetId")]
		public EntitySet<DataSetOutputVariable> DataSetOutputVariableList
		{
			get { return _dataSetOutputVariableList; }
			set { _dataSetOutputVariableList.Assign(value); }
		}

		internal List<DataSetOutputVariable> DeletedDataSetOutputVariableList
		{
			get { return _deletedDataSetOutputVariableList; }
		}

		[System.Diagnostics.DebuggerStepThrough()]
		private void DataSetOutputVariableList_OnAdd(DataSetOutputVariable entity) 
		{ 
			entity.DataSetId = this._dataSetId;  
		}

		[System.Diagnostics.DebuggerStepThrough()]
		private void DataSetOutputVariableList_OnRemove(DataSetOutputVariable entity) 
		{
			if (! entity.IsInsert()) 
			{
				_deletedDataSetOutputVariableList.Add(entity);
			}
		}

		#region Cache Variables

		private IntervalDataSet.IntervalDataTable _allIntervalsInProject;
		private IDictionary<int, DataSetOutputVariableNormal> _normalVariables = new Dictionary<int, DataSetOutputVariableNormal>();
		private IDictionary<int, DataSetOutputVariableCalculated> _calculatedVariables = new Dictionary<int, DataSetOutputVariableCalculated>();
		private IDictionary<int, DataSetOutputVariableRecoded> _recodedVariables = new Dictionary<int, DataSetOutputVariableRecoded>();

		#endregion

		#region LINQ Events

		private void OnLoaded()
		{
			// LINQ to SQL calls this after materializing the entity; the dictionaries are filled
			// from the loaded output variable list.
			ReloadOutputVariableDictionaries();
		}

		private void OnOutputIntervalGroupIdChanged()
		{
			GetAllIntervalsInProject(true);
		}

		private void OnOutputIntervalGroupIdChanging()
		{
			ClearIntervals();
		}

		#endregion

		#region Pre and Post processes

		/// <summary>
		/// The clone's dictionaries are rebuilt from the source's entries but pointed at the cloned
		/// output variables, so editing the clone never touches the source's objects.
		/// </summary>
		private void PostCloneProcessing(DataSet clonedObject)
		{
			clonedObject._normalVariables = new Dictionary<int, DataSetOutputVariableNormal>();
			clonedObject._calculatedVariables = new Dictionary<int, DataSetOutputVariableCalculated>();
			clonedObject._recodedVariables = new Dictionary<int, DataSetOutputVariableRecoded>();
			foreach (var outputVariableClone in clonedObject.DataSetOutputVariableList)
			{
				int outputVariableId = outputVariableClone.DataSetOutputVariableId;
				DataSetOutputVariableNormal normal;
				DataSetOutputVariableCalculated calculated;
				DataSetOutputVariableRecoded recoded;
				// Each output variable id lives in at most one of the three dictionaries, so the
				// first match decides its kind.
				if (_normalVariables.TryGetValue(outputVariableId, out normal))
				{
					DataSetOutputVariableNormal normalClone = normal.Clone();
					normalClone.OutputVariable = outputVariableClone;
					// Remove before Add avoids a duplicate key exception if the new dictionary
					// already holds the id.
					clonedObject._normalVariables.Remove(outputVariableId);
					clonedObject._normalVariables.Add(outputVariableId, normalClone);
				}
				else if (_calculatedVariables.TryGetValue(outputVariableId, out calculated))
				{
					DataSetOutputVariableCalculated calculatedClone = calculated.Clone();
					calculatedClone.OutputVariable = outputVariableClone;
					clonedObject._calculatedVariables.Remove(outputVariableId);
					clonedObject._calculatedVariables.Add(outputVariableId, calculatedClone);
				}
				else if (_recodedVariables.TryGetValue(outputVariableId, out recoded))
				{
					DataSetOutputVariableRecoded recodedClone = recoded.Clone();
					recodedClone.OutputVariable = outputVariableClone;
					clonedObject._recodedVariables.Remove(outputVariableId);
					clonedObject._recodedVariables.Add(outputVariableId, recodedClone);
				}
			}
		}

		#endregion

		#region Public Properties

		public bool UsesOutputIntervals
		{
			get { return this.OutputIntervalGroupId.HasValue; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Create a DataSet from scratch
		/// </summary>
		/// <param name="projectId"></param>
		/// <param name="workspaceId"></param>
		/// <param name="outputIntervalGroupId"></param>
		public DataSet(int projectId, int? workspaceId, int? outputIntervalGroupId) : this()
		{
			_projectId = projectId;
			_workspaceId = workspaceId;
			_outputIntervalGroupId = outputIntervalGroupId;

			// New data sets include subjects with no encounters by default; the other flags start
			// out false.
			this.IncludeSubjectsWithNoEncounters = true;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Remove all currently included intervals
		/// </summary>
		public void ClearIntervals()
		{
			// RemoveInterval ignores intervals that are not included, so walking the whole project
			// table is harmless.
			foreach (IntervalDataSet.IntervalRow row in GetAllIntervalsInProject(false).Rows)
			{
				RemoveInterval(row.IntervalId);
			}
		}

		/// <summary>
		/// Add or reintroduce an Interval
		/// </summary>
		/// <param name="intervalId">The id of the Interval to add or reintroduce</param>
		public void AddInterval(int intervalId)
		{
			// Choosing a single fixed relative interval turns off the all fixed intervals setting;
			// GetIntervalRow throws if the id is not in the current table.
			if (this.GetIntervalRow(intervalId).IntervalTypeId == (int)Common.Core.Enums.IntervalType.Fixed)
			{
				this.IsForAllFixedIntervals = false;
			}

			// First check if it's in the deleted list, if so, remove it from the list
			foreach (var item in _deletedDataSetIntervalList)
			{
				bool isOutputIntervals = item.OutputIntervalId.HasValue;
				// Deleted rows from the other mode, intervals versus output intervals, are
				// skipped, since only one of their two ids is set.
				if (this.UsesOutputIntervals == isOutputIntervals)
				{
					if ((isOutputIntervals ? item.OutputIntervalId.Value : item.IntervalId.Value) == intervalId)
					{
						// Returning right after changing the list avoids the exception a foreach
						// would raise if it kept enumerating the modified collection.
						this.DeletedDataSetIntervalList.Remove(item);
						this.DataSetIntervalList.Add(item);
						this.MarkOneIntervalAsIncluded(intervalId, true);
						return;
					}
				}
			}
			// then check if it is already in the current list
			foreach (var item in this.DataSetIntervalList)
			{
				// Reading .Value assumes each row has the id that matches the current mode set,
				// which AddInterval keeps true.
				if ((this.UsesOutputIntervals ? item.OutputIntervalId.Value : item.IntervalId.Value) == intervalId)
				{
					return;
				}
			}
			// If it has not been first included, then create it.
			DataSetInterval dataSetInterval = new DataSetInterval();
			if (this.UsesOutputIntervals)
			{
				dataSetInterval.OutputIntervalId = intervalId;
			}
			else
			{
				dataSetInterval.IntervalId = intervalId;
			}
			this.DataSetIntervalList.Add(dataSetInterval);
			this.MarkOneIntervalAsIncluded(intervalId, true);
		}

		/// <summary>
		/// Add or reintroduce a Medication as a *Numeric* variable Variable
		/// </summary>
		/// <param name="medication">The Medication to add or reintroduce</param>
		/// <param name="category">If the Medication will be an *Interval* or *Subject* level variable</param>
		public void AddMedication(Business.Variables.ISearcherEntity medication, Common.Core.Enums.VariableGroupCategory category)
		{
			// Medications can only be interval or subject level variables; any other category
			// throws.
			if (category != Common.Core.Enums.VariableGroupCategory.Interval &&
				category != Common.Core.Enums.VariableGroupCategory.Subject)
			{
				throw new Exception("Invalid category for a medication: " + category.ToString());
			}
			this.AddNormalVariable((medication.EntityId),
				Common.Core.Enums.DataSetExportableEntityType.Medication,
				Common.Core.Enums.VariableType.Numeric,
				category,
				medication.Code,
				medication.Name,
				null
			);
		}

		/// <summary>
		/// Add or reintroduce a Medication Group as a *Numeric* variable Variable
		/// </summary>
		/// <param name="medicationGroup">The Medication Group to add or reintroduce</param>
		/// <param name="category">If the Medication Group will be an *Interval* or *Subject* level variable</param>
		public void AddMedicationGroup(Business.Variables.ISearcherEntity medicationGroup, Common.Core.Enums.VariableGroupCategory category)
		{
			if (category != Common.Core.Enums.VariableGroupCategory.Interval &&
				category != Common.Core.Enums.VariableGroupCategory.Subject)
			{
				throw new Exception("Invalid category for a medication group: " + category.ToString());
			}
			this.AddNormalVariable((medicationGroup.EntityId),
				Common.Core.Enums.DataSetExportableEntityType.MedicationGroup,
				Common.Core.Enums.VariableType.Numeric,
				category,
				medicationGroup.Code,
				medicationGroup.Name,
				null
			);
		}

		/// <summary>
		/// Add or reintroduce a Variable
		/// </summary>
		/// <param name="variable">The variable to add or reintroduce</param>
		/// <param name="entityType">If the variable is a *Normal* one or a *System* one.</param>
		/// <param name="category">If the variable will be an *Interval* or *Subject* level variable</param>
		public void AddNormalVariable(Business.Variables.ISearcherEntity variable, Common.Core.Enums.DataSetExportableEntityType entityType, Common.Core.Enums.VariableGroupCategory category)
		{
			this.AddNormalVariable(variable.EntityId,
				entityType,
				variable.VariableType,
				category,
				variable.Code,
				variable.Name,
				variable.ParentEntityId
			);
		}

		/// <summary>
		/// Creates a copy of a given Variable
		/// </summary>
		/// <param name="dataSetOutputVariableId">The Id of the Variable to copy</param>
		public void CopyVariable(int dataSetOutputVariableId)
		{
			// Only calculated and recoded variables can be copied; for a normal variable or an
			// unknown id both copies return null and reading OutputVariable throws.
			var outputVariableClone = (this.CopyCalculatedVariable(dataSetOutputVariableId) ?? this.CopyRecodedVariable(dataSetOutputVariableId)).OutputVariable;

			// Adding 0.1 places the copy between its source and the next variable; for example a
			// source at 3 gives the copy 3.1, which sorts before 4 and then becomes 4 after
			// renumbering.
			outputVariableClone.DisplayOrderNew = outputVariableClone.DisplayOrderNew + 0.1;

			this.ResetAllVariablesDisplayOrder();
		}

		/// <summary>
		/// Creates a new Calculated Variable
		/// </summary>
		/// <returns>the newly created variable</returns>
		public DataSetOutputVariableCalculated CreateCalculatedVariable()
		{
			DataSetOutputVariableCalculated newVariable = new DataSetOutputVariableCalculated(this._projectId, this.GetNextDisplayOrder(), this.UsesOutputIntervals);
			this._dataSetOutputVariableList.Add(newVariable.OutputVariable);
			// The new variable's id at creation is used as its dictionary key, so it must be
			// unique among the current variables.
			this._calculatedVariables.Add(newVariable.OutputVariable.DataSetOutputVariableId, newVariable);

			return newVariable;
		}

		/// <summary>
		/// Creates a new Recoded Variable
		/// </summary>
		/// <param name="variableId">the Id of the Variable to attach (for the time being only one will be admitted)</param>
		/// <returns>the newly created variable</returns>
		public DataSetOutputVariableRecoded CreateRecodedVariable(int variableId)
		{
			DataSetOutputVariableRecoded newVariable = new DataSetOutputVariableRecoded(this.ProjectId, variableId, this.GetNextDisplayOrder(), this.UsesOutputIntervals);
			this._dataSetOutputVariableList.Add(newVariable.OutputVariable);
			this._recodedVariables.Add(newVariable.OutputVariable.DataSetOutputVariableId, newVariable);

			return newVariable;
		}

		/// <summary>
		/// Gets the table of intervals that are in the Project. These could be assiciated with an IntervalOutputGroup
		/// </summary>
		/// <param name="forceQuery">if the table must be got by reloading it</param>
		/// <returns>the table</returns>
		public IntervalDataSet.IntervalDataTable GetAllIntervalsInProject(bool forceQuery)
		{
			// The table is cached, and forceQuery reloads it, for example after the interval group
			// changes.
			if (_allIntervalsInProject != null && !forceQuery)
			{
				return _allIntervalsInProject;
			}

			this._allIntervalsInProject = IntervalManager.SelectIntervalsOrOutputIntervals(this._projectId, this._outputIntervalGroupId);
			// A freshly loaded table has no include flags yet, so they are set again from the
			// current interval rows.
			this.MarkAllIncludedIntervals();

			return this._allIntervalsInProject;
		}

		/// <summary>
		/// Gets a Variable
		/// </summary>
		/// <param name="outputVariableId">The Id of the Variable to get</param>
		/// <returns>The variable</returns>
		public DataSetOutputVariable GetDataSetOutputVariable(int outputVariableId)
		{
			DataSetOutputVariableNormal normal;
			if (this._normalVariables.TryGetValue(outputVariableId, out normal))
			{
				return normal.OutputVariable;
			}
			DataSetOutputVariableCalculated calculated;
			if (this._calculatedVariables.TryGetValue(outputVariableId, out calculated))
			{
				return calculated.OutputVariable;
			}
			DataSetOutputVariableRecoded recoded;
			if (this._recodedVariables.TryGetValue(outputVariableId, out recoded))
			{
				return recoded.OutputVariable;
			}
			return null;
		}

		/// <summary>
		/// Gets a variable of a given Type
		/// </summary>
		/// <param name="entityId">Its Id</param>
		/// <param name="entityType">Its Type</param>
		/// <param name="category">Its Category</param>
		/// <returns>The Variable</returns>
		public DataSetOutputVariableNormal GetNormalVariable(int entityId, Common.Core.Enums.DataSetExportableEntityType entityType, Common.Core.Enums.VariableGroupCategory category)
		{
			foreach (var item in _normalVariables.Values)
			{
				// Every normal variable is expected to have at least one input variable; the first
				// one identifies the source entity.
				var inputVariable = item.OutputVariable.DataSetInputVariableList[0];
				if (inputVariable.EntityId == entityId &&
					inputVariable.EntityType == entityType &&
					inputVariable.Category == category)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets a variable of only one Type (the variable ids are unique)
		/// </summary>
		/// <param name="variableId">Its Id</param>
		/// <returns>The Variable</returns>
		public DataSetOutputVariableNormal GetNormalVariable(int variableId)
		{
			foreach (var item in _normalVariables.Values)
			{
				var inputVariable = item.OutputVariable.DataSetInputVariableList[0];
				if (inputVariable.EntityId == variableId)
				{
					if (inputVariable.EntityType == Common.Core.Enums.DataSetExportableEntityType.Variable ||
						inputVariable.EntityType == Common.Core.Enums.DataSetExportableEntityType.SystemVariable)
					{
						return item;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Gets a Calculated Variable
		/// </summary>
		/// <param name="outputVariableId">Its id</param>
		/// <returns>the variable, null if it does not exist</returns>
		public DataSetOutputVariableCalculated GetCalculatedVariable(int outputVariableId)
		{
			DataSetOutputVariableCalculated result;
			this._calculatedVariables.TryGetValue(outputVariableId, out result);
			return result;
		}

		/// <summary>
		/// Gets a Recoded Variable
		/// </summary>
		/// <param name="outputVariableId">Its id</param>
		/// <returns>the variable, null if it does not exist</returns>
		public DataSetOutputVariableRecoded GetRecodedVariable(int outputVariableId)
		{
			DataSetOutputVariableRecoded result;
			this._recodedVariables.TryGetValue(outputVariableId, out result);
			return result;
		}

		/// <summary>
		/// Remove a normal variable
		/// </summary>
		/// <param name="entityId">The Variable Id</param>
		/// <param name="entityType">The Variable Type</param>
		/// <param name="category">The Variable Category</param>
		public void RemoveNormalVariable(int entityId, Common.Core.Enums.DataSetExportableEntityType entityType, Common.Core.Enums.VariableGroupCategory category)
		{
			DataSetOutputVariableNormal item = this.GetNormalVariable(entityId, entityType, category);
			if (item == null)
			{
				// Unlike RemoveInterval, a missing normal variable is an error here.
				throw new Exception("Could not find Variable with Id " + entityId + " of type " + entityType.ToString() + " and category " + category.ToString());
			}
			// A variable that already holds data is kept and the request is ignored without any
			// error.
			if (item.OutputVariable.HasData)
			{
				return;
			}
			else
			{
				this._normalVariables.Remove(item.OutputVariable.DataSetOutputVariableId);
				this._dataSetOutputVariableList.Remove(item.OutputVariable);
			}
		}

		/// <summary>
		/// Check if a data export name is already being used in this data set.
		/// </summary>
		/// <param name="dataExportName">The data export name to check</param>
		/// <param name="dataSetOutputVariableGroupIdToIgnore">The id of the output variable that we are currently modifying, 
		/// if we are creating a new output variable for this data set we can pass null and all output variable names 
		/// will be verified.</param>
		/// <returns>null if the data export name has not been used</returns>
		public string IsDataExportNameUsed(string dataExportName, int? dataSetOutputVariableGroupIdToIgnore)
		{
			// Export names are compared ignoring case; the result is the display name of the
			// clashing variable, or null when the name is free.
			foreach (var item in this._normalVariables.Values)
			{
				if (dataSetOutputVariableGroupIdToIgnore != null)
				{
					if (item.OutputVariable.DataSetOutputVariableId == dataSetOutputVariableGroupIdToIgnore)
					{
						continue;
					}
				}
				if (StringUtils.IsEqualIgnoreCase(item.DataExportName, dataExportName))
				{
					return item.DisplayName;
				}
			}
			foreach (var item in this._calculatedVariables.Values)
			{
				if (dataSetOutputVariableGroupIdToIgnore != null)
				{
					if (item.OutputVariable.DataSetOutputVariableId == dataSetOutputVariableGroupIdToIgnore)
					{
						continue;
					}
				}
				if (StringUtils.IsEqualIgnoreCase(item.OutputVariable.DataExportName, dataExportName))
				{
					return item.OutputVariable.DisplayName;
				}
			}
			foreach (var item in _recodedVariables.Values)
			{
				if (dataSetOutputVariableGroupIdToIgnore != null)
				{
					if (item.OutputVariable.DataSetOutputVariableId == dataSetOutputVariableGroupIdToIgnore)
					{
						continue;
					}
				}
				if (StringUtils.IsEqualIgnoreCase(item.OutputVariable.DataExportName, dataExportName))
				{
					return item.OutputVariable.DisplayName;
				}
			}
			return null;
		}

		/// <summary>
		/// Removes an Output Variable
		/// </summary>
		/// <param name="dataSetOutputVariableId">The id of the Output Variable to remove</param>
		public void RemoveDataSetOutputVariable(int dataSetOutputVariableId)
		{
			// Get the Output Variable from the idic
			DataSetOutputVariable outputVariable = this.GetDataSetOutputVariable(dataSetOutputVariableId);

			// Remove it from the EntiteSet
			this.DataSetOutputVariableList.Remove(outputVariable);

			// Remove it from the corresponding Dictionary
			if (this._normalVariables.ContainsKey(dataSetOutputVariableId))
			{
				this._normalVariables.Remove(dataSetOutputVariableId);
			}
			else if (this._calculatedVariables.ContainsKey(dataSetOutputVariableId))
			{
				this._calculatedVariables.Remove(dataSetOutputVariableId);
			}
			else if (this._recodedVariables.ContainsKey(dataSetOutputVariableId))
			{
				this._recodedVariables.Remove(dataSetOutputVariableId);
			}
		}

		/// <summary>
		/// Remove an Interval
		/// </summary>
		/// <param name="intervalId">id of the Interval to remove</param>
		public void RemoveInterval(int intervalId)
		{
			var item = this.GetDataSetInterval(intervalId);
			if (item == null)
			{
				return;
			}
			this.DataSetIntervalList.Remove(item);
			this.MarkOneIntervalAsIncluded(intervalId, false);
		}

		/// <summary>
		/// Reevaluate all the variables display order to avoid conflicts due to insertions and deletions
		/// </summary>
		public void ResetAllVariablesDisplayOrder()
		{
			// so we don't iterate on the EntitySet we clone it in a list
			List<DataSetOutputVariable> outputVariableList = new List<DataSetOutputVariable>(this._dataSetOutputVariableList);
			// Sorting uses the output variable's own ordering, so a copy whose DisplayOrderNew was
			// bumped by 0.1 lands right after its source before all orders are renumbered 1, 2, 3
			// and so on.
			outputVariableList.Sort();
			// The EntitySet is rebuilt rather than reordered in place, so re-adding the sorted
			// items sets the enumeration order and does not pass through the remove handler, so no
			// item lands in the deleted list.
			this.CreateNewDataSetOutputVariableList();
			for (int i = 0; i < outputVariableList.Count; i++)
			{
				var outputVariableClone = outputVariableList[i];
				outputVariableClone.DisplayOrder = i + 1;
				outputVariableClone.DisplayOrderNew = i + 1;
				this._dataSetOutputVariableList.Add(outputVariableClone);
			}
		}

		/// <summary>
		/// Assign the IncludeMissingValue preperty to a given Variable
		/// </summary>
		/// <param name="outputVariableId">The Variable id</param>
		/// <param name="value">The value to assign</param>
		public void SetIncludeMissingValuesOnVariable(int outputVariableId, bool value)
		{
			this.GetDataSetOutputVariable(outputVariableId).IncludeMissingValues = value;
		}

		#endregion

		#region Private Methods

		private DataSetOutputVariableBase CopyCalculatedVariable(int outputVariableId)
		{
			DataSetOutputVariableCalculated item;
			if (this._calculatedVariables.TryGetValue(outputVariableId, out item))
			{
				DataSetOutputVariableCalculated outputVariableClone = item.Clone();
				this.ProcessNewOutputVariableClone(outputVariableClone.OutputVariable);
				this._calculatedVariables.Add(outputVariableClone.OutputVariable.DataSetOutputVariableId, outputVariableClone);
				return outputVariableClone;
			}
			else
			{
				return null;
			}
		}

		private DataSetOutputVariableBase CopyRecodedVariable(int outputVariableId)
		{
			DataSetOutputVariableRecoded item;
			if (this._recodedVariables.TryGetValue(outputVariableId, out item))
			{
				DataSetOutputVariableRecoded outputVariableClone = item.Clone();
				this.ProcessNewOutputVariableClone(outputVariableClone.OutputVariable);
				this._recodedVariables.Add(outputVariableClone.OutputVariable.DataSetOutputVariableId, outputVariableClone);
				return outputVariableClone;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Calculates a new data export name by adding a suffix just like in Windows XP.
		/// It recurs to IsDataExportNameUsed to assess every candidate name
		/// </summary>
		/// <param name="currentDataExportName">The name </param>
		/// <returns></returns>
		private string GetDataExportNameForCopy(string currentDataExportName)
		{
			// The suffix counter starts at 0 and goes up until a free name is found; with
			// int.MaxValue candidates the fallback return is reached only if every one is taken.
			for (int i = 0; i < int.MaxValue; i++)
			{
				var candidateName = EntityUtils.AddSuffixToCode(currentDataExportName, i.ToString());
				if (this.IsDataExportNameUsed(candidateName, null) == null)
				{
					return candidateName;
				}
			}
			return currentDataExportName;
		}

		private DataSetInterval GetDataSetInterval(int intervalId)
		{
			foreach (var item in this.DataSetIntervalList)
			{
				if ((this.UsesOutputIntervals ? item.OutputIntervalId.Value : item.IntervalId.Value) == intervalId)
				{
					return item;
				}
			}
			return null;
		}

		private IntervalDataSet.IntervalRow GetIntervalRow(int intervalId)
		{
			// Single throws if the id is missing from the table or appears more than once.
			return this.GetAllIntervalsInProject(false).Where(i => i.IntervalId == intervalId).Single();
		}

		private string GetVariableNameForCopy(string currentName)
		{
			for (int i = 0; i < int.MaxValue; i++)
			{
				var candidateName = EntityUtils.AddSuffixToName(currentName, i.ToString());
				if (!this.IsNameUsed(candidateName))
				{
					return candidateName;
				}
			}
			return currentName;
		}

		private int GetNextDisplayOrder()
		{
			// Max on an empty sequence throws, so an empty list starts at 1.
			if (this._dataSetOutputVariableList.Count == 0)
			{
				return 1;
			}
			// The next order is one more than the largest current order, not the count, so gaps
			// left by removals cause no clashes; for example orders 1, 2 and 5 give 6.
			return this._dataSetOutputVariableList.Max(e => e.DisplayOrder) + 1;
		}

		private bool IsNameUsed(string name)
		{
			foreach (var item in this._normalVariables.Values)
			{
				if (StringUtils.IsEqualIgnoreCase(item.DisplayName, name))
				{
					return true;
				}
			}
			foreach (var item in this._calculatedVariables.Values)
			{
				if (StringUtils.IsEqualIgnoreCase(item.OutputVariable.DisplayName, name))
				{
					return true;
				}
			}
			foreach (var item in this._recodedVariables.Values)
			{
				if (StringUtils.IsEqualIgnoreCase(item.OutputVariable.DisplayName, name))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Mark all the rows in the intervals table of the data object as included or not. 
		/// </summary>
		private void MarkAllIncludedIntervals()
		{
			foreach (var item in this.DataSetIntervalList)
			{
				var intervalId = this.UsesOutputIntervals ? item.OutputIntervalId.Value : item.IntervalId.Value;
				this.MarkOneIntervalAsIncluded(intervalId, true);
			}
		}

		private void MarkOneIntervalAsIncluded(int intervalId, bool isIncluded)
		{
			var intervalRow = GetIntervalRow(intervalId);
			intervalRow.IsIncluded = isIncluded;
		}

		/// <summary>
		/// Assigns anew Id and a new Name to the clone before adding it to the dic
		/// </summary>
		/// <param name="outputVariableClone">The clone</param>
		private void ProcessNewOutputVariableClone(DataSetOutputVariable outputVariableClone)
		{
			// The copy needs a fresh id before it is used as a dictionary key by the caller,
			// otherwise it would collide with the source's key.
			outputVariableClone.DataSetOutputVariableId = EntityIdManager.GetNextIdIfNecessary(0);
			// Copy names are made unique against every existing variable, which keeps data export
			// names and display names unique within the data set.
			outputVariableClone.DataExportName = this.GetDataExportNameForCopy(outputVariableClone.DataExportName);
			outputVariableClone.DisplayName = this.GetVariableNameForCopy(outputVariableClone.DisplayName);
			outputVariableClone.GlobalId = Guid.NewGuid();
			foreach (var rv in outputVariableClone.RecodedVariableValueList)
			{
				rv.GlobalId = Guid.NewGuid();
			}
			// MarkAsNew makes the copy count as an insert, so removing it later drops it silently
			// instead of queuing a database delete.
			outputVariableClone.MarkAsNew();
			outputVariableClone.Reset();
			this.DataSetOutputVariableList.Add(outputVariableClone);
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// A method used when loading from the database that assigns the input variable to the correct output variable.
		/// </summary>
		/// <param name="inputVariable"></param>
		internal void AddInputVariableToOutputVariable(DataSetInputVariable inputVariable)
		{
			// On load the output variables must already be in the dictionaries, otherwise the
			// lookup gives null and Add throws.
			var outputVariable = this.GetDataSetOutputVariable(inputVariable.DataSetOutputVariableId);
			outputVariable.DataSetInputVariableList.Add(inputVariable);
		}

		/// <summary>
		/// A method used when loading from the database that assigns the recoded value to the correct output variable.
		/// </summary>
		/// <param name="recodedValue"></param>
		internal void AddRecodedValueToOutputVariable(RecodedVariableValue recodedValue)
		{
			this.GetDataSetOutputVariable(recodedValue.DataSetOutputVariableId).RecodedVariableValueList.Add(recodedValue);
		}

		internal void PostSaveProcessing()
		{
			// After a save the ids may have been assigned by the database, so the dictionaries
			// keyed by id are rebuilt.
			this.ReloadOutputVariableDictionaries();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Add or reintroduce a Variable
		/// </summary>
		/// <param name="entityId">The variable Id</param>
		/// <param name="entityType">If the variable is *Nromal* or *System*</param>
		/// <param name="variableType">If the variable is *Categorical* or *Numeric*</param>
		/// <param name="category">If the variable is *Interval* or *Subject*</param>
		/// <param name="dataExportName">The variable data export name</param>
		/// <param name="displayName">The variable data label</param>
		/// <param name="variableGroupId">The variable group id</param>
		private void AddNormalVariable(int entityId,
			Common.Core.Enums.DataSetExportableEntityType entityType,
			Common.Core.Enums.VariableType variableType,
			Common.Core.Enums.VariableGroupCategory category,
			string dataExportName,
			string displayName,
			int? variableGroupId)
		{
			// Adding the same entity, type and category twice does nothing, so each source appears
			// as at most one normal column.
			DataSetOutputVariableNormal item = this.GetNormalVariable(entityId, entityType, category);
			if (item != null)
			{
				return;
			}
			int displayOrder = this.GetNextDisplayOrder();
			item = new DataSetOutputVariableNormal(this._projectId,
				entityId,
				entityType,
				displayOrder,
				dataExportName,
				displayName,
				variableType,
				category,
				variableGroupId,
				this.UsesOutputIntervals);

			this._dataSetOutputVariableList.Add(item.OutputVariable);
			this._normalVariables.Add(item.OutputVariable.DataSetOutputVariableId, item);
		}

		/// <summary>
		/// Reload the object's dictionaries accordingly to its items changes
		/// </summary>
		private void ReloadOutputVariableDictionaries()
		{
			// Clear all the Dictionaries
			this._calculatedVariables.Clear();
			this._recodedVariables.Clear();
			this._normalVariables.Clear();
			foreach (var item in this._dataSetOutputVariableList)
			{
				int outputVariableId = item.DataSetOutputVariableId;
				// Recoded and calculated variables are cached as calculated, and special ones as
				// normal; any other type id is not cached and so cannot be found by id lookups.
				switch (item.OutputVariableTypeId)
				{
					case (int)Common.Core.Enums.OutputVariableType.Calculated:
					case (int)Common.Core.Enums.OutputVariableType.CalculatedVariableWithPickList:
						this._calculatedVariables.Add(outputVariableId, new DataSetOutputVariableCalculated(item, this._projectId, this.UsesOutputIntervals));
						break;
					case (int)Common.Core.Enums.OutputVariableType.Recoded:
						this._recodedVariables.Add(outputVariableId, new DataSetOutputVariableRecoded(item, this.ProjectId, this.UsesOutputIntervals));
						break;
					case (int)Common.Core.Enums.OutputVariableType.Normal:
					case (int)Common.Core.Enums.OutputVariableType.NumericCalculationBased:
						var normalVariable = new DataSetOutputVariableNormal(item, this.ProjectId, this.UsesOutputIntervals);
						this._normalVariables.Add(outputVariableId, normalVariable);
						break;
				}
			}
		}

		#endregion
	}
}
