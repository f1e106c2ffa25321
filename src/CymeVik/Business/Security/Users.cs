/*
 * Maps one row of dbo.Users to a LINQ to SQL entity derived from PersistenceBase. Every property
 * setter follows one pattern: string values are first normalized by
 * StringUtils.TrimAndNullOutEmptyString, the result is compared with the stored field, and only on
 * a difference are OnPropertyChanging, the assignment and OnPropertyChanged run, in that order.
 * The nested ClassMetadata singleton holds a PropertyMetadata for each mapped column, and its
 * required flags and lengths match the Column DbType declarations. Extra members add a display
 * string, a shallow Clone, an IsModified reset and a fixed IsInsert answer.
 */
using System.Data.Linq.Mapping;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using System.Diagnostics;
using System;
using System.Data.Linq;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Core;
// User Name Space Imports 
#region UserNameSpaceImports
#endregion 

namespace CymeVik.Business.Security
{
    /// <summary>
    /// The Table name and each Column's Name and DbType must match the database schema. A renamed
    /// column or a changed size needs the matching edit in the ClassMetadata entry as well.
    /// </summary>
    [Table(Name= "dbo.Users")]
    public class Users : PersistenceBase
    {
        

        #region Primitive Properties

         /// <summary>
         /// Each Column attribute names its backing field in Storage, so LINQ to SQL reads and
         /// writes these fields directly when loading rows and does not go through the setters or
         /// their notifications.
         /// </summary>
         private int _userId;

         /// <summary>
         /// IsDbGenerated means the database assigns this key on insert, so code normally leaves it
         /// unset for a new row.
         /// </summary>
         [Column(Name= "UserId", Storage = "_userId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
         public int UserId
         {
             get { return _userId; }
             set
             {
                // Setting the same value again returns early and raises no change events. Changing
                // events fire before the field changes and changed events fire after it, which is
                // the order a change tracker expects.
                if (_userId != value)
                {
                    OnPropertyChanging("UserId");
                    this._userId = value;
                    UpdateChildrensPrimaryKey();
                    OnPropertyChanged("UserId");
                }
             }
         }


         private int _customerId;

         [Column(Name= "CustomerId", Storage = "_customerId", DbType = "int NOT NULL", CanBeNull = false)]
         public int CustomerId
         {
             get { return _customerId; }
             set
             {
                if (_customerId != value)
                {
                    OnPropertyChanging("CustomerId");
                    this._customerId = value;
                    OnPropertyChanged("CustomerId");
                }
             }
         }


         private string _loginName;

         [Column(Name= "LoginName", Storage = "_loginName", DbType = "varchar(55) NOT NULL", CanBeNull = false)]
         public string LoginName
         {
             get { return _loginName; }
             set
             {
                // Normalization happens before the comparison, so the change check and both
                // notifications see the normalized value and not the raw input. Two inputs that
                // normalize alike do not count as a change.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_loginName != value)
                {
                    OnPropertyChanging("LoginName");
                    this._loginName = value;
                    OnPropertyChanged("LoginName");
                }
             }
         }


         private int _userTypeId;

         [Column(Name= "UserTypeId", Storage = "_userTypeId", DbType = "int NOT NULL", CanBeNull = false)]
         public int UserTypeId
         {
             get { return _userTypeId; }
             set
             {
                if (_userTypeId != value)
                {
                    OnPropertyChanging("UserTypeId");
                    this._userTypeId = value;
                    OnPropertyChanged("UserTypeId");
                }
             }
         }


         private int? _subjectId;

         [Column(Name= "SubjectId", Storage = "_subjectId", DbType = "int", CanBeNull = true)]
         public int? SubjectId
         {
             get { return _subjectId; }
             set
             {
                if (_subjectId != value)
                {
                    OnPropertyChanging("SubjectId");
                    this._subjectId = value;
                    OnPropertyChanged("SubjectId");
                }
             }
         }


         private string _title;

         [Column(Name= "Title", Storage = "_title", DbType = "varchar(20)", CanBeNull = true)]
         public string Title
         {
             get { return _title; }
             set
             {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_title != value)
                {
                    OnPropertyChanging("Title");
                    this._title = value;
                    OnPropertyChanged("Title");
                }
             }
         }


         private string _firstName;

         [Column(Name= "FirstName", Storage = "_firstName", DbType = "varchar(80)", CanBeNull = true)]
         public string FirstName
         {
             get { return _firstName; }
             set
             {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_firstName != value)
                {
                    OnPropertyChanging("FirstName");
                    this._firstName = value;
                    OnPropertyChanged("FirstName");
                }
             }
         }


         private string _middleInitial;

         /// <summary>
         /// The char(1) column matches the length 1 in ClassMetadata, so only a single character
         /// fits.
         /// </summary>
         [Column(Name= "MiddleInitial", Storage = "_middleInitial", DbType = "char(1)", CanBeNull = true)]
         public string MiddleInitial
         {
             get { return _middleInitial; }
             set
             {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_middleInitial != value)
                {
                    OnPropertyChanging("MiddleInitial");
                    this._middleInitial = value;
                    OnPropertyChanged("MiddleInitial");
                }
             }
         }


