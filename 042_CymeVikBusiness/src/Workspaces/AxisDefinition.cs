/*
 * Maps one row of dbo.AxisDefinition for LINQ to SQL, holding a chart axis's settings and one
 * owned FontInfo child reached through an EntityRef. Both constructors run the parameterless one,
 * which gives the instance a fresh FontInfo. MarkAsNew, Reset and Clone each carry their effect
 * down to that child. Setters raise change notifications only when the value differs, and changing
 * the primary key pushes the new id into the FontInfo's foreign key. A nested singleton
 * ClassMetadata describes the mapped columns.
 */
#region Using Statements

using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Workspaces;

#endregion // Using Statements

// ReSharper disable DoNotCallOverridableMethodsInConstructor

namespace CymeVik.Business.Workspaces
{
    /// <summary>
    /// Represents a row in the AxisDefinition table.
    /// </summary>
    [Table(Name = "dbo.AxisDefinition")]
    public class AxisDefinition : PersistenceBase
    {
        #region Member Variables

        /// <summary>
        /// The Column attributes below name these fields as Storage, so LINQ to SQL reads and
        /// writes them directly when loading and saving, bypassing the setters and their
        /// notifications.
        /// </summary>
        private int _axisDefinitionId;
        private int _chartDefinitionId;
        private int _axisDefinitionTypeId;
        private int? _labelRotationAngle;
        private string _axisTitle;

        /// <summary>
        /// The database generates this timestamp for optimistic concurrency; it stays null until
        /// the row has been loaded or submitted, which is what IsInsert tests.
        /// </summary>
        [Column(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false)]
        private Binary _rowVersion;

        private EntityRef<FontInfo> _fontInfo;

        #endregion // Member Variables

        /// <summary>
        /// Chains to the parameterless constructor first so the FontInfo child exists, then writes
        /// the fields directly, so no change notifications fire; the enum is stored as its integer
        /// value.
        /// </summary>
        public AxisDefinition(int chartDefinitionId, AxisDefinitionType axisDefinitionType) : this()
        {
            _chartDefinitionId = chartDefinitionId;
            _axisDefinitionTypeId = (int)axisDefinitionType;
        }

        #region Extensibility Method Definitions

        /// <summary>
        /// Called by the constructor.
        /// </summary>
        private void OnCreated()
        {
            // Gives each new axis its own FontInfo from FontInfo.Create, so the FontInfo property
            // and the cascading calls below can dereference _fontInfo.Entity.
            _fontInfo = new EntityRef<FontInfo>(FontInfo.Create());
        }

        #endregion // Extensibility Method Definitions

        /// <summary>
        /// Gets the metadata object associated with the AxisDefinition class.
        /// </summary>
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }

