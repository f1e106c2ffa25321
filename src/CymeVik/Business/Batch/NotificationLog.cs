/*
 * Maps one row of the dbo.NotificationLog table for LINQ to SQL, keyed by the combination of
 * ProjectId, IntervalId and UserId, and records the email, notification type, seconds offset and
 * last update for that key. Each setter raises OnPropertyChanging before writing the field and
 * OnPropertyChanged after, and does neither when the value is unchanged, so listeners in the base
 * class see only real changes. A singleton ClassMetadata lists the same columns for code that
 * inspects entities by name.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Batch
{
    [Table(Name = "dbo.NotificationLog")]
    public class NotificationLog : PersistenceBase
    {
        #region Construction and Initialization

        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }

        /// <summary>
        /// Returns a type cached in a static field, so a subclass that does not override this still
        /// reports NotificationLog.
        /// </summary>
        public override Type GetEntityType()
        {
            return _type;
        }

        [DebuggerStepThrough]
        public NotificationLog()
        {
        }

        /// <summary>
        /// Only clears the inherited IsModified flag; field values stay as they are.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy; every mapped field here is a value type, so the
        /// copy's column values can change without affecting the original, while base-class fields
        /// are copied the same shallow way.
        /// </summary>
        public NotificationLog Clone()
        {
            return (NotificationLog)MemberwiseClone();
        }

        #endregion Construction and Initialization

        #region Accessors and Mutators

        #region ProjectId

        private int _projectId;

        /// <summary>
        /// One of three key columns; Storage names the field, so LINQ to SQL loads it directly
        /// without passing through this setter and its notifications.
        /// </summary>
        [Column(Name = "ProjectId", Storage = "_projectId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int ProjectId
        {
            get { return _projectId; }

            set
            {
                if (_projectId != value)
                {
                    // Raised before the write so listeners still see the old value; every setter
                    // below keeps the same pairing and order.
                    OnPropertyChanging("ProjectId");
                    _projectId = value;
                    OnPropertyChanged("ProjectId");
                }
            }
        }

        #endregion ProjectId

        #region IntervalId

        private int _intervalId;

        [Column(Name = "IntervalId", Storage = "_intervalId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int IntervalId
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

        #endregion IntervalId

        #region UserId

        private int _userId;

        [Column(Name = "UserId", Storage = "_userId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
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

        #endregion UserId

        #region EmailId

        private int? _emailId;

        /// <summary>
        /// The only column mapped without NOT NULL, matching the nullable property; its setter uses
        /// lifted comparison, so null to a value counts as a change.
        /// </summary>
        [Column(Name = "EmailId", Storage = "_emailId", DbType = "int")]
        public int? EmailId
        {
            get { return _emailId; }

            set
            {
                int? oldValue = _emailId;

                if (oldValue != value)
                {
                    OnPropertyChanging("EmailId");
                    _emailId = value;
                    OnPropertyChanged("EmailId");
                }
            }
        }

        #endregion EmailId

        #region SecondsFromBaseline

        private long _secondsFromBaseline;

        /// <summary>
        /// Mapped as bigint to match the long property, so offsets beyond the int range are stored
        /// intact.
        /// </summary>
        [Column(Name = "SecondsFromBaseline", Storage = "_secondsFromBaseline", DbType = "bigint NOT NULL", CanBeNull = false)]
        public long SecondsFromBaseline
        {
            get { return _secondsFromBaseline; }

            set
            {
                if (_secondsFromBaseline != value)
                {
                    OnPropertyChanging("SecondsFromBaseline");
                    _secondsFromBaseline = value;
                    OnPropertyChanged("SecondsFromBaseline");
                }
            }
        }

        #endregion SecondsFromBaseline

        #region NotificationTypeId

        private int _notificationTypeId;

        [Column(Name = "NotificationTypeId", Storage = "_notificationTypeId", DbType = "int NOT NULL", CanBeNull = false)]
        public int NotificationTypeId
        {
            get { return _notificationTypeId; }

            set
            {
                if (_notificationTypeId != value)
                {
                    OnPropertyChanging("NotificationTypeId");
                    _notificationTypeId = value;
                    OnPropertyChanged("NotificationTypeId");
                }
            }
        }

        #endregion NotificationTypeId

        #region LastUpdateDate

        private DateTime _lastUpdateDate;

        [Column(Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false)]
        public DateTime LastUpdateDate
        {
            get { return _lastUpdateDate; }

            set
            {
                if (_lastUpdateDate != value)
                {
                    OnPropertyChanging("LastUpdateDate");
                    _lastUpdateDate = value;
                    OnPropertyChanged("LastUpdateDate");
                }
            }
        }

        #endregion LastUpdateDate

        #endregion Accessors and Mutators

        #region Entity Metadata

        /// <summary>
        /// Mirrors the mapped columns; the second argument is false only for EmailId, the one
        /// nullable column.
        /// </summary>
        public class ClassMetadata
        {
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int), false);
            public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, null, typeof(int), false);
            public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int), false);
            public PropertyMetadata EmailId = new PropertyMetadata("EmailId", false, null, typeof(int), false);
            public PropertyMetadata SecondsFromBaseline = new PropertyMetadata("SecondsFromBaseline", true, null, typeof(long), false);
            public PropertyMetadata NotificationTypeId = new PropertyMetadata("NotificationTypeId", true, null, typeof(int), false);
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);

            private ClassMetadata()
            {
            }

            /// <summary>
            /// Single shared copy, reached through Instance and the instance-level Metadata
            /// property.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();
        }

        #endregion

        /// <summary>
        /// Always returns false, regardless of key values or IsModified.
        /// </summary>
        public bool IsInsert()
        {
            return false;
        }

        /// <summary>
        /// Cached once for the class and returned by GetEntityType.
        /// </summary>
        private static readonly Type _type = typeof(NotificationLog);

    }
}
