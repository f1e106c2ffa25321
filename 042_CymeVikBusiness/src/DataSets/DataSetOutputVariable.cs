/*
 * Maps one row of dbo.DataSetOutputVariable through LINQ to SQL and owns two child collections,
 * input variables and recoded values, joined on DataSetOutputVariableId. Callbacks on both
 * EntitySet collections give added children this object's keys and queue removed, already-saved
 * children in deleted lists. Separately, the id and DataSetId setters push new key values down to
 * existing children. Derived properties such as Code, EntityId and VariableGroupCategory read from
 * the first input variable when the type is DataSetInputVariable or RecodedVariable, and from this
 * row otherwise. MarkAsNew, Reset and Clone cascade through both collections.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.DataSets
{
	[Table(Name="dbo.DataSetOutputVariable")]
	public class DataSetOutputVariable : PersistenceBase, IReferenceableEntity, IDescriptiveEntity, IEntity, IOrderedEntity, IComparable<DataSetOutputVariable>
	{
		private int _dataSetOutputVariableId;
		private int _dataSetId;
		private int _outputVariableTypeId;
		private bool _includeMissingValues;
		private int _applyIntervalsMethodId;
		private int _displayOrder;
		private string _displayName;
		private string _dataExportName;
		private string _dataExportNameOriginal;
		private string _description;
		private int? _scriptLanguageId;
		private string _expression;
		private string _userDefinedFunctions;

		private static readonly Type _type = typeof(DataSetOutputVariable);

		/// <summary>
		/// Runs before the first use of DataSetOutputVariable and replaces the DataExportName
		/// descriptor built by the ClassMetadata field initializer with
		/// EntityConstants.DataExportName; code that touches only the nested ClassMetadata type
		/// does not trigger it.
		/// </summary>
		static DataSetOutputVariable()
		{
			ClassMetadata.Instance.DataExportName = EntityConstants.DataExportName;
		}

		/// <summary>
		/// The stored integer is cast without a range check, so an id with no matching enum member
		/// comes back as that bare number; the setter goes through ApplyIntervalsMethodId to raise
		/// change notifications.
		/// </summary>
		public ApplyIntervalsMethod ApplyIntervalsMethod
		{
			get { return (ApplyIntervalsMethod)_applyIntervalsMethodId; }
			set { ApplyIntervalsMethodId = (int)value; }
		}

		public string Code
		{
			get
			{
				// For input and recoded variable types the code is the first child's
				// DataExportName, which needs at least one input variable in the list; every other
				// type uses this row's own DataExportName.
				if (OutputVariableType == OutputVariableType.DataSetInputVariable
					|| OutputVariableType == OutputVariableType.RecodedVariable)
				{
					return FirstDataSetInputVariable.DataExportName;
				}

				return DataExportName;
			}
		}

		/// <summary>
		/// Holds the DataExportName captured by OnLoaded, so it keeps that earlier value after
		/// DataExportName is set again.
		/// </summary>
		public string DataExportNameOriginal { get {return _dataExportNameOriginal;} }

		/// <summary>
		/// Neither DisplayOrderNew nor HasData carries a Column attribute, so both live only in
		/// memory and are not written to the table.
		/// </summary>
		public decimal? DisplayOrderNew { get; set; }

		public int EntityId
		{
			get
			{
				// Calculated types have no underlying entity and report -1; the two variable types
				// take the first child's EntityId.
				if (OutputVariableType == OutputVariableType.DataSetInputVariable
					|| OutputVariableType == OutputVariableType.RecodedVariable)
				{
					return FirstDataSetInputVariable.EntityId;
				}

				return -1;
			}
		}

		public DataSetInputVariable FirstDataSetInputVariable
		{
			// Reads index 0 without a count check, so an empty DataSetInputVariableList throws
			// here and in every property that uses it.
			get { return DataSetInputVariableList[0]; }
		}

		public bool IsExportable
		{
			get
			{
				// Because && binds tighter than ||, this is (neither variable type) || first child
				// exportable; other types are exportable without touching the list, while a
				// recoded variable whose first input is not exportable gives false.
				return OutputVariableType != OutputVariableType.DataSetInputVariable
					&& OutputVariableType != OutputVariableType.RecodedVariable
					|| FirstDataSetInputVariable.IsExportable;
			}
		}

		public bool IsMedicationOrMedicationGroup
		{
			get
			{
				// Only the DataSetInputVariable type qualifies; a RecodedVariable never counts
				// here, even if its first input is a medication.
				if (OutputVariableType == OutputVariableType.DataSetInputVariable)
				{
					if (FirstDataSetInputVariable.EntityType == DataSetExportableEntityType.Medication
						|| FirstDataSetInputVariable.EntityType == DataSetExportableEntityType.MedicationGroup)
					{
						return true;
					}
				}

				return false;
			}
		}

		public bool IsVariableOrNumericCalculation
		{
			get
			{
				// A RecodedVariable returns true without reading its children; a
				// DataSetInputVariable qualifies only when its first child is a Variable or
				// NumericCalculation entity.
				if (OutputVariableType == OutputVariableType.RecodedVariable)
				{
					return true;
				}

				if (OutputVariableType == OutputVariableType.DataSetInputVariable)
				{
					if (FirstDataSetInputVariable.EntityType == DataSetExportableEntityType.Variable
						|| FirstDataSetInputVariable.EntityType == DataSetExportableEntityType.NumericCalculation)
					{
						return true;
					}
				}

				return false;
			}
		}

		public string Name
		{
			get { return DisplayName; }
		}

		public OutputVariableType OutputVariableType
		{
			get { return (OutputVariableType)_outputVariableTypeId; }
			set { OutputVariableTypeId = (int)value; }
		}

		public ScriptLanguage ScriptLanguage
		{
			// Reads .Value, so with a null ScriptLanguageId the getter throws
			// InvalidOperationException; the setter goes through ScriptLanguageId so notifications
			// are raised.
			get { return (ScriptLanguage)_scriptLanguageId.Value; }
			set { ScriptLanguageId = (int)value; }
		}

		public VariableGroupCategory VariableGroupCategory
		{
			get
			{
				// Example: a RecodedVariable yields its first child's Category. Any type other
				// than the two variable types yields Calculations when ApplyIntervalsMethod is
				// None, and IntervalCalculations for any other method.
				if (OutputVariableType == OutputVariableType.DataSetInputVariable
					|| OutputVariableType == OutputVariableType.RecodedVariable)
				{
					return DataSetInputVariableList[0].Category;
				}
				else if (ApplyIntervalsMethod == ApplyIntervalsMethod.None)
				{
					return VariableGroupCategory.Calculations;
				}
				else
				{
					return VariableGroupCategory.IntervalCalculations;
				}
			}
		}

		public string VariableName
		{
			get
			{
				if (OutputVariableType == OutputVariableType.DataSetInputVariable
					|| OutputVariableType == OutputVariableType.RecodedVariable)
				{
					return FirstDataSetInputVariable.DisplayName;
				}

				return DisplayName;
			}
		}

		public bool HasData { get; set; }

		public int CompareTo(DataSetOutputVariable y)
		{
			return EntityUtils.CompareOrderedEntities(this, y);
		}

		/// <summary>
		/// Called by the DataSetId setter after its notification, copying the new value to each
		/// input variable; recoded values are not touched here.
		/// </summary>
		private void OnDataSetIdChanged()
		{
			foreach (var entity in _dataSetInputVariableList)
			{
				entity.DataSetId = DataSetId;
			}
		}

		private void OnDataSetInputVariableAdded(DataSetInputVariable entity)
		{
			// Keeps a newly added input variable on the same DataSetId as its parent.
			entity.DataSetId = DataSetId;
		}

		private void OnLoaded()
		{
			_dataExportNameOriginal = DataExportName;
		}

		/// <summary>
		/// In each PropertyMetadata the boolean is true exactly for the NOT NULL columns. The
		/// number matches the varchar length, with 0 for the varchar(MAX) UserDefinedFunctions and
		/// null for non-string columns.
		/// </summary>
		public class ClassMetadata
		{
			public static ClassMetadata Instance { get { return _instance; } }
			public PropertyMetadata DataSetOutputVariableId = new PropertyMetadata("DataSetOutputVariableId", true, null, typeof(int));
			public PropertyMetadata DataSetId = new PropertyMetadata("DataSetId", true, null, typeof(int));
			public PropertyMetadata OutputVariableTypeId = new PropertyMetadata("OutputVariableTypeId", true, null, typeof(int));
			public PropertyMetadata IncludeMissingValues = new PropertyMetadata("IncludeMissingValues", true, null, typeof(bool));
			public PropertyMetadata ApplyIntervalsMethodId = new PropertyMetadata("ApplyIntervalsMethodId", true, null, typeof(int));
			public PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder", true, null, typeof(int));
			public PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", false, 120, typeof(string));
			public PropertyMetadata DataExportName = new PropertyMetadata("DataExportName", false, 80, typeof(string));
			public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string));
			public PropertyMetadata ScriptLanguageId = new PropertyMetadata("ScriptLanguageId", false, null, typeof(int));
			public PropertyMetadata Expression = new PropertyMetadata("Expression", false, 500, typeof(string));
			public PropertyMetadata UserDefinedFunctions = new PropertyMetadata("UserDefinedFunctions", false, 0, typeof(string));
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(byte[]));

			private ClassMetadata()
			{
			}
			private static readonly ClassMetadata _instance = new ClassMetadata();
		}

		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		public override Type GetEntityType()
		{
			return _type;
		}

		/// <summary>
		/// Holds only children removed after being saved, as filtered by the OnRemove callbacks;
		/// both lists are exposed internally and emptied by Reset.
		/// </summary>
		private List<DataSetInputVariable> _deletedDataSetInputVariableList = new List<DataSetInputVariable>();
		private List<RecodedVariableValue> _deletedRecodedVariableValueList = new List<RecodedVariableValue>();
	
		[System.Diagnostics.DebuggerStepThrough]
		public DataSetOutputVariable()
		{
			// The callbacks are bound to this instance, so adds and removes on these sets update
			// this parent's keys and deleted lists.
			_dataSetInputVariableList = new EntitySet<DataSetInputVariable>(
				DataSetInputVariableList_OnAdd, DataSetInputVariableList_OnRemove);
			_recodedVariableValueList = new EntitySet<RecodedVariableValue>(
				RecodedVariableValueList_OnAdd, RecodedVariableValueList_OnRemove);
		}

		public bool IsInsert()
		{
			return (_rowVersion == null);
		}

		public void MarkAsNew()
		{
			_rowVersion = null;
			// Cascades so the whole tree counts as new; children keep their current key values
			// until the parent id is set.
			foreach (var child in _dataSetInputVariableList)
			{
				child.MarkAsNew();
			}
			foreach (var child in _recodedVariableValueList)
			{
				child.MarkAsNew();
			}
		}

		public void Reset()
		{
			IsModified = false;
			// Queued deletions are forgotten together with the modified flag, and each child is
			// reset in turn.
			_deletedDataSetInputVariableList.Clear();
			foreach (var clientDataSetInputVariable in _dataSetInputVariableList)
			{
				clientDataSetInputVariable.Reset();
			}
			_deletedRecodedVariableValueList.Clear();
			foreach (var clientRecodedVariableValue in _recodedVariableValueList)
			{
				clientRecodedVariableValue.Reset();
			}
		}
	
		public DataSetOutputVariable Clone()
		{
			// MemberwiseClone leaves the copy sharing this object's EntitySet fields, whose
			// callbacks point at this object. Fresh sets are therefore built on the copy and
			// filled with child clones, and each Add runs the copy's OnAdd, which gives the child
			// the copy's keys. The deleted lists become new List instances holding the same
			// entries.
			var entity = (DataSetOutputVariable)MemberwiseClone();
			entity._deletedDataSetInputVariableList = new List<DataSetInputVariable>(_deletedDataSetInputVariableList);
			entity.CreateNewDataSetInputVariableList();
			foreach (var clientDataSetInputVariable in DataSetInputVariableList)
			{
				entity.DataSetInputVariableList.Add(clientDataSetInputVariable.Clone());
			}
			entity._deletedRecodedVariableValueList = new List<RecodedVariableValue>(_deletedRecodedVariableValueList);
			entity.CreateNewRecodedVariableValueList();
			foreach (var clientRecodedVariableValue in RecodedVariableValueList)
			{
				entity.RecodedVariableValueList.Add(clientRecodedVariableValue.Clone());
			}
			return entity;
		}

		[Column(Name="DataSetOutputVariableId", Storage="_dataSetOutputVariableId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int DataSetOutputVariableId
		{
			get { return _dataSetOutputVariableId; }
			set
			{
				if (_dataSetOutputVariableId != value)
				{
					OnPropertyChanging("DataSetOutputVariableId");
					_dataSetOutputVariableId = value;
					// Runs before OnPropertyChanged, so both child lists already carry the new
					// foreign key when listeners are notified.
					UpdateChildrensPrimaryKey();
					OnPropertyChanged("DataSetOutputVariableId");
				}
			}
		}

		[Column(Name="DataSetId", Storage="_dataSetId", DbType="int NOT NULL", CanBeNull=false)]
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
					// Unlike the key propagation in DataSetOutputVariableId, this runs after
					// OnPropertyChanged.
					OnDataSetIdChanged();
				}
			}
		}

		[Column(Name="OutputVariableTypeId", Storage="_outputVariableTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public int OutputVariableTypeId
		{
			get { return _outputVariableTypeId; }
			set
			{
				if (_outputVariableTypeId != value)
				{
					OnPropertyChanging("OutputVariableTypeId");
					_outputVariableTypeId = value;
					OnPropertyChanged("OutputVariableTypeId");
				}
			}
		}

		[Column(Name="IncludeMissingValues", Storage="_includeMissingValues", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool IncludeMissingValues
		{
			get { return _includeMissingValues; }
			set
			{
				if (_includeMissingValues != value)
				{
					OnPropertyChanging("IncludeMissingValues");
					_includeMissingValues = value;
					OnPropertyChanged("IncludeMissingValues");
				}
			}
		}

		[Column(Name="ApplyIntervalsMethodId", Storage="_applyIntervalsMethodId", DbType="int NOT NULL", CanBeNull=false)]
		public int ApplyIntervalsMethodId
		{
			get { return _applyIntervalsMethodId; }
			set
			{
				if (_applyIntervalsMethodId != value)
				{
					OnPropertyChanging("ApplyIntervalsMethodId");
					_applyIntervalsMethodId = value;
					OnPropertyChanged("ApplyIntervalsMethodId");
				}
			}
		}

		[Column(Name="DisplayOrder", Storage="_displayOrder", DbType="int NOT NULL", CanBeNull=false)]
		public int DisplayOrder
		{
			get { return _displayOrder; }
			set
			{
				if (_displayOrder != value)
				{
					OnPropertyChanging("DisplayOrder");
					_displayOrder = value;
					OnPropertyChanged("DisplayOrder");
				}
			}
		}

		[Column(Name="DisplayName", Storage="_displayName", DbType="varchar(120)")]
		public string DisplayName
		{
			get { return _displayName; }
			set
			{
				// Normalized before the comparison, so setting a value that normalizes to the
				// stored one raises no notifications; the other string setters follow the same
				// order.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_displayName != value)
				{
					OnPropertyChanging("DisplayName");
					_displayName = value;
					OnPropertyChanged("DisplayName");
				}
			}
		}

		[Column(Name="DataExportName", Storage="_dataExportName", DbType="varchar(80)")]
		public string DataExportName
		{
			get { return _dataExportName; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_dataExportName != value)
				{
					OnPropertyChanging("DataExportName");
					_dataExportName = value;
					OnPropertyChanged("DataExportName");
				}
			}
		}

		[Column(Name="Description", Storage="_description", DbType="varchar(500)")]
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

		[Column(Name="ScriptLanguageId", Storage="_scriptLanguageId", DbType="int")]
		public int? ScriptLanguageId
		{
			get { return _scriptLanguageId; }
			set
			{
				if (_scriptLanguageId != value)
				{
					OnPropertyChanging("ScriptLanguageId");
					_scriptLanguageId = value;
					OnPropertyChanged("ScriptLanguageId");
				}
			}
		}

		[Column(Name="Expression", Storage="_expression", DbType="varchar(500)")]
		public string Expression
		{
			get { return _expression; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_expression != value)
				{
					OnPropertyChanging("Expression");
					_expression = value;
					OnPropertyChanged("Expression");
				}
			}
		}

		[Column(Name="UserDefinedFunctions", Storage="_userDefinedFunctions", DbType="varchar(MAX)")]
		public string UserDefinedFunctions
		{
			get { return _userDefinedFunctions; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_userDefinedFunctions != value)
				{
					OnPropertyChanging("UserDefinedFunctions");
					_userDefinedFunctions = value;
					OnPropertyChanged("UserDefinedFunctions");
				}
			}
		}

		[Column(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		private Binary _rowVersion;

		private EntitySet<DataSetInputVariable> _dataSetInputVariableList;

		private void UpdateChildrensPrimaryKey()
		{
			foreach (var entity in DataSetInputVariableList)
			{
				entity.DataSetOutputVariableId = DataSetOutputVariableId;
			}
			foreach (var entity in RecodedVariableValueList)
			{
				entity.DataSetOutputVariableId = DataSetOutputVariableId;
			}
		}

		private void CreateNewDataSetInputVariableList()
		{
			// Called by Clone on the copy, so the new set's callbacks are bound to the copy rather
			// than the source.
			_dataSetInputVariableList = new EntitySet<DataSetInputVariable>(
				DataSetInputVariableList_OnAdd, DataSetInputVariableList_OnRemove);
		}

		[Association(Name="FK_DataSetInputVariable_DataSetOutputVariable", Storage="_dataSetInputVariableList", ThisKey="DataSetOutputVariableId", OtherKey="DataSetOutputVariableId")]
		public EntitySet<DataSetInputVariable> DataSetInputVariableList
		{
			get { return _dataSetInputVariableList; }
			// The field itself is never replaced here; Assign works on the existing set, which
			// keeps the add and remove callbacks installed by the constructor.
			set { _dataSetInputVariableList.Assign(value); }
		}

		internal List<DataSetInputVariable> DeletedDataSetInputVariableList
		{
			get { return _deletedDataSetInputVariableList; }

		}

		[System.Diagnostics.DebuggerStepThrough]
			private void DataSetInputVariableList_OnAdd(DataSetInputVariable entity)
		{
			// Reads the field directly. For example, a child added while the id is still 0 gets 0,
			// and is updated later through UpdateChildrensPrimaryKey when the id is set.
			entity.DataSetOutputVariableId = _dataSetOutputVariableId;
			OnDataSetInputVariableAdded(entity);
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void DataSetInputVariableList_OnRemove(DataSetInputVariable entity)
		{
			// A child that was never saved (IsInsert true) has no row to delete, so it is simply
			// dropped; saved children are queued in the deleted list.
			if (!entity.IsInsert())
			{
				_deletedDataSetInputVariableList.Add(entity);
			}
		}

		private EntitySet<RecodedVariableValue> _recodedVariableValueList;

		private void CreateNewRecodedVariableValueList()
		{
			_recodedVariableValueList = new EntitySet<RecodedVariableValue>(
				RecodedVariableValueList_OnAdd, RecodedVariableValueList_OnRemove);
		}

		[Association(Name="FK_RecodedVariableValue_DataSetOutputVariable", Storage="_recodedVariableValueList", ThisKey="DataSetOutputVariableId", OtherKey="DataSetOutputVariableId")]
		public EntitySet<RecodedVariableValue> RecodedVariableValueList
		{
			get { return _recodedVariableValueList; }
			set { _recodedVariableValueList.Assign(value); }
		}

		internal List<RecodedVariableValue> DeletedRecodedVariableValueList
		{
			get { return _deletedRecodedVariableValueList; }

		}

		[System.Diagnostics.DebuggerStepThrough]
			private void RecodedVariableValueList_OnAdd(RecodedVariableValue entity)
		{
			// Only the output variable key is set here; unlike input variables, no DataSetId is
			// copied.
			entity.DataSetOutputVariableId = _dataSetOutputVariableId;
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void RecodedVariableValueList_OnRemove(RecodedVariableValue entity)
		{
			// Same rule as for input variables: only children that already have a row version are
			// queued for deletion.
			if (!entity.IsInsert())
			{
				_deletedRecodedVariableValueList.Add(entity);
			}
		}
	}
}
