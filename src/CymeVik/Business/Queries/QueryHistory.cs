/*
 * Maps a row of dbo.QueryHistory onto an object for LINQ to SQL, keyed by QueryId and EventDate
 * together. It also holds an optional user id, integer status and reason codes, optional free-text
 * reason and an update date. Reason and Status expose those codes as QueryReason and QueryStatus
 * enums by casting through ReasonId and StatusId. The four-argument constructor builds a new event
 * with status Opened, while the parameterless one leaves every field at its default. Metadata
 * returns a shared ClassMetadata singleton, Reset clears IsModified and Clone makes a shallow
 * copy.
 */
using System;
using System.Diagnostics;
using CymeVik.Business.Core;
using System.Data.Linq.Mapping;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Queries
{
	/// <summary>
	/// Storage fields on the columns let LINQ to SQL load values without passing through the
	/// setters.
	/// </summary>
	[Table(Name="dbo.QueryHistory")]
	public class QueryHistory : PersistenceBase
	{
		#region Private properties
		
		/// <summary>
		/// _userId is the only nullable field; the others default to 0, DateTime.MinValue or null.
		/// </summary>
		private int			_queryId;
		private DateTime	_eventDate;
		private int?		_userId;
		private int			_statusId;
		private int			_reasonId;
		private string		_otherReason;
		private DateTime	_lastUpdateDate;

		#endregion

		/// <summary>
		/// Returns false unconditionally, whatever the key or field values.
		/// </summary>
		public bool IsInsert()
		{
			return false;
		}

		/// <summary>
		/// The casts are plain in both directions, so an integer with no matching QueryReason
		/// member still converts without error. Setting goes through ReasonId, so its equality
		/// check and change calls apply.
		/// </summary>
		public CymeVik.Common.Core.Enums.QueryReason Reason 
		{
			get { return (CymeVik.Common.Core.Enums.QueryReason) this.ReasonId; }
			set	{ this.ReasonId = (int) value; }
		}

		/// <summary>
		/// Casts the same way as Reason, but over StatusId.
		/// </summary>
		public CymeVik.Common.Core.Enums.QueryStatus Status
		{
			get { return (CymeVik.Common.Core.Enums.QueryStatus) this.StatusId; }
			set	{ this.StatusId = (int) value; }
		}
			
		/// <summary>
		/// Writes fields directly, so no change notifications fire and otherReason is not trimmed,
		/// unlike the OtherReason setter. Every new event starts with status Opened.
		/// </summary>
		public QueryHistory (int? userId, DateTime eventDate, CymeVik.Common.Core.Enums.QueryReason reason, string otherReason)
		{
			_userId			= userId;
			_eventDate		= eventDate;
			// Reason and Status go through the property setters, so ReasonId and StatusId raise
			// the changing and changed calls whenever the new code differs from the default 0.
			// QueryId and LastUpdateDate stay at their defaults.
			this.Reason		= reason;
			_otherReason	= otherReason;
			this.Status		= CymeVik.Common.Core.Enums.QueryStatus.Opened;
		}
			
		#region Public properties

		public ClassMetadata Metadata
		{ 
			get { return ClassMetadata.Instance; }
		}

		#endregion

		public override Type GetEntityType()
		{
			return _type;
		}

		#region Constructors

		[DebuggerStepThrough]
		public QueryHistory()
		{
		}

		#endregion
		#region Casting Methods
		#endregion
		#region Indexers
		#endregion
		#region Enumerators
		#endregion
		#region Public properties

		public void Reset()
		{
			IsModified		= false;
		}

		/// <summary>
		/// This is a shallow MemberwiseClone; the fields declared here are value types, a nullable
		/// int or a string, so the copy can be edited on its own.
		/// </summary>
		public QueryHistory Clone()
		{
			QueryHistory clone = (QueryHistory)	this.MemberwiseClone();
			return clone;
		}

		/// <summary>
		/// QueryId and EventDate form a two-column key and neither is database-generated. The
		/// constructor sets EventDate, while QueryId stays 0 until it is assigned.
		/// </summary>
		[Column(Name="QueryId", Storage="_queryId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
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
		[Column(Name="EventDate", Storage="_eventDate", DbType="datetime NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public DateTime EventDate
		{
			get { return _eventDate; }
			set
			{
				// DateTime inequality compares ticks only, so two values that differ only in Kind
				// count as equal and raise no change calls.
				if (_eventDate != value)
				{
					OnPropertyChanging("EventDate");
					_eventDate = value;
					OnPropertyChanged("EventDate");
				}
			}
		}
		[Column(Name="UserId", Storage="_userId", DbType="int")]
		public int? UserId
		{
			get { return _userId; }
			set
			{
				// The lifted != treats null and a number as different and two nulls as equal, so
				// assigning null to a null UserId raises nothing.
				if (_userId != value)
				{
					OnPropertyChanging("UserId");
					_userId = value;
					OnPropertyChanged("UserId");
				}
			}
		}
		[Column(Name="StatusId", Storage="_statusId", DbType="int NOT NULL", CanBeNull=false)]
		public int StatusId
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
		[Column(Name="ReasonId", Storage="_reasonId", DbType="int NOT NULL", CanBeNull=false)]
		public int ReasonId
		{
			get { return _reasonId; }
			set
			{
				if (_reasonId != value)
				{
					OnPropertyChanging("ReasonId");
					_reasonId = value;
					OnPropertyChanged("ReasonId");
				}
			}
		}
		[Column(Name="OtherReason", Storage="_otherReason", DbType="varchar(500)")]
		public string OtherReason
		{
			get { return _otherReason; }
			set
			{
				// The normalised value is compared and stored, so input that normalises to the
				// current text counts as unchanged.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_otherReason != value)
				{
					OnPropertyChanging("OtherReason");
					_otherReason = value;
					OnPropertyChanged("OtherReason");
				}
			}
		}
		[Column(Name="LastUpdateDate", Storage="_lastUpdateDate", DbType="datetime NOT NULL", CanBeNull=false)]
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
		#endregion
		#region Public methods

		#endregion

		#region Private function	
		private void UpdateChildrensPrimaryKey()
		{
		}
		#endregion

		#region TypeOf property

		private static readonly Type _type = typeof(QueryHistory);
		#endregion
		#region Metadata
		/// <summary>
		/// Singleton: the private constructor and the static readonly _instance give one shared
		/// object per process.
		/// </summary>
		public class ClassMetadata
		{
			#region Constructor

			private ClassMetadata() {}

			private static readonly ClassMetadata _instance = new ClassMetadata();

			/// <summary>
			/// Returns the instance of the class metadata
			/// </summary>
			public static ClassMetadata Instance
			{
				get
				{
					return _instance;
				}
			}

			#endregion

			public PropertyMetadata	QueryId = new PropertyMetadata("QueryId", true, null, typeof(Int32));
			public PropertyMetadata	EventDate = new PropertyMetadata("EventDate", true, null, typeof(DateTime));
			/// <summary>
			/// UserId is the only non-string entry with a false required flag, matching its
			/// nullable int column.
			/// </summary>
			public PropertyMetadata	UserId = new PropertyMetadata("UserId", false, null, typeof(Int32));
			public PropertyMetadata	StatusId = new PropertyMetadata("StatusId", true, null, typeof(Int32));
			public PropertyMetadata	ReasonId = new PropertyMetadata("ReasonId", true, null, typeof(Int32));
			public PropertyMetadata	OtherReason = new PropertyMetadata("OtherReason", false, 500, typeof(String));
			public PropertyMetadata	LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));
		}
		#endregion
	}
}