        /// <summary>
        /// Returns the type associated with this instance.
        /// </summary>
        /// <returns></returns>
        public override Type GetEntityType()
        {
            return _type;
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the AxisDefinition class.
        /// </summary>
        [DebuggerStepThrough]
        public AxisDefinition()
        {
            _fontInfo = default(EntityRef<FontInfo>);
            OnCreated();
        }

        #endregion // Constructors

        #region Entity State Methods

        /// <summary>
        /// Returns true if this is a new, unsubmitted entity.
        /// </summary>
        public bool IsInsert()
        {
            return _rowVersion == null;
        }

        public void MarkAsNew()
        {
            // Clearing the row version makes IsInsert true again; the FontInfo is cascaded too, so
            // the axis and its child are both treated as unsubmitted.
            _rowVersion = null;
            _fontInfo.Entity.MarkAsNew();
        }

        /// <summary>
        /// Resets the entity back to its original state.
        /// </summary>
        public void Reset()
        {
            // Only the modified flag is cleared, here and on the FontInfo; property values keep
            // their current contents.
            IsModified = false;
            _fontInfo.Entity.Reset();
        }

        /// <summary>
        /// Returns a Copy of this instance
        /// </summary>
        public AxisDefinition Clone()
        {
            // MemberwiseClone copies every field, including the ids and the row-version reference,
            // so the copy gives the same IsInsert result. The EntityRef is a struct copied by
            // value, so assigning a cloned FontInfo next changes only the copy's child.
            var target = (AxisDefinition)MemberwiseClone();
            target.FontInfo = FontInfo.Clone();

            return target;
        }

        #endregion // Entity State Methods

        #region Entity Properties

        [Column(Name = "AxisDefinitionId", Storage = "_axisDefinitionId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int AxisDefinitionId
        {
            get { return _axisDefinitionId; }
            set
            {
                if (_axisDefinitionId != value)
                {
                    OnPropertyChanging("AxisDefinitionId");
                    _axisDefinitionId = value;
                    // Runs between the changing and changed notifications, so the FontInfo's
                    // AxisDefinitionId already matches when listeners see the new id. Because the
                    // column's Storage is the field, ids that LINQ to SQL writes back do not pass
                    // through here.
                    UpdateChildrensPrimaryKey();
                    OnPropertyChanged("AxisDefinitionId");
                }
            }
        }

        [Column(Name = "ChartDefinitionId", Storage = "_chartDefinitionId", DbType = "int NOT NULL", CanBeNull = false)]
        public int ChartDefinitionId
        {
            get { return _chartDefinitionId; }
            set
            {
                if (_chartDefinitionId != value)
                {
                    OnPropertyChanging("ChartDefinitionId");
                    _chartDefinitionId = value;
                    OnPropertyChanged("ChartDefinitionId");
                }
            }
        }

        [Column(Name = "AxisDefinitionTypeId", Storage = "_axisDefinitionTypeId", DbType = "int NOT NULL", CanBeNull = false)]
        public int AxisDefinitionTypeId
        {
            get { return _axisDefinitionTypeId; }
            set
            {
                if (_axisDefinitionTypeId != value)
                {
                    OnPropertyChanging("AxisDefinitionTypeId");
                    _axisDefinitionTypeId = value;
                    OnPropertyChanged("AxisDefinitionTypeId");
                }
            }
        }

        [Column(Name = "LabelRotationAngle", Storage = "_labelRotationAngle", DbType = "int")]
        public int? LabelRotationAngle
        {
            get { return _labelRotationAngle; }
            set
            {
                if (_labelRotationAngle != value)
                {
                    OnPropertyChanging("LabelRotationAngle");
                    _labelRotationAngle = value;
                    OnPropertyChanged("LabelRotationAngle");
                }
            }
        }

        [Column(Name = "AxisTitle", Storage = "_axisTitle", DbType = "varchar(80)")]
        public string AxisTitle
        {
            get { return _axisTitle; }
            set
            {
                // The input goes through StringUtils.TrimAndNullOutEmptyString first, so both the
                // change check and the stored field use its result rather than the raw value.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_axisTitle != value)
                {
                    OnPropertyChanging("AxisTitle");
                    _axisTitle = value;
                    OnPropertyChanged("AxisTitle");
                }
            }
        }

        private void UpdateChildrensPrimaryKey()
        {
            // Copies this axis's id into the child's foreign key, the ThisKey/OtherKey pair of the
            // association below.
            FontInfo.AxisDefinitionId = AxisDefinitionId;
        }

        #region Children property definitions

        /// <summary>
        /// One-to-one link where FontInfo.AxisDefinitionId equals this AxisDefinitionId. The setter
        /// raises only the changed notification and does not copy the key into the new child.
        /// </summary>
        [Association(Name = "FK_FontInfo_AxisDefinition", Storage = "_fontInfo", ThisKey = "AxisDefinitionId", OtherKey = "AxisDefinitionId", IsUnique = true)]
        public FontInfo FontInfo
        {
            get { return _fontInfo.Entity; }
            set
            {
                if (_fontInfo.Entity != value)
                {
                    _fontInfo.Entity = value;
                    OnPropertyChanged("FontInfo");
                }
            }
        }

        #endregion // Children property definitions

        #endregion // Entity Properties

        #region ClassMetadata Class 

        /// <summary>
        /// Contains metadata descriptions for properties found in the AxisDefinition class.
        /// </summary>
        public class ClassMetadata
        {
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            /// <summary>
            /// The second argument is true exactly for the NOT NULL columns. The third carries 80
            /// only for AxisTitle, matching its varchar(80) column.
            /// </summary>
            public PropertyMetadata AxisDefinitionId = new PropertyMetadata("AxisDefinitionId", true, null, (typeof(int)));
            public PropertyMetadata ChartDefinitionId = new PropertyMetadata("ChartDefinitionId", true, null, (typeof(int)));
            public PropertyMetadata AxisDefinitionTypeId = new PropertyMetadata("AxisDefinitionTypeId", true, null, (typeof(int)));
            public PropertyMetadata LabelRotationAngle = new PropertyMetadata("LabelRotationAngle", false, null, (typeof(int)));
            public PropertyMetadata AxisTitle = new PropertyMetadata("AxisTitle", false, 80, (typeof(string)));
            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, (typeof(byte[])));

            #region Constructor

            private ClassMetadata()
            {
            }

            #endregion // Constructor

            #region Instance Variables

            /// <summary>
            /// Built once when the nested type initializes; each AxisDefinition's Metadata returns
            /// this same instance.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();

            #endregion // Instance Variables

        } // End Metadata Class

        #endregion // ClassMetadata Class

        #region Class Variables

        /// <summary>
        /// Cached once for all instances and returned by GetEntityType.
        /// </summary>
        private static readonly Type _type = typeof(AxisDefinition);

        #endregion //Class Variables
    }
}
