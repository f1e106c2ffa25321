/*
 * LINQ to SQL entity for one row of the FontInfo table. It holds a font name, size, style flags
 * and two colors stored as ARGB integers, plus optional links to an axis, chart or legend
 * definition. Each mapped setter skips equal values and raises the base class's changing and
 * changed notifications around the store, so change tracking sees only real edits. The color,
 * FontStyle and Font properties are unmapped views over the stored columns. CopyValues and the
 * implicit conversion move the same seven values between FontInfo and FontInfoValue, and the row
 * version tells new rows from stored ones.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Common.Core.Entities;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;


namespace CymeVik.Business.Workspaces
{
	[Table(Name = "dbo.FontInfo")]
	[Serializable]
	public class FontInfo : PersistenceBase
	{
		#region Custom Code

		/// <summary>
		/// Unmapped: reads and writes go through BackColorArgb, so setting a color raises that
		/// column's change notifications.
		/// </summary>
		public System.Drawing.Color BackColor
		{
			get { return System.Drawing.Color.FromArgb(this.BackColorArgb); }
			set { this.BackColorArgb = value.ToArgb(); }
		}

		public System.Drawing.Color ForeColor
		{
			get { return System.Drawing.Color.FromArgb(ForeColorArgb); }
			set { ForeColorArgb = value.ToArgb(); }
		}

		/// <summary>
		/// Defaults are written to the fields directly, so a freshly constructed instance raises no
		/// change notifications.
		/// </summary>
		private void OnCreated()
		{
			this._backColorArgb = System.Drawing.Color.Transparent.ToArgb();
			this._foreColorArgb = System.Drawing.Color.Black.ToArgb();
			this._fontName = "Times New Roman";
			this._size = 10;
		}

		/// <summary>
		/// Each value goes through its property setter, so only properties that actually change
		/// raise notifications, and FontName gets the same normalizing as any other assignment.
		/// </summary>
		public void CopyValues(FontInfoValue info)
		{
			FontName = info.FontName;
			Size = info.Size;
			Bold = info.Bold;
			Italic = info.Italic;
			Underline = info.Underline;
			ForeColor = info.ForeColor;
			BackColor = info.BackColor;
		}

		internal static FontInfo Create()
		{
			return new FontInfo();
		}

		/// <summary>
		/// Builds a new FontInfoValue from the seven font values; the ids and the row version are
		/// not carried over.
		/// </summary>
		public static implicit operator FontInfoValue(FontInfo info)
		{
			var dataPointLabelInfo = new FontInfoValue(info.FontName, info.Size, info.Bold, info.Italic, info.Underline, info.ForeColor, info.BackColor);
			return dataPointLabelInfo;
		}

		public System.Drawing.Font Font
		{
			get
			{
				// A new System.Drawing.Font is created on every read. Font is IDisposable, so the
				// caller owns each instance and is responsible for disposing it.
				var font = new System.Drawing.Font(this.FontName, this.Size, this.FontStyle);
				return font;
			}
		}

		public System.Drawing.FontStyle FontStyle
		{
			get
			{
				// Flags are OR-ed onto Regular; for example, Bold and Underline set gives Bold |
				// Underline, value 5.
				var style = System.Drawing.FontStyle.Regular;
				if (this.Bold)
				{
					style |= System.Drawing.FontStyle.Bold;
				}
				if (this.Italic)
				{
					style |= System.Drawing.FontStyle.Italic;
				}
				if (this.Underline)
				{
					style |= System.Drawing.FontStyle.Underline;
				}
				return style;
			}
		}

		#endregion


		#region Class Metadata
		/// <summary>
		/// Singleton holding one PropertyMetadata per mapped column, reached through Instance or
		/// the entity's Metadata property; the 80 given for FontName matches its varchar(80)
		/// column.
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

			public PropertyMetadata
				FontInfoId = new PropertyMetadata("FontInfoId", true, null, typeof(int)),
				AxisDefinitionId = new PropertyMetadata("AxisDefinitionId", false, null, typeof(int)),
				ChartDefinitionId = new PropertyMetadata("ChartDefinitionId", false, null, typeof(int)),
				LegendDefinitionId = new PropertyMetadata("LegendDefinitionId", false, null, typeof(int)),
				Bold = new PropertyMetadata("Bold", true, null, typeof(bool)),
				Italic = new PropertyMetadata("Italic", true, null, typeof(bool)),
				Underline = new PropertyMetadata("Underline", true, null, typeof(bool)),
				BackColorArgb = new PropertyMetadata("BackColorArgb", true, null, typeof(int)),
				ForeColorArgb = new PropertyMetadata("ForeColorArgb", true, null, typeof(int)),
				FontName = new PropertyMetadata("FontName", true, 80, typeof(string)),
				Size = new PropertyMetadata("Size", true, null, typeof(int)),
				RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(byte[]));
		}
		#endregion


		#region Private Fields

		/// <summary>
		/// Cached once so that GetEntityType hands back the same Type object on every call.
		/// </summary>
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
		/// Database-generated timestamp that LINQ to SQL uses as the version column. It is null on
		/// a newly constructed instance, which IsInsert relies on.
		/// </summary>
		[Column(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false)]
		private Binary _rowVersion;

		#endregion

		[DebuggerStepThrough]
		public FontInfo()
		{
			this.OnCreated();
		}

		/// <summary>
		/// Primary key filled in by the database identity on insert; a change also runs
		/// UpdateChildrensPrimaryKey between the two notifications.
		/// </summary>
		[Column(Name = "FontInfoId", Storage = "_fontInfoId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
		public int FontInfoId
		{
			get { return this._fontInfoId; }
			set
			{
				if (this._fontInfoId != value)
				{
					OnPropertyChanging("FontInfoId");
					_fontInfoId = value;
					UpdateChildrensPrimaryKey();
					OnPropertyChanged("FontInfoId");
				}
			}
		}

		/// <summary>
		/// Nullable link; != on int? treats null and a number as different, so changing between
		/// null and an id raises notifications.
		/// </summary>
		[Column(Name = "AxisDefinitionId", Storage = "_axisDefinitionId", DbType = "int")]
		public int? AxisDefinitionId
		{
			get { return this._axisDefinitionId; }
			set
			{
				if (this._axisDefinitionId != value)
				{
					OnPropertyChanging("AxisDefinitionId");
					this._axisDefinitionId = value;
					OnPropertyChanged("AxisDefinitionId");
				}
			}
		}

		[Column(Name = "ChartDefinitionId", Storage = "_chartDefinitionId", DbType = "int")]
		public int? ChartDefinitionId
		{
			get { return this._chartDefinitionId; }
			set
			{
				if (this._chartDefinitionId != value)
				{
					OnPropertyChanging("ChartDefinitionId");
					this._chartDefinitionId = value;
					OnPropertyChanged("ChartDefinitionId");
				}
			}
		}

		[Column(Name = "LegendDefinitionId", Storage = "_legendDefinitionId", DbType = "int")]
		public int? LegendDefinitionId
		{
			get { return this._legendDefinitionId; }
			set
			{
				if (this._legendDefinitionId != value)
				{
					OnPropertyChanging("LegendDefinitionId");
					this._legendDefinitionId = value;
					OnPropertyChanged("LegendDefinitionId");
				}
			}
		}

		/// <summary>
		/// Stored as tinyint in the database but exposed as bool.
		/// </summary>
		[Column(Name = "Bold", Storage = "_bold", DbType = "tinyint NOT NULL", CanBeNull = false)]
		public bool Bold
		{
			get { return this._bold; }
			set
			{
				if (this._bold != value)
				{
					OnPropertyChanging("Bold");
					this._bold = value;
					OnPropertyChanged("Bold");
				}
			}
		}

		[Column(Name = "Italic", Storage = "_italic", DbType = "tinyint NOT NULL", CanBeNull = false)]
		public bool Italic
		{
			get { return this._italic; }
			set
			{
				if (this._italic != value)
				{
					OnPropertyChanging("Italic");
					this._italic = value;
					OnPropertyChanged("Italic");
				}
			}
		}

		[Column(Name = "Underline", Storage = "_underline", DbType = "tinyint NOT NULL", CanBeNull = false)]
		public bool Underline
		{
			get { return this._underline; }
			set
			{
				if (this._underline != value)
				{
					OnPropertyChanging("Underline");
					this._underline = value;
					OnPropertyChanged("Underline");
				}
			}
		}

		[Column(Name = "BackColorArgb", Storage = "_backColorArgb", DbType = "int NOT NULL", CanBeNull = false)]
		public int BackColorArgb
		{
			get { return this._backColorArgb; }
			set
			{
				if (this._backColorArgb != value)
				{
					OnPropertyChanging("BackColorArgb");
					this._backColorArgb = value;
					OnPropertyChanged("BackColorArgb");
				}
			}
		}

		[Column(Name = "ForeColorArgb", Storage = "_foreColorArgb", DbType = "int NOT NULL", CanBeNull = false)]
		public int ForeColorArgb
		{
			get { return this._foreColorArgb; }
			set
			{
				if (this._foreColorArgb != value)
				{
					OnPropertyChanging("ForeColorArgb");
					this._foreColorArgb = value;
					OnPropertyChanged("ForeColorArgb");
				}
			}
		}

		[Column(Name = "FontName", Storage = "_fontName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
		public string FontName
		{
			get { return this._fontName; }
			set
			{
				// Normalized before the comparison, so a value that normalizes to the current one
				// raises no notification.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (this._fontName != value)
				{
					OnPropertyChanging("FontName");
					this._fontName = value;
					OnPropertyChanged("FontName");
				}
			}
		}

		[Column(Name = "Size", Storage = "_size", DbType = "int NOT NULL", CanBeNull = false)]
		public int Size
		{
			get { return this._size; }
			set
			{
				if (this._size != value)
				{
					OnPropertyChanging("Size");
					this._size = value;
					OnPropertyChanged("Size");
				}
			}
		}

		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		public override Type GetEntityType()
		{
			return _type;
		}

		#region Methods

		/// <summary>
		/// A null row version is taken to mean the row has not been stored yet.
		/// </summary>
		public bool IsInsert()
		{
			return _rowVersion == null;
		}

		/// <summary>
		/// Clearing the row version makes IsInsert return true, so the entity is treated as new;
		/// FontInfoId is left as it is.
		/// </summary>
		public void MarkAsNew()
		{
			_rowVersion = null;
		}

		public void Reset()
		{
			// Only the base class's modified flag is cleared; field values are untouched.
			IsModified = false;
		}

		public FontInfo Clone()
		{
			// Shallow copy: the clone keeps FontInfoId and the row version, so IsInsert gives the
			// same answer as on the source until MarkAsNew is called on the clone.
			FontInfo clone = (FontInfo)MemberwiseClone();
			return clone;
		}

		private void UpdateChildrensPrimaryKey()
		{
		}

		#endregion
	}
}
