#pragma warning disable 1591

namespace CymeVik.Business.Workspaces
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Diagnostics;
	using CymeVik.Common.Core.Entities;


	public partial class ChartDisplayProperties
	{
		#region Extensibility Method Definitions
		partial void OnCreated();
		#endregion

		#region Fields
		
		private int _chartDefinitionId;
		
		private int _backColorFromArgb;
		
		private int _backColorToArgb;
		
		private bool _useLegend;
		
		private int _height;
		
		private int _width;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		private global::System.Data.Linq.Binary _rowVersion;

		private EntityRef<ChartFrame> _chartFrame;
		
		private EntityRef<FontInfo> _fontInfo;
		
		private EntityRef<LegendDefinition> _legendDefinition;
		#endregion
		
		#region Properties

		#region ChartDefinitionId
		[Column(Name="ChartDefinitionId", Storage="_chartDefinitionId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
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
				
					this.OnChartDefinitionIdChanged();
				}
			}
		}
		#endregion

		#region BackColorFromArgb
		[Column(Name="BackColorFromArgb", Storage="_backColorFromArgb", DbType="int NOT NULL", CanBeNull=false)]
		public int BackColorFromArgb
		{
			get
			{
				return this._backColorFromArgb;
			}
			set
			{
				if ((this._backColorFromArgb != value))
				{
		
					this.OnPropertyChanging("BackColorFromArgb");
					this._backColorFromArgb = value;
					this.OnPropertyChanged("BackColorFromArgb");
				}
			}
		}
		#endregion

		#region BackColorToArgb
		[Column(Name="BackColorToArgb", Storage="_backColorToArgb", DbType="int NOT NULL", CanBeNull=false)]
		public int BackColorToArgb
		{
			get
			{
				return this._backColorToArgb;
			}
			set
			{
				if ((this._backColorToArgb != value))
				{
		
					this.OnPropertyChanging("BackColorToArgb");
					this._backColorToArgb = value;
					this.OnPropertyChanged("BackColorToArgb");
				}
			}
		}
		#endregion

		#region UseLegend
		[Column(Name="UseLegend", Storage="_useLegend", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool UseLegend
		{
			get
			{
				return this._useLegend;
			}
			set
			{
				if ((this._useLegend != value))
				{
		
					this.OnPropertyChanging("UseLegend");
					this._useLegend = value;
					this.OnPropertyChanged("UseLegend");
				}
			}
		}
		#endregion

		#region Height
		[Column(Name="Height", Storage="_height", DbType="int NOT NULL", CanBeNull=false)]
		public int Height
		{
			get
			{
				return this._height;
			}
			set
			{
				if ((this._height != value))
				{
		
					this.OnPropertyChanging("Height");
					this._height = value;
					this.OnPropertyChanged("Height");
				}
			}
		}
		#endregion

		#region Width
		[Column(Name="Width", Storage="_width", DbType="int NOT NULL", CanBeNull=false)]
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
		#endregion

		#region ChartFrame
		[Association(Name="FK_ChartFrame_ChartDisplayProperties", Storage="_chartFrame", ThisKey="ChartDefinitionId", OtherKey="ChartDefinitionId", IsUnique=true)]
		public ChartFrame ChartFrame
		{
			get
			{
				return this._chartFrame.Entity;
			}
			set
			{
				ChartFrame previousValue = this._chartFrame.Entity;
				if ((previousValue != value))
				{
					this._chartFrame.Entity = value;
					this.OnPropertyChanged("ChartFrame");
				}
			}
		}
		#endregion

		#region FontInfo
		[Association(Name="FK_FontInfo_ChartDisplayProperties", Storage="_fontInfo", ThisKey="ChartDefinitionId", OtherKey="ChartDefinitionId", IsUnique=true)]
		public FontInfo FontInfo
		{
			get
			{
				return this._fontInfo.Entity;
			}
			set
			{
				FontInfo previousValue = this._fontInfo.Entity;
				if ((previousValue != value))
				{
					this._fontInfo.Entity = value;
					this.OnPropertyChanged("FontInfo");
				}
			}
		}
		#endregion

		#region LegendDefinition
		[Association(Name="FK_LegendDefinition_ChartDisplayProperties", Storage="_legendDefinition", ThisKey="ChartDefinitionId", OtherKey="ChartDefinitionId", IsUnique=true)]
		public LegendDefinition LegendDefinition
		{
			get
			{
				return this._legendDefinition.Entity;
			}
			set
			{
				LegendDefinition previousValue = this._legendDefinition.Entity;
				if ((previousValue != value))
				{
					this._legendDefinition.Entity = value;
					this.OnPropertyChanged("LegendDefinition");
				}
			}
		}
		#endregion

		#region UpdateChildrensPrimaryKey
		/// <summary>
		/// Updates all child objects with the values of the primary key.
		/// This method is called whenever a parent has it's primary key reset.
		/// </summary>
		private void UpdateChildrensPrimaryKey()
		{
		}
		#endregion
		#endregion

		#region Methods

		#region Constructor
		[DebuggerStepThrough]
		public ChartDisplayProperties()
		{
			this._chartFrame = default(EntityRef<ChartFrame>);
			this._fontInfo = default(EntityRef<FontInfo>);
			this._legendDefinition = default(EntityRef<LegendDefinition>);
			OnCreated();
		}
		#endregion

		#region IsInsert
		/// <summary>
		/// Used by the DataLayer to determine if this record needs 
		/// to be inserted or updated.
		/// </summary>
		public bool IsInsert()
		{
			return this._rowVersion == null;
		}
		#endregion

		#region MarkAsNew
		/// <summary>
		/// Causes all levels of the object graph to be updated when SaveAll is called on the DataManager.
		/// </summary>
		public void MarkAsNew()
		{
			this._rowVersion = null;
			this._chartFrame.Entity.MarkAsNew();
			this._fontInfo.Entity.MarkAsNew();
			this._legendDefinition.Entity.MarkAsNew();
		}
		#endregion

		#region Reset
		/// <summary>
		/// Resets IsModified of the current table and child tables to false.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
			this._chartFrame.Entity.Reset();
			this._fontInfo.Entity.Reset();
			this._legendDefinition.Entity.Reset();
		}
		#endregion

		#region Clone
		public ChartDisplayProperties Clone()
		{
			ChartDisplayProperties clone = (ChartDisplayProperties)this.MemberwiseClone();
			clone.ChartFrame = this.ChartFrame.Clone();
			clone.FontInfo = this.FontInfo.Clone();
			clone.LegendDefinition = this.LegendDefinition.Clone();
			return clone;
		}
		#endregion
		#endregion

		#region ClassMetadata
		public class ClassMetadata
		{
			private static readonly ClassMetadata _instance = new ClassMetadata();

			public static ClassMetadata Instance
			{
				get
				{
					return _instance;
				}
			}

			public PropertyMetadata ChartDefinitionId = new PropertyMetadata("ChartDefinitionId", true, (int?)null, typeof(int));
			public PropertyMetadata BackColorFromArgb = new PropertyMetadata("BackColorFromArgb", true, (int?)null, typeof(int));
			public PropertyMetadata BackColorToArgb = new PropertyMetadata("BackColorToArgb", true, (int?)null, typeof(int));
			public PropertyMetadata UseLegend = new PropertyMetadata("UseLegend", true, (int?)null, typeof(bool));
			public PropertyMetadata Height = new PropertyMetadata("Height", true, (int?)null, typeof(int));
			public PropertyMetadata Width = new PropertyMetadata("Width", true, (int?)null, typeof(int));
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, (int?)null, typeof(byte[]));

			private ClassMetadata()
			{
			}
		}
		#endregion
	}

}
#pragma warning restore 1591
