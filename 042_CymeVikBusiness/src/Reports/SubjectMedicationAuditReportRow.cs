/*
 * Represents one mapped audit row describing a change to a subject medication: when it happened,
 * which login made it, what action was taken, and the old and new values of name, begin and end
 * dates, dose, times per day, administration route id and note, plus a change reason. It derives
 * from PersistenceBase, and each setter raises OnPropertyChanging and OnPropertyChanged around the
 * assignment only when the value actually differs. String setters first normalize input with
 * StringUtils.TrimAndNullOutEmptyString. The nested ClassMetadata singleton describes each
 * property's required flag, length and type. Reset clears IsModified, and Clone returns a shallow
 * copy.
 */
using System;

using System.Diagnostics;
using System.Data.Linq.Mapping;

using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Controls;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Collections;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.StateManagement;
using CymeVik.Common.Core.Queries;
using CymeVik.Business.Queries;
using CymeVik.Business.StaticMethods;
#pragma warning disable 1591

namespace CymeVik.Business.Reports {
	public class SubjectMedicationAuditReportRow : PersistenceBase {

		#region Private Fields

		/// <summary>
		/// The only non-nullable value field; every other non-string field below is nullable to
		/// match its column.
		/// </summary>
		private DateTime _actionDate;
		private string _actionDay;
		private string _actionTaken;
		private string _loginName;
		/// <summary>
		/// Fields come in Old/New pairs, so each pair holds the value before and after the audited
		/// change for the same attribute.
		/// </summary>
		private string _oldMedicationName;
		private string _newMedicationName;
		private DateTime? _oldBeginDate;
		private DateTime? _newBeginDate;
		private DateTime? _oldEndDate;
		private DateTime? _newEndDate;
		private decimal? _oldMedicationDose;
		private decimal? _newMedicationDose;
		private int? _oldTimesPerDay;
		private int? _newTimesPerDay;
		private int? _oldAdministrationRouteId;
		private int? _newAdministrationRouteId;
		private string _oldSubjectMedicationNote;
		private string _newSubjectMedicationNote;
		private string _changeReason;
		/// <summary>
		/// Cached once per type and returned by GetEntityType.
		/// </summary>
		private static readonly Type _type = typeof(SubjectMedicationAuditReportRow);
		#endregion

		// Internal container for the metadata that describes this SubjectMedicationAuditReportRow so it is accesable to 
		// other classes.
		public class ClassMetadata {
	
			/// <summary>
			/// A private constructor keeps Instance as the single shared object.
			/// </summary>
			private ClassMetadata() {}

			/// <summary>
			/// Only ActionDate and LoginName are flagged true, matching the two NOT NULL columns;
			/// string entries carry their column length, and the others carry null.
			/// </summary>
			public PropertyMetadata ActionDate = new PropertyMetadata("ActionDate", true, null, typeof(DateTime));
			public PropertyMetadata ActionDay = new PropertyMetadata("ActionDay", false, 10, typeof(string));
			public PropertyMetadata ActionTaken = new PropertyMetadata("ActionTaken", false, 8, typeof(string));
			public PropertyMetadata LoginName = new PropertyMetadata("LoginName", true, 55, typeof(string));
			public PropertyMetadata OldMedicationName = new PropertyMetadata("OldMedicationName", false, 120, typeof(string));
			public PropertyMetadata NewMedicationName = new PropertyMetadata("NewMedicationName", false, 120, typeof(string));
			/// <summary>
			/// Nullable properties are described by their underlying type, so this entry says
			/// DateTime even though OldBeginDate is DateTime?; code reading the metadata must use
			/// the false flag, not the type, to know null is allowed.
			/// </summary>
			public PropertyMetadata OldBeginDate = new PropertyMetadata("OldBeginDate", false, null, typeof(DateTime));
			public PropertyMetadata NewBeginDate = new PropertyMetadata("NewBeginDate", false, null, typeof(DateTime));
			public PropertyMetadata OldEndDate = new PropertyMetadata("OldEndDate", false, null, typeof(DateTime));
			public PropertyMetadata NewEndDate = new PropertyMetadata("NewEndDate", false, null, typeof(DateTime));
			/// <summary>
			/// decimal here describes the decimal? property, for the same reason.
			/// </summary>
			public PropertyMetadata OldMedicationDose = new PropertyMetadata("OldMedicationDose", false, null, typeof(decimal));
			public PropertyMetadata NewMedicationDose = new PropertyMetadata("NewMedicationDose", false, null, typeof(decimal));
			public PropertyMetadata OldTimesPerDay = new PropertyMetadata("OldTimesPerDay", false, null, typeof(int));
			public PropertyMetadata NewTimesPerDay = new PropertyMetadata("NewTimesPerDay", false, null, typeof(int));
			public PropertyMetadata OldAdministrationRouteId = new PropertyMetadata("OldAdministrationRouteId", false, null, typeof(int));
			public PropertyMetadata NewAdministrationRouteId = new PropertyMetadata("NewAdministrationRouteId", false, null, typeof(int));
			public PropertyMetadata OldSubjectMedicationNote = new PropertyMetadata("OldSubjectMedicationNote", false, 500, typeof(string));
			public PropertyMetadata NewSubjectMedicationNote = new PropertyMetadata("NewSubjectMedicationNote", false, 500, typeof(string));
			public PropertyMetadata ChangeReason = new PropertyMetadata("ChangeReason", false, 3000, typeof(string));
			// Singleton pattern

