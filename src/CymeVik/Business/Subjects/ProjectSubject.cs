/*
 * Maps one row of dbo.ProjectSubject, keyed by ProjectId plus SubjectId, to a LINQ to SQL entity
 * that links a subject to a project, with site, status, randomization and date columns. Each
 * mapped setter does nothing when the value is unchanged. Otherwise it wraps the field write in
 * OnPropertyChanging and OnPropertyChanged from PersistenceBase, so notifications fire only on
 * real changes. Unmapped properties carry values that other code fills from other tables. Helpers
 * build on the mapped columns: enum wrappers over the two status ids, IsInsert driven by
 * LastUpdateDate, Enroll, a chaining SetReferenceId, a shallow Clone and Reset of IsModified.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Business.Randomization;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using System.Collections.Generic;

namespace CymeVik.Business.Subjects
{
	/// <summary>
	/// This is the LINQ entity for the persisted ProjectSubject
	/// </summary>
	[Table( Name = "dbo.ProjectSubject" )]
	public class ProjectSubject : PersistenceBase
	{
		#region meta-data support
		// Simple singleton that contains the property metadata - this is encapsulated
		// this was done to keep the same structure as the internally developed auto generator in an effort to minimize impact of changes
		public class ClassMetadata
		{
			// this is a singleton, no external code should be constructing an instance of this
			private ClassMetadata() { }

			// static singleton implementation
			static readonly ClassMetadata _instance = new ClassMetadata();
			/// <summary>
			/// Every ProjectSubject shares this one object through the Metadata property, so any
			/// change to its public fields is seen by all entities.
			/// </summary>
			public static ClassMetadata Instance
			{
				get { return _instance; }
			}

			// pre-construct the PropertyMetadata for each of the entity's properties (since they are basically read-only)
			public PropertyMetadata ProjectId = new PropertyMetadata( "ProjectId", true, null, typeof( Int32 ), false );
			public PropertyMetadata SubjectId = new PropertyMetadata( "SubjectId", true, null, typeof( Int32 ), false );
			public PropertyMetadata SiteId = new PropertyMetadata( "SiteId", true, null, typeof( Int32 ), false );
			public PropertyMetadata DataCompletionStatusId = new PropertyMetadata( "DataCompletionStatusId", true, null, typeof( Int32 ), false );
			public PropertyMetadata AllowDoubleDataEntry = new PropertyMetadata( "AllowDoubleDataEntry", true, null, typeof( Boolean ), false );
			public PropertyMetadata EnrollmentStatusId = new PropertyMetadata( "EnrollmentStatusId", true, null, typeof( Int32 ), false );
			/// <summary>
			/// The second argument is true exactly for the columns mapped NOT NULL below. The third
			/// gives the varchar length, here 80 to match varchar(80), and is null for non-string
			/// columns.
			/// </summary>
			public PropertyMetadata ProjectSpecificId = new PropertyMetadata( "ProjectSpecificId", false, 80, typeof( String ), false );
			public PropertyMetadata RandomizationId = new PropertyMetadata( "RandomizationId", false, 80, typeof( String ), false );
			public PropertyMetadata TreatmentGroupId = new PropertyMetadata( "TreatmentGroupId", false, null, typeof( Int32 ), false );
			public PropertyMetadata SubGroupBlockSizeHistoryId = new PropertyMetadata( "SubGroupBlockSizeHistoryId", false, null, typeof( Int32 ), false );
			public PropertyMetadata SequenceNumber = new PropertyMetadata( "SequenceNumber", false, null, typeof( Int32 ), false );
			public PropertyMetadata ScreeningDate = new PropertyMetadata( "ScreeningDate", false, null, typeof( DateTime ), false );
			public PropertyMetadata EnrollmentDate = new PropertyMetadata( "EnrollmentDate", false, null, typeof( DateTime ), false );
			public PropertyMetadata LastUpdateDate = new PropertyMetadata( "LastUpdateDate", true, null, typeof( DateTime ), false );
		}
		/// <summary>
		/// An instance-level entry point to the shared singleton; it allocates nothing per entity.
		/// </summary>
		public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }
		#endregion

		// when the mapping.dbml gets copied to another target location for re-generation - it will need to change this to match the new namespasce+classname
		static readonly Type _type = typeof( ProjectSubject );
		/// <summary>
		/// Returns the cached typeof(ProjectSubject) rather than GetType(), so a subclass reports
		/// ProjectSubject unless it overrides this again.
		/// </summary>
		public override Type GetEntityType()
		{
			return _type;
		}

		/// <summary>
		/// Every field starts at its default, so LastUpdateDate is DateTime.MinValue and IsInsert
		/// stays true until a date is assigned.
		/// </summary>
		[DebuggerStepThrough]
		public ProjectSubject()
		{
		}

		#region Public properties, maps to a database column in this project's schema

		private int _projectId;
		/// <summary>
		/// ProjectId and SubjectId together form the composite primary key, so the same subject can
		/// appear once per project.
		/// </summary>
		[Column( Name = "ProjectId", Storage = "_projectId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false )]
		public int ProjectId
		{
			get { return _projectId; }
			set
			{
				// Changing is raised before the write and changed after it, so listeners see the
				// old value in the first call and the new one in the second; an equal value raises
				// neither.
				if ((this._projectId != value))
				{
					this.OnPropertyChanging( "ProjectId" );
					this._projectId = value;
					this.OnPropertyChanged( "ProjectId" );
				}
			}
		}

		private int _subjectId;
		[Column( Name = "SubjectId", Storage = "_subjectId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false )]
		public int SubjectId
		{
			get { return _subjectId; }
			set
			{
				if ((this._subjectId != value))
				{
					this.OnPropertyChanging( "SubjectId" );
					this._subjectId = value;
					this.OnPropertyChanged( "SubjectId" );
				}
			}
		}

		private int _siteId;
		[Column( Name = "SiteId", Storage = "_siteId", DbType = "int NOT NULL", CanBeNull = false )]
		public int SiteId
		{
			get { return _siteId; }
			set
			{
				if ((this._siteId != value))
				{
					this.OnPropertyChanging( "SiteId" );
					this._siteId = value;
					this.OnPropertyChanged( "SiteId" );
				}
			}
		}

		private int _dataCompletionStatusId;
		[Column( Name = "DataCompletionStatusId", Storage = "_dataCompletionStatusId", DbType = "int NOT NULL", CanBeNull = false )]
		public int DataCompletionStatusId
		{
			get { return _dataCompletionStatusId; }
			set
			{
				if ((this._dataCompletionStatusId != value))
				{
					this.OnPropertyChanging( "DataCompletionStatusId" );
					this._dataCompletionStatusId = value;
					this.OnPropertyChanged( "DataCompletionStatusId" );
				}
			}
		}

		private bool _allowDoubleDataEntry;
		[Column( Name = "AllowDoubleDataEntry", Storage = "_allowDoubleDataEntry", DbType = "bit NOT NULL", CanBeNull = false )]
		public bool AllowDoubleDataEntry
		{
			get { return _allowDoubleDataEntry; }
			set
			{
				if ((this._allowDoubleDataEntry != value))
				{
					this.OnPropertyChanging( "AllowDoubleDataEntry" );
					this._allowDoubleDataEntry = value;
					this.OnPropertyChanged( "AllowDoubleDataEntry" );
				}
			}
		}

		private int _enrollmentStatusId;
		[Column( Name = "EnrollmentStatusId", Storage = "_enrollmentStatusId", DbType = "int NOT NULL", CanBeNull = false )]
		public int EnrollmentStatusId
		{
			get { return _enrollmentStatusId; }
			set
			{
				if ((this._enrollmentStatusId != value))
				{
					this.OnPropertyChanging( "EnrollmentStatusId" );
					this._enrollmentStatusId = value;
					this.OnPropertyChanged( "EnrollmentStatusId" );
				}
			}
		}

		private string _projectSpecificId;
		[Column( Name = "ProjectSpecificId", Storage = "_projectSpecificId", DbType = "varchar(80)" )]
		public string ProjectSpecificId
		{
			get { return _projectSpecificId; }
			set
			{
				// Normalization runs before the comparison, so an input that normalizes to the
				// current value raises no notifications.
				value = StringUtils.TrimAndNullOutEmptyString( value );
				if ((this._projectSpecificId != value))
				{
					this.OnPropertyChanging( "ProjectSpecificId" );
					this._projectSpecificId = value;
					this.OnPropertyChanged( "ProjectSpecificId" );
				}
			}
		}

		private string _randomizationId;
		[Column( Name = "RandomizationId", Storage = "_randomizationId", DbType = "varchar(80)" )]
		public string RandomizationId
		{
			get { return _randomizationId; }
			set
			{
				value = StringUtils.TrimAndNullOutEmptyString( value );
				if ((this._randomizationId != value))
				{
					this.OnPropertyChanging( "RandomizationId" );
					this._randomizationId = value;
					this.OnPropertyChanged( "RandomizationId" );
				}
			}
		}

		private int? _treatmentGroupId;
		[Column( Name = "TreatmentGroupId", Storage = "_treatmentGroupId", DbType = "int" )]
		public Int32? TreatmentGroupId
		{
			get { return _treatmentGroupId; }
			set
			{
				// This is a lifted comparison on int?: null versus null counts as equal, while
				// null versus 5 does not, so clearing a set value to null still notifies.
				if ((_treatmentGroupId != value))
				{
					this.OnPropertyChanging( "TreatmentGroupId" );
					_treatmentGroupId = value;
					this.OnPropertyChanged( "TreatmentGroupId" );
				}
			}
		}

		private int? _subGroupBlockSizeHistoryId;
		[Column( Name = "SubGroupBlockSizeHistoryId", Storage = "_subGroupBlockSizeHistoryId", DbType = "int" )]
		public Int32? SubGroupBlockSizeHistoryId
		{
			get { return _subGroupBlockSizeHistoryId; }
			set
			{
				if ((_subGroupBlockSizeHistoryId != value))
				{
					this.OnPropertyChanging( "SubGroupBlockSizeHistoryId" );
					_subGroupBlockSizeHistoryId = value;
					this.OnPropertyChanged( "SubGroupBlockSizeHistoryId" );
				}
			}
		}

		private int? _sequenceNumber;
		[Column( Name = "SequenceNumber", Storage = "_sequenceNumber", DbType = "int" )]
		public Int32? SequenceNumber
		{
			get { return _sequenceNumber; }
			set
			{
				if ((_sequenceNumber != value))
				{
					this.OnPropertyChanging( "SequenceNumber" );
					_sequenceNumber = value;
					this.OnPropertyChanged( "SequenceNumber" );
				}
			}
		}

		private DateTime? _screeningDate;
		[Column( Name = "ScreeningDate", Storage = "_screeningDate", DbType = "datetime" )]
		public DateTime? ScreeningDate
		{
			get { return _screeningDate; }
			set
			{
				// The same lifted comparison applies to DateTime?, so moving between null and a
				// date, either way, raises both notifications.
				if ((_screeningDate != value))
				{
					this.OnPropertyChanging( "ScreeningDate" );
					_screeningDate = value;
					this.OnPropertyChanged( "ScreeningDate" );
				}
			}
		}

		private DateTime? _enrollmentDate;
		[Column( Name = "EnrollmentDate", Storage = "_enrollmentDate", DbType = "datetime" )]
		public DateTime? EnrollmentDate
		{
			get { return _enrollmentDate; }
			set
			{
				if ((_enrollmentDate != value))
				{
					this.OnPropertyChanging( "EnrollmentDate" );
					_enrollmentDate = value;
					this.OnPropertyChanged( "EnrollmentDate" );
				}
			}
		}

		/// <summary>
		/// An unassigned entity holds DateTime.MinValue here, which is exactly what IsInsert tests
		/// for.
		/// </summary>
		private DateTime _lastUpdateDate;
		[Column( Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false )]
		public DateTime LastUpdateDate
		{
			get { return _lastUpdateDate; }
			set
			{
				if ((this._lastUpdateDate != value))
				{
					this.OnPropertyChanging( "LastUpdateDate" );
					this._lastUpdateDate = value;
					this.OnPropertyChanged( "LastUpdateDate" );
				}
			}
		}
		#endregion

		#region Additional support, RTF, DataEntry, etc.

        // Aggregate values come from other tables besides projectsubject and then are stored here

	    public DataCompletionStatus AggregateDataCompletionStatus { get; set; }

        /// <summary>
        /// These properties have no Column attribute, so the mapping neither loads nor saves them;
        /// they stay false or null until other code sets them.
        /// </summary>
        public bool CanUpgrade { get; set; }

        public bool CanUnenroll { get; set; }
		public bool CanUnscreen { get; set; }
		public DateTime? DeathDate { get; set; }
		public DateTime? DiscontinuationDate { get; set; }
		public bool HasData { get; set; }
		public string ReferenceId { get; set; }
		/// <summary>
		/// This is independent of TreatmentGroupId; assigning one never updates the other.
		/// </summary>
		public TreatmentGroup TreatmentGroup { get; set; }

		// Wrapper properties that convert int to enums and back

		public DataCompletionStatus DataCompletionStatus
		{
			// The cast does not validate, so an id with no matching enum member comes back as an
			// unnamed value. The setter goes through DataCompletionStatusId, so change
			// notification still fires.
			get { return (DataCompletionStatus) DataCompletionStatusId; }
			set { DataCompletionStatusId = (int) value; }
		}
		public EnrollmentStatus EnrollmentStatus
		{
			get { return (EnrollmentStatus) EnrollmentStatusId; }
			// Writes through EnrollmentStatusId, so the mapped column and its notifications follow
			// the enum.
			set { EnrollmentStatusId = (int) value; }
		}

		/// <summary>
		/// Both lists are null until assigned and are not persisted by this mapping.
		/// </summary>
		public IList<DataEntryVariableValue> VariableValues { get; set; }
		public IList<DataEntryVariableGroupStatus> VariableGroupStatuses { get; set; }

		/// <summary>
		/// True only while LastUpdateDate still holds its default. For example, a new entity
		/// reports true, but once LastUpdateDate is set to any real date it reports false.
		/// </summary>
		public bool IsInsert { get { return LastUpdateDate == DateTime.MinValue; } }

		/// <summary>
		/// Sets the status through the enum wrapper so the mapped id changes with notification. It
		/// stamps local DateTime.Now, not UTC, and a second call overwrites the earlier date.
		/// </summary>
		public void Enroll()
		{
			EnrollmentStatus = EnrollmentStatus.Enrolled;
			EnrollmentDate = DateTime.Now;
		}

		/// <summary>
		/// Stores the value as given, with no trimming, unlike the mapped string setters, and
		/// returns this so calls can be chained.
		/// </summary>
		public ProjectSubject SetReferenceId( string referenceId )
		{
			ReferenceId = referenceId;
			return this;
		}
		#endregion

		#region Methods for dealing with persistence and sub-classing

		/// <summary>
		/// Use sparingly, this will do a naive copy of all the properties in the entity
		/// </summary>
		/// <returns>clone of this entity where each property has been copied</returns>
		public ProjectSubject Clone()
		{
			// The copy is shallow: the clone shares the same VariableValues and
			// VariableGroupStatuses lists and TreatmentGroup object with the original, and copies
			// base-class fields such as the modified state as they are.
			return (ProjectSubject) MemberwiseClone();
		}

		/// <summary>
		/// Resets the modified flag
		/// </summary>
		public void Reset()
		{
			// Only clears the flag; no property value is changed or reverted.
			IsModified = false;
		}
		#endregion
	}
}
