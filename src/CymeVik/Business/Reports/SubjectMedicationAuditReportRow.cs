/*
 * Holds one row of a subject medication audit report as a LINQ to SQL mapped entity. Each
 * ColumnAttribute names a private field in Storage, so LINQ to SQL fills that field directly when
 * it reads a row and the setters run only when code assigns a property. Most medication values
 * come as an old and new pair, next to the columns for when, by whom, what action and why. Setters
 * raise OnPropertyChanging and OnPropertyChanged only when the stored value would differ.
 * ClassMetadata describes the same columns once, as a single instance shared by every row.
 */
#pragma warning disable 1591

namespace CymeVik.Business.Reports
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Diagnostics;
	using CymeVik.Common.Core.Entities;
	using CymeVik.Common.Core.Utils;
	using CymeVik.Business.Core;

	public class SubjectMedicationAuditReportRow : PersistenceBase
	{
		/// <summary>
		/// Backing fields named by each ColumnAttribute's Storage; the Nullable ones hold columns
		/// that may come back as database NULL, and all start at their defaults until a load or a
		/// setter fills them.
		/// </summary>
		private System.DateTime _actionDate;
		private string _actionDay;
		private string _actionTaken;
		private string _loginName;
		private string _oldMedicationName;
		private string _newMedicationName;
		private Nullable<System.DateTime> _oldBeginDate;
		private Nullable<System.DateTime> _newBeginDate;
		private Nullable<System.DateTime> _oldEndDate;
		private Nullable<System.DateTime> _newEndDate;
		private Nullable<double> _oldMedicationDose;
		private Nullable<double> _newMedicationDose;
		private Nullable<double> _oldTimesPerDay;
		private Nullable<double> _newTimesPerDay;
		private Nullable<int> _oldAdministrationRouteId;
		private Nullable<int> _newAdministrationRouteId;
		private string _oldIndication;
		private string _newIndication;
		private string _oldSubjectMedicationNote;
		private string _newSubjectMedicationNote;
		private string _changeReason;

		/// <summary>
		/// Held once for the class and returned by GetEntityType, so every instance reports this
		/// exact type.
		/// </summary>
		private static readonly System.Type _type = typeof(SubjectMedicationAuditReportRow);

		/// <summary>
		/// The getter always returns the shared singleton; the empty setter discards any
		/// assignment, so a row can never swap in its own metadata.
		/// </summary>
		public SubjectMedicationAuditReportRow.ClassMetadata Metadata
		{
			get { return SubjectMedicationAuditReportRow.ClassMetadata.Instance; }
			set {}
		}

		#region Public Properties
		/// <summary>
		/// Returns the cached type rather than calling GetType, so the answer is this class.
		/// </summary>
		public override Type GetEntityType() { return _type; }
		#region Primitive Properties
		/// <summary>
		/// One PropertyMetadata per mapped column. The second argument is true exactly for
		/// ActionDate and LoginName, the two columns mapped NOT NULL. The third argument matches
		/// the declared char or varchar length of each string column (LoginName 105 for
		/// varchar(105), ActionDay 10 for char(10)) and is null for dates and numbers. The type
		/// argument is the underlying type, DateTime, double or int, even where the property is
		/// Nullable.
		/// </summary>
		public class ClassMetadata
		{
			public PropertyMetadata ActionDate = new PropertyMetadata("ActionDate", true, null, typeof(System.DateTime), false);
			public PropertyMetadata ActionDay = new PropertyMetadata("ActionDay", false, 10, typeof(string), false);
			public PropertyMetadata ActionTaken = new PropertyMetadata("ActionTaken", false, 8, typeof(string), false);
			public PropertyMetadata LoginName = new PropertyMetadata("LoginName", true, 105, typeof(string), false);
			public PropertyMetadata OldMedicationName = new PropertyMetadata("OldMedicationName", false, 120, typeof(string), false);
			public PropertyMetadata NewMedicationName = new PropertyMetadata("NewMedicationName", false, 120, typeof(string), false);
			public PropertyMetadata OldBeginDate = new PropertyMetadata("OldBeginDate", false, null, typeof(System.DateTime), false);
			public PropertyMetadata NewBeginDate = new PropertyMetadata("NewBeginDate", false, null, typeof(System.DateTime), false);
			public PropertyMetadata OldEndDate = new PropertyMetadata("OldEndDate", false, null, typeof(System.DateTime), false);
			public PropertyMetadata NewEndDate = new PropertyMetadata("NewEndDate", false, null, typeof(System.DateTime), false);
			public PropertyMetadata OldMedicationDose = new PropertyMetadata("OldMedicationDose", false, null, typeof(double), false);
			public PropertyMetadata NewMedicationDose = new PropertyMetadata("NewMedicationDose", false, null, typeof(double), false);
			public PropertyMetadata OldTimesPerDay = new PropertyMetadata("OldTimesPerDay", false, null, typeof(double), false);
			public PropertyMetadata NewTimesPerDay = new PropertyMetadata("NewTimesPerDay", false, null, typeof(double), false);
			public PropertyMetadata OldAdministrationRouteId = new PropertyMetadata("OldAdministrationRouteId", false, null, typeof(int), false);
			public PropertyMetadata NewAdministrationRouteId = new PropertyMetadata("NewAdministrationRouteId", false, null, typeof(int), false);
			public PropertyMetadata OldIndication = new PropertyMetadata("OldIndication", false, 250, typeof(string), false);
			public PropertyMetadata NewIndication = new PropertyMetadata("NewIndication", false, 250, typeof(string), false);
			public PropertyMetadata OldSubjectMedicationNote = new PropertyMetadata("OldSubjectMedicationNote", false, 500, typeof(string), false);
			public PropertyMetadata NewSubjectMedicationNote = new PropertyMetadata("NewSubjectMedicationNote", false, 500, typeof(string), false);
			/// <summary>
			/// 3000 matches ChangeReason's varchar(3000), the widest column in this row.
			/// </summary>
			public PropertyMetadata ChangeReason = new PropertyMetadata("ChangeReason", false, 3000, typeof(string), false);

			/// <summary>
			/// A private constructor plus a static readonly instance means exactly one
			/// ClassMetadata exists, built when the type is first initialised and shared by all
			/// rows.
			/// </summary>
			private ClassMetadata() {}
			private static readonly ClassMetadata _instance = new ClassMetadata();
			public static ClassMetadata Instance
			{
				get { return _instance; } 
			}
		} //class ClassMetadata
		#endregion Primitive Properties

		#region Constructors

		/// <summary>
		/// The debugger steps over this empty constructor. A new row holds DateTime.MinValue in
		/// ActionDate and null in every other field until a load or the setters assign them.
		/// </summary>
		[DebuggerStepThrough]
		public SubjectMedicationAuditReportRow()
		{
		}
		#endregion Constructors

		/// <summary>
		/// Clears only the IsModified flag; no field is touched, so a row reset after edits still
		/// carries the edited values.
		/// </summary>
		public void Reset()
		{
			
			this.IsModified = false;
		}

		/// <summary>
		/// MemberwiseClone makes a shallow copy. Every field declared here is a string or a value
		/// type, so the copy and the original share no mutable field of this class, and no change
		/// events are raised for the copy.
		/// </summary>
		public SubjectMedicationAuditReportRow Clone()
		{
			return (SubjectMedicationAuditReportRow)this.MemberwiseClone();
		}

		#endregion Public Properties

		#region Column Mappings

		/// <summary>
		/// The only non-nullable property, matching the NOT NULL datetime column. DateTime equality
		/// compares ticks and ignores Kind, so assigning the same instant with a different Kind
		/// raises no events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_actionDate", Name="ActionDate", DbType="datetime NOT NULL", CanBeNull=false)]
		public System.DateTime ActionDate
		{
			get
			{
				return this._actionDate;
			}
			set
			{
				if ((this._actionDate != value))
				{
					this.OnPropertyChanging("ActionDate");
					this._actionDate = value;
					this.OnPropertyChanged("ActionDate");
				}
			}
		}

		/// <summary>
		/// String setters pass the value through StringUtils.TrimAndNullOutEmptyString before
		/// comparing, so both the check and the stored value use the normalised form. If
		/// normalising yields the current value, nothing is raised. Values read from the database
		/// go straight into the Storage field, so a padded char(10) value arrives without going
		/// through this step.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_actionDay", Name="ActionDay", DbType="char(10)")]
		public string ActionDay
		{
			get
			{
				return this._actionDay;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._actionDay != value))
				{
					this.OnPropertyChanging("ActionDay");
					this._actionDay = value;
					this.OnPropertyChanged("ActionDay");
				}
			}
		}

		/// <summary>
		/// The varchar(8) length appears only in the mapping and the metadata. The setter does not
		/// check it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_actionTaken", Name="ActionTaken", DbType="varchar(8)")]
		public string ActionTaken
		{
			get
			{
				return this._actionTaken;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._actionTaken != value))
				{
					this.OnPropertyChanging("ActionTaken");
					this._actionTaken = value;
					this.OnPropertyChanged("ActionTaken");
				}
			}
		}

		/// <summary>
		/// Mapped NOT NULL with CanBeNull=false and flagged true in ClassMetadata, alongside
		/// ActionDate.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_loginName", Name="LoginName", DbType="varchar(105) NOT NULL", CanBeNull=false)]
		public string LoginName
		{
			get
			{
				return this._loginName;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._loginName != value))
				{
					this.OnPropertyChanging("LoginName");
					this._loginName = value;
					this.OnPropertyChanged("LoginName");
				}
			}
		}

		/// <summary>
		/// The old and new names are set independently. Nothing here compares a pair or requires
		/// both halves to be present.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_oldMedicationName", Name="OldMedicationName", DbType="varchar(120)")]
		public string OldMedicationName
		{
			get
			{
				return this._oldMedicationName;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._oldMedicationName != value))
				{
					this.OnPropertyChanging("OldMedicationName");
					this._oldMedicationName = value;
					this.OnPropertyChanged("OldMedicationName");
				}
			}
		}

		/// <summary>
		/// The new-side name has the same 120 length as the old side, so either value fits either
		/// column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_newMedicationName", Name="NewMedicationName", DbType="varchar(120)")]
		public string NewMedicationName
		{
			get
			{
				return this._newMedicationName;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._newMedicationName != value))
				{
					this.OnPropertyChanging("NewMedicationName");
					this._newMedicationName = value;
					this.OnPropertyChanged("NewMedicationName");
				}
			}
		}

		/// <summary>
		/// Nullable setters use the lifted != operator. Two nulls count as equal, and null against
		/// a value counts as different. So clearing a date that is set raises both events, while
		/// clearing one that is already null raises none.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_oldBeginDate", Name="OldBeginDate", DbType="datetime")]
		public Nullable<System.DateTime> OldBeginDate
		{
			get
			{
				return this._oldBeginDate;
			}
			set
			{
				if ((this._oldBeginDate != value))
				{
					this.OnPropertyChanging("OldBeginDate");
					this._oldBeginDate = value;
					this.OnPropertyChanged("OldBeginDate");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_newBeginDate", Name="NewBeginDate", DbType="datetime")]
		public Nullable<System.DateTime> NewBeginDate
		{
			get
			{
				return this._newBeginDate;
			}
			set
			{
				if ((this._newBeginDate != value))
				{
					this.OnPropertyChanging("NewBeginDate");
					this._newBeginDate = value;
					this.OnPropertyChanged("NewBeginDate");
				}
			}
		}

		/// <summary>
		/// Begin and end dates are stored as given. Nothing here checks that an end date falls
		/// after its begin date.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_oldEndDate", Name="OldEndDate", DbType="datetime")]
		public Nullable<System.DateTime> OldEndDate
		{
			get
			{
				return this._oldEndDate;
			}
			set
			{
				if ((this._oldEndDate != value))
				{
					this.OnPropertyChanging("OldEndDate");
					this._oldEndDate = value;
					this.OnPropertyChanged("OldEndDate");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_newEndDate", Name="NewEndDate", DbType="datetime")]
		public Nullable<System.DateTime> NewEndDate
		{
			get
			{
				return this._newEndDate;
			}
			set
			{
				if ((this._newEndDate != value))
				{
					this.OnPropertyChanging("NewEndDate");
					this._newEndDate = value;
					this.OnPropertyChanged("NewEndDate");
				}
			}
		}

		/// <summary>
		/// The check is exact double equality. Assigning 2.5 over 2.5 raises nothing, but 2.5 over
		/// 2.5000001 raises both events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_oldMedicationDose", Name="OldMedicationDose", DbType="decimal")]
		public Nullable<double> OldMedicationDose
		{
			get
			{
				return this._oldMedicationDose;
			}
			set
			{
				if ((this._oldMedicationDose != value))
				{
					this.OnPropertyChanging("OldMedicationDose");
					this._oldMedicationDose = value;
					this.OnPropertyChanged("OldMedicationDose");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_newMedicationDose", Name="NewMedicationDose", DbType="decimal")]
		public Nullable<double> NewMedicationDose
		{
			get
			{
				return this._newMedicationDose;
			}
			set
			{
				if ((this._newMedicationDose != value))
				{
					this.OnPropertyChanging("NewMedicationDose");
					this._newMedicationDose = value;
					this.OnPropertyChanged("NewMedicationDose");
				}
			}
		}

		/// <summary>
		/// Held as double, so a fractional frequency such as 0.5 is kept as is.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_oldTimesPerDay", Name="OldTimesPerDay", DbType="decimal")]
		public Nullable<double> OldTimesPerDay
		{
			get
			{
				return this._oldTimesPerDay;
			}
			set
			{
				if ((this._oldTimesPerDay != value))
				{
					this.OnPropertyChanging("OldTimesPerDay");
					this._oldTimesPerDay = value;
					this.OnPropertyChanged("OldTimesPerDay");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_newTimesPerDay", Name="NewTimesPerDay", DbType="decimal")]
		public Nullable<double> NewTimesPerDay
		{
			get
			{
				return this._newTimesPerDay;
			}
			set
			{
				if ((this._newTimesPerDay != value))
				{
					this.OnPropertyChanging("NewTimesPerDay");
					this._newTimesPerDay = value;
					this.OnPropertyChanged("NewTimesPerDay");
				}
			}
		}

		/// <summary>
		/// Route ids are stored as raw ints. No lookup or range check happens in this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_oldAdministrationRouteId", Name="OldAdministrationRouteId", DbType="int")]
		public Nullable<int> OldAdministrationRouteId
		{
			get
			{
				return this._oldAdministrationRouteId;
			}
			set
			{
				if ((this._oldAdministrationRouteId != value))
				{
					this.OnPropertyChanging("OldAdministrationRouteId");
					this._oldAdministrationRouteId = value;
					this.OnPropertyChanged("OldAdministrationRouteId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_newAdministrationRouteId", Name="NewAdministrationRouteId", DbType="int")]
		public Nullable<int> NewAdministrationRouteId
		{
			get
			{
				return this._newAdministrationRouteId;
			}
			set
			{
				if ((this._newAdministrationRouteId != value))
				{
					this.OnPropertyChanging("NewAdministrationRouteId");
					this._newAdministrationRouteId = value;
					this.OnPropertyChanged("NewAdministrationRouteId");
				}
			}
		}

		/// <summary>
		/// Indications go through the same trim-and-normalise step as every other string in this
		/// row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_oldIndication", Name="OldIndication", DbType="varchar(250)")]
		public string OldIndication
		{
			get
			{
				return this._oldIndication;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._oldIndication != value))
				{
					this.OnPropertyChanging("OldIndication");
					this._oldIndication = value;
					this.OnPropertyChanged("OldIndication");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_newIndication", Name="NewIndication", DbType="varchar(250)")]
		public string NewIndication
		{
			get
			{
				return this._newIndication;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._newIndication != value))
				{
					this.OnPropertyChanging("NewIndication");
					this._newIndication = value;
					this.OnPropertyChanged("NewIndication");
				}
			}
		}

		/// <summary>
		/// Note columns allow 500 characters, which matches the metadata length on both the old and
		/// new sides.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_oldSubjectMedicationNote", Name="OldSubjectMedicationNote", DbType="varchar(500)")]
		public string OldSubjectMedicationNote
		{
			get
			{
				return this._oldSubjectMedicationNote;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._oldSubjectMedicationNote != value))
				{
					this.OnPropertyChanging("OldSubjectMedicationNote");
					this._oldSubjectMedicationNote = value;
					this.OnPropertyChanged("OldSubjectMedicationNote");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_newSubjectMedicationNote", Name="NewSubjectMedicationNote", DbType="varchar(500)")]
		public string NewSubjectMedicationNote
		{
			get
			{
				return this._newSubjectMedicationNote;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._newSubjectMedicationNote != value))
				{
					this.OnPropertyChanging("NewSubjectMedicationNote");
					this._newSubjectMedicationNote = value;
					this.OnPropertyChanged("NewSubjectMedicationNote");
				}
			}
		}

		/// <summary>
		/// The free-text reason is normalised like the other strings before the change check, so
		/// text that normalises to the current value raises no events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_changeReason", Name="ChangeReason", DbType="varchar(3000)")]
		public string ChangeReason
		{
			get
			{
				return this._changeReason;
			}
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._changeReason != value))
				{
					this.OnPropertyChanging("ChangeReason");
					this._changeReason = value;
					this.OnPropertyChanged("ChangeReason");
				}
			}
		}

		#endregion Column Mappings
	} //class SubjectMedicationAuditReportRow
} //namespace CymeVik.Business.Reports
#pragma warning restore 1591
