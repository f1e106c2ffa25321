/*
 * Holds one user preference as a type, a subtype and a string value, and tracks whether it must be
 * inserted, updated or deleted. Setting Value trims it, stores null as an empty string, and marks
 * the object dirty only when the stored text changes. The Should* flags combine that dirty flag
 * with two tests: whether an id is set (int.MinValue means not stored) and whether the value is
 * empty. ResetPersistenceFlags clears the dirty flag, and SetStateToNew also drops the id.
 */
using System.Data.SqlTypes;

namespace CymeVik.Business.Users
{
    public sealed class UserPreferenceValue : IUserPreference
    {
        #region Fields

        private SqlInt32 _userId;
        private string _type;
        private string _subType;
        private string _value;

        private bool _isDirty;
        /// <summary>
        /// int.MinValue marks a preference that has no stored id; IsInDatabase tests only for this
        /// sentinel.
        /// </summary>
        private int _userPreferenceId = int.MinValue;

        #endregion //Fields

        #region Constructors

        public UserPreferenceValue()
        {
        }

        public UserPreferenceValue(int userPreferenceId)
        {
            _userPreferenceId = userPreferenceId;
        }

        #endregion //Constructors

        #region Interface

        public bool ShouldInsert
        {
            get
            {
                if (_isDirty && !IsInDatabase && !ValueIsNull) return true;
                return false;
            }
        }

        public bool ShouldDelete
        {
            get
            {
                // An emptied value on a stored preference means delete, not saving an empty
                // string. A dirty, empty value with no id matches none of the three flags.
                if (_isDirty && IsInDatabase && ValueIsNull) return true;
                return false;
            }
        }

        public bool ShouldUpdate
        {
            get
            {
                if (_isDirty && IsInDatabase && !ValueIsNull) return true;
                return false;
            }
        }

        public void ResetPersistenceFlags()
        {
            _isDirty = false;
        }

        public void SetStateToNew()
        {
            this.ResetPersistenceFlags();
            this.UserPreferenceId = int.MinValue;
        }
        #endregion //Interface

        #region Properties

        public int UserPreferenceId
        {
            get { return _userPreferenceId; }
            set { _userPreferenceId = value; }
        }
        
        public SqlInt32 UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }
        
        public string SubType
        {
            get { return _subType; }
            set { _subType = value; }
        }

        public string Value
        {
            get
            {
                // An empty value reads back as null. A value never set is also null, since the
                // field starts as null.
                if (_value == string.Empty)
                    return null;
                else
                    return _value;
            }
            set
            {
                // Example: "  on " and "on" both store "on", so setting one after the other leaves
                // the dirty flag unchanged. Null and "" likewise both store the empty string.
                string newUserValue = value == null ? string.Empty : value.Trim();
                if (_value == newUserValue)
                    return;

                _isDirty = true;
                _value = newUserValue;
            }
        }

        public bool BooleanValue
        {
            get 
            {
                if (Value == null)
                    return false;
                else
                    return bool.Parse(Value);
            }
            
            set
            {
                // False is stored as no value, so on a stored preference it turns into a delete.
                // True is stored as "True", which bool.Parse reads back; any other text set
                // through Value makes the getter throw FormatException.
                if (!value)
                    Value = null;
                else
                    Value = value.ToString();
            }
        }

        #endregion

        #region Private

        bool IsInDatabase
        {
            get
            {
                if (_userPreferenceId == int.MinValue) return false;
                return true;
            }
        }

        bool ValueIsNull
        {
            get
            {
                // Compares the raw field, so a never-set preference (field still null) is not
                // counted as empty, though it is not dirty either.
                if (_value == string.Empty) return true;
                return false;
            }
        }

        #endregion //Private
    }
}
