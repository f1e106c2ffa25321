/*
 * Represents one dbo.Project row as a mutable object that LINQ to SQL loads and saves through the
 * Column attributes on its properties, each tied to a private field by Storage. Every setter
 * compares the incoming value with the stored one and, only on a real change, surrounds the field
 * write with OnPropertyChanging and OnPropertyChanged from PersistenceBase. String setters first
 * pass input through StringUtils.TrimAndNullOutEmptyString, and nullable setters keep null
 * distinct from 0. The nested ClassMetadata singleton mirrors the properties as name, required
 * flag, length and type, while Equals, GetHashCode and Clone build on ProjectId.
 */
using CymeVik.Business.Projects;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using System;
using System.Data.Linq.Mapping;

namespace CymeVik.Business.Projects
{
	/// <summary>
	/// The Table attribute binds the class to dbo.Project. Every Column attribute below names a
	/// Storage field, so LINQ to SQL reads rows straight into those private fields and loaded
	/// values skip the setters. No trimming, no null-for-blank conversion and no OnPropertyChanging
	/// or OnPropertyChanged calls happen while a Project is materialized. Only assignments made by
	/// code after loading go through the change checks.
	/// </summary>
	[Table(Name="dbo.Project")]
	public class Project : CymeVik.Business.Core.PersistenceBase, CymeVik.Common.Core.Entities.IEntity, CymeVik.Business.ProjectsNS.IProject
	{
		/// <summary>
		/// Holds per-property metadata for Project: the property name, a required flag, a maximum
		/// length and the CLR type. The required flags line up with the NOT NULL columns below, and
		/// each string length matches its varchar size.
		/// </summary>
		public class ClassMetadata
		{
			/// <summary>
			/// Instance hands out the one object built by the static constructor. The runtime runs
			/// that constructor once before the first access, so callers never see a null or a
			/// second instance.
			/// </summary>
			public static CymeVik.Business.Projects.Project.ClassMetadata Instance
			{
				get
				{
					return CymeVik.Business.Projects.Project.ClassMetadata._instance;
				}
			}

			/// <summary>
			/// Each public field describes the Project property of the same name. They live on one
			/// shared instance, so anything assigned to these fields after start-up is visible
			/// through the Metadata property of every Project, including clones.
			/// </summary>
			public PropertyMetadata ProjectId;

			public PropertyMetadata CustomerId;

			public PropertyMetadata ProjectName;

			public PropertyMetadata NameForSubjectDataEntry;

			public PropertyMetadata Code;

			public PropertyMetadata ProjectVariablesHeadingForSubjects;

			public PropertyMetadata AreSubjectsScreened;

			public PropertyMetadata SubjectAccessible;

			public PropertyMetadata AllowDoubleDataEntry;

			public PropertyMetadata DoubleDataEnterAllSubjects;

			public PropertyMetadata IsMedicationInfoShown;

			public PropertyMetadata IsAdverseEventInfoShown;

			public PropertyMetadata IsSubjectNameShown;

			public PropertyMetadata IsSubjectNameExportAllowed;

			public PropertyMetadata IsReferenceIdExportAllowed;

			public PropertyMetadata AnonymousDataEntry;

			public PropertyMetadata Registration;

			public PropertyMetadata UseProjectSpecificId;

			public PropertyMetadata IsProjectSpecificIdEditAllowed;

			public PropertyMetadata IsProjectSpecificIdExportAllowed;

			public PropertyMetadata IsSubjectSequenceBySite;

			public PropertyMetadata ShowScreeningAndEnrollmentDate;

			public PropertyMetadata UseChangeReason;

			public PropertyMetadata UseCustomEntities;

			public PropertyMetadata UseElectronicSignatures;

			public PropertyMetadata UseRandomization;

			public PropertyMetadata UseRewards;

			public PropertyMetadata AllowRewardRedemption;

			public PropertyMetadata UseVersioning;

			public PropertyMetadata SubjectSequence;

			public PropertyMetadata MaxEnrollment;

			public PropertyMetadata RewardPointsPerDollar;

			public PropertyMetadata StartDate;

			public PropertyMetadata EndDate;

			public PropertyMetadata StatusId;

			public PropertyMetadata LicenseKey;

			public PropertyMetadata ProjectSpecificIdTemplate;

			public PropertyMetadata TangoAlertEmailAddress;

			public PropertyMetadata TangoBalanceAlertThreshold;

			public PropertyMetadata TangoAccountId;

			public PropertyMetadata TangoGroupId;

			public PropertyMetadata TangoTestAccountId;

			public PropertyMetadata TangoTestGroupId;

			public PropertyMetadata TemplatePrefixList;

			public PropertyMetadata ProjectSubjectAndEncounterVariableChangeDate;

			public PropertyMetadata ProjectSubjectExpressionChangeDate;

			public PropertyMetadata DataEntryCss;

			public PropertyMetadata AdePassMessage;

			public PropertyMetadata AdeFailMessage;

			public PropertyMetadata DataEntryScript;

			public PropertyMetadata ThemeCss;

			public PropertyMetadata AbVersion;

			public PropertyMetadata GlobalId;

			public PropertyMetadata LastUpdateUserId;

			public PropertyMetadata LastUpdateDate;

			/// <summary>
			/// Assigned once in the static constructor, so Instance always returns this same
			/// object.
			/// </summary>
			static readonly CymeVik.Business.Projects.Project.ClassMetadata _instance;

