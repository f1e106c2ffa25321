/*
 * Holds one output interval group row of the follow-up status report: an integer id and a group
 * name. LINQ to SQL Column attributes map both to result columns. A singleton metadata holder sits
 * beside them. Setters raise changing and changed notifications through PersistenceBase only on a
 * real change. Reset and Clone helpers act on the modified flag and on a shallow copy.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Reports
{
    public class FollowUpStatusReportOutputIntervalGroupDataRow : PersistenceBase
    {
        #region - Types -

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
            /// Both entries are flagged true, matching the two NOT NULL columns; 80 matches the
            /// varchar(80) name column, and the integer id has no length.
            /// </summary>
            public PropertyMetadata OutputIntervalGroupId = new PropertyMetadata("OutputIntervalGroupId", true, null, typeof(int));
            public PropertyMetadata IntervalGroupName = new PropertyMetadata("IntervalGroupName", true, 80, typeof(string));

            #endregion
        }

        #endregion

        #region - Fields -

        private Int32 _outputIntervalGroupId;
        private String _intervalGroupName;

        #endregion

        #region - Public Properties -

        /// <summary>
        /// Assignments are ignored; the getter always yields ClassMetadata.Instance.
        /// </summary>
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
            set { }
        }

        #endregion

        [DebuggerStepThrough]
        public FollowUpStatusReportOutputIntervalGroupDataRow()
        {
        }

        public override Type GetEntityType()
        {
            return _type;
        }

        public void Reset()
        {
            // Clears the modified flag without restoring earlier values.
            IsModified = false;
        }

        public FollowUpStatusReportOutputIntervalGroupDataRow Clone()
        {
            // Shallow copy of all fields, base-class state included; both own fields are a value
            // type and a string, so the copy can be edited on its own.
            var clonedProject = (FollowUpStatusReportOutputIntervalGroupDataRow)MemberwiseClone();
            return clonedProject;
        }

        #region - Column Mappings -

        [Column(Name = "OutputIntervalGroupId", Storage = "_outputIntervalGroupId", DbType = "int NOT NULL", CanBeNull = false)]
        public Int32 OutputIntervalGroupId
        {
            get { return _outputIntervalGroupId; }
            set
            {
                // Plain Int32 comparison, so assigning the current id again raises no
                // notification.
                if (_outputIntervalGroupId != value)
                {
                    OnPropertyChanging("OutputIntervalGroupId");
                    _outputIntervalGroupId = value;
                    OnPropertyChanged("OutputIntervalGroupId");
                }
            }
        }

        [Column(Name = "IntervalGroupName", Storage = "_intervalGroupName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public String IntervalGroupName
        {
            get { return _intervalGroupName; }
            set
            {
                // Values set here are stored in their normalized form, while rows loaded by LINQ
                // to SQL go straight into _intervalGroupName through Storage and are not
                // normalized.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_intervalGroupName != value)
                {
                    OnPropertyChanging("IntervalGroupName");
                    _intervalGroupName = value;
                    OnPropertyChanged("IntervalGroupName");
                }
            }
        }

        #endregion

        #region - Private Methods -

        private void UpdateChildrensPrimaryKey()
        {}

        #endregion

        #region - Fields -

        private static readonly Type _type = typeof(FollowUpStatusReportOutputIntervalGroupDataRow);

        #endregion
    }
}
