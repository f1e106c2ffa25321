/*
 * Maps one row of the dbo.ProjectSubject table to a LINQ to SQL entity, which links a project to a
 * subject through the composite key of ProjectId and SubjectId. Each mapped property stores its
 * value in the private field named in its Column attribute. When the new value differs, the setter
 * raises OnPropertyChanging before the write and OnPropertyChanged after it; both are inherited
 * from PersistenceBase. The nested ClassMetadata singleton repeats each column's name, required
 * flag, maximum length and CLR type, and every entity exposes that same object through Metadata.
 * Reset clears the inherited modified flag, and Clone makes a shallow copy of the whole entity.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Subjects
{
    /// <summary>
    /// The Column attributes below name each backing field through Storage, so LINQ to SQL reads
    /// and writes the fields directly. The property setters, with their change events, run only for
    /// assignments made from code.
    /// </summary>
    [Table(Name="dbo.ProjectSubject")]
    public class ProjectSubject: PersistenceBase
    {
		/// <summary>
		/// Each field backs one mapped column. Before a row is loaded or a property is set, ints
		/// hold 0, bools false, the non-nullable DateTime holds DateTime.MinValue, and strings and
		/// nullable values hold null.
		/// </summary>
		private int _projectId;

		private int _subjectId;

		private int _siteId;

		private int _dataCompletionStatusId;

		private bool _allowDoubleDataEntry;

		private int _enrollmentStatusId;

		private string _projectSpecificId;

		private string _subjectTreatmentCode;

		private Int32? _treatmentGroupId;

		private Int32? _subGroupBlockSizeHistoryId;

		private Int32? _sequenceNumber;

		private DateTime? _screeningDate;

		private DateTime? _enrollmentDate;

		private int _lastUpdateUserId;

		private DateTime _lastUpdateDate;

		/// <summary>
		/// Returns the shared ClassMetadata singleton, so every entity gives back the same object,
		/// and its PropertyMetadata fields describe the columns rather than this row's values.
		/// </summary>
		public ClassMetadata Metadata
		{
			get
			{
				return ClassMetadata.Instance;
			}
		}

		/// <summary>
		/// The Type is looked up once for the class and cached, so GetEntityType returns the same
		/// object on each call.
		/// </summary>
		private static readonly Type _type = typeof(ProjectSubject);
		public override Type GetEntityType()
		{
			return _type;
		}

		[System.Diagnostics.DebuggerStepThrough]
		public ProjectSubject()
		{
		
		}

		/// <summary>
		/// Only clears the inherited IsModified flag: no property goes back to an earlier value and
		/// no change event is raised.
		/// </summary>
		public void Reset()
		{
			this.IsModified = false;
		}
		public ProjectSubject Clone()
		{
			// MemberwiseClone copies every field, inherited ones included, so the copy starts with
			// the same IsModified state. The mapped fields here are value types or strings, which
			// the copy and the source can change independently, but any reference held by a
			// base-class field ends up shared.
			ProjectSubject c = (ProjectSubject)this.MemberwiseClone();

			return c;
		}

		/// <summary>
		/// ProjectId and SubjectId together form the primary key, so a row is identified by the
		/// pair, for example project 3 with subject 12, and by neither value alone.
		/// </summary>
		[Column(Name = "ProjectId", Storage = "_projectId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
			public int ProjectId
			{
				get
				{
					return _projectId;
				}
				set
				{
					// The guard skips both events when the value is unchanged: setting ProjectId
					// to 5 when it already holds 5 raises nothing. The string passed to each event
					// has to match the property name.
					if (_projectId != value)
					{
						this.OnPropertyChanging("ProjectId");
						_projectId = value;
						this.OnPropertyChanged("ProjectId");
					}
				}
			}
		[Column(Name = "SubjectId", Storage = "_subjectId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
			public int SubjectId
			{
				get
				{
					return _subjectId;
				}
				set
				{
					if (_subjectId != value)
					{
						this.OnPropertyChanging("SubjectId");
						_subjectId = value;
						this.OnPropertyChanged("SubjectId");
					}
				}
			}
		[Column(Name = "SiteId", Storage = "_siteId", DbType = "int NOT NULL", CanBeNull = false)]
			public int SiteId
			{
				get
				{
					return _siteId;
				}
				set
				{
					if (_siteId != value)
					{
						this.OnPropertyChanging("SiteId");
						_siteId = value;
						this.OnPropertyChanged("SiteId");
					}
				}
			}
		[Column(Name = "DataCompletionStatusId", Storage = "_dataCompletionStatusId", DbType = "int NOT NULL", CanBeNull = false)]
			public int DataCompletionStatusId
			{
				get
				{
					return _dataCompletionStatusId;
				}
				set
				{
					if (_dataCompletionStatusId != value)
					{
						this.OnPropertyChanging("DataCompletionStatusId");
						_dataCompletionStatusId = value;
						this.OnPropertyChanged("DataCompletionStatusId");
					}
				}
			}
		/// <summary>
		/// The CLR bool is mapped onto a tinyint column rather than a bit column.
		/// </summary>
		[Column(Name = "AllowDoubleDataEntry", Storage = "_allowDoubleDataEntry", DbType = "tinyint NOT NULL", CanBeNull = false)]
			public bool AllowDoubleDataEntry
			{
				get
				{
					return _allowDoubleDataEntry;
				}
				set
				{
					if (_allowDoubleDataEntry != value)
					{
						this.OnPropertyChanging("AllowDoubleDataEntry");
						_allowDoubleDataEntry = value;
						this.OnPropertyChanged("AllowDoubleDataEntry");
					}
				}
			}
		[Column(Name = "EnrollmentStatusId", Storage = "_enrollmentStatusId", DbType = "int NOT NULL", CanBeNull = false)]
			public int EnrollmentStatusId
			{
				get
				{
					return _enrollmentStatusId;
				}
				set
				{
					if (_enrollmentStatusId != value)
					{
						this.OnPropertyChanging("EnrollmentStatusId");
						_enrollmentStatusId = value;
						this.OnPropertyChanged("EnrollmentStatusId");
					}
				}
			}
		[Column(Name = "ProjectSpecificId", Storage = "_projectSpecificId", DbType = "varchar(80)")]
			public string ProjectSpecificId
			{
				get
				{
					return _projectSpecificId;
				}
				set
				{	
					// The incoming string first goes through
					// StringUtils.TrimAndNullOutEmptyString, and the helper's result is what gets
					// compared and stored. The events fire only when that result differs from the
					// current field.
					value = Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value); 
					if (_projectSpecificId != value)
					{
						this.OnPropertyChanging("ProjectSpecificId");
						_projectSpecificId = value;
						this.OnPropertyChanged("ProjectSpecificId");
					}
				}
			}
		[Column(Name = "SubjectTreatmentCode", Storage = "_subjectTreatmentCode", DbType = "varchar(80)")]
			public string SubjectTreatmentCode
			{
				get
				{
					return _subjectTreatmentCode;
				}
				set
				{	
					value = Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value); 
					if (_subjectTreatmentCode != value)
					{
						this.OnPropertyChanging("SubjectTreatmentCode");
						_subjectTreatmentCode = value;
						this.OnPropertyChanged("SubjectTreatmentCode");
					}
				}
			}
		[Column(Name = "TreatmentGroupId", Storage = "_treatmentGroupId", DbType = "int")]
			public Int32?  TreatmentGroupId
			{
				get
				{
					return _treatmentGroupId;
				}
				set
				{
					// Nullable comparison is lifted: null against null counts as equal and raises
					// nothing, while null against 4, or 4 against null, counts as a change.
					if (_treatmentGroupId != value)
					{
						this.OnPropertyChanging("TreatmentGroupId");
						_treatmentGroupId = value;
						this.OnPropertyChanged("TreatmentGroupId");
					}
				}
			}
		[Column(Name = "SubGroupBlockSizeHistoryId", Storage = "_subGroupBlockSizeHistoryId", DbType = "int")]
			public Int32?  SubGroupBlockSizeHistoryId
			{
				get
				{
					return _subGroupBlockSizeHistoryId;
				}
				set
				{
					if (_subGroupBlockSizeHistoryId != value)
					{
						this.OnPropertyChanging("SubGroupBlockSizeHistoryId");
						_subGroupBlockSizeHistoryId = value;
						this.OnPropertyChanged("SubGroupBlockSizeHistoryId");
					}
				}
			}
		[Column(Name = "SequenceNumber", Storage = "_sequenceNumber", DbType = "int")]
			public Int32?  SequenceNumber
			{
				get
				{
					return _sequenceNumber;
				}
				set
				{
					if (_sequenceNumber != value)
					{
						this.OnPropertyChanging("SequenceNumber");
						_sequenceNumber = value;
						this.OnPropertyChanged("SequenceNumber");
					}
				}
			}
		[Column(Name = "ScreeningDate", Storage = "_screeningDate", DbType = "datetime")]
			public DateTime?  ScreeningDate
			{
				get
				{
					return _screeningDate;
				}
				set
				{
					// DateTime equality compares ticks only and ignores Kind, so the same instant
					// stored as local and as UTC with equal ticks raises no events.
					if (_screeningDate != value)
					{
						this.OnPropertyChanging("ScreeningDate");
						_screeningDate = value;
						this.OnPropertyChanged("ScreeningDate");
					}
				}
			}
		[Column(Name = "EnrollmentDate", Storage = "_enrollmentDate", DbType = "datetime")]
			public DateTime?  EnrollmentDate
			{
				get
				{
					return _enrollmentDate;
				}
				set
				{
					if (_enrollmentDate != value)
					{
						this.OnPropertyChanging("EnrollmentDate");
						_enrollmentDate = value;
						this.OnPropertyChanged("EnrollmentDate");
					}
				}
			}
		/// <summary>
		/// Nothing in this class sets LastUpdateUserId or LastUpdateDate, so a new entity carries 0
		/// and DateTime.MinValue until a caller assigns them.
		/// </summary>
		[Column(Name = "LastUpdateUserId", Storage = "_lastUpdateUserId", DbType = "int NOT NULL", CanBeNull = false)]
			public int LastUpdateUserId
			{
				get
				{
					return _lastUpdateUserId;
				}
				set
				{
					if (_lastUpdateUserId != value)
					{
						this.OnPropertyChanging("LastUpdateUserId");
						_lastUpdateUserId = value;
						this.OnPropertyChanged("LastUpdateUserId");
					}
				}
			}
		[Column(Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false)]
			public DateTime LastUpdateDate
			{
				get
				{
					return _lastUpdateDate;
				}
				set
				{
					if (_lastUpdateDate != value)
					{
						this.OnPropertyChanging("LastUpdateDate");
						_lastUpdateDate = value;
						this.OnPropertyChanged("LastUpdateDate");
					}
				}
			}
		private void UpdateChildrensPrimaryKey()
		{
		}
		/// <summary>
		/// Describes the table's columns once for the whole class. The private constructor leaves
		/// the static _instance as the only object, created when the class is first used.
		/// </summary>
		public class ClassMetadata 
		{
		    private ClassMetadata()
            {

            }

            public static ClassMetadata Instance
            {
                get
                {
                    return _instance;
                }
            }
			/// <summary>
			/// Each PropertyMetadata takes the property name, a flag that is true exactly for the
			/// NOT NULL columns, a maximum length given only for the two varchar(80) columns, and
			/// the CLR type. For nullable properties such as TreatmentGroupId the type is the
			/// underlying Int32 or DateTime, not the nullable form.
			/// </summary>
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(Int32));
			public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", true, null, typeof(Int32));
			public PropertyMetadata SiteId = new PropertyMetadata("SiteId", true, null, typeof(Int32));
			public PropertyMetadata DataCompletionStatusId = new PropertyMetadata("DataCompletionStatusId", true, null, typeof(Int32));
			public PropertyMetadata AllowDoubleDataEntry = new PropertyMetadata("AllowDoubleDataEntry", true, null, typeof(Boolean));
			public PropertyMetadata EnrollmentStatusId = new PropertyMetadata("EnrollmentStatusId", true, null, typeof(Int32));
			public PropertyMetadata ProjectSpecificId = new PropertyMetadata("ProjectSpecificId", false, 80, typeof(String));
			public PropertyMetadata SubjectTreatmentCode = new PropertyMetadata("SubjectTreatmentCode", false, 80, typeof(String));
			public PropertyMetadata TreatmentGroupId = new PropertyMetadata("TreatmentGroupId", false, null, typeof(Int32));
			public PropertyMetadata SubGroupBlockSizeHistoryId = new PropertyMetadata("SubGroupBlockSizeHistoryId", false, null, typeof(Int32));
			public PropertyMetadata SequenceNumber = new PropertyMetadata("SequenceNumber", false, null, typeof(Int32));
			public PropertyMetadata ScreeningDate = new PropertyMetadata("ScreeningDate", false, null, typeof(DateTime));
			public PropertyMetadata EnrollmentDate = new PropertyMetadata("EnrollmentDate", false, null, typeof(DateTime));
			public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(Int32));
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));
            /// <summary>
            /// This static field is separate from the instance fields above, which are filled when
            /// the private constructor runs for this single instance.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();
        }
	}
}
