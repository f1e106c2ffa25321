/*
 * Holds one user's saved search filter for a project: an optional variable group and variable, a
 * filter operator, a value, and whether that value should be remembered. It tracks unsaved changes
 * through IsModified. A newly constructed instance starts as modified. Each property setter raises
 * the flag only when the new value differs from the stored one. Nothing in this class clears the
 * flag, so callers must reset it themselves.
 */
using CymeVik.Business.Subjects;

namespace CymeVik.Business.User
{
    public class UserSearchPreference
    {
        private int _userId;
        private int _projectId;
        private int? _variableGroupId;
        private int? _variableId;
        private SearchFilterOperator _filterOperator;
        private bool _rememberVariableValue;
        private string _variableValue;

        /// <summary>
        /// This flag is set to true by the constructor and by any setter that changes a value; it
        /// is never set back to false here.
        /// </summary>
        public bool IsModified { get; set; }

        public UserSearchPreference(int userId, int projectId, int? variableGroupId, int? variableId, SearchFilterOperator filterOperator,
                                    string variableValue, bool rememberVariableValue)
        {
            _userId = userId;
            _projectId = projectId;
            _variableGroupId = variableGroupId;
            _variableId = variableId;
            _filterOperator = filterOperator;
            _rememberVariableValue = rememberVariableValue;
            _variableValue = variableValue;
            // A newly built preference counts as modified even though no setter has run.
            IsModified = true;
        }

        public int UserId
        {
            get { return _userId; }
            set
            {
                if (_userId != value)
                {
                    IsModified = true;
                    _userId = value;
                }
            }
        }

        public int ProjectId
        {
            get { return _projectId; }
            set
            {
                if (_projectId != value)
                {
                    IsModified = true;
                    _projectId = value;
                }
            }
        }

        public int? VariableGroupId
        {
            get { return _variableGroupId; }
            set
            {
                // The lifted != on int? treats null and 5 as different, and two nulls as equal.
                // Clearing an id that is already null therefore does not mark the preference as
                // modified.
                if (_variableGroupId != value)
                {
                    IsModified = true;
                    _variableGroupId = value;
                }
            }
        }

        public int? VariableId
        {
            get { return _variableId; }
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
            get { return _filterOperator; }
            set
            {
                if (_filterOperator != value)
                {
                    IsModified = true;
                    _filterOperator = value;
                }
            }
        }

        public string VariableValue
        {
            get { return _variableValue; }
            set
            {
                // String != compares text, not references. Assigning equal text does not mark a
                // change, but changing between null and an empty string does.
                if (_variableValue != value)
                {
                    IsModified = true;
                    _variableValue = value;
                }
            }
        }

        public bool RememberVariableValue
        {
            get { return _rememberVariableValue; }
            set
            {
                // Assigning the value the flag already has leaves IsModified untouched.
                if (_rememberVariableValue != value)
                {
                    IsModified = true;
                    _rememberVariableValue = value;
                }
            }
        }
    }
}
