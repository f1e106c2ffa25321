/*
 * Represents one row of dbo.Users as a LINQ to SQL entity built on PersistenceBase. Each mapped
 * property's setter normalizes string input, skips unchanged values, and raises change
 * notifications around the field write. Passwords are set through SetAndHashPassword, which keeps
 * the raw text in PasswordRaw, hashes it and stamps LastPasswordChangeDate, while ExpirePassword
 * and the nullable date wrapper use SqlDateTime.MinValue to mark an expired password.
 * CreateFromXmlNode builds an unsaved user with role assignments from an XML element, and changes
 * to PrimaryCustomerId are pushed onto every role assignment.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Xml;
using CymeVik.Business.Core;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Security
{
    /// <summary>
    /// LINQ to SQL maps this class to dbo.Users; each Column attribute below names its backing
    /// field through Storage.
    /// </summary>
    [Table(Name = "dbo.Users")]
    public class User : PersistenceBase, IUser
    {
        /// <summary>
        /// Set once in the static constructor so GetEntityType returns the same Type object without
        /// calling typeof on each call.
        /// </summary>
        private static readonly Type _type;

        /// <summary>
        /// These fields are the Storage targets of the Column attributes, so LINQ to SQL writes
        /// them directly when loading a row; on load the property setters do not run, strings are
        /// not normalized and no change events fire.
        /// </summary>
        private int _userId;
        private int? _primaryCustomerId;
        private string _username;
        private int _userTypeId;
        private int? _subjectId;
        private string _title;
        private string _firstName;
        private string _middleInitial;
        private string _lastName;
        private string _password;
        private string _emailAddress;
        private string _ipInclusionFilter;
        private string _ipExclusionFilter;
        private bool _receiveEmailNotifications;
        private bool _isActive;
        private bool _isDeleted;
        private bool _isServiceAccount;
        private bool _isInternal;
        private bool _isVerified;
        private bool _multiFactorAuthentication;
        private DateTime _lastPasswordChangeDate;
        private DateTime? _lastLoginDate;
        private int _failedLoginAttempts;
        private int? _sessionTimeoutMinutes;
        private DateTime _creationDate;
        private string _abVersion;
        private int? _selectedCustomerId;
        private DateTime _lastUpdateDate;

        #region ClassMetadata
        /// <summary>
        /// Holds one PropertyMetadata per mapped column. The second constructor argument is true
        /// for exactly the columns declared NOT NULL below, and the third equals the char or
        /// varchar length where one exists.
        /// </summary>
        public class ClassMetadata
        {
            /// <summary>
            /// A private constructor means Instance is the only ClassMetadata object.
            /// </summary>
            private ClassMetadata()
            {
            }

            static readonly ClassMetadata _instance = new ClassMetadata();
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            /// <summary>
            /// These fields are public and not readonly, which lets the static User constructor
            /// replace entries on the shared instance.
            /// </summary>
            public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(Int32), false);
            public PropertyMetadata PrimaryCustomerId = new PropertyMetadata("PrimaryCustomerId", false, null, typeof(Int32), false);
            public PropertyMetadata Username = new PropertyMetadata("Username", true, 105, typeof(String), false);
            public PropertyMetadata UserTypeId = new PropertyMetadata("UserTypeId", true, null, typeof(Int32), false);
            public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", false, null, typeof(Int32), false);
            public PropertyMetadata Title = new PropertyMetadata("Title", false, 20, typeof(String), false);
            public PropertyMetadata FirstName = new PropertyMetadata("FirstName", false, 80, typeof(String), false);
            public PropertyMetadata MiddleInitial = new PropertyMetadata("MiddleInitial", false, 1, typeof(String), false);
            public PropertyMetadata LastName = new PropertyMetadata("LastName", false, 80, typeof(String), false);
            public PropertyMetadata Password = new PropertyMetadata("Password", true, 80, typeof(String), false);
            public PropertyMetadata EmailAddress = new PropertyMetadata("EmailAddress", false, 255, typeof(String), false);
            public PropertyMetadata IpInclusionFilter = new PropertyMetadata("IpInclusionFilter", false, 255, typeof(String), false);
            public PropertyMetadata IpExclusionFilter = new PropertyMetadata("IpExclusionFilter", false, 255, typeof(String), false);
            public PropertyMetadata ReceiveEmailNotifications = new PropertyMetadata("ReceiveEmailNotifications", true, null, typeof(Boolean), false);
            public PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, null, typeof(Boolean), false);
            public PropertyMetadata IsDeleted = new PropertyMetadata("IsDeleted", true, null, typeof(Boolean), false);
            public PropertyMetadata IsServiceAccount = new PropertyMetadata("IsServiceAccount", true, null, typeof(Boolean), false);
            public PropertyMetadata IsInternal = new PropertyMetadata("IsInternal", true, null, typeof(Boolean), false);
            public PropertyMetadata IsVerified = new PropertyMetadata("IsVerified", true, null, typeof(Boolean), false);
            public PropertyMetadata MultiFactorAuthentication = new PropertyMetadata("MultiFactorAuthentication", true, null, typeof(Boolean), false);
            public PropertyMetadata LastPasswordChangeDate = new PropertyMetadata("LastPasswordChangeDate", true, null, typeof(DateTime), false);
            public PropertyMetadata LastLoginDate = new PropertyMetadata("LastLoginDate", false, null, typeof(DateTime), false);
            public PropertyMetadata FailedLoginAttempts = new PropertyMetadata("FailedLoginAttempts", true, null, typeof(Int32), false);
            public PropertyMetadata SessionTimeoutMinutes = new PropertyMetadata("SessionTimeoutMinutes", false, null, typeof(Int32), false);
            public PropertyMetadata CreationDate = new PropertyMetadata("CreationDate", true, null, typeof(DateTime), false);
            public PropertyMetadata AbVersion = new PropertyMetadata("AbVersion", false, 80, typeof(String), false);
            public PropertyMetadata SelectedCustomerId = new PropertyMetadata("SelectedCustomerId", false, null, typeof(Int32), false);
            public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid), false);
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
        }
        #endregion

        /// <summary>
        /// Runs once, before the first User instance is created or a User static member is used.
        /// </summary>
        static User()
        {
            _type = typeof(User);

            // Replaces the Password and Username entries with shared definitions from
            // EntityConstants. ClassMetadata is its own type, so reading ClassMetadata.Instance
            // without first touching User does not run this constructor, and the original entries
            // are visible until User has been initialized.
            ClassMetadata.Instance.Password = EntityConstants.Password;
            ClassMetadata.Instance.Username = EntityConstants.Username;
        }

        [DebuggerStepThrough]
        public User()
        {
        }

        /// <summary>
        /// Gives instance-level access to the shared singleton; every User returns the same object.
        /// </summary>
        public ClassMetadata Metadata => ClassMetadata.Instance;

        public override Type GetEntityType() => _type;

        /// <summary>
        /// IsModified is cleared first, then OnReset drops PasswordRaw, so after a reset the entity
        /// reports no changes and holds no raw password.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
            OnReset();
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy without raising change events: the clone shares the
        /// same RoleAssignments list object and keeps the same GlobalId and UserId.
        /// </summary>
        public User Clone() => (User)MemberwiseClone();

        /// <summary>
        /// The identity column is generated by the database, so UserId has no real value until the
        /// row is inserted; IsInsert relies on this.
        /// </summary>
        [Column(Name = "UserId", Storage = "_userId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int UserId
        {
            get { return _userId; }
            set
            {
                // Each setter in this class follows this pattern: when the new value equals the
                // current one, no field write and no change notification occur.
                if (_userId != value)
                {
                    OnPropertyChanging("UserId");
                    _userId = value;
                    OnPropertyChanged("UserId");
                }
            }
        }

        [Column(Name = "PrimaryCustomerId", Storage = "_primaryCustomerId", DbType = "int")]
        public int? PrimaryCustomerId
        {
            get { return _primaryCustomerId; }
            set
            {
                if (_primaryCustomerId != value)
                {
                    OnPropertyChanging("PrimaryCustomerId");
                    _primaryCustomerId = value;
                    OnPropertyChanged("PrimaryCustomerId");
                    // Runs after the new value is stored and announced, so role assignments see
                    // the updated PrimaryCustomerId.
                    OnPrimaryCustomerIdChanged();
                }
            }
        }

        [Column(Name = "Username", Storage = "_username", DbType = "varchar(105) NOT NULL", CanBeNull = false)]
        public string Username
        {
            get { return _username; }
            set
            {
                // The value is normalized before the comparison, so an input that normalizes to
                // the current value raises no events. Every string setter below does the same.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_username != value)
                {
                    OnPropertyChanging("Username");
                    _username = value;
                    OnPropertyChanged("Username");
                }
            }
        }

        /// <summary>
        /// UserType below reads and writes this column through a cast.
        /// </summary>
        [Column(Name = "UserTypeId", Storage = "_userTypeId", DbType = "int NOT NULL", CanBeNull = false)]
        public int UserTypeId
        {
            get { return _userTypeId; }
            set
            {
                if (_userTypeId != value)
                {
                    OnPropertyChanging("UserTypeId");
                    _userTypeId = value;
                    OnPropertyChanged("UserTypeId");
                }
            }
        }

        [Column(Name = "SubjectId", Storage = "_subjectId", DbType = "int")]
        public int? SubjectId
        {
            get { return _subjectId; }
            set
            {
                if (_subjectId != value)
                {
                    OnPropertyChanging("SubjectId");
                    _subjectId = value;
                    OnPropertyChanged("SubjectId");
                }
            }
        }

        [Column(Name = "Title", Storage = "_title", DbType = "varchar(20)")]
        public string Title
        {
            get { return _title; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_title != value)
                {
                    OnPropertyChanging("Title");
                    _title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        [Column(Name = "FirstName", Storage = "_firstName", DbType = "varchar(80)")]
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_firstName != value)
                {
                    OnPropertyChanging("FirstName");
                    _firstName = value;
                    OnPropertyChanged("FirstName");
                }
            }
        }

        [Column(Name = "MiddleInitial", Storage = "_middleInitial", DbType = "char(1)")]
        public string MiddleInitial
        {
            get { return _middleInitial; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_middleInitial != value)
                {
                    OnPropertyChanging("MiddleInitial");
                    _middleInitial = value;
                    OnPropertyChanged("MiddleInitial");
                }
            }
        }

        [Column(Name = "LastName", Storage = "_lastName", DbType = "varchar(80)")]
        public string LastName
        {
            get { return _lastName; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_lastName != value)
                {
                    OnPropertyChanging("LastName");
                    _lastName = value;
                    OnPropertyChanged("LastName");
                }
            }
        }

        /// <summary>
        /// SetAndHashPassword writes the output of PasswordHash.CreatePassword here. Assigning this
        /// property directly skips hashing and leaves LastPasswordChangeDate unchanged.
        /// </summary>
        [Column(Name = "Password", Storage = "_password", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string Password
        {
            get { return _password; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_password != value)
                {
                    OnPropertyChanging("Password");
                    _password = value;
                    OnPropertyChanged("Password");
                }
            }
        }

        [Column(Name = "EmailAddress", Storage = "_emailAddress", DbType = "varchar(255)")]
        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_emailAddress != value)
                {
                    OnPropertyChanging("EmailAddress");
                    _emailAddress = value;
                    OnPropertyChanged("EmailAddress");
                }
            }
        }

        [Column(Name = "IpInclusionFilter", Storage = "_ipInclusionFilter", DbType = "varchar(255)")]
        public string IpInclusionFilter
        {
            get { return _ipInclusionFilter; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_ipInclusionFilter != value)
                {
                    OnPropertyChanging("IpInclusionFilter");
                    _ipInclusionFilter = value;
                    OnPropertyChanged("IpInclusionFilter");
                }
            }
        }

        [Column(Name = "IpExclusionFilter", Storage = "_ipExclusionFilter", DbType = "varchar(255)")]
        public string IpExclusionFilter
        {
            get { return _ipExclusionFilter; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_ipExclusionFilter != value)
                {
                    OnPropertyChanging("IpExclusionFilter");
                    _ipExclusionFilter = value;
                    OnPropertyChanged("IpExclusionFilter");
                }
            }
        }

        [Column(Name = "ReceiveEmailNotifications", Storage = "_receiveEmailNotifications", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool ReceiveEmailNotifications
        {
            get { return _receiveEmailNotifications; }
            set
            {
                if (_receiveEmailNotifications != value)
                {
                    OnPropertyChanging("ReceiveEmailNotifications");
                    _receiveEmailNotifications = value;
                    OnPropertyChanged("ReceiveEmailNotifications");
                }
            }
        }

        [Column(Name = "IsActive", Storage = "_isActive", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool IsActive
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

        [Column(Name = "IsDeleted", Storage = "_isDeleted", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool IsDeleted
        {
            get { return _isDeleted; }
            set
            {
                if (_isDeleted != value)
                {
                    OnPropertyChanging("IsDeleted");
                    _isDeleted = value;
                    OnPropertyChanged("IsDeleted");
                }
            }
        }

        [Column(Name = "IsServiceAccount", Storage = "_isServiceAccount", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool IsServiceAccount
        {
            get { return _isServiceAccount; }
            set
            {
                if (_isServiceAccount != value)
                {
                    OnPropertyChanging("IsServiceAccount");
                    _isServiceAccount = value;
                    OnPropertyChanged("IsServiceAccount");
                }
            }
        }

        [Column(Name = "IsInternal", Storage = "_isInternal", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool IsInternal
        {
            get { return _isInternal; }
            set
            {
                if (_isInternal != value)
                {
                    OnPropertyChanging("IsInternal");
                    _isInternal = value;
                    OnPropertyChanged("IsInternal");
                }
            }
        }

        [Column(Name = "IsVerified", Storage = "_isVerified", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool IsVerified
        {
            get { return _isVerified; }
            set
            {
                if (_isVerified != value)
                {
                    OnPropertyChanging("IsVerified");
                    _isVerified = value;
                    OnPropertyChanged("IsVerified");
                }
            }
        }

        [Column(Name = "MultiFactorAuthentication", Storage = "_multiFactorAuthentication", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool MultiFactorAuthentication
        {
            get { return _multiFactorAuthentication; }
            set
            {
                if (_multiFactorAuthentication != value)
                {
                    OnPropertyChanging("MultiFactorAuthentication");
                    _multiFactorAuthentication = value;
                    OnPropertyChanged("MultiFactorAuthentication");
                }
            }
        }

        /// <summary>
        /// Declared NOT NULL, so an expired or unknown change date is stored as
        /// SqlDateTime.MinValue, the smallest value a SQL datetime column accepts, and not as null.
        /// </summary>
        [Column(Name = "LastPasswordChangeDate", Storage = "_lastPasswordChangeDate", DbType = "datetime NOT NULL", CanBeNull = false)]
        public DateTime LastPasswordChangeDate
        {
            get { return _lastPasswordChangeDate; }
            set
            {
                if (_lastPasswordChangeDate != value)
                {
                    OnPropertyChanging("LastPasswordChangeDate");
                    _lastPasswordChangeDate = value;
                    OnPropertyChanged("LastPasswordChangeDate");
                }
            }
        }

        [Column(Name = "LastLoginDate", Storage = "_lastLoginDate", DbType = "datetime")]
        public DateTime? LastLoginDate
        {
            get { return _lastLoginDate; }
            set
            {
                if (_lastLoginDate != value)
                {
                    OnPropertyChanging("LastLoginDate");
                    _lastLoginDate = value;
                    OnPropertyChanged("LastLoginDate");
                }
            }
        }

        /// <summary>
        /// Locked is derived from this count; a value of 5 or more reports the user as locked.
        /// </summary>
        [Column(Name = "FailedLoginAttempts", Storage = "_failedLoginAttempts", DbType = "int NOT NULL", CanBeNull = false)]
        public int FailedLoginAttempts
        {
            get { return _failedLoginAttempts; }
            set
            {
                if (_failedLoginAttempts != value)
                {
                    OnPropertyChanging("FailedLoginAttempts");
                    _failedLoginAttempts = value;
                    OnPropertyChanged("FailedLoginAttempts");
                }
            }
        }

        [Column(Name = "SessionTimeoutMinutes", Storage = "_sessionTimeoutMinutes", DbType = "int")]
        public int? SessionTimeoutMinutes
        {
            get { return _sessionTimeoutMinutes; }
            set
            {
                if (_sessionTimeoutMinutes != value)
                {
                    OnPropertyChanging("SessionTimeoutMinutes");
                    _sessionTimeoutMinutes = value;
                    OnPropertyChanged("SessionTimeoutMinutes");
                }
            }
        }

        [Column(Name = "CreationDate", Storage = "_creationDate", DbType = "datetime NOT NULL", CanBeNull = false)]
        public DateTime CreationDate
        {
            get { return _creationDate; }
            set
            {
                if (_creationDate != value)
                {
                    OnPropertyChanging("CreationDate");
                    _creationDate = value;
                    OnPropertyChanged("CreationDate");
                }
            }
        }

        [Column(Name = "AbVersion", Storage = "_abVersion", DbType = "varchar(80)")]
        public string AbVersion
        {
            get { return _abVersion; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_abVersion != value)
                {
                    OnPropertyChanging("AbVersion");
                    _abVersion = value;
                    OnPropertyChanged("AbVersion");
                }
            }
        }

        [Column(Name = "SelectedCustomerId", Storage = "_selectedCustomerId", DbType = "int")]
        public int? SelectedCustomerId
        {
            get { return _selectedCustomerId; }
            set
            {
                if (_selectedCustomerId != value)
                {
                    OnPropertyChanging("SelectedCustomerId");
                    _selectedCustomerId = value;
                    OnPropertyChanged("SelectedCustomerId");
                }
            }
        }

        /// <summary>
        /// The backing field is declared further down with an initializer, so every new User gets a
        /// fresh Guid; loading from the database overwrites it through Storage.
        /// </summary>
        [Column(Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false)]
        public Guid GlobalId
        {
            get { return _globalId; }
            set
            {
                if (_globalId != value)
                {
                    OnPropertyChanging("GlobalId");
                    _globalId = value;
                    OnPropertyChanged("GlobalId");
                }
            }
        }

        [Column(Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false)]
        public DateTime LastUpdateDate
        {
            get { return _lastUpdateDate; }
            set
            {
                if (_lastUpdateDate != value)
                {
                    OnPropertyChanging("LastUpdateDate");
                    _lastUpdateDate = value;
                    OnPropertyChanged("LastUpdateDate");
                }
            }
        }

        /// <summary>
        /// Returns true when EntityIdManager.IsIdForPersistedEntity does not accept the current
        /// UserId as belonging to a stored row.
        /// </summary>
        public bool IsInsert() => !EntityIdManager.IsIdForPersistedEntity(UserId);

        /// <summary>
        /// PasswordRaw is recorded before any check, so it holds the given text even when the hash
        /// stays the same. The method returns early when the input already equals the stored value
        /// or matches the stored hash. For example, if Password holds a hash of "abc", calling with
        /// "abc" leaves Password and LastPasswordChangeDate untouched, while calling with "xyz"
        /// stores a new hash and sets the date to local DateTime.Now. If both the input and the
        /// stored value are null, the first equality check succeeds and nothing changes.
        /// </summary>
        public void SetAndHashPassword(string password)
        {
            PasswordRaw = password;
            var hash = Password;
            if (password == hash || PasswordHash.DoesPasswordMatch(password, hash))
            {
                return;
            }
            Password = PasswordHash.CreatePassword(password);
            LastPasswordChangeDate = DateTime.Now;
        }

        /// <summary>
        /// The order matters: SetAndHashPassword stamps the change date with DateTime.Now, and
        /// ExpirePassword then overwrites it with the minimum value. Reversing the calls would
        /// leave a freshly dated password. The random Guid text is left in PasswordRaw.
        /// </summary>
        public void SetPasswordForNewUser()
        {
            SetAndHashPassword(Guid.NewGuid().ToString());
            ExpirePassword();
        }

        /// <summary>
        /// Returns the same instance so callers can chain this call after construction or loading.
        /// </summary>
        internal User SetHasPhoto(bool hasPhoto)
        {
            HasPhoto = hasPhoto;
            return this;
        }

        /// <summary>
        /// Builds an unsaved User from an element's attributes. An absent isActive or
        /// receiveEmailNotifications attribute defaults to true, and an absent isVerified or
        /// multiFactorAuthentication attribute defaults to false. All string attributes go through
        /// the normalizing setters.
        /// </summary>
        public static User CreateFromXmlNode(XmlNode userNode)
        {
            var user = new User();
            user.AbVersion = XmlUtils.GetAttribute(userNode, "abVersion");
            user.IsActive = XmlUtils.GetAttr(userNode, "isActive", true);
            user.ReceiveEmailNotifications = XmlUtils.GetAttr(userNode, "receiveEmailNotifications", true);
            user.EmailAddress = XmlUtils.GetAttribute(userNode, "emailAddress");
            user.IpInclusionFilter = XmlUtils.GetAttribute(userNode, "ipInclusionFilter");
            user.IpExclusionFilter = XmlUtils.GetAttribute(userNode, "ipExclusionFilter");
            user.FirstName = XmlUtils.GetAttribute(userNode, "firstName");
            user.IsVerified = XmlUtils.GetAttr(userNode, "isVerified", false);
            user.MultiFactorAuthentication = XmlUtils.GetAttr(userNode, "multiFactorAuthentication", false);
            user.LastName = XmlUtils.GetAttribute(userNode, "lastName");
            user.MiddleInitial = XmlUtils.GetAttribute(userNode, "middleInitial");
            // IsVerified is read above this point because it decides the branch below. A non-empty
            // password attribute is hashed. A missing or empty one gives an unverified user a
            // random expired password. A verified user with no password attribute keeps Password
            // null.
            var password = XmlUtils.GetAttribute(userNode, "password");
            if (!string.IsNullOrEmpty(password))
            {
                user.SetAndHashPassword(password);
            }
            else if (!user.IsVerified)
            {
                user.SetPasswordForNewUser();
            }
            // UserType is always Normal here, whatever the XML contains.
            user.Username = XmlUtils.GetAttribute(userNode, "username");
            user.UserType = UserType.Normal;

            // The XPath is relative to userNode, so only role elements under this user's own roles
            // child are read.
            var roleNodes = userNode.SelectNodes("roles/role");
            if (roleNodes != null)
            {
                foreach (XmlNode roleNode in roleNodes)
                {
                    // The code attribute is parsed as a UserPermission, and its integer value
                    // selects the system role through UserRole.GetSystemRole.
                    var role = Common.Core.Enums.UserRole.GetSystemRole((int)XmlUtils.GetAttr<UserPermission>(roleNode, "code"));
                    // PrimaryCustomerId is not set in this method, so OnPrimaryCustomerIdChanged
                    // does not run here; if a caller sets it later, these assignments receive that
                    // customer id.
                    user.RoleAssignments.Add(new UserRoleAssignment(role, -1, null, null, null, null, null, null, null, null, null));
                }
            }

            return user;
        }

        /// <summary>
        /// Marks the password as expired by moving its change date to the SQL minimum.
        /// LastPasswordChangeDateNullable then reports this as null.
        /// </summary>
        internal void ExpirePassword()
        {
            LastPasswordChangeDate = SqlDateTime.MinValue.Value;
        }

        /// <summary>
        /// Any date with a year below 2000 reads as null. This covers the SqlDateTime.MinValue
        /// written by ExpirePassword and by this setter, so setting null and reading back gives
        /// null. A real date in 1999 would also read back as null.
        /// </summary>
        public DateTime? LastPasswordChangeDateNullable
        {
            get
            {
                if (LastPasswordChangeDate.Year < 2000)
                {
                    return null;
                }
                return LastPasswordChangeDate;
            }
            set
            {
                // The column cannot hold null, so null is stored as the SQL minimum, which the
                // getter turns back into null.
                if (!value.HasValue)
                {
                    LastPasswordChangeDate = SqlDateTime.MinValue.Value;
                    return;
                }
                LastPasswordChangeDate = value.Value;
            }
        }

        /// <summary>
        /// Initialized per instance, so two Users created separately never share a GlobalId, but a
        /// Clone does.
        /// </summary>
        private Guid _globalId = Guid.NewGuid();

        /// <summary>
        /// Copies the current Password value into OriginalPassword; nothing else in this class
        /// writes OriginalPassword.
        /// </summary>
        private void OnLoaded()
        {
            OriginalPassword = Password;
        }

        /// <summary>
        /// Overwrites CustomerId on every current assignment, including with null when
        /// PrimaryCustomerId is cleared. Assignments added later are not updated until
        /// PrimaryCustomerId changes again.
        /// </summary>
        private void OnPrimaryCustomerIdChanged()
        {
            foreach (var roleAssignment in RoleAssignments)
            {
                roleAssignment.CustomerId = PrimaryCustomerId;
            }
        }

        /// <summary>
        /// Clears the raw password kept by SetAndHashPassword, so it does not outlive a Reset.
        /// </summary>
        private void OnReset()
        {
            PasswordRaw = null;
        }

        /// <summary>
        /// Concatenates without a separator, and null parts become empty. For example, FirstName
        /// "First", LastName "Last" and Username "user1" give "FirstLast(user1)".
        /// </summary>
        public string DisplayName => FirstName + LastName + "(" + Username + ")";

        /// <summary>
        /// Only set through SetHasPhoto; it is not a mapped column.
        /// </summary>
        public bool HasPhoto { get; private set; }

        /// <summary>
        /// The threshold is inclusive: 4 failed attempts gives false and 5 gives true. This value
        /// is computed on each read, not stored.
        /// </summary>
        public bool Locked => FailedLoginAttempts >= 5;

        /// <summary>
        /// Set only by OnLoaded; not mapped to a column.
        /// </summary>
        public string OriginalPassword { get; private set; }

        /// <summary>
        /// Holds the last text passed to SetAndHashPassword, including the random Guid from
        /// SetPasswordForNewUser, until Reset clears it.
        /// </summary>
        public string PasswordRaw { get; private set; }

        /// <summary>
        /// Starts as an empty list, so CreateFromXmlNode and OnPrimaryCustomerIdChanged can use it
        /// on a new User without a null check.
        /// </summary>
        private List<UserRoleAssignment> _roleAssignments = new List<UserRoleAssignment>();

        public List<UserRoleAssignment> RoleAssignments
        {
            get { return _roleAssignments; }
            // Change events fire only when a different list object is assigned; adding to or
            // removing from the existing list raises nothing.
            set
            {
                if (_roleAssignments != value)
                {
                    OnPropertyChanging("RoleAssignments");
                    _roleAssignments = value;
                    OnPropertyChanged("RoleAssignments");
                }
            }
        }

        /// <summary>
        /// A plain cast in both directions, so any integer stored in UserTypeId converts to
        /// UserType even when it names no enum member.
        /// </summary>
        public UserType UserType
        {
            get { return (UserType)UserTypeId; }
            set { UserTypeId = (int)value; }
        }
    }
}
