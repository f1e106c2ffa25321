/*
 * Maps one row of the dbo.Filter table to an object through LINQ to SQL attributes, with a shared
 * metadata singleton whose entries mirror each column. Every setter compares the incoming value
 * with the stored field and, only when they differ, calls OnPropertyChanging, assigns the field,
 * then calls OnPropertyChanged. The four string setters first pass the value through StringUtils
 * and compare that result. Because each Column attribute names a Storage field, LINQ to SQL fills
 * those private fields directly when loading rows, so loading runs neither the setters nor their
 * notifications.
 */
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace CymeVik.Business.DataSets
{
    [Table(Name = "dbo.Filter")]
    public class Filter : PersistenceBase
    {
        /// <summary>
        /// Fixed to typeof(Filter), so GetEntityType reports Filter even for an instance of a
        /// derived class that does not override it.
        /// </summary>
        private static readonly Type _type = typeof(DataSets.Filter);

        #region Metadata
        /// <summary>
        /// Every Filter instance returns the same ClassMetadata object, so nothing reached through
        /// it is per-row.
        /// </summary>
        public Filter.ClassMetadata Metadata
        {
            get { return Filter.ClassMetadata.Instance; }
        }

        public class ClassMetadata
        {
            /// <summary>
            /// The arguments mirror the Column attributes below. The second is true exactly where
            /// the column is NOT NULL. The third is the varchar length (80 for FilterName, 3000 for
            /// Description, 0 for the two varchar(Max) columns) and null for non-string columns.
            /// These are literals, so a column change must be repeated here by hand.
            /// </summary>
            public PropertyMetadata FilterId = new PropertyMetadata("FilterId", true, null, typeof(int), false);
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int), false);
            public PropertyMetadata OutputIntervalGroupId = new PropertyMetadata("OutputIntervalGroupId", false, null, typeof(int), false);
            public PropertyMetadata IsForSubjectVariablesOnly = new PropertyMetadata("IsForSubjectVariablesOnly", true, null, typeof(bool), false);
            public PropertyMetadata FilterName = new PropertyMetadata("FilterName", true, 80, typeof(string), false);
            public PropertyMetadata Description = new PropertyMetadata("Description", false, 3000, typeof(string), false);
            public PropertyMetadata RawWhereClause = new PropertyMetadata("RawWhereClause", true, 0, typeof(string), false);
            public PropertyMetadata WhereClause = new PropertyMetadata("WhereClause", true, 0, typeof(string), false);
            public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(System.Guid), false);
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(System.DateTime), false);

            /// <summary>
            /// The private constructor and the static field make the object held in _instance the
            /// only ClassMetadata, created once before Instance first returns it.
            /// </summary>
            private ClassMetadata() { }
            private static readonly ClassMetadata _instance = new ClassMetadata();
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }
        }
        #endregion


        /// <summary>
        /// These fields are named by the Storage values of the Column attributes, so renaming one
        /// means changing the matching attribute string as well.
        /// </summary>
        private int _filterId;
        private int _projectId;
        /// <summary>
        /// int? matches the column's missing NOT NULL, while the other int fields back NOT NULL
        /// columns.
        /// </summary>
        private int? _outputIntervalGroupId;
        private bool _isForSubjectVariablesOnly;
        private string _filterName;
        private string _description;
        private string _rawWhereClause;
        private string _whereClause;
        private int _lastUpdateUserId;
        private System.DateTime _lastUpdateDate;

        /// <summary>
        /// Each new Filter gets a fresh Guid at construction, so an unsaved object already has a
        /// non-empty GlobalId. For a loaded row, LINQ to SQL overwrites this field with the stored
        /// value.
        /// </summary>
        private System.Guid _globalId = System.Guid.NewGuid();

        [DebuggerStepThrough()]
        public Filter()
        {
        }

        /// <summary>
        /// Only clears IsModified; field values, including GlobalId, are left as they are.
        /// </summary>
        public void Reset()
        {
            this.IsModified = false;
        }

        /// <summary>
        /// MemberwiseClone copies every field, including those declared in PersistenceBase, so the
        /// copy keeps the same FilterId and GlobalId and raises no change notifications. The string
        /// fields end up shared by reference. The as cast cannot yield null, because
        /// MemberwiseClone returns an object of the same runtime type.
        /// </summary>
        public Filter Clone()
        {
            return this.MemberwiseClone() as Filter;
        }

        public override Type GetEntityType()
        {
            return _type;
        }

        /// <summary>
        /// IsDbGenerated means the database assigns this identity on insert and LINQ to SQL reads
        /// it back; until then the field holds its default of 0.
        /// </summary>
        [Column(Name = "FilterId", Storage = "_filterId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int FilterId
        {
            get
            {
                return this._filterId;
            }
            set
            {
                // Assigning the value already held does nothing, so setting 5 over 5 raises
                // neither call. OnPropertyChanging runs while the field still holds the old value.
                if ((this._filterId != value))
                {
                    this.OnPropertyChanging("FilterId");
                    this._filterId = value;
                    this.OnPropertyChanged("FilterId");
                }
            }
        }

        [Column(Name = "ProjectId", Storage = "_projectId", DbType = "int NOT NULL", CanBeNull = false)]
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
                    this._projectId = value;
                    this.OnPropertyChanged("ProjectId");
                }
            }
        }

        [Column(Name = "OutputIntervalGroupId", Storage = "_outputIntervalGroupId", DbType = "int")]
        public int? OutputIntervalGroupId
        {
            get
            {
                return this._outputIntervalGroupId;
            }
            set
            {
                // The lifted != on int? treats two nulls as equal and null against a number as
                // different. Going from null to null raises nothing, null to 3 raises both calls,
                // and 3 back to null raises both again.
                if ((this._outputIntervalGroupId != value))
                {
                    this.OnPropertyChanging("OutputIntervalGroupId");
                    this._outputIntervalGroupId = value;
                    this.OnPropertyChanged("OutputIntervalGroupId");
                }
            }
        }

        [Column(Name = "IsForSubjectVariablesOnly", Storage = "_isForSubjectVariablesOnly", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool IsForSubjectVariablesOnly
        {
            get
            {
                return this._isForSubjectVariablesOnly;
            }
            set
            {
                if ((this._isForSubjectVariablesOnly != value))
                {
                    this.OnPropertyChanging("IsForSubjectVariablesOnly");
                    this._isForSubjectVariablesOnly = value;
                    this.OnPropertyChanged("IsForSubjectVariablesOnly");
                }
            }
        }

        [Column(Name = "FilterName", Storage = "_filterName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string FilterName
        {
            get
            {
                return this._filterName;
            }
            set
            {
                // Normalizing before the comparison means both the equality test and the stored
                // value use the StringUtils result, not the raw input. String != compares
                // contents, not references.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._filterName != value))
                {
                    this.OnPropertyChanging("FilterName");
                    this._filterName = value;
                    this.OnPropertyChanged("FilterName");
                }
            }
        }

        [Column(Name = "Description", Storage = "_description", DbType = "varchar(3000)")]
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

        [Column(Name = "RawWhereClause", Storage = "_rawWhereClause", DbType = "varchar(Max) NOT NULL", CanBeNull = false)]
        public string RawWhereClause
        {
            get
            {
                return this._rawWhereClause;
            }
            set
            {
                // Same normalize-then-compare order as FilterName. No setter checks length, so the
                // 0 in the metadata and varchar(Max) are not enforced here.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._rawWhereClause != value))
                {
                    this.OnPropertyChanging("RawWhereClause");
                    this._rawWhereClause = value;
                    this.OnPropertyChanged("RawWhereClause");
                }
            }
        }

        [Column(Name = "WhereClause", Storage = "_whereClause", DbType = "varchar(Max) NOT NULL", CanBeNull = false)]
        public string WhereClause
        {
            get
            {
                return this._whereClause;
            }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._whereClause != value))
                {
                    this.OnPropertyChanging("WhereClause");
                    this._whereClause = value;
                    this.OnPropertyChanged("WhereClause");
                }
            }
        }

        /// <summary>
        /// Setting a different Guid replaces the one generated at construction and raises both
        /// notifications.
        /// </summary>
        [Column(Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false)]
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
                    this._globalId = value;
                    this.OnPropertyChanged("GlobalId");
                }
            }
        }

        [Column(Name = "LastUpdateUserId", Storage = "_lastUpdateUserId", DbType = "int NOT NULL", CanBeNull = false)]
        public int LastUpdateUserId
        {
            get
            {
                return this._lastUpdateUserId;
            }
            set
            {
                if ((this._lastUpdateUserId != value))
                {
                    this.OnPropertyChanging("LastUpdateUserId");
                    this._lastUpdateUserId = value;
                    this.OnPropertyChanged("LastUpdateUserId");
                }
            }
        }

        /// <summary>
        /// DateTime != compares ticks only, so a value that differs from the stored one only in
        /// Kind counts as equal and raises nothing.
        /// </summary>
        [Column(Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false)]
        public System.DateTime LastUpdateDate
        {
            get
            {
                return this._lastUpdateDate;
            }
            set
            {
                if ((this._lastUpdateDate != value))
                {
                    this.OnPropertyChanging("LastUpdateDate");
                    this._lastUpdateDate = value;
                    this.OnPropertyChanged("LastUpdateDate");
                }
            }
        }
    }
}
