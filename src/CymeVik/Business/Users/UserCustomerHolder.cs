/*
 * Holds one user's login, licence and password-policy data for a customer as plain get/set
 * properties. It has no checks, no defaults beyond those of the field types, and no logic linking
 * one value to another.
 */
namespace CymeVik.Business.Users
{
    using CymeVik.Common.Core.Enums;
    using System.Data.SqlTypes;
    using System;

    public sealed class UserCustomerHolder
    {
        // private variables
        private int _customerId;
        private int _daysPasswordValid;
        /// <summary>
        /// Holds whatever string is assigned; nothing in this class hashes, checks or compares it.
        /// </summary>
        private string _hashedPassword;
        private int _failedLoginAttempts;
        /// <summary>
        /// The attempt count and its limit are only stored side by side; nothing here compares them
        /// or resets the count.
        /// </summary>
        private int _failedLoginAttemptsAllowed;
        private bool _hideInaccessibleUniversalVariables;
        /// <summary>
        /// SqlDateTime, unlike the DateTime field below, can hold SqlDateTime.Null, which is also
        /// its default. A user with no recorded login can therefore be represented, but reading
        /// Value while null throws SqlNullValueException, so check IsNull first.
        /// </summary>
        private SqlDateTime _lastLoginDate;
        /// <summary>
        /// A plain DateTime cannot be null; if never assigned it stays DateTime.MinValue.
        /// </summary>
        private DateTime _lastPasswordChangeDate;
        private string _licenseKey;
        private string _loginName;
        /// <summary>
        /// The policy numbers are stored with no range check, so zero or negative values pass
        /// through unchanged.
        /// </summary>
        private int _minPasswordLength;
        private int _passwordNonRepeatCount;
        private int _userId;
        private string _userEmail;
        /// <summary>
        /// SqlInt32 lets the subject id be absent: an unassigned field is SqlInt32.Null, and its
        /// Value throws until an int is set.
        /// </summary>
        private SqlInt32 _usersSubjectId;
        /// <summary>
        /// If never set, this holds the enum's zero value.
        /// </summary>
        private UserType _userType;

        #region Properties

        public int CustomerId
        {
            get { return _customerId; }
            set { _customerId = value; }
        }

        public int DaysPasswordValid
        {
            get { return _daysPasswordValid; }
            set { _daysPasswordValid = value; }
        }

        public int FailedLoginAttempts
        {
            get { return _failedLoginAttempts; }
            set { _failedLoginAttempts = value; }
        }

        public int FailedLoginAttemptsAllowed
        {
            get { return _failedLoginAttemptsAllowed; }
            set { _failedLoginAttemptsAllowed = value; }
        }

        public string HashedPassword
        {
            get { return _hashedPassword; }
            set { _hashedPassword = value; }
        }

        public bool HideInaccessibleUniversalVariables
        {
            get { return _hideInaccessibleUniversalVariables; }
            set { _hideInaccessibleUniversalVariables = value; }
        }

        public SqlDateTime LastLoginDate
        {
            get { return _lastLoginDate; }
            set { _lastLoginDate = value; }
        }

        public DateTime LastPasswordChangeDate
        {
            get { return _lastPasswordChangeDate; }
            set { _lastPasswordChangeDate = value; }
        }

        public string LicenseKey
        {
            get { return _licenseKey; }
            set { _licenseKey = value; }
        }

        public string LoginName
        {
            get { return _loginName; }
            set { _loginName = value; }
        }

        public int MinPasswordLength
        {
            get { return _minPasswordLength; }
            set { _minPasswordLength = value; }
        }

        public int PasswordNonRepeatCount
        {
            get { return _passwordNonRepeatCount; }
            set { _passwordNonRepeatCount = value; }
        }

        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        public string UserEmail
        {
            get { return _userEmail; }
            set { _userEmail = value; }
        }

        public SqlInt32 UsersSubjectId
        {
            get { return _usersSubjectId; }
            set { _usersSubjectId = value; }
        }

        public UserType UserType
        {
            get { return _userType; }
            set { _userType = value; }
        }
        #endregion
    }
}
