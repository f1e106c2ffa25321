/*
 * Maps one row of dbo.DataSetInterval to a LINQ to SQL entity that ties a data set to optional
 * input and output interval ids. DataSetIntervalId is the database-generated primary key and
 * RowVersion is the version column, so LINQ to SQL fills both from the database and checks
 * RowVersion when it updates or deletes the row. As in the input-variable record, setters notify
 * only on real changes, and a _rowVersion equal to DefaultRowVersion makes IsInsert true.
 * ClassMetadata exposes per-property metadata through a single instance.
 */
using System;
using System.Diagnostics;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.DataSets
{
    /// <summary>
    /// The Table attribute is what lets a LINQ to SQL DataContext query and persist this class as
    /// rows of dbo.DataSetInterval.
    /// </summary>
    [Table(Name="dbo.DataSetInterval")]
    public class DataSetInterval : PersistenceBase
    {
        private int _dataSetIntervalId;
        private int _dataSetId;
        private int? _intervalId;
        private int? _outputIntervalId;

        /// <summary>
        /// Get-only: every instance returns the same ClassMetadata.Instance.
        /// </summary>
        public ClassMetadata Metadata
        {
            get
            {
                return ClassMetadata.Instance;
            }
        }

        public override Type GetEntityType()
        {
            return _type;
        }

        /// <summary>
        /// A new instance counts as an insert until a different version arrives, for example when
        /// the row is loaded or refreshed from the table.
        /// </summary>
        private Binary _rowVersion = DefaultRowVersion;
        [DebuggerStepThrough]
        public DataSetInterval()
        {
        }

        /// <summary>
        /// Returns true if the entity is to be inserted - false if this entity already exists.
        /// </summary>
        /// <returns>
        /// True if the entity is to be inserted - false if it already exists.
        /// </returns>
        public bool IsInsert()
        {
            // Binary equality compares bytes, so both a null version and any copy of
            // DefaultRowVersion mean the row is still to be inserted.
            return _rowVersion == null || _rowVersion == DefaultRowVersion;
        }

        /// <summary>
        /// Marks the entity to be inserted upon <see cref="PersistenceManager.PersistChanges"/>.
        /// </summary>
        public void MarkAsNew()
        {
            // Sets the field directly, without raising notifications or changing IsModified.
            _rowVersion = DefaultRowVersion;
        }

        /// <summary>
        /// Clears the modified flag of this entity.
        /// </summary>
        public void Reset()
        {
            this.IsModified = false;
        }


        /// <summary>
        /// Clones this instance.  <b>Note:</b> Use this cautiously as it does 
        /// NOT establish any parent-child relationships within this clone. This method 
        /// simply performs a memberwise clone of all properties of the current object instance.
        /// </summary>
        public DataSetInterval Clone()
        {
            // The copy shares the original's key and _rowVersion, so it points at the same
            // database row and gives the same IsInsert() result.
            return (DataSetInterval) MemberwiseClone();
        }

        /// <summary>
        /// IDENTITY together with IsDbGenerated means the database assigns this key on insert and
        /// LINQ to SQL reads it back; a value set before insert is not the one that gets stored.
        /// </summary>
        [Column(Name="DataSetIntervalId", Storage="_dataSetIntervalId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
        public int DataSetIntervalId
        {
            get
            {
                return _dataSetIntervalId;
            }
            set
            {
                // Equal values are ignored, so reassigning the same id raises no notifications.
                if ((_dataSetIntervalId != value))
                {
                    this.OnPropertyChanging("DataSetIntervalId");
                    this._dataSetIntervalId = value;
                    this.OnPropertyChanged("DataSetIntervalId");
                }
            }
        }

        [Column(Name="DataSetId", Storage="_dataSetId", DbType="int NOT NULL", CanBeNull=false)]
        public int DataSetId
        {
            get
            {
                return _dataSetId;
            }
            set
            {
                if ((_dataSetId != value))
                {
                    this.OnPropertyChanging("DataSetId");
                    this._dataSetId = value;
                    this.OnPropertyChanged("DataSetId");
                }
            }
        }

        /// <summary>
        /// The lifted Nullable&lt;int&gt; comparison treats null-to-null as no change, while 3 to
        /// null counts as one.
        /// </summary>
        [Column(Name="IntervalId", Storage="_intervalId", DbType="int")]
        public int? IntervalId
        {
            get
            {
                return _intervalId;
            }
            set
            {
                if ((_intervalId != value))
                {
                    this.OnPropertyChanging("IntervalId");
                    this._intervalId = value;
                    this.OnPropertyChanged("IntervalId");
                }
            }
        }

        [Column(Name="OutputIntervalId", Storage="_outputIntervalId", DbType="int")]
        public int? OutputIntervalId
        {
            get
            {
                return _outputIntervalId;
            }
            set
            {
                if ((_outputIntervalId != value))
                {
                    this.OnPropertyChanging("OutputIntervalId");
                    this._outputIntervalId = value;
                    this.OnPropertyChanged("OutputIntervalId");
                }
            }
        }

        /// <summary>
        /// IsVersion makes this timestamp the concurrency check: an update or delete fails if the
        /// stored value no longer matches the one held here.
        /// </summary>
        [Column(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
        public Binary RowVersion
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
                    this._rowVersion = value;
                    this.OnPropertyChanged("RowVersion");
                }
            }
        }

        /// <summary>
        /// Cached once and returned by GetEntityType for every instance.
        /// </summary>
        private static readonly Type _type = typeof(DataSetInterval);

        public class ClassMetadata
        {
            private ClassMetadata()
            {
            }

            /// <summary>
            /// Gets the singleton instance of the object.
            /// </summary>
            /// <value>The instance.</value>
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            /// <summary>
            /// As in the input-variable metadata, the second argument is true only for the NOT NULL
            /// columns, and the third is null because no column here is a string.
            /// </summary>
            public PropertyMetadata DataSetIntervalId = new PropertyMetadata("DataSetIntervalId", true, null, typeof(int), false);

            public PropertyMetadata DataSetId = new PropertyMetadata("DataSetId", true, null, typeof(int), false);

            public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", false, null, typeof(int), false);

            public PropertyMetadata OutputIntervalId = new PropertyMetadata("OutputIntervalId", false, null, typeof(int), false);

            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary), false);

            /// <summary>
            /// Created once by the static initializer; Instance always returns this object.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();
        }
    }
}
