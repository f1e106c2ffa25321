/*
 * Maps one row of a report table that summarizes a project's interval setup. A row holds the
 * interval's id and name, baseline and fixed flags, an offset from baseline, and the maximum time
 * units allowed before and after, each count paired with a unit string. Like the other records,
 * each setter compares first and raises PersistenceBase change notifications only on a real
 * change, and string setters normalize through StringUtils. The ClassMetadata singleton marks
 * every property with the true flag, matching the NOT NULL mapping of every column.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.BusinessRules;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.RecordBeans;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Reports {
	/// <summary>
	/// Every column of this table is mapped NOT NULL, and the booleans are stored as tinyint.
	/// </summary>
	[Table(Name="Cymevik.rep_projectSetupSummaryIntervals")]
   public class ProjectSetupSummaryIntervalsRow : PersistenceBase
   {

      /// <summary>
      /// Backing fields named in each Column attribute's Storage. LINQ to SQL writes them directly
      /// when loading, so loading raises no change events.
      /// </summary>
      private int _intervalId;
      private string _intervalName;
      private bool _isBaseline;
      private bool _isIntervalFixed;
      private string _fromBaselineTimeUnit;
      private int _timeUnitsFromBaseline;
      private string _maxBeforeAfterTimeUnit;
      private int _maxTimeUnitsBeforeInterval;
      private int _maxTimeUnitsAfterInterval;

      /// <summary>
      /// Every instance returns the shared singleton; assignments are ignored.
      /// </summary>
      public ClassMetadata Metadata
      {
         get { return ClassMetadata.Instance; }
                 set { }
      }

      /// <summary>
      /// Returns the Type cached in the static field below.
      /// </summary>
      public override Type GetEntityType()
      {
         return _type;
      }

      private static readonly Type _type = typeof (ProjectSetupSummaryIntervalsRow);

      [DebuggerStepThrough]
      public ProjectSetupSummaryIntervalsRow()
      {
      }

      #region ClassMetadata
      
      /// <summary>
      /// The private constructor leaves Instance as the only ClassMetadata of this kind, created
      /// once at type initialization.
      /// </summary>
      public class ClassMetadata
      {
         private ClassMetadata()
         {
         }

         #region Singleton Pattern
         private static readonly ClassMetadata _instance = new ClassMetadata();
                 public static ClassMetadata Instance
         {
            get { return _instance; }
         }

         #endregion
         
         #region Field Names

         /// <summary>
         /// The 80 given for each string property matches that column's varchar(80) mapping;
         /// numeric and boolean properties pass null for length.
         /// </summary>
         public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, null, typeof (Int32));

         public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, 80, typeof (String));
         
         public PropertyMetadata IsBaseline = new PropertyMetadata("IsBaseline", true, null, typeof (Boolean));
         
         public PropertyMetadata IsIntervalFixed = new PropertyMetadata("IsIntervalFixed", true, null, typeof (Boolean));
         
         public PropertyMetadata FromBaselineTimeUnit = new PropertyMetadata("FromBaselineTimeUnit", true, 80, typeof (String));
         
         public PropertyMetadata TimeUnitsFromBaseline = new PropertyMetadata("TimeUnitsFromBaseline", true, null, typeof (Int32));
         
         public PropertyMetadata MaxBeforeAfterTimeUnit = new PropertyMetadata("MaxBeforeAfterTimeUnit", true, 80, typeof (String));
         
         public PropertyMetadata MaxTimeUnitsBeforeInterval = new PropertyMetadata("MaxTimeUnitsBeforeInterval", true, null, typeof (Int32));
         
         public PropertyMetadata MaxTimeUnitsAfterInterval = new PropertyMetadata("MaxTimeUnitsAfterInterval", true, null, typeof (Int32));
         
         #endregion

      }
      #endregion

      /// <summary>
      /// Only clears IsModified; it does not restore earlier values or raise events.
      /// </summary>
      public void Reset()
      {
         IsModified = false;
      }

      /// <summary>
      /// A shallow MemberwiseClone. Every field here is a value type or a string, and inherited
      /// PersistenceBase fields are copied the same way.
      /// </summary>
      public ProjectSetupSummaryIntervalsRow Clone()
      {
         ProjectSetupSummaryIntervalsRow newRecord = (ProjectSetupSummaryIntervalsRow) MemberwiseClone();
         return  newRecord;
      }

      /// <summary>
      /// IntervalId is the only identifier in the row. Equal ids skip the notifications.
      /// </summary>
      [Column(Storage = "_intervalId", Name = "IntervalId", DbType = "int NOT NULL", CanBeNull = false)]
      public int IntervalId
      {
         get
         {
            return _intervalId;
         }

         set
         {
            if (_intervalId != value)
            {
               OnPropertyChanging("IntervalId");
               _intervalId = value;
               OnPropertyChanged("IntervalId");
            }
         }
      }

      /// <summary>
      /// The name is normalized before comparing, so re-assigning an equivalent name raises no
      /// events.
      /// </summary>
      [Column(Storage = "_intervalName", Name = "IntervalName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
      public string IntervalName
      {
         get
         {
            return _intervalName;
         }

         set
         {
            value = StringUtils.TrimAndNullOutEmptyString(value);
            if (_intervalName != value)
            {
               OnPropertyChanging("IntervalName");
               _intervalName = value;
               OnPropertyChanged("IntervalName");
            }
         }
      }

      /// <summary>
      /// A tinyint NOT NULL column that LINQ to SQL maps to bool. The setter notifies only when the
      /// flag actually flips.
      /// </summary>
      [Column(Storage = "_isBaseline", Name = "IsBaseline", DbType = "tinyint NOT NULL", CanBeNull = false)]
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
      /// Also stored as tinyint. This flag and IsBaseline are independent fields, and nothing in
      /// this class ties one to the other.
      /// </summary>
      [Column(Storage = "_isIntervalFixed", Name = "IsIntervalFixed", DbType = "tinyint NOT NULL", CanBeNull = false)]
      public bool IsIntervalFixed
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

      /// <summary>
      /// Unit string for TimeUnitsFromBaseline. The two are separate columns, and this class does
      /// not check them against each other.
      /// </summary>
      [Column(Storage = "_fromBaselineTimeUnit", Name = "FromBaselineTimeUnit", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
      public string FromBaselineTimeUnit
      {
         get
         {
            return _fromBaselineTimeUnit;
         }

         set
         {
            value = StringUtils.TrimAndNullOutEmptyString(value);
            if (_fromBaselineTimeUnit != value)
            {
               OnPropertyChanging("FromBaselineTimeUnit");
               _fromBaselineTimeUnit = value;
               OnPropertyChanged("FromBaselineTimeUnit");
            }
         }
      }

      /// <summary>
      /// A count expressed in FromBaselineTimeUnit. Setting the same number again raises no events.
      /// </summary>
      [Column(Storage = "_timeUnitsFromBaseline", Name = "TimeUnitsFromBaseline", DbType = "int NOT NULL", CanBeNull = false)]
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

      /// <summary>
      /// One unit string serves both MaxTimeUnitsBeforeInterval and MaxTimeUnitsAfterInterval, so
      /// both counts are read in this unit.
      /// </summary>
      [Column(Storage = "_maxBeforeAfterTimeUnit", Name = "MaxBeforeAfterTimeUnit", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
      public string MaxBeforeAfterTimeUnit
      {
         get
         {
            return _maxBeforeAfterTimeUnit;
         }

         set
         {
            value = StringUtils.TrimAndNullOutEmptyString(value);
            if (_maxBeforeAfterTimeUnit != value)
            {
               OnPropertyChanging("MaxBeforeAfterTimeUnit");
               _maxBeforeAfterTimeUnit = value;
               OnPropertyChanged("MaxBeforeAfterTimeUnit");
            }
         }
      }

      /// <summary>
      /// Size of the window before the interval, in MaxBeforeAfterTimeUnit units. It is stored as
      /// given, with no range check in this class.
      /// </summary>
      [Column(Storage = "_maxTimeUnitsBeforeInterval", Name = "MaxTimeUnitsBeforeInterval", DbType = "int NOT NULL", CanBeNull = false)]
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

      /// <summary>
      /// The after-interval counterpart of the property above, using the same unit string.
      /// </summary>
      [Column(Storage = "_maxTimeUnitsAfterInterval", Name = "MaxTimeUnitsAfterInterval", DbType = "int NOT NULL", CanBeNull = false)]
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


      private void UpdateChildrensPrimaryKey()
      {
      }
   }
}
