/*
 * Maps one row of dbo.NotificationLogArchive for LINQ to SQL, with the same columns as
 * NotificationLog except SecondsFromBaseline, and without IsInsert. Its key is UserId, ProjectId
 * and LastUpdateDate, so one user and project can hold many archived rows that differ by
 * timestamp. Setters raise PersistenceBase change notifications only on a real change, and
 * ClassMetadata gives one PropertyMetadata per column.
 */
using System;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Batch
{
    [System.Data.Linq.Mapping.TableAttribute(Name="dbo.NotificationLogArchive")]
    public class NotificationLogArchive : PersistenceBase
    {
        #region Private Members

        private static readonly Type _type = typeof(NotificationLogArchive);


		
		private int _userId;
		
		private int _projectId;
		
		private int _intervalId;
		
		/// <summary>
		/// The only nullable column, so an archived row may have no email.
		/// </summary>
		private System.Nullable<int> _emailId;
		
		private System.DateTime _lastUpdateDate;
		
		private int _notificationTypeId;
		
        #endregion

		/// <summary>
		/// The same ClassMetadata singleton for every archive entity.
		/// </summary>
		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		[System.Diagnostics.DebuggerStepThrough]
		public NotificationLogArchive()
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
        public NotificationLogArchive Clone()
        {
            // Shallow copy; every field declared here is a value type, so the copy shares none of
            // them with the original.
            NotificationLogArchive copy = ((NotificationLogArchive)(this.MemberwiseClone()));
            
            return copy;
        }

		[System.Data.Linq.Mapping.ColumnAttribute(Name="UserId", Storage="_userId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int UserId
		{
			get
			{
				return this._userId;
			}
			set
			{
				// Setting the current value again raises no change notification.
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
				// Nullable comparison: null to null counts as equal, null to a number counts as a
				// change.
				if ((this._emailId != value))
				{
					this.OnPropertyChanging("EmailId");
					this._emailId = value;
					this.OnPropertyChanged("EmailId");
				}
			}
		}
		
		/// <summary>
		/// Part of the composite key here, unlike in NotificationLog, so two rows for the same user
		/// and project are told apart by this timestamp, and changing it on a loaded row changes
		/// its key.
		/// </summary>
		[System.Data.Linq.Mapping.ColumnAttribute(Name="LastUpdateDate", Storage="_lastUpdateDate", DbType="datetime NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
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

        #endregion

        #region ClassMetadata Definition

        /// <summary>
        /// The private constructor and static field make Instance the only ClassMetadata object.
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
			/// The second argument is true for every field except EmailId, matching the one
			/// nullable column; there is no entry for SecondsFromBaseline because this table lacks
			/// it.
			/// </summary>
			public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(Int32), false);
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(Int32), false);
			public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, null, typeof(Int32), false);
			public PropertyMetadata EmailId = new PropertyMetadata("EmailId", false, null, typeof(Int32), false);
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
			public PropertyMetadata NotificationTypeId = new PropertyMetadata("NotificationTypeId", true, null, typeof(Int32), false);
        }
		#endregion
	}
}
