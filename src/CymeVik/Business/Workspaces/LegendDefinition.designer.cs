using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using System.Drawing;
using CymeVik.Business.Core;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Workspaces;

namespace CymeVik.Business.Workspaces
{
    [Table(Name = "dbo.LegendDefinition")]
    public class LegendDefinition : PersistenceBase
    {
        private static readonly Type _type = typeof (LegendDefinition);

        [DebuggerStepThrough]
        public LegendDefinition()
        {
            _fontInfo = default(EntityRef<FontInfo>);
            OnCreated();
        }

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

            public PropertyMetadata LegendDefinitionId = new PropertyMetadata("LegendDefinitionId", true, null, typeof(int), false);
            public PropertyMetadata ChartDefinitionId = new PropertyMetadata("ChartDefinitionId", true, null, typeof(int), false);
            public PropertyMetadata BackColorArgb = new PropertyMetadata("BackColorArgb", true, null, typeof(int), false);
            public PropertyMetadata LegendLocationId = new PropertyMetadata("LegendLocationId", true, null, typeof(int), false);
            public PropertyMetadata LegendTitle = new PropertyMetadata("LegendTitle", false, 80, typeof(string), false);
            public PropertyMetadata Visible = new PropertyMetadata("Visible", true, null, typeof(bool), false);
            public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid), false);
            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary), false);

        }

        private int _legendDefinitionId;
        private int _chartDefinitionId;
        private int _backColorArgb;
        private int _legendLocationId;
        private string _legendTitle;
        private bool _visible;
        private EntityRef<FontInfo> _fontInfo;
        private Guid _globalId = Guid.NewGuid();
        private Binary _rowVersion = DefaultRowVersion;

        public bool IsInsert()
        {
            return _rowVersion == null || _rowVersion == DefaultRowVersion;
        }

        public void MarkAsNew()
        {
            _rowVersion = DefaultRowVersion;

            _fontInfo.Entity.MarkAsNew();
        }

        public void Reset()
        {
            IsModified = false;

            _fontInfo.Entity.Reset();
        }

        public LegendDefinition Clone()
        {
            var result = ((LegendDefinition)(MemberwiseClone()));
            result.FontInfo = FontInfo.Clone();
            return result;
        }

        [Column(Name = "LegendDefinitionId", Storage = "_legendDefinitionId",
            DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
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
                    UpdateChildrensPrimaryKey();
                    this.OnPropertyChanged("LegendDefinitionId");
                }
            }
        }

        [Column(Name = "ChartDefinitionId", Storage = "_chartDefinitionId", DbType = "int NOT NULL", CanBeNull = false)]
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

        [Column(Name = "BackColorArgb", Storage = "_backColorArgb", DbType = "int NOT NULL", CanBeNull = false)]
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

        [Column(Name = "LegendLocationId", Storage = "_legendLocationId", DbType = "int NOT NULL", CanBeNull = false)]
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

        [Column(Name = "LegendTitle", Storage = "_legendTitle", DbType = "varchar(80)")]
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

        [Column(Name = "Visible", Storage = "_visible", DbType = "bit NOT NULL", CanBeNull = false)]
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

        [Column(Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false)]
        public Guid GlobalId
        {
            get
            {
                return this._globalId;
            }
            set
            {
                if ((_globalId != value))
                {
                    this.OnPropertyChanging("GlobalId");
                    this._globalId = value;
                    this.OnPropertyChanged("GlobalId");
                }
            }
        }


        public Color BackColor
        {
            get
            {
                return Color.FromArgb(BackColorArgb);
            }
            set
            {
                BackColorArgb = value.ToArgb();
            }
        }

        public LegendLocation Location
        {
            get { return (LegendLocation)LegendLocationId; }
            set { LegendLocationId = (int)value; }
        }

        [Column(Name = "RowVersion", Storage = "_rowVersion",
           DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false)]
        public Binary RowVersion
        {
            get
            {
                return _rowVersion;
            }
            set
            {
                if ((this._rowVersion != value))
                {
                    this.OnPropertyChanging("RowVersion");
                    this._rowVersion = value;
                    this.OnPropertyChanged("RowVersion");
                }
            }
        }

        [Association(Name = "FK_FontInfo_LegendDefinition", Storage = "_fontInfo",
            ThisKey = "LegendDefinitionId", OtherKey = "LegendDefinitionId", IsUnique = true)]
        public FontInfo FontInfo
        {
            get
            {
                return _fontInfo.Entity;
            }
            set
            {
                if (_fontInfo.Entity != value)
                {
                    _fontInfo.Entity = value;
                    OnPropertyChanged("FontInfo");
                }
            }
        }

        internal static LegendDefinition Create()
        {
            return new LegendDefinition();
        }

        private void UpdateChildrensPrimaryKey()
        {
            FontInfo.LegendDefinitionId = LegendDefinitionId;
        }

        #region Extensions

        private void OnCreated()
        {
            _legendLocationId = (int)LegendLocation.BottomLeft;

            _fontInfo = new EntityRef<FontInfo>(FontInfo.Create());

            _visible = true;

            _backColorArgb = Color.WhiteSmoke.ToArgb();
        }

        #endregion

        #region Metadata

        public LegendDefinition.ClassMetadata Metadata
        {
            get { return LegendDefinition.ClassMetadata.Instance; }
        }

        public override Type GetEntityType()
        {
            return LegendDefinition._type;
        }

        #endregion
    }
}