         private string _lastName;

         [Column(Name= "LastName", Storage = "_lastName", DbType = "varchar(80)", CanBeNull = true)]
         public string LastName
         {
             get { return _lastName; }
             set
             {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_lastName != value)
                {
                    OnPropertyChanging("LastName");
                    this._lastName = value;
                    OnPropertyChanged("LastName");
                }
             }
         }


         private string _password;

         /// <summary>
         /// Goes through the same string normalization as the other text columns. The value is
         /// stored as given after that, and this class applies no other transformation to it.
         /// </summary>
         [Column(Name= "Password", Storage = "_password", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
         public string Password
         {
             get { return _password; }
             set
             {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_password != value)
                {
                    OnPropertyChanging("Password");
                    this._password = value;
                    OnPropertyChanged("Password");
                }
             }
         }


         private string _email;

         [Column(Name= "Email", Storage = "_email", DbType = "varchar(255)", CanBeNull = true)]
         public string Email
         {
             get { return _email; }
             set
             {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_email != value)
                {
                    OnPropertyChanging("Email");
                    this._email = value;
                    OnPropertyChanged("Email");
                }
             }
         }


         private bool _isActive;

         /// <summary>
         /// The column is a tinyint in the database but is exposed as bool, and IsDeleted below
         /// uses the same mapping.
         /// </summary>
         [Column(Name= "IsActive", Storage = "_isActive", DbType = "tinyint NOT NULL", CanBeNull = false)]
         public bool IsActive
         {
             get { return _isActive; }
             set
             {
                if (_isActive != value)
                {
                    OnPropertyChanging("IsActive");
                    this._isActive = value;
                    OnPropertyChanged("IsActive");
                }
             }
         }


         private bool _isDeleted;

         [Column(Name= "IsDeleted", Storage = "_isDeleted", DbType = "tinyint NOT NULL", CanBeNull = false)]
         public bool IsDeleted
         {
             get { return _isDeleted; }
             set
             {
                if (_isDeleted != value)
                {
                    OnPropertyChanging("IsDeleted");
                    this._isDeleted = value;
                    OnPropertyChanged("IsDeleted");
                }
             }
         }


         /// <summary>
         /// A non-nullable DateTime paired with a NOT NULL column. Compare LastLoginDate, where
         /// DateTime? matches a column that allows null.
         /// </summary>
         private DateTime _lastPasswordChangeDate;

         [Column(Name= "LastPasswordChangeDate", Storage = "_lastPasswordChangeDate", DbType = "datetime NOT NULL", CanBeNull = false)]
         public DateTime LastPasswordChangeDate
         {
             get { return _lastPasswordChangeDate; }
             set
             {
                if (_lastPasswordChangeDate != value)
                {
                    OnPropertyChanging("LastPasswordChangeDate");
                    this._lastPasswordChangeDate = value;
                    OnPropertyChanged("LastPasswordChangeDate");
                }
             }
         }


         private DateTime? _lastLoginDate;

         [Column(Name= "LastLoginDate", Storage = "_lastLoginDate", DbType = "datetime", CanBeNull = true)]
         public DateTime? LastLoginDate
         {
             get { return _lastLoginDate; }
             set
             {
                if (_lastLoginDate != value)
                {
                    OnPropertyChanging("LastLoginDate");
                    this._lastLoginDate = value;
                    OnPropertyChanged("LastLoginDate");
                }
             }
         }


         private int _failedLoginAttempts;

         [Column(Name= "FailedLoginAttempts", Storage = "_failedLoginAttempts", DbType = "int NOT NULL", CanBeNull = false)]
         public int FailedLoginAttempts
         {
             get { return _failedLoginAttempts; }
             set
             {
                if (_failedLoginAttempts != value)
                {
                    OnPropertyChanging("FailedLoginAttempts");
                    this._failedLoginAttempts = value;
                    OnPropertyChanged("FailedLoginAttempts");
                }
             }
         }


         private DateTime _creationDate;

         [Column(Name= "CreationDate", Storage = "_creationDate", DbType = "datetime NOT NULL", CanBeNull = false)]
         public DateTime CreationDate
         {
             get { return _creationDate; }
             set
             {
                if (_creationDate != value)
                {
                    OnPropertyChanging("CreationDate");
                    this._creationDate = value;
                    OnPropertyChanged("CreationDate");
                }
             }
         }


         private int _lastUpdateUserId;

         [Column(Name= "LastUpdateUserId", Storage = "_lastUpdateUserId", DbType = "int NOT NULL", CanBeNull = false)]
         public int LastUpdateUserId
         {
             get { return _lastUpdateUserId; }
             set
             {
                if (_lastUpdateUserId != value)
                {
                    OnPropertyChanging("LastUpdateUserId");
                    this._lastUpdateUserId = value;
                    OnPropertyChanged("LastUpdateUserId");
                }
             }
         }


         private DateTime _lastUpdateDate;

         [Column(Name= "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false)]
         public DateTime LastUpdateDate
         {
             get { return _lastUpdateDate; }
             set
             {
                if (_lastUpdateDate != value)
                {
                    OnPropertyChanging("LastUpdateDate");
                    this._lastUpdateDate = value;
                    OnPropertyChanged("LastUpdateDate");
                }
             }
         }


        #endregion

        #region ClassMetadata
        /// <summary>
        /// Describes each column once for the whole application. The private constructor leaves
        /// Instance as the only way to get it, so every Users object shares these same
        /// PropertyMetadata objects.
        /// </summary>
        public class ClassMetadata
        {
            private ClassMetadata()
            {
            }

            private static readonly ClassMetadata _instance = new ClassMetadata();
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            /// <summary>
            /// The arguments are the property name, a flag that is true exactly where the column is
            /// NOT NULL, a maximum length that is given only for string columns (for example 55 for
            /// varchar(55)) and null otherwise, and the CLR type.
            /// </summary>
            public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int));
            public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int));
            public PropertyMetadata LoginName = new PropertyMetadata("LoginName", true, 55, typeof(string));
            public PropertyMetadata UserTypeId = new PropertyMetadata("UserTypeId", true, null, typeof(int));
            /// <summary>
            /// Registered as int with the flag false, which matches the nullable int? property and
            /// its nullable column.
            /// </summary>
            public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", false, null, typeof(int));
            public PropertyMetadata Title = new PropertyMetadata("Title", false, 20, typeof(string));
            public PropertyMetadata FirstName = new PropertyMetadata("FirstName", false, 80, typeof(string));
            public PropertyMetadata MiddleInitial = new PropertyMetadata("MiddleInitial", false, 1, typeof(string));
            public PropertyMetadata LastName = new PropertyMetadata("LastName", false, 80, typeof(string));
            public PropertyMetadata Password = new PropertyMetadata("Password", true, 80, typeof(string));
            public PropertyMetadata Email = new PropertyMetadata("Email", false, 255, typeof(string));
            public PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, null, typeof(bool));
            public PropertyMetadata IsDeleted = new PropertyMetadata("IsDeleted", true, null, typeof(bool));
            public PropertyMetadata LastPasswordChangeDate = new PropertyMetadata("LastPasswordChangeDate", true, null, typeof(DateTime));
            /// <summary>
            /// Registered as DateTime rather than DateTime?, and the false flag marks it as
            /// optional.
            /// </summary>
            public PropertyMetadata LastLoginDate = new PropertyMetadata("LastLoginDate", false, null, typeof(DateTime));
            public PropertyMetadata FailedLoginAttempts = new PropertyMetadata("FailedLoginAttempts", true, null, typeof(int));
            public PropertyMetadata CreationDate = new PropertyMetadata("CreationDate", true, null, typeof(DateTime));
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));
        }
        #endregion

        /// <summary>
        /// An instance accessor for the shared singleton, so callers can reach column metadata
        /// through any Users object.
        /// </summary>
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }

        /// <summary>
        /// typeof(Users) is cached in a static field, so every GetEntityType call returns the same
        /// Type object.
        /// </summary>
        private static readonly Type _type = typeof(Users);
		public override Type GetEntityType()
		{
			return _type;
		}

        /// <summary>
        /// DebuggerStepThrough makes the debugger step over this empty constructor.
        /// </summary>
        [DebuggerStepThrough]
        public Users() {
		}

        /// <summary>
        /// Clears only the IsModified flag and leaves every property value unchanged.
        /// </summary>
        public void Reset() {
            this.IsModified = false;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy. The value-type fields and string references are
        /// copied, but any reference-type state inherited from PersistenceBase is shared between
        /// the copy and the original.
        /// </summary>
        public Users Clone()
        {
            Users clone = (Users)this.MemberwiseClone();
            return clone;
        }

        // UpdateChildrensPrimaryKey - BEGIN
        private void UpdateChildrensPrimaryKey()
        {
        }
        // UpdateChildrensPrimaryKey - END

        // AdditionalMembers - BEGIN
        #region AdditionalMembers

        public string DisplayName
        {
            // The parts are joined with no separator, and in C# a null string concatenates as
            // empty. For example, FirstName "First", LastName "Last" and LoginName "login" give
            // "FirstLast(login)", and a null FirstName gives "Last(login)".
            get { return FirstName + LastName + "(" + LoginName + ")"; }
        }

        /// <summary>
        /// Returns false for every instance, whatever its state or key.
        /// </summary>
        public bool IsInsert()
        {
            return false;
        }
        #endregion
        // AdditionalMembers - END

    }
}
