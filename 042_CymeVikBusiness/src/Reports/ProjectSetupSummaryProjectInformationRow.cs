/*
 * Maps one row of project settings to a LINQ to SQL entity: a required 80-character project name,
 * fourteen bool flags declared as tinyint NOT NULL columns, and three nullable strings,
 * VariableValue allowing 256 characters and the other two 80. Every setter follows one path:
 * strings are normalized, an unchanged value returns early, and otherwise the field write is
 * wrapped in OnPropertyChanging and OnPropertyChanged from PersistenceBase. A nested ClassMetadata
 * singleton restates the eighteen columns with their required flags and lengths. Reset and Clone
 * manage the modified flag and copying.
 */
using System;
using CymeVik.Common.Core.Entities;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using System.Data.Linq;
using CymeVik.Common.Business.Emailing;
using CymeVik.Business.Data.Daos;
using System.Diagnostics;
using CymeVik.Common.Business.Password;
using CymeVik.Common.Core;
using CymeVik.Business.Authentication.Password.Forgot;
using System.Data;

namespace CymeVik.Business.Reports
{
    public class ProjectSetupSummaryProjectInformationRow : PersistenceBase
    {

        /// <summary>
        /// Computed once per class; GetEntityType returns this cached Type, so every row of this
        /// class reports the same object.
        /// </summary>
        private static readonly System.Type _type = typeof(ProjectSetupSummaryProjectInformationRow);

        #region " Metadata "

        /// <summary>
        /// One PropertyMetadata per mapped column, in the same order as the column definitions
        /// below; the second argument is true exactly for the NOT NULL columns, and the third
        /// carries the varchar length for strings and null for the bool columns.
        /// </summary>
        public class ClassMetadata
        {

            public static ClassMetadata Instance { get { return _instance; } }

            public PropertyMetadata ProjectName = new PropertyMetadata("ProjectName", true, 80, typeof(String));
            public PropertyMetadata AreSubjectsScreened = new PropertyMetadata("AreSubjectsScreened", true, null, typeof(Boolean));
            public PropertyMetadata IsAdverseEventInfoShown = new PropertyMetadata("IsAdverseEventInfoShown", true, null, typeof(Boolean));
            public PropertyMetadata IsMedicationInfoShown = new PropertyMetadata("IsMedicationInfoShown", true, null, typeof(Boolean));
            public PropertyMetadata IsSubjectNameShown = new PropertyMetadata("IsSubjectNameShown", true, null, typeof(Boolean));
            public PropertyMetadata IsReferenceIdExportAllowed = new PropertyMetadata("IsReferenceIdExportAllowed", true, null, typeof(Boolean));
            public PropertyMetadata IsSubjectNameExportAllowed = new PropertyMetadata("IsSubjectNameExportAllowed", true, null, typeof(Boolean));
            public PropertyMetadata AllowSubjectsToLogin = new PropertyMetadata("AllowSubjectsToLogin", true, null, typeof(Boolean));
            public PropertyMetadata AllowDoubleDataEntry = new PropertyMetadata("AllowDoubleDataEntry", true, null, typeof(Boolean));
            public PropertyMetadata AllowSubjectsAccessToFormHistory = new PropertyMetadata("AllowSubjectsAccessToFormHistory", true, null, typeof(Boolean));
            public PropertyMetadata AllowSubjectsToEditPastForms = new PropertyMetadata("AllowSubjectsToEditPastForms", true, null, typeof(Boolean));
            public PropertyMetadata AllowSubjectsToTurnOffNotifications = new PropertyMetadata("AllowSubjectsToTurnOffNotifications", true, null, typeof(Boolean));
            /// <summary>
            /// NameForSubjectDataEntry, VariableName and VariableValue are the only entries passed
            /// false, matching the three columns declared nullable.
            /// </summary>
            public PropertyMetadata NameForSubjectDataEntry = new PropertyMetadata("NameForSubjectDataEntry", false, 80, typeof(String));
            public PropertyMetadata UseProjectSpecificId = new PropertyMetadata("UseProjectSpecificId", true, null, typeof(Boolean));
            public PropertyMetadata IsProjectSpecificIdExportAllowed = new PropertyMetadata("IsProjectSpecificIdExportAllowed", true, null, typeof(Boolean));
            public PropertyMetadata UseChangeReason = new PropertyMetadata("UseChangeReason", true, null, typeof(Boolean));
            public PropertyMetadata VariableName = new PropertyMetadata("VariableName", false, 80, typeof(String));
            /// <summary>
            /// The 256 here matches the varchar(256) on VariableValue; changing one without the
            /// other leaves the metadata and the mapping out of step.
            /// </summary>
            public PropertyMetadata VariableValue = new PropertyMetadata("VariableValue", false, 256, typeof(String));

