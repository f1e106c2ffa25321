using System;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Data;

namespace CymeVik.Business.VariableGroups
{
  /// <summary>
  /// Link table mapping variables to projects; the primary key is the pair ProjectId and
  /// VariableId, so each pair appears at most once.
  /// </summary>
  [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SubjectVariableInProject")]
  public class SubjectVariableInProject : PersistenceBase
  {
    #region Properties Metadata Class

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
      /// ProjectId and VariableId are both key columns, so changing either one on a loaded entity
      /// changes which row it refers to.
      /// </summary>
      public PropertyMetadata ProjectId = new PropertyMetadata( "ProjectId", true, null, typeof( Int32 ) );
      public PropertyMetadata VariableId = new PropertyMetadata( "VariableId", true, null, typeof( Int32 ) );
      /// <summary>
      /// The last-update user and date are required columns with no default set here, so the caller
      /// must fill them before saving.
      /// </summary>
      public PropertyMetadata LastUpdateUserId = new PropertyMetadata( "LastUpdateUserId", true, null, typeof( Int32 ) );
      public PropertyMetadata LastUpdateDate = new PropertyMetadata( "LastUpdateDate", true, null, typeof( DateTime ) );

      private ClassMetadata()
      {
        // forbid externally calling the constructor
      }

      private static readonly ClassMetadata _instance = new ClassMetadata();
    }

    /// <summary>
    /// Cached class type.
    /// Used in GetEntityType()
    /// </summary>
    private static readonly Type _type = typeof( SubjectVariableInProject );
    #endregion

    /// <summary>
    /// Columns backing fields.
    /// </summary>
    private int _projectId;
    private int _variableId;
    private int _lastUpdateUserId;
    private System.DateTime _lastUpdateDate;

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
    public SubjectVariableInProject()
    {
    }

    #endregion

    #region Methods

    public void Reset()
    {
      IsModified = false;
    }

    /// <summary>
    /// Creates a shallow copy of this entity.
    /// </summary>
    public SubjectVariableInProject Clone()
    {
      // Shallow copy: both key fields are copied, so the clone refers to the same row.
      SubjectVariableInProject clone = ( SubjectVariableInProject )MemberwiseClone();
      return clone;
    }
    #endregion

    #region Table Mapping Metadata

    /// <summary>This class represents the [dbo].[SubjectVariableInProject] table column ProjectId.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="ProjectId", Storage="_projectId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
    public int ProjectId
    {
      get
      {
        return this._projectId;
      }
      set
      {
        if ((this._projectId != value))
        {
          this.OnPropertyChanging("ProjectId");
          this._projectId = value;
          this.OnPropertyChanged("ProjectId");
        }
      }
    }

    /// <summary>This class represents the [dbo].[SubjectVariableInProject] table column VariableId.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="VariableId", Storage="_variableId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
    public int VariableId
    {
      get
      {
        return this._variableId;
      }
      set
      {
        if ((this._variableId != value))
        {
          this.OnPropertyChanging("VariableId");
          this._variableId = value;
          this.OnPropertyChanged("VariableId");
        }
      }
    }

    /// <summary>This class represents the [dbo].[SubjectVariableInProject] table column LastUpdateUserId.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="LastUpdateUserId", Storage="_lastUpdateUserId", DbType="int NOT NULL", CanBeNull=false)]
    public int LastUpdateUserId
    {
      get
      {
        return this._lastUpdateUserId;
      }
      set
      {
        if ((this._lastUpdateUserId != value))
        {
          this.OnPropertyChanging("LastUpdateUserId");
          this._lastUpdateUserId = value;
          this.OnPropertyChanged("LastUpdateUserId");
        }
      }
    }

    /// <summary>This class represents the [dbo].[SubjectVariableInProject] table column LastUpdateDate.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="LastUpdateDate", Storage="_lastUpdateDate", DbType="datetime NOT NULL", CanBeNull=false)]
    public System.DateTime LastUpdateDate
    {
      get
      {
        return this._lastUpdateDate;
      }
      set
      {
        if ((this._lastUpdateDate != value))
        {
          this.OnPropertyChanging("LastUpdateDate");
          this._lastUpdateDate = value;
          this.OnPropertyChanged("LastUpdateDate");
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
