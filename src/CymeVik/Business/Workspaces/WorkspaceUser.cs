/*
 * Maps the dbo.WorkspaceUser link row for LINQ to SQL, keyed by WorkspaceId and UserId together.
 * Name, description and contact properties all read through User, which is not mapped and must be
 * assigned before they are used. The mapped setters, IsInsert, MarkAsNew and Clone follow the same
 * pattern as other entities built on PersistenceBase. Unlike Workspace, construction sets nothing
 * beyond the default row version.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Workspaces
{
    [Table(Name = "dbo.WorkspaceUser")]
    public class WorkspaceUser : PersistenceBase, IDescriptiveEntity {
        private static readonly Type _type = typeof(WorkspaceUser);

        /// <summary>
        /// Gets the <see cref="DisplayUser"/> object for this workspace user.
        /// </summary>
        public WorkspaceDisplayUser User { get; set; }

        private Binary _rowVersion = DefaultRowVersion;
        private int _workspaceId;
        private int _userId;
        private string _whereUsed;

        /// <summary>
        /// Gets the workspace user's ID.
        /// </summary>
        public int EntityId {
            // The user id alone identifies this entry for IDescriptiveEntity; the workspace id is
            // not part of it.
            get { return UserId; }
        }

        /// <summary>
        /// Gets the workspace user's name.
        /// </summary>
        public string Description {
            // This and the other name and contact getters dereference User and throw
            // NullReferenceException while it is unset.
            get { return User.FullName; }
        }

        /// <summary>
        /// Gets the workspace user's email address.
        /// </summary>
        public string EmailAddress {
            get { return User.EmailAddress; }
        }

        /// <summary>
        /// Gets the workspace user's first name.
        /// </summary>
        public string FirstName {
            get { return User.FirstName; }
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        public string Name {
            get { return User.DisplayName; }
        }

        /// <summary>
        /// Gets the workspace user's last name.
        /// </summary>
        public string LastName {
            get { return User.LastName; }
        }

        /// <summary>
        /// Gets the workspace user's username.
        /// </summary>
        public string Username {
            get { return User.Username; }
        }

        public ClassMetadata Metadata {
            get { return ClassMetadata.Instance; }
        }

        public override Type GetEntityType() {
            return _type;
        }

        [DebuggerStepThrough]
        public WorkspaceUser() {}

        /// <summary>
        /// True until a database timestamp replaces the default row version.
        /// </summary>
        public bool IsInsert() {
            return (_rowVersion == null) || (_rowVersion == DefaultRowVersion);
        }

        /// <summary>
        /// Writes the field directly, so no change notifications are raised.
        /// </summary>
        public void MarkAsNew() {
            _rowVersion = DefaultRowVersion;
        }

        public void Reset() {
            IsModified = false;
        }

        /// <summary>
        /// A shallow copy that shares the same WorkspaceDisplayUser instance and RowVersion Binary.
        /// </summary>
        public WorkspaceUser Clone() {
            return (WorkspaceUser) MemberwiseClone();
        }

        /// <summary>
        /// One half of the composite key; a row is identified by this and UserId together.
        /// </summary>
        [Column(Name="WorkspaceId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false, Storage="_workspaceId")]
        public int WorkspaceId {
            get {
                return _workspaceId;
            }
            set {
                if (_workspaceId != value) {
                    OnPropertyChanging("WorkspaceId");
                    _workspaceId = value;
                    OnPropertyChanged("WorkspaceId");
                }
            }
        }
        
        /// <summary>
        /// Other half of the composite key.
        /// </summary>
        [Column(Name="UserId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false, Storage="_userId")]
        public int UserId {
            get {
                return _userId;
            }
            set {
                if (_userId != value) {
                    OnPropertyChanging("UserId");
                    _userId = value;
                    OnPropertyChanged("UserId");
                }
            }
        }
        
        /// <summary>
        /// Where the assignment comes from; the database fills it (system default assignments start
        /// with "S000"), so it is read back and never written.
        /// </summary>
        [Column(Name="WhereUsed", DbType="varchar(80)", IsDbGenerated=true, Storage="_whereUsed")]
        public string WhereUsed {
            // There is no setter; LINQ to SQL fills the field through its Storage name.
            get {
                return _whereUsed;
            }
        }

        /// <summary>
        /// Used by LINQ to SQL as the optimistic-concurrency timestamp and read back after each
        /// save.
        /// </summary>
        [Column(Name="RowVersion", DbType="timestamp NOT NULL", CanBeNull=false, IsDbGenerated = true, IsVersion=true, Storage="_rowVersion")]
        public Binary RowVersion {
            get {
                return _rowVersion;
            }
            set {
                if (_rowVersion != value) {
                    OnPropertyChanging("RowVersion");
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }
        

        /// <summary>
        /// Lists only the key and version columns; WhereUsed has no entry.
        /// </summary>
        public class ClassMetadata {
            public static ClassMetadata Instance {
                get { return _instance; }
            }
            
            public PropertyMetadata WorkspaceId = new PropertyMetadata("WorkspaceId", true, null, typeof(int),false);
            public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int),false);
            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary),false);
            
            private static readonly ClassMetadata _instance = new ClassMetadata();
            private ClassMetadata() { }
        }
    }
}
