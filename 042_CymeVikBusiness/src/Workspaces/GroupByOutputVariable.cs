/*
 * Maps a row of the GroupByOutputVariable table, naming one output variable of a data set as a
 * group-by column. Each property setter raises change notifications only when the value actually
 * changes, and the string setter normalises its input first. Equality and hashing look only at
 * DataSetOutputVariableId. Ordering is handed to EntityUtils through IOrderable. A null row
 * version marks an instance that has not been stored yet.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Exceptions;
using CymeVik.Data;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;

namespace CymeVik.Business.Workspaces
{
  /// <summary>
  /// Represents a DataSetOutputVariable that is defined as a GroupBy column in a DataSetOutput.
  /// For example, which Subject's Site should be one of the Group By columns when performing an aggregation on the column Age.
  /// This class is mapped to the database.
  /// </summary>
  [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.GroupByOutputVariable")]
  public class GroupByOutputVariable : PersistenceBase, IOrderable, IEquatable<GroupByOutputVariable>
  {
    #region Constants

    /// <summary>
    /// Marks an order that has not been assigned yet. OnCreated stores this value in every new
    /// instance, and IsDisplayOrderSet compares against it.
    /// </summary>
    private const short DisplayOrderNotSetValue = -1;

    #endregion

    #region Constructors

    /// <summary>
    /// The chained parameterless constructor runs OnCreated first, so the id and the unset display
    /// order are in place before the type is assigned.
    /// </summary>
    public GroupByOutputVariable( GroupByType type ) : this()
    {
      GroupByType = type;
    }

    #endregion

    #region Interface Implementations
    #region IOrderedEntity

    public Decimal? DisplayOrderNew { get; set; }

    /// <summary>
    /// Only wraps GroupByTypeId, so the enum value itself is never stored.
    /// </summary>
    public GroupByType GroupByType
    {
      get
      {
        // Casting an int to an enum does no range check, so any stored integer comes back as it
        // is, even one that matches no GroupByType member.
        return ( GroupByType )GroupByTypeId;
      }

      set
      {
        // Writing through GroupByTypeId means change notifications carry the name "GroupByTypeId",
        // not "GroupByType".
        GroupByTypeId = ( Int32 )value;
      }
    }

    public Boolean IsDisplayOrderSet
    {
      get
      {
        // This is false right after construction because OnCreated sets the order to -1. It
        // becomes true once any other value is assigned, including 0.
        return DisplayOrder != DisplayOrderNotSetValue;
      }
    }

    #endregion

    #endregion

    #region Methods

    public int CompareTo( IOrderable other )
    {
      // Delegates all ordering rules to EntityUtils.CompareOrderedEntities.
      return EntityUtils.CompareOrderedEntities( this, other );
    }

    public int CompareTo( Object obj )
    {
      // The cast throws InvalidCastException when obj is not an IOrderable. A null obj is passed
      // on as a null IOrderable.
      return CompareTo( ( IOrderable )obj );
    }

    public override String ToString()
    {
      // A display name Age with output variable id 12 prints as "Age (12)".
      return DisplayName + " (" + DataSetOutputVariableId + ")";
    }

    public Boolean Equals( GroupByOutputVariable other )
    {
      // Two instances are equal when their DataSetOutputVariableId matches. Their own ids, data
      // set, data view ids, type, name and order are all ignored, so a clone or an
      // ExecutableGroupByOutputVariable built from this instance compares equal to it.
      return other != null && DataSetOutputVariableId == other.DataSetOutputVariableId;
    }

    public override Boolean Equals( Object obj )
    {
      var other = obj as GroupByOutputVariable;
      // The as cast returns null for other types and for null, so both compare unequal rather than
      // throwing.
      return other != null && Equals( other );
    }

    public override Int32 GetHashCode()
    {
      // Returns the same field Equals compares, so equal instances always hash alike. Changing
      // DataSetOutputVariableId while the instance sits in a hash set or dictionary key moves it
      // to another bucket.
      return DataSetOutputVariableId;
    }

    #endregion

    #region Event Handlers

    private void OnCreated()
    {
      // Writes the backing fields directly rather than the properties, so object creation raises
      // no change notifications. The id comes from EntityIdManager, which receives the current
      // value, still 0 at this point.
      _groupByOutputVariableId = EntityIdManager.GetNextIdIfNecessary( GroupByOutputVariableId );
      _displayOrder = DisplayOrderNotSetValue;
    }

    #endregion

    #region Nested Types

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
      /// The second argument is true for every NOT NULL column, including RowVersion, and false
      /// only for the two nullable data view ids.
      /// </summary>
      public PropertyMetadata GroupByOutputVariableId = new PropertyMetadata( "GroupByOutputVariableId", true, null, typeof( Int32 ) );
      public PropertyMetadata DataSetId = new PropertyMetadata( "DataSetId", true, null, typeof( Int32 ) );
      public PropertyMetadata DataSetOutputVariableId = new PropertyMetadata( "DataSetOutputVariableId", true, null, typeof( Int32 ) );
      public PropertyMetadata DataViewDefinitionId = new PropertyMetadata( "DataViewDefinitionId", false, null, typeof( Int32 ) );
      public PropertyMetadata DataViewItemDefinitionId = new PropertyMetadata( "DataViewItemDefinitionId", false, null, typeof( Int32 ) );
      public PropertyMetadata GroupByTypeId = new PropertyMetadata( "GroupByTypeId", true, null, typeof( Int32 ) );
      /// <summary>
      /// 120 matches the varchar(120) column length.
      /// </summary>
      public PropertyMetadata DisplayName = new PropertyMetadata( "DisplayName", true, 120, typeof( String ) );
      public PropertyMetadata DisplayOrder = new PropertyMetadata( "DisplayOrder", true, null, typeof( Int32 ) );
      public PropertyMetadata RowVersion = new PropertyMetadata( "RowVersion", true, null, typeof( Byte[] ) );

      private ClassMetadata()
      {
        // forbid externally calling the constructor
      }

      /// <summary>
      /// Created once per type; the private constructor stops any other instance from being made.
      /// </summary>
      private static readonly ClassMetadata _instance = new ClassMetadata();
    }

    /// <summary>
    /// Cached class type.
    /// Used in GetEntityType()
    /// </summary>
    private static readonly Type _type = typeof( GroupByOutputVariable );
    #endregion

    #region Columns

    /// <summary>
    /// Columns backing fields.
    /// </summary>
    private int _groupByOutputVariableId;
    private int _dataSetId;
    private int _dataSetOutputVariableId;
    /// <summary>
    /// Both data view links are nullable, matching the two columns that allow null.
    /// </summary>
    private System.Nullable<int> _dataViewDefinitionId;
    private System.Nullable<int> _dataViewItemDefinitionId;
    private int _groupByTypeId;
    private string _displayName;
    private int _displayOrder;

    /// <summary>
    /// The database generates this value and uses it as the concurrency version. It is mapped on
    /// the private field, so only IsInsert and MarkAsNew touch it in code.
    /// </summary>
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
    public GroupByOutputVariable()
    {
      // This is the only place OnCreated runs, and every constructor reaches it through the chain.
      OnCreated();
    }

    #endregion

    #region Methods

    public Boolean IsInsert()
    {
      // True until a stored row version has been loaded, and true again after MarkAsNew.
      return _rowVersion == null;
    }

    /// <summary>
    /// Makes the entity be seen as new in regards 
    /// to the metadata DAL layer.
    /// </summary>
    public void MarkAsNew()
    {
      // Clearing the version makes IsInsert report true again, so the entity looks new even though
      // its id is kept.
      _rowVersion = null;
    }

    public void Reset()
    {
      // Clears only the modified flag; no field values are restored.
      IsModified = false;
    }

    /// <summary>
    /// Creates a shallow copy of this entity.
    /// </summary>
    public GroupByOutputVariable Clone()
    {
      // MemberwiseClone copies every field, including the id and row version. The clone is
      // therefore equal to the source and reports the same IsInsert state.
      GroupByOutputVariable clone = ( GroupByOutputVariable )MemberwiseClone();
      return clone;
    }
    #endregion

    #region Table Mapping Metadata

    /// <summary>This class represents the [dbo].[GroupByOutputVariable] table column GroupByOutputVariableId.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="GroupByOutputVariableId", Storage="_groupByOutputVariableId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
    public int GroupByOutputVariableId
    {
      get
      {
        return this._groupByOutputVariableId;
      }
      set
      {
        // Every setter in this class has the same guard. Assigning the current value raises no
        // notifications and leaves the modified state unchanged.
        if ((this._groupByOutputVariableId != value))
        {
          this.OnPropertyChanging("GroupByOutputVariableId");
          this._groupByOutputVariableId = value;
          // Runs between the changing and changed notifications so that dependent keys follow the
          // new id. Its body is empty in this class.
          this.UpdateChildrensPrimaryKey();
          this.OnPropertyChanged("GroupByOutputVariableId");
        }
      }
    }

    /// <summary>This class represents the [dbo].[GroupByOutputVariable] table column DataSetId.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="DataSetId", Storage="_dataSetId", DbType="int NOT NULL", CanBeNull=false)]
    public int DataSetId
    {
      get
      {
        return this._dataSetId;
      }
      set
      {
        if ((this._dataSetId != value))
        {
          this.OnPropertyChanging("DataSetId");
          this._dataSetId = value;
          this.OnPropertyChanged("DataSetId");
        }
      }
    }

    /// <summary>This class represents the [dbo].[GroupByOutputVariable] table column DataSetOutputVariableId.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="DataSetOutputVariableId", Storage="_dataSetOutputVariableId", DbType="int NOT NULL", CanBeNull=false)]
    public int DataSetOutputVariableId
    {
      get
      {
        return this._dataSetOutputVariableId;
      }
      set
      {
        if ((this._dataSetOutputVariableId != value))
        {
          this.OnPropertyChanging("DataSetOutputVariableId");
          this._dataSetOutputVariableId = value;
          this.OnPropertyChanged("DataSetOutputVariableId");
        }
      }
    }

    /// <summary>This class represents the [dbo].[GroupByOutputVariable] table column DataViewDefinitionId.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="DataViewDefinitionId", Storage="_dataViewDefinitionId", DbType="int")]
    public Nullable<int> DataViewDefinitionId
    {
      get
      {
        return this._dataViewDefinitionId;
      }
      set
      {
        if ((this._dataViewDefinitionId != value))
        {
          this.OnPropertyChanging("DataViewDefinitionId");
          this._dataViewDefinitionId = value;
          this.OnPropertyChanged("DataViewDefinitionId");
        }
      }
    }

    /// <summary>This class represents the [dbo].[GroupByOutputVariable] table column DataViewItemDefinitionId.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="DataViewItemDefinitionId", Storage="_dataViewItemDefinitionId", DbType="int")]
    public Nullable<int> DataViewItemDefinitionId
    {
      get
      {
        return this._dataViewItemDefinitionId;
      }
      set
      {
        if ((this._dataViewItemDefinitionId != value))
        {
          this.OnPropertyChanging("DataViewItemDefinitionId");
          this._dataViewItemDefinitionId = value;
          this.OnPropertyChanged("DataViewItemDefinitionId");
        }
      }
    }

    /// <summary>This class represents the [dbo].[GroupByOutputVariable] table column GroupByTypeId.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="GroupByTypeId", Storage="_groupByTypeId", DbType="int NOT NULL", CanBeNull=false)]
    public int GroupByTypeId
    {
      get
      {
        return this._groupByTypeId;
      }
      set
      {
        if ((this._groupByTypeId != value))
        {
          this.OnPropertyChanging("GroupByTypeId");
          this._groupByTypeId = value;
          this.OnPropertyChanged("GroupByTypeId");
        }
      }
    }

    /// <summary>This class represents the [dbo].[GroupByOutputVariable] table column DisplayName.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="DisplayName", Storage="_displayName", DbType="varchar(120) NOT NULL", CanBeNull=false)]
    public string DisplayName
    {
      get
      {
        return this._displayName;
      }
      set
      {
        // The value is normalised before the comparison, so assigning "Age " over a stored "Age"
        // counts as no change.
        value = StringUtils.TrimAndNullOutEmptyString(value);
        if (((this._displayName != value)))
        {
          this.OnPropertyChanging("DisplayName");
          this._displayName = value;
          this.OnPropertyChanged("DisplayName");
        }
      }
    }

    /// <summary>This class represents the [dbo].[GroupByOutputVariable] table column DisplayOrder.</summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="DisplayOrder", Storage="_displayOrder", DbType="int NOT NULL", CanBeNull=false)]
    public int DisplayOrder
    {
      get
      {
        return this._displayOrder;
      }
      set
      {
        // The order is stored as given, with no range check. Assigning -1 here makes
        // IsDisplayOrderSet false again.
        if ((this._displayOrder != value))
        {
          this.OnPropertyChanging("DisplayOrder");
          this._displayOrder = value;
          this.OnPropertyChanged("DisplayOrder");
        }
      }
    }

    #endregion

    #region Partial Methods

    /// <summary>
    /// Called only from the GroupByOutputVariableId setter. It does nothing here because this
    /// entity keeps no child rows.
    /// </summary>
    private void UpdateChildrensPrimaryKey()
    {
    }

    #endregion
    #endregion
  }
}
