/*
 * Maps one row of the follow-up status report for LINQ to SQL with three string columns, each
 * stored in the private field named by its Column attribute. Setters pass values through
 * StringUtils.TrimAndNullOutEmptyString and raise the PersistenceBase change events only when the
 * stored value changes. ClassMetadata is a singleton listing the same columns with their flag and
 * length. Reset, Clone and GetEntityType support the shared persistence code.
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
    /// Entity class for a row of the follow-up status report.
    /// </summary>
    public class FollowUpStatusReportRow : PersistenceBase
    {
        #region Class Metadata

        /// <summary>
        /// Static metadata for type 'CymeVik.Business.Reports.FollowUpStatusReportRow'.
        /// </summary>
        public class ClassMetadata
        {
            #region PropertyMetadata Declarations

            /// <summary>
            /// The true flags go with the two NOT NULL columns and false with Status; lengths 80,
            /// 80 and 18 match the varchar sizes.
            /// </summary>
            public PropertyMetadata ReferenceId = new PropertyMetadata("ReferenceId", true, 80, typeof(string));
            public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, 80, typeof(string));
            public PropertyMetadata Status = new PropertyMetadata("Status", false, 18, typeof(string));

            #endregion // PropertyMetadata Declarations

            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            private ClassMetadata() { }

            private static readonly ClassMetadata _instance = new ClassMetadata();
        }   // End of ClassMetadata

        /// <summary>
        /// The setter discards any assigned value, so Metadata always returns
        /// ClassMetadata.Instance.
        /// </summary>
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
            set
            {
            }
        }

        #endregion // Class Metadata

        #region ClassVariables

        #region Type

        /// <summary>
        /// Returns the cached exact type, which code such as WorkspaceUsersDAO.DeleteEntityList
        /// uses to pick the LINQ to SQL table for an entity.
        /// </summary>
        public override Type GetEntityType()
        {
            return _type;
        }   // End of GetEntityType

        private static readonly Type _type = typeof(FollowUpStatusReportRow);

        #endregion  // Type

        #endregion  // ClassVariables

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FollowUpStatusReportRow"/> class.
        /// </summary>
        [DebuggerStepThrough]
        public FollowUpStatusReportRow() { }

        #endregion

        #region Object Persistence
        #region Update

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
        public FollowUpStatusReportRow Clone()
        {
            var result = (FollowUpStatusReportRow)MemberwiseClone();

            return result;
        }   // End of Clone
        #endregion	// Copy

        #endregion	// Object Persistence

        #region ReferenceId

        private string _referenceId;

        [Column(Name = "ReferenceId", Storage = "_referenceId", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string ReferenceId
        {
            get { return _referenceId; }
            set
            {
                // The normalized value is what gets compared and stored, so setting an equivalent
                // value raises no events.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_referenceId != value)
                {
                    OnPropertyChanging("ReferenceId");
                    _referenceId = value;
                    OnPropertyChanged("ReferenceId");
                }
            }
        }

        #endregion //ReferenceId

        #region IntervalName

        private string _intervalName;

        [Column(Name = "IntervalName", Storage = "_intervalName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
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

        #region Status

        private string _status;

        /// <summary>
        /// No CanBeNull is given, so LINQ to SQL treats this reference-typed column as nullable,
        /// matching varchar(18) without NOT NULL.
        /// </summary>
        [Column(Name = "Status", Storage = "_status", DbType="varchar(18)", IsPrimaryKey=false, IsDbGenerated=false)]
        public string Status
        {
            get { return _status; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                // OnPropertyChanging fires before the field changes and OnPropertyChanged after,
                // so a Changing handler still reads the old value.
                if (_status != value)
                {
                    OnPropertyChanging("Status");
                    _status = value;
                    OnPropertyChanged("Status");
                }
            }
        }

        #endregion //Status

        private void UpdateChildrensPrimaryKey()
        {
        }
    }   // End of Class
}
