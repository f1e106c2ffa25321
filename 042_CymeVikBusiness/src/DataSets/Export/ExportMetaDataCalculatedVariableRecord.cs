/*
 * Maps one row of a calculated-variable export table through LINQ to SQL attributes. It holds the
 * raw nullable ids and derives typed Category, EntityType and VariableType views from them. Each
 * mapped setter raises PersistenceBase change notifications only when the stored value differs;
 * the alias is first normalized with StringUtils. The nested ClassMetadata singleton lists each
 * mapped property with a flag that is true exactly for the NOT NULL column, a length for the
 * varchar column, and a CLR type.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.BusinessRules;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.RecordBeans;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets.Export {
	[Table(Name="Cymevik.fox_exportMetaData_calculatedVariable")]
   public class ExportMetaDataCalculatedVariableRecord : PersistenceBase
   {

      private int _dataSetOutputVariableId;
      private Int32? _entityId;
      private Int32? _variableTypeId;
      private Int32? _intervalId;
      private Int32? _entityTypeId;
      private string _variableAlias;
      private Int32? _categoryId;

      /// <summary>
      /// Casts CategoryId's value to the enum, so reading it while CategoryId is null throws
      /// InvalidOperationException. The empty setter discards assignments; change CategoryId
      /// instead.
      /// </summary>
      public VariableGroupCategory Category
      {
         get
         {
            return (VariableGroupCategory)_categoryId.Value;
         }
         set{}
      }

      /// <summary>
      /// Same rule as Category: EntityTypeId must be set before reading, and assignments here are
      /// ignored.
      /// </summary>
      public DataSetExportableEntityType EntityType
      {
         get
         {
            return (DataSetExportableEntityType)_entityTypeId.Value;
         }
         set{}
      }
      
      /// <summary>
      /// Resolved through VariableType.GetByInt from VariableTypeId, which must not be null.
      /// Assignments are ignored.
      /// </summary>
      public VariableType VariableType
      {
         get
         {
            return VariableType.GetByInt(_variableTypeId.Value);
         }
         set{}
      }

      /// <summary>
      /// Every instance returns the same shared ClassMetadata, and the setter does nothing.
      /// </summary>
      public ClassMetadata Metadata
      {
         get { return ClassMetadata.Instance; }
                 set { }
      }

      /// <summary>
      /// Returns the Type cached once in the static field below rather than calling GetType.
      /// </summary>
      public override Type GetEntityType()
      {
         return _type;
      }

      private static readonly Type _type = typeof (ExportMetaDataCalculatedVariableRecord);

      [DebuggerStepThrough]
      public ExportMetaDataCalculatedVariableRecord()
      {
      }

      #region ClassMetadata
      
      /// <summary>
      /// Its only constructor is private, so Instance is the only ClassMetadata of this kind. It is
      /// created once, when the type is initialized.
      /// </summary>
      public class ClassMetadata
      {
         private ClassMetadata()
         {
         }

         #region Singleton Pattern
         private static readonly ClassMetadata _instance = new ClassMetadata();
                 public static ClassMetadata Instance
         {
            get { return _instance; }
         }

         #endregion
         
         #region Field Names

         /// <summary>
         /// The second argument is true only here, matching the NOT NULL DataSetOutputVariableId
         /// column. 80 on VariableAlias matches its varchar(80) mapping.
         /// </summary>
         public PropertyMetadata DataSetOutputVariableId = new PropertyMetadata("DataSetOutputVariableId", true, null, typeof (Int32));

         public PropertyMetadata EntityId = new PropertyMetadata("EntityId", false, null, typeof (Int32));
         
         public PropertyMetadata VariableTypeId = new PropertyMetadata("VariableTypeId", false, null, typeof (Int32));
         
         public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", false, null, typeof (Int32));
         
         public PropertyMetadata EntityTypeId = new PropertyMetadata("EntityTypeId", false, null, typeof (Int32));
         
         public PropertyMetadata VariableAlias = new PropertyMetadata("VariableAlias", false, 80, typeof (String));

         public PropertyMetadata CategoryId = new PropertyMetadata("CategoryId", false, null, typeof (Int32));

         #endregion

      }
      #endregion

      /// <summary>
      /// Clears the modified flag and leaves every value as it is.
      /// </summary>
      public void Reset()
      {
         IsModified = false;
      }

      /// <summary>
      /// MemberwiseClone copies every field, including those inherited from PersistenceBase, as a
      /// shallow copy. No change notifications are raised for the copy.
      /// </summary>
      public ExportMetaDataCalculatedVariableRecord Clone()
      {
         ExportMetaDataCalculatedVariableRecord newRecord = (ExportMetaDataCalculatedVariableRecord) MemberwiseClone();
         return  newRecord;
      }

      /// <summary>
      /// Storage names the backing field, so LINQ to SQL fills the field directly when loading a
      /// row, and no change notifications are raised then.
      /// </summary>
      [Column(Storage = "_dataSetOutputVariableId", Name = "DataSetOutputVariableId", DbType = "int NOT NULL", CanBeNull = false)]
      public int DataSetOutputVariableId
      {
         get
         {
            return _dataSetOutputVariableId;
         }

         set
         {
            // Assigning the current value does nothing, so no change events are raised for it.
            if (_dataSetOutputVariableId != value)
            {
               OnPropertyChanging("DataSetOutputVariableId");
               _dataSetOutputVariableId = value;
               OnPropertyChanged("DataSetOutputVariableId");
            }
         }
      }

      [Column(Storage = "_entityId", Name = "EntityId", DbType = "int")]
      public Int32? EntityId
      {
         get
         {
            return _entityId;
         }

         set
         {
            if (_entityId != value)
            {
               OnPropertyChanging("EntityId");
               _entityId = value;
               OnPropertyChanged("EntityId");
            }
         }
      }

      [Column(Storage = "_variableTypeId", Name = "VariableTypeId", DbType = "int")]
      public Int32? VariableTypeId
      {
         get
         {
            return _variableTypeId;
         }

         set
         {
            if (_variableTypeId != value)
            {
               OnPropertyChanging("VariableTypeId");
               _variableTypeId = value;
               OnPropertyChanged("VariableTypeId");
            }
         }
      }

      /// <summary>
      /// Kept only as a raw nullable id; no typed view is derived from it.
      /// </summary>
      [Column(Storage = "_intervalId", Name = "IntervalId", DbType = "int")]
      public Int32? IntervalId
      {
         get
         {
            return _intervalId;
         }

         set
         {
            if (_intervalId != value)
            {
               OnPropertyChanging("IntervalId");
               _intervalId = value;
               OnPropertyChanged("IntervalId");
            }
         }
      }

      [Column(Storage = "_entityTypeId", Name = "EntityTypeId", DbType = "int")]
      public Int32? EntityTypeId
      {
         get
         {
            return _entityTypeId;
         }

         set
         {
            if (_entityTypeId != value)
            {
               OnPropertyChanging("EntityTypeId");
               _entityTypeId = value;
               OnPropertyChanged("EntityTypeId");
            }
         }
      }

      [Column(Storage = "_variableAlias", Name = "VariableAlias", DbType = "varchar(80)")]
      public string VariableAlias
      {
         get
         {
            return _variableAlias;
         }

         set
         {
            // The value is normalized before the comparison, so an input that normalizes to the
            // stored alias raises no events.
            value = StringUtils.TrimAndNullOutEmptyString(value);
            if (_variableAlias != value)
            {
               OnPropertyChanging("VariableAlias");
               _variableAlias = value;
               OnPropertyChanged("VariableAlias");
            }
         }
      }

      /// <summary>
      /// Category reads this value, so it must be set before Category is used.
      /// </summary>
      [Column(Storage = "_categoryId", Name = "CategoryId", DbType = "int")]
      public Int32? CategoryId
      {
         get
         {
            return _categoryId;
         }

         set
         {
            if (_categoryId != value)
            {
               OnPropertyChanging("CategoryId");
               _categoryId = value;
               OnPropertyChanged("CategoryId");
            }
         }
      }


      private void UpdateChildrensPrimaryKey()
      {
      }
   }
}
