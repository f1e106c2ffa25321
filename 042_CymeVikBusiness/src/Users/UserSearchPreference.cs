/*
 * Records one user's saved search setting for a project: an optional variable group and variable,
 * a filter operator, a value, and whether to remember that value. IsModified works as a dirty
 * flag. Construction sets it, and each property setter sets it again only when the new value
 * differs, so assigning the same value leaves it unchanged. Nothing in the class clears the flag;
 * only callers reset it, through its public setter.
 */
using System;
using CymeVik.Business.Subjects;

namespace CymeVik.Business.Users
{
    public class UserSearchPreference
    {
        /// <summary>
        /// A newly built preference is always dirty, even before any property is assigned.
        /// </summary>
        public UserSearchPreference(Int32 userId, Int32 projectId, Int32? variableGroupId, Int32? variableId, SearchFilterOperator filterOperator, String variableValue, Boolean rememberVariableValue)
        {
            _userId = userId;
            _projectId = projectId;
            _variableGroupId = variableGroupId;
            _variableId = variableId;
            _filterOperator = filterOperator;
            _rememberVariableValue = rememberVariableValue;
            _variableValue = variableValue;
            IsModified = true;
        }

        /// <summary>
        /// Only code outside this class clears the flag.
        /// </summary>
        public Boolean IsModified { get; set; }

        #region Private Variables
        private Int32 _userId;
        private Int32 _projectId;
        private Int32? _variableGroupId;
        private Int32? _variableId;
        private SearchFilterOperator _filterOperator;
        private Boolean _rememberVariableValue;
        private String _variableValue;
        #endregion

        #region Public Properties
        /// <summary>
        /// Every setter in this region follows the same check: the flag is set and the field
        /// written only when the value really differs.
        /// </summary>
        public Int32 UserId
        {
            get
            {
                return _userId;
            }
            set
            {
                if (_userId != value)
                {
                    IsModified = true;
                    _userId = value;
                }
            }
        }

        public Int32 ProjectId
        {
            get
            {
                return _projectId;
            }
            set
            {
                if (_projectId != value)
                {
                    IsModified = true;
                    _projectId = value;
                }
            }
        }

        /// <summary>
        /// Nullable comparison treats two nulls as equal, so setting null over null leaves
        /// IsModified untouched, while null versus 5 counts as a change.
        /// </summary>
        public Int32? VariableGroupId
        {
            get
            {
                return _variableGroupId;
            }
            set
            {
                if (_variableGroupId != value)
                {
                    IsModified = true;
                    _variableGroupId = value;
                }
            }
        }

        public Int32? VariableId
        {
            get
            {
                return _variableId;
            }
            set
            {
                if (_variableId != value)
                {
                    IsModified = true;
                    _variableId = value;
                }
            }
        }

        public SearchFilterOperator FilterOperator
        {
            get
            {
                return _filterOperator;
            }
            set
            {
                if (_filterOperator != value)
                {
                    IsModified = true;
                    _filterOperator = value;
                }
            }
        }

        /// <summary>
        /// Strings compare by content, so assigning an equal but distinct string does not mark the
        /// preference modified. No trimming or null normalization happens here.
        /// </summary>
        public String VariableValue
        {
            get
            {
                return _variableValue;
            }
            set
            {
                if (_variableValue != value)
                {
                    IsModified = true;
                    _variableValue = value;
                }
            }
        }

        public Boolean RememberVariableValue
        {
            get
            {
                return _rememberVariableValue;
            }
            set
            {
                if (_rememberVariableValue != value)
                {
                    IsModified = true;
                    _rememberVariableValue = value;
                }
            }
        }
        #endregion
    }
}
