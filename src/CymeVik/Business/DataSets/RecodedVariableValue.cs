/*
 * Maps one recoded value of a data-set output variable to the dbo.RecodedVariableValue table, and
 * owns the element rows that belong to it. Setting its own ID or DataSetOutputVariableId pushes
 * the new value to every child element, and adding a child gives it both keys. Removing a child
 * that is already saved moves it into a deleted list for later handling, while removing an unsaved
 * child just drops it. RowVersion decides whether the row counts as an insert, and MarkAsNew,
 * Reset and Clone each act on the children as well. It also serves as a pick-list element through
 * its ID and numeric value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using EntityUtils = CymeVik.Common.Core.Entities.EntityUtils;

namespace CymeVik.Business.DataSets
{
	[Table( Name = "dbo.RecodedVariableValue" )]
	public class RecodedVariableValue : PersistenceBase, IComparable<RecodedVariableValue>, IOrderedEntity, IPickListElement
	{
		/// <summary>
		/// The child EntitySet must exist before any other member touches
		/// RecodedVariableValueElementList, because its add and remove callbacks keep the child
		/// keys and the deleted list in step.
		/// </summary>
		[DebuggerStepThrough]
		public RecodedVariableValue()
		{
			CreateNewRecodedVariableValueElementList();
		}

		#region Properties

		public ClassMetadata Metadata
		{
			get
			{
				return ClassMetadata.Instance;
			}
		}

		private int _recodedVariableValueId;
		/// <summary>
		/// A changed ID is copied to every child's RecodedVariableValueId before PropertyChanged is
		/// raised.
		/// </summary>
		[Column( Name = "RecodedVariableValueId", Storage = "_recodedVariableValueId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false )]
		public int RecodedVariableValueId
		{
			get
			{
				return _recodedVariableValueId;
			}
			set
			{
				if ( _recodedVariableValueId != value )
				{
					OnPropertyChanging( "RecodedVariableValueId" );
					_recodedVariableValueId = value;
					UpdateChildrensPrimaryKey();
					OnPropertyChanged( "RecodedVariableValueId" );
				}
			}
		}

		private int _dataSetOutputVariableId;
		[Column( Name = "DataSetOutputVariableId", Storage = "_dataSetOutputVariableId", DbType = "int NOT NULL", CanBeNull = false )]
		public int DataSetOutputVariableId
		{
			get
			{
				return _dataSetOutputVariableId;
			}
			set
			{
				if ( _dataSetOutputVariableId != value )
				{
					OnPropertyChanging( "DataSetOutputVariableId" );
					_dataSetOutputVariableId = value;
					OnPropertyChanged( "DataSetOutputVariableId" );
					// Runs after PropertyChanged, copying the new ID to each child element.
					OnDataSetOutputVariableIdChanged();
				}
			}
		}

		private double _recodedVariableValueMember;
		/// <summary>
		/// Held as a double in memory and mapped to a decimal column.
		/// </summary>
		[Column( Name = "RecodedVariableValue", Storage = "_recodedVariableValueMember", DbType = "decimal NOT NULL", CanBeNull = false )]
		public double RecodedVariableValueMember
		{
			get
			{
				return _recodedVariableValueMember;
			}
			set
			{
				if ( _recodedVariableValueMember != value )
				{
					OnPropertyChanging( "RecodedVariableValueMember" );
					_recodedVariableValueMember = value;
					OnPropertyChanged( "RecodedVariableValueMember" );
				}
			}
		}

		private string _displayName;
		[Column( Name = "DisplayName", Storage = "_displayName", DbType = "varchar(256) NOT NULL", CanBeNull = false )]
		public string DisplayName
		{
			get
			{
				return _displayName;
			}
			set
			{
				// The value is normalized by StringUtils.TrimAndNullOutEmptyString before the
				// comparison, so a value that normalizes to the stored one raises no change
				// events.
				value = StringUtils.TrimAndNullOutEmptyString( value );
				if ( _displayName != value )
				{
					OnPropertyChanging( "DisplayName" );
					_displayName = value;
					OnPropertyChanged( "DisplayName" );
				}
			}
		}

		private int _displayOrder;
		[Column( Name = "DisplayOrder", Storage = "_displayOrder", DbType = "int NOT NULL", CanBeNull = false )]
		public int DisplayOrder
		{
			get
			{
				return _displayOrder;
			}
			set
			{
				if ( _displayOrder != value )
				{
					OnPropertyChanging( "DisplayOrder" );
					_displayOrder = value;
					OnPropertyChanged( "DisplayOrder" );
				}
			}
		}

		private bool _isMissingValue;
		[Column( Name = "IsMissingValue", Storage = "_isMissingValue", DbType = "bit NOT NULL", CanBeNull = false )]
		public bool IsMissingValue
		{
			get
			{
				return _isMissingValue;
			}
			set
			{
				if ( _isMissingValue != value )
				{
					OnPropertyChanging( "IsMissingValue" );
					_isMissingValue = value;
					OnPropertyChanged( "IsMissingValue" );
				}
			}
		}

		/// <summary>
		/// Every new instance gets a fresh Guid; Clone copies this field, so a clone keeps the same
		/// GlobalId.
		/// </summary>
		private Guid _globalId = Guid.NewGuid();
		[Column( Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false )]
		public Guid GlobalId
		{
			get
			{
				return _globalId;
			}
			set
			{
				if ( _globalId != value )
				{
					OnPropertyChanging( "GlobalId" );
					_globalId = value;
					OnPropertyChanged( "GlobalId" );
				}
			}
		}

		/// <summary>
		/// Starting at DefaultRowVersion is what makes IsInsert true for an instance that has never
		/// been loaded.
		/// </summary>
		private Binary _rowVersion = DefaultRowVersion;
		[Column( Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false )]
		public Binary RowVersion
		{
			get
			{
				return _rowVersion;
			}
			set
			{
				if ( _rowVersion != value )
				{
					OnPropertyChanging( "RowVersion" );
					_rowVersion = value;
					OnPropertyChanged( "RowVersion" );
				}
			}
		}

		#endregion

		#region Private Functions

		private void UpdateChildrensPrimaryKey()
		{
			foreach ( RecodedVariableValueElement child in RecodedVariableValueElementList )
			{
				child.RecodedVariableValueId = RecodedVariableValueId;
			}
		}

		#endregion

		#region RecodedVariableValueElementList Properties, Functions, etc.

		private void CreateNewRecodedVariableValueElementList()
		{
			_recodedVariableValueElementList = new EntitySet<RecodedVariableValueElement>( new Action<RecodedVariableValueElement>( RecodedVariableValueElementList_OnAdd ),
			                                                                               new Action<RecodedVariableValueElement>( RecodedVariableValueElementList_OnRemove ) );
		}

		private EntitySet<RecodedVariableValueElement> _recodedVariableValueElementList;
		[Association( Name = "FK_RecodedVariableValueElement_RecodedVariableValue", Storage = "_recodedVariableValueElementList", OtherKey = "RecodedVariableValueId", ThisKey = "RecodedVariableValueId" )]
		public EntitySet<RecodedVariableValueElement> RecodedVariableValueElementList
		{
			get
			{
				return _recodedVariableValueElementList;
			}
			set
			{
				// Assign replaces the contents of the existing EntitySet, so the callbacks
				// attached in CreateNewRecodedVariableValueElementList stay in place.
				_recodedVariableValueElementList.Assign( value );
			}
		}

		/// <summary>
		/// Children removed from the list that were already saved; Reset clears it.
		/// </summary>
		internal List<RecodedVariableValueElement> DeletedRecodedVariableValueElementList
		{
			get { return _deletedRecodedVariableValueElementList; }
		}

		private List<RecodedVariableValueElement> _deletedRecodedVariableValueElementList = new List<RecodedVariableValueElement>();

		[DebuggerStepThrough]
		private void RecodedVariableValueElementList_OnAdd( RecodedVariableValueElement entity )
		{
			// A newly added child gets this value's ID and DataSetOutputVariableId through
			// OnRecodedVariableValueElementAdded.
			entity.RecodedVariableValueId = _recodedVariableValueId;
			OnRecodedVariableValueElementAdded( entity );
		}

		[DebuggerStepThrough]
		private void RecodedVariableValueElementList_OnRemove( RecodedVariableValueElement entity )
		{
			// An unsaved child has no database row, so it is not added to the deleted list.
			if ( !entity.IsInsert() )
			{
				_deletedRecodedVariableValueElementList.Add( entity );
			}
		}

		#endregion

		#region Private Functions (Slave Behavior)

		private void OnDataSetOutputVariableIdChanged()
		{
			foreach ( RecodedVariableValueElement recodedVariableValueElement in _recodedVariableValueElementList )
			{
				recodedVariableValueElement.DataSetOutputVariableId = DataSetOutputVariableId;
			}
		}

		private void OnRecodedVariableValueElementAdded( RecodedVariableValueElement entity )
		{
			entity.DataSetOutputVariableId = DataSetOutputVariableId;
		}

		#endregion

		#region Methods

		/// <summary>
		/// True when RowVersion is null or still equal to DefaultRowVersion.
		/// </summary>
		public bool IsInsert()
		{
			return _rowVersion == null ||
			       _rowVersion == DefaultRowVersion;
		}

		/// <summary>
		/// Returns this value and every child to DefaultRowVersion, so IsInsert is true for all of
		/// them.
		/// </summary>
		public void MarkAsNew()
		{
			_rowVersion = DefaultRowVersion;
			foreach ( RecodedVariableValueElement recodedVariableValueElement in _recodedVariableValueElementList )
			{
				recodedVariableValueElement.MarkAsNew();
			}
		}

		/// <summary>
		/// Clears the modified flag and the deleted list here and on each child.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
			_deletedRecodedVariableValueElementList.Clear();
			foreach ( RecodedVariableValueElement recodedVariableValueElement in _recodedVariableValueElementList )
			{
				recodedVariableValueElement.Reset();
			}
		}

		public RecodedVariableValue Clone()
		{
			// MemberwiseClone would leave the clone sharing this instance's EntitySet and deleted
			// list, so both are replaced. Each child is cloned and added through the clone's own
			// add callback, which sets the child's keys from the clone.
			RecodedVariableValue clone = ( RecodedVariableValue ) MemberwiseClone();
			clone._deletedRecodedVariableValueElementList = new List<RecodedVariableValueElement>( _deletedRecodedVariableValueElementList );
			clone.CreateNewRecodedVariableValueElementList();
			foreach ( RecodedVariableValueElement entity in RecodedVariableValueElementList )
			{
				clone.RecodedVariableValueElementList.Add( entity.Clone() );
			}
			return clone;
		}

		#endregion

		public int CompareTo( RecodedVariableValue y )
		{
			return EntityUtils.CompareOrderedEntities( this, y );
		}

		/// <summary>
		/// One shared instance lists a PropertyMetadata per mapped column; the second argument is
		/// true exactly for the NOT NULL columns, and DisplayName's 256 matches its varchar(256).
		/// </summary>
		public class ClassMetadata
		{
			private ClassMetadata() { }
			private static readonly ClassMetadata _instance = new ClassMetadata();

			public static ClassMetadata Instance
			{
				get
				{
					return _instance;
				}
			}

			public PropertyMetadata RecodedVariableValueId = new PropertyMetadata( "RecodedVariableValueId", true, null, typeof( int ), false );
			public PropertyMetadata DataSetOutputVariableId = new PropertyMetadata( "DataSetOutputVariableId", true, null, typeof( int ), false );
			public PropertyMetadata RecodedVariableValueMember = new PropertyMetadata( "RecodedVariableValueMember", true, null, typeof( double ), false );
			public PropertyMetadata DisplayName = new PropertyMetadata( "DisplayName", true, 256, typeof( string ), false );
			public PropertyMetadata DisplayOrder = new PropertyMetadata( "DisplayOrder", true, null, typeof( int ), false );
			public PropertyMetadata IsMissingValue = new PropertyMetadata( "IsMissingValue", true, null, typeof( bool ), false );
			public PropertyMetadata GlobalId = new PropertyMetadata( "GlobalId", true, null, typeof( Guid ), false );
			public PropertyMetadata RowVersion = new PropertyMetadata( "RowVersion", true, null, typeof( Binary ), false );

		}

		public override Type GetEntityType()
		{
			return _type;
		}

		private static readonly Type _type = typeof( RecodedVariableValue );
		
		#region IPickListElement Implementation
		
		/// <summary>
		/// Not available for a recoded value, so reading it throws.
		/// </summary>
		public int VariableId
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// The pick-list element ID is the recoded value's own primary key.
		/// </summary>
		public int PickListElementId
		{
			get { return RecodedVariableValueId; }
		}

		public Identity PickListElementIdentity
		{
			get { throw new NotSupportedException(); }
		}
		
		/// <summary>
		/// These three have no Column attribute and are not stored in this table.
		/// </summary>
		public bool HasData { get; set; }
		public string DataEntryOverride { get; set; }
		public double? DisplayOrderNew { get; set; }

		public double PickListElementValue
		{
			get { return RecodedVariableValueMember; }
			// Values written here pass through MathUtils.Truncate with 3 before they are stored in
			// RecodedVariableValueMember.
			set { RecodedVariableValueMember = MathUtils.Truncate( value, 3 ); }
		}

		#endregion
	}
}
