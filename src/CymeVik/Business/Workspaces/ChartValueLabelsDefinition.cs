/*
 * Holds the value-label settings for one chart definition, mapped to
 * dbo.ChartValueLabelsDefinition: colour, visibility and width, keyed by ChartDefinitionId. Color
 * converts to and from the stored ARGB int, and IsInsert, MarkAsNew, Reset and Clone track
 * persistence state as the group entities do, but with no child rows to cascade to.
 */
using System;
using System.Data.Linq;
using System.Diagnostics;

using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Workspaces
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ChartValueLabelsDefinition")]
	public class ChartValueLabelsDefinition : PersistenceBase
	{
		/// <summary>
		/// Setting stores value.ToArgb() through ColorArgb, so change events fire only when the
		/// packed int changes; for example Color.Red becomes -65536 and FromArgb turns it back into
		/// opaque red.
		/// </summary>
		public System.Drawing.Color Color
		{
			get
			{
				return System.Drawing.Color.FromArgb(ColorArgb);
			}

			set
			{
				ColorArgb = value.ToArgb();
			}
		}
		/// <summary>
		/// Returns a fresh instance with Visible false, Width 0, ChartDefinitionId 0 and ColorArgb
		/// 0, which Color reads as fully transparent black.
		/// </summary>
		internal static ChartValueLabelsDefinition Create()
		{
			return new ChartValueLabelsDefinition();
		}

		#region Entity Metadata
		
		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		//Holds the entity type for this instance
		static readonly Type _type = typeof(ChartValueLabelsDefinition);

		public override System.Type GetEntityType()
		{
			return _type;
		}
		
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
			/// All five columns pass true as the second argument, matching their NOT NULL
			/// declarations.
			/// </summary>
			public PropertyMetadata ChartDefinitionId = new PropertyMetadata("ChartDefinitionId", true, null, typeof(int), false);
			public PropertyMetadata ColorArgb = new PropertyMetadata("ColorArgb", true, null, typeof(int), false);
			public PropertyMetadata Visible = new PropertyMetadata("Visible", true, null, typeof(bool), false);
			public PropertyMetadata Width = new PropertyMetadata("Width", true, null, typeof(int), false);
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary), false);

			private ClassMetadata()
			{
			}
			
			private static readonly ClassMetadata _instance = new ClassMetadata();
		}
		
		#endregion
		
		
		
		#region Private

		private int _chartDefinitionId;

		private int _colorArgb;

		private bool _visible;

		private int _width;

		/// <summary>
		/// Starts at DefaultRowVersion so a new instance reports IsInsert until a stored version is
		/// set.
		/// </summary>
		private Binary _rowVersion = DefaultRowVersion;

		#endregion
		
		[DebuggerStepThrough]
		public ChartValueLabelsDefinition()
		{
		}
		
		/// <summary>
		/// Null or the default row version means the row has not been saved yet.
		/// </summary>
		public bool IsInsert()
		{
			return _rowVersion == null || _rowVersion == DefaultRowVersion;
		}
		
		/// <summary>
		/// There are no child rows, so unlike ChartItemGroupDefinition.MarkAsNew nothing is
		/// cascaded.
		/// </summary>
		public void MarkAsNew()
		{
			_rowVersion = DefaultRowVersion; //Set the default version so IsInsert returns true
		}

		public void Reset()
		{
			IsModified = false;
		}

		/// <summary>
		/// Copies every field, including ChartDefinitionId and RowVersion, so the clone keys to the
		/// same chart and reports the same IsInsert state.
		/// </summary>
		public ChartValueLabelsDefinition Clone()
		{
			return (ChartValueLabelsDefinition) this.MemberwiseClone();
		}

		/// <summary>
		/// Unlike the identity keys of the group entities, this key is not database generated, so
		/// its value is whatever is set here; the key allows one row per chart definition id.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ChartDefinitionId", Storage="_chartDefinitionId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ColorArgb", Storage="_colorArgb", DbType="int NOT NULL", CanBeNull=false)]
		public int ColorArgb
		{
			get
			{
				return this._colorArgb;
			}
			set
			{
				if ((this._colorArgb != value))
				{
					this.OnPropertyChanging("ColorArgb");
					this._colorArgb = value;
					this.OnPropertyChanged("ColorArgb");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="Visible", Storage="_visible", DbType="bit NOT NULL", CanBeNull=false)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="Width", Storage="_width", DbType="int NOT NULL", CanBeNull=false)]
		public int Width
		{
			get
			{
				return this._width;
			}
			set
			{
				if ((this._width != value))
				{
					this.OnPropertyChanging("Width");
					this._width = value;
					this.OnPropertyChanged("Width");
				}
			}
		}
		
		/// <summary>
		/// IsVersion makes this the concurrency token LINQ to SQL checks on update; null or
		/// DefaultRowVersion makes IsInsert return true.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		public Binary RowVersion
		{
			get
			{
				return this._rowVersion;
			}

            set
			{
				if ((_rowVersion != value))
				{
					this.OnPropertyChanging("RowVersion");
					this._rowVersion = value;
					this.OnPropertyChanged("RowVersion");
				}
			}
		}
	}
}
#pragma warning restore 1591
