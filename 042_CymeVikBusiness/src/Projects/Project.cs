/*
 * Models one row of the dbo.Project table as a LINQ to SQL entity. Each private field backs one
 * mapped column, and each Column attribute names that field as its Storage, so LINQ to SQL reads
 * and writes the field directly when it loads or saves a row and bypasses the property setters.
 * Code that edits a loaded project goes through the public setters instead. Each setter skips
 * values equal to the stored one and wraps the assignment in OnPropertyChanging and
 * OnPropertyChanged calls inherited from PersistenceBase, and the string setters first pass the
 * value through StringUtils.TrimAndNullOutEmptyString. The IEntity members expose ProjectId and
 * ProjectName under generic names and return one shared ClassMetadata object, which lists each
 * column's name, a required flag, a length and its CLR type. Reset sets IsModified back to false,
 * and Clone returns a shallow member-by-member copy.
 */
using System;
using System.Diagnostics;
using System.Data.Linq.Mapping;

using CymeVik.Business.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Collections;

namespace CymeVik.Business.Projects
{
    /// <summary>
    /// CymeVik Project Object
    /// </summary>
    [Table(Name = "dbo.Project")]
    public class Project : PersistenceBase, IEntity
    {
        #region Private Fields

        /// <summary>
        /// Created once for the type, so GetEntityType can return the same Type object on every
        /// call. It is always typeof(Project), even when the instance belongs to a derived class.
        /// </summary>
        private static readonly Type _type = typeof(Project);

        /// <summary>
        /// Backs the identity primary key. It holds 0 on a new object until the database generates
        /// a value on insert, so EntityId is also 0 until then.
        /// </summary>
        private int _projectId;
        /// <summary>
        /// Maps to an int NOT NULL column. The setter does no range or existence check, so 0 or a
        /// negative id is stored as given.
        /// </summary>
        private int _customerId;
        /// <summary>
        /// Holds whatever StringUtils.TrimAndNullOutEmptyString returned for the last assigned
        /// value, or the raw column value when LINQ to SQL fills the field from a row. Nothing in
        /// this class checks it against the 80-character column width.
        /// </summary>
        private string _projectName;
        /// <summary>
        /// Maps to a nullable varchar(80) column, unlike _projectName. Its metadata entry marks it
        /// as not required and gives the same length of 80.
        /// </summary>
        private string _nameForSubjectDataEntry;
        /// <summary>
        /// This field and every bool field after it, through _useVersioning, maps to a tinyint NOT
        /// NULL column that LINQ to SQL converts to and from bool. A project created with the
        /// constructor starts with every flag false.
        /// </summary>
        private bool _isInProduction;
        private bool _areSubjectsScreened;
        private bool _allowSubjectsToLogin;
        private bool _allowDoubleDataEntry;
        private bool _isCrossSectionalStudy;
        private bool _isMedicationInfoShown;
        private bool _isDiagnosisInfoShown;
        private bool _isAdverseEventInfoShown;
        private bool _isSubjectNameShown;
        private bool _isSubjectNameExportAllowed;
        private bool _isReferenceIdExportAllowed;
        /// <summary>
        /// Kept separate from _isProjectSpecificIdExportAllowed. No code here keeps the two
        /// consistent, so any combination of the two values can be stored.
        /// </summary>
        private bool _useProjectSpecificId;
        private bool _isProjectSpecificIdExportAllowed;
        private bool _allowSubjectsAccessToFormHistory;
        private bool _allowSubjectsToEditPastForms;
        private bool _allowSubjectsToTurnOffNotifications;
        private bool _useChangeReason;
        private bool _useElectronicSignatures;
        private bool _useRandomization;
        private bool _useVersioning;
        /// <summary>
        /// Maps to varchar(256) NOT NULL. Nothing in this class reads, parses or validates the
        /// contents.
        /// </summary>
        private string _licenseKey;
        /// <summary>
        /// Both change-date fields map to datetime NOT NULL columns. A project created with the
        /// constructor holds DateTime.MinValue in each, which lies below the range the SQL datetime
        /// type accepts. A value inside that range has to be assigned before the row can be
        /// written.
        /// </summary>
        private DateTime _projectSubjectAndEncounterVariableChangeDate;
        private DateTime _projectSubjectExpressionChangeDate;
        /// <summary>
        /// This field and _dataEntryScript map to varchar(MAX) columns and may be null. Their
        /// metadata entries use 0 as the length, while the bounded string columns use 80 or 256.
        /// </summary>
        private string _dataEntryCss;
        private string _dataEntryScript;
        /// <summary>
        /// No member of this class fills in the two audit fields by itself. They change only
        /// through their setters or when LINQ to SQL loads a row.
        /// </summary>
        private int _lastUpdateUserId;
        private DateTime _lastUpdateDate;