			/// <summary>
			/// The constructor is private, the default for an unmarked member, so the static
			/// constructor is the only place an instance is made. Every entry below passes false as
			/// its fifth argument.
			/// </summary>
			ClassMetadata()
			{
				// ProjectId and CustomerId pass default(int?) as the length, as every non-string
				// entry does, because a maximum length only applies to text. ProjectId is flagged
				// required even though the database generates it on insert.
				this.ProjectId = new PropertyMetadata("ProjectId", true, default(int?), typeof(int), false);
				this.CustomerId = new PropertyMetadata("CustomerId", true, default(int?), typeof(int), false);

				// The 80 here and on the next two lines mirrors varchar(80) on each column. Only
				// ProjectName is required because only its column is NOT NULL, so
				// NameForSubjectDataEntry and Code may be null.
				this.ProjectName = new PropertyMetadata("ProjectName", true, new int?(80), typeof(string), false);
				this.NameForSubjectDataEntry = new PropertyMetadata("NameForSubjectDataEntry", false, new int?(80), typeof(string), false);
				this.Code = new PropertyMetadata("Code", false, new int?(80), typeof(string), false);
				// A length of 0 is used for the varchar(Max) columns, as opposed to null for
				// non-string properties.
				this.ProjectVariablesHeadingForSubjects = new PropertyMetadata("ProjectVariablesHeadingForSubjects", false, new int?(0), typeof(string), false);

				// Every bool entry from here to UseVersioning is required, matching bit NOT NULL.
				// A new Project starts each of these flags at false, the default for a bool field,
				// so none of them is ever null.
				this.AreSubjectsScreened = new PropertyMetadata("AreSubjectsScreened", true, default(int?), typeof(bool), false);
				this.SubjectAccessible = new PropertyMetadata("SubjectAccessible", true, default(int?), typeof(bool), false);
				this.AllowDoubleDataEntry = new PropertyMetadata("AllowDoubleDataEntry", true, default(int?), typeof(bool), false);
				this.DoubleDataEnterAllSubjects = new PropertyMetadata("DoubleDataEnterAllSubjects", true, default(int?), typeof(bool), false);
				this.IsMedicationInfoShown = new PropertyMetadata("IsMedicationInfoShown", true, default(int?), typeof(bool), false);
				this.IsAdverseEventInfoShown = new PropertyMetadata("IsAdverseEventInfoShown", true, default(int?), typeof(bool), false);
				this.IsSubjectNameShown = new PropertyMetadata("IsSubjectNameShown", true, default(int?), typeof(bool), false);
				this.IsSubjectNameExportAllowed = new PropertyMetadata("IsSubjectNameExportAllowed", true, default(int?), typeof(bool), false);
				this.IsReferenceIdExportAllowed = new PropertyMetadata("IsReferenceIdExportAllowed", true, default(int?), typeof(bool), false);
				this.AnonymousDataEntry = new PropertyMetadata("AnonymousDataEntry", true, default(int?), typeof(bool), false);
				this.Registration = new PropertyMetadata("Registration", true, default(int?), typeof(bool), false);
				this.UseProjectSpecificId = new PropertyMetadata("UseProjectSpecificId", true, default(int?), typeof(bool), false);
				this.IsProjectSpecificIdEditAllowed = new PropertyMetadata("IsProjectSpecificIdEditAllowed", true, default(int?), typeof(bool), false);
				this.IsProjectSpecificIdExportAllowed = new PropertyMetadata("IsProjectSpecificIdExportAllowed", true, default(int?), typeof(bool), false);
				this.IsSubjectSequenceBySite = new PropertyMetadata("IsSubjectSequenceBySite", true, default(int?), typeof(bool), false);
				this.ShowScreeningAndEnrollmentDate = new PropertyMetadata("ShowScreeningAndEnrollmentDate", true, default(int?), typeof(bool), false);
				this.UseChangeReason = new PropertyMetadata("UseChangeReason", true, default(int?), typeof(bool), false);
				this.UseCustomEntities = new PropertyMetadata("UseCustomEntities", true, default(int?), typeof(bool), false);
				this.UseElectronicSignatures = new PropertyMetadata("UseElectronicSignatures", true, default(int?), typeof(bool), false);
				this.UseRandomization = new PropertyMetadata("UseRandomization", true, default(int?), typeof(bool), false);
				this.UseRewards = new PropertyMetadata("UseRewards", true, default(int?), typeof(bool), false);
				this.AllowRewardRedemption = new PropertyMetadata("AllowRewardRedemption", true, default(int?), typeof(bool), false);
				this.UseVersioning = new PropertyMetadata("UseVersioning", true, default(int?), typeof(bool), false);

				// The type argument names the underlying type, not the nullable one.
				// SubjectSequence is a required int. MaxEnrollment and RewardPointsPerDollar on
				// the next lines are int? properties but are still passed typeof(int), and the
				// false required flag is the only sign that they may be null.
				this.SubjectSequence = new PropertyMetadata("SubjectSequence", true, default(int?), typeof(int), false);
				// Not required, matching the nullable int column; a null MaxEnrollment is stored
				// as SQL NULL.
				this.MaxEnrollment = new PropertyMetadata("MaxEnrollment", false, default(int?), typeof(int), false);
				this.RewardPointsPerDollar = new PropertyMetadata("RewardPointsPerDollar", false, default(int?), typeof(int), false);
				// StartDate and EndDate follow the same rule, passing typeof(DateTime) for
				// DateTime? properties. Neither is required, because their datetime columns allow
				// NULL.
				this.StartDate = new PropertyMetadata("StartDate", false, default(int?), typeof(DateTime), false);
				this.EndDate = new PropertyMetadata("EndDate", false, default(int?), typeof(DateTime), false);
				// StatusId is a required int, and the Status property later casts it to
				// ProjectStatus.
				this.StatusId = new PropertyMetadata("StatusId", true, default(int?), typeof(int), false);
				// LicenseKey is required with length 256, matching varchar(256) NOT NULL.
				// TangoAlertEmailAddress two lines down uses 255, one less than its neighbours,
				// because its column is varchar(255).
				this.LicenseKey = new PropertyMetadata("LicenseKey", true, new int?(256), typeof(string), false);
				this.ProjectSpecificIdTemplate = new PropertyMetadata("ProjectSpecificIdTemplate", false, new int?(256), typeof(string), false);
				this.TangoAlertEmailAddress = new PropertyMetadata("TangoAlertEmailAddress", false, new int?(255), typeof(string), false);
				this.TangoBalanceAlertThreshold = new PropertyMetadata("TangoBalanceAlertThreshold", false, default(int?), typeof(int), false);
				this.TangoAccountId = new PropertyMetadata("TangoAccountId", false, new int?(80), typeof(string), false);
				this.TangoGroupId = new PropertyMetadata("TangoGroupId", false, new int?(80), typeof(string), false);
				this.TangoTestAccountId = new PropertyMetadata("TangoTestAccountId", false, new int?(80), typeof(string), false);
				this.TangoTestGroupId = new PropertyMetadata("TangoTestGroupId", false, new int?(80), typeof(string), false);
				this.TemplatePrefixList = new PropertyMetadata("TemplatePrefixList", false, new int?(256), typeof(string), false);
				// Both change-date entries are required DateTime values, matching datetime NOT
				// NULL. A new Project holds DateTime.MinValue in these fields until they are set.
				// That is earlier than the year 1753, where the SQL Server datetime range begins,
				// so callers must assign both dates before the first insert.
				this.ProjectSubjectAndEncounterVariableChangeDate = new PropertyMetadata("ProjectSubjectAndEncounterVariableChangeDate", true, default(int?), typeof(DateTime), false);
				this.ProjectSubjectExpressionChangeDate = new PropertyMetadata("ProjectSubjectExpressionChangeDate", true, default(int?), typeof(DateTime), false);
				// DataEntryCss, AdePassMessage, AdeFailMessage, DataEntryScript and ThemeCss are
				// all optional and map to varchar(Max) columns. Code that reads their length must
				// therefore treat 0 as no fixed limit, not as a zero-length cap.
				this.DataEntryCss = new PropertyMetadata("DataEntryCss", false, new int?(0), typeof(string), false);
				this.AdePassMessage = new PropertyMetadata("AdePassMessage", false, new int?(0), typeof(string), false);
				this.AdeFailMessage = new PropertyMetadata("AdeFailMessage", false, new int?(0), typeof(string), false);
				this.DataEntryScript = new PropertyMetadata("DataEntryScript", false, new int?(0), typeof(string), false);
				this.ThemeCss = new PropertyMetadata("ThemeCss", false, new int?(0), typeof(string), false);
				// AbVersion is an optional 80-character string, like Code.
				this.AbVersion = new PropertyMetadata("AbVersion", false, new int?(80), typeof(string), false);
				// GlobalId is required with type Guid. A new Project already meets this, because
				// its field starts with a fresh Guid.
				this.GlobalId = new PropertyMetadata("GlobalId", true, default(int?), typeof(Guid), false);
				// LastUpdateUserId and LastUpdateDate are required, but nothing in this class
				// fills them, so whoever saves a Project sets them. LastUpdateDate starts at
				// DateTime.MinValue, just like the change dates.
				this.LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, default(int?), typeof(int), false);
				this.LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, default(int?), typeof(DateTime), false);
			}

