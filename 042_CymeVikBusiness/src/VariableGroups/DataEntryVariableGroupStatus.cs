/*
 * Tracks one variable group's data-entry status for a subject and project: optional encounter,
 * revision, completion, signature, update time and the entered values. Most setters mark the
 * object Modified only when the value actually changes. Insert combines that flag with an unset
 * LastUpdateDate, which tells new rows from changed ones. Reset clears the flag and returns the
 * same instance for chaining. Delete is an independent flag that callers set directly.
 */
using CymeVik.Common.Core.Enums;
using System;
using System.Collections.Generic;

namespace CymeVik.Business.VariableGroups
{
    public class DataEntryVariableGroupStatus
    {
        #region Private Fields
        private DataCompletionStatus _dataCompletionStatus;
        private int? _encounterId;
        private bool _isSigned;
        private DateTime _lastUpdateDate;
        private int _revision;
        private int _projectId;
        private int? _signedBy;
        private DateTime? _signedDate;
        private int _subjectId;
        private List<DataEntryVariableValue> _variableValues = new List<DataEntryVariableValue>();
        #endregion

        #region Public Properties
        /// <summary>
        /// Unlike the tracked setters below, changing EncounterId does not set Modified.
        /// </summary>
        public int? EncounterId
        {
            get
            {
                return _encounterId;
            }

            set
            {
                _encounterId = value;
            }
        }

        /// <summary>
        /// Auto-property with no change tracking, so changing the group id alone does not mark the
        /// status modified.
        /// </summary>
        public int VariableGroupId { get; set; }

        /// <summary>
        /// Each tracked setter writes the field and sets Modified only on a real difference.
        /// Assigning the current value leaves the flag as it was.
        /// </summary>
        public int Revision
        {
            get
            {
                return _revision;
            }
            set
            {
                if (_revision != value)
                {
                    Modified = true;
                    _revision = value;
                }
            }
        }

        public DataCompletionStatus DataCompletionStatus
        {
            get
            {
                return _dataCompletionStatus;
            }
            set
            {
                if (_dataCompletionStatus != value)
                {
                    Modified = true;
                    _dataCompletionStatus = value;
                }
            }
        }

        public bool IsSigned
        {
            get
            {
                return _isSigned;
            }
            set
            {
                if (_isSigned != value)
                {
                    Modified = true;
                    _isSigned = value;
                }
            }
        }

        public int ProjectId
        {
            get
            {
                return _projectId;
            }
            set
            {
                if (_projectId != value)
                {
                    Modified = true;
                    _projectId = value;
                }
            }
        }

        /// <summary>
        /// Nullable comparison: null to null is no change, while null to a user id is a change.
        /// </summary>
        public int? SignedBy
        {
            get
            {
                return _signedBy;
            }
            set
            {
                if (_signedBy != value)
                {
                    Modified = true;
                    _signedBy = value;
                }
            }
        }
        public DateTime? SignedDate
        {
            get
            {
                return _signedDate;
            }
            set
            {
                if (_signedDate != value)
                {
                    Modified = true;
                    _signedDate = value;
                }
            }
        }
        public int SubjectId
        {
            get
            {
                return _subjectId;
            }
            set
            {
                if (_subjectId != value)
                {
                    Modified = true;
                    _subjectId = value;
                }
            }
        }

        /// <summary>
        /// Setting a non-default date also sets Modified, and by itself makes Insert false, because
        /// the date is no longer the default.
        /// </summary>
        public DateTime LastUpdateDate
        {
            get
            {
                return _lastUpdateDate;
            }
            set
            {
                if (_lastUpdateDate != value)
                {
                    Modified = true;
                    _lastUpdateDate = value;
                }
            }
        }

        /// <summary>
        /// Replacing or editing this list never sets Modified; each DataEntryVariableValue tracks
        /// its own changes.
        /// </summary>
        public List<DataEntryVariableValue> VariableValues
        {
            get
            {
                return _variableValues;
            }
            set
            {
                _variableValues = value;
            }
        }
        #endregion

        #region Internal Properties
        /// <summary>
        /// Set only by callers; it does not depend on Modified or LastUpdateDate.
        /// </summary>
        internal bool Delete { get; set; }

        /// <summary>
        /// Example: a status whose LastUpdateDate was never set becomes Modified once
        /// DataCompletionStatus changes, so Insert is true. If a real LastUpdateDate is assigned
        /// and Reset called, the same change leaves Insert false.
        /// </summary>
        internal bool Insert
        {
            get
            {
                return Modified && LastUpdateDate == default(DateTime);
            }
        }

        /// <summary>
        /// The setter is internal, so code in this assembly can set or clear the flag directly, not
        /// only through Reset.
        /// </summary>
        internal bool Modified { get; set; }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Returns this, so Reset can be chained after setting properties to start from a clean
        /// flag.
        /// </summary>
        internal DataEntryVariableGroupStatus Reset()
        {
            Modified = false;
            return this;
        }
        #endregion

    }
}