        #endregion

        #region Constructor

        /// <summary>
        /// Project Constructor
        /// </summary>
        [DebuggerStepThrough]
        public Project()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reset isModified
        /// </summary>
        public void Reset()
        {
            // Clears only the flag declared in the base class. Field values stay as they are and
            // no change notifications are raised, so the object keeps its current data and merely
            // stops counting as modified.
            this.IsModified = false;
        }

        /// <summary>
        /// Clone project
        /// </summary>
        /// <returns>Cloned project</returns>
        public Project Clone()
        {
            // MemberwiseClone copies every field, including those declared in PersistenceBase,
            // without running the constructor. All mapped fields here are value types or immutable
            // strings, so later edits to the copy's columns don't reach the original. Any
            // reference-type field held by the base class is shared by both objects. The copy
            // keeps the same ProjectId as the original.
            Project c = (Project)this.MemberwiseClone();
            // The cast cannot fail, because MemberwiseClone returns an object of the same runtime
            // type as this, which is Project or a type derived from it.
            return c;
        }

        #endregion

        #region Interface Required Public Properties

        /// <summary>
        /// IEntity - EntityId
        /// </summary>
        public int EntityId
        {
            // Returns 0 for a project that hasn't been inserted yet, since the database has not
            // assigned ProjectId at that point.
            get { return this.ProjectId; }
        }

        /// <summary>
        /// IEntity - Name
        /// </summary>
        public string Name
        {
            // Returns the stored ProjectName. That value has already been normalized by its
            // setter, or taken unchanged from the row when it was loaded.
            get { return this.ProjectName; }
        }

        /// <summary>
        /// IEntity - Metadata
        /// </summary>
        public ClassMetadata Metadata
        {
            // Every Project returns the same static ClassMetadata object, so the result describes
            // the type, not this instance. Its fields are public and not readonly, so reassigning
            // one changes what all callers see.
            get { return ClassMetadata.Instance; }
        }

        /// <summary>
        /// IEntity - GetEntityType
        /// </summary>
        /// <returns>Type entity type</returns>
        public override Type GetEntityType()
        {
            // Returns the cached typeof(Project) instead of calling GetType(), so an instance of a
            // derived class still reports Project.
            return _type;
        }

        #endregion

        #region LINQ Object Properties

        /// <summary>
        /// ProjectId
        /// </summary>
        [Column(
            Name = "ProjectId",
            Storage = "_projectId",
            DbType = "int NOT NULL IDENTITY",
            IsPrimaryKey = true,
            IsDbGenerated = true,
            CanBeNull = false
        )]
        public int ProjectId
        {
            // Reads the same storage field that LINQ to SQL fills through the Column mapping when
            // it loads a row.
            get { return this._projectId; }
            set
            {
                // Assigning the current value does nothing. For example, with _projectId at 12,
                // setting 12 raises neither notification. Setting 15 calls OnPropertyChanging
                // while the field still holds 12, then OnPropertyChanged once it holds 15.
                if (this._projectId != value)
                {
                    this.OnPropertyChanging("ProjectId");
                    this._projectId = value;
                    // Runs after the new key is stored and before OnPropertyChanged, so anything
                    // it touches already sees the new key when the changed notification fires. It
                    // is the only setter in this class with a step between the assignment and the
                    // notification.
                    this.UpdateChildrensPrimaryKey();
                    this.OnPropertyChanged("ProjectId");
                }
            }
        }

        /// <summary>
        /// CustomerId
        /// </summary>
        [Column(
            Name = "CustomerId",
            Storage = "_customerId",
            DbType = "int NOT NULL",
            CanBeNull = false
        )]
        public int CustomerId
        {
            // Returns the stored customer id. The value isn't looked up or checked against any
            // customer here.
            get { return this._customerId; }
            set
            {
                // With _customerId at 5, assigning 5 raises nothing. Assigning 7 raises both
                // notifications, in the order changing, store, changed.
                if (this._customerId != value)
                {
                    this.OnPropertyChanging("CustomerId");
                    this._customerId = value;
                    this.OnPropertyChanged("CustomerId");
                }
            }
        }

