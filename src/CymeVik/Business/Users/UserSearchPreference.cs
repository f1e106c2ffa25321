/*
 * Holds one user's remembered search filter for a project, made of an optional variable group and
 * variable, an operator and a value, and tracks whether any of it has changed. Each setter assigns
 * the value and raises IsModified only when the new value differs, so writing back the current
 * value leaves the flag alone. Nothing here lowers the flag except the public IsModified setter.
 */
using System;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core;


namespace CymeVik.Business.Users {
    public class UserSearchPreference {
        private int _userId;
        private int _projectId;
        private int? _variableGroupId;
        private int? _variableId;
        private SearchFilterOperator _filterOperator;
        private bool _rememberVariableValue;
        private string _variableValue;

        public bool IsModified { get; set; }
		
        public UserSearchPreference(int userId, int projectId, int? variableGroupId, int? variableId, SearchFilterOperator filterOperator, String variableValue, bool rememberVariableValue) {
            _userId = userId;
            _projectId = projectId;
            _variableGroupId = variableGroupId;
            _variableId = variableId;
            _filterOperator = filterOperator;
            _rememberVariableValue = rememberVariableValue;
            _variableValue = variableValue;
            // A freshly built preference starts as modified even though no setter has run.
            IsModified = true;
        }

        public int UserId {
            get { return _userId; }
            set {
                if (_userId != value) {
                    IsModified = true;
                    _userId = value;
                }
            }
        }

        public int ProjectId {
            get { return _projectId; }
            set {
                if (_projectId != value) {
                    IsModified = true;
                    _projectId = value;
                }
            }
        }

        public int? VariableGroupId {
            get { return _variableGroupId; }
            set {
                // Nullable comparison: null to 5 counts as a change, null to null does not.
                if (_variableGroupId != value) {
                    IsModified = true;
                    _variableGroupId = value;
                }
            }
        }

        public int? VariableId {
            get { return _variableId; }
            set {
                if (_variableId != value) {
                    IsModified = true;
                    _variableId = value;
                }
            }
        }
                
        public SearchFilterOperator FilterOperator {
            get { return _filterOperator; }
            set {
                if (_filterOperator != value) {
                    IsModified = true;
                    _filterOperator = value;
                }
            }

        }

        public string VariableValue {
            get { return _variableValue; }
            set {
                // String != compares contents, not references, so assigning an equal string leaves
                // IsModified unchanged, while null to an empty string counts as a change.
                if (_variableValue != value) {
                    IsModified = true;
                    _variableValue = value;
                }
            }
        }
        
        public bool RememberVariableValue {
            get { return _rememberVariableValue; }
            set {
                if (_rememberVariableValue != value) {
                    IsModified = true;
                    _rememberVariableValue = value;
                }
            }
        }
    }
}
