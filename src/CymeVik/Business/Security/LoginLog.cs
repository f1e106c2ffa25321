/*
 * Maps one row of dbo.LoginLog for LINQ to SQL: a record of a login attempt with its time, the
 * username given, an optional user id and subject id, a success flag, a reason id, a reference id
 * and an IP address. Each mapped property stores into the private field named by its Column
 * attribute. Each setter calls the PersistenceBase change hooks only when the new value differs
 * from the stored one. The nested ClassMetadata singleton describes the same columns a second time
 * as PropertyMetadata objects, so a column change has to be made in both places by hand.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Security
{
    [Table(Name = "dbo.LoginLog")]
    public class LoginLog : PersistenceBase
    {
        #region Internal Fields

        /// <summary>
        /// Held once for the class; GetEntityType returns this same Type object for every instance.
        /// </summary>
        private static readonly Type _type = typeof(LoginLog);

        #endregion Internal Fields

        #region Public Properties

        /// <summary>
        /// Every instance returns the same ClassMetadata object, so a change made to one of its
        /// public fields is seen through all LoginLog instances.
        /// </summary>
        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }

        public override Type GetEntityType()
        {
            return _type;
        }

        #endregion Public Properties

        /// <summary>
        /// Backing fields. The Column attributes name these through Storage, so LINQ to SQL reads
        /// and writes them directly when it loads rows. That bypasses the property setters, their
        /// helper calls and their notifications.
        /// </summary>
        private DateTime _actionDate;
        private int _actionIndex;
        private int? _userId;
        private string _username;
        private bool _successful;
        private int _reasonId;
        private int? _subjectId;
        private string _referenceId;
        private string _ipAddress;

        [DebuggerStepThrough]
        public LoginLog() { }

        /// <summary>
        /// Clears only the IsModified flag. Field values stay as they are, so this accepts the
        /// current values rather than undoing edits.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }

        /// <summary>
        /// Shallow copy through MemberwiseClone. Every field, including the key pair ActionDate and
        /// ActionIndex, is copied as-is, and the strings are shared references.
        /// </summary>
        public LoginLog Clone()
        {
            return (LoginLog)MemberwiseClone();
        }

        /// <summary>
        /// ActionDate and ActionIndex together form the primary key, so two attempts with the same
        /// datetime are told apart only by ActionIndex.
        /// </summary>
        [Column(Name = "ActionDate", Storage = "_actionDate", DbType = "datetime NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public DateTime ActionDate
        {
            get
            {
                return _actionDate;
            }

            set
            {
                // Equal values return early, so assigning the current value raises no change
                // calls.
                if (_actionDate != value)
                {
                    OnPropertyChanging("ActionDate");
                    _actionDate = value;
                    OnPropertyChanged("ActionDate");
                }
            }
        }

        /// <summary>
        /// IsDbGenerated means the database assigns this value on insert, so a value set here
        /// before saving is not the one that ends up stored. The setter still raises notifications
        /// for such an assignment.
        /// </summary>
        [Column(Name = "ActionIndex", Storage = "_actionIndex", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int ActionIndex
        {
            get
            {
                return _actionIndex;
            }

            set
            {
                if (_actionIndex != value)
                {
                    OnPropertyChanging("ActionIndex");
                    _actionIndex = value;
                    OnPropertyChanged("ActionIndex");
                }
            }
        }

        [Column(Name = "UserId", Storage = "_userId", DbType = "int")]
        public int? UserId
        {
            get
            {
                return _userId;
            }

            set
            {
                // This is a lifted comparison on int?. Null to null counts as equal and raises
                // nothing, while null to 5, or 5 to null, counts as a change.
                if (_userId != value)
                {
                    OnPropertyChanging("UserId");
                    _userId = value;
                    OnPropertyChanged("UserId");
                }
            }
        }

        [Column(Name = "Username", Storage = "_username", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string Username
        {
            get
            {
                return _username;
            }

            set
            {
                // The parameter is replaced by the helper's result first, so the comparison and
                // the stored field both use that result, not the raw argument. An argument that
                // the helper maps to the current field value raises no notifications.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_username != value)
                {
                    OnPropertyChanging("Username");
                    _username = value;
                    OnPropertyChanged("Username");
                }
            }
        }

        [Column(Name = "Successful", Storage = "_successful", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool Successful
        {
            get
            {
                return _successful;
            }

            set
            {
                if (_successful != value)
                {
                    OnPropertyChanging("Successful");
                    _successful = value;
                    OnPropertyChanged("Successful");
                }
            }
        }

        [Column(Name = "ReasonId", Storage = "_reasonId", DbType = "int NOT NULL", CanBeNull = false)]
        public int ReasonId
        {
            get
            {
                return _reasonId;
            }

            set
            {
                if (_reasonId != value)
                {
                    OnPropertyChanging("ReasonId");
                    _reasonId = value;
                    OnPropertyChanged("ReasonId");
                }
            }
        }

        [Column(Name = "SubjectId", Storage = "_subjectId", DbType = "int")]
        public int? SubjectId
        {
            get
            {
                return _subjectId;
            }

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

        [Column(Name = "ReferenceId", Storage = "_referenceId", DbType = "varchar(80)")]
        public string ReferenceId
        {
            get
            {
                return _referenceId;
            }

            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_referenceId != value)
                {
                    OnPropertyChanging("ReferenceId");
                    _referenceId = value;
                    OnPropertyChanged("ReferenceId");
                }
            }
        }

        [Column(Name = "IpAddress", Storage = "_ipAddress", DbType = "varchar(45)")]
        public string IpAddress
        {
            get
            {
                return _ipAddress;
            }

            set
            {
                // The varchar(45) limit appears in the column and in the metadata length 45.
                // Nothing in this setter checks the length.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_ipAddress != value)
                {
                    OnPropertyChanging("IpAddress");
                    _ipAddress = value;
                    OnPropertyChanged("IpAddress");
                }
            }
        }

        /// <summary>
        /// Has no Column attribute, so it is not part of the table mapping, and setting it raises
        /// no change notifications. Its value lives only on the object, and Clone copies it.
        /// </summary>
        public bool LoginFailed { get; set; }

        /// <summary>
        /// Single description of the mapped columns. The private constructor and static readonly
        /// _instance mean only one object exists, reached through Instance.
        /// </summary>
        public class ClassMetadata
        {
            #region Public Properties

            public static ClassMetadata Instance
            {
                get
                {
                    return _instance;
                }
            }

            #endregion Public Properties

            #region Public Fields

            /// <summary>
            /// Arguments line up with the Column attributes above. The second is true exactly for
            /// the NOT NULL columns, and the third is the varchar length, or null for non-string
            /// columns. For example, UserId gives false/null for a nullable int, and IpAddress
            /// gives false/45 for varchar(45).
            /// </summary>
            public PropertyMetadata ActionDate = new PropertyMetadata("ActionDate", true, null, typeof(DateTime), false);
            public PropertyMetadata ActionIndex = new PropertyMetadata("ActionIndex", true, null, typeof(Int32), false);
            public PropertyMetadata UserId = new PropertyMetadata("UserId", false, null, typeof(Int32), false);
            public PropertyMetadata Username = new PropertyMetadata("Username", true, 80, typeof(String), false);
            public PropertyMetadata Successful = new PropertyMetadata("Successful", true, null, typeof(Boolean), false);
            public PropertyMetadata ReasonId = new PropertyMetadata("ReasonId", true, null, typeof(Int32), false);
            public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", false, null, typeof(Int32), false);
            public PropertyMetadata ReferenceId = new PropertyMetadata("ReferenceId", false, 80, typeof(String), false);
            public PropertyMetadata IpAddress = new PropertyMetadata("IpAddress", false, 45, typeof(String), false);

            #endregion Public Fields

            #region Private Constructors

            private ClassMetadata() { }

            #endregion Private Constructors

            #region Private Fields

            /// <summary>
            /// Created when ClassMetadata is first used. The fields are public and not readonly, so
            /// callers can still change them on this shared object.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();

            #endregion Private Fields
        }
    }
}