            /// <summary>
            /// The private constructor, together with the static _instance below, makes Instance
            /// the sole ClassMetadata for this row type; the static initializer runs once, before
            /// first use.
            /// </summary>
            private ClassMetadata() { }

            private static readonly ClassMetadata _instance = new ClassMetadata();

        }


        /// <summary>
        /// Always yields the shared singleton; assignments go to an empty setter and are discarded.
        /// </summary>
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
            set { }
        }

        #endregion " Metadata "

        #region " Constructors "
        
        /// <summary>
        /// Sets nothing, so a new row starts with ProjectName and the optional strings null and all
        /// fourteen flags false until they are assigned.
        /// </summary>
        [DebuggerStepThrough]
        public ProjectSetupSummaryProjectInformationRow()
        {
        }
        
        public override Type GetEntityType()
        {
            return _type;
        }

        #endregion

        #region " Flow Controls "

        /// <summary>
        /// Clears IsModified only; field values are not rolled back and no change notifications are
        /// raised.
        /// </summary>
        public void Reset()
        {
            this.IsModified = false;
        }

        /// <summary>
        /// MemberwiseClone copies every instance field, base-class fields included, as a shallow
        /// copy. Setters are skipped, so the clone is not normalized again and raises no
        /// notifications. With only bool and string columns here, the copies share no mutable
        /// column data.
        /// </summary>
        public ProjectSetupSummaryProjectInformationRow Clone()
        {

            ProjectSetupSummaryProjectInformationRow clone = (ProjectSetupSummaryProjectInformationRow)this.MemberwiseClone();

            return clone;

        }

        #endregion

        #region " Column Definitions "

        private string _projectName;
        		    
