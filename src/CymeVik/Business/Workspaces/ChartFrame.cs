/*
 * Maps one row of the dbo.ChartFrame table through LINQ to SQL attributes: a chart's frame
 * colours, shadow flag and frame type, keyed by ChartDefinitionId. Colours and the type are stored
 * as ints and exposed again as Color and ChartFrameType by wrapper properties that read and write
 * the mapped properties, so changes made either way go through the same notifying setters. A new
 * instance gets default colours and a shadow, and starts at the default row version, which
 * IsInsert reads to decide whether the row still needs inserting. MarkAsNew restores that state,
 * and Clone copies all fields.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using System.Drawing;
using CymeVik.Common.Core.Workspaces;

namespace CymeVik.Business.Workspaces
{
	[Table(Name="dbo.ChartFrame")]
	public class ChartFrame : PersistenceBase
	{
		/// <summary>
		/// ChartDefinitionId is the only primary key column, so at most one frame row exists per
		/// chart definition. Each setter in this class raises the changing and changed
		/// notifications only when the new value differs, so assigning the current value does
		/// nothing.
		/// </summary>
		[Column(Name="ChartDefinitionId", Storage="_chartDefinitionId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int ChartDefinitionId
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

		[Column(Name="BackColorArgb", Storage="_backColorArgb", DbType="int NOT NULL", CanBeNull=false)]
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

		[Column(Name="BorderColorArgb", Storage="_borderColorArgb", DbType="int NOT NULL", CanBeNull=false)]
		public int BorderColorArgb
		{
			get
			{
				return _borderColorArgb;
			}
			set
			{
				if (_borderColorArgb != value)
				{
					OnPropertyChanging("BorderColorArgb");
					_borderColorArgb = value;
					OnPropertyChanged("BorderColorArgb");
				}
			}
		}

		[Column(Name="ForeColorArgb", Storage="_foreColorArgb", DbType="int NOT NULL", CanBeNull=false)]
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

		[Column(Name="HasShadow", Storage="_hasShadow", DbType="bit NOT NULL", CanBeNull=false)]
		public bool HasShadow
		{
			get
			{
				return _hasShadow;
			}
			set
			{
				if (_hasShadow != value)
				{
					OnPropertyChanging("HasShadow");
					_hasShadow = value;
					OnPropertyChanged("HasShadow");
				}
			}
		}

		[Column(Name="ChartFrameTypeId", Storage="_chartFrameTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public int ChartFrameTypeId
		{
			get
			{
				return _chartFrameTypeId;
			}
			set
			{
				if (_chartFrameTypeId != value)
				{
					OnPropertyChanging("ChartFrameTypeId");
					_chartFrameTypeId = value;
					OnPropertyChanged("ChartFrameTypeId");
				}
			}
		}

		/// <summary>
		/// Timestamp column that the database generates; with IsVersion set, LINQ to SQL reads it
		/// back after writes and compares it on update to detect concurrent changes. Binary
		/// compares by content in the setter's check.
		/// </summary>
		[Column(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		public System.Data.Linq.Binary RowVersion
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
    
		#region Extended Properties    

		/// <summary>
		/// FromArgb rebuilds a colour from the packed int, so a named colour such as WhiteSmoke
		/// comes back with the same ARGB value but not as a named Color, and Color equality against
		/// Color.WhiteSmoke is false; compare ToArgb values instead.
		/// </summary>
		public Color BackColor
		{
			get { return Color.FromArgb(this.BackColorArgb); }
			set { this.BackColorArgb = value.ToArgb(); }
		}

		public Color BorderColor
		{
			get { return Color.FromArgb(this.BorderColorArgb); }
			set { this.BorderColorArgb = value.ToArgb(); }
		}

		public Color ForeColor
		{
			get { return Color.FromArgb(this.ForeColorArgb); }
			set { this.ForeColorArgb = value.ToArgb(); }
		}

		/// <summary>
		/// Plain integer cast in both directions: a stored id with no matching ChartFrameType
		/// member still casts without error.
		/// </summary>
		public ChartFrameType Type
		{
			get { return (ChartFrameType)this.ChartFrameTypeId; }
			set { this.ChartFrameTypeId = (int)value; }
		}


		#endregion

		internal static ChartFrame Create()
		{
			return new ChartFrame();
		}

		#region Persistence Members
  
		/// <summary>
		/// Returns the one shared ClassMetadata instance, so reading it allocates nothing per
		/// object.
		/// </summary>
		public ChartFrame.ClassMetadata Metadata { get { return ChartFrame.ClassMetadata.Instance; } }

		public override System.Type GetEntityType()
		{
			return _type;
		}
    
		/// <summary>
		/// Writes the fields directly rather than through the properties, so setting these defaults
		/// raises no change notifications.
		/// </summary>
		private void OnCreated()
		{
			_backColorArgb = Color.WhiteSmoke.ToArgb();
			_borderColorArgb = Color.LightSteelBlue.ToArgb();
			_foreColorArgb = Color.WhiteSmoke.ToArgb();
			_hasShadow = true;
		}

		/// <summary>
		/// Singleton: the private constructor leaves the static _instance as the only object,
		/// created once when the type is initialised.
		/// </summary>
		public class ClassMetadata
		{
			public static ClassMetadata Instance { get { return _instance; } }

			public PropertyMetadata ChartDefinitionId = new PropertyMetadata("ChartDefinitionId", true, null, typeof(int), false);
			public PropertyMetadata BackColorArgb = new PropertyMetadata("BackColorArgb", true, null, typeof(int), false);
			public PropertyMetadata BorderColorArgb = new PropertyMetadata("BorderColorArgb", true, null, typeof(int), false);
			public PropertyMetadata ForeColorArgb = new PropertyMetadata("ForeColorArgb", true, null, typeof(int), false);
			public PropertyMetadata HasShadow = new PropertyMetadata("HasShadow", true, null, typeof(bool), false);
			public PropertyMetadata ChartFrameTypeId = new PropertyMetadata("ChartFrameTypeId", true, null, typeof(int), false);
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(System.Data.Linq.Binary), false);
      
			private static readonly ClassMetadata _instance = new ClassMetadata();

			private ClassMetadata()
			{
			}
		}  
		#endregion      

		private int _chartDefinitionId;
		private int _backColorArgb;
		private int _borderColorArgb;
		private int _foreColorArgb;
		private bool _hasShadow;
		private int _chartFrameTypeId;
		/// <summary>
		/// Starting at DefaultRowVersion makes IsInsert true for every freshly constructed frame
		/// until the database supplies a timestamp.
		/// </summary>
		private System.Data.Linq.Binary _rowVersion = DefaultRowVersion;

		private static readonly System.Type _type = typeof(ChartFrame);
		public ChartFrame()
		{
			OnCreated();
		}

		/// <summary>
		/// True when the row has no database timestamp yet, that is when the version is null or
		/// still equal by content to DefaultRowVersion.
		/// </summary>
		public bool IsInsert()
		{
			return (_rowVersion == null) || (_rowVersion == PersistenceBase.DefaultRowVersion);
		}

		/// <summary>
		/// Puts the frame back into the insert state, so the next IsInsert returns true.
		/// </summary>
		public void MarkAsNew()
		{
			_rowVersion = PersistenceBase.DefaultRowVersion;
		}

		public void Reset()
		{
			// Only clears the modified flag; field values are kept.
			IsModified = false;
		}

		/// <summary>
		/// Shallow copy: the copy keeps the same key and the same row version reference, so
		/// IsInsert gives the same answer on both.
		/// </summary>
		public ChartFrame Clone()
		{
			return (ChartFrame)this.MemberwiseClone();
		}
	}
}
