/*
 * Holds one row of calculated-variable export metadata as a LINQ to SQL mapped record, keeping the
 * raw nullable id columns in private fields and exposing each through a change-notifying property.
 * Category, EntityType and VariableType turn those ids into typed values on every read, so the
 * matching id column must be set before they are used. Each column setter raises
 * OnPropertyChanging before the store and OnPropertyChanged after it, and only when the value
 * actually differs. A nested singleton ClassMetadata describes each column's name, requiredness,
 * length and type, so these rules can be read without a record instance.
 */
using CymeVik.Business.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.DataSets.Export
{
	/// <summary>
	/// Record mapped by LINQ to SQL describing a calculated export variable. The enum-typed
	/// properties are read-only views over the nullable id columns.
	/// </summary>
	public class ExportMetaDataCalculatedVariableRecord : PersistenceBase
	{
		#region Private Data Members
		/// <summary>
		/// The field names match the Storage values in the column attributes, so LINQ to SQL reads
		/// and writes these fields directly when materialising rows, without running the setters or
		/// their change events. Renaming a field means updating its attribute too.
		/// </summary>
		private int _dataSetOutputVariableId;

        private int? _entityId;

        /// <summary>
        /// Null here makes the VariableType getter throw, because that getter reads Value without a
        /// check.
        /// </summary>
        private int? _variableTypeId;

        private int? _intervalId;

        private bool? _isExportable;

        private int? _entityTypeId;

        private string _variableAlias;

        /// <summary>
        /// This is the only data behind Category. Assigning Category leaves it unchanged, so
        /// CategoryId is the one way to change what Category returns.
        /// </summary>
        private int? _categoryId;
		#endregion

		#region Public Properties
        /// <summary>
        /// Throws InvalidOperationException when CategoryId is null. The id is cast to the enum
        /// unchecked, so an undefined id still produces a value.
        /// </summary>
        public VariableGroupCategory Category
        {
            get
            {
                // For example, a CategoryId of 7 yields (VariableGroupCategory)7 whether or not a
                // member with that value is declared, and no exception is raised for it.
                return (CymeVik.Common.Core.Enums.VariableGroupCategory)_categoryId.Value;
            }
            // The setter does nothing, so assigning Category has no effect. Set CategoryId
            // instead.
            set { /* MLinq temporary setter */ }
        }
        public DataSetExportableEntityType EntityType
        {
            get
            {
                // Throws InvalidOperationException when EntityTypeId is null. The same unchecked
                // enum cast applies.
                return (DataSetExportableEntityType)_entityTypeId.Value;
            }
            set { /* MLinq temporary setter */ }
        }
        /// <summary>
        /// Unlike Category and EntityType, this maps the id through VariableType.GetByInt instead
        /// of a cast. What an unknown id produces is decided by that method, not here.
        /// </summary>
        public VariableType VariableType
        {
            // Throws InvalidOperationException when VariableTypeId is null.
            get { return VariableType.GetByInt(_variableTypeId.Value); }
            set { /* MLinq temporary setter */ }
        }    
		#endregion

        #region Entity
        /// <summary>
        /// Returns the type cached at class load, which is this class itself, not the runtime type
        /// of the instance.
        /// </summary>
        public override global::System.Type GetEntityType()
        {
            return _type;
        }

        /// <summary>
        /// DebuggerStepThrough makes the debugger step over this constructor. All fields start at
        /// their defaults: ids and flags null, DataSetOutputVariableId 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough]
        public ExportMetaDataCalculatedVariableRecord()
        {
        }

        public void Reset()
        {
            // Only clears the modified flag. Field values are left unchanged.
            IsModified = false;
        }

        /// <summary>
        /// A shallow copy that shares references and carries over the modified state.
        /// </summary>
        public ExportMetaDataCalculatedVariableRecord Clone()
        {
            // The cast always succeeds because MemberwiseClone returns an object of the same
            // runtime type as the original.
            return (ExportMetaDataCalculatedVariableRecord)MemberwiseClone();
        }
        #endregion

        #region Column Properties
        /// <summary>
        /// CanBeNull = false matches the non-nullable int property. The DbType text describes the
        /// schema LINQ to SQL would use if it created the table from this mapping.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "DataSetOutputVariableId", Storage = "_dataSetOutputVariableId", DbType = "int NOT NULL", CanBeNull = false)]
        public int DataSetOutputVariableId
        {
            get { return _dataSetOutputVariableId; }
            set
            {
                // Events fire only on a real change, so assigning the current value does not mark
                // the record changed.
                if (_dataSetOutputVariableId != value)
                {
                    // Raising Changing before the store and Changed after it lets listeners see
                    // the old value first and the new value second. Moving the assignment outside
                    // this pair would break that order.
                    OnPropertyChanging("DataSetOutputVariableId");
                    _dataSetOutputVariableId = value;
                    OnPropertyChanged("DataSetOutputVariableId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "EntityId", Storage = "_entityId", DbType = "int")]
        public int? EntityId
        {
            get { return _entityId; }
            set
            {
                // The lifted comparison treats null and a value as different and two nulls as
                // equal. Going from null to 5 raises both events. Going from null to null raises
                // none.
                if (_entityId != value)
                {
                    OnPropertyChanging("EntityId");
                    _entityId = value;
                    OnPropertyChanged("EntityId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "VariableTypeId", Storage = "_variableTypeId", DbType = "int")]
        public int? VariableTypeId
        {
            get { return _variableTypeId; }
            set
            {
                if (_variableTypeId != value)
                {
                    OnPropertyChanging("VariableTypeId");
                    _variableTypeId = value;
                    OnPropertyChanged("VariableTypeId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "IntervalId", Storage = "_intervalId", DbType = "int")]
        public int? IntervalId
        {
            get { return _intervalId; }
            set
            {
                if (_intervalId != value)
                {
                    OnPropertyChanging("IntervalId");
                    _intervalId = value;
                    OnPropertyChanged("IntervalId");
                }
            }
        }

        /// <summary>
        /// Three states are possible: true, false or null. A new record starts at null, not false.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "IsExportable", Storage = "_isExportable", DbType = "bit")]
        public bool? IsExportable
        {
            get { return _isExportable; }
            set
            {
                if (_isExportable != value)
                {
                    OnPropertyChanging("IsExportable");
                    _isExportable = value;
                    OnPropertyChanged("IsExportable");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "EntityTypeId", Storage = "_entityTypeId", DbType = "int")]
        public int? EntityTypeId
        {
            get { return _entityTypeId; }
            set
            {
                if (_entityTypeId != value)
                {
                    OnPropertyChanging("EntityTypeId");
                    _entityTypeId = value;
                    OnPropertyChanged("EntityTypeId");
                }
            }
        }

        /// <summary>
        /// The setter trims but does not check the 80-character limit, so a longer value is stored
        /// here as given.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "VariableAlias", Storage = "_variableAlias", DbType = "varchar(80)")]
        public string VariableAlias
        {
            get { return _variableAlias; }
            set
            {
                // Normalised before comparing, so blank or whitespace input is stored as null.
                // Surrounding spaces never count as a change.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                // For example, storing "Alpha" and then assigning " Alpha " trims to "Alpha",
                // compares equal, and raises no events.
                if (_variableAlias != value)
                {
                    OnPropertyChanging("VariableAlias");
                    _variableAlias = value;
                    OnPropertyChanged("VariableAlias");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "CategoryId", Storage = "_categoryId", DbType = "int")]
        public int? CategoryId
        {
            get { return _categoryId; }
            set
            {
                if (_categoryId != value)
                {
                    OnPropertyChanging("CategoryId");
                    _categoryId = value;
                    OnPropertyChanged("CategoryId");
                }
            }
        }
        #endregion

        #region Data Property
        /// <summary>
        /// Computed once for the class and shared by every instance through GetEntityType.
        /// </summary>
        private static readonly global::System.Type _type = typeof(ExportMetaDataCalculatedVariableRecord);
        #endregion

        #region Class Metadata
        /// <summary>
        /// The setter does nothing. Every record returns the same shared ClassMetadata instance.
        /// </summary>
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
            // Present only so the property has a setter. Assigned values are discarded and the
            // getter keeps returning the singleton.
            set { /* MLinq temporary setter */ }
        }
        public class ClassMetadata
        {
            #region constructor

            /// <summary>
            /// The private constructor leaves _instance as the only ClassMetadata that can exist.
            /// </summary>
            private ClassMetadata()
            { }
            #endregion

            #region singleton
            /// <summary>
            /// A static readonly field is initialised once, before the first use of Instance, so
            /// every caller gets the same object.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }
            #endregion

            #region properties

            /// <summary>
            /// These are public, non-readonly fields on the shared instance. Assigning one changes
            /// what every record's Metadata reports.
            /// </summary>
            public PropertyMetadata DataSetOutputVariableId = new PropertyMetadata("DataSetOutputVariableId", 
                                                                  isRequired: true,
                                                                  length: null,
                                                                  type: typeof(int),
                                                                  ignoreTime: false);
            /// <summary>
            /// PropertyType lists int even though the column is nullable. The other nullable
            /// columns are described the same way.
            /// </summary>
            public PropertyMetadata EntityId = new PropertyMetadata("EntityId", 
                                                                  isRequired: false,
                                                                  length: null,
                                                                  type: typeof(int),
                                                                  ignoreTime: false);
            /// <summary>
            /// Describes only the raw id column. The VariableType lookup built from it is not
            /// listed here.
            /// </summary>
            public PropertyMetadata VariableTypeId = new PropertyMetadata("VariableTypeId", 
                                                                  isRequired: false,
                                                                  length: null,
                                                                  type: typeof(int),
                                                                  ignoreTime: false);
            public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", 
                                                                  isRequired: false,
                                                                  length: null,
                                                                  type: typeof(int),
                                                                  ignoreTime: false);
            /// <summary>
            /// Listed as bool, though the mapped column is a nullable bit and the property is
            /// bool?.
            /// </summary>
            public PropertyMetadata IsExportable = new PropertyMetadata("IsExportable", 
                                                                  isRequired: false,
                                                                  length: null,
                                                                  type: typeof(bool),
                                                                  ignoreTime: false);
            public PropertyMetadata EntityTypeId = new PropertyMetadata("EntityTypeId", 
                                                                  isRequired: false,
                                                                  length: null,
                                                                  type: typeof(int),
                                                                  ignoreTime: false);
            /// <summary>
            /// The maximum length of 80 matches the varchar(80) column mapping and applies after
            /// trimming.
            /// </summary>
            public PropertyMetadata VariableAlias = new PropertyMetadata("VariableAlias", 
                                                                  isRequired: false,
                                                                  length: 80,
                                                                  type: typeof(string),
                                                                  ignoreTime: false);
            /// <summary>
            /// Marked not required, yet Category throws while this is null. A record that needs
            /// Category must have CategoryId set first.
            /// </summary>
            public PropertyMetadata CategoryId = new PropertyMetadata("CategoryId", 
                                                                  isRequired: false,
                                                                  length: null,
                                                                  type: typeof(int),
                                                                  ignoreTime: false);

            #endregion
        }
        #endregion
    }
}
