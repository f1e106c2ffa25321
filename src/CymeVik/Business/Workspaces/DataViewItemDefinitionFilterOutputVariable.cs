/*
 * Maps one row of dbo.DataViewItemDefinitionFilterOutputVariable for LINQ to SQL. The row is keyed
 * by the pair DataViewItemDefinitionId and DataSetOutputVariableId and also holds DataSetId,
 * DataExportName and a database timestamp. Each Column attribute names its backing field as
 * Storage, so LINQ to SQL reads and writes those fields directly. Code that goes through a
 * property setter raises OnPropertyChanging and OnPropertyChanged, and only on a real change. The
 * row version decides between insert and update: it starts at DefaultRowVersion, MarkAsNew puts it
 * back, and IsInsert tests for it.
 */
namespace CymeVik.Business.Workspaces
{
    using System;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using CymeVik.Common.Core.Entities;
    using CymeVik.Common.Core.Utils;

    using CymeVik.Business.Core;


    [Table(Name = "dbo.DataViewItemDefinitionFilterOutputVariable")]
    public class DataViewItemDefinitionFilterOutputVariable : PersistenceBase
    {
        /// <summary>
        /// Writes the second key part straight into its field, so no change notification is raised;
        /// DataViewItemDefinitionId stays 0 until assigned.
        /// </summary>
        public DataViewItemDefinitionFilterOutputVariable(int dataSetOutputVariableId)
        {
            _dataSetOutputVariableId = dataSetOutputVariableId;
        }

        #region Public Properties
        /// <summary>
        /// Every instance returns the same singleton, which holds no per-object state.
        /// </summary>
        public ClassMetadata Metadata
        {
            get
            {
                return ClassMetadata.Instance;
            }
        }
        #endregion Public Properties

        #region Public Methods
        public override Type GetEntityType()
        {
            return _type;
        }
     	#endregion Public Methods
        #region ORM-required methods
        public DataViewItemDefinitionFilterOutputVariable()
        {
        }
        #endregion ORM-required methods
        #region Public Methods
       /// <summary>
       /// True while the row version is null or still equals DefaultRowVersion; a loaded row
       /// carries the timestamp read from the table and gives false.
       /// </summary>
       public bool IsInsert()
        {
            return _rowVersion == null || _rowVersion == DefaultRowVersion;
        }


        /// <summary>
        /// Writes the field directly without notification, so a saved or cloned object makes
        /// IsInsert return true again.
        /// </summary>
        public void MarkAsNew()
        {
            _rowVersion = DefaultRowVersion;
        }

        /// <summary>
        /// Clears only IsModified; field values and the row version stay as they are.
        /// </summary>
        public void Reset()
        {
        	IsModified = false;
        }

        /// <summary>
        /// Shallow copy through MemberwiseClone: keys, data and the RowVersion reference are copied
        /// as they are, so the clone still counts as an existing row until MarkAsNew is called on
        /// it.
        /// </summary>
        public DataViewItemDefinitionFilterOutputVariable Clone()
        {
            return (DataViewItemDefinitionFilterOutputVariable)MemberwiseClone();
        }

        #endregion Public Methods

        #region Table Metadata
        /// <summary>
        /// First half of the composite key. Assigning the current value raises nothing;
        /// OnPropertyChanging runs before the field write and OnPropertyChanged after it.
        /// </summary>
        [Column(Name = "DataViewItemDefinitionId", Storage = "_dataViewItemDefinitionId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int DataViewItemDefinitionId
        {
            get
            {
                return _dataViewItemDefinitionId;
            }
            set
            {
                if (_dataViewItemDefinitionId != value)
                {  
                    OnPropertyChanging("DataViewItemDefinitionId");
                    _dataViewItemDefinitionId = value;
 
                    OnPropertyChanged("DataViewItemDefinitionId");
                }
            }
        }

        [Column(Name = "DataSetOutputVariableId", Storage = "_dataSetOutputVariableId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int DataSetOutputVariableId
        {
            get
            {
                return _dataSetOutputVariableId;
            }
            set
            {
                if (_dataSetOutputVariableId != value)
                {  
                    OnPropertyChanging("DataSetOutputVariableId");
                    _dataSetOutputVariableId = value;
 
                    OnPropertyChanged("DataSetOutputVariableId");
                }
            }
        }

        [Column(Name = "DataSetId", Storage = "_dataSetId", DbType = "int NOT NULL", CanBeNull = false)]
        public int DataSetId
        {
            get
            {
                return _dataSetId;
            }
            set
            {
                if (_dataSetId != value)
                {  
                    OnPropertyChanging("DataSetId");
                    _dataSetId = value;
 
                    OnPropertyChanged("DataSetId");
                }
            }
        }

        /// <summary>
        /// The incoming value first goes through StringUtils.TrimAndNullOutEmptyString, and both
        /// the inequality test and the stored value use that result rather than the raw input.
        /// </summary>
        [Column(Name = "DataExportName", Storage = "_dataExportName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string DataExportName
        {
            get
            {
                return _dataExportName;
            }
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

        /// <summary>
        /// IsVersion makes LINQ to SQL use this column for optimistic concurrency checks, and
        /// IsDbGenerated means the database supplies its value.
        /// </summary>
        [Column(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false)]
        public Binary RowVersion
        {
            get
            {
                return _rowVersion;
            }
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

        private static readonly Type _type = typeof(DataViewItemDefinitionFilterOutputVariable);

        private int _dataViewItemDefinitionId;
        private int _dataSetOutputVariableId;
        private int _dataSetId;
        private string _dataExportName;
        /// <summary>
        /// Starts at DefaultRowVersion, so a freshly constructed object reports IsInsert as true.
        /// </summary>
        private System.Data.Linq.Binary _rowVersion = DefaultRowVersion;
        #endregion Table Metadata

        #region Standard Metadata
        /// <summary>
        /// One PropertyMetadata per mapped column; the third argument carries the varchar length
        /// (80 for DataExportName, null elsewhere).
        /// </summary>
        public class ClassMetadata
        {
            public static ClassMetadata Instance
            {
                get
                {
                    return _instance;
                }
            }
            #region Properties and field metadata
            public CymeVik.Common.Core.Entities.PropertyMetadata DataViewItemDefinitionId = new CymeVik.Common.Core.Entities.PropertyMetadata("DataViewItemDefinitionId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata DataSetOutputVariableId = new CymeVik.Common.Core.Entities.PropertyMetadata("DataSetOutputVariableId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata DataSetId = new CymeVik.Common.Core.Entities.PropertyMetadata("DataSetId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata DataExportName = new CymeVik.Common.Core.Entities.PropertyMetadata("DataExportName", true, 80, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata RowVersion = new CymeVik.Common.Core.Entities.PropertyMetadata("RowVersion", true, null, typeof(Binary), false);
            #endregion Properties and field metadata

            private ClassMetadata()
            {
            }

            private static readonly ClassMetadata _instance = new ClassMetadata();
        }
        #endregion Standard Metadata
    }
}
