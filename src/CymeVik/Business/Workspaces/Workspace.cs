/*
 * Maps a workspace row of dbo.Workspace for LINQ to SQL, with each column read and written through
 * its Storage field. Every mapped setter raises the changing and changed notifications only when
 * the value actually differs, and the string setters normalise their input first. A new instance
 * gets a fresh GlobalId, the default row version, an id from EntityIdManager, and IsActive set to
 * true. IsInsert treats the entity as new until a real database timestamp replaces the default row
 * version.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Workspaces {
    [Table(Name = "dbo.Workspace")]
    public class Workspace : PersistenceBase, IDescriptiveEntity {
        /// <summary>
        /// Cached type object returned by GetEntityType.
        /// </summary>
        private static readonly Type _type = typeof(Workspace);
        private Guid _globalId = Guid.NewGuid();
        /// <summary>
        /// Starting from DefaultRowVersion is what makes IsInsert report true for a freshly
        /// constructed workspace.
        /// </summary>
        private Binary _rowVersion = DefaultRowVersion;
        private int _workspaceId;
        private string _workspaceName;
        private int _customerId;
        private bool _isActive;
        private bool _isPublic;
        private string _description;

        /// <summary>
        /// Chains to the parameterless constructor so OnCreated runs first. The customer id is then
        /// written straight to the field, without change notifications.
        /// </summary>
        public Workspace(int customerId) : this() {
            _customerId = customerId;
        }

        /// <summary>
        /// EntityId and Name expose WorkspaceId and WorkspaceName for IDescriptiveEntity.
        /// </summary>
        public int EntityId {
            get { return WorkspaceId; }
        }

        public string Name {
            get { return WorkspaceName; }
        }

        /// <summary>
        /// Has no Column attribute, so LINQ to SQL neither loads nor saves it.
        /// </summary>
        public int ProjectCount { get; set; }
        public ClassMetadata Metadata {
            get { return ClassMetadata.Instance; }
        }

        public override Type GetEntityType() {
            return _type;
        }

        [DebuggerStepThrough]
        public Workspace() {
            OnCreated();
        }

        /// <summary>
        /// A null row version, or one still equal to DefaultRowVersion, means no stored timestamp
        /// has been loaded yet, so the entity counts as an insert.
        /// </summary>
        public bool IsInsert() {
            return (_rowVersion == null) || (_rowVersion == DefaultRowVersion);
        }

        /// <summary>
        /// Writes the field directly, without notifications, so IsInsert reports true again.
        /// </summary>
        public void MarkAsNew() {
            _rowVersion = DefaultRowVersion;
        }

        /// <summary>
        /// Clears only IsModified; property values stay as they are.
        /// </summary>
        public void Reset() {
            IsModified = false;
        }

        /// <summary>
        /// MemberwiseClone is shallow. The clone keeps the same WorkspaceId and GlobalId and the
        /// same RowVersion Binary instance.
        /// </summary>
        public Workspace Clone() {
            return (Workspace) MemberwiseClone();
        }

        /// <summary>
        /// Identity column filled by the database; IsDbGenerated lets LINQ to SQL read the value
        /// back after an insert.
        /// </summary>
        [Column(Name="WorkspaceId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false, Storage="_workspaceId")]
        public int WorkspaceId {
            get {
                return _workspaceId;
            }
            set {
                // Skipping equal values keeps unchanged assignments from raising notifications or
                // marking the entity modified.
                if (_workspaceId != value) {
                    OnPropertyChanging("WorkspaceId");
                    _workspaceId = value;
                    OnPropertyChanged("WorkspaceId");
                }
            }
        }
        
        [Column(Name="CustomerId", DbType="int NOT NULL", CanBeNull=false, Storage="_customerId")]
        public int CustomerId {
            get {
                return _customerId;
            }
            set {
                if (_customerId != value) {
                    OnPropertyChanging("CustomerId");
                    _customerId = value;
                    OnPropertyChanged("CustomerId");
                }
            }
        }
        
        [Column(Name="IsActive", DbType="bit NOT NULL", CanBeNull=false, Storage="_isActive")]
        public bool IsActive {
            get {
                return _isActive;
            }
            set {
                if (_isActive != value) {
                    OnPropertyChanging("IsActive");
                    _isActive = value;
                    OnPropertyChanged("IsActive");
                }
            }
        }
        
        [Column(Name="IsPublic", DbType="bit NOT NULL", CanBeNull=false, Storage="_isPublic")]
        public bool IsPublic {
            get {
                return _isPublic;
            }
            set {
                if (_isPublic != value) {
                    OnPropertyChanging("IsPublic");
                    _isPublic = value;
                    OnPropertyChanged("IsPublic");
                }
            }
        }
        
        [Column(Name="WorkspaceName", DbType="varchar(250) NOT NULL", CanBeNull=false, Storage="_workspaceName")]
        public string WorkspaceName {
            get {
                return _workspaceName;
            }
            set {
                // The value is normalised through StringUtils.TrimAndNullOutEmptyString before the
                // comparison, so input that normalises to the stored value raises no change
                // events.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_workspaceName != value) {
                    OnPropertyChanging("WorkspaceName");
                    _workspaceName = value;
                    OnPropertyChanged("WorkspaceName");
                }
            }
        }

        [Column(Name="Description", DbType="varchar(500)", Storage="_description")]
        public string Description {
            get {
                return _description;
            }
            set {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_description != value) {
                    OnPropertyChanging("Description");
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }
        
        [Column(Name="GlobalId", DbType="uniqueidentifier NOT NULL", CanBeNull=false, Storage="_globalId")]
        public Guid GlobalId {
            get {
                return _globalId;
            }
            set {
                if (_globalId != value) {
                    OnPropertyChanging("GlobalId");
                    _globalId = value;
                    OnPropertyChanged("GlobalId");
                }
            }
        }
        
        /// <summary>
        /// IsVersion makes LINQ to SQL compare this timestamp on update for optimistic concurrency
        /// and read back the new value after saving.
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
        /// Holds one PropertyMetadata per mapped column, shared through the static Instance. The
        /// lengths 250 and 500 match the varchar columns. The second argument is false only for
        /// Description, the one column without CanBeNull=false.
        /// </summary>
        public class ClassMetadata {
            public static ClassMetadata Instance {
                get { return _instance; }
            }
            
            public PropertyMetadata WorkspaceId = new PropertyMetadata("WorkspaceId", true, null, typeof(int),false);
            public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int),false);
            public PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, null, typeof(bool),false);
            public PropertyMetadata IsPublic = new PropertyMetadata("IsPublic", true, null, typeof(bool),false);
            public PropertyMetadata WorkspaceName = new PropertyMetadata("WorkspaceName", true, 250, typeof(string),false);
            public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string),false);
            public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid),false);
            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary),false);
            
            private static readonly ClassMetadata _instance = new ClassMetadata();
            private ClassMetadata() { }
        }

        private void OnCreated() {
            // WorkspaceId is still 0 here; whatever EntityIdManager returns is written to the
            // field without change notifications.
            _workspaceId = EntityIdManager.GetNextIdIfNecessary(WorkspaceId);
            _isActive = true;
        }
    }
}
