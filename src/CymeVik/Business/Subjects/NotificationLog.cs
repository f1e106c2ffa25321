/*
 * Holds one row of dbo.NotificationLog as a LINQ to SQL entity, keyed by the pair of user and
 * project, with an interval id, its seconds from baseline, a notification type id, a success flag
 * and a last-update date. Each column property stores into the private field named in its Column
 * attribute. Each setter calls OnPropertyChanging and OnPropertyChanged only when the value
 * actually changes. ClassMetadata describes the same seven columns in one shared object, reached
 * from any row through Metadata.
 */
using System; 
using System.Data; 
using System.Data.Linq; 
using System.Data.Linq.Mapping; 
using System.Diagnostics; 
using CymeVik.Business.Core; 
using CymeVik.Common.Core; 
using CymeVik.Common.Core.Entities; 
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Subjects
{
	/// <summary>
	/// UserId and ProjectId are the only columns marked IsPrimaryKey, so that pair identifies a
	/// row, and changing either one points the entity at a different row.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name = "dbo.NotificationLog")]
	public class NotificationLog : PersistenceBase
	{
	    /// <summary>
	    /// Every instance returns the same ClassMetadata.Instance, so the metadata carries no
	    /// per-row state.
	    /// </summary>
	    public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

        /// <summary>
        /// Cached once per type so that GetEntityType returns the same Type object without
        /// repeating typeof.
        /// </summary>
        private static readonly Type _type = typeof(NotificationLog);
		
		private int _userId;
		
		private int _projectId;
		
		private int _intervalId;
		
		private long _secondsFromBaseline;
		
		private int _notificationTypeId;
		
		private bool _wasSuccessful;

		private DateTime _lastUpdateDate;
		
		
    
		public override Type GetEntityType()
		{
			return _type;
		}

		[global::System.Diagnostics.DebuggerStepThrough()]
		public NotificationLog()
		{
		}
		
		/// <summary>
		/// Clears only the modified flag; the column values stay as they are.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
		}
		
		/// <summary>
		/// MemberwiseClone makes a shallow copy. The fields declared here are all value types, so
		/// changing a column on the copy leaves the original as it was.
		/// </summary>
		public NotificationLog Clone()
		{
			var copy = (NotificationLog)MemberwiseClone();
			return copy;
		}
		
		/// <summary>
		/// The setter returns without raising either change event when the new value equals the
		/// stored one, and the setters of every column below work the same way.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute
			(Name="UserId", Storage="_userId", 
			DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false
			)]
		public int UserId
		{
			get { return this._userId; }
			set
			{
				if ((this._userId != value))
				{
					this.OnPropertyChanging("UserId");
					this._userId = value;
					this.OnPropertyChanged("UserId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute
			(Name="ProjectId", Storage="_projectId", 
			DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false
			)]
		public int ProjectId
		{
			get { return this._projectId; }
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
		/// IntervalId and the columns after it are not key columns, so they can change on an
		/// existing row without changing which row it is.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute
			(Name="IntervalId", Storage="_intervalId", 
			DbType="int NOT NULL", CanBeNull=false
			)]
		public int IntervalId
		{
			get { return this._intervalId; }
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute
			(Name="SecondsFromBaseline", Storage="_secondsFromBaseline", 
			DbType="bigint NOT NULL", CanBeNull=false
			)]
		public long SecondsFromBaseline
		{
			get { return this._secondsFromBaseline; }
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute
			(Name="NotificationTypeId", Storage="_notificationTypeId", 
			DbType="int NOT NULL", CanBeNull=false
			)]
		public int NotificationTypeId
		{
			get { return this._notificationTypeId; }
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
		/// The CLR bool is mapped to a tinyint column rather than bit, so the database holds it as
		/// a number.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute
			(Name="WasSuccessful", Storage="_wasSuccessful", 
			DbType="tinyint NOT NULL", CanBeNull=false
			)]
		public bool WasSuccessful
		{
			get { return this._wasSuccessful; }
			set
			{
				if ((this._wasSuccessful != value))
				{
					this.OnPropertyChanging("WasSuccessful");
					this._wasSuccessful = value;
					this.OnPropertyChanged("WasSuccessful");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute
			(Name="LastUpdateDate", Storage="_lastUpdateDate", 
			DbType="datetime NOT NULL", CanBeNull=false
			)]
		public DateTime LastUpdateDate
		{
			get { return this._lastUpdateDate; }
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
		
		private void UpdateChildrensPrimaryKey()
		{
		}
		
		/// <summary>
		/// A singleton: the constructor is private and Instance is the only object. It holds one
		/// PropertyMetadata per mapped column, with the column name and its CLR type, and these
		/// must be kept in step with the properties above when a column is added, renamed or
		/// retyped.
		/// </summary>
		public class ClassMetadata
		{
			private static readonly ClassMetadata _instance = new ClassMetadata();
			private ClassMetadata() { }
            public static ClassMetadata Instance { get { return _instance; } }
			
			public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof (int));

			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof (int));

			public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, null, typeof (int));

			/// <summary>
			/// Declared as long to match the property and its bigint column.
			/// </summary>
			public PropertyMetadata SecondsFromBaseline = new PropertyMetadata("SecondsFromBaseline", true, null, typeof (long));

			public PropertyMetadata NotificationTypeId = new PropertyMetadata("NotificationTypeId", true, null, typeof (int));

			public PropertyMetadata WasSuccessful = new PropertyMetadata("WasSuccessful", true, null, typeof (bool));

			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof (DateTime));
		}
	}
}