        /// <summary>
        /// ProjectName
        /// </summary>
        [Column(
            Name = "ProjectName",
            Storage = "_projectName",
            DbType = "varchar(80) NOT NULL",
            CanBeNull = false
        )]
        public string ProjectName
        {
            get { return this._projectName; }
            set
            {
                // Normalization runs before the comparison. Two inputs that
                // StringUtils.TrimAndNullOutEmptyString maps to the same result therefore count as
                // no change, and the field always receives the normalized value, never the raw
                // input.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                // String inequality compares contents, not references, so an equal string from
                // another source raises no events. Null compared with null also counts as
                // unchanged.
                if (this._projectName != value)
                {
                    this.OnPropertyChanging("ProjectName");
                    this._projectName = value;
                    this.OnPropertyChanged("ProjectName");
                }
            }
        }

        /// <summary>
        /// NameForSubjectDataEntry
        /// </summary>
        [Column(
            Name = "NameForSubjectDataEntry",
            Storage = "_nameForSubjectDataEntry",
            DbType = "varchar(80)"
        )]
        public string NameForSubjectDataEntry
        {
            get { return this._nameForSubjectDataEntry; }
            set
            {
                // Uses the same normalization as ProjectName, so equal normalized results are
                // treated as unchanged.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (this._nameForSubjectDataEntry != value)
                {
                    this.OnPropertyChanging("NameForSubjectDataEntry");
                    this._nameForSubjectDataEntry = value;
                    this.OnPropertyChanged("NameForSubjectDataEntry");
                }
            }
        }

