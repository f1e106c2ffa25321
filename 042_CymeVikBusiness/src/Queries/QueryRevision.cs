/*
 * Maps one row of dbo.QueryRevision for LINQ to SQL, recording an action a user took on a query at
 * a given time. QueryId and ActionDate form the composite key. The stored codes ActionTaken,
 * TypeId and StatusId are exposed again as enums by read-only properties. String columns are
 * normalized in their setters, and each setter raises the inherited notifications only on a real
 * change. One shared ClassMetadata instance describes the columns.
 */
using System;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Queries
{
    [Table(Name = "dbo.QueryRevision")]
    public class QueryRevision : PersistenceBase
    {
        #region Private Instance Fields

        /// <summary>
        /// Backing fields named as Storage in the Column attributes; LINQ to SQL fills these
        /// directly when loading, bypassing the setters.
        /// </summary>
        private int _queryId;
        private DateTime _actionDate;
        private int _userId;
        private string _actionTaken;
        private int? _typeId;
        private int? _statusId;
        private string _description;
        private string _comment;

        #endregion

        #region Enum Properties

        public ChangeAction ChangeAction
        {
            // Converted from the ActionTaken code by ChangeActionUtils.Convert on every read; no
            // result is kept.
            get { return ChangeActionUtils.Convert(ActionTaken); }
        }

        public QueryStatus Status
        {
            // A null StatusId reads as (QueryStatus)0, so a missing status and a stored 0 look the
            // same here.
            get { return (QueryStatus)(StatusId.HasValue ? StatusId.Value : 0); }
        }

        public QueryType Type
        {
            // Same rule as Status: a null TypeId gives (QueryType)0.
            get { return (QueryType)(TypeId.HasValue ? TypeId.Value : 0); }
        }

        #endregion

        #region Other Properties

        /// <summary>
        /// Not mapped to any column, so it is never saved; it holds only what a caller assigns.
        /// </summary>
        public string Username { get; set; }

        #endregion

        #region Persisted Properties

        [Column(Name = "QueryId", Storage = "_queryId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int QueryId
        {
            get { return _queryId; }
            set
            {
                if (_queryId != value)
                {
                    OnPropertyChanging("QueryId");
                    _queryId = value;
                    OnPropertyChanged("QueryId");
                }
            }
        }

        /// <summary>
        /// Second key column: the pair of QueryId and ActionDate identifies a revision, so two
        /// actions on one query need distinct datetimes to get distinct keys.
        /// </summary>
        [Column(Name = "ActionDate", Storage = "_actionDate", DbType = "datetime NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public DateTime ActionDate
        {
            get { return _actionDate; }
            set
            {
                if (_actionDate != value)
                {
                    OnPropertyChanging("ActionDate");
                    _actionDate = value;
                    OnPropertyChanged("ActionDate");
                }
            }
        }

        [Column(Name = "UserId", Storage = "_userId", DbType = "int NOT NULL", CanBeNull = false)]
        public int UserId
        {
            get { return _userId; }
            set
            {
                if (_userId != value)
                {
                    OnPropertyChanging("UserId");
                    _userId = value;
                    OnPropertyChanged("UserId");
                }
            }
        }

        [Column(Name = "ActionTaken", Storage = "_actionTaken", DbType = "char(1) NOT NULL", CanBeNull = false)]
        public string ActionTaken
        {
            get { return _actionTaken; }
            set
            {
                // Normalization runs before the comparison, so text that normalizes to the stored
                // value raises no notification.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_actionTaken != value)
                {
                    OnPropertyChanging("ActionTaken");
                    _actionTaken = value;
                    OnPropertyChanged("ActionTaken");
                }
            }
        }

        [Column(Name = "TypeId", Storage = "_typeId", DbType = "int")]
        public int? TypeId
        {
            get { return _typeId; }
            set
            {
                // Lifted int? comparison: null against null counts as equal and raises nothing,
                // while null against 0 counts as a change.
                if (_typeId != value)
                {
                    OnPropertyChanging("TypeId");
                    _typeId = value;
                    OnPropertyChanged("TypeId");
                }
            }
        }

        [Column(Name = "StatusId", Storage = "_statusId", DbType = "int")]
        public int? StatusId
        {
            get { return _statusId; }
            set
            {
                if (_statusId != value)
                {
                    OnPropertyChanging("StatusId");
                    _statusId = value;
                    OnPropertyChanged("StatusId");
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

        [Column(Name = "Comment", Storage = "_comment", DbType = "varchar(500)")]
        public string Comment
        {
            get { return _comment; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_comment != value)
                {
                    OnPropertyChanging("Comment");
                    _comment = value;
                    OnPropertyChanged("Comment");
                }
            }
        }

        #endregion

        #region Schema Desciptions

        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }

        /// <summary>
        /// The second argument follows each column's NOT NULL flag and the third its declared
        /// length. ActionTaken is true with 1 for char(1) NOT NULL, and Description is false with
        /// 500 for nullable varchar(500).
        /// </summary>
        public class ClassMetadata
        {
            public PropertyMetadata QueryId = new PropertyMetadata("QueryId", true, null, typeof(int));
            public PropertyMetadata ActionDate = new PropertyMetadata("ActionDate", true, null, typeof(DateTime));
            public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int));
            public PropertyMetadata ActionTaken = new PropertyMetadata("ActionTaken", true, 1, typeof(string));
            public PropertyMetadata TypeId = new PropertyMetadata("TypeId", false, null, typeof(int));
            public PropertyMetadata StatusId = new PropertyMetadata("StatusId", false, null, typeof(int));
            public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string));
            public PropertyMetadata Comment = new PropertyMetadata("Comment", false, 500, typeof(string));

            #region Singleton Initialization

            private ClassMetadata() { }
            private static readonly ClassMetadata _instance = new ClassMetadata();

            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            #endregion
        }

        #endregion

        #region Common Code that should be generated

        private static readonly Type _type = typeof(QueryRevision);

        /// <summary>
        /// Returns the cached typeof, so derived instances still report QueryRevision.
        /// </summary>
        public override Type GetEntityType()
        {
            return _type;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public QueryRevision() { }

        //Reset flag for ChangeTracking support
        public void Reset()
        {
            // Clears only the modified flag; field values are untouched.
            IsModified = false;
        }

        public QueryRevision Clone()
        {
            // MemberwiseClone copies every field, inherited ones included, so the modified state
            // carries over to the copy.
            var copy = (QueryRevision)this.MemberwiseClone();
            return copy;
        }

        #endregion
    }
}
