/*
 * LINQ to SQL entity for a chart legend row in dbo.LegendDefinition, linked to its FontInfo
 * through a unique association on LegendDefinitionId. New instances get a default location, font,
 * visibility and colour. Mapped setters raise change notifications only when the value really
 * changes. A null RowVersion marks a row not yet stored. MarkAsNew, Reset and Clone carry their
 * effect down to the FontInfo, so a FontInfo must be present when they are called.
 */
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Drawing;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Extensions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Business.Core;
using System;

namespace CymeVik.Business.Workspaces
{
    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.LegendDefinition")]
    public class LegendDefinition : PersistenceBase
    {
		#region Metadata Class

		/// <summary>
		/// Singleton list of column descriptors. The flag is true for each NOT NULL column and
		/// false for the nullable LegendTitle, whose 80 matches its varchar(80) length.
		/// </summary>
		public class ClassMetadata
		{
			private ClassMetadata()
			{
			}

			private static readonly ClassMetadata _instance = new ClassMetadata();

			public static ClassMetadata Instance
			{
				get { return _instance; }
			}

			public PropertyMetadata LegendDefinitionId = new PropertyMetadata("LegendDefinitionId", true, null, typeof(global::System.Int32));
			public PropertyMetadata ChartDefinitionId = new PropertyMetadata("ChartDefinitionId", true, null, typeof(global::System.Int32));
			public PropertyMetadata BackColorArgb = new PropertyMetadata("BackColorArgb", true, null, typeof(global::System.Int32));
			public PropertyMetadata LegendLocationId = new PropertyMetadata("LegendLocationId", true, null, typeof(global::System.Int32));
			public PropertyMetadata LegendTitle = new PropertyMetadata("LegendTitle", false, 80, typeof(global::System.String));
			public PropertyMetadata Visible = new PropertyMetadata("Visible", true, null, typeof(global::System.Boolean));
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(global::System.Byte[]));

		}
		#endregion
		private int _legendDefinitionId;

		private int _chartDefinitionId;

		private int _backColorArgb;

		private int _legendLocationId;

		private string _legendTitle;

		private bool _visible;

		/// <summary>
		/// Database-generated concurrency timestamp; IsInsert treats a null value as a row not yet
		/// stored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		private global::System.Data.Linq.Binary _rowVersion;

		private EntityRef<FontInfo> _fontInfo;

        /// <summary>
        /// Colour view over BackColorArgb. Setting it goes through BackColorArgb, so change
        /// notifications fire. A named colour comes back with the same ARGB value but not as the
        /// named Color.
        /// </summary>
        public Color BackColor
        {
            get { return Color.FromArgb(BackColorArgb); }
            set { BackColorArgb = value.ToArgb(); }
        }

        /// <summary>
        /// Casts between the enum and the stored int; an id with no enum member is returned as that
        /// raw number.
        /// </summary>
        public LegendLocation Location
        {
            get { return (LegendLocation) LegendLocationId; }
            set { LegendLocationId = (int) value; }
        }

        /// <summary>
        /// Writes fields directly, so these defaults are set without change notifications:
        /// right-hand location, a fresh FontInfo, visible, and a WhiteSmoke background.
        /// </summary>
        private void OnCreated()
        {
            _legendLocationId = (int)LegendLocation.Right;
            _fontInfo = new EntityRef<FontInfo>(FontInfo.Create());
            _visible = true;
            _backColorArgb = Color.WhiteSmoke.ToArgb();
        }

