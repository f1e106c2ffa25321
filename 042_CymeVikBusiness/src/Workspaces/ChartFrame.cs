/*
 * Maps one row of dbo.ChartFrame to an object through LINQ to SQL column attributes. Colors are
 * stored as ARGB integers and exposed as Color through wrapper properties, and the frame type is
 * an enum over its integer id. Each mapped setter raises PropertyChanging and PropertyChanged only
 * when the value really changes, which marks the entity modified. The database row version decides
 * whether a save is an insert.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using System.Drawing;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Workspaces;

namespace CymeVik.Business.Workspaces
{
	[Table(Name = "dbo.ChartFrame")]
	public class ChartFrame : PersistenceBase
	{
		/// <summary>
		/// Singleton holding one PropertyMetadata per mapped column; the private constructor leaves
		/// Instance as the only way to reach it.
		/// </summary>
		public class ClassMetadata
		{
			public static ClassMetadata Instance
			{
				get { return _instance; }
			}
			public PropertyMetadata ChartDefinitionId = new PropertyMetadata("ChartDefinitionId", true, null, typeof(int));
			public PropertyMetadata BackColorArgb = new PropertyMetadata("BackColorArgb", true, null, typeof(int));
			public PropertyMetadata BorderColorArgb = new PropertyMetadata("BorderColorArgb", true, null, typeof(int));
			public PropertyMetadata ForeColorArgb = new PropertyMetadata("ForeColorArgb", true, null, typeof(int));
			public PropertyMetadata HasShadow = new PropertyMetadata("HasShadow", true, null, typeof(bool));
			public PropertyMetadata ChartFrameTypeId = new PropertyMetadata("ChartFrameTypeId", true, null, typeof(int));
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(byte[]));

			private ClassMetadata()
			{
			}

			private static readonly ClassMetadata _instance = new ClassMetadata();
		}

		private static readonly Type _type = (typeof(ChartFrame));
		private int _chartDefinitionId;
		private int _backColorArgb;
		private int _borderColorArgb;
		private int _foreColorArgb;
		private bool _hasShadow;
		private int _chartFrameTypeId;
		/// <summary>
		/// IsVersion makes this the concurrency token LINQ to SQL checks on update, and
		/// IsDbGenerated means the database supplies it; IsInsert treats a null value as a row not
		/// yet stored.
		/// </summary>
		[Column(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false)]
		private System.Data.Linq.Binary _rowVersion;

		/// <summary>
		/// Goes through BackColorArgb so the change events fire; red, for example, is stored as
		/// -65536 (0xFFFF0000). The getter returns an unnamed Color, so == against a named color
		/// such as Color.Red is false even when the ARGB values match.
		/// </summary>
		public System.Drawing.Color BackColor
		{
			get { return Color.FromArgb(BackColorArgb); }
			set { BackColorArgb = value.ToArgb(); }
		}
		public System.Drawing.Color BorderColor
		{
			get { return Color.FromArgb(BorderColorArgb); }
			set { BorderColorArgb = value.ToArgb(); }
		}
		public System.Drawing.Color ForeColor
		{
			get { return Color.FromArgb(ForeColorArgb); }
			set { ForeColorArgb = value.ToArgb(); }
		}
		/// <summary>
		/// The cast does no range check, so an id with no matching ChartFrameType member comes back
		/// as an undefined enum value.
		/// </summary>
		public ChartFrameType Type
		{
			get { return (ChartFrameType)(int)ChartFrameTypeId; }
			set { ChartFrameTypeId = (int)value; }
		}

		#region Factory Methods

		internal static ChartFrame Create()
		{
			return new ChartFrame();
		}

		/// <summary>
		/// Writes the fields directly rather than through the properties, so a new frame raises no
		/// events and IsModified stays false; ChartDefinitionId and ChartFrameTypeId stay 0.
		/// </summary>
		private void OnCreated()
		{
			_backColorArgb = Color.WhiteSmoke.ToArgb();
			_borderColorArgb = Color.LightSteelBlue.ToArgb();
			_foreColorArgb = Color.WhiteSmoke.ToArgb();
			_hasShadow = true;
		}
		#endregion

		public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }

		public override Type GetEntityType()
		{
			return ChartFrame._type;
		}

		[DebuggerStepThrough]
		public ChartFrame()
		{
			OnCreated();
		}

		public bool IsInsert()
		{
			return (_rowVersion == null);
		}

		/// <summary>
		/// Clearing the row version makes IsInsert true, so the next save treats this frame as a
		/// new row.
		/// </summary>
		public void MarkAsNew()
		{
			_rowVersion = (System.Data.Linq.Binary)null;
		}

		public void Reset()
		{
			IsModified = false;
		}

		/// <summary>
		/// Shallow copy: it keeps the row version, IsModified and the event subscribers, so call
		/// MarkAsNew on the copy if it is to be inserted.
		/// </summary>
		public ChartFrame Clone()
		{
			var chartFrame = (ChartFrame)MemberwiseClone();
			return chartFrame;
		}

		/// <summary>
		/// This is the only primary key column, so the table holds at most one frame per chart
		/// definition.
		/// </summary>
		[Column(Name = "ChartDefinitionId", Storage = "_chartDefinitionId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
		public int ChartDefinitionId
		{
			get { return _chartDefinitionId; }
			set
			{
				// Assigning the current value raises no events and leaves IsModified untouched;
				// the other setters follow the same pattern.
				if ((_chartDefinitionId != value))
				{
					OnPropertyChanging("ChartDefinitionId");
					_chartDefinitionId = value;
					OnPropertyChanged("ChartDefinitionId");
				}
			}
		}

		[Column(Name = "BackColorArgb", Storage = "_backColorArgb", DbType = "int NOT NULL", CanBeNull = false)]
		public int BackColorArgb
		{
			get { return _backColorArgb; }
			set
			{
				if ((_backColorArgb != value))
				{
					OnPropertyChanging("BackColorArgb");
					_backColorArgb = value;
					OnPropertyChanged("BackColorArgb");
				}
			}
		}

		[Column(Name = "BorderColorArgb", Storage = "_borderColorArgb", DbType = "int NOT NULL", CanBeNull = false)]
		public int BorderColorArgb
		{
			get { return _borderColorArgb; }
			set
			{
				if ((_borderColorArgb != value))
				{
					OnPropertyChanging("BorderColorArgb");
					_borderColorArgb = value;
					OnPropertyChanged("BorderColorArgb");
				}
			}
		}

		[Column(Name = "ForeColorArgb", Storage = "_foreColorArgb", DbType = "int NOT NULL", CanBeNull = false)]
		public int ForeColorArgb
		{
			get { return _foreColorArgb; }
			set
			{
				if ((_foreColorArgb != value))
				{
					OnPropertyChanging("ForeColorArgb");
					_foreColorArgb = value;
					OnPropertyChanged("ForeColorArgb");
				}
			}
		}

		[Column(Name = "HasShadow", Storage = "_hasShadow", DbType = "tinyint NOT NULL", CanBeNull = false)]
		public bool HasShadow
		{
			get { return _hasShadow; }
			set
			{
				if ((_hasShadow != value))
				{
					OnPropertyChanging("HasShadow");
					_hasShadow = value;
					OnPropertyChanged("HasShadow");
				}
			}
		}

		[Column(Name = "ChartFrameTypeId", Storage = "_chartFrameTypeId", DbType = "int NOT NULL", CanBeNull = false)]
		public int ChartFrameTypeId
		{
			get { return _chartFrameTypeId; }
			set
			{
				if ((_chartFrameTypeId != value))
				{
					OnPropertyChanging("ChartFrameTypeId");
					_chartFrameTypeId = value;
					OnPropertyChanged("ChartFrameTypeId");
				}
			}
		}

		private void UpdateChildrensPrimaryKey()
		{
		}
	}
}
