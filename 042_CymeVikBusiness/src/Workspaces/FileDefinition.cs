using System;
using System.Data.SqlClient;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Assertions;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Extensions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Exceptions;
using CymeVik.Data;
using CymeVik.Data.Value;
using DataTable = System.Data.DataTable;


namespace CymeVik.Business.Workspaces
{
  /// <summary>
  /// Represents a file.  This class is mapped to the database.
  /// </summary>
  [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.FileDefinition")]
  public class FileDefinition : PersistenceBase, IWorkspaceCodedEntity
  {
    #region Constructors

    /// <summary>
    /// Runs once before any instance exists and writes this type's constant code into the shared
    /// metadata singleton's Code field, replacing the metadata built by the field initializer.
    /// </summary>
    static FileDefinition()
    {
      ClassMetadata.Instance.Code = EntityConstants.Code;
    }

    /// <summary>
    /// Chains to the parameterless constructor first, then writes the backing field directly, so
    /// setting the workspace here raises no property change notifications.
    /// </summary>
    public FileDefinition( Int32 workspaceId ) : this()
    {
      _workspaceId = workspaceId;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the file id.
    /// </summary>
    public Int32 EntityId => FileDefinitionId;

    /// <summary>
    /// Gets the file name.
    /// </summary>
    public String Name => FileDefinitionName;

    /// <summary>
    /// Gets the file code.
    /// It's used to allow to change the code.
    /// </summary>
    public String OriginalCode { get; private set; }

    /// <summary>
    /// Gets or sets the file's document.
    /// </summary>
    public BinaryDocumentInfo BinaryDocumentInfo
    {
      get
      {
        return _binaryDocumentInfo;
      }

      set
      {
        // When a document was already attached, the new one takes over its DocumentId so the
        // existing document row is kept rather than a second one being added.
        if ( _binaryDocumentInfo != null )
        {
          // Assumes value is not null; assigning null throws here when a document already exists,
          // and on the next line otherwise.
          value.DocumentId = _binaryDocumentInfo.DocumentId;
        }

        // The document is stamped with the current id; a later change of FileDefinitionId is
        // copied to it by OnFileDefinitionIdChanged.
        value.FileDefinitionId = FileDefinitionId;
        _binaryDocumentInfo = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this file has data.
    /// </summary>
    /// <value>
    ///   <c>true</c> if has data; otherwise, <c>false</c>.
    /// </value>
    public Boolean HasData { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Keeps the attached document's foreign key in step with this file, for example after the
    /// database assigns the identity value on insert.
    /// </summary>
    private void OnFileDefinitionIdChanged()
    {
      if ( BinaryDocumentInfo != null )
      {
        BinaryDocumentInfo.FileDefinitionId = FileDefinitionId;
      }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Records the code as loaded so a later rename can still be matched against the stored value.
    /// </summary>
    private void OnLoaded()
    {
      OriginalCode = Code;
    }

    /// <summary>
    /// After a reset the current code becomes the new baseline for later code changes.
    /// </summary>
    private void OnReset()
    {
      OriginalCode = Code;
    }

    #endregion

    #region Fields

    /// <summary>
    /// Properties metadata.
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
      /// <summary>
      /// The metadata arguments read as name, required flag, maximum length (null when not a
      /// string) and type; the lengths 80 and 500 match the varchar sizes of the columns.
      /// </summary>
      public PropertyMetadata FileDefinitionId = new PropertyMetadata( "FileDefinitionId", true, null, typeof( Int32 ) );
      public PropertyMetadata WorkspaceId = new PropertyMetadata( "WorkspaceId", true, null, typeof( Int32 ) );
      public PropertyMetadata Code = new PropertyMetadata( "Code", true, 80, typeof( String ) );
      public PropertyMetadata FileDefinitionName = new PropertyMetadata( "FileDefinitionName", true, 80, typeof( String ) );
      public PropertyMetadata Description = new PropertyMetadata( "Description", false, 500, typeof( String ) );
      public PropertyMetadata RowVersion = new PropertyMetadata( "RowVersion", true, null, typeof( Byte[] ) );

      private ClassMetadata()
      {
        // forbid externally calling the constructor
      }

      private static readonly ClassMetadata _instance = new ClassMetadata();
    }

    // Binary document info associated to the file.
    private BinaryDocumentInfo _binaryDocumentInfo;

    /// <summary>
    /// Cached class type.
    /// Used in GetEntityType()
    /// </summary>
    private static readonly Type _type = typeof( FileDefinition );

    #endregion

    #region Nested Types

    /// <summary>
    /// Columns backing fields.
    /// </summary>
    private int _fileDefinitionId;
    private int _workspaceId;
    private string _code;
    private string _fileDefinitionName;
    private string _description;

    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
    private System.Data.Linq.Binary _rowVersion;

    /// <summary>
    /// Retrieves one instance of ClassMetadata this child class.
    /// </summary>
    public ClassMetadata Metadata
    {
      get
      {
        return ClassMetadata.Instance;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns the entity type of the object only if it exists in the entity metamodel
    /// </summary>
    /// <returns></returns>
    public override Type GetEntityType()
    {
      return _type;
    }

    #region Properties

    /// <summary>
    /// Initializes a new instance of this child class.
    /// </summary>
    [DebuggerStepThrough]
    public FileDefinition()
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// A row that has never been saved has no timestamp yet, so a null row version means the next
    /// save is an insert.
    /// </summary>
    public Boolean IsInsert()
    {
      return _rowVersion == null;
    }

    /// <summary>
    /// Makes the entity be seen as new in regards 
    /// to the metadata DAL layer.
    /// </summary>
    public void MarkAsNew()
    {
      // Clearing the version makes IsInsert return true, so the next save inserts this entity as a
      // new row.
      _rowVersion = null;
    }

    public void Reset()
    {
      IsModified = false;
      OnReset();
    }

    /// <summary>
    /// Creates a shallow copy of this entity.
    /// </summary>
    public FileDefinition Clone()
    {
      // Shallow copy: the clone shares the same BinaryDocumentInfo instance and row version.
      FileDefinition clone = ( FileDefinition )MemberwiseClone();
      return clone;
    }
    #endregion

    #region Table Mapping Metadata

    /// <summary>This class represents the [dbo].[FileDefinition] table column FileDefinitionId.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="FileDefinitionId", Storage="_fileDefinitionId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
    public int FileDefinitionId
    {
      get
      {
        return this._fileDefinitionId;
      }
      set
      {
        if ((this._fileDefinitionId != value))
        {
          this.OnPropertyChanging("FileDefinitionId");
          this._fileDefinitionId = value;
          // The child key is updated before the change notification is raised, so listeners see
          // children that already carry the new id.
          this.UpdateChildrensPrimaryKey();
          this.OnPropertyChanged("FileDefinitionId");
          this.OnFileDefinitionIdChanged();
        }
      }
    }

    /// <summary>This class represents the [dbo].[FileDefinition] table column WorkspaceId.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="WorkspaceId", Storage="_workspaceId", DbType="int NOT NULL", CanBeNull=false)]
    public int WorkspaceId
    {
      get
      {
        return this._workspaceId;
      }
      set
      {
        if ((this._workspaceId != value))
        {
          this.OnPropertyChanging("WorkspaceId");
          this._workspaceId = value;
          this.OnPropertyChanged("WorkspaceId");
        }
      }
    }

    /// <summary>This class represents the [dbo].[FileDefinition] table column Code.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="Code", Storage="_code", DbType="varchar(80) NOT NULL", CanBeNull=false)]
    public string Code
    {
      get
      {
        return this._code;
      }
      set
      {
        // Whitespace is trimmed and an empty result becomes null, so "  " and "" both store null,
        // even though the column is NOT NULL.
        value = StringUtils.TrimAndNullOutEmptyString(value);
        if (((this._code != value)))
        {
          this.OnPropertyChanging("Code");
          this._code = value;
          this.OnPropertyChanged("Code");
        }
      }
    }

    /// <summary>This class represents the [dbo].[FileDefinition] table column FileDefinitionName.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="FileDefinitionName", Storage="_fileDefinitionName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
    public string FileDefinitionName
    {
      get
      {
        return this._fileDefinitionName;
      }
      set
      {
        value = StringUtils.TrimAndNullOutEmptyString(value);
        if (((this._fileDefinitionName != value)))
        {
          this.OnPropertyChanging("FileDefinitionName");
          this._fileDefinitionName = value;
          this.OnPropertyChanged("FileDefinitionName");
        }
      }
    }

    /// <summary>This class represents the [dbo].[FileDefinition] table column Description.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="Description", Storage="_description", DbType="varchar(500)")]
    public string Description
    {
      get
      {
        return this._description;
      }
      set
      {
        value = StringUtils.TrimAndNullOutEmptyString(value);
        if (((this._description != value)))
        {
          this.OnPropertyChanging("Description");
          this._description = value;
          this.OnPropertyChanged("Description");
        }
      }
    }

    #endregion

    #region Partial Methods

    private void UpdateChildrensPrimaryKey()
    {
    }

    #endregion
    #endregion
  }
}