			/// <summary>
			/// The static constructor builds the single shared instance, so every Project returns
			/// the same metadata object from Metadata.
			/// </summary>
			static ClassMetadata()
			{
				// Runs once per application domain, before Instance is first read, and builds the
				// private instance whose constructor fills every field above.
				CymeVik.Business.Projects.Project.ClassMetadata._instance = new CymeVik.Business.Projects.Project.ClassMetadata();
			}
		}

		/// <summary>
		/// The database assigns ProjectId on insert. Until then it stays 0, which affects Equals
		/// and GetHashCode below.
		/// </summary>
		[Column(Name="ProjectId", Storage="_projectId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int ProjectId
		{
			// Reads the field directly, so before insert this returns 0.
			get
			{
				return this._projectId;
			}
			// The Column attribute names _projectId as Storage and marks it IsDbGenerated. LINQ to
			// SQL therefore leaves the value out of the INSERT and writes the generated identity
			// back into the field rather than through this setter, so no change events fire for
			// that assignment.
			set
			{
				// This is a plain int comparison, so assigning the current value again does
				// nothing and raises no events.
				if (this._projectId != value)
				{
					// OnPropertyChanging runs before the field is written and OnPropertyChanged
					// runs after, so listeners see the old value first and then the new one. Each
					// setter keeps this order, and skips both calls when the value is unchanged.
					this.OnPropertyChanging("ProjectId");
					this._projectId = value;
					this.OnPropertyChanged("ProjectId");
				}
			}
		}

		/// <summary>
		/// Starts at 0 for a new Project and holds the identity once the row is inserted or loaded.
		/// </summary>
		int _projectId;
		/// <summary>
		/// CustomerId maps to int NOT NULL. A new Project holds 0 here until a caller sets it, and
		/// this class does not check that the value refers to an existing customer.
		/// </summary>
		[Column(Name="CustomerId", Storage="_customerId", DbType="int NOT NULL", CanBeNull=false)]
		public int CustomerId
		{
			get
			{
				return this._customerId;
			}
			set
			{
				if (this._customerId != value)
				{
					this.OnPropertyChanging("CustomerId");
					this._customerId = value;
					this.OnPropertyChanged("CustomerId");
				}
			}
		}

		int _customerId;
		/// <summary>
		/// The setter does not check the 80-character limit of varchar(80), so a longer trimmed
		/// value is stored as is. The length in ClassMetadata.ProjectName is where that limit is
		/// recorded for other code to use.
		/// </summary>
		[Column(Name="ProjectName", Storage="_projectName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string ProjectName
		{
			get
			{
				return this._projectName;
			}
			set
			{
				// Input is trimmed and blank input becomes null before the comparison, so
				// whitespace-only edits do not count as changes. ProjectName is NOT NULL in the
				// database, so a blank name ends up as null and must be rejected before saving.
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				// String != compares content with ordinal, case-sensitive rules. Setting "  Alpha
				// " over "Alpha" gives "Alpha" after the helper runs and raises nothing, while
				// "alpha" over "Alpha" counts as a change.
				if (this._projectName != value)
				{
					this.OnPropertyChanging("ProjectName");
					this._projectName = value;
					this.OnPropertyChanged("ProjectName");
				}
			}
		}

		string _projectName;
		/// <summary>
		/// Optional varchar(80). Because blank input turns into null, an empty entry saves as SQL
		/// NULL rather than as an empty string.
		/// </summary>
		[Column(Name="NameForSubjectDataEntry", Storage="_nameForSubjectDataEntry", DbType="varchar(80)")]
		public string NameForSubjectDataEntry
		{
			get
			{
				return this._nameForSubjectDataEntry;
			}
			set
			{
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if (this._nameForSubjectDataEntry != value)
				{
					this.OnPropertyChanging("NameForSubjectDataEntry");
					this._nameForSubjectDataEntry = value;
					this.OnPropertyChanged("NameForSubjectDataEntry");
				}
			}
		}

		string _nameForSubjectDataEntry;
		/// <summary>
		/// Code follows the same optional pattern, and nothing here requires it to be unique among
		/// projects.
		/// </summary>
		[Column(Name="Code", Storage="_code", DbType="varchar(80)")]
		public string Code
		{
			get
			{
				return this._code;
			}
			set
			{
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if (this._code != value)
				{
					this.OnPropertyChanging("Code");
					this._code = value;
					this.OnPropertyChanged("Code");
				}
			}
		}

		string _code;
		/// <summary>
		/// Optional varchar(Max) text. As with the shorter strings, the helper runs before the
		/// comparison, so only a change that survives it raises events.
		/// </summary>
		[Column(Name="ProjectVariablesHeadingForSubjects", Storage="_projectVariablesHeadingForSubjects", DbType="varchar(Max)")]
		public string ProjectVariablesHeadingForSubjects
		{
			get
			{
				return this._projectVariablesHeadingForSubjects;
			}
			set
			{
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if (this._projectVariablesHeadingForSubjects != value)
				{
					this.OnPropertyChanging("ProjectVariablesHeadingForSubjects");
					this._projectVariablesHeadingForSubjects = value;
					this.OnPropertyChanged("ProjectVariablesHeadingForSubjects");
				}
			}
		}

		string _projectVariablesHeadingForSubjects;
		/// <summary>
		/// AreSubjectsScreened and the other bit NOT NULL flags down to UseVersioning share one
		/// pattern: a direct bool comparison. Setting true on a flag that is already true raises no
		/// events.
		/// </summary>
		[Column(Name="AreSubjectsScreened", Storage="_areSubjectsScreened", DbType="bit NOT NULL", CanBeNull=false)]
		public bool AreSubjectsScreened
		{
			get
			{
				return this._areSubjectsScreened;
			}
			set
			{
				if (this._areSubjectsScreened != value)
				{
					this.OnPropertyChanging("AreSubjectsScreened");
					this._areSubjectsScreened = value;
					this.OnPropertyChanged("AreSubjectsScreened");
				}
			}
		}

		/// <summary>
		/// bool fields start at false in a new Project.
		/// </summary>
		bool _areSubjectsScreened;
		[Column(Name="SubjectAccessible", Storage="_subjectAccessible", DbType="bit NOT NULL", CanBeNull=false)]
		public bool SubjectAccessible
		{
			get
			{
				return this._subjectAccessible;
			}
			set
			{
				if (this._subjectAccessible != value)
				{
					this.OnPropertyChanging("SubjectAccessible");
					this._subjectAccessible = value;
					this.OnPropertyChanged("SubjectAccessible");
				}
			}
		}

		bool _subjectAccessible;
		[Column(Name="AllowDoubleDataEntry", Storage="_allowDoubleDataEntry", DbType="bit NOT NULL", CanBeNull=false)]
		public bool AllowDoubleDataEntry
		{
			get
			{
				return this._allowDoubleDataEntry;
			}
			set
			{
				if (this._allowDoubleDataEntry != value)
				{
					this.OnPropertyChanging("AllowDoubleDataEntry");
					this._allowDoubleDataEntry = value;
					this.OnPropertyChanged("AllowDoubleDataEntry");
				}
			}
		}

		bool _allowDoubleDataEntry;
		/// <summary>
		/// This flag is stored independently of AllowDoubleDataEntry, and neither setter reads the
		/// other, so any combination of the two can be saved.
		/// </summary>
		[Column(Name="DoubleDataEnterAllSubjects", Storage="_doubleDataEnterAllSubjects", DbType="bit NOT NULL", CanBeNull=false)]
		public bool DoubleDataEnterAllSubjects
		{
			get
			{
				return this._doubleDataEnterAllSubjects;
			}
			set
			{
				if (this._doubleDataEnterAllSubjects != value)
				{
					this.OnPropertyChanging("DoubleDataEnterAllSubjects");
					this._doubleDataEnterAllSubjects = value;
					this.OnPropertyChanged("DoubleDataEnterAllSubjects");
				}
			}
		}

		bool _doubleDataEnterAllSubjects;
		[Column(Name="IsMedicationInfoShown", Storage="_isMedicationInfoShown", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsMedicationInfoShown
		{
			get
			{
				return this._isMedicationInfoShown;
			}
			set
			{
				if (this._isMedicationInfoShown != value)
				{
					this.OnPropertyChanging("IsMedicationInfoShown");
					this._isMedicationInfoShown = value;
					this.OnPropertyChanged("IsMedicationInfoShown");
				}
			}
		}

		bool _isMedicationInfoShown;
		[Column(Name="IsAdverseEventInfoShown", Storage="_isAdverseEventInfoShown", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsAdverseEventInfoShown
		{
			get
			{
				return this._isAdverseEventInfoShown;
			}
			set
			{
				if (this._isAdverseEventInfoShown != value)
				{
					this.OnPropertyChanging("IsAdverseEventInfoShown");
					this._isAdverseEventInfoShown = value;
					this.OnPropertyChanged("IsAdverseEventInfoShown");
				}
			}
		}

		bool _isAdverseEventInfoShown;
		[Column(Name="IsSubjectNameShown", Storage="_isSubjectNameShown", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsSubjectNameShown
		{
			get
			{
				return this._isSubjectNameShown;
			}
			set
			{
				if (this._isSubjectNameShown != value)
				{
					this.OnPropertyChanging("IsSubjectNameShown");
					this._isSubjectNameShown = value;
					this.OnPropertyChanged("IsSubjectNameShown");
				}
			}
		}

		bool _isSubjectNameShown;
		[Column(Name="IsSubjectNameExportAllowed", Storage="_isSubjectNameExportAllowed", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsSubjectNameExportAllowed
		{
			get
			{
				return this._isSubjectNameExportAllowed;
			}
			set
			{
				if (this._isSubjectNameExportAllowed != value)
				{
					this.OnPropertyChanging("IsSubjectNameExportAllowed");
					this._isSubjectNameExportAllowed = value;
					this.OnPropertyChanged("IsSubjectNameExportAllowed");
				}
			}
		}

		bool _isSubjectNameExportAllowed;
		[Column(Name="IsReferenceIdExportAllowed", Storage="_isReferenceIdExportAllowed", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsReferenceIdExportAllowed
		{
			get
			{
				return this._isReferenceIdExportAllowed;
			}
			set
			{
				if (this._isReferenceIdExportAllowed != value)
				{
					this.OnPropertyChanging("IsReferenceIdExportAllowed");
					this._isReferenceIdExportAllowed = value;
					this.OnPropertyChanged("IsReferenceIdExportAllowed");
				}
			}
		}

		bool _isReferenceIdExportAllowed;
		[Column(Name="AnonymousDataEntry", Storage="_anonymousDataEntry", DbType="bit NOT NULL", CanBeNull=false)]
		public bool AnonymousDataEntry
		{
			get
			{
				return this._anonymousDataEntry;
			}
			set
			{
				if (this._anonymousDataEntry != value)
				{
					this.OnPropertyChanging("AnonymousDataEntry");
					this._anonymousDataEntry = value;
					this.OnPropertyChanged("AnonymousDataEntry");
				}
			}
		}

		bool _anonymousDataEntry;
		[Column(Name="Registration", Storage="_registration", DbType="bit NOT NULL", CanBeNull=false)]
		public bool Registration
		{
			get
			{
				return this._registration;
			}
			set
			{
				if (this._registration != value)
				{
					this.OnPropertyChanging("Registration");
					this._registration = value;
					this.OnPropertyChanged("Registration");
				}
			}
		}

		bool _registration;
		[Column(Name="UseProjectSpecificId", Storage="_useProjectSpecificId", DbType="bit NOT NULL", CanBeNull=false)]
		public bool UseProjectSpecificId
		{
			get
			{
				return this._useProjectSpecificId;
			}
			set
			{
				if (this._useProjectSpecificId != value)
				{
					this.OnPropertyChanging("UseProjectSpecificId");
					this._useProjectSpecificId = value;
					this.OnPropertyChanged("UseProjectSpecificId");
				}
			}
		}

		bool _useProjectSpecificId;
		/// <summary>
		/// IsProjectSpecificIdEditAllowed and IsProjectSpecificIdExportAllowed are set without
		/// regard to UseProjectSpecificId, so they can be true while that flag is false.
		/// </summary>
		[Column(Name="IsProjectSpecificIdEditAllowed", Storage="_isProjectSpecificIdEditAllowed", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsProjectSpecificIdEditAllowed
		{
			get
			{
				return this._isProjectSpecificIdEditAllowed;
			}
			set
			{
				if (this._isProjectSpecificIdEditAllowed != value)
				{
					this.OnPropertyChanging("IsProjectSpecificIdEditAllowed");
					this._isProjectSpecificIdEditAllowed = value;
					this.OnPropertyChanged("IsProjectSpecificIdEditAllowed");
				}
			}
		}

		bool _isProjectSpecificIdEditAllowed;
		[Column(Name="IsProjectSpecificIdExportAllowed", Storage="_isProjectSpecificIdExportAllowed", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsProjectSpecificIdExportAllowed
		{
			get
			{
				return this._isProjectSpecificIdExportAllowed;
			}
			set
			{
				if (this._isProjectSpecificIdExportAllowed != value)
				{
					this.OnPropertyChanging("IsProjectSpecificIdExportAllowed");
					this._isProjectSpecificIdExportAllowed = value;
					this.OnPropertyChanged("IsProjectSpecificIdExportAllowed");
				}
			}
		}

		bool _isProjectSpecificIdExportAllowed;
		[Column(Name="IsSubjectSequenceBySite", Storage="_isSubjectSequenceBySite", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsSubjectSequenceBySite
		{
			get
			{
				return this._isSubjectSequenceBySite;
			}
			set
			{
				if (this._isSubjectSequenceBySite != value)
				{
					this.OnPropertyChanging("IsSubjectSequenceBySite");
					this._isSubjectSequenceBySite = value;
					this.OnPropertyChanged("IsSubjectSequenceBySite");
				}
			}
		}

		bool _isSubjectSequenceBySite;
		[Column(Name="ShowScreeningAndEnrollmentDate", Storage="_showScreeningAndEnrollmentDate", DbType="bit NOT NULL", CanBeNull=false)]
		public bool ShowScreeningAndEnrollmentDate
		{
			get
			{
				return this._showScreeningAndEnrollmentDate;
			}
			set
			{
				if (this._showScreeningAndEnrollmentDate != value)
				{
					this.OnPropertyChanging("ShowScreeningAndEnrollmentDate");
					this._showScreeningAndEnrollmentDate = value;
					this.OnPropertyChanged("ShowScreeningAndEnrollmentDate");
				}
			}
		}

		bool _showScreeningAndEnrollmentDate;
		[Column(Name="UseChangeReason", Storage="_useChangeReason", DbType="bit NOT NULL", CanBeNull=false)]
		public bool UseChangeReason
		{
			get
			{
				return this._useChangeReason;
			}
			set
			{
				if (this._useChangeReason != value)
				{
					this.OnPropertyChanging("UseChangeReason");
					this._useChangeReason = value;
					this.OnPropertyChanged("UseChangeReason");
				}
			}
		}

		bool _useChangeReason;
		[Column(Name="UseCustomEntities", Storage="_useCustomEntities", DbType="bit NOT NULL", CanBeNull=false)]
		public bool UseCustomEntities
		{
			get
			{
				return this._useCustomEntities;
			}
			set
			{
				if (this._useCustomEntities != value)
				{
					this.OnPropertyChanging("UseCustomEntities");
					this._useCustomEntities = value;
					this.OnPropertyChanged("UseCustomEntities");
				}
			}
		}

		bool _useCustomEntities;
		[Column(Name="UseElectronicSignatures", Storage="_useElectronicSignatures", DbType="bit NOT NULL", CanBeNull=false)]
		public bool UseElectronicSignatures
		{
			get
			{
				return this._useElectronicSignatures;
			}
			set
			{
				if (this._useElectronicSignatures != value)
				{
					this.OnPropertyChanging("UseElectronicSignatures");
					this._useElectronicSignatures = value;
					this.OnPropertyChanged("UseElectronicSignatures");
				}
			}
		}

		bool _useElectronicSignatures;
		[Column(Name="UseRandomization", Storage="_useRandomization", DbType="bit NOT NULL", CanBeNull=false)]
		public bool UseRandomization
		{
			get
			{
				return this._useRandomization;
			}
			set
			{
				if (this._useRandomization != value)
				{
					this.OnPropertyChanging("UseRandomization");
					this._useRandomization = value;
					this.OnPropertyChanged("UseRandomization");
				}
			}
		}

		bool _useRandomization;
		[Column(Name="UseRewards", Storage="_useRewards", DbType="bit NOT NULL", CanBeNull=false)]
		public bool UseRewards
		{
			get
			{
				return this._useRewards;
			}
			set
			{
				if (this._useRewards != value)
				{
					this.OnPropertyChanging("UseRewards");
					this._useRewards = value;
					this.OnPropertyChanged("UseRewards");
				}
			}
		}

		bool _useRewards;
		/// <summary>
		/// AllowRewardRedemption does not look at UseRewards, so every combination of the two flags
		/// is accepted and saved.
		/// </summary>
		[Column(Name="AllowRewardRedemption", Storage="_allowRewardRedemption", DbType="bit NOT NULL", CanBeNull=false)]
		public bool AllowRewardRedemption
		{
			get
			{
				return this._allowRewardRedemption;
			}
			set
			{
				if (this._allowRewardRedemption != value)
				{
					this.OnPropertyChanging("AllowRewardRedemption");
					this._allowRewardRedemption = value;
					this.OnPropertyChanged("AllowRewardRedemption");
				}
			}
		}

		bool _allowRewardRedemption;
		[Column(Name="UseVersioning", Storage="_useVersioning", DbType="bit NOT NULL", CanBeNull=false)]
		public bool UseVersioning
		{
			get
			{
				return this._useVersioning;
			}
			set
			{
				if (this._useVersioning != value)
				{
					this.OnPropertyChanging("UseVersioning");
					this._useVersioning = value;
					this.OnPropertyChanged("UseVersioning");
				}
			}
		}

		bool _useVersioning;
		/// <summary>
		/// SubjectSequence is a required int stored as given. The setter accepts any value,
		/// including 0 and negatives.
		/// </summary>
		[Column(Name="SubjectSequence", Storage="_subjectSequence", DbType="int NOT NULL", CanBeNull=false)]
		public int SubjectSequence
		{
			get
			{
				return this._subjectSequence;
			}
			set
			{
				if (this._subjectSequence != value)
				{
					this.OnPropertyChanging("SubjectSequence");
					this._subjectSequence = value;
					this.OnPropertyChanged("SubjectSequence");
				}
			}
		}

		int _subjectSequence;
		/// <summary>
		/// MaxEnrollment maps to a nullable int column, and the setter places no lower or upper
		/// bound on it.
		/// </summary>
		[Column(Name="MaxEnrollment", Storage="_maxEnrollment", DbType="int")]
		public int? MaxEnrollment
		{
			get
			{
				return this._maxEnrollment;
			}
			set
			{
				// Worked cases: old 5 and new 5 have equal values and equal null states, so
				// nothing fires. Old 5 and new null compare 5 with 0 and fire. Old null and new 0
				// compare 0 with 0 but differ in null state, so they fire. Old null and new null
				// fire nothing.
				int? num = this._maxEnrollment;
				int? num2 = value;

                // The null-state test is needed because GetValueOrDefault maps null to 0. Without
                // it, changing from null to 0 (or 0 to null) would look like no change and would
                // not be saved.
                if ((num.GetValueOrDefault() != num2.GetValueOrDefault()) || (num == null != (num2 == null)))
                {
					this.OnPropertyChanging("MaxEnrollment");
					this._maxEnrollment = value;
					this.OnPropertyChanged("MaxEnrollment");
				}
			}
		}

		int? _maxEnrollment;
		/// <summary>
		/// RewardPointsPerDollar is optional and unbounded here, and it does not depend on
		/// UseRewards.
		/// </summary>
		[Column(Name="RewardPointsPerDollar", Storage="_rewardPointsPerDollar", DbType="int")]
		public int? RewardPointsPerDollar
		{
			get
			{
				return this._rewardPointsPerDollar;
			}
			set
			{
				int? num = this._rewardPointsPerDollar;
				int? num2 = value;

                // Same null-aware comparison as MaxEnrollment, so null and 0 stay distinct here
                // too.
                if ((num.GetValueOrDefault() != num2.GetValueOrDefault()) || (num == null != (num2 == null)))
                {
					this.OnPropertyChanging("RewardPointsPerDollar");
					this._rewardPointsPerDollar = value;
					this.OnPropertyChanged("RewardPointsPerDollar");
				}
			}
		}

		int? _rewardPointsPerDollar;
		[Column(Name="StartDate", Storage="_startDate", DbType="datetime")]
		public DateTime? StartDate
		{
			get
			{
				return this._startDate;
			}
			set
			{
				// Worked cases for the test below. When both are null, HasValue matches and the
				// inner branch gives false. When the old value is set and the new one is null,
				// HasValue differs and the result is true. When both are set, the DateTime values
				// are compared, so equal Ticks give false.
				DateTime? oldValue = this._startDate;

                // Raises change events when exactly one side is null, or when both have values
                // that differ. Two nulls count as unchanged.
                if ((oldValue.HasValue == value.HasValue ? oldValue.HasValue ? (oldValue.GetValueOrDefault() != value.GetValueOrDefault()) : false : true))
                {
					this.OnPropertyChanging("StartDate");
					this._startDate = value;
					this.OnPropertyChanged("StartDate");
				}
			}
		}

		System.DateTime? _startDate;
		/// <summary>
		/// EndDate uses the same null-aware test as StartDate. Neither setter compares the two, so
		/// an EndDate earlier than StartDate is accepted here.
		/// </summary>
		[Column(Name="EndDate", Storage="_endDate", DbType="datetime")]
		public DateTime? EndDate
		{
			get
			{
				return this._endDate;
			}
			set
			{
				DateTime? oldValue = this._endDate;

                if ((oldValue.HasValue == value.HasValue ? oldValue.HasValue ? (oldValue.GetValueOrDefault() != value.GetValueOrDefault()) : false : true))
                {
					this.OnPropertyChanging("EndDate");
					this._endDate = value;
					this.OnPropertyChanged("EndDate");
				}
			}
		}

		System.DateTime? _endDate;
		/// <summary>
		/// StatusId is the only way to change the status. Status further down reads it but has no
		/// setter, and the change events name "StatusId" only.
		/// </summary>
		[Column(Name="StatusId", Storage="_statusId", DbType="int NOT NULL", CanBeNull=false)]
		public int StatusId
		{
			get
			{
				return this._statusId;
			}
			set
			{
				if (this._statusId != value)
				{
					this.OnPropertyChanging("StatusId");
					this._statusId = value;
					this.OnPropertyChanged("StatusId");
				}
			}
		}

		int _statusId;
		/// <summary>
		/// LicenseKey maps to varchar(256) NOT NULL. The setter does no format or length check
		/// beyond the helper call.
		/// </summary>
		[Column(Name="LicenseKey", Storage="_licenseKey", DbType="varchar(256) NOT NULL", CanBeNull=false)]
		public string LicenseKey
		{
			get
			{
				return this._licenseKey;
			}
			set
			{
				// Same trim-and-null rule as ProjectName. LicenseKey is also NOT NULL, so blank
				// input leaves a null the database will refuse.
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if (this._licenseKey != value)
				{
					this.OnPropertyChanging("LicenseKey");
					this._licenseKey = value;
					this.OnPropertyChanged("LicenseKey");
				}
			}
		}

		string _licenseKey;
		/// <summary>
		/// ProjectSpecificIdTemplate is optional text of up to 256 characters. This class stores it
		/// as given and never reads it, even when UseProjectSpecificId is true.
		/// </summary>
		[Column(Name="ProjectSpecificIdTemplate", Storage="_projectSpecificIdTemplate", DbType="varchar(256)")]
		public string ProjectSpecificIdTemplate
		{
			get
			{
				return this._projectSpecificIdTemplate;
			}
			set
			{
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if (this._projectSpecificIdTemplate != value)
				{
					this.OnPropertyChanging("ProjectSpecificIdTemplate");
					this._projectSpecificIdTemplate = value;
					this.OnPropertyChanged("ProjectSpecificIdTemplate");
				}
			}
		}

		string _projectSpecificIdTemplate;
		/// <summary>
		/// Optional varchar(255). The setter runs the helper but does not check that the text has
		/// the form of an email address.
		/// </summary>
		[Column(Name="TangoAlertEmailAddress", Storage="_tangoAlertEmailAddress", DbType="varchar(255)")]
		public string TangoAlertEmailAddress
		{
			get
			{
				return this._tangoAlertEmailAddress;
			}
			set
			{
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if (this._tangoAlertEmailAddress != value)
				{
					this.OnPropertyChanging("TangoAlertEmailAddress");
					this._tangoAlertEmailAddress = value;
					this.OnPropertyChanged("TangoAlertEmailAddress");
				}
			}
		}

		string _tangoAlertEmailAddress;
		/// <summary>
		/// TangoBalanceAlertThreshold is optional and unbounded, and setting it does not depend on
		/// any flag.
		/// </summary>
		[Column(Name="TangoBalanceAlertThreshold", Storage="_tangoBalanceAlertThreshold", DbType="int")]
		public int? TangoBalanceAlertThreshold
		{
			get
			{
				return this._tangoBalanceAlertThreshold;
			}
			set
			{
				int? num = this._tangoBalanceAlertThreshold;
				int? num2 = value;

                // Same null-aware comparison as MaxEnrollment, so a threshold of 0 is kept
                // distinct from having no threshold.
                if ((num.GetValueOrDefault() != num2.GetValueOrDefault()) || (num == null != (num2 == null)))
                {
					this.OnPropertyChanging("TangoBalanceAlertThreshold");
					this._tangoBalanceAlertThreshold = value;
					this.OnPropertyChanged("TangoBalanceAlertThreshold");
				}
			}
		}

		int? _tangoBalanceAlertThreshold;
		/// <summary>
		/// TangoAccountId, TangoGroupId, TangoTestAccountId and TangoTestGroupId are four
		/// independent optional varchar(80) strings with the same setter pattern. Nothing here
		/// checks that an account and its group are set together.
		/// </summary>
		[Column(Name="TangoAccountId", Storage="_tangoAccountId", DbType="varchar(80)")]
		public string TangoAccountId
		{
			get
			{
				return this._tangoAccountId;
			}
			set
			{
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if (this._tangoAccountId != value)
				{
					this.OnPropertyChanging("TangoAccountId");
					this._tangoAccountId = value;
					this.OnPropertyChanged("TangoAccountId");
				}
			}
		}

		string _tangoAccountId;
		[Column(Name="TangoGroupId", Storage="_tangoGroupId", DbType="varchar(80)")]
		public string TangoGroupId
		{
			get
			{
				return this._tangoGroupId;
			}
			set
			{
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if (this._tangoGroupId != value)
				{
					this.OnPropertyChanging("TangoGroupId");
					this._tangoGroupId = value;
					this.OnPropertyChanged("TangoGroupId");
				}
			}
		}

		string _tangoGroupId;
		[Column(Name="TangoTestAccountId", Storage="_tangoTestAccountId", DbType="varchar(80)")]
		public string TangoTestAccountId
		{
			get
			{
				return this._tangoTestAccountId;
			}
			set
			{
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if (this._tangoTestAccountId != value)
				{
					this.OnPropertyChanging("TangoTestAccountId");
					this._tangoTestAccountId = value;
					this.OnPropertyChanged("TangoTestAccountId");
				}
			}
		}

		string _tangoTestAccountId;
		[Column(Name="TangoTestGroupId", Storage="_tangoTestGroupId", DbType="varchar(80)")]
		public string TangoTestGroupId
		{
			get
			{
				return this._tangoTestGroupId;
			}
			set
			{
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if (this._tangoTestGroupId != value)
				{
					this.OnPropertyChanging("TangoTestGroupId");
					this._tangoTestGroupId = value;
					this.OnPropertyChanged("TangoTestGroupId");
				}
			}
		}

		string _tangoTestGroupId;
		/// <summary>
		/// TemplatePrefixList is stored as one string of up to 256 characters, and this class
		/// neither splits nor parses it.
		/// </summary>
		[Column(Name="TemplatePrefixList", Storage="_templatePrefixList", DbType="varchar(256)")]
		public string TemplatePrefixList
		{
			get
			{
				return this._templatePrefixList;
			}
			set
			{
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if (this._templatePrefixList != value)
				{
					this.OnPropertyChanging("TemplatePrefixList");
					this._templatePrefixList = value;
					this.OnPropertyChanged("TemplatePrefixList");
				}
			}
		}

		string _templatePrefixList;
		/// <summary>
		/// This class never sets this date itself; it changes only when code assigns it.
		/// </summary>
		[Column(Name="ProjectSubjectAndEncounterVariableChangeDate", Storage="_projectSubjectAndEncounterVariableChangeDate", DbType="datetime NOT NULL", CanBeNull=false)]
		public DateTime ProjectSubjectAndEncounterVariableChangeDate
		{
			get
			{
				return this._projectSubjectAndEncounterVariableChangeDate;
			}
			set
			{
				// A plain DateTime comparison matches on Ticks, so two values differing only in
				// Kind count as equal and raise no change.
				if (this._projectSubjectAndEncounterVariableChangeDate != value)
				{
					this.OnPropertyChanging("ProjectSubjectAndEncounterVariableChangeDate");
					this._projectSubjectAndEncounterVariableChangeDate = value;
					this.OnPropertyChanged("ProjectSubjectAndEncounterVariableChangeDate");
				}
			}
		}

		System.DateTime _projectSubjectAndEncounterVariableChangeDate;
		/// <summary>
		/// ProjectSubjectExpressionChangeDate uses the same plain DateTime comparison, so it also
		/// ignores differences in Kind. Like the other change date, this class never updates it.
		/// </summary>
		[Column(Name="ProjectSubjectExpressionChangeDate", Storage="_projectSubjectExpressionChangeDate", DbType="datetime NOT NULL", CanBeNull=false)]
		public DateTime ProjectSubjectExpressionChangeDate
		{
			get
			{
				return this._projectSubjectExpressionChangeDate;
			}
			set
			{
				if (this._projectSubjectExpressionChangeDate != value)
				{
					this.OnPropertyChanging("ProjectSubjectExpressionChangeDate");
					this._projectSubjectExpressionChangeDate = value;
					this.OnPropertyChanged("ProjectSubjectExpressionChangeDate");
				}
			}
		}

		System.DateTime _projectSubjectExpressionChangeDate;
		[Column(Name="DataEntryCss", Storage="_dataEntryCss", DbType="varchar(Max)")]
		public string DataEntryCss
		{
			get
			{
				return this._dataEntryCss;
			}
			set
			{
				// Trimming here also strips leading and trailing whitespace from stored CSS and
				// script text, so surrounding blank lines are never kept.
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if (this._dataEntryCss != value)
				{
					this.OnPropertyChanging("DataEntryCss");
					this._dataEntryCss = value;
					this.OnPropertyChanged("DataEntryCss");
				}
			}
		}

		string _dataEntryCss;
		/// <summary>
		/// AdePassMessage and AdeFailMessage are optional varchar(Max) text with the same helper
		/// call, so a message made only of spaces is stored as NULL.
		/// </summary>
		[Column(Name="AdePassMessage", Storage="_adePassMessage", DbType="varchar(Max)")]
		public string AdePassMessage
		{
			get
			{
				return this._adePassMessage;
			}
			set
			{
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if (this._adePassMessage != value)
				{
					this.OnPropertyChanging("AdePassMessage");
					this._adePassMessage = value;
					this.OnPropertyChanged("AdePassMessage");
				}
			}
		}

		string _adePassMessage;
		[Column(Name="AdeFailMessage", Storage="_adeFailMessage", DbType="varchar(Max)")]
		public string AdeFailMessage
		{
			get
			{
				return this._adeFailMessage;
			}
			set
			{
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if (this._adeFailMessage != value)
				{
					this.OnPropertyChanging("AdeFailMessage");
					this._adeFailMessage = value;
					this.OnPropertyChanged("AdeFailMessage");
				}
			}
		}

		string _adeFailMessage;
		/// <summary>
		/// DataEntryScript is stored as given once the helper has run, and this class neither
		/// validates nor runs it.
		/// </summary>
		[Column(Name="DataEntryScript", Storage="_dataEntryScript", DbType="varchar(Max)")]
		public string DataEntryScript
		{
			get
			{
				return this._dataEntryScript;
			}
			set
			{
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if (this._dataEntryScript != value)
				{
					this.OnPropertyChanging("DataEntryScript");
					this._dataEntryScript = value;
					this.OnPropertyChanged("DataEntryScript");
				}
			}
		}

		string _dataEntryScript;
		[Column(Name="ThemeCss", Storage="_themeCss", DbType="varchar(Max)")]
		public string ThemeCss
		{
			get
			{
				return this._themeCss;
			}
			set
			{
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if (this._themeCss != value)
				{
					this.OnPropertyChanging("ThemeCss");
					this._themeCss = value;
					this.OnPropertyChanged("ThemeCss");
				}
			}
		}

		string _themeCss;
		/// <summary>
		/// AbVersion is an optional varchar(80) string with no format check.
		/// </summary>
		[Column(Name="AbVersion", Storage="_abVersion", DbType="varchar(80)")]
		public string AbVersion
		{
			get
			{
				return this._abVersion;
			}
			set
			{
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if (this._abVersion != value)
				{
					this.OnPropertyChanging("AbVersion");
					this._abVersion = value;
					this.OnPropertyChanged("AbVersion");
				}
			}
		}

		string _abVersion;
		/// <summary>
		/// GlobalId maps to uniqueidentifier NOT NULL. Guids compare by value here, so reassigning
		/// the same Guid raises nothing.
		/// </summary>
		[Column(Name="GlobalId", Storage="_globalId", DbType="uniqueidentifier NOT NULL", CanBeNull=false)]
		public Guid GlobalId
		{
			get
			{
				return this._globalId;
			}
			set
			{
				if (this._globalId != value)
				{
					this.OnPropertyChanging("GlobalId");
					this._globalId = value;
					this.OnPropertyChanged("GlobalId");
				}
			}
		}

		/// <summary>
		/// A new Project gets a fresh GlobalId at construction, so the uniqueidentifier NOT NULL
		/// column has a value before the first insert. Rows loaded from the database overwrite it.
		/// </summary>
		Guid _globalId = System.Guid.NewGuid();
		/// <summary>
		/// LastUpdateUserId is a plain required int that this class does not set on save, so a new
		/// Project holds 0 until a caller assigns it.
		/// </summary>
		[Column(Name="LastUpdateUserId", Storage="_lastUpdateUserId", DbType="int NOT NULL", CanBeNull=false)]
		public int LastUpdateUserId
		{
			get
			{
				return this._lastUpdateUserId;
			}
			set
			{
				if (this._lastUpdateUserId != value)
				{
					this.OnPropertyChanging("LastUpdateUserId");
					this._lastUpdateUserId = value;
					this.OnPropertyChanged("LastUpdateUserId");
				}
			}
		}

		int _lastUpdateUserId;
		/// <summary>
		/// LastUpdateDate is not stamped automatically. Its field starts at DateTime.MinValue, so
		/// it must be assigned before an insert into a datetime column can succeed.
		/// </summary>
		[Column(Name="LastUpdateDate", Storage="_lastUpdateDate", DbType="datetime NOT NULL", CanBeNull=false)]
		public DateTime LastUpdateDate
		{
			get
			{
				return this._lastUpdateDate;
			}
			set
			{
				if (this._lastUpdateDate != value)
				{
					this.OnPropertyChanging("LastUpdateDate");
					this._lastUpdateDate = value;
					this.OnPropertyChanged("LastUpdateDate");
				}
			}
		}
		System.DateTime _lastUpdateDate;

		/// <summary>
		/// The type is cached once and returned by GetEntityType, so it stays Project for instances
		/// created through MemberwiseClone.
		/// </summary>
		private static Type _type = typeof(CymeVik.Business.Projects.Project);
		/// <summary>
		/// Returns the shared singleton rather than data held per instance, so every Project,
		/// whether new, loaded or cloned, reports the same ClassMetadata object.
		/// </summary>
		public ClassMetadata Metadata
		{
			get
			{
				return CymeVik.Business.Projects.Project.ClassMetadata.Instance;
			}
		}

		/// <summary>
		/// EntityId has no setter, so ProjectId is the only way to change it.
		/// </summary>
		public int EntityId
		{
			get
			{
				// EntityId and Name just forward to ProjectId and ProjectName, so they follow the
				// same rules: 0 before insert, and null when the name was set blank.
				return this.ProjectId;
			}
		}

		/// <summary>
		/// Name is read-only as well. Assigning ProjectName is the way to change it, and the change
		/// events name "ProjectName", not "Name".
		/// </summary>
		public string Name
		{
			get
			{
				return this.ProjectName;
			}
		}

		/// <summary>
		/// Status has no backing field of its own, so it reflects StatusId at the moment it is
		/// read.
		/// </summary>
		public ProjectStatus Status
		{
			get
			{
				// A direct cast to the enum; a StatusId with no matching ProjectStatus member
				// still converts, and is not validated here.
				return (ProjectStatus)this.StatusId;
			}
		}

		/// <summary>
		/// Returns the cached Project type rather than calling GetType, so an instance of a derived
		/// type would still report Project.
		/// </summary>
		public override Type GetEntityType()
		{
			return CymeVik.Business.Projects.Project._type;
		}

		/// <summary>
		/// Trace for an unsaved project compared with null: num is 0 and num2 is null,
		/// GetValueOrDefault gives 0 == 0 and num != null holds, but num2 != null fails, so the
		/// result is false. Compared with another Project whose ProjectId is 42 while this one is
		/// also 42, every term holds and the result is true.
		/// </summary>
		public override bool Equals(object other)
		{
			CymeVik.Business.Projects.Project project = other as CymeVik.Business.Projects.Project;
			int? num = new int?(this.ProjectId);
			int? num2 = (project != null) ? new int?(project.ProjectId) : default(int?);
			// Two projects are equal only when both are Projects with the same ProjectId; a
			// non-Project or null argument gives a null num2 and so false. Two unsaved projects
			// both with ProjectId 0 compare equal, because the id is only assigned by the database
			// on insert.
			return num.GetValueOrDefault() == num2.GetValueOrDefault() && num != null && num2 != null;
		}

		/// <summary>
		/// Returning the id directly means, for example, that ProjectId 42 hashes to 42, so saved
		/// projects with distinct ids never share a hash.
		/// </summary>
		public override int GetHashCode()
		{
			// Hash matches Equals by using ProjectId alone. Since ProjectId changes from 0 to the
			// generated identity after insert, a Project placed in a hash set or dictionary before
			// saving can no longer be found under its new hash.
			return this.ProjectId;
		}

		/// <summary>
		/// Reset only touches IsModified from PersistenceBase. It raises no change events and
		/// reloads nothing from the database.
		/// </summary>
		public void Reset()
		{
			// Only clears the modified flag; field values are left as they are, so this marks the
			// current values as the saved baseline rather than undoing edits.
			this.IsModified = false;
		}

		/// <summary>
		/// The copy is made without running any setter, so no change events fire and no string
		/// passes through the helper again. Because the return type is Project, callers need no
		/// cast.
		/// </summary>
		public CymeVik.Business.Projects.Project Clone()
		{
			// MemberwiseClone copies fields shallowly. The copy keeps the same ProjectId and
			// GlobalId, so it compares equal to the source and shares any reference-typed state
			// inherited from PersistenceBase.
			return (CymeVik.Business.Projects.Project)base.MemberwiseClone();
		}
	}
}
