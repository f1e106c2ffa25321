/*
 * Holds one variable row of the project setup summary report. It carries group and variable names,
 * a field size, text minimum, maximum and default values, a required-type id, exportable and
 * active flags, and a variable type label. LINQ to SQL Column attributes map each property to a
 * result column through its backing field. A nested singleton lists the matching PropertyMetadata.
 * Setters normalize strings, compare with the stored field, and raise changing and changed
 * notifications through PersistenceBase only when the value differs. Reset clears the modified
 * flag, and Clone makes a shallow copy.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Reports
{
    public class ProjectSetupSummaryEncounterVariableGroupsRow : PersistenceBase
    {
        #region - Types -

        /// <summary>
        /// Created once by the static initializer; the private constructor leaves Instance as the
        /// only way in.
        /// </summary>
        public class ClassMetadata
        {
            #region - Singleton -

            private static readonly ClassMetadata _instance = new ClassMetadata();

            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            private ClassMetadata()
            {
            }

            #endregion

            #region - Properties -

            /// <summary>
            /// The second argument is true exactly for the NOT NULL columns below, and the third
            /// gives the varchar length, 80, 20, 256 or 13, or null for the int and bool columns.
            /// </summary>
            public PropertyMetadata VariableGroupName = new PropertyMetadata("VariableGroupName", true, 80, typeof(string));
            public PropertyMetadata VariableName = new PropertyMetadata("VariableName", true, 80, typeof(string));
            public PropertyMetadata FieldSize = new PropertyMetadata("FieldSize", false, null, typeof(int));
            /// <summary>
            /// MinValue and MaxValue are typed as strings, so this class never compares them
            /// numerically.
            /// </summary>
            public PropertyMetadata MinValue = new PropertyMetadata("MinValue", false, 20, typeof(string));
            public PropertyMetadata MaxValue = new PropertyMetadata("MaxValue", false, 20, typeof(string));
            public PropertyMetadata DefaultValue = new PropertyMetadata("DefaultValue", false, 256, typeof(string));
            public PropertyMetadata RequiredTypeId = new PropertyMetadata("RequiredTypeId", true, null, typeof(int));
            public PropertyMetadata IsExportable = new PropertyMetadata("IsExportable", true, null, typeof(bool));
            public PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, null, typeof(bool));
            public PropertyMetadata VariableType = new PropertyMetadata("VariableType", true, 13, typeof(string));

            #endregion
        }

        #endregion

        #region - Fields -

        private String _variableGroupName;
        private String _variableName;
        private Nullable<Int32> _fieldSize;
        private String _minValue;
        private String _maxValue;
        private String _defaultValue;
        private Int32 _requiredTypeId;
        private Boolean _isExportable;
        private Boolean _isActive;
        private String _variableType;

        #endregion

        #region - Public Properties -

        /// <summary>
        /// The setter is empty, so the singleton cannot be replaced through this property.
        /// </summary>
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
            set { }
        }

        #endregion

        [DebuggerStepThrough]
        public ProjectSetupSummaryEncounterVariableGroupsRow()
        {
        }

        /// <summary>
        /// Returns the cached type from the static _type field.
        /// </summary>
        public override Type GetEntityType()
        {
            return _type;
        }

        public void Reset()
        {
            // Only the modified flag is cleared; property values are kept.
            IsModified = false;
        }

        public ProjectSetupSummaryEncounterVariableGroupsRow Clone()
        {
            // MemberwiseClone copies every field, base-class ones included; all ten own fields are
            // strings or value types, so changing the clone's properties leaves the original
            // alone.
            var clonedProject = (ProjectSetupSummaryEncounterVariableGroupsRow)MemberwiseClone();
            return clonedProject;
        }

        #region - Column Mappings -

        /// <summary>
        /// Storage points LINQ to SQL at _variableGroupName, so loaded rows bypass this setter, its
        /// normalization and its notifications.
        /// </summary>
        [Column(Name = "VariableGroupName", Storage = "_variableGroupName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public String VariableGroupName
        {
            get { return _variableGroupName; }
            set
            {
                // Normalizing first means the check compares the normalized form, so an input that
                // normalizes to the stored value raises nothing.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_variableGroupName != value)
                {
                    OnPropertyChanging("VariableGroupName");
                    _variableGroupName = value;
                    OnPropertyChanged("VariableGroupName");
                }
            }
        }

        [Column(Name = "VariableName", Storage = "_variableName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public String VariableName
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
        /// Lifted comparison on Nullable&lt;Int32&gt;: null to null is no change, while null to 0
        /// raises both notifications.
        /// </summary>
        [Column(Name = "FieldSize", Storage = "_fieldSize", DbType = "int", CanBeNull = true)]
        public Nullable<Int32> FieldSize
        {
            get { return _fieldSize; }
            set
            {
                if (_fieldSize != value)
                {
                    OnPropertyChanging("FieldSize");
                    _fieldSize = value;
                    OnPropertyChanged("FieldSize");
                }
            }
        }

        /// <summary>
        /// Nullable varchar(20) column; the normalized value, possibly null, is what gets compared
        /// and stored.
        /// </summary>
        [Column(Name = "MinValue", Storage = "_minValue", DbType = "varchar(20)", CanBeNull = true)]
        public String MinValue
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

        [Column(Name = "MaxValue", Storage = "_maxValue", DbType = "varchar(20)", CanBeNull = true)]
        public String MaxValue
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

        [Column(Name = "DefaultValue", Storage = "_defaultValue", DbType = "varchar(256)", CanBeNull = true)]
        public String DefaultValue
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
        /// Non-nullable int, so a new row holds 0 until assigned.
        /// </summary>
        [Column(Name = "RequiredTypeId", Storage = "_requiredTypeId", DbType = "int NOT NULL", CanBeNull = false)]
        public Int32 RequiredTypeId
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
        /// Boolean property mapped to a tinyint NOT NULL column by its DbType; a new row starts
        /// false.
        /// </summary>
        [Column(Name = "IsExportable", Storage = "_isExportable", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public Boolean IsExportable
        {
            get { return _isExportable; }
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

        [Column(Name = "IsActive", Storage = "_isActive", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public Boolean IsActive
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

        /// <summary>
        /// Limited to 13 characters by the column type, matching the length in the metadata entry
        /// above.
        /// </summary>
        [Column(Name = "VariableType", Storage = "_variableType", DbType = "varchar(13) NOT NULL", CanBeNull = false)]
        public String VariableType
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

        #region - Private Methods -

        private void UpdateChildrensPrimaryKey()
        {}

        #endregion

        #region - Fields -

        /// <summary>
        /// Static readonly Type shared by all instances and returned by GetEntityType.
        /// </summary>
        private static readonly Type _type = typeof(ProjectSetupSummaryEncounterVariableGroupsRow);

        #endregion
    }
}
