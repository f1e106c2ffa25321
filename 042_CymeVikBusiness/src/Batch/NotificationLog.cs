/*
 * Maps one row of dbo.NotificationLog for LINQ to SQL, keyed by the UserId and ProjectId pair,
 * with interval, email, seconds-from-baseline, notification type and last update columns. Each
 * setter raises OnPropertyChanging and OnPropertyChanged from PersistenceBase only when the new
 * value differs. The nested ClassMetadata singleton holds one PropertyMetadata object per column.
 */
using System;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Batch
{
    [System.Data.Linq.Mapping.TableAttribute(Name="dbo.NotificationLog")]
    public class NotificationLog : PersistenceBase
    {

        #region Private Members

        /// <summary>
        /// Static Type returned by the GetEntityType override.
        /// </summary>
        private static readonly Type _type = typeof(NotificationLog);

        private int _userId;

        private int _projectId;

        private int _intervalId;

        /// <summary>
        /// Nullable because EmailId is the only column here mapped without NOT NULL, so a row can
        /// exist with no email.
        /// </summary>
        private System.Nullable<int> _emailId;

        /// <summary>
        /// A 64-bit count, matching the bigint column.
        /// </summary>
        private long _secondsFromBaseline;

        private int _notificationTypeId;

        private System.DateTime _lastUpdateDate;

        #endregion

        // Used in DAO for clarity purposes
        public bool IsInsert()
        {
            // Returns false for every instance, whatever the entity's state.
            return false;
        }

        /// <summary>
        /// Returns the shared ClassMetadata instance, so every entity exposes the same metadata
        /// object.
        /// </summary>
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }

        /// <summary>
        /// The debugger steps over this empty constructor; all fields start at their defaults, so
        /// the keys are 0 and EmailId is null until set.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public NotificationLog()
        {
        }

        #region Public Members

        public override Type GetEntityType()
        {
            return _type;
        }

        /// <summary>
        /// Reset the base class's IsModified flag to false.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }

        /// <summary>
        /// Create a new object describing a copied version of this entity.
        /// </summary>
        public NotificationLog Clone()
        {
            // MemberwiseClone makes a shallow copy; the fields declared here are all value types,
            // so the copy shares none of them, while any reference held in base-class fields would
            // be shared.
            NotificationLog copy = ((NotificationLog)(this.MemberwiseClone()));
            
            return copy;
        }

        /// <summary>
        /// UserId and ProjectId are both marked IsPrimaryKey, so together they form a composite key
        /// with one row per user and project.
        /// </summary>
        [System.Data.Linq.Mapping.ColumnAttribute(Name="UserId", Storage="_userId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
        public int UserId
        {
            get
            {
                return this._userId;
            }
            set
            {
                // The equality check keeps an assignment of the current value from raising change
                // notifications.
                if ((this._userId != value))
                {
                    this.OnPropertyChanging("UserId");
                    this._userId = value;
                    this.OnPropertyChanged("UserId");
                }
            }
        }
        
        [System.Data.Linq.Mapping.ColumnAttribute(Name="ProjectId", Storage="_projectId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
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

        /// <summary>
        /// IntervalId is not part of the key, so a user and project pair holds only one interval
        /// value at a time.
        /// </summary>
        [System.Data.Linq.Mapping.ColumnAttribute(Name="IntervalId", Storage="_intervalId", DbType="int NOT NULL", CanBeNull=false)]
        public int IntervalId
        {
            get
            {
                return this._intervalId;
            }
            set
            {
                if ((this._intervalId != value))
                {
                    this.OnPropertyChanging("IntervalId");
                    this._intervalId = value;
                    this.OnPropertyChanged("IntervalId");
                }
            }
        }

        [System.Data.Linq.Mapping.ColumnAttribute(Name="EmailId", Storage="_emailId", DbType="int")]
        public System.Nullable<int> EmailId
        {
            get
            {
                return this._emailId;
            }
            set
            {
                // Comparison of nullable ints is lifted: null against null counts as equal and
                // null against a number does not, so moving between null and a value raises
                // notifications.
                if ((this._emailId != value))
                {
                    this.OnPropertyChanging("EmailId");
                    this._emailId = value;
                    this.OnPropertyChanged("EmailId");
                }
            }
        }

        /// <summary>
        /// SecondsFromBaseline exists only in this table; the archive entity has no such column.
        /// </summary>
        [System.Data.Linq.Mapping.ColumnAttribute(Name="SecondsFromBaseline", Storage="_secondsFromBaseline", DbType="bigint NOT NULL", CanBeNull=false)]
        public long SecondsFromBaseline
        {
            get
            {
                return this._secondsFromBaseline;
            }
            set
            {
                if ((this._secondsFromBaseline != value))
                {
                    this.OnPropertyChanging("SecondsFromBaseline");
                    this._secondsFromBaseline = value;
                    this.OnPropertyChanged("SecondsFromBaseline");
                }
            }
        }

        [System.Data.Linq.Mapping.ColumnAttribute(Name="NotificationTypeId", Storage="_notificationTypeId", DbType="int NOT NULL", CanBeNull=false)]
        public int NotificationTypeId
        {
            get
            {
                return this._notificationTypeId;
            }
            set
            {
                if ((this._notificationTypeId != value))
                {
                    this.OnPropertyChanging("NotificationTypeId");
                    this._notificationTypeId = value;
                    this.OnPropertyChanged("NotificationTypeId");
                }
            }
        }

        /// <summary>
        /// LastUpdateDate is a plain column here, while the archive entity makes it part of its
        /// key.
        /// </summary>
        [System.Data.Linq.Mapping.ColumnAttribute(Name="LastUpdateDate", Storage="_lastUpdateDate", DbType="datetime NOT NULL", CanBeNull=false)]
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

        #endregion

        #region ClassMetadata Definition

        /// <summary>
        /// Singleton reached through Instance; the private constructor stops other instances, and
        /// the static field is set when the class is first used.
        /// </summary>
        public class ClassMetadata
        {
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            private ClassMetadata() { }

            private static readonly ClassMetadata _instance = new ClassMetadata();

            /// <summary>
            /// Each field names one property; the second argument is true for every column except
            /// EmailId, the only column mapped as nullable, and the fourth gives the CLR type,
            /// Int64 for SecondsFromBaseline.
            /// </summary>
            public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(Int32), false);
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(Int32), false);
			public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, null, typeof(Int32), false);
			public PropertyMetadata EmailId = new PropertyMetadata("EmailId", false, null, typeof(Int32), false);
			public PropertyMetadata SecondsFromBaseline = new PropertyMetadata("SecondsFromBaseline", true, null, typeof(Int64), false);
			public PropertyMetadata NotificationTypeId = new PropertyMetadata("NotificationTypeId", true, null, typeof(Int32), false);
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
		}
        #endregion
    }
}
