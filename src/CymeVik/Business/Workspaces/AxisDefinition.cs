/*
 * Maps one chart axis to a row of dbo.AxisDefinition through LINQ to SQL attributes, with a
 * one-to-one FontInfo child linked by AxisDefinitionId. The mapped setters raise change
 * notifications only when the value differs, and the id setter copies a new id down to the
 * FontInfo. Every new instance starts with a new FontInfo and GlobalId, and the row version tells
 * Save whether to insert. MarkAsNew, Reset and Clone also apply to the FontInfo child, and
 * ClassMetadata describes each column's name, nullability, length and type.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Business = CymeVik.Business;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Workspaces;
namespace CymeVik.Business.Workspaces
{
	[Table(Name="dbo.AxisDefinition")]
	public class AxisDefinition : Business.Core.PersistenceBase
	{
		private Int32 _axisDefinitionId;

		private Int32 _chartDefinitionId;

		private Int32 _axisDefinitionTypeId;

		private Nullable<Int32> _labelRotationAngle;

		private String _axisTitle;

		/// <summary>
		/// Each instance gets its own new identifier when constructed, before anything is saved.
		/// </summary>
		private Guid _globalId = Guid.NewGuid();

		/// <summary>
		/// DefaultRowVersion marks a row not yet stored, and IsInsert depends on it.
		/// </summary>
		private Binary _rowVersion = DefaultRowVersion;

		private EntityRef<FontInfo> _fontInfo;


		/// <summary>
		/// Chains to the parameterless constructor, so the FontInfo child exists first; the enum is
		/// stored as its integer id.
		/// </summary>
		public AxisDefinition(Int32 chartDefinitionId, AxisDefinitionType axisDefinitionType)
			: this() 
		{
			_chartDefinitionId = chartDefinitionId;
			_axisDefinitionTypeId = (int)axisDefinitionType;
		}

		public AxisDefinition.ClassMetadata Metadata { get { return ClassMetadata.Instance; } }

		public override Type GetEntityType()
		{
			return _type;
		}

		#region Extensibility

		#region Constructor
		[global::System.Diagnostics.DebuggerStepThrough]
		public AxisDefinition()
		{
			// OnCreated replaces this at once with a reference to a new FontInfo, so FontInfo is
			// not null after construction.
			_fontInfo = default(EntityRef<FontInfo>);
			OnCreated();
		}
		#endregion

		/// <summary>
		/// Do not call this method from anywhere other than Save().
		/// </summary>
		public bool IsInsert()
		{
			// A null or default row version means the database has not assigned one yet, so the
			// save must insert.
			return this._rowVersion == null || this._rowVersion == DefaultRowVersion;
		}

		/// <summary>
		/// Sets the object state so that the next save will insert it into the database.
		/// </summary>
		public void MarkAsNew()
		{
			// Going back to the default makes IsInsert true again; the FontInfo child is marked
			// too, so it is inserted along with its parent.
			_rowVersion = DefaultRowVersion;

			_fontInfo.Entity.MarkAsNew();
		}


		public void Reset()
		{
			// Clears the modified flag here and then in the child.
			this.IsModified = false;

			_fontInfo.Entity.Reset();
		}


		public AxisDefinition Clone()
		{
			// MemberwiseClone copies the EntityRef too, so both objects would share one FontInfo;
			// replacing it with a clone gives the copy its own. AxisDefinitionId, GlobalId and
			// RowVersion are copied unchanged.
			var clone = (AxisDefinition)this.MemberwiseClone();

			clone.FontInfo = this.FontInfo.Clone();
			
			return clone;
		}
		#endregion

		#region Properties (8)

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "AxisDefinitionId", Storage = "_axisDefinitionId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
		public Int32 AxisDefinitionId
		{
			get
			{
				return this._axisDefinitionId;
			}
			set
			{
				// Nothing happens when the value is unchanged, so assigning the same id raises no
				// events and leaves the child as it is.
				if ((this._axisDefinitionId != value))
				{ 
					this.OnPropertyChanging("AxisDefinitionId");
					this._axisDefinitionId = value;
					// Runs between the changing and changed notifications, so the FontInfo foreign
					// key matches the new id, for example when the database assigns the identity
					// on insert.
					UpdateChildrensPrimaryKey();
					this.OnPropertyChanged("AxisDefinitionId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "ChartDefinitionId", Storage = "_chartDefinitionId", DbType = "int NOT NULL", CanBeNull = false)]
		public Int32 ChartDefinitionId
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="AxisDefinitionTypeId", Storage="_axisDefinitionTypeId", DbType="int NOT NULL", CanBeNull=false)]
		public int AxisDefinitionTypeId
		{
			get
			{
				return this._axisDefinitionTypeId;
			}
			set
			{
				if ((_axisDefinitionTypeId != value))
				{
					OnPropertyChanging("AxisDefinitionTypeId");
					_axisDefinitionTypeId = value;
					OnPropertyChanged("AxisDefinitionTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "LabelRotationAngle", Storage = "_labelRotationAngle", DbType = "int")]
		public Nullable<Int32> LabelRotationAngle
		{
			get
			{
				return this._labelRotationAngle;
			}
			set
			{
				if ((this._labelRotationAngle != value))
				{ 
					this.OnPropertyChanging("LabelRotationAngle");
					this._labelRotationAngle = value;
					this.OnPropertyChanged("LabelRotationAngle");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "AxisTitle", Storage = "_axisTitle", DbType = "varchar(80)")]
		public String AxisTitle
		{
			get
			{
				return this._axisTitle;
			}
			set
			{
				// The value is normalized before the comparison, so both the change check and the
				// stored title use the normalized form.
				value = StringUtils.TrimAndNullOutEmptyString(value);

				if ((this._axisTitle != value))
				{ 
					this.OnPropertyChanging("AxisTitle");
					this._axisTitle = value;
					this.OnPropertyChanged("AxisTitle");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="GlobalId", Storage="_globalId", DbType="uniqueidentifier NOT NULL", CanBeNull=false)]
		public System.Guid GlobalId
		{
			get
			{
				return this._globalId;
			}
			set
			{
				if ((_globalId != value))
				{
					OnPropertyChanging("GlobalId");
					_globalId = value;
					OnPropertyChanged("GlobalId");
				}
			}
		}
		
		/// <summary>
		/// IsVersion makes LINQ to SQL use this column for optimistic concurrency checks on updates
		/// and refresh it after saves.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false)]
		public global::System.Data.Linq.Binary RowVersion
		{
			get
			{
				return this._rowVersion;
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



        private void UpdateChildrensPrimaryKey()
        {
            // Sets the child's foreign key to this axis's id; the constructors make sure FontInfo
            // is present.
            this.FontInfo.AxisDefinitionId = this.AxisDefinitionId;
        }

		/// <summary>
		/// IsUnique marks a one-to-one link, with the font row found by a matching
		/// AxisDefinitionId. The setter raises only OnPropertyChanged.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_FontInfo_AxisDefinition", Storage="_fontInfo", ThisKey="AxisDefinitionId", OtherKey="AxisDefinitionId", IsUnique=true)]
		public Business.Workspaces.FontInfo FontInfo
		{
			get
			{
				return this._fontInfo.Entity;
			}
			set
			{
				if ((this._fontInfo.Entity != value))
				{
					this._fontInfo.Entity = value;
					this.OnPropertyChanged("FontInfo");
				}
			}
		}
		#endregion Properties

		#region Methods (1)

		private void OnCreated()
		{
			// FontInfo.Create supplies a new FontInfo for each new axis.
			_fontInfo = new EntityRef<Business.Workspaces.FontInfo>(Business.Workspaces.FontInfo.Create());
		}
		#endregion Methods

		private static readonly System.Type _type = typeof(AxisDefinition);

		#region Metadata

		/// <summary>
		/// Enables accessing entity metadata in a loosely coupled manner. This class allows you to write code such as: Customer.Metadata.CustomerId.Name.
		/// </summary>
		public class ClassMetadata
		{

			/// <summary>
			/// The single shared instance, created once by the static field initializer below.
			/// </summary>
			public static ClassMetadata Instance { get { return _instance; } }


			/// <summary>
			/// The arguments follow the column mappings: the flag is true for NOT NULL columns, and
			/// AxisTitle carries its varchar length of 80.
			/// </summary>
			public PropertyMetadata AxisDefinitionId = new PropertyMetadata("AxisDefinitionId", true, null, typeof(int), false);


			public PropertyMetadata ChartDefinitionId = new PropertyMetadata("ChartDefinitionId", true, null, typeof(int), false);


			public PropertyMetadata AxisDefinitionTypeId = new PropertyMetadata("AxisDefinitionTypeId", true, null, typeof(int), false);


			public PropertyMetadata LabelRotationAngle = new PropertyMetadata("LabelRotationAngle", false, null, typeof(int), false);


			public PropertyMetadata AxisTitle = new PropertyMetadata("AxisTitle", false, 80, typeof(string), false);


			public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid), false);


			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary), false);
		
			private ClassMetadata()
			{
			}

			// Specify singleton instance.
			private static readonly ClassMetadata _instance = new ClassMetadata();
		}
		#endregion Metadata
	}
}
