using System;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Exceptions;
using CymeVik.Data;
using CymeVik.Data.Value;

namespace CymeVik.Business.VariableGroups
{
  /// <summary>
  /// Holds the current revision for each variable, keyed by VariableId alone, so there is one row
  /// per variable.
  /// </summary>
  [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CurrentVariable")]
  public class CurrentVariable : PersistenceBase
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
      public PropertyMetadata VariableId = new PropertyMetadata( "VariableId", true, null, typeof( Int32 ) );
      /// <summary>
      /// Revision and VariableIdentity are the only optional fields; both are nullable ints,
      /// matching their nullable columns.
      /// </summary>
      public PropertyMetadata Revision = new PropertyMetadata( "Revision", false, null, typeof( Int32 ) );
      public PropertyMetadata VariableGroupId = new PropertyMetadata( "VariableGroupId", true, null, typeof( Int32 ) );
      public PropertyMetadata VariableIdentity = new PropertyMetadata( "VariableIdentity", false, null, typeof( Int32 ) );
    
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
    private static readonly Type _type = typeof( CurrentVariable );
    #endregion
    
    /// <summary>
    /// Columns backing fields.
    /// </summary>
    private int _variableId;
    private System.Nullable<int> _revision;
    private int _variableGroupId;
    private System.Nullable<int> _variableIdentity;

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
    public CurrentVariable()
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Clears only the modified flag; the field values are left as they are.
    /// </summary>
    public void Reset()
    {
      IsModified = false;
    }

    /// <summary>
    /// Creates a shallow copy of this entity.
    /// </summary>
    public CurrentVariable Clone()
    {
      // Shallow copy of all four column values, including the VariableId key.
      CurrentVariable clone = ( CurrentVariable )MemberwiseClone();
      return clone;
    }
    #endregion

    #region Table Mapping Metadata

    /// <summary>This class represents the [dbo].[CurrentVariable] table column VariableId.</summary>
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

    /// <summary>This class represents the [dbo].[CurrentVariable] table column Revision.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="Revision", Storage="_revision", DbType="int")]
    public System.Nullable<int> Revision
    {
      get
      {
        return this._revision;
      }
      set
      {
        // Nullable comparison: null to null counts as unchanged, while null to a value counts as a
        // change and raises notifications.
        if ((this._revision != value))
        {
          this.OnPropertyChanging("Revision");
          this._revision = value;
          this.OnPropertyChanged("Revision");
        }
      }
    }

    /// <summary>This class represents the [dbo].[CurrentVariable] table column VariableGroupId.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="VariableGroupId", Storage="_variableGroupId", DbType="int NOT NULL", CanBeNull=false)]
    public int VariableGroupId
    {
      get
      {
        return this._variableGroupId;
      }
      set
      {
        if ((this._variableGroupId != value))
        {
          this.OnPropertyChanging("VariableGroupId");
          this._variableGroupId = value;
          this.OnPropertyChanged("VariableGroupId");
        }
      }
    }

    /// <summary>This class represents the [dbo].[CurrentVariable] table column VariableIdentity.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="VariableIdentity", Storage="_variableIdentity", DbType="int")]
    public System.Nullable<int> VariableIdentity
    {
      get
      {
        return this._variableIdentity;
      }
      set
      {
        if ((this._variableIdentity != value))
        {
          this.OnPropertyChanging("VariableIdentity");
          this._variableIdentity = value;
          this.OnPropertyChanged("VariableIdentity");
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
