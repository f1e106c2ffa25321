/*
 * LINQ to SQL entity for a row of dbo.NotificationLogArchive, holding project, interval and user
 * ids, a notification type id, an optional email id and an update date. The primary key is
 * composite: ProjectId, IntervalId, UserId and LastUpdateDate. Setters raise PersistenceBase's
 * changing and changed notifications around a write only when the value differs. Because each
 * Column names its Storage field, LINQ to SQL fills the fields directly when loading, bypassing
 * these setters.
 */
using System.Data;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Batch
{
    [Table(Name = "dbo.NotificationLogArchive")]
    public class NotificationLogArchive : PersistenceBase
    {
		private int _projectId;
		
		private int _intervalId;
		
		private int _userId;
		
		private int? _emailId;
		
		private System.DateTime _lastUpdateDate;
		
		private int _notificationTypeId;

        public ClassMetadata Metadata
        { 
            get 
            {
                return ClassMetadata.Instance; 
            } 
        }

        /// <summary>
        /// Returns a cached typeof result rather than GetType(), so it reports
        /// NotificationLogArchive even for a subclass instance.
        /// </summary>
        public override System.Type GetEntityType()
        {
            return _type;
        }

		[DebuggerStepThrough()]
		public NotificationLogArchive()
		{
		}

        /// <summary>
        /// Clears the inherited IsModified flag without touching any value.
        /// </summary>
        public void Reset()
		{
            IsModified = false;
		}

		/// <summary>
		/// Shallow copy via MemberwiseClone. The fields declared here are all value types, so the
		/// copy's column values are independent of the original.
		/// </summary>
		public NotificationLogArchive Clone()
		{
            return (NotificationLogArchive)this.MemberwiseClone();
		}

        [Column(Name = "ProjectId", Storage = "_projectId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
		public int ProjectId
		{
            get { return _projectId; }
			set
			{
				// An equal value skips both notifications, so reassigning a column to its current
				// value raises nothing.
				if ((_projectId != value))
				{
                    OnPropertyChanging("ProjectId");
					_projectId = value;
                    OnPropertyChanged("ProjectId");
				}
			}
		}
		
		[Column(Name = "IntervalId", Storage = "_intervalId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
		public int IntervalId
		{
            get { return _intervalId; }
			set
			{
				if ((_intervalId != value))
				{
                    OnPropertyChanging("IntervalId");
					_intervalId = value;
                    OnPropertyChanged("IntervalId");
				}
			}
		}
		
		[Column(Name = "UserId", Storage = "_userId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
		public int UserId
		{
            get { return _userId; }
			set
			{
				if ((_userId != value))
				{
                    OnPropertyChanging("UserId");
					_userId = value;
                    OnPropertyChanged("UserId");
				}
			}
		}
		
		/// <summary>
		/// The only column here that allows NULL, mirrored by int?.
		/// </summary>
		[Column(Name = "EmailId", Storage = "_emailId", DbType = "int")]
		public int? EmailId
		{
            get { return _emailId; }
			set
			{
				if ((_emailId != value))
				{
                    OnPropertyChanging("EmailId");
					_emailId = value;
                    OnPropertyChanged("EmailId");
				}
			}
		}
		
		/// <summary>
		/// Part of the primary key even though it is an update date, so changing it changes the
		/// row's identity.
		/// </summary>
		[Column(Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
		public System.DateTime LastUpdateDate
		{
            get { return _lastUpdateDate; }
			set
			{
				if ((_lastUpdateDate != value))
				{
                    OnPropertyChanging("LastUpdateDate");
					_lastUpdateDate = value;
                    OnPropertyChanged("LastUpdateDate");
				}
			}
		}
		
		[Column(Name = "NotificationTypeId", Storage = "_notificationTypeId", DbType = "int NOT NULL", CanBeNull = false)]
		public int NotificationTypeId
		{
            get { return _notificationTypeId; }
			set
			{
				if ((_notificationTypeId != value))
				{
                    OnPropertyChanging("NotificationTypeId");
					_notificationTypeId = value;
                    OnPropertyChanged("NotificationTypeId");
				}
			}
		}

        public class ClassMetadata
        {
            private ClassMetadata() { }

            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int), false);
            public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, null, typeof(int), false);
            public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int), false);
            public PropertyMetadata EmailId = new PropertyMetadata("EmailId", false, null, typeof(int), false);
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(System.DateTime), false);
            public PropertyMetadata NotificationTypeId = new PropertyMetadata("NotificationTypeId", true, null, typeof(int), false);

            private static readonly ClassMetadata _instance = new ClassMetadata();
        }

		private static readonly System.Type _type = typeof(NotificationLogArchive);
	}
}
