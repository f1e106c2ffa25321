/*
 * Maps one row of dbo.QueryRevision, an action recorded against a query and keyed by QueryId
 * together with ActionDate. Its setters use the same change notification and string normalization
 * as Query. TypeId and StatusId are nullable here, and the Status and Type views map a null id to
 * NotSet rather than casting it. ChangeAction is read-only and converts the stored ActionTaken
 * code each time it is read. Username sits outside the mapping. ClassMetadata lists the mapped
 * columns with their NOT NULL flag, length and CLR type.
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
		private static readonly Type _type = typeof (QueryRevision);

		private int _queryId;
		private DateTime _actionDate;
		private int _userId;
		private string _actionTaken;
		private int? _typeId;
		private int? _statusId;
		private string _description;
		private string _comment;

		/// <summary>
		/// Converted by ChangeActionUtils.Convert on every read with nothing cached, so a later
		/// ActionTaken assignment shows up immediately.
		/// </summary>
		public ChangeAction ChangeAction
		{
			get { return ChangeActionUtils.Convert(ActionTaken); }
		}

		public QueryStatus Status
		{
			// A null StatusId reads as QueryStatus.NotSet; a non-null id is cast with no range
			// check.
			get { return _statusId.HasValue ? (QueryStatus) _statusId.Value : QueryStatus.NotSet; }
		}

		public QueryType Type
		{
			get { return _typeId.HasValue ? (QueryType) _typeId.Value : QueryType.NotSet; }
		}

		public string Username { get; set; }

		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		public override Type GetEntityType()
		{
			return _type;
		}

		[global::System.Diagnostics.DebuggerStepThrough]
		public QueryRevision()
		{
		}


		public void Reset()
		{
			IsModified = false;
		}

		/// <summary>
		/// Shallow copy through MemberwiseClone, so reference fields inherited from PersistenceBase
		/// are shared with the original.
		/// </summary>
		public QueryRevision Clone()
		{
			return (QueryRevision) MemberwiseClone();
		}

		/// <summary>
		/// Composite key: QueryId and ActionDate both carry IsPrimaryKey, so one query may have
		/// many revision rows as long as their ActionDate values differ.
		/// </summary>
		[Column(Name = "QueryId", Storage = "_queryId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
		public int QueryId
		{
			get { return _queryId; }
			set
			{
				if ((_queryId != value))
				{
					OnPropertyChanging("QueryId");
					_queryId = value;
					OnPropertyChanged("QueryId");
				}
			}
		}

		[Column(Name = "ActionDate", Storage = "_actionDate", DbType = "datetime NOT NULL", IsPrimaryKey = true,
			CanBeNull = false)]
		public DateTime ActionDate
		{
			get { return _actionDate; }
			set
			{
				if ((_actionDate != value))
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
				if ((_userId != value))
				{
					OnPropertyChanging("UserId");
					_userId = value;
					OnPropertyChanged("UserId");
				}
			}
		}

		/// <summary>
		/// Holds a one-character code, matching char(1) here and length 1 in ClassMetadata; the
		/// setter normalizes it before comparing, as the string columns in Query do.
		/// </summary>
		[Column(Name = "ActionTaken", Storage = "_actionTaken", DbType = "char(1) NOT NULL", CanBeNull = false)]
		public string ActionTaken
		{
			get { return _actionTaken; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_actionTaken != value))
				{
					OnPropertyChanging("ActionTaken");
					_actionTaken = value;
					OnPropertyChanged("ActionTaken");
				}
			}
		}

		/// <summary>
		/// Nullable in this table, unlike the NOT NULL TypeId in Query, which is why Type needs its
		/// NotSet fallback.
		/// </summary>
		[Column(Name = "TypeId", Storage = "_typeId", DbType = "int")]
		public int? TypeId
		{
			get { return _typeId; }
			set
			{
				if ((_typeId != value))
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
				if ((_statusId != value))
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
				if ((_description != value))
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
				if ((_comment != value))
				{
					OnPropertyChanging("Comment");
					_comment = value;
					OnPropertyChanged("Comment");
				}
			}
		}

		public class ClassMetadata
		{
			private static readonly ClassMetadata _instance = new ClassMetadata();

			public PropertyMetadata QueryId = new PropertyMetadata("QueryId", true, null, typeof (int));
			public PropertyMetadata ActionDate = new PropertyMetadata("ActionDate", true, null, typeof (DateTime));
			public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof (int));
			/// <summary>
			/// The length of 1 mirrors the char(1) column.
			/// </summary>
			public PropertyMetadata ActionTaken = new PropertyMetadata("ActionTaken", true, 1, typeof (string));
			public PropertyMetadata TypeId = new PropertyMetadata("TypeId", false, null, typeof (int));
			public PropertyMetadata StatusId = new PropertyMetadata("StatusId", false, null, typeof (int));
			public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof (string));
			public PropertyMetadata Comment = new PropertyMetadata("Comment", false, 500, typeof (string));

			private ClassMetadata()
			{
			}

			public static ClassMetadata Instance
			{
				get { return _instance; }
			}
		}
	}
}
