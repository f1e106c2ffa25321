/*
 * Maps rows of dbo.NotificationLogArchive to a LINQ to SQL entity holding a user, project,
 * interval, notification type, last update date and success flag. The primary key spans UserId,
 * ProjectId and LastUpdateDate, none generated by the database, so the caller must set all three
 * and a user and project can hold one row per distinct timestamp. Setters raise PersistenceBase
 * change events only when the value really changes, and ClassMetadata is a shared singleton
 * describing every column.
 */
namespace CymeVik.Business.Subjects {
    using System;
    using System.Data;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Diagnostics;
    using CymeVik.Business.Core;
    using CymeVik.Business.Security;
    using CymeVik.Common.Core.Entities;
    
    
    [Table(Name="dbo.NotificationLogArchive")]
    public class NotificationLogArchive : PersistenceBase {
        
        private static readonly Type _type = typeof(NotificationLogArchive);
        
        private int _userId;
        
        private int _projectId;
        
        private int _intervalId;
        
        /// <summary>
        /// Part of the key; SQL Server datetime keeps only about 1/300 of a second, so a value with
        /// finer ticks comes back rounded after a save and may no longer equal the in-memory key.
        /// </summary>
        private System.DateTime _lastUpdateDate;
        
        private int _notificationTypeId;
        
        private bool _wasSuccessful;
        public ClassMetadata Metadata {
          get { return ClassMetadata.Instance; }
        }
    
        public override Type GetEntityType() {
            return _type;
        }
        
        [DebuggerStepThrough()]
        public NotificationLogArchive() {
        }

        public void Reset() {
            IsModified = false;
        }

        /// <summary>
        /// Every field here is a value type, so the copy's columns are fully independent of the
        /// original's and no change events are raised while copying.
        /// </summary>
        public NotificationLogArchive Clone() {
            NotificationLogArchive clone;
            clone = ((NotificationLogArchive)(this.MemberwiseClone()));
            return clone;
        }
        
        [Column(Name="UserId", Storage="_userId", DbType="int NOT NULL", IsPrimaryKey=true)]
        public int UserId {
            get {
                return this._userId;
            }
            set {
                if ((this._userId != value)) {
                    this.OnPropertyChanging("UserId");
                    this._userId = value;
                    this.OnPropertyChanged("UserId");
                }
            }
        }
        
        [Column(Name="ProjectId", Storage="_projectId", DbType="int NOT NULL", IsPrimaryKey=true)]
        public int ProjectId {
            get {
                return this._projectId;
            }
            set {
                if ((this._projectId != value)) {
                    this.OnPropertyChanging("ProjectId");
                    this._projectId = value;
                    this.OnPropertyChanged("ProjectId");
                }
            }
        }
        
        /// <summary>
        /// Required but outside the key, so changing IntervalId updates the row rather than
        /// identifying a different one.
        /// </summary>
        [Column(Name="IntervalId", Storage="_intervalId", DbType="int NOT NULL")]
        public int IntervalId {
            get {
                return this._intervalId;
            }
            set {
                if ((this._intervalId != value)) {
                    this.OnPropertyChanging("IntervalId");
                    this._intervalId = value;
                    this.OnPropertyChanged("IntervalId");
                }
            }
        }
        
        [Column(Name="LastUpdateDate", Storage="_lastUpdateDate", DbType="datetime NOT NULL", IsPrimaryKey=true)]
        public System.DateTime LastUpdateDate {
            get {
                return this._lastUpdateDate;
            }
            set {
                // DateTime inequality compares ticks only, so assigning the same instant with a
                // different Kind raises no events and keeps the old Kind.
                if ((this._lastUpdateDate != value)) {
                    this.OnPropertyChanging("LastUpdateDate");
                    this._lastUpdateDate = value;
                    this.OnPropertyChanged("LastUpdateDate");
                }
            }
        }
        
        [Column(Name="NotificationTypeId", Storage="_notificationTypeId", DbType="int NOT NULL")]
        public int NotificationTypeId {
            get {
                return this._notificationTypeId;
            }
            set {
                if ((this._notificationTypeId != value)) {
                    this.OnPropertyChanging("NotificationTypeId");
                    this._notificationTypeId = value;
                    this.OnPropertyChanged("NotificationTypeId");
                }
            }
        }
        
        /// <summary>
        /// The column is tinyint while the property is bool, so reads and writes depend on LINQ to
        /// SQL converting between the two.
        /// </summary>
        [Column(Name="WasSuccessful", Storage="_wasSuccessful", DbType="tinyint NOT NULL")]
        public bool WasSuccessful {
            get {
                return this._wasSuccessful;
            }
            set {
                if ((this._wasSuccessful != value)) {
                    this.OnPropertyChanging("WasSuccessful");
                    this._wasSuccessful = value;
                    this.OnPropertyChanged("WasSuccessful");
                }
            }
        }

        private void UpdateChildrensPrimaryKey() {
        }

        public class ClassMetadata {

          private ClassMetadata() { }

          private static readonly ClassMetadata _instance = new ClassMetadata();

          public static ClassMetadata Instance {
            get {
              return _instance;
            }
          }

          /// <summary>
          /// The flag is true for all six columns, matching that every column is NOT NULL; it is
          /// also set for IntervalId and NotificationTypeId, so it does not mark the key.
          /// </summary>
          public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(Int32));
          public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(Int32));
          public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, null, typeof(Int32));
          public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(System.DateTime));
          public PropertyMetadata NotificationTypeId = new PropertyMetadata("NotificationTypeId", true, null, typeof(Int32));
          public PropertyMetadata WasSuccessful = new PropertyMetadata("WasSuccessful", true, null, typeof(Boolean));
        }
    }
}
