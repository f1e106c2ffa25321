/*
 * Maps one row of dbo.ChartValueLabelsDefinition, keyed by ChartDefinitionId, holding a colour, a
 * visibility flag and a width. The colour is stored as a single ARGB integer that the Color
 * property converts to and from, so every colour change goes through the ColorArgb setter and its
 * change notifications. A null database row version marks a record that has not been saved yet,
 * which is the state that both Create and the public constructor produce.
 */
using System;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Data.Linq.Mapping;
using System.Drawing;
using System.Xml.Serialization;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Interfaces;
using CymeVik.Common.Core.ReportGeneration;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Workspaces.Charts;

namespace CymeVik.Business.Workspaces
{
    [Table(Name = "dbo.ChartValueLabelsDefinition")]
    public class ChartValueLabelsDefinition : PersistenceBase
    {
        /// <summary>
        /// Internal factory that adds nothing to the public constructor, so the result has a null
        /// row version and IsInsert returns true.
        /// </summary>
        internal static ChartValueLabelsDefinition Create()
        {
            return new ChartValueLabelsDefinition();
        }

        #region Properties

        /// <summary>
        /// Example: setting Color.Red stores ColorArgb -65536 (0xFFFF0000), and reading it back
        /// gives an opaque red built by FromArgb. That rebuilt Color carries no known-color name,
        /// so it is not == Color.Red; compare ToArgb() values instead. Change notifications from a
        /// colour change name ColorArgb, not Color.
        /// </summary>
        public Color Color
        {
            get { return Color.FromArgb(ColorArgb); }
            set { ColorArgb = value.ToArgb(); }
        }

        #endregion // Properties

        #region Metadata
        /// <summary>
        /// Read-only; every instance returns the shared singleton.
        /// </summary>
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }

        /// <summary>
        /// The private constructor keeps _instance as the only instance; the flag is true on every
        /// column here, matching their NOT NULL mappings.
        /// </summary>
        public class ClassMetadata
        {
            ClassMetadata() { }
            public static ClassMetadata Instance { get { return _instance; } }
            static readonly ClassMetadata _instance = new ClassMetadata();

            public PropertyMetadata ChartDefinitionId = new PropertyMetadata("ChartDefinitionId", true, null, typeof(Int32));
            public PropertyMetadata ColorArgb = new PropertyMetadata("ColorArgb", true, null, typeof(Int32));
            public PropertyMetadata Visible = new PropertyMetadata("Visible", true, null, typeof(Boolean));
            public PropertyMetadata Width = new PropertyMetadata("Width", true, null, typeof(Int32));
            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Byte[]));
        }
        #endregion // Metadata

        #region Columns

        private int _chartDefinitionId;
        private int _colorArgb;
        private bool _visible;
        private int _width;

        /// <summary>
        /// ChartDefinitionId is the primary key, so each chart definition id has at most one row in
        /// this table.
        /// </summary>
        [Column(Name = "ChartDefinitionId", Storage = "_chartDefinitionId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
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

        [Column(Name = "ColorArgb", Storage = "_colorArgb", DbType = "int NOT NULL", CanBeNull = false)]
        public int ColorArgb
        {
            get { return _colorArgb; }
            set
            {
                if (_colorArgb != value)
                {
                    OnPropertyChanging("ColorArgb");
                    _colorArgb = value;
                    OnPropertyChanged("ColorArgb");
                }
            }
        }

        /// <summary>
        /// Held in a NOT NULL tinyint column, so the flag always has a value.
        /// </summary>
        [Column(Name = "Visible", Storage = "_visible", DbType = "tinyint NOT NULL", CanBeNull = false)]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    OnPropertyChanging("Visible");
                    _visible = value;
                    OnPropertyChanged("Visible");
                }
            }
        }

        [Column(Name = "Width", Storage = "_width", DbType = "int NOT NULL", CanBeNull = false)]
        public int Width
        {
            get { return _width; }
            set
            {
                if (_width != value)
                {
                    OnPropertyChanging("Width");
                    _width = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        #endregion // Columns

        #region Record
        /// <summary>
        /// A timestamp maintained by the database and checked by LINQ to SQL on update; it stays
        /// null until the row is first saved.
        /// </summary>
        [Column(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false)]
        private System.Data.Linq.Binary _rowVersion;
        #endregion

        #region INotifyPropertyChanging

        private void UpdateChildrensPrimaryKey()
        {
        }

        #endregion // INotifyPropertyChanging

        private static readonly System.Type _type = typeof(ChartValueLabelsDefinition);
        public override Type GetEntityType()
        {
            return _type;
        }

        #region Constructor
        [System.Diagnostics.DebuggerStepThrough]
        public ChartValueLabelsDefinition() { }
        #endregion // Constructor

        #region IPersistence

        /// <summary>
        /// True until the record has been saved and read back with a stamp, and true again after
        /// MarkAsNew.
        /// </summary>
        public bool IsInsert()
        {
            return (_rowVersion == null);
        }

        public void MarkAsNew()
        {
            _rowVersion = null;
        }
        #endregion // IPersistence

        #region IResettable Members

        public void Reset()
        {
            this.IsModified = false;
        }

        #endregion // IResettable Members

        #region ICloneable Members

        /// <summary>
        /// Shallow copy; every column field here is a value type, while the clone shares the row
        /// version reference and therefore reports the same IsInsert state.
        /// </summary>
        public ChartValueLabelsDefinition Clone()
        {
            ChartValueLabelsDefinition record = (ChartValueLabelsDefinition)MemberwiseClone();
            return record;
        }

        #endregion // ICloneable Members
    }
}