        internal static LegendDefinition Create()
        {
            return new LegendDefinition();
        }

        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }

        public override Type GetEntityType()
        {
            return _type;
        }

        [global::System.Diagnostics.DebuggerStepThrough()]
        public LegendDefinition()
        {
            _fontInfo = default(EntityRef<FontInfo>);
            OnCreated();
        }

        /// <summary>
        /// True while RowVersion is null, that is, for a new instance or after MarkAsNew.
        /// </summary>
        public bool IsInsert()
        {
            return _rowVersion == null;
        }

        /// <summary>
        /// Clears this row version and marks the FontInfo the same way, so both read as new
        /// together.
        /// </summary>
        public void MarkAsNew()
        {
            _rowVersion = null;
            _fontInfo.Entity.MarkAsNew();
        }

        public void Reset()
        {
            IsModified = false;
            _fontInfo.Entity.Reset();
        }

        /// <summary>
        /// MemberwiseClone copies the EntityRef struct and the row version; the font is then
        /// replaced by its own clone, so the copy does not share a FontInfo with this instance. Id
        /// and RowVersion are kept, so the copy is not an insert until MarkAsNew is called.
        /// </summary>
        public LegendDefinition Clone()
        {
            LegendDefinition legendDefinition = (LegendDefinition)MemberwiseClone();
            legendDefinition.FontInfo = FontInfo.Clone();
            return legendDefinition;
        }

        private static readonly Type _type = typeof(LegendDefinition);

        /// <summary>
        /// When the id changes, UpdateChildrensPrimaryKey pushes it into
        /// FontInfo.LegendDefinitionId between the changing and changed notifications. This keeps
        /// both ends of the association on one key; setting 42 also gives the font
        /// LegendDefinitionId 42.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="LegendDefinitionId", Storage="_legendDefinitionId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
        public int LegendDefinitionId
        {
            get
            {
                return this._legendDefinitionId;
            }
            set
            {
                if ((this._legendDefinitionId != value))
                {
                    this.OnPropertyChanging("LegendDefinitionId");
                    this._legendDefinitionId = value;
                    this.UpdateChildrensPrimaryKey();
                    this.OnPropertyChanged("LegendDefinitionId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="ChartDefinitionId", Storage="_chartDefinitionId", DbType="int NOT NULL", CanBeNull=false)]
        public int ChartDefinitionId
        {
            get
            {
                return this._chartDefinitionId;
            }
            set
            {
                if ((this._chartDefinitionId != value))
                {
                    this.OnPropertyChanging("ChartDefinitionId");
                    this._chartDefinitionId = value;
                    this.OnPropertyChanged("ChartDefinitionId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="BackColorArgb", Storage="_backColorArgb", DbType="int NOT NULL", CanBeNull=false)]
        public int BackColorArgb
        {
            get
            {
                return this._backColorArgb;
            }
            set
            {
                if ((this._backColorArgb != value))
                {
                    this.OnPropertyChanging("BackColorArgb");
                    this._backColorArgb = value;
                    this.OnPropertyChanged("BackColorArgb");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="LegendLocationId", Storage="_legendLocationId", DbType="int NOT NULL", CanBeNull=false)]
        public int LegendLocationId
        {
            get
            {
                return this._legendLocationId;
            }
            set
            {
                if ((this._legendLocationId != value))
                {
                    this.OnPropertyChanging("LegendLocationId");
                    this._legendLocationId = value;
                    this.OnPropertyChanged("LegendLocationId");
                }
            }
        }

        /// <summary>
        /// The value passes through StringUtils.TrimAndNullOutEmptyString before the comparison, so
        /// a value that normalizes to the current title raises no notifications.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="LegendTitle", Storage="_legendTitle", DbType="varchar(80)")]
        public string LegendTitle
        {
            get
            {
                return this._legendTitle;
            }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._legendTitle != value))
                {
                    this.OnPropertyChanging("LegendTitle");
                    this._legendTitle = value;
                    this.OnPropertyChanged("LegendTitle");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="Visible", Storage="_visible", DbType="tinyint NOT NULL", CanBeNull=false)]
        public bool Visible
        {
            get
            {
                return this._visible;
            }
            set
            {
                if ((this._visible != value))
                {
                    this.OnPropertyChanging("Visible");
                    this._visible = value;
                    this.OnPropertyChanged("Visible");
                }
            }
        }

        /// <summary>
        /// Compared by reference; a change calls only OnPropertyChanged, not OnPropertyChanging.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_FontInfo_LegendDefinition", Storage="_fontInfo", ThisKey="LegendDefinitionId", OtherKey="LegendDefinitionId", IsUnique=true, IsForeignKey=false)]
        public FontInfo FontInfo
        {
            get
            {
                return this._fontInfo.Entity;
            }
            set
            {
                if (((object)this._fontInfo.Entity != (object)value))
                {
                    this._fontInfo.Entity = value;
                    this.OnPropertyChanged("FontInfo");
                }
            }
        }

        /// <summary>
        /// Called only from the LegendDefinitionId setter, and needs FontInfo to be set.
        /// </summary>
        private void UpdateChildrensPrimaryKey()
        {
            FontInfo.LegendDefinitionId = LegendDefinitionId;
        }
    }




}
