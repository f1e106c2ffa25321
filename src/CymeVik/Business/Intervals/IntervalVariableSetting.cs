using System;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Intervals
{
	/// <summary>
	/// This exists because of a change made at the beginning of release 2.34
	/// where the structure of Intervals (such as FormDesign, SubjectAccessFormDesign)
	/// were changed to use a smaller set of entities rather that full object
	/// graphs, such as with FormDesign. The advantage of this is that
	/// these intervals are interpretted in the context of the StudyVariableSettings
	/// that apply to them. For example, it redefines what it means for
	/// a variable to be PrimaryKey.
	/// 
	/// IntervalVariableSetting replaces FormDesignVariable and 
	/// SubjectAccessFormDesignVariable this is a replacement for the former.
	/// 
	/// In the short term, FormDesignVariable and SubjectAccessFormDesignVariable
	/// variables will be left in place with partial implementations for
	/// backwards compatibility and will have no usages. Over time they should
	/// be removed, as well as the concepts of FormDesign and SubjectAccessFormDesign.
	/// </summary>
	[Table(Name = "dbo.IntervalVariableSetting")]
	public class IntervalVariableSetting : PersistenceBase
	{
		private static readonly Type _type = typeof(IntervalVariableSetting);

		public class ClassMetadata
		{
			public static ClassMetadata Instance
			{
				get { return _instance; }
			}

			public PropertyMetadata IntervalVariableSettingId = new PropertyMetadata("IntervalVariableSettingId", true, null, typeof(int), false);
			public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, null, typeof(int), false);
			public PropertyMetadata VariableId = new PropertyMetadata("VariableId", false, null, typeof(int), false);
			public PropertyMetadata SystemVariableId = new PropertyMetadata("SystemVariableId", false, null, typeof(int), false);
			public PropertyMetadata PrimaryKey = new PropertyMetadata("PrimaryKey", true, null, typeof(bool), false);
			public PropertyMetadata DisplayInList = new PropertyMetadata("DisplayInList", true, null, typeof(bool), false);
			public PropertyMetadata DisplayOnTimeline = new PropertyMetadata("DisplayOnTimeline", true, null, typeof(bool), false);
			public PropertyMetadata CustomEntityOpenDate = new PropertyMetadata("CustomEntityOpenDate", true, null, typeof(bool), false);
			public PropertyMetadata CustomEntityCloseDate = new PropertyMetadata("CustomEntityCloseDate", true, null, typeof(bool), false);
			/// <summary>
			/// Length 80 matches the varchar(80) column mapping on Heading.
			/// </summary>
			public PropertyMetadata Heading = new PropertyMetadata("Heading", false, 80, typeof(string), false);
			public PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder", true, null, typeof(int), false);
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
			private static readonly ClassMetadata _instance = new ClassMetadata();
			private ClassMetadata() { }
		}


		private int _intervalVariableSettingId;
		private int _intervalId;
		private int? _variableId;
		private int? _systemVariableId;
		private bool _primaryKey;
		private bool _displayInList;
		private bool _displayOnTimeline;
		private bool _customEntityOpenDate;
		private bool _customEntityCloseDate;
		private string _heading;
		private int _displayOrder;
		private DateTime _lastUpdateDate;
		/// <summary>
		/// Not mapped to a column, so it is never loaded from or saved to the table; it is not kept
		/// in step with DisplayOrder.
		/// </summary>
		public double? DisplayOrderNew { get; set; }

		/// <summary>
		/// A convenience convenience method to ease the proper combining of VariableId and
		/// SystemVariableId into a single int value. Getting it and setting it
		/// works just as VariableId or SystemVariableId.
		/// </summary>
		public int VariableIdMerged
		{
			// A stored VariableId wins over SystemVariableId; with neither set the merged value is
			// 0, so 0 cannot be told apart from an empty setting.
			get { return VariableId ?? SystemVariableId ?? default(int); }
			set
			{
				// Negative ids are treated as system variables and non-negative ones, including 0,
				// as ordinary variables. Only one of the two properties is written, so the other
				// keeps any earlier value and a later get may still return the old VariableId.
				if (value < 0)
				{
					SystemVariableId = value;
				}
				else
				{
					VariableId = value;
				}
			}
		}

		public bool IsInsert()
		{
			// The id alone decides insert versus update, so an entity whose
			// IntervalVariableSettingId was never assigned by the database counts as an insert.
			return !(EntityIdManager.IsIdForPersistedEntity(this.IntervalVariableSettingId));
		}

		/// <summary>
		/// Default implementation for reuse.
		/// </summary>
		public override string ToString()
		{
			// SystemVariableId, the open and close date flags and LastUpdateDate are left out, so
			// two settings differing only there print the same text.
			return string.Format(
				"IntervalId: {0}, " +
				"VariableId: {1}, " +
				"Heading: {2}, " +
				"PrimaryKey: {3}, " +
				"DisplayInList: {4}, " +
				"DisplayOnTimeline: {5}, " +
				"DisplayOrder: {6}"
				, IntervalId, VariableId, Heading, PrimaryKey, DisplayInList, DisplayOnTimeline, DisplayOrder
			);
		}

		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		public override Type GetEntityType()
		{
			return _type;
		}

		#region Construction

		[DebuggerStepThrough]
		public IntervalVariableSetting()
		{
			OnCreated();
		}

		#endregion

		#region Public methods

		public void Reset()
		{
			// Clears only the modified flag; field values stay as they are.
			IsModified = false;
		}

		/// <summary>
		/// Because this entity contains only value types, a simple 
		/// shallow copy is all that's needed.
		/// </summary>
		public IntervalVariableSetting Clone()
		{
			// The copy shares Heading, which is safe only because strings are immutable; any
			// reference-type field added later would be shared between the original and the clone.
			return (IntervalVariableSetting) MemberwiseClone();
		}

		#endregion

		#region Persisted properties

		/// <summary>
		/// The database assigns this value on insert, so it should not be relied on for a new
		/// entity until it has been saved.
		/// </summary>
		[Column(Name = @"IntervalVariableSettingId", Storage = @"_intervalVariableSettingId", DbType = @"int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
		public int IntervalVariableSettingId
		{
			get { return this._intervalVariableSettingId; }
			set
			{
				// Each setter raises change notifications only when the value really differs, so
				// assigning the same value never marks the entity modified.
				if (this._intervalVariableSettingId != value)
				{
					OnPropertyChanging("IntervalVariableSettingId");
					this._intervalVariableSettingId = value;
					OnPropertyChanged("IntervalVariableSettingId");
				}
			}
		}

		[Column(Name = @"IntervalId", Storage = @"_intervalId", DbType = @"int NOT NULL", CanBeNull = false)]
		public int IntervalId
		{
			get { return this._intervalId; }
			set
			{
				if (this._intervalId != value)
				{
					OnPropertyChanging("IntervalId");
					this._intervalId = value;
					OnPropertyChanged("IntervalId");
				}
			}
		}

		[Column(Name = @"VariableId", Storage = @"_variableId", DbType = @"int")]
		public int? VariableId
		{
			get { return this._variableId; }
			set
			{
				if (this._variableId != value)
				{
					OnPropertyChanging("VariableId");
					this._variableId = value;
					OnPropertyChanged("VariableId");
				}
			}
		}

		[Column(Name = @"SystemVariableId", Storage = @"_systemVariableId", DbType = @"int")]
		public int? SystemVariableId
		{
			get { return this._systemVariableId; }
			set
			{
				if (this._systemVariableId != value)
				{
					OnPropertyChanging("SystemVariableId");
					this._systemVariableId = value;
					OnPropertyChanged("SystemVariableId");
				}
			}
		}

		[Column(Name = @"PrimaryKey", Storage = @"_primaryKey", DbType = @"bit NOT NULL", CanBeNull = false)]
		public bool PrimaryKey
		{
			get { return this._primaryKey; }
			set
			{
				if (this._primaryKey != value)
				{
					OnPropertyChanging("PrimaryKey");
					this._primaryKey = value;
					OnPropertyChanged("PrimaryKey");
				}
			}
		}

		[Column(Name = @"DisplayInList", Storage = @"_displayInList", DbType = @"bit NOT NULL", CanBeNull = false)]
		public bool DisplayInList
		{
			get { return this._displayInList; }
			set
			{
				if (this._displayInList != value)
				{
					OnPropertyChanging("DisplayInList");
					this._displayInList = value;
					OnPropertyChanged("DisplayInList");
				}
			}
		}

		[Column(Name = @"DisplayOnTimeline", Storage = @"_displayOnTimeline", DbType = @"bit NOT NULL", CanBeNull = false)]
		public bool DisplayOnTimeline
		{
			get { return this._displayOnTimeline; }
			set
			{
				if (this._displayOnTimeline != value)
				{
					OnPropertyChanging("DisplayOnTimeline");
					this._displayOnTimeline = value;
					OnPropertyChanged("DisplayOnTimeline");
				}
			}
		}

		[Column(Name = @"CustomEntityOpenDate", Storage = @"_customEntityOpenDate", DbType = @"bit NOT NULL", CanBeNull = false)]
		public bool CustomEntityOpenDate
		{
			get { return this._customEntityOpenDate; }
			set
			{
				if (this._customEntityOpenDate != value)
				{
					OnPropertyChanging("CustomEntityOpenDate");
					this._customEntityOpenDate = value;
					OnPropertyChanged("CustomEntityOpenDate");
				}
			}
		}

		[Column(Name = @"CustomEntityCloseDate", Storage = @"_customEntityCloseDate", DbType = @"bit NOT NULL", CanBeNull = false)]
		public bool CustomEntityCloseDate
		{
			get { return this._customEntityCloseDate; }
			set
			{
				if (this._customEntityCloseDate != value)
				{
					OnPropertyChanging("CustomEntityCloseDate");
					this._customEntityCloseDate = value;
					OnPropertyChanged("CustomEntityCloseDate");
				}
			}
		}

		[Column(Name = @"Heading", Storage = @"_heading", DbType = @"varchar(80)")]
		public string Heading
		{
			get { return this._heading; }
			set
			{
				// Whitespace-only or empty headings are stored as null, and trimming happens
				// before the comparison, so setting "  Age " over "Age" raises no change.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (this._heading != value)
				{
					OnPropertyChanging("Heading");
					this._heading = value;
					OnPropertyChanged("Heading");
				}
			}
		}

		[Column(Name = @"DisplayOrder", Storage = @"_displayOrder", DbType = @"int NOT NULL", CanBeNull = false)]
		public int DisplayOrder
		{
			get { return this._displayOrder; }
			set
			{
				if (this._displayOrder != value)
				{
					OnPropertyChanging("DisplayOrder");
					this._displayOrder = value;
					OnPropertyChanged("DisplayOrder");
				}
			}
		}

		[Column(Name = @"LastUpdateDate", Storage = @"_lastUpdateDate", DbType = @"datetime NOT NULL", CanBeNull = false)]
		public DateTime LastUpdateDate
		{
			get { return this._lastUpdateDate; }
			set
			{
				if (this._lastUpdateDate != value)
				{
					OnPropertyChanging("LastUpdateDate");
					this._lastUpdateDate = value;
					OnPropertyChanged("LastUpdateDate");
				}
			}
		}

		#endregion

		#region Other

		private void OnCreated()
		{
			// DateTime.MinValue falls outside the SQL datetime range, so new entities start at the
			// smallest value SQL datetime accepts and can be saved without an overflow.
			LastUpdateDate = SqlDateTime.MinValue.Value;
		}

		#endregion
	}
}
