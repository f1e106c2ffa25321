/*
 * Maps a row of dbo.FileDefinition for LINQ to SQL and exposes it as an IWorkspaceCodedEntity,
 * with EntityId and Name forwarding to FileDefinitionId and FileDefinitionName. Alongside the
 * mapped columns it holds an in-memory DataEntryDocument that is kept pointing at this definition.
 * The Document setter stamps the current FileDefinitionId on the document, and a change made
 * through the FileDefinitionId setter is pushed to the attached document. OriginalCode keeps the
 * Code value as of the last Reset or OnLoaded call, so it can be compared with the current Code.
 * RowVersion drives IsInsert and MarkAsNew, and the static constructor replaces the Code entry of
 * the shared ClassMetadata.
 */
namespace CymeVik.Business.Workspaces
{
    using System;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using CymeVik.Business.Core;
	using CymeVik.Business.Documents;
    using CymeVik.Common.Core.Entities;
    using CymeVik.Common.Core.Utils;


    [Table(Name = "dbo.FileDefinition")]
    public class FileDefinition : PersistenceBase, IWorkspaceCodedEntity
    {
        /// <summary>
        /// Not a mapped column: it is held only in memory, and Clone shares it by reference.
        /// </summary>
        private DataEntryDocument _document;

        #region Entity Properties
        public int EntityId
        {
            get
            {
                return FileDefinitionId;
            }
        }

        public string Name
        {
            get
            {
                return FileDefinitionName;
            }
        }

        /// <summary>
        /// Set only by OnLoaded and OnReset, each copying the current Code; stays null until one of
        /// them runs.
        /// </summary>
        public string OriginalCode { get; private set; }

        /// <summary>
        /// The setter writes to value, so value must not be null. When a document is already
        /// attached, the new one takes over its DocumentId, so replacing the document keeps the
        /// same id. The new document always gets this FileDefinitionId, which is 0 before the row
        /// is saved. No property notification is raised.
        /// </summary>
        public DataEntryDocument Document
        {
            get
            {
                return _document;
            }
            set
            {
	            if (_document != null)
	            {
					//Making sure we keep the documenId on replace
		            value.DocumentId = _document.DocumentId;
	            }
                value.FileDefinitionId = FileDefinitionId;
	            _document = value;
            }
        }

        /// <summary>
        /// Has no Column attribute, so it is neither loaded nor saved.
        /// </summary>
        public bool HasData { get; set; }
        #endregion Entity Properties

        #region Constructor
        /// <summary>
        /// Chains to the parameterless constructor, then writes WorkspaceId straight into its field
        /// without notification.
        /// </summary>
        public FileDefinition(int workspaceId) : this()
        {
            _workspaceId = workspaceId;
        }
        #endregion Constructor

        #region Public Properties
        public ClassMetadata Metadata
        {
            get
            {
                return ClassMetadata.Instance;
            }
        }
        #endregion Public Properties

        #region Public Methods
        public override Type GetEntityType()
        {
            return _type;
        }
     	#endregion Public Methods
        #region ORM-required methods
        public FileDefinition()
        {
        }
        #endregion ORM-required methods
        #region Public Methods
       public bool IsInsert()
        {
            return _rowVersion == null || _rowVersion == DefaultRowVersion;
        }


        /// <summary>
        /// Resets only the row version, so IsInsert returns true again. FileDefinitionId and
        /// GlobalId stay as they are, so a clone marked this way keeps the source's GlobalId unless
        /// it is reassigned.
        /// </summary>
        public void MarkAsNew()
        {
            _rowVersion = DefaultRowVersion;
        }

        /// <summary>
        /// Clears IsModified and then sets OriginalCode from the current Code, so afterwards the
        /// two match.
        /// </summary>
        public void Reset()
        {
        	IsModified = false;
            OnReset();
        }

        /// <summary>
        /// Shallow copy: the clone shares the source's DataEntryDocument instance and has the same
        /// GlobalId.
        /// </summary>
        public FileDefinition Clone()
        {
            return (FileDefinition)MemberwiseClone();
        }

        #endregion Public Methods