			public static ClassMetadata Instance {
				get { return _instance; }
			}

			private static readonly ClassMetadata _instance = new ClassMetadata();
		}

		/// <summary>
		/// Each row returns the same singleton, so all rows share these descriptor objects.
		/// </summary>
		public ClassMetadata Metadata {
			get { return ClassMetadata.Instance; }
			set { }
		}
		#region Public Properties


		/// <summary>
		/// Storage lets LINQ to SQL set _actionDate directly when loading rows, bypassing the
		/// equality check and change events below.
		/// </summary>
		[Column(Name="ActionDate", Storage="_actionDate", DbType="datetime NOT NULL", CanBeNull=false)]
		public DateTime ActionDate {
			get { return this._actionDate; }
			set {

				// DateTime equality compares ticks only and ignores Kind, so a local and a UTC
				// value with the same ticks count as equal and raise no events.
				if ((this._actionDate != value)) {
					OnPropertyChanging("ActionDate");
					this._actionDate = value;
					OnPropertyChanged("ActionDate");
				}
			}
		}

		/// <summary>
		/// A char(10) column is fixed-length with a matching metadata length of 10.
		/// </summary>
		[Column(Name="ActionDay", Storage="_actionDay", DbType="char(10)")]
		public string ActionDay {
			get { return this._actionDay; }
			set {
                // Normalizing before the comparison means the value stored and compared is the
                // helper's output, not the caller's raw string.
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._actionDay != value)) {
					OnPropertyChanging("ActionDay");
					this._actionDay = value;
					OnPropertyChanged("ActionDay");
				}
			}
		}

		/// <summary>
		/// Length 8 matches the ActionTaken metadata entry.
		/// </summary>
		[Column(Name="ActionTaken", Storage="_actionTaken", DbType="varchar(8)")]
		public string ActionTaken {
			get { return this._actionTaken; }
			set {
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._actionTaken != value)) {
					OnPropertyChanging("ActionTaken");
					this._actionTaken = value;
					OnPropertyChanged("ActionTaken");
				}
			}
		}

		/// <summary>
		/// One of the two NOT NULL columns in this row; the setter still applies the same
		/// normalization as the optional strings.
		/// </summary>
		[Column(Name="LoginName", Storage="_loginName", DbType="varchar(55) NOT NULL", CanBeNull=false)]
		public string LoginName {
			get { return this._loginName; }
			set {
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._loginName != value)) {
					OnPropertyChanging("LoginName");
					this._loginName = value;
					OnPropertyChanged("LoginName");
				}
			}
		}

		/// <summary>
		/// Old and new names share the varchar(120) length recorded in the metadata.
		/// </summary>
		[Column(Name="OldMedicationName", Storage="_oldMedicationName", DbType="varchar(120)")]
		public string OldMedicationName {
			get { return this._oldMedicationName; }
			set {
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._oldMedicationName != value)) {
					OnPropertyChanging("OldMedicationName");
					this._oldMedicationName = value;
					OnPropertyChanged("OldMedicationName");
				}
			}
		}

		[Column(Name="NewMedicationName", Storage="_newMedicationName", DbType="varchar(120)")]
		public string NewMedicationName {
			get { return this._newMedicationName; }
			set {
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._newMedicationName != value)) {
					OnPropertyChanging("NewMedicationName");
					this._newMedicationName = value;
					OnPropertyChanged("NewMedicationName");
				}
			}
		}

		/// <summary>
		/// Nullable and mapped to a datetime column without NOT NULL, so an audit row may have no
		/// old begin date.
		/// </summary>
		[Column(Name="OldBeginDate", Storage="_oldBeginDate", DbType="datetime")]
		public DateTime? OldBeginDate {
			get { return this._oldBeginDate; }
			set {

				// Lifted != treats null as a value: null to null raises nothing, while null to a
				// date, or a date to null, raises both events.
				if ((this._oldBeginDate != value)) {
					OnPropertyChanging("OldBeginDate");
					this._oldBeginDate = value;
					OnPropertyChanged("OldBeginDate");
				}
			}
		}

		[Column(Name="NewBeginDate", Storage="_newBeginDate", DbType="datetime")]
		public DateTime? NewBeginDate {
			get { return this._newBeginDate; }
			set {

				if ((this._newBeginDate != value)) {
					OnPropertyChanging("NewBeginDate");
					this._newBeginDate = value;
					OnPropertyChanged("NewBeginDate");
				}
			}
		}

		[Column(Name="OldEndDate", Storage="_oldEndDate", DbType="datetime")]
		public DateTime? OldEndDate {
			get { return this._oldEndDate; }
			set {

				if ((this._oldEndDate != value)) {
					OnPropertyChanging("OldEndDate");
					this._oldEndDate = value;
					OnPropertyChanged("OldEndDate");
				}
			}
		}

		[Column(Name="NewEndDate", Storage="_newEndDate", DbType="datetime")]
		public DateTime? NewEndDate {
			get { return this._newEndDate; }
			set {

				if ((this._newEndDate != value)) {
					OnPropertyChanging("NewEndDate");
					this._newEndDate = value;
					OnPropertyChanged("NewEndDate");
				}
			}
		}

		/// <summary>
		/// decimal(11,3) holds up to 11 digits with 3 after the point, so the largest value is
		/// 99999999.999.
		/// </summary>
		[Column(Name="OldMedicationDose", Storage="_oldMedicationDose", DbType="decimal(11,3)")]
		public decimal? OldMedicationDose {
			get { return this._oldMedicationDose; }
			set {

				// Decimal comparison is by numeric value, so changing 1.5m to 1.50m counts as no
				// change even though the scale differs, and no events fire.
				if ((this._oldMedicationDose != value)) {
					OnPropertyChanging("OldMedicationDose");
					this._oldMedicationDose = value;
					OnPropertyChanged("OldMedicationDose");
				}
			}
		}

		[Column(Name="NewMedicationDose", Storage="_newMedicationDose", DbType="decimal(11,3)")]
		public decimal? NewMedicationDose {
			get { return this._newMedicationDose; }
			set {

				if ((this._newMedicationDose != value)) {
					OnPropertyChanging("NewMedicationDose");
					this._newMedicationDose = value;
					OnPropertyChanged("NewMedicationDose");
				}
			}
		}

		/// <summary>
		/// A plain nullable int column; setting 2 over null raises events, setting null over null
		/// does not.
		/// </summary>
		[Column(Name="OldTimesPerDay", Storage="_oldTimesPerDay", DbType="int")]
		public int? OldTimesPerDay {
			get { return this._oldTimesPerDay; }
			set {

				if ((this._oldTimesPerDay != value)) {
					OnPropertyChanging("OldTimesPerDay");
					this._oldTimesPerDay = value;
					OnPropertyChanged("OldTimesPerDay");
				}
			}
		}

		[Column(Name="NewTimesPerDay", Storage="_newTimesPerDay", DbType="int")]
		public int? NewTimesPerDay {
			get { return this._newTimesPerDay; }
			set {

				if ((this._newTimesPerDay != value)) {
					OnPropertyChanging("NewTimesPerDay");
					this._newTimesPerDay = value;
					OnPropertyChanged("NewTimesPerDay");
				}
			}
		}

		/// <summary>
		/// Holds an id rather than a name, so showing the route as text needs a lookup elsewhere.
		/// </summary>
		[Column(Name="OldAdministrationRouteId", Storage="_oldAdministrationRouteId", DbType="int")]
		public int? OldAdministrationRouteId {
			get { return this._oldAdministrationRouteId; }
			set {

				if ((this._oldAdministrationRouteId != value)) {
					OnPropertyChanging("OldAdministrationRouteId");
					this._oldAdministrationRouteId = value;
					OnPropertyChanged("OldAdministrationRouteId");
				}
			}
		}

		[Column(Name="NewAdministrationRouteId", Storage="_newAdministrationRouteId", DbType="int")]
		public int? NewAdministrationRouteId {
			get { return this._newAdministrationRouteId; }
			set {

				if ((this._newAdministrationRouteId != value)) {
					OnPropertyChanging("NewAdministrationRouteId");
					this._newAdministrationRouteId = value;
					OnPropertyChanged("NewAdministrationRouteId");
				}
			}
		}

		/// <summary>
		/// Old and new notes share the varchar(500) length in the metadata.
		/// </summary>
		[Column(Name="OldSubjectMedicationNote", Storage="_oldSubjectMedicationNote", DbType="varchar(500)")]
		public string OldSubjectMedicationNote {
			get { return this._oldSubjectMedicationNote; }
			set {
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._oldSubjectMedicationNote != value)) {
					OnPropertyChanging("OldSubjectMedicationNote");
					this._oldSubjectMedicationNote = value;
					OnPropertyChanged("OldSubjectMedicationNote");
				}
			}
		}

		[Column(Name="NewSubjectMedicationNote", Storage="_newSubjectMedicationNote", DbType="varchar(500)")]
		public string NewSubjectMedicationNote {
			get { return this._newSubjectMedicationNote; }
			set {
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._newSubjectMedicationNote != value)) {
					OnPropertyChanging("NewSubjectMedicationNote");
					this._newSubjectMedicationNote = value;
					OnPropertyChanged("NewSubjectMedicationNote");
				}
			}
		}

		/// <summary>
		/// The widest column in this row, 3000 characters, matching the metadata length.
		/// </summary>
		[Column(Name="ChangeReason", Storage="_changeReason", DbType="varchar(3000)")]
		public string ChangeReason {
			get { return this._changeReason; }
			set {
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._changeReason != value)) {
					OnPropertyChanging("ChangeReason");
					this._changeReason = value;
					OnPropertyChanged("ChangeReason");
				}
			}
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Returns this class's type even for a derived instance that does not override it.
		/// </summary>
		public override Type GetEntityType() {
			return _type;
		}

		/// <summary>
		/// The debugger steps over this constructor instead of into it.
		/// </summary>
		[DebuggerStepThrough]
		public SubjectMedicationAuditReportRow() {}

		private void UpdateChildrensPrimaryKey() {
		}

		/// <summary>
		/// Marks the row unmodified without touching any property values.
		/// </summary>
		public void Reset() {
			IsModified = false;

		}

		/// <summary>
		/// A shallow copy; every field here is a value type, nullable value type or immutable
		/// string, so later property sets on one object do not show on the other.
		/// </summary>
		public SubjectMedicationAuditReportRow Clone() {
			SubjectMedicationAuditReportRow copy = (SubjectMedicationAuditReportRow)MemberwiseClone();

			return copy;
		}
		#endregion

	}
}

#pragma warning restore 1591
