/*
 * Holds one row of the encounter variable groups section of a project setup summary: group and
 * variable names, an optional field size, optional min, max and default texts, a required-type id,
 * two bit flags and a short type name. Every setter compares the new value with its backing field,
 * text after passing it through StringUtils. Only when they differ does it call
 * OnPropertyChanging, assign, and call OnPropertyChanged, in that order. Storage on each Column
 * lets LINQ to SQL read rows straight into the fields, skipping the setters. ClassMetadata repeats
 * each column's name, required flag, length and type for metadata-driven code.
 */
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace CymeVik.Business.Reports
{
    public class ProjectSetupSummaryEncounterVariableGroupsRow : PersistenceBase
    {
        private static readonly Type _type = typeof(ProjectSetupSummaryEncounterVariableGroupsRow);

        /// <summary>
        /// Always yields ClassMetadata.Instance. The empty setter drops any assigned value.
        /// </summary>
        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } set { } }
        public override Type GetEntityType() { return _type; }

        #region Constructors/Destructors

        [DebuggerStepThrough]
        public ProjectSetupSummaryEncounterVariableGroupsRow() { }

        #endregion

        #region Methods

        /// <summary>
        /// Only the modified flag is cleared; field values remain and no events are raised.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }

        /// <summary>
        /// Shallow copy of every field. Strings, ints, nullable ints and bools need no deeper
        /// copying, so the clone can be changed on its own.
        /// </summary>
        public ProjectSetupSummaryEncounterVariableGroupsRow Clone()
        {
            return (ProjectSetupSummaryEncounterVariableGroupsRow)MemberwiseClone();
        }

        #endregion

        #region Public Properties

        private string _variableGroupName;
        [Column(Name = "VariableGroupName", Storage = "_variableGroupName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string VariableGroupName
        {
            get { return _variableGroupName; }
            set
            {
                // The incoming text is passed through StringUtils and then compared. If the result
                // equals the stored value, the assignment is a no-op with no notifications.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_variableGroupName != value)
                {
                    OnPropertyChanging("VariableGroupName");
                    _variableGroupName = value;
                    OnPropertyChanged("VariableGroupName");
                }
            }
        }

        private string _variableName;
        [Column(Name = "VariableName", Storage = "_variableName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string VariableName
        {
            get { return _variableName; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_variableName != value)
                {
                    OnPropertyChanging("VariableName");
                    _variableName = value;
                    OnPropertyChanged("VariableName");
                }
            }
        }

        /// <summary>
        /// This column is nullable, so the property is Nullable&lt;int&gt;, and a database NULL
        /// leaves it without a value.
        /// </summary>
        private Nullable<int> _fieldSize;
        [Column(Name = "FieldSize", Storage = "_fieldSize", DbType = "int")]
        public Nullable<int> FieldSize
        {
            get { return _fieldSize; }
            set
            {
                // The lifted comparison treats two nulls as equal, and null against a number as a
                // change that notifies.
                if (_fieldSize != value)
                {
                    OnPropertyChanging("FieldSize");
                    _fieldSize = value;
                    OnPropertyChanged("FieldSize");
                }
            }
        }

        private string _minValue;
        /// <summary>
        /// These limits are held as varchar(20), not as numbers. The setter compares them as
        /// strings, so "10" and "10.0" count as different values.
        /// </summary>
        [Column(Name = "MinValue", Storage = "_minValue", DbType = "varchar(20)")]
        public string MinValue
        {
            get { return _minValue; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_minValue != value)
                {
                    OnPropertyChanging("MinValue");
                    _minValue = value;
                    OnPropertyChanged("MinValue");
                }
            }
        }

        private string _maxValue;
        [Column(Name = "MaxValue", Storage = "_maxValue", DbType = "varchar(20)")]
        public string MaxValue
        {
            get { return _maxValue; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_maxValue != value)
                {
                    OnPropertyChanging("MaxValue");
                    _maxValue = value;
                    OnPropertyChanged("MaxValue");
                }
            }
        }

        private string _defaultValue;
        /// <summary>
        /// This is the widest text column in this row, at 256 characters, and it may be NULL.
        /// </summary>
        [Column(Name = "DefaultValue", Storage = "_defaultValue", DbType = "varchar(256)")]
        public string DefaultValue
        {
            get { return _defaultValue; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_defaultValue != value)
                {
                    OnPropertyChanging("DefaultValue");
                    _defaultValue = value;
                    OnPropertyChanged("DefaultValue");
                }
            }
        }

        /// <summary>
        /// This is a NOT NULL int id, so the property is a plain int that defaults to 0 on a new
        /// row.
        /// </summary>
        private int _requiredTypeId;
        [Column(Name = "RequiredTypeId", Storage = "_requiredTypeId", DbType = "int NOT NULL", CanBeNull = false)]
        public int RequiredTypeId
        {
            get { return _requiredTypeId; }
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

        /// <summary>
        /// A bit NOT NULL column maps to a plain bool, which starts false until assigned or read
        /// from a row.
        /// </summary>
        private bool _isExportable;
        [Column(Name = "IsExportable", Storage = "_isExportable", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool IsExportable
        {
            get { return _isExportable; }
            set
            {
                // Only a flip of the flag calls the notification methods; setting the same value
                // again does nothing.
                if (_isExportable != value)
                {
                    OnPropertyChanging("IsExportable");
                    _isExportable = value;
                    OnPropertyChanged("IsExportable");
                }
            }
        }

        private bool _isActive;
        [Column(Name = "IsActive", Storage = "_isActive", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool IsActive
        {
            get { return _isActive; }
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

        private string _variableType;
        /// <summary>
        /// This is NOT NULL with a 13-character limit, and its metadata entry carries the same
        /// length.
        /// </summary>
        [Column(Name = "VariableType", Storage = "_variableType", DbType = "varchar(13) NOT NULL", CanBeNull = false)]
        public string VariableType
        {
            get { return _variableType; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_variableType != value)
                {
                    OnPropertyChanging("VariableType");
                    _variableType = value;
                    OnPropertyChanged("VariableType");
                }
            }
        }
        #endregion

        #region ClassMetadata Class

        #region ClassMetadata Class

        /// <summary>
        /// Singleton reached only through Instance. The private constructor blocks other instances,
        /// and the static initializer runs once, on first use.
        /// </summary>
        public class ClassMetadata
        {
            public static ClassMetadata Instance { get { return _instance; } }
            //-- static constructor for instance of ClassMetadata
            static ClassMetadata() { }
            private ClassMetadata() { }
            private static readonly ClassMetadata _instance = new ClassMetadata();
            public PropertyMetadata VariableGroupName = new PropertyMetadata("VariableGroupName", true, 80, typeof(string), false);
            public PropertyMetadata VariableName = new PropertyMetadata("VariableName", true, 80, typeof(string), false);
            /// <summary>
            /// From here the first three entries are false, matching the nullable FieldSize,
            /// MinValue and MaxValue columns. MinValue and MaxValue also carry length 20.
            /// </summary>
            public PropertyMetadata FieldSize = new PropertyMetadata("FieldSize", false, null, typeof(int), false);
            public PropertyMetadata MinValue = new PropertyMetadata("MinValue", false, 20, typeof(string), false);
            public PropertyMetadata MaxValue = new PropertyMetadata("MaxValue", false, 20, typeof(string), false);
            public PropertyMetadata DefaultValue = new PropertyMetadata("DefaultValue", false, 256, typeof(string), false);
            public PropertyMetadata RequiredTypeId = new PropertyMetadata("RequiredTypeId", true, null, typeof(int), false);
            /// <summary>
            /// The bit columns appear as typeof(bool) with no length, and their flag is true
            /// because both are NOT NULL.
            /// </summary>
            public PropertyMetadata IsExportable = new PropertyMetadata("IsExportable", true, null, typeof(bool), false);
            public PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, null, typeof(bool), false);
            public PropertyMetadata VariableType = new PropertyMetadata("VariableType", true, 13, typeof(string), false);
        }

        #endregion

        #endregion
    }
}