        /// <summary>
        /// Storage points LINQ to SQL at _projectName, so values loaded from the database go
        /// straight into the field and bypass the normalization and notifications in the setter.
        /// </summary>
        [Column(Name = "ProjectName", Storage = "_projectName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string ProjectName
        {

            get
            {
                return _projectName;
            }

            set
            {

                // Normalizing before the comparison means both the test below and the stored value
                // use the normalized string; input that normalizes to the current name leaves the
                // row unchanged.
                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);

                // Uses string value equality, so an equal string held in a different instance
                // still counts as no change.
                if (_projectName != value)
                {

                    // OnPropertyChanging runs while the old name is still in the field, and
                    // OnPropertyChanged runs after the new one is stored; each sees the field as
                    // it stands at that moment.
                    OnPropertyChanging("ProjectName");

                    _projectName = value;

                    OnPropertyChanged("ProjectName");

                }
            }
        }

        private bool _areSubjectsScreened;
        		    
        /// <summary>
        /// The CLR type is bool while DbType declares tinyint NOT NULL; the other thirteen flags
        /// below use the same pairing.
        /// </summary>
        [Column(Name = "AreSubjectsScreened", Storage = "_areSubjectsScreened", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool AreSubjectsScreened
        {

            get
            {
                return _areSubjectsScreened;
            }

            set
            {

                // A bool has only two values, so a repeated assignment, such as true when the flag
                // is already true, returns without notifications, and only a real flip reaches the
                // field.
                if (_areSubjectsScreened != value)
                {

                    OnPropertyChanging("AreSubjectsScreened");

                    _areSubjectsScreened = value;

                    OnPropertyChanged("AreSubjectsScreened");

                }
            }
        }

        private bool _isAdverseEventInfoShown;
        		    
        [Column(Name = "IsAdverseEventInfoShown", Storage = "_isAdverseEventInfoShown", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool IsAdverseEventInfoShown
        {

            get
            {
                return _isAdverseEventInfoShown;
            }

            set
            {

                if (_isAdverseEventInfoShown != value)
                {

                    OnPropertyChanging("IsAdverseEventInfoShown");

                    _isAdverseEventInfoShown = value;

                    OnPropertyChanged("IsAdverseEventInfoShown");

                }
            }
        }

        private bool _isMedicationInfoShown;
        		    
        [Column(Name = "IsMedicationInfoShown", Storage = "_isMedicationInfoShown", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool IsMedicationInfoShown
        {

            get
            {
                return _isMedicationInfoShown;
            }

            set
            {

                if (_isMedicationInfoShown != value)
                {

                    OnPropertyChanging("IsMedicationInfoShown");

                    _isMedicationInfoShown = value;

                    OnPropertyChanged("IsMedicationInfoShown");

                }
            }
        }

        private bool _isSubjectNameShown;
        		    
        /// <summary>
        /// Mapped separately from IsSubjectNameExportAllowed below; setting one never touches the
        /// other, so each must be assigned on its own.
        /// </summary>
        [Column(Name = "IsSubjectNameShown", Storage = "_isSubjectNameShown", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool IsSubjectNameShown
        {

            get
            {
                return _isSubjectNameShown;
            }

            set
            {

                if (_isSubjectNameShown != value)
                {

                    OnPropertyChanging("IsSubjectNameShown");

                    _isSubjectNameShown = value;

                    OnPropertyChanged("IsSubjectNameShown");

                }
            }
        }

        private bool _isReferenceIdExportAllowed;
        		    
        [Column(Name = "IsReferenceIdExportAllowed", Storage = "_isReferenceIdExportAllowed", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool IsReferenceIdExportAllowed
        {

            get
            {
                return _isReferenceIdExportAllowed;
            }

            set
            {

                if (_isReferenceIdExportAllowed != value)
                {

                    OnPropertyChanging("IsReferenceIdExportAllowed");

                    _isReferenceIdExportAllowed = value;

                    OnPropertyChanged("IsReferenceIdExportAllowed");

                }
            }
        }

        private bool _isSubjectNameExportAllowed;
        		    
        [Column(Name = "IsSubjectNameExportAllowed", Storage = "_isSubjectNameExportAllowed", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool IsSubjectNameExportAllowed
        {

            get
            {
                return _isSubjectNameExportAllowed;
            }

            set
            {

                if (_isSubjectNameExportAllowed != value)
                {

                    OnPropertyChanging("IsSubjectNameExportAllowed");

                    _isSubjectNameExportAllowed = value;

                    OnPropertyChanged("IsSubjectNameExportAllowed");

                }
            }
        }

        private bool _allowSubjectsToLogin;
        		    
        /// <summary>
        /// Declared NOT NULL like every flag here; a row that never sets it keeps the field default
        /// of false.
        /// </summary>
        [Column(Name = "AllowSubjectsToLogin", Storage = "_allowSubjectsToLogin", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool AllowSubjectsToLogin
        {

            get
            {
                return _allowSubjectsToLogin;
            }

            set
            {

                if (_allowSubjectsToLogin != value)
                {

                    OnPropertyChanging("AllowSubjectsToLogin");

                    _allowSubjectsToLogin = value;

                    OnPropertyChanged("AllowSubjectsToLogin");

                }
            }
        }

        private bool _allowDoubleDataEntry;
        		    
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

                    OnPropertyChanging("AllowDoubleDataEntry");

                    _allowDoubleDataEntry = value;

                    OnPropertyChanged("AllowDoubleDataEntry");

                }
            }
        }

        private bool _allowSubjectsAccessToFormHistory;
        		    
        /// <summary>
        /// Independent of AllowSubjectsToEditPastForms below; neither setter checks a related flag,
        /// so the two can be held in any combination.
        /// </summary>
        [Column(Name = "AllowSubjectsAccessToFormHistory", Storage = "_allowSubjectsAccessToFormHistory", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool AllowSubjectsAccessToFormHistory
        {

            get
            {
                return _allowSubjectsAccessToFormHistory;
            }

            set
            {

                if (_allowSubjectsAccessToFormHistory != value)
                {

                    OnPropertyChanging("AllowSubjectsAccessToFormHistory");

                    _allowSubjectsAccessToFormHistory = value;

                    OnPropertyChanged("AllowSubjectsAccessToFormHistory");

                }
            }
        }

        private bool _allowSubjectsToEditPastForms;
        		    
        [Column(Name = "AllowSubjectsToEditPastForms", Storage = "_allowSubjectsToEditPastForms", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool AllowSubjectsToEditPastForms
        {

            get
            {
                return _allowSubjectsToEditPastForms;
            }

            set
            {

                if (_allowSubjectsToEditPastForms != value)
                {

                    OnPropertyChanging("AllowSubjectsToEditPastForms");

                    _allowSubjectsToEditPastForms = value;

                    OnPropertyChanged("AllowSubjectsToEditPastForms");

                }
            }
        }

        private bool _allowSubjectsToTurnOffNotifications;
        		    
        /// <summary>
        /// The notification names are string literals that repeat the property name; renaming the
        /// property without updating them would keep sending the old name.
        /// </summary>
        [Column(Name = "AllowSubjectsToTurnOffNotifications", Storage = "_allowSubjectsToTurnOffNotifications", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool AllowSubjectsToTurnOffNotifications
        {

            get
            {
                return _allowSubjectsToTurnOffNotifications;
            }

            set
            {

                if (_allowSubjectsToTurnOffNotifications != value)
                {

                    OnPropertyChanging("AllowSubjectsToTurnOffNotifications");

                    _allowSubjectsToTurnOffNotifications = value;

                    OnPropertyChanged("AllowSubjectsToTurnOffNotifications");

                }
            }
        }

        private string _nameForSubjectDataEntry;
        		    
        /// <summary>
        /// Unlike ProjectName, this column is nullable (CanBeNull = true), matching the false
        /// passed in its metadata; null is a valid stored value.
        /// </summary>
        [Column(Name = "NameForSubjectDataEntry", Storage = "_nameForSubjectDataEntry", DbType = "varchar(80)", CanBeNull = true)]
        public string NameForSubjectDataEntry
        {

            get
            {
                return _nameForSubjectDataEntry;
            }

            set
            {

                // The same normalization as the other strings, applied before the equality test,
                // so notifications fire only when the normalized value really changes.
                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);

                if (_nameForSubjectDataEntry != value)
                {

                    OnPropertyChanging("NameForSubjectDataEntry");

                    _nameForSubjectDataEntry = value;

                    OnPropertyChanged("NameForSubjectDataEntry");

                }
            }
        }

        private bool _useProjectSpecificId;
        		    
        /// <summary>
        /// Stored independently of IsProjectSpecificIdExportAllowed; the setter neither checks nor
        /// changes that flag, so any combination of the two can be held.
        /// </summary>
        [Column(Name = "UseProjectSpecificId", Storage = "_useProjectSpecificId", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool UseProjectSpecificId
        {

            get
            {
                return _useProjectSpecificId;
            }

            set
            {

                if (_useProjectSpecificId != value)
                {

                    OnPropertyChanging("UseProjectSpecificId");

                    _useProjectSpecificId = value;

                    OnPropertyChanged("UseProjectSpecificId");

                }
            }
        }

        private bool _isProjectSpecificIdExportAllowed;
        		    
        /// <summary>
        /// Column Name, Storage, the notification strings and the metadata entry all repeat this
        /// property's name; keep all of them in step when renaming.
        /// </summary>
        [Column(Name = "IsProjectSpecificIdExportAllowed", Storage = "_isProjectSpecificIdExportAllowed", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool IsProjectSpecificIdExportAllowed
        {

            get
            {
                return _isProjectSpecificIdExportAllowed;
            }

            set
            {

                if (_isProjectSpecificIdExportAllowed != value)
                {

                    OnPropertyChanging("IsProjectSpecificIdExportAllowed");

                    _isProjectSpecificIdExportAllowed = value;

                    OnPropertyChanged("IsProjectSpecificIdExportAllowed");

                }
            }
        }

        private bool _useChangeReason;
        		    
        /// <summary>
        /// Bool setters have no normalization step, so the check against the current value is the
        /// only gate before the notifications.
        /// </summary>
        [Column(Name = "UseChangeReason", Storage = "_useChangeReason", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool UseChangeReason
        {

            get
            {
                return _useChangeReason;
            }

            set
            {

                if (_useChangeReason != value)
                {

                    OnPropertyChanging("UseChangeReason");

                    _useChangeReason = value;

                    OnPropertyChanged("UseChangeReason");

                }
            }
        }

        private string _variableName;
        		    
        /// <summary>
        /// VariableName and VariableValue are separate nullable columns; setting one neither
        /// requires nor alters the other, so a row may carry either alone.
        /// </summary>
        [Column(Name = "VariableName", Storage = "_variableName", DbType = "varchar(80)", CanBeNull = true)]
        public string VariableName
        {

            get
            {
                return _variableName;
            }

            set
            {

                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);

                if (_variableName != value)
                {

                    OnPropertyChanging("VariableName");

                    _variableName = value;

                    OnPropertyChanged("VariableName");

                }
            }
        }

        private string _variableValue;
        		    
        /// <summary>
        /// The widest column in the row at varchar(256); the setter itself enforces no length.
        /// </summary>
        [Column(Name = "VariableValue", Storage = "_variableValue", DbType = "varchar(256)", CanBeNull = true)]
        public string VariableValue
        {

            get
            {
                return _variableValue;
            }

            set
            {

                // Normalized before the comparison like the other strings, so an assignment that
                // normalizes to the current value raises no notifications.
                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);

                if (_variableValue != value)
                {

                    OnPropertyChanging("VariableValue");

                    _variableValue = value;

                    OnPropertyChanged("VariableValue");

                }
            }
        }

        private void UpdateChildrensPrimaryKey()
        {

            
        }

        #endregion

    }

}
