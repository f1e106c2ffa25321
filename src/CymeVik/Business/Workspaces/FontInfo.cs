/*
 * Stores one set of text formatting settings as a row of dbo.FontInfo for LINQ to SQL and turns it
 * into System.Drawing values. Colors are kept as ARGB integers and wrapped by BackColor and
 * ForeColor. The Bold, Italic and Underline flags combine into FontStyle, which together with
 * FontName and Size builds a new Font on each read. The constructor, and so Create, fills in
 * default settings before any loaded column values replace them. RowVersion together with IsInsert
 * and MarkAsNew decides between insert and update.
 */
namespace CymeVik.Business.Workspaces
{
    using System;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Drawing;
    using CymeVik.Common.Core.Entities;
    using CymeVik.Common.Core.Utils;

    using CymeVik.Business.Core;


    [Serializable]
    [Table(Name = "dbo.FontInfo")]
    public class FontInfo : PersistenceBase
    {

        #region Public Properties
        /// <summary>
        /// Reads rebuild a Color from BackColorArgb with Color.FromArgb, so a named color such as
        /// Color.Transparent comes back as an unnamed Color. Color equality also checks the name,
        /// so compare ToArgb() values instead. Writes go through the BackColorArgb setter and raise
        /// its notifications.
        /// </summary>
        public Color BackColor
        {
            get
            {
                return Color.FromArgb(this.BackColorArgb);
            }
            set
            {
                this.BackColorArgb = value.ToArgb();
            }
        }
        /// <summary>
        /// Same ARGB round trip as BackColor: setting Color.Black stores -16777216 (0xFF000000 as a
        /// signed int), and reading gives back an unnamed color with those channels.
        /// </summary>
        public Color ForeColor
        {
            get
            {
                return Color.FromArgb(this.ForeColorArgb);
            }
            set
            {
                this.ForeColorArgb = value.ToArgb();
            }
        }
        /// <summary>
        /// Internal factory equivalent to the public constructor, so the result carries the
        /// OnCreated defaults.
        /// </summary>
        internal static FontInfo Create()
        {
            return new FontInfo();
        }
        /// <summary>
        /// Each read builds a new Font from FontName, Size taken as the em size, and FontStyle.
        /// Font is IDisposable, and the caller owns every instance it gets. Changing the settings
        /// affects only Fonts created afterwards.
        /// </summary>
        public Font Font
        {
            get
            {
                return new Font(this.FontName, this.Size, this.FontStyle);
            }
        }
        /// <summary>
        /// Starts at Regular (0) and ORs in one flag for each true column. For example, with Bold
        /// and Underline set and Italic clear, the result is Bold | Underline.
        /// </summary>
        public FontStyle FontStyle
        {
            get
            {
                FontStyle _fontStyle = FontStyle.Regular;
                if (this.Bold)
                {
                    _fontStyle |= FontStyle.Bold;
                }
                if (this.Italic)
                {
                    _fontStyle |= FontStyle.Italic;
                }
                if (this.Underline)
                {
                    _fontStyle |= FontStyle.Underline;
                }
                return _fontStyle;
            }
        }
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
        /// <summary>
        /// Runs OnCreated, so every new object starts from the default settings. This covers
        /// objects built here, through Create, or by LINQ to SQL before it writes the loaded
        /// fields.
        /// </summary>
        public FontInfo()
        {
            OnCreated();
        }
        #endregion ORM-required methods
        #region Public Methods
       /// <summary>
       /// Null or still DefaultRowVersion means the row has not been stored yet.
       /// </summary>
       public bool IsInsert()
        {
            return _rowVersion == null || _rowVersion == DefaultRowVersion;
        }


        /// <summary>
        /// Writes the field directly without notification, so IsInsert returns true again.
        /// </summary>
        public void MarkAsNew()
        {
            _rowVersion = DefaultRowVersion;
        }

        public void Reset()
        {
        	IsModified = false;
        }