        #region Table Metadata
        /// <summary>
        /// Identity key assigned by the database. After the notifications, a real change also calls
        /// OnFileDefinitionIdChanged, which copies the new id onto any attached document. Because
        /// _fileDefinitionId is named as Storage, values that LINQ to SQL loads or generates go
        /// straight into the field and do not reach that propagation.
        /// </summary>
        [Column(Name = "FileDefinitionId", Storage = "_fileDefinitionId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int FileDefinitionId
        {
            get
            {
                return _fileDefinitionId;
            }
            set
            {
                if (_fileDefinitionId != value)
                {  
                    OnPropertyChanging("FileDefinitionId");
                    _fileDefinitionId = value;
 
                    OnPropertyChanged("FileDefinitionId");
                    OnFileDefinitionIdChanged();
                }
            }
        }

        [Column(Name = "WorkspaceId", Storage = "_workspaceId", DbType = "int NOT NULL", CanBeNull = false)]
        public int WorkspaceId
        {
            get
            {
                return _workspaceId;
            }
            set
            {
                if (_workspaceId != value)
                {  
                    OnPropertyChanging("WorkspaceId");
                    _workspaceId = value;
 
                    OnPropertyChanged("WorkspaceId");
                }
            }
        }

        /// <summary>
        /// Normalized by StringUtils.TrimAndNullOutEmptyString before the change test, so
        /// OriginalCode, which is copied from this property, holds the normalized form too.
        /// </summary>
        [Column(Name = "Code", Storage = "_code", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string Code
        {
            get
            {
                return _code;
            }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_code != value)
                {  
                    OnPropertyChanging("Code");
                    _code = value;
 
                    OnPropertyChanged("Code");
                }
            }
        }

        [Column(Name = "FileDefinitionName", Storage = "_fileDefinitionName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string FileDefinitionName
        {
            get
            {
                return _fileDefinitionName;
            }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_fileDefinitionName != value)
                {  
                    OnPropertyChanging("FileDefinitionName");
                    _fileDefinitionName = value;
 
                    OnPropertyChanged("FileDefinitionName");
                }
            }
        }

        /// <summary>
        /// The only column here that allows nulls; its metadata entry passes false where every
        /// other entry passes true, and 500 as the length.
        /// </summary>
        [Column(Name = "Description", Storage = "_description", DbType = "varchar(500)")]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_description != value)
                {  
                    OnPropertyChanging("Description");
                    _description = value;
 
                    OnPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// The field initializer gives each constructed object its own new Guid; a loaded row
        /// overwrites it with the stored value.
        /// </summary>
        [Column(Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false)]
        public System.Guid GlobalId
        {
            get
            {
                return _globalId;
            }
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

        /// <summary>
        /// Concurrency timestamp supplied by the database; IsInsert compares its field with
        /// DefaultRowVersion.
        /// </summary>
        [Column(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false)]
        public Binary RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                if (_rowVersion != value)
                {  
                    OnPropertyChanging("RowVersion");
                    _rowVersion = value;
 
                    OnPropertyChanged("RowVersion");
                }
            }
        }

        /// <summary>
        /// Copies Code into OriginalCode, the same as OnReset but without clearing IsModified.
        /// </summary>
        private void OnLoaded()
        {
            OriginalCode = this.Code;
        }

        /// <summary>
        /// Called only from the FileDefinitionId setter after a real change; does nothing when no
        /// document is attached.
        /// </summary>
        private void OnFileDefinitionIdChanged()
        {
            if (Document != null) //This will keep the 2 ids in sync
                Document.FileDefinitionId = FileDefinitionId;
        }

        private void OnReset()
        {
            OriginalCode = this.Code;
        }

        /// <summary>
        /// Replaces the Code entry of the shared ClassMetadata with EntityConstants.Code. This runs
        /// once, before the first FileDefinition is created or one of its static members is used.
        /// FileDefinition.ClassMetadata is a separate nested type, so reading
        /// ClassMetadata.Instance alone does not trigger this, and until then the locally built
        /// Code entry is seen.
        /// </summary>
        static FileDefinition()
        {
			ClassMetadata.Instance.Code = EntityConstants.Code;
        }

        private static readonly Type _type = typeof(FileDefinition);

        private int _fileDefinitionId;
        private int _workspaceId;
        private string _code;
        private string _fileDefinitionName;
        private string _description;
        /// <summary>
        /// Each new object gets its own Guid here, before any loaded value replaces it.
        /// </summary>
        private System.Guid _globalId = Guid.NewGuid();
        private System.Data.Linq.Binary _rowVersion = DefaultRowVersion;
        #endregion Table Metadata
        #region Standard Metadata
        /// <summary>
        /// Singleton column descriptions. The fields are not readonly, which lets the static
        /// constructor above swap the Code entry.
        /// </summary>
        public class ClassMetadata
        {
            public static ClassMetadata Instance
            {
                get
                {
                    return _instance;
                }
            }
            #region Properties and field metadata
            public CymeVik.Common.Core.Entities.PropertyMetadata FileDefinitionId = new CymeVik.Common.Core.Entities.PropertyMetadata("FileDefinitionId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata WorkspaceId = new CymeVik.Common.Core.Entities.PropertyMetadata("WorkspaceId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata Code = new CymeVik.Common.Core.Entities.PropertyMetadata("Code", true, 80, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata FileDefinitionName = new CymeVik.Common.Core.Entities.PropertyMetadata("FileDefinitionName", true, 80, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata Description = new CymeVik.Common.Core.Entities.PropertyMetadata("Description", false, 500, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata GlobalId = new CymeVik.Common.Core.Entities.PropertyMetadata("GlobalId", true, null, typeof(System.Guid), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata RowVersion = new CymeVik.Common.Core.Entities.PropertyMetadata("RowVersion", true, null, typeof(Binary), false);
            #endregion Properties and field metadata

            private ClassMetadata()
            {
            }

            private static readonly ClassMetadata _instance = new ClassMetadata();
        }
        #endregion Standard Metadata
    }
}
