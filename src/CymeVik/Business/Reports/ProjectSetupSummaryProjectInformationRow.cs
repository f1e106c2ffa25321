/*
 * Maps one row of project settings (name, display and export switches, login and entry options)
 * onto a LINQ to SQL entity derived from PersistenceBase. LINQ to SQL fills the private fields
 * named in each Column attribute's Storage, while code that assigns through a property goes
 * through a setter that acts only on a real change: OnPropertyChanging, the assignment, then
 * OnPropertyChanged. String values are passed through StringUtils.TrimAndNullOutEmptyString before
 * that comparison. Three columns are nullable in the database: AllowSubjectsToTurnOffNotifications
 * as bool? and NameForSubjectDataEntry and VariableName as strings. A shared nested ClassMetadata
 * instance describes all fifteen properties.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;

using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Reports
{
  /// <summary>
  /// Same shape as the other report row classes: metadata access, an entity-type override, Reset,
  /// Clone, then one mapped property per column.
  /// </summary>
  public class ProjectSetupSummaryProjectInformationRow : PersistenceBase
  {
    /// <summary>
    /// Returns the process-wide ClassMetadata instance; assignments to this property have no effect
    /// because the setter body is empty.
    /// </summary>
    public ClassMetadata Metadata {get {return ClassMetadata.Instance;} set {} }

    public override Type GetEntityType()
    {
      // Returns the static _type rather than GetType(), so the reported entity type is fixed to
      // this class.
      return _type;
    }


    /// <summary>
    /// Nested singleton whose public fields are PropertyMetadata entries, one for each mapped
    /// property, created once with the single instance.
    /// </summary>
    public class ClassMetadata
    {
      public static ClassMetadata Instance {get{ return _instance;}}

      /// <summary>
      /// The length argument 80 matches the varchar(80) DbType of ProjectName; non-string entries
      /// pass null instead.
      /// </summary>
      public PropertyMetadata ProjectName = new PropertyMetadata("ProjectName", true, 80, typeof (string), false);
      public PropertyMetadata AreSubjectsScreened = new PropertyMetadata("AreSubjectsScreened", true, null, typeof (bool), false);
      public PropertyMetadata IsAdverseEventInfoShown = new PropertyMetadata("IsAdverseEventInfoShown", true, null, typeof (bool), false);
      public PropertyMetadata IsMedicationInfoShown = new PropertyMetadata("IsMedicationInfoShown", true, null, typeof (bool), false);
      public PropertyMetadata IsSubjectNameShown = new PropertyMetadata("IsSubjectNameShown", true, null, typeof (bool), false);
      public PropertyMetadata IsReferenceIdExportAllowed = new PropertyMetadata("IsReferenceIdExportAllowed", true, null, typeof (bool), false);
      public PropertyMetadata IsSubjectNameExportAllowed = new PropertyMetadata("IsSubjectNameExportAllowed", true, null, typeof (bool), false);
      public PropertyMetadata AllowSubjectsToLogin = new PropertyMetadata("AllowSubjectsToLogin", true, null, typeof (bool), false);
      public PropertyMetadata AllowDoubleDataEntry = new PropertyMetadata("AllowDoubleDataEntry", true, null, typeof (bool), false);
      /// <summary>
      /// This entry and those for NameForSubjectDataEntry and VariableName are the only ones in
      /// this class with false as the second argument, and they are also the only columns mapped
      /// without NOT NULL.
      /// </summary>
      public PropertyMetadata AllowSubjectsToTurnOffNotifications = new PropertyMetadata("AllowSubjectsToTurnOffNotifications", false, null, typeof (bool), false);
      public PropertyMetadata NameForSubjectDataEntry = new PropertyMetadata("NameForSubjectDataEntry", false, 80, typeof (string), false);
      public PropertyMetadata UseProjectSpecificId = new PropertyMetadata("UseProjectSpecificId", true, null, typeof (bool), false);
      public PropertyMetadata IsProjectSpecificIdExportAllowed = new PropertyMetadata("IsProjectSpecificIdExportAllowed", true, null, typeof (bool), false);
      public PropertyMetadata UseChangeReason = new PropertyMetadata("UseChangeReason", true, null, typeof (bool), false);
      public PropertyMetadata VariableName = new PropertyMetadata("VariableName", false, 80, typeof (string), false);

      /// <summary>
      /// The private constructor means Instance returns the only metadata object that can exist.
      /// </summary>
      private ClassMetadata(){}

      /// <summary>
      /// Created when the nested class is first used; the PropertyMetadata field initializers run
      /// once as part of this construction.
      /// </summary>
      private static readonly ClassMetadata _instance = new ClassMetadata();
    }

    /// <summary>
    /// Type object cached once and returned by each GetEntityType call.
    /// </summary>
    private static readonly Type _type = typeof(ProjectSetupSummaryProjectInformationRow);


    /// <summary>
    /// The debugger steps over this constructor, which has no body and does no work.
    /// </summary>
    [DebuggerStepThrough]
    public ProjectSetupSummaryProjectInformationRow()
    {
    }

    public void Reset()
    {
      // Resets only the inherited IsModified flag; field values keep whatever was last assigned or
      // loaded.
      IsModified = false;
    }

    // shallow clone
    public ProjectSetupSummaryProjectInformationRow Clone()
    {
        // MemberwiseClone copies every field without running a constructor or setter, so no change
        // notifications fire for the copy.
        return (ProjectSetupSummaryProjectInformationRow) MemberwiseClone();
    }

    /// <summary>
    /// Storage points LINQ to SQL at _projectName, so loaded values bypass the setter and its
    /// normalization.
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
			// The value is replaced by the result of TrimAndNullOutEmptyString before it is
			// compared or stored, so the field receives the normalized form.
			value = StringUtils.TrimAndNullOutEmptyString( value );

            // String != compares contents, so assigning an equal string leaves the field alone and
            // raises nothing.
            if (_projectName != value)
            {
                // OnPropertyChanging runs before the assignment, while _projectName still has the
                // old value; OnPropertyChanged runs after the new value is stored.
                OnPropertyChanging("ProjectName");
                _projectName = value;
                OnPropertyChanged("ProjectName");
            }
        }
    }

    [Column(Name = "AreSubjectsScreened", Storage = "_areSubjectsScreened", DbType = "bit NOT NULL", CanBeNull = false)]
    public bool AreSubjectsScreened
    {
        get
        {
            return _areSubjectsScreened;
        }
        set
        {
            // Bool fields start as false, so setting false on a new row is no change and fires no
            // notifications.
            if (_areSubjectsScreened != value)
            {
                OnPropertyChanging("AreSubjectsScreened");
                _areSubjectsScreened = value;
                OnPropertyChanged("AreSubjectsScreened");
            }
        }
    }

    [Column(Name = "IsAdverseEventInfoShown", Storage = "_isAdverseEventInfoShown", DbType = "bit NOT NULL", CanBeNull = false)]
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

    [Column(Name = "IsMedicationInfoShown", Storage = "_isMedicationInfoShown", DbType = "bit NOT NULL", CanBeNull = false)]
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

    [Column(Name = "IsSubjectNameShown", Storage = "_isSubjectNameShown", DbType = "bit NOT NULL", CanBeNull = false)]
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

    [Column(Name = "IsReferenceIdExportAllowed", Storage = "_isReferenceIdExportAllowed", DbType = "bit NOT NULL", CanBeNull = false)]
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

    [Column(Name = "IsSubjectNameExportAllowed", Storage = "_isSubjectNameExportAllowed", DbType = "bit NOT NULL", CanBeNull = false)]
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

    [Column(Name = "AllowSubjectsToLogin", Storage = "_allowSubjectsToLogin", DbType = "bit NOT NULL", CanBeNull = false)]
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

    [Column(Name = "AllowDoubleDataEntry", Storage = "_allowDoubleDataEntry", DbType = "bit NOT NULL", CanBeNull = false)]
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

    /// <summary>
    /// No NOT NULL and no CanBeNull = false here, so the column is nullable and maps to bool?.
    /// </summary>
    [Column(Name = "AllowSubjectsToTurnOffNotifications", Storage = "_allowSubjectsToTurnOffNotifications", DbType = "bit")]
    public bool? AllowSubjectsToTurnOffNotifications
    {
        get
        {
            return _allowSubjectsToTurnOffNotifications;
        }
        set
        {
            // Lifted != treats null as distinct from both true and false; for example, with the
            // field null, assigning false fires both notifications and stores false.
            if (_allowSubjectsToTurnOffNotifications != value)
            {
                OnPropertyChanging("AllowSubjectsToTurnOffNotifications");
                _allowSubjectsToTurnOffNotifications = value;
                OnPropertyChanged("AllowSubjectsToTurnOffNotifications");
            }
        }
    }

    /// <summary>
    /// A nullable varchar(80), so storing null in this field agrees with the mapping.
    /// </summary>
    [Column(Name = "NameForSubjectDataEntry", Storage = "_nameForSubjectDataEntry", DbType = "varchar(80)")]
    public string NameForSubjectDataEntry
    {
        get
        {
            return _nameForSubjectDataEntry;
        }
        set
        {
			// The value is normalized before comparison, so the check below and the stored field
			// use the normalized form.
			value = StringUtils.TrimAndNullOutEmptyString( value );

            if (_nameForSubjectDataEntry != value)
            {
                OnPropertyChanging("NameForSubjectDataEntry");
                _nameForSubjectDataEntry = value;
                OnPropertyChanged("NameForSubjectDataEntry");
            }
        }
    }

    [Column(Name = "UseProjectSpecificId", Storage = "_useProjectSpecificId", DbType = "bit NOT NULL", CanBeNull = false)]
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

    [Column(Name = "IsProjectSpecificIdExportAllowed", Storage = "_isProjectSpecificIdExportAllowed", DbType = "bit NOT NULL", CanBeNull = false)]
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

    [Column(Name = "UseChangeReason", Storage = "_useChangeReason", DbType = "bit NOT NULL", CanBeNull = false)]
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

    /// <summary>
    /// Like NameForSubjectDataEntry, a nullable varchar(80), and it is the last mapped column in
    /// this class.
    /// </summary>
    [Column(Name = "VariableName", Storage = "_variableName", DbType = "varchar(80)")]
    public string VariableName
    {
        get
        {
            return _variableName;
        }
        set
        {
			// Normalized the same way as the other string setters before the change check.
			value = StringUtils.TrimAndNullOutEmptyString( value );

            if (_variableName != value)
            {
                OnPropertyChanging("VariableName");
                _variableName = value;
                OnPropertyChanged("VariableName");
            }
        }
    }

    /// <summary>
    /// Backing fields named in each Column attribute's Storage; LINQ to SQL writes them directly
    /// when it loads a row.
    /// </summary>
    private string _projectName;
    private bool _areSubjectsScreened;
    private bool _isAdverseEventInfoShown;
    private bool _isMedicationInfoShown;
    private bool _isSubjectNameShown;
    private bool _isReferenceIdExportAllowed;
    private bool _isSubjectNameExportAllowed;
    private bool _allowSubjectsToLogin;
    private bool _allowDoubleDataEntry;
    /// <summary>
    /// Starts as null, not false, because it is the only nullable value-type field in this class.
    /// </summary>
    private bool? _allowSubjectsToTurnOffNotifications;
    private string _nameForSubjectDataEntry;
    private bool _useProjectSpecificId;
    private bool _isProjectSpecificIdExportAllowed;
    private bool _useChangeReason;
    private string _variableName;
  }
}
