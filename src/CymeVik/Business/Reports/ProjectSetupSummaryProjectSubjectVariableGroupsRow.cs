/*
 * Maps one row describing a subject variable within a named variable group (value limits, default,
 * required type, export and active flags) onto a LINQ to SQL entity derived from PersistenceBase.
 * Each Column attribute's Storage names the private field that LINQ to SQL writes during loading.
 * Property setters, used only by code that assigns a value, call OnPropertyChanging, store the
 * value and call OnPropertyChanged, and only when the value differs from the current one. String
 * setters pass their input through StringUtils.TrimAndNullOutEmptyString first. The nested
 * ClassMetadata singleton describes the same ten properties.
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
  /// Provides the same metadata access, entity-type override, Reset and Clone as the other report
  /// rows, followed by one mapped property per column.
  /// </summary>
  public class ProjectSetupSummaryProjectSubjectVariableGroupsRow : PersistenceBase
  {
    /// <summary>
    /// Always returns the single shared ClassMetadata; the empty setter discards any value
    /// assigned.
    /// </summary>
    public ClassMetadata Metadata {get {return ClassMetadata.Instance;} set {} }

    public override Type GetEntityType()
    {
      return _type;
    }


    public class ClassMetadata
    {
      /// <summary>
      /// The only way to reach the metadata, because the constructor is private and _instance is
      /// created once.
      /// </summary>
      public static ClassMetadata Instance {get{ return _instance;}}

      public PropertyMetadata VariableGroupName = new PropertyMetadata("VariableGroupName", true, 80, typeof (string), false);
      public PropertyMetadata VariableName = new PropertyMetadata("VariableName", true, 80, typeof (string), false);
      /// <summary>
      /// FieldSize, MinValue, MaxValue and DefaultValue pass false as the second argument and are
      /// the nullable columns; every entry passing true maps to a NOT NULL column.
      /// </summary>
      public PropertyMetadata FieldSize = new PropertyMetadata("FieldSize", false, null, typeof (int), false);
      public PropertyMetadata MinValue = new PropertyMetadata("MinValue", false, 20, typeof (string), false);
      public PropertyMetadata MaxValue = new PropertyMetadata("MaxValue", false, 20, typeof (string), false);
      /// <summary>
      /// The length argument tracks each DbType: 20 for MinValue and MaxValue (varchar(20)), 256
      /// here (varchar(256)), and 13 for VariableType (varchar(13)).
      /// </summary>
      public PropertyMetadata DefaultValue = new PropertyMetadata("DefaultValue", false, 256, typeof (string), false);
      public PropertyMetadata RequiredTypeId = new PropertyMetadata("RequiredTypeId", true, null, typeof (int), false);
      public PropertyMetadata IsExportable = new PropertyMetadata("IsExportable", true, null, typeof (bool), false);
      public PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, null, typeof (bool), false);
      public PropertyMetadata VariableType = new PropertyMetadata("VariableType", true, 13, typeof (string), false);

      private ClassMetadata(){}

      private static readonly ClassMetadata _instance = new ClassMetadata();
    }

    /// <summary>
    /// Cached Type returned by every GetEntityType call on this class.
    /// </summary>
    private static readonly Type _type = typeof(ProjectSetupSummaryProjectSubjectVariableGroupsRow);


    [DebuggerStepThrough]
    public ProjectSetupSummaryProjectSubjectVariableGroupsRow()
    {
    }

    public void Reset()
    {
      // Clears the inherited IsModified flag and nothing else; the field values stay as they are.
      IsModified = false;
    }

    // shallow clone
    public ProjectSetupSummaryProjectSubjectVariableGroupsRow Clone()
    {
        // The copy is made field by field without a constructor or setter, so it carries the
        // current values and raises no notifications.
        return (ProjectSetupSummaryProjectSubjectVariableGroupsRow) MemberwiseClone();
    }

    /// <summary>
    /// Storage sends loaded values straight to _variableGroupName, bypassing the normalization in
    /// the setter.
    /// </summary>
    [Column(Name = "VariableGroupName", Storage = "_variableGroupName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
    public string VariableGroupName
    {
        get
        {
            return _variableGroupName;
        }
        set
        {
			// The normalized value, not the raw input, is what the comparison below sees and what
			// gets stored.
			value = StringUtils.TrimAndNullOutEmptyString( value );

            if (_variableGroupName != value)
            {
                OnPropertyChanging("VariableGroupName");
                _variableGroupName = value;
                OnPropertyChanged("VariableGroupName");
            }
        }
    }

    [Column(Name = "VariableName", Storage = "_variableName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
    public string VariableName
    {
        get
        {
            return _variableName;
        }
        set
        {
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
    /// No NOT NULL here, so the column is nullable and maps to int?.
    /// </summary>
    [Column(Name = "FieldSize", Storage = "_fieldSize", DbType = "int")]
    public int? FieldSize
    {
        get
        {
            return _fieldSize;
        }
        set
        {
            // Lifted != treats null and 0 as different; for example, with the field null,
            // assigning 0 fires both notifications and stores 0.
            if (_fieldSize != value)
            {
                OnPropertyChanging("FieldSize");
                _fieldSize = value;
                OnPropertyChanged("FieldSize");
            }
        }
    }

    /// <summary>
    /// MinValue and MaxValue are mapped as varchar(20) strings, not numbers, so their values are
    /// compared and stored as text.
    /// </summary>
    [Column(Name = "MinValue", Storage = "_minValue", DbType = "varchar(20)")]
    public string MinValue
    {
        get
        {
            return _minValue;
        }
        set
        {
			value = StringUtils.TrimAndNullOutEmptyString( value );

            if (_minValue != value)
            {
                OnPropertyChanging("MinValue");
                _minValue = value;
                OnPropertyChanged("MinValue");
            }
        }
    }

    [Column(Name = "MaxValue", Storage = "_maxValue", DbType = "varchar(20)")]
    public string MaxValue
    {
        get
        {
            return _maxValue;
        }
        set
        {
			value = StringUtils.TrimAndNullOutEmptyString( value );

            if (_maxValue != value)
            {
                OnPropertyChanging("MaxValue");
                _maxValue = value;
                OnPropertyChanged("MaxValue");
            }
        }
    }

    [Column(Name = "DefaultValue", Storage = "_defaultValue", DbType = "varchar(256)")]
    public string DefaultValue
    {
        get
        {
            return _defaultValue;
        }
        set
        {
			value = StringUtils.TrimAndNullOutEmptyString( value );

            if (_defaultValue != value)
            {
                OnPropertyChanging("DefaultValue");
                _defaultValue = value;
                OnPropertyChanged("DefaultValue");
            }
        }
    }

    /// <summary>
    /// An int NOT NULL column, so it maps to a plain int that starts as 0 until it is loaded or
    /// assigned.
    /// </summary>
    [Column(Name = "RequiredTypeId", Storage = "_requiredTypeId", DbType = "int NOT NULL", CanBeNull = false)]
    public int RequiredTypeId
    {
        get
        {
            return _requiredTypeId;
        }
        set
        {
            if (_requiredTypeId != value)
            {
                OnPropertyChanging("RequiredTypeId");
                _requiredTypeId = value;
                OnPropertyChanged("RequiredTypeId");
            }
        }
    }

    [Column(Name = "IsExportable", Storage = "_isExportable", DbType = "bit NOT NULL", CanBeNull = false)]
    public bool IsExportable
    {
        get
        {
            return _isExportable;
        }
        set
        {
            if (_isExportable != value)
            {
                OnPropertyChanging("IsExportable");
                _isExportable = value;
                OnPropertyChanged("IsExportable");
            }
        }
    }

    [Column(Name = "IsActive", Storage = "_isActive", DbType = "bit NOT NULL", CanBeNull = false)]
    public bool IsActive
    {
        get
        {
            return _isActive;
        }
        set
        {
            if (_isActive != value)
            {
                OnPropertyChanging("IsActive");
                _isActive = value;
                OnPropertyChanged("IsActive");
            }
        }
    }

    /// <summary>
    /// The narrowest string column here, varchar(13) NOT NULL.
    /// </summary>
    [Column(Name = "VariableType", Storage = "_variableType", DbType = "varchar(13) NOT NULL", CanBeNull = false)]
    public string VariableType
    {
        get
        {
            return _variableType;
        }
        set
        {
			// Normalized the same way as the other string setters before the change check.
			value = StringUtils.TrimAndNullOutEmptyString( value );

            if (_variableType != value)
            {
                OnPropertyChanging("VariableType");
                _variableType = value;
                OnPropertyChanged("VariableType");
            }
        }
    }

    /// <summary>
    /// Backing fields named in the Column attributes' Storage; only _fieldSize can hold null among
    /// the value-type fields, while the string fields start as null.
    /// </summary>
    private string _variableGroupName;
    private string _variableName;
    private int? _fieldSize;
    private string _minValue;
    private string _maxValue;
    private string _defaultValue;
    private int _requiredTypeId;
    private bool _isExportable;
    private bool _isActive;
    private string _variableType;
  }
}