        /// <summary>
        /// Shallow copy. Colors are stored as ints, so nothing mutable is shared, but the clone
        /// keeps the source's FontInfoId and RowVersion until MarkAsNew is called.
        /// </summary>
        public FontInfo Clone()
        {
            return (FontInfo)MemberwiseClone();
        }

        #endregion Public Methods

        #region Table Metadata
        /// <summary>
        /// Identity key assigned by the database; 0 on a new object.
        /// </summary>
        [Column(Name = "FontInfoId", Storage = "_fontInfoId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int FontInfoId
        {
            get
            {
                return _fontInfoId;
            }
            set
            {
                if (_fontInfoId != value)
                {  
                    OnPropertyChanging("FontInfoId");
                    _fontInfoId = value;
 
                    OnPropertyChanged("FontInfoId");
                }
            }
        }

        /// <summary>
        /// Nullable link column, matching the false second argument in its metadata entry. Nothing
        /// in this class requires any of the three link ids to be set.
        /// </summary>
        [Column(Name = "AxisDefinitionId", Storage = "_axisDefinitionId", DbType = "int")]
        public int? AxisDefinitionId
        {
            get
            {
                return _axisDefinitionId;
            }
            set
            {
                if (_axisDefinitionId != value)
                {  
                    OnPropertyChanging("AxisDefinitionId");
                    _axisDefinitionId = value;
 
                    OnPropertyChanged("AxisDefinitionId");
                }
            }
        }

        [Column(Name = "ChartDefinitionId", Storage = "_chartDefinitionId", DbType = "int")]
        public int? ChartDefinitionId
        {
            get
            {
                return _chartDefinitionId;
            }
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

        [Column(Name = "LegendDefinitionId", Storage = "_legendDefinitionId", DbType = "int")]
        public int? LegendDefinitionId
        {
            get
            {
                return _legendDefinitionId;
            }
            set
            {
                if (_legendDefinitionId != value)
                {  
                    OnPropertyChanging("LegendDefinitionId");
                    _legendDefinitionId = value;
 
                    OnPropertyChanged("LegendDefinitionId");
                }
            }
        }

        /// <summary>
        /// The three flag columns feed FontStyle; each setter raises notifications only on a real
        /// change.
        /// </summary>
        [Column(Name = "Bold", Storage = "_bold", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool Bold
        {
            get
            {
                return _bold;
            }
            set
            {
                if (_bold != value)
                {  
                    OnPropertyChanging("Bold");
                    _bold = value;
 
                    OnPropertyChanged("Bold");
                }
            }
        }

        [Column(Name = "Italic", Storage = "_italic", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool Italic
        {
            get
            {
                return _italic;
            }
            set
            {
                if (_italic != value)
                {  
                    OnPropertyChanging("Italic");
                    _italic = value;
 
                    OnPropertyChanged("Italic");
                }
            }
        }

        [Column(Name = "Underline", Storage = "_underline", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool Underline
        {
            get
            {
                return _underline;
            }
            set
            {
                if (_underline != value)
                {  
                    OnPropertyChanging("Underline");
                    _underline = value;
 
                    OnPropertyChanged("Underline");
                }
            }
        }

        /// <summary>
        /// Raw storage behind BackColor; any int is accepted. The high byte is alpha, so 0 reads
        /// back as fully transparent black.
        /// </summary>
        [Column(Name = "BackColorArgb", Storage = "_backColorArgb", DbType = "int NOT NULL", CanBeNull = false)]
        public int BackColorArgb
        {
            get
            {
                return _backColorArgb;
            }
            set
            {
                if (_backColorArgb != value)
                {  
                    OnPropertyChanging("BackColorArgb");
                    _backColorArgb = value;
 
                    OnPropertyChanged("BackColorArgb");
                }
            }
        }

        [Column(Name = "ForeColorArgb", Storage = "_foreColorArgb", DbType = "int NOT NULL", CanBeNull = false)]
        public int ForeColorArgb
        {
            get
            {
                return _foreColorArgb;
            }
            set
            {
                if (_foreColorArgb != value)
                {  
                    OnPropertyChanging("ForeColorArgb");
                    _foreColorArgb = value;
 
                    OnPropertyChanged("ForeColorArgb");
                }
            }
        }

        /// <summary>
        /// Normalized with StringUtils.TrimAndNullOutEmptyString before the change test; the Font
        /// getter passes whatever is stored here to the Font constructor.
        /// </summary>
        [Column(Name = "FontName", Storage = "_fontName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string FontName
        {
            get
            {
                return _fontName;
            }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_fontName != value)
                {  
                    OnPropertyChanging("FontName");
                    _fontName = value;
 
                    OnPropertyChanged("FontName");
                }
            }
        }

        /// <summary>
        /// Whole number passed to Font as its float em size; OnCreated sets 10.
        /// </summary>
        [Column(Name = "Size", Storage = "_size", DbType = "int NOT NULL", CanBeNull = false)]
        public int Size
        {
            get
            {
                return _size;
            }
            set
            {
                if (_size != value)
                {  
                    OnPropertyChanging("Size");
                    _size = value;
 
                    OnPropertyChanged("Size");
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
        /// Writes the backing fields directly, bypassing the setters, so construction raises no
        /// notifications. The defaults are a transparent background, black text and Times New Roman
        /// at size 10. The bool flags stay false, so FontStyle is Regular.
        /// </summary>
        private void OnCreated()
        {
            _backColorArgb = Color.Transparent.ToArgb();
            _foreColorArgb = Color.Black.ToArgb();
            _fontName = "Times New Roman";
            _size = 10;
        }

        private static readonly Type _type = typeof(FontInfo);

        private int _fontInfoId;
        private int? _axisDefinitionId;
        private int? _chartDefinitionId;
        private int? _legendDefinitionId;
        private bool _bold;
        private bool _italic;
        private bool _underline;
        private int _backColorArgb;
        private int _foreColorArgb;
        private string _fontName;
        private int _size;
        /// <summary>
        /// This default makes a fresh object report IsInsert as true.
        /// </summary>
        private System.Data.Linq.Binary _rowVersion = DefaultRowVersion;
        #endregion Table Metadata

        #region Standard Metadata
        /// <summary>
        /// Singleton column descriptions. FontName carries the 80 length of its varchar column, and
        /// the three link ids are the only entries passing false as the second argument.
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
            public CymeVik.Common.Core.Entities.PropertyMetadata FontInfoId = new CymeVik.Common.Core.Entities.PropertyMetadata("FontInfoId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata AxisDefinitionId = new CymeVik.Common.Core.Entities.PropertyMetadata("AxisDefinitionId", false, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata ChartDefinitionId = new CymeVik.Common.Core.Entities.PropertyMetadata("ChartDefinitionId", false, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata LegendDefinitionId = new CymeVik.Common.Core.Entities.PropertyMetadata("LegendDefinitionId", false, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata Bold = new CymeVik.Common.Core.Entities.PropertyMetadata("Bold", true, null, typeof(bool), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata Italic = new CymeVik.Common.Core.Entities.PropertyMetadata("Italic", true, null, typeof(bool), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata Underline = new CymeVik.Common.Core.Entities.PropertyMetadata("Underline", true, null, typeof(bool), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata BackColorArgb = new CymeVik.Common.Core.Entities.PropertyMetadata("BackColorArgb", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata ForeColorArgb = new CymeVik.Common.Core.Entities.PropertyMetadata("ForeColorArgb", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata FontName = new CymeVik.Common.Core.Entities.PropertyMetadata("FontName", true, 80, typeof(string), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata Size = new CymeVik.Common.Core.Entities.PropertyMetadata("Size", true, null, typeof(int), false);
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