        /// <summary>
        /// IsInProduction
        /// </summary>
        [Column(
            Name = "IsInProduction",
            Storage = "_isInProduction",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool IsInProduction
        {
            // Reads the stored flag as it is. No other property in this class derives its value
            // from it.
            get { return this._isInProduction; }
            set
            {
                // Bool comparison, so setting false on a project created with the constructor
                // raises nothing, because the flag already starts false.
                if (this._isInProduction != value)
                {
                    this.OnPropertyChanging("IsInProduction");
                    this._isInProduction = value;
                    this.OnPropertyChanged("IsInProduction");
                }
            }
        }

        /// <summary>
        /// AreSubjectsScreened
        /// </summary>
        [Column(
            Name = "AreSubjectsScreened",
            Storage = "_areSubjectsScreened",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool AreSubjectsScreened
        {
            get { return this._areSubjectsScreened; }
            set
            {
                // Stored on its own. No other flag is changed or checked when it is set.
                if (this._areSubjectsScreened != value)
                {
                    this.OnPropertyChanging("AreSubjectsScreened");
                    this._areSubjectsScreened = value;
                    this.OnPropertyChanged("AreSubjectsScreened");
                }
            }
        }

        /// <summary>
        /// AllowSubjectsToLogin
        /// </summary>
        [Column(
            Name = "AllowSubjectsToLogin",
            Storage = "_allowSubjectsToLogin",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool AllowSubjectsToLogin
        {
            get { return this._allowSubjectsToLogin; }
            set
            {
                // Set independently of the other subject-related flags. For example,
                // AllowSubjectsAccessToFormHistory can be true while this one is false.
                if (this._allowSubjectsToLogin != value)
                {
                    this.OnPropertyChanging("AllowSubjectsToLogin");
                    this._allowSubjectsToLogin = value;
                    this.OnPropertyChanged("AllowSubjectsToLogin");
                }
            }
        }

        /// <summary>
        /// AllowDoubleDataEntry
        /// </summary>
        [Column(
            Name = "AllowDoubleDataEntry",
            Storage = "_allowDoubleDataEntry",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool AllowDoubleDataEntry
        {
            get { return this._allowDoubleDataEntry; }
            set
            {
                // Has the same change test as the other flags: only a real true/false switch
                // triggers the two notifications.
                if (this._allowDoubleDataEntry != value)
                {
                    this.OnPropertyChanging("AllowDoubleDataEntry");
                    this._allowDoubleDataEntry = value;
                    this.OnPropertyChanged("AllowDoubleDataEntry");
                }
            }
        }

        /// <summary>
        /// IsCrossSectionalStudy
        /// </summary>
        [Column(
            Name = "IsCrossSectionalStudy",
            Storage = "_isCrossSectionalStudy",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool IsCrossSectionalStudy
        {
            get { return this._isCrossSectionalStudy; }
            set
            {
                // Stored as given. No setter in this class reads it to adjust another field.
                if (this._isCrossSectionalStudy != value)
                {
                    this.OnPropertyChanging("IsCrossSectionalStudy");
                    this._isCrossSectionalStudy = value;
                    this.OnPropertyChanged("IsCrossSectionalStudy");
                }
            }
        }

        /// <summary>
        /// IsMedicationInfoShown
        /// </summary>
        [Column(
            Name = "IsMedicationInfoShown",
            Storage = "_isMedicationInfoShown",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool IsMedicationInfoShown
        {
            get { return this._isMedicationInfoShown; }
            set
            {
                // This flag, IsDiagnosisInfoShown and IsAdverseEventInfoShown are separate
                // columns. Setting one never touches the others.
                if (this._isMedicationInfoShown != value)
                {
                    this.OnPropertyChanging("IsMedicationInfoShown");
                    this._isMedicationInfoShown = value;
                    this.OnPropertyChanged("IsMedicationInfoShown");
                }
            }
        }

        /// <summary>
        /// IsDiagnosisInfoShown
        /// </summary>
        [Column(
            Name = "IsDiagnosisInfoShown",
            Storage = "_isDiagnosisInfoShown",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool IsDiagnosisInfoShown
        {
            get { return this._isDiagnosisInfoShown; }
            set
            {
                // A change raises notifications only for "IsDiagnosisInfoShown". The other display
                // flags stay unreported.
                if (this._isDiagnosisInfoShown != value)
                {
                    this.OnPropertyChanging("IsDiagnosisInfoShown");
                    this._isDiagnosisInfoShown = value;
                    this.OnPropertyChanged("IsDiagnosisInfoShown");
                }
            }
        }

        /// <summary>
        /// IsAdverseEventInfoShown
        /// </summary>
        [Column(
            Name = "IsAdverseEventInfoShown",
            Storage = "_isAdverseEventInfoShown",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool IsAdverseEventInfoShown
        {
            get { return this._isAdverseEventInfoShown; }
            set
            {
                // Has the same equality guard as the other flags, so repeated assignment of the
                // same value is silent.
                if (this._isAdverseEventInfoShown != value)
                {
                    this.OnPropertyChanging("IsAdverseEventInfoShown");
                    this._isAdverseEventInfoShown = value;
                    this.OnPropertyChanged("IsAdverseEventInfoShown");
                }
            }
        }

        /// <summary>
        /// IsSubjectNameShown
        /// </summary>
        [Column(
            Name = "IsSubjectNameShown",
            Storage = "_isSubjectNameShown",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool IsSubjectNameShown
        {
            get { return this._isSubjectNameShown; }
            set
            {
                // Independent of IsSubjectNameExportAllowed. The setter accepts false here
                // together with true there, since no combination is rejected.
                if (this._isSubjectNameShown != value)
                {
                    this.OnPropertyChanging("IsSubjectNameShown");
                    this._isSubjectNameShown = value;
                    this.OnPropertyChanged("IsSubjectNameShown");
                }
            }
        }

        /// <summary>
        /// IsSubjectNameExportAllowed
        /// </summary>
        [Column(
            Name = "IsSubjectNameExportAllowed",
            Storage = "_isSubjectNameExportAllowed",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool IsSubjectNameExportAllowed
        {
            get { return this._isSubjectNameExportAllowed; }
            set
            {
                // Stored without reference to IsSubjectNameShown. Any cross-check between the two
                // happens outside this class, if anywhere.
                if (this._isSubjectNameExportAllowed != value)
                {
                    this.OnPropertyChanging("IsSubjectNameExportAllowed");
                    this._isSubjectNameExportAllowed = value;
                    this.OnPropertyChanged("IsSubjectNameExportAllowed");
                }
            }
        }

        /// <summary>
        /// IsReferenceIdExportAllowed
        /// </summary>
        [Column(
            Name = "IsReferenceIdExportAllowed",
            Storage = "_isReferenceIdExportAllowed",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool IsReferenceIdExportAllowed
        {
            get { return this._isReferenceIdExportAllowed; }
            set
            {
                // Set on its own like the other export flags. It raises notifications named
                // "IsReferenceIdExportAllowed" only.
                if (this._isReferenceIdExportAllowed != value)
                {
                    this.OnPropertyChanging("IsReferenceIdExportAllowed");
                    this._isReferenceIdExportAllowed = value;
                    this.OnPropertyChanged("IsReferenceIdExportAllowed");
                }
            }
        }

        /// <summary>
        /// UseProjectSpecificId
        /// </summary>
        [Column(
            Name = "UseProjectSpecificId",
            Storage = "_useProjectSpecificId",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool UseProjectSpecificId
        {
            get { return this._useProjectSpecificId; }
            set
            {
                // Changing this flag doesn't reset IsProjectSpecificIdExportAllowed. Turning it
                // off leaves the export flag as it was.
                if (this._useProjectSpecificId != value)
                {
                    this.OnPropertyChanging("UseProjectSpecificId");
                    this._useProjectSpecificId = value;
                    this.OnPropertyChanged("UseProjectSpecificId");
                }
            }
        }

        /// <summary>
        /// IsProjectSpecificIdExportAllowed
        /// </summary>
        [Column(
            Name = "IsProjectSpecificIdExportAllowed",
            Storage = "_isProjectSpecificIdExportAllowed",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool IsProjectSpecificIdExportAllowed
        {
            get { return this._isProjectSpecificIdExportAllowed; }
            set
            {
                // Accepts true even when UseProjectSpecificId is false, because no combination of
                // the two is rejected here.
                if (this._isProjectSpecificIdExportAllowed != value)
                {
                    this.OnPropertyChanging("IsProjectSpecificIdExportAllowed");
                    this._isProjectSpecificIdExportAllowed = value;
                    this.OnPropertyChanged("IsProjectSpecificIdExportAllowed");
                }
            }
        }

        /// <summary>
        /// AllowSubjectsAccessToFormHistory
        /// </summary>
        [Column(
            Name = "AllowSubjectsAccessToFormHistory",
            Storage = "_allowSubjectsAccessToFormHistory",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool AllowSubjectsAccessToFormHistory
        {
            get { return this._allowSubjectsAccessToFormHistory; }
            set
            {
                // Each of the three subject permission flags has its own column and its own guard,
                // so they can be set in any order.
                if (this._allowSubjectsAccessToFormHistory != value)
                {
                    this.OnPropertyChanging("AllowSubjectsAccessToFormHistory");
                    this._allowSubjectsAccessToFormHistory = value;
                    this.OnPropertyChanged("AllowSubjectsAccessToFormHistory");
                }
            }
        }

        /// <summary>
        /// AllowSubjectsToEditPastForms
        /// </summary>
        [Column(
            Name = "AllowSubjectsToEditPastForms",
            Storage = "_allowSubjectsToEditPastForms",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool AllowSubjectsToEditPastForms
        {
            get { return this._allowSubjectsToEditPastForms; }
            set
            {
                // Same guard as the other flags. Assigning the value it already holds raises no
                // notifications.
                if (this._allowSubjectsToEditPastForms != value)
                {
                    this.OnPropertyChanging("AllowSubjectsToEditPastForms");
                    this._allowSubjectsToEditPastForms = value;
                    this.OnPropertyChanged("AllowSubjectsToEditPastForms");
                }
            }
        }

        /// <summary>
        /// AllowSubjectsToTurnOffNotifications
        /// </summary>
        [Column(
            Name = "AllowSubjectsToTurnOffNotifications",
            Storage = "_allowSubjectsToTurnOffNotifications",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool AllowSubjectsToTurnOffNotifications
        {
            get { return this._allowSubjectsToTurnOffNotifications; }
            set
            {
                // Stored as given. Nothing in this class reads it.
                if (this._allowSubjectsToTurnOffNotifications != value)
                {
                    this.OnPropertyChanging("AllowSubjectsToTurnOffNotifications");
                    this._allowSubjectsToTurnOffNotifications = value;
                    this.OnPropertyChanged("AllowSubjectsToTurnOffNotifications");
                }
            }
        }

        /// <summary>
        /// UseChangeReason
        /// </summary>
        [Column(
            Name = "UseChangeReason",
            Storage = "_useChangeReason",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool UseChangeReason
        {
            get { return this._useChangeReason; }
            set
            {
                // This flag, UseElectronicSignatures, UseRandomization and UseVersioning are
                // independent switches. Each one raises notifications only under its own name.
                if (this._useChangeReason != value)
                {
                    this.OnPropertyChanging("UseChangeReason");
                    this._useChangeReason = value;
                    this.OnPropertyChanged("UseChangeReason");
                }
            }
        }

        /// <summary>
        /// UseElectronicSignatures
        /// </summary>
        [Column(
            Name = "UseElectronicSignatures",
            Storage = "_useElectronicSignatures",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool UseElectronicSignatures
        {
            get { return this._useElectronicSignatures; }
            set
            {
                // Has the same change test as the other flags. Only a switch between true and
                // false triggers the notifications.
                if (this._useElectronicSignatures != value)
                {
                    this.OnPropertyChanging("UseElectronicSignatures");
                    this._useElectronicSignatures = value;
                    this.OnPropertyChanged("UseElectronicSignatures");
                }
            }
        }

        /// <summary>
        /// UseRandomization
        /// </summary>
        [Column(
            Name = "UseRandomization",
            Storage = "_useRandomization",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool UseRandomization
        {
            get { return this._useRandomization; }
            set
            {
                // No setter logic is tied to this value. It is persisted like any other flag.
                if (this._useRandomization != value)
                {
                    this.OnPropertyChanging("UseRandomization");
                    this._useRandomization = value;
                    this.OnPropertyChanged("UseRandomization");
                }
            }
        }

        /// <summary>
        /// UseVersioning
        /// </summary>
        [Column(
            Name = "UseVersioning",
            Storage = "_useVersioning",
            DbType = "tinyint NOT NULL",
            CanBeNull = false
        )]
        public bool UseVersioning
        {
            get { return this._useVersioning; }
            set
            {
                // The last of the tinyint flags. It follows the same compare, notify, store,
                // notify order as the rest.
                if (this._useVersioning != value)
                {
                    this.OnPropertyChanging("UseVersioning");
                    this._useVersioning = value;
                    this.OnPropertyChanged("UseVersioning");
                }
            }
        }

        /// <summary>
        /// LicenseKey
        /// </summary>
        [Column(
            Name = "LicenseKey",
            Storage = "_licenseKey",
            DbType = "varchar(256) NOT NULL",
            CanBeNull = false
        )]
        public string LicenseKey
        {
            get { return this._licenseKey; }
            set
            {
                // Normalized like the other strings before the comparison. No length check against
                // the 256-character column is made here.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (this._licenseKey != value)
                {
                    this.OnPropertyChanging("LicenseKey");
                    this._licenseKey = value;
                    this.OnPropertyChanged("LicenseKey");
                }
            }
        }

        /// <summary>
        /// ProjectSubjectAndEncounterVariableChangeDate
        /// </summary>
        [Column(
            Name = "ProjectSubjectAndEncounterVariableChangeDate",
            Storage = "_projectSubjectAndEncounterVariableChangeDate",
            DbType = "datetime NOT NULL",
            CanBeNull = false
        )]
        public DateTime ProjectSubjectAndEncounterVariableChangeDate
        {
            // Returns the field, which LINQ to SQL fills straight from the datetime column when it
            // loads a row.
            get { return this._projectSubjectAndEncounterVariableChangeDate; }
            set
            {
                // DateTime inequality compares ticks only and ignores Kind. A UTC value and a
                // local value with the same ticks therefore count as unchanged and raise no
                // notifications.
                if (this._projectSubjectAndEncounterVariableChangeDate != value)
                {
                    this.OnPropertyChanging("ProjectSubjectAndEncounterVariableChangeDate");
                    this._projectSubjectAndEncounterVariableChangeDate = value;
                    this.OnPropertyChanged("ProjectSubjectAndEncounterVariableChangeDate");
                }
            }
        }

        /// <summary>
        /// ProjectSubjectExpressionChangeDate
        /// </summary>
        [Column(
            Name = "ProjectSubjectExpressionChangeDate",
            Storage = "_projectSubjectExpressionChangeDate",
            DbType = "datetime NOT NULL",
            CanBeNull = false
        )]
        public DateTime ProjectSubjectExpressionChangeDate
        {
            get { return this._projectSubjectExpressionChangeDate; }
            set
            {
                // The SQL datetime type rounds to roughly 1/300 of a second. A value read back
                // after saving can differ slightly from the one assigned, and assigning the
                // original unrounded value again then counts as a change.
                if (this._projectSubjectExpressionChangeDate != value)
                {
                    this.OnPropertyChanging("ProjectSubjectExpressionChangeDate");
                    this._projectSubjectExpressionChangeDate = value;
                    this.OnPropertyChanged("ProjectSubjectExpressionChangeDate");
                }
            }
        }

        /// <summary>
        /// DataEntryCss
        /// </summary>
        [Column(
            Name = "DataEntryCss",
            Storage = "_dataEntryCss",
            DbType = "varchar(MAX)"
        )]
        public string DataEntryCss
        {
            get { return this._dataEntryCss; }
            set
            {
                // The style text is normalized like the other strings. The column is varchar(MAX),
                // so no length bound applies, which matches the metadata length of 0.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (this._dataEntryCss != value)
                {
                    this.OnPropertyChanging("DataEntryCss");
                    this._dataEntryCss = value;
                    this.OnPropertyChanged("DataEntryCss");
                }
            }
        }

        /// <summary>
        /// DataEntryScript
        /// </summary>
        [Column(
            Name = "DataEntryScript",
            Storage = "_dataEntryScript",
            DbType = "varchar(MAX)"
        )]
        public string DataEntryScript
        {
            get { return this._dataEntryScript; }
            set
            {
                // The script text is stored as normalized text only. Its contents are not parsed
                // or checked in this class.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (this._dataEntryScript != value)
                {
                    this.OnPropertyChanging("DataEntryScript");
                    this._dataEntryScript = value;
                    this.OnPropertyChanged("DataEntryScript");
                }
            }
        }

        /// <summary>
        /// LastUpdateUserId
        /// </summary>
        [Column(
            Name = "LastUpdateUserId",
            Storage = "_lastUpdateUserId",
            DbType = "int NOT NULL",
            CanBeNull = false
        )]
        public int LastUpdateUserId
        {
            get { return this._lastUpdateUserId; }
            set
            {
                // Plain int comparison. The id is not checked against any user record.
                if (this._lastUpdateUserId != value)
                {
                    this.OnPropertyChanging("LastUpdateUserId");
                    this._lastUpdateUserId = value;
                    this.OnPropertyChanged("LastUpdateUserId");
                }
            }
        }

        /// <summary>
        /// LastUpdateDate
        /// </summary>
        [Column(
            Name = "LastUpdateDate",
            Storage = "_lastUpdateDate",
            DbType = "datetime NOT NULL",
            CanBeNull = false
        )]
        public DateTime LastUpdateDate
        {
            get { return this._lastUpdateDate; }
            set
            {
                // Follows the same tick-based comparison and datetime range rules as the two
                // change-date properties above.
                if (this._lastUpdateDate != value)
                {
                    this.OnPropertyChanging("LastUpdateDate");
                    this._lastUpdateDate = value;
                    this.OnPropertyChanged("LastUpdateDate");
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Private, so only this class can call it. The ProjectId setter is its one caller.
        /// </summary>
        private void UpdateChildrensPrimaryKey()
        {
        }

        #endregion

        #region ClassMetadata

        /// <summary>
        /// ClassMetadata for Project
        /// </summary>
        public class ClassMetadata
        {
            #region ClassMetadata Fields

            /// <summary>
            /// ClassMetadata Instance
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();

            /// <summary>
            /// ProjectId
            /// </summary>
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int));

            /// <summary>
            /// CustomerId
            /// </summary>
            public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int));

            /// <summary>
            /// ProjectName
            /// </summary>
            public PropertyMetadata ProjectName = new PropertyMetadata("ProjectName", true, 80, typeof(string));

            /// <summary>
            /// NameForSubjectDataEntry
            /// </summary>
            public PropertyMetadata NameForSubjectDataEntry = new PropertyMetadata("NameForSubjectDataEntry", false, 80, typeof(string));

            /// <summary>
            /// IsInProduction
            /// </summary>
            public PropertyMetadata IsInProduction = new PropertyMetadata("IsInProduction", true, null, typeof(bool));

            /// <summary>
            /// AreSubjectsScreened
            /// </summary>
            public PropertyMetadata AreSubjectsScreened = new PropertyMetadata("AreSubjectsScreened", true, null, typeof(bool));

            /// <summary>
            /// AllowSubjectsToLogin
            /// </summary>
            public PropertyMetadata AllowSubjectsToLogin = new PropertyMetadata("AllowSubjectsToLogin", true, null, typeof(bool));

            /// <summary>
            /// AllowDoubleDataEntry
            /// </summary>
            public PropertyMetadata AllowDoubleDataEntry = new PropertyMetadata("AllowDoubleDataEntry", true, null, typeof(bool));

            /// <summary>
            /// IsCrossSectionalStudy
            /// </summary>
            public PropertyMetadata IsCrossSectionalStudy = new PropertyMetadata("IsCrossSectionalStudy", true, null, typeof(bool));

            /// <summary>
            /// IsMedicationInfoShown
            /// </summary>
            public PropertyMetadata IsMedicationInfoShown = new PropertyMetadata("IsMedicationInfoShown", true, null, typeof(bool));
            
            /// <summary>
            /// IsDiagnosisInfoShown
            /// </summary>
            public PropertyMetadata IsDiagnosisInfoShown = new PropertyMetadata("IsDiagnosisInfoShown", true, null, typeof(bool));
            
            /// <summary>
            /// IsAdverseEventInfoShown
            /// </summary>
            public PropertyMetadata IsAdverseEventInfoShown = new PropertyMetadata("IsAdverseEventInfoShown", true, null, typeof(bool));
            
            /// <summary>
            /// IsSubjectNameShown
            /// </summary>
            public PropertyMetadata IsSubjectNameShown = new PropertyMetadata("IsSubjectNameShown", true, null, typeof(bool));
            
            /// <summary>
            /// IsSubjectNameExportAllowed
            /// </summary>
            public PropertyMetadata IsSubjectNameExportAllowed = new PropertyMetadata("IsSubjectNameExportAllowed", true, null, typeof(bool));
            
            /// <summary>
            /// IsReferenceIdExportAllowed
            /// </summary>
            public PropertyMetadata IsReferenceIdExportAllowed = new PropertyMetadata("IsReferenceIdExportAllowed", true, null, typeof(bool));

            /// <summary>
            /// UseProjectSpecificId
            /// </summary>
            public PropertyMetadata UseProjectSpecificId = new PropertyMetadata("UseProjectSpecificId", true, null, typeof(bool));
            
            /// <summary>
            /// IsProjectSpecificIdExportAllowed
            /// </summary>
            public PropertyMetadata IsProjectSpecificIdExportAllowed = new PropertyMetadata("IsProjectSpecificIdExportAllowed", true, null, typeof(bool)); 
            
            /// <summary>
            /// AllowSubjectsAccessToFormHistory
            /// </summary>
            public PropertyMetadata AllowSubjectsAccessToFormHistory = new PropertyMetadata("AllowSubjectsAccessToFormHistory", true, null, typeof(bool));
            
            /// <summary>
            /// AllowSubjectsToEditPastForms
            /// </summary>
            public PropertyMetadata AllowSubjectsToEditPastForms = new PropertyMetadata("AllowSubjectsToEditPastForms", true, null, typeof(bool));
            
            /// <summary>
            /// AllowSubjectsToTurnOffNotifications
            /// </summary>
            public PropertyMetadata AllowSubjectsToTurnOffNotifications = new PropertyMetadata("AllowSubjectsToTurnOffNotifications", true, null, typeof(bool)); 
            
            /// <summary>
            /// UseChangeReason
            /// </summary>
            public PropertyMetadata UseChangeReason = new PropertyMetadata("UseChangeReason", true, null, typeof(bool));
            
            /// <summary>
            /// UseElectronicSignatures
            /// </summary>
            public PropertyMetadata UseElectronicSignatures = new PropertyMetadata("UseElectronicSignatures", true, null, typeof(bool));
            
            /// <summary>
            /// UseRandomization
            /// </summary>
            public PropertyMetadata UseRandomization = new PropertyMetadata("UseRandomization", true, null, typeof(bool));
            
            /// <summary>
            /// UseVersioning
            /// </summary>
            public PropertyMetadata UseVersioning = new PropertyMetadata("UseVersioning", true, null, typeof(bool));

            /// <summary>
            /// LicenseKey
            /// </summary>
            public PropertyMetadata LicenseKey = new PropertyMetadata("LicenseKey", true, 256, typeof(string));
            
            /// <summary>
            /// ProjectSubjectAndEncounterVariableChangeDate
            /// </summary>
            public PropertyMetadata ProjectSubjectAndEncounterVariableChangeDate = new PropertyMetadata("ProjectSubjectAndEncounterVariableChangeDate", true, null, typeof(DateTime));
            
            /// <summary>
            /// ProjectSubjectExpressionChangeDate
            /// </summary>
            public PropertyMetadata ProjectSubjectExpressionChangeDate = new PropertyMetadata("ProjectSubjectExpressionChangeDate", true, null, typeof(DateTime));

            /// <summary>
            /// DataEntryCss
            /// </summary>
            public PropertyMetadata DataEntryCss = new PropertyMetadata("DataEntryCss", false, 0, typeof(string));
            
            /// <summary>
            /// DataEntryScript
            /// </summary>
            public PropertyMetadata DataEntryScript = new PropertyMetadata("DataEntryScript", false, 0, typeof(string));
            
            /// <summary>
            /// LastUpdateUserId
            /// </summary>
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));

            /// <summary>
            /// LastUpdateDate
            /// </summary>
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));

            #endregion

            #region Constructor
            
            /// <summary>
            /// ClassMetadata
            /// </summary>
            private ClassMetadata()
            {
            }

            #endregion

            #region Properties

            /// <summary>
            /// ClassMetadata
            /// </summary>
            public static ClassMetadata Instance
            {
                // The static initializer creates _instance once, and the private constructor is
                // not reachable from outside the nested class, so this getter always returns that
                // one object. The required flags mirror column nullability: true for NOT NULL
                // columns and false for NameForSubjectDataEntry, DataEntryCss and DataEntryScript.
                // The length argument is 80 or 256 for the bounded varchar columns, 0 for the
                // varchar(MAX) ones and null for the non-string columns.
                get { return _instance; }
            }

            #endregion
        }

        #endregion
    }
}
