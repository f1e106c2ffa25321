/*
 * Maps one row of the data collection report for LINQ to SQL with four column properties, each
 * stored in the private field its Column attribute names. Setters raise the OnPropertyChanging and
 * OnPropertyChanged events from PersistenceBase only when the value really changes. String setters
 * first pass the value through StringUtils.TrimAndNullOutEmptyString. A nested singleton
 * ClassMetadata lists the same four properties with a flag, a length and a type for each.
 */
#region

using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

#endregion

namespace CymeVik.Business.Reports
{
    /// <summary>
    /// Entity class for a row of the data collection report.
    /// </summary>
    public class DataCollectionReportRow : PersistenceBase
    {
        #region Class Metadata

        /// <summary>
        /// Static metadata for type 'CymeVik.Business.Reports.DataCollectionReportRow'.
        /// </summary>
        public class ClassMetadata
        {
            #region PropertyMetadata Declarations

            /// <summary>
            /// The second argument is true exactly for the columns mapped NOT NULL below. The third
            /// matches the varchar length, with null for the int column.
            /// </summary>
            public PropertyMetadata VariableGroupType = new PropertyMetadata("VariableGroupType", true, 25, typeof(string));
            public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, null, typeof(int));
            public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", false, 80, typeof(string));
            public PropertyMetadata VariableGroupName = new PropertyMetadata("VariableGroupName", true, 80, typeof(string));

            #endregion // PropertyMetadata Declarations

            /// <summary>
            /// One shared instance is created with the type; the private constructor keeps anyone
            /// else from making more.
            /// </summary>
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            private ClassMetadata() { }

            private static readonly ClassMetadata _instance = new ClassMetadata();
        }   // End of ClassMetadata

        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
            // Assignments are ignored; the getter always returns the shared instance.
            set
            {
            }
        }

        #endregion // Class Metadata

        #region ClassVariables

        #region Type

        /// <summary>
        /// Returns the cached exact type; code such as WorkspaceUsersDAO.DeleteEntityList uses this
        /// value to choose the LINQ to SQL table for an entity.
        /// </summary>
        public override Type GetEntityType()
        {
            return _type;
        }   // End of GetEntityType

        private static readonly Type _type = typeof(DataCollectionReportRow);

        #endregion  // Type

        #endregion  // ClassVariables

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataCollectionReportRow"/> class.
        /// </summary>
        [DebuggerStepThrough]
        public DataCollectionReportRow() { }

        #endregion

        #region Object Persistence
        #region Update

        /// <summary>
        /// Only clears IsModified; property values are kept.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }   // End of Reset

        #endregion  // Update
        #region Copy

        /// <summary>
        /// MemberwiseClone makes a shallow copy of every field, inherited ones included, without
        /// running the constructor or any setter.
        /// </summary>
        public DataCollectionReportRow Clone()
        {
            var result = (DataCollectionReportRow)MemberwiseClone();

            return result;
        }   // End of Clone
        #endregion	// Copy

        #endregion	// Object Persistence

        #region VariableGroupType

        private string _variableGroupType;

        /// <summary>
        /// Storage names the backing field, so LINQ to SQL writes loaded values straight into it
        /// and the setter's normalization and change events do not run while rows are read.
        /// </summary>
        [Column(Name = "VariableGroupType", Storage = "_variableGroupType", DbType = "varchar(25) NOT NULL", CanBeNull = false)]
        public string VariableGroupType
        {
            get { return _variableGroupType; }
            set
            {
                // Normalizing before the comparison means a value that normalizes to the current
                // one raises no change events.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_variableGroupType != value)
                {
                    OnPropertyChanging("VariableGroupType");
                    _variableGroupType = value;
                    OnPropertyChanged("VariableGroupType");
                }
            }
        }

        #endregion //VariableGroupType

        #region IntervalId

        private int _intervalId;

        [Column(Name = "IntervalId", Storage = "_intervalId", DbType = "int NOT NULL", CanBeNull = false)]
        public int IntervalId
        {
            get { return _intervalId; }
            set
            {
                // OnPropertyChanging comes before the field is written and OnPropertyChanged
                // after, and neither fires when the value is unchanged.
                if (_intervalId != value)
                {
                    OnPropertyChanging("IntervalId");
                    _intervalId = value;
                    OnPropertyChanged("IntervalId");
                }
            }
        }

        #endregion //IntervalId

        #region IntervalName

        private string _intervalName;

        /// <summary>
        /// Unlike the other columns this one is nullable, matching the false flag in ClassMetadata.
        /// </summary>
        [Column(Name = "IntervalName", Storage = "_intervalName", DbType = "varchar(80)", CanBeNull = true)]
        public string IntervalName
        {
            get { return _intervalName; }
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

        #endregion //IntervalName

        #region VariableGroupName

        private string _variableGroupName;

        [Column(Name = "VariableGroupName", Storage = "_variableGroupName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string VariableGroupName
        {
            get { return _variableGroupName; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_variableGroupName != value)
                {
                    OnPropertyChanging("VariableGroupName");
                    _variableGroupName = value;
                    OnPropertyChanged("VariableGroupName");
                }
            }
        }

        #endregion //VariableGroupName

        private void UpdateChildrensPrimaryKey()
        {
        }
    }   // End of Class
}
