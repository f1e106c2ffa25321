/*
 * Maps one row of a result set describing intervals (identifier, name, baseline flag and time-unit
 * limits) onto a LINQ to SQL entity that derives from PersistenceBase. The Column attributes name
 * a backing field through Storage, so LINQ to SQL fills those fields directly when it builds a
 * row, and the property setters run only when code assigns a value. Each setter compares the new
 * value with the field and, only when they differ, calls OnPropertyChanging, assigns the field,
 * then calls OnPropertyChanged. String setters first pass the value through
 * StringUtils.TrimAndNullOutEmptyString. A single nested ClassMetadata instance lists the same
 * nine properties as PropertyMetadata objects.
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
  /// Overrides GetEntityType from PersistenceBase and adds Reset and Clone; all other members are
  /// mapped columns and their backing fields.
  /// </summary>
  public class ProjectSetupSummaryIntervalsRow : PersistenceBase
  {
    /// <summary>
    /// Every row returns the same shared ClassMetadata instance; the setter body is empty, so an
    /// assignment is accepted and then ignored.
    /// </summary>
    public ClassMetadata Metadata {get {return ClassMetadata.Instance;} set {} }

    public override Type GetEntityType()
    {
      // Returns the Type cached once in the static _type field instead of calling GetType(), so a
      // subclass instance would still report this class.
      return _type;
    }


    /// <summary>
    /// Holds one PropertyMetadata per mapped column; the private constructor and static _instance
    /// mean exactly one set of these objects exists per process.
    /// </summary>
    public class ClassMetadata
    {
      public static ClassMetadata Instance {get{ return _instance;}}

      /// <summary>
      /// In every entry here the second argument is true, and each column below is mapped NOT NULL;
      /// the third argument is null for int and bool columns and 80 for string columns, matching
      /// their varchar(80) DbType.
      /// </summary>
      public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, null, typeof (int), false);
      public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, 80, typeof (string), false);
      public PropertyMetadata IsBaseline = new PropertyMetadata("IsBaseline", true, null, typeof (bool), false);
      public PropertyMetadata IsIntervalFixed = new PropertyMetadata("IsIntervalFixed", true, null, typeof (int), false);
      public PropertyMetadata FromBaselineTimeUnit = new PropertyMetadata("FromBaselineTimeUnit", true, 80, typeof (string), false);
      public PropertyMetadata TimeUnitsFromBaseline = new PropertyMetadata("TimeUnitsFromBaseline", true, null, typeof (int), false);
      public PropertyMetadata MaxBeforeAfterTimeUnit = new PropertyMetadata("MaxBeforeAfterTimeUnit", true, 80, typeof (string), false);
      public PropertyMetadata MaxTimeUnitsBeforeInterval = new PropertyMetadata("MaxTimeUnitsBeforeInterval", true, null, typeof (int), false);
      public PropertyMetadata MaxTimeUnitsAfterInterval = new PropertyMetadata("MaxTimeUnitsAfterInterval", true, null, typeof (int), false);

      /// <summary>
      /// The private constructor keeps other code from creating a second metadata set, so Instance
      /// is the only way to reach one.
      /// </summary>
      private ClassMetadata(){}

      private static readonly ClassMetadata _instance = new ClassMetadata();
    }

    /// <summary>
    /// Cached once when the class is first used and returned by GetEntityType.
    /// </summary>
    private static readonly Type _type = typeof(ProjectSetupSummaryIntervalsRow);


    /// <summary>
    /// DebuggerStepThrough makes the debugger step over this empty constructor instead of stopping
    /// inside it.
    /// </summary>
    [DebuggerStepThrough]
    public ProjectSetupSummaryIntervalsRow()
    {
    }

    public void Reset()
    {
      // Clears only the inherited IsModified flag; no column value is changed or reverted.
      IsModified = false;
    }

    // shallow clone
    public ProjectSetupSummaryIntervalsRow Clone()
    {
        // MemberwiseClone runs no constructor and no setter, so the copy raises no change
        // notifications and carries the same field values, including those held by
        // PersistenceBase.
        return (ProjectSetupSummaryIntervalsRow) MemberwiseClone();
    }

    /// <summary>
    /// Storage names the private field that LINQ to SQL writes when it loads a row, so
    /// OnPropertyChanging and OnPropertyChanged are not called during loading.
    /// </summary>
    [Column(Name = "IntervalId", Storage = "_intervalId", DbType = "int NOT NULL", CanBeNull = false)]
    public int IntervalId
    {
        get
        {
            return _intervalId;
        }
        set
        {
            // Assigning the value the field already holds does nothing, so repeated assignments
            // raise no notifications.
            if (_intervalId != value)
            {
                // OnPropertyChanging is called while the field still holds the old value, and
                // OnPropertyChanged only after the new value is stored; swapping the order would
                // expose the new value too early.
                OnPropertyChanging("IntervalId");
                _intervalId = value;
                OnPropertyChanged("IntervalId");
            }
        }
    }

    [Column(Name = "IntervalName", Storage = "_intervalName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
    public string IntervalName
    {
        get
        {
            return _intervalName;
        }
        set
        {
			// The value is normalized before the comparison, so both the equality check and the
			// stored field use the normalized form, not the raw input.
			value = StringUtils.TrimAndNullOutEmptyString( value );

            // For strings, != compares contents, not references, so an equal string from another
            // source counts as no change.
            if (_intervalName != value)
            {
                OnPropertyChanging("IntervalName");
                _intervalName = value;
                OnPropertyChanged("IntervalName");
            }
        }
    }

    [Column(Name = "IsBaseline", Storage = "_isBaseline", DbType = "bit NOT NULL", CanBeNull = false)]
    public bool IsBaseline
    {
        get
        {
            return _isBaseline;
        }
        set
        {
            if (_isBaseline != value)
            {
                OnPropertyChanging("IsBaseline");
                _isBaseline = value;
                OnPropertyChanged("IsBaseline");
            }
        }
    }

    /// <summary>
    /// The column and property are int, not bool, so any integer is accepted and compared here, not
    /// only 0 and 1.
    /// </summary>
    [Column(Name = "IsIntervalFixed", Storage = "_isIntervalFixed", DbType = "int NOT NULL", CanBeNull = false)]
    public int IsIntervalFixed
    {
        get
        {
            return _isIntervalFixed;
        }
        set
        {
            if (_isIntervalFixed != value)
            {
                OnPropertyChanging("IsIntervalFixed");
                _isIntervalFixed = value;
                OnPropertyChanged("IsIntervalFixed");
            }
        }
    }

    [Column(Name = "FromBaselineTimeUnit", Storage = "_fromBaselineTimeUnit", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
    public string FromBaselineTimeUnit
    {
        get
        {
            return _fromBaselineTimeUnit;
        }
        set
        {
			value = StringUtils.TrimAndNullOutEmptyString( value );

            if (_fromBaselineTimeUnit != value)
            {
                OnPropertyChanging("FromBaselineTimeUnit");
                _fromBaselineTimeUnit = value;
                OnPropertyChanged("FromBaselineTimeUnit");
            }
        }
    }

    [Column(Name = "TimeUnitsFromBaseline", Storage = "_timeUnitsFromBaseline", DbType = "int NOT NULL", CanBeNull = false)]
    public int TimeUnitsFromBaseline
    {
        get
        {
            return _timeUnitsFromBaseline;
        }
        set
        {
            if (_timeUnitsFromBaseline != value)
            {
                OnPropertyChanging("TimeUnitsFromBaseline");
                _timeUnitsFromBaseline = value;
                OnPropertyChanged("TimeUnitsFromBaseline");
            }
        }
    }

    [Column(Name = "MaxBeforeAfterTimeUnit", Storage = "_maxBeforeAfterTimeUnit", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
    public string MaxBeforeAfterTimeUnit
    {
        get
        {
            return _maxBeforeAfterTimeUnit;
        }
        set
        {
			value = StringUtils.TrimAndNullOutEmptyString( value );

            if (_maxBeforeAfterTimeUnit != value)
            {
                OnPropertyChanging("MaxBeforeAfterTimeUnit");
                _maxBeforeAfterTimeUnit = value;
                OnPropertyChanged("MaxBeforeAfterTimeUnit");
            }
        }
    }

    [Column(Name = "MaxTimeUnitsBeforeInterval", Storage = "_maxTimeUnitsBeforeInterval", DbType = "int NOT NULL", CanBeNull = false)]
    public int MaxTimeUnitsBeforeInterval
    {
        get
        {
            return _maxTimeUnitsBeforeInterval;
        }
        set
        {
            if (_maxTimeUnitsBeforeInterval != value)
            {
                OnPropertyChanging("MaxTimeUnitsBeforeInterval");
                _maxTimeUnitsBeforeInterval = value;
                OnPropertyChanged("MaxTimeUnitsBeforeInterval");
            }
        }
    }

    [Column(Name = "MaxTimeUnitsAfterInterval", Storage = "_maxTimeUnitsAfterInterval", DbType = "int NOT NULL", CanBeNull = false)]
    public int MaxTimeUnitsAfterInterval
    {
        get
        {
            return _maxTimeUnitsAfterInterval;
        }
        set
        {
            if (_maxTimeUnitsAfterInterval != value)
            {
                OnPropertyChanging("MaxTimeUnitsAfterInterval");
                _maxTimeUnitsAfterInterval = value;
                OnPropertyChanged("MaxTimeUnitsAfterInterval");
            }
        }
    }

    /// <summary>
    /// Until a row is loaded or a setter runs, int fields hold 0, bool fields false and string
    /// fields null.
    /// </summary>
    private int _intervalId;
    private string _intervalName;
    private bool _isBaseline;
    private int _isIntervalFixed;
    private string _fromBaselineTimeUnit;
    private int _timeUnitsFromBaseline;
    private string _maxBeforeAfterTimeUnit;
    private int _maxTimeUnitsBeforeInterval;
    private int _maxTimeUnitsAfterInterval;
  }
}
