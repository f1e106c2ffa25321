/*
 * Maps one row of the dbo.Query table for LINQ to SQL. Each mapped property stores into the
 * private field named in its Column attribute. Its setter raises OnPropertyChanging and
 * OnPropertyChanged from PersistenceBase only when the value actually differs. Properties without
 * a Column attribute, such as OpenedDate, EncounterDate, IntervalName and the revision numbers,
 * are plain carriers that raise no notifications. Status and Type are typed views over StatusId
 * and TypeId, so writing either still goes through the notifying setter. SetVariableValue keeps
 * VariableValueObject and the stored VariableValue string in step, and ClassMetadata describes
 * each mapped column.
 */
using System;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Business.Core.Utils;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Queries
{
	[Table(Name = "dbo.Query")]
	public class Query : PersistenceBase
	{
		/// <summary>
		/// Computed once for the type and handed back by GetEntityType, so every instance reports
		/// typeof(Query) without repeating the lookup.
		/// </summary>
		private static readonly Type _type = typeof (Query);

		private int _queryId;
		private int _projectId;
		private int _subjectId;
		private int? _encounterId;
		private DateTime _openedDate;
		private int _variableIdentity;
		private int _typeId;
		private int _statusId;
		private string _description;
		private string _variableValue;
		private string _pickListDisplayName;
		private bool _isDeleted;
		/// <summary>
		/// Every new instance gets a fresh GUID at construction, so GlobalId is not empty before
		/// any load; a row read through LINQ to SQL writes the stored value straight into this
		/// field through the Storage mapping.
		/// </summary>
		private Guid _globalId = Guid.NewGuid();
		private DateTime _lastUpdateDate;
		private DateTime? _encounterDate;
		private string _intervalName;
		private int _currentRevision;
		private int _revision;
		private int _variableId;

		/// <summary>
		/// The unmapped properties from here down to VariableValueObject have plain setters, so
		/// assigning them raises no change events and does not touch the modification state in
		/// PersistenceBase.
		/// </summary>
		public DateTime OpenedDate
		{
			get { return _openedDate; }
			set { _openedDate = value; }
		}

		public DateTime? EncounterDate
		{
			get { return _encounterDate; }
			set { _encounterDate = value; }
		}

		public string IntervalName
		{
			get { return _intervalName; }
			set { _intervalName = value; }
		}

		public int CurrentRevision
		{
			get { return _currentRevision; }
			set { _currentRevision = value; }
		}

		public int Revision
		{
			get { return _revision; }
			set { _revision = value; }
		}

		public int VariableId
		{
			get { return _variableId; }
			set { _variableId = value; }
		}

		/// <summary>
		/// Casts StatusId with no range check, so an id with no matching QueryStatus member still
		/// comes back as that numeric enum value; setting it routes through StatusId so change
		/// notification still fires.
		/// </summary>
		public QueryStatus Status
		{
			get { return (QueryStatus) StatusId; }
			set { StatusId = (int) value; }
		}

		public QueryType Type
		{
			get { return (QueryType) TypeId; }
			set { TypeId = (int) value; }
		}

		public int VariableGroupId { get; set; }

		/// <summary>
		/// Assigned only by SetVariableValue, so it reflects the last call to that method and not a
		/// later direct write to VariableValue.
		/// </summary>
		public object VariableValueObject { get; private set; }

		/// <summary>
		/// Parses the raw string into a typed object for variableType, then formats that object
		/// back to text and stores it; the persisted VariableValue is therefore the formatted form
		/// of the parsed value rather than the caller's input, and the VariableValue setter
		/// normalizes it once more.
		/// </summary>
		public void SetVariableValue(VariableType variableType, string value)
		{
			VariableValueObject = VariableValueUtils.GetValueAsType(variableType, value);
			VariableValue = VariableValueUtils.GetValueAsString(variableType, VariableValueObject);
		}

		/// <summary>
		/// Decided from the id alone through EntityIdManager, not from IsModified: a Query whose
		/// QueryId is not a persisted id counts as an insert even if nothing on it has changed.
		/// </summary>
		public bool IsInsert()
		{
			return !EntityIdManager.IsIdForPersistedEntity(QueryId);
		}

		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		public override Type GetEntityType()
		{
			return _type;
		}

		[global::System.Diagnostics.DebuggerStepThrough]
		public Query()
		{
		}


		/// <summary>
		/// Clears only the IsModified flag; every field value stays as it is.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
		}

		/// <summary>
		/// MemberwiseClone copies fields shallowly, so the copy keeps the same GlobalId and shares
		/// the VariableValueObject instance and any reference state held by PersistenceBase.
		/// </summary>
		public Query Clone()
		{
			return (Query) MemberwiseClone();
		}

		/// <summary>
		/// IsDbGenerated marks QueryId as assigned by the database on insert; whatever value it
		/// holds before saving is what IsInsert examines.
		/// </summary>
		[Column(Name = "QueryId", Storage = "_queryId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true,
			IsDbGenerated = true, CanBeNull = false)]
		public int QueryId
		{
			get { return _queryId; }
			set
			{
				// The equality guard means assigning the current value raises no change events;
				// every mapped setter below uses the same guard.
				if ((_queryId != value))
				{
					OnPropertyChanging("QueryId");
					_queryId = value;
					OnPropertyChanged("QueryId");
				}
			}
		}

		[Column(Name = "ProjectId", Storage = "_projectId", DbType = "int NOT NULL", CanBeNull = false)]
		public int ProjectId
		{
			get { return _projectId; }
			set
			{
				if ((_projectId != value))
				{
					OnPropertyChanging("ProjectId");
					_projectId = value;
					OnPropertyChanged("ProjectId");
				}
			}
		}

		[Column(Name = "SubjectId", Storage = "_subjectId", DbType = "int NOT NULL", CanBeNull = false)]
		public int SubjectId
		{
			get { return _subjectId; }
			set
			{
				if ((_subjectId != value))
				{
					OnPropertyChanging("SubjectId");
					_subjectId = value;
					OnPropertyChanged("SubjectId");
				}
			}
		}

		/// <summary>
		/// On int? the inequality treats null and any number as different, so both setting a first
		/// value and clearing it back to null raise change events.
		/// </summary>
		[Column(Name = "EncounterId", Storage = "_encounterId", DbType = "int")]
		public int? EncounterId
		{
			get { return _encounterId; }
			set
			{
				if ((_encounterId != value))
				{
					OnPropertyChanging("EncounterId");
					_encounterId = value;
					OnPropertyChanged("EncounterId");
				}
			}
		}

		[Column(Name = "VariableIdentity", Storage = "_variableIdentity", DbType = "int NOT NULL", CanBeNull = false)]
		public int VariableIdentity
		{
			get { return _variableIdentity; }
			set
			{
				if ((_variableIdentity != value))
				{
					OnPropertyChanging("VariableIdentity");
					_variableIdentity = value;
					OnPropertyChanged("VariableIdentity");
				}
			}
		}

		[Column(Name = "TypeId", Storage = "_typeId", DbType = "int NOT NULL", CanBeNull = false)]
		public int TypeId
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

		[Column(Name = "StatusId", Storage = "_statusId", DbType = "int NOT NULL", CanBeNull = false)]
		public int StatusId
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
				// The value is passed through StringUtils.TrimAndNullOutEmptyString before the
				// comparison, so assigning text that normalizes to the stored value raises no
				// events; VariableValue and PickListDisplayName follow the same rule.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_description != value))
				{
					OnPropertyChanging("Description");
					_description = value;
					OnPropertyChanged("Description");
				}
			}
		}

		[Column(Name = "VariableValue", Storage = "_variableValue", DbType = "varchar(Max)")]
		public string VariableValue
		{
			get { return _variableValue; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_variableValue != value))
				{
					OnPropertyChanging("VariableValue");
					_variableValue = value;
					OnPropertyChanged("VariableValue");
				}
			}
		}

		[Column(Name = "PickListDisplayName", Storage = "_pickListDisplayName", DbType = "varchar(256)")]
		public string PickListDisplayName
		{
			get { return _pickListDisplayName; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((_pickListDisplayName != value))
				{
					OnPropertyChanging("PickListDisplayName");
					_pickListDisplayName = value;
					OnPropertyChanged("PickListDisplayName");
				}
			}
		}

		[Column(Name = "IsDeleted", Storage = "_isDeleted", DbType = "bit NOT NULL", CanBeNull = false)]
		public bool IsDeleted
		{
			get { return _isDeleted; }
			set
			{
				if ((_isDeleted != value))
				{
					OnPropertyChanging("IsDeleted");
					_isDeleted = value;
					OnPropertyChanged("IsDeleted");
				}
			}
		}

		[Column(Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false)]
		public Guid GlobalId
		{
			get { return _globalId; }
			set
			{
				if ((_globalId != value))
				{
					OnPropertyChanging("GlobalId");
					_globalId = value;
					OnPropertyChanged("GlobalId");
				}
			}
		}

		[Column(Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false)]
		public DateTime LastUpdateDate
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

		/// <summary>
		/// Singleton with one PropertyMetadata per mapped column. The second argument is true for
		/// exactly the NOT NULL columns. The third matches the varchar length: 500 and 256, 0 for
		/// VariableValue's varchar(Max) and null for non-strings. The fourth is the CLR type.
		/// </summary>
		public class ClassMetadata
		{
			private static readonly ClassMetadata _instance = new ClassMetadata();

			public PropertyMetadata QueryId = new PropertyMetadata("QueryId", true, null, typeof (int));
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof (int));
			public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", true, null, typeof (int));
			public PropertyMetadata EncounterId = new PropertyMetadata("EncounterId", false, null, typeof (int));

			public PropertyMetadata VariableIdentity = new PropertyMetadata("VariableIdentity", true, null,
				typeof (int));

			public PropertyMetadata TypeId = new PropertyMetadata("TypeId", true, null, typeof (int));
			public PropertyMetadata StatusId = new PropertyMetadata("StatusId", true, null, typeof (int));
			public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof (string));

			public PropertyMetadata VariableValue = new PropertyMetadata("VariableValue", false, 0,
				typeof (string));

			public PropertyMetadata PickListDisplayName = new PropertyMetadata("PickListDisplayName", false, 256,
				typeof (string));

			public PropertyMetadata IsDeleted = new PropertyMetadata("IsDeleted", true, null, typeof (bool));
			public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof (Guid));

			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null,
				typeof (DateTime));

			/// <summary>
			/// The private constructor leaves the static Instance as the only ClassMetadata object.
			/// </summary>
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
